/*
 * String helpers: runs of tabs, a pattern repeated to an exact length, and joining values wrapped
 * in a qualifier with a delimiter.
 */
using System;
using System.Text;
using org.ralnovel.Extensions;

namespace org.ralnovel.Common {

    public static class Text {

        public static string Tabs(int count) {
            if (count <= 0) { return String.Empty; }
            StringBuilder retVal = new StringBuilder(count);
            retVal.Append('\t', count);
            return retVal.ToString();
        }

        public static string Fill(string value, int length) {
            if (value == null) { return null; }
            if (value == String.Empty || length < 1) { return String.Empty; }
            if (value.Length < length) {
                // Example: "ab" with length 5 gives 5/2+1 = 3 copies, "ababab", cut to "ababa";
                // the extra copy covers the remainder.
                int copies = length / value.Length + 1;
                StringBuilder sb = new StringBuilder(copies * value.Length);
                for (int x = 1; x <= copies; x++) {
                    sb.Append(value);
                }
                return sb.ToString().Substring(0, length);
            }
            else {
                // A value at least length long is handed to LimitLength from
                // org.ralnovel.Extensions.
                return value.LimitLength(length);
            }
        }

        /// <summary>
        /// Converts an array of values to delimited, text-qualified string.
        /// </summary>
        public static string Tokenize(string delimiter, string encapsulator, string[] list) {
            StringBuilder result = new StringBuilder();
            for (int x = 0; x < list.Length; x++) {
                result.Append(encapsulator);
                result.Append(list[x]);
                result.Append(encapsulator);
                // No delimiter follows the last item; an empty array yields an empty string.
                if (x != list.Length - 1) { result.Append(delimiter); }
            }
            return result.ToString();
        }
    }
}
