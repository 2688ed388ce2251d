/*
 * Encodes a string for a URL query, byte by byte in the given encoding.
 */
using System.Text;

namespace CoinKeeper {
	public class UrlEncoder {
		public UrlEncoder() {}

		public static string UrlEncode(string s, Encoding e) {
			StringBuilder builder = new StringBuilder();
			// Letters, digits, '-' and '_' pass through, and a space becomes '+'. Every other byte
			// becomes %XX, so "é" in UTF-8 gives "%C3%A9" and "." gives "%2E".
			foreach (byte b in e.GetBytes(s)) {
				if (((b >= (byte)'A') && (b <= (byte)'Z'))
					|| ((b >= (byte)'a') && (b <= (byte)'z'))
					|| ((b >= (byte)'0') && (b <= (byte)'9'))
					|| (b == (byte)'-') || (b == (byte)'_'))
					builder.Append((char)b);
				else if (b == (byte)' ')
					builder.Append('+');
				else {
					builder.Append('%');
					builder.Append(b.ToString("X2"));
				}
			}
			return builder.ToString();
        }
    }
}
