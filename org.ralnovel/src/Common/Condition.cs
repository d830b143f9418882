using System;

namespace org.ralnovel.Common
{
	public static class Condition
	{
		/// <summary>
		/// Throws the given exception when the condition is false.
		/// </summary>
		public static void Assert(bool condition, Exception exception)
		{
			if (!condition)
			{
				throw exception;
			}
		}
	}
}
