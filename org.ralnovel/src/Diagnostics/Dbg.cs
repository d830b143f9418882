/*
 * Writes a debug line that tags a message with the calling method's type, name and source line and
 * with the current managed thread id.
 */
using System;
using System.Diagnostics;
using System.Threading;
using org.ralnovel;

namespace org.ralnovel.Diagnostics
{
	[Obsolete("Use the new Spy class in org.ralnovel.Diagnostics")]
	public class Dbg
	{
		public static void Show(string message)
		{
			// Skipping one frame makes frame 0 the caller of Show rather than Show itself. Passing
			// false captures no file information, so the line number shows as 0.
			StackTrace stackTrace = new StackTrace(1, false);
			StackFrame stackFrame = stackTrace.GetFrame(0);
			string caller = string.Format("{0}.{1}():line{2}", stackFrame.GetMethod().DeclaringType.FullName, stackFrame.GetMethod().Name, stackFrame.GetFileLineNumber().ToString());

			string debugMessage = string.Format("{0} [Caller:{1} ] (ThreadId: {2})", message, caller, Thread.CurrentThread.ManagedThreadId.ToString());
			Debug.WriteLine(debugMessage);
		}

    public static void Showf(string message, params object[] parameters)
    {
      StackTrace stackTrace = new StackTrace(1, false);
      StackFrame stackFrame = stackTrace.GetFrame(0);
      string caller = string.Format("{0}.{1}():line{2}", stackFrame.GetMethod().DeclaringType.FullName, stackFrame.GetMethod().Name, stackFrame.GetFileLineNumber().ToString());

      // Format the message first to scope any params passed by caller
      message = string.Format(message, parameters);
      // The caller's arguments are merged into the message first. The outer format then wraps that
      // finished text with the caller and thread details.
      string debugMessage = string.Format("{0} [Caller:{1} ] (ThreadId: {2})", message, caller, Thread.CurrentThread.ManagedThreadId.ToString());
      Debug.WriteLine(debugMessage);
    }
	}
}
