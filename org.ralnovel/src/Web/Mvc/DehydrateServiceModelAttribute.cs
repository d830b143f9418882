using System;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using org.ralnovel.Xml;

namespace org.ralnovel.Web.Mvc
{
	/// <summary>
	/// Rewrites a ViewResult's model as JSON or SXON, chosen by the request's Content-Type.
	/// </summary>
	public class DehydrateServiceModelAttribute : ActionFilterAttribute
	{
		private Type _requestObjectType = null;
		public DehydrateServiceModelAttribute()
		{
		}

		public DehydrateServiceModelAttribute(Type requestObjectType)
		{
			_requestObjectType = requestObjectType;
		}

		public override void OnActionExecuted(ActionExecutedContext filterContext)
		{
			// When the action threw, the exception filter builds the response, so this filter
			// steps aside.
			if (filterContext.Exception != null)
				return;

			// Grab the current Request.
			System.Web.HttpRequestBase request = filterContext.RequestContext.HttpContext.Request;

			// Get ViewResult from existing ActionResult; any other result is left as it is.
			ViewResult viewResult = filterContext.Result as ViewResult;
			if (viewResult == null)
				return;

			// Get the Model out of the View Result
			object data = viewResult.ViewData.Model;

			string contentType = request.ContentType != null ? request.ContentType : string.Empty;

			// The format follows the request's Content-Type, not Accept; any other type keeps the
			// original view.
			if (contentType.StartsWith("application/json"))
			{
				// Replace ActionResult with new JsonResult
				filterContext.Result = new JsonResult();

				// Set Data property of new JsonResult to Model from ViewResult
				((JsonResult)filterContext.Result).Data = data;
			}
			else if (contentType.StartsWith("text/xml") || contentType.StartsWith("application/xml") || contentType.StartsWith("application/sxon"))
			{
				filterContext.Result = new SxonResult();

				// Set Data property of new SxonResult to Model from ViewResult
				((SxonResult)filterContext.Result).Data = data;
			}
		}
	}
}
