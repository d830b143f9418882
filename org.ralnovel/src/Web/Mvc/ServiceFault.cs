using System;

namespace org.ralnovel.Web.Mvc
{
	/// <summary>
	/// The body sent back for an exception thrown in a service action.
	/// </summary>
	public class ServiceFault
	{
		public string Type { get; set; }
		public string Message { get; set; }

		public ServiceFault(Exception exception)
		{
			Type = exception.GetType().FullName;
			Message = exception.Message;
		}
	}
}
