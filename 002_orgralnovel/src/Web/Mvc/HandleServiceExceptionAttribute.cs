using System;
using System.Web;
using System.Web.Mvc;

namespace org.ralnovel.Web.Mvc
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class HandleServiceExceptionAttribute : FilterAttribute, IExceptionFilter
	{

		/// <summary>
		/// Each thread keeps its own state, and the constructor writes the defaults into the
		/// current thread's copy when the attribute is built.
		/// </summary>
		[ThreadStatic]
		public static ServiceResponseState ResponseState = new ServiceResponseState { StatusCode = 400, StatusDescription="Bad Request"};

		public HandleServiceExceptionAttribute()
		{
		}

		/// <summary>
		/// The values apply to the thread that builds the attribute, not to a particular action.
		/// </summary>
		public HandleServiceExceptionAttribute(int defaultStatusCode, int defaultSubStatusCode, string defaultStatusDescription)
		{
			_ensureResponseState();
			HandleServiceExceptionAttribute.ResponseState.StatusCode = defaultStatusCode;
			HandleServiceExceptionAttribute.ResponseState.SubStatusCode = defaultSubStatusCode;
			HandleServiceExceptionAttribute.ResponseState.StatusDescription = defaultStatusDescription;
		}

		// A thread-static initializer only runs on the first thread, so other threads start out with null
		private static void _ensureResponseState()
		{
			if (HandleServiceExceptionAttribute.ResponseState == null)
			{
				HandleServiceExceptionAttribute.ResponseState = new ServiceResponseState { StatusCode = 400, StatusDescription = "Bad Request" };
			}
		}

		public void OnException(ExceptionContext filterContext)  // Implement IExceptionFilter
		{
			System.Web.HttpRequestBase request = filterContext.RequestContext.HttpContext.Request;

			Object responseModel = new ServiceFault(filterContext.Exception);
			bool resultSet = false;

			string contentType = request.ContentType != null ? request.ContentType : string.Empty;
			// Content types match those in the hydrate and dehydrate filters, so the fault comes
			// back in the same format as the request.
			if (contentType.StartsWith("application/json"))
			{
				// Replace ActionResult with new JsonResult
				filterContext.Result = new JsonResult();

				// Set Data property of new JsonResult to the service fault
				((JsonResult)filterContext.Result).Data = responseModel;

				resultSet = true;
			}
			else if ( contentType.StartsWith("expression/xml") || contentType.StartsWith("application/xml") || contentType.StartsWith("application/sxon") )
			{
				filterContext.Result = new SxonResult();

				// Set Data property of new SxonResult to the service fault
				((SxonResult)filterContext.Result).Data = responseModel;

				resultSet = true;
			}

			if (resultSet)
			{
				_ensureResponseState();
				HandleServiceExceptionAttribute.ResponseState.ConfigureResponse(filterContext.HttpContext.Response);
			}
			
			// Unrecognised content types leave the exception unhandled, so normal error handling
			// still runs.
			filterContext.ExceptionHandled = resultSet;
		}
	}
}
