/*
 * Before an action runs, this reads a POST or PUT body and deserializes it by content type into
 * the configured request type. The result goes into ViewData.Model: JSON goes through
 * JavaScriptSerializer, and XML or sxon types go through SxonSerializer.
 */
using System;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using org.ralnovel.Xml;
using org.ralnovel.Extensions;

namespace org.ralnovel.Web.Mvc
{
	public class HydrateServiceModelAttribute : ActionFilterAttribute
	{

		private Type _requestObjectType = null;
		public HydrateServiceModelAttribute()
		{
		}

		public HydrateServiceModelAttribute(Type requestObjectType)
		{
			_requestObjectType = requestObjectType;
		}

		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			var request = filterContext.RequestContext.HttpContext.Request;
			// BinaryRead takes an int count, so a stream longer than Int32.MaxValue is refused up
			// front.
			if (request.InputStream.Length > Int32.MaxValue)
			{
				throw new ArgumentException("The supplied Request.InputStream is too large.");
			}

			var bodyLength = request.TotalBytes;

			object model = null;

			// Any other method, an empty body or an unmatched content type leaves the model null.
			// That null still replaces whatever ViewData.Model held.
			if (bodyLength > 0 && ((filterContext.HttpContext.Request.HttpMethod == "POST") || (filterContext.HttpContext.Request.HttpMethod == "PUT")))
			{
				var body = request.BinaryRead(bodyLength).ToText(request.ContentEncoding);

				string contentType = request.ContentType != null ? request.ContentType : string.Empty;
				if (contentType.StartsWith("application/json"))
				{
					var jss = new JavaScriptSerializer();

					model = jss.Deserialize(body, _requestObjectType);
				}
				else if (contentType.StartsWith("text/xml") || contentType.StartsWith("application/xml") || contentType.StartsWith("application/sxon"))
				{
					var xs = new SxonSerializer();
					model = xs.Deserialize(body, _requestObjectType);
				}
			}

			filterContext.Controller.ViewData.Model = model;

			base.OnActionExecuting(filterContext);
		}

	}
}
