using System.Xml;
using System.Xml.Linq;
using org.ralnovel.Common;

namespace org.ralnovel.Extensions
{
	public static class XDocumentExtensions
	{
		/// <summary>
		/// Writes the document as text with the given settings. The writer reports settings.Encoding,
		/// so the XML declaration names it.
		/// </summary>
		public static string ToText(this XDocument document, XmlWriterSettings settings)
		{
			using (EncodedStringWriter stringWriter = new EncodedStringWriter(settings.Encoding))
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
				{
					document.Save(xmlWriter);
				}
				return stringWriter.ToString();
			}
		}
	}
}
