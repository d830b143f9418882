using System.Text;

namespace org.ralnovel.Extensions
{
	public static class ByteArrayExtensions
	{
		/// <summary>
		/// Decodes the bytes as text in the given encoding.
		/// </summary>
		public static string ToText(this byte[] bytes, Encoding encoding)
		{
			return encoding.GetString(bytes);
		}
	}
}
