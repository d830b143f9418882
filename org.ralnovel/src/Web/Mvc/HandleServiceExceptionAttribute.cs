using System;
using System.Web;
using System.Web.Mvc;

namespace org.ralnovel.Web.Mvc
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class HandleServiceExceptionAttribute : FilterAttribute, IExceptionFilter
	{

		/// <summary>
		/// Each attribute keeps its own state, and the constructor writes the defaults into it.
		/// </summary>
		public ServiceResponseState ResponseState = new ServiceResponseState { StatusCode = 400, StatusDescription="Bad Request"};

		public HandleServiceExceptionAttribute()
		{
		}

		/// <summary>
		/// The values apply to the faults that this attribute handles, on whichever thread.
		/// </summary>
		public HandleServiceExceptionAttribute(int defaultStatusCode, int defaultSubStatusCode, string defaultStatusDescription)
		{
			_ensureResponseState();
			this.ResponseState.StatusCode = defaultStatusCode;
			this.ResponseState.SubStatusCode = defaultSubStatusCode;
			this.ResponseState.StatusDescription = defaultStatusDescription;
		}

		// ResponseState is a public field, so a caller may have set it to null
		private void _ensureResponseState()
		{
			if (this.ResponseState == null)
			{
				this.ResponseState = new ServiceResponseState { StatusCode = 400, StatusDescription = "Bad Request" };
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
			else if ( contentType.StartsWith("text/xml") || contentType.StartsWith("application/xml") || contentType.StartsWith("application/sxon") )
			{
				filterContext.Result = new SxonResult();

				// Set Data property of new SxonResult to the service fault
				((SxonResult)filterContext.Result).Data = responseModel;

				resultSet = true;
			}

			if (resultSet)
			{
				_ensureResponseState();
				this.ResponseState.ConfigureResponse(filterContext.HttpContext.Response);
			}
			
			// Unrecognised content types leave the exception unhandled, so normal error handling
			// still runs.
			filterContext.ExceptionHandled = resultSet;
		}
	}
}
