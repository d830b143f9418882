namespace org.ralnovel.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Returns string.Empty for a null string, else the string itself.
		/// </summary>
		public static string NullToEmpty(this string value)
		{
			return value ?? string.Empty;
		}

		/// <summary>
		/// Cuts the string to at most length characters; a shorter string is returned as it is.
		/// </summary>
		public static string LimitLength(this string value, int length)
		{
			return value.Length > length ? value.Substring(0, length) : value;
		}
	}
}
