/*
 * Serializes Data with SxonSerializer into an XML document and writes it as indented text. The
 * response echoes the request's content type and takes its encoding from the document's
 * declaration.
 */
using System.Text;
using System.Web.Mvc;
using org.ralnovel.Xml;
using org.ralnovel.Extensions;

using System.Xml;

namespace org.ralnovel.Web.Mvc
{
	public class SxonResult : System.Web.Mvc.ActionResult
	{
		private Encoding _encoding = Encoding.UTF8;
		public Encoding Encoding
		{
			get { return _encoding; }
			set { _encoding = value; }
		}

		private object _data = null;

		public object Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public override void ExecuteResult(ControllerContext context)
		{

			var sxon = new SxonSerializer();
			var xdoc = sxon.Serialize(_data);


			var response = context.HttpContext.Response;

			// The response type mirrors the request's, so a JSON-typed request would still get XML
			// labelled as JSON.
			response.ContentType = context.HttpContext.Request.ContentType;

			// If there is an encoding directive, we need to set the _encoding property to it,
			// otherwise, we'll default it to UTF.8
			if (xdoc.Declaration != null && xdoc.Declaration.Encoding != null && xdoc.Declaration.Encoding != string.Empty)
				_encoding = System.Text.Encoding.GetEncoding(xdoc.Declaration.Encoding, System.Text.EncoderFallback.ExceptionFallback, System.Text.DecoderFallback.ExceptionFallback);

			response.ContentEncoding = _encoding;

			var settings = new XmlWriterSettings();
			// The writer and the response header share one encoding. A declared encoding uses
			// exception fallbacks, so unencodable characters throw instead of being replaced.
			settings.Encoding = _encoding;
			settings.NewLineHandling = NewLineHandling.Entitize;
			settings.Indent = true;

			response.Write(xdoc.ToText(settings));
			response.End();
		}

	}
}
