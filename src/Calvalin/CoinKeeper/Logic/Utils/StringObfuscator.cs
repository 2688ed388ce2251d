/*
 * Converts strings to and from Base64 over their UTF-8 bytes with no key involved; the two methods
 * are exact inverses, so GetDecodedData(GetEncodedData(s)) returns s.
 */
using System;
using System.Text;

namespace Calvalin.CoinKeeper.Logic.Utils
{
    public static class StringObfuscator
    {
        public static string GetDecodedData(string encodedData)
        {
            // Input that is not valid Base64 makes FromBase64String throw FormatException.
            byte[] data = System.Convert.FromBase64String(encodedData);
            string decodedString = System.Text.Encoding.UTF8.GetString(data);
            return decodedString;
        }

        /// <summary>
        /// Example: "Hi" becomes the bytes 0x48 0x69, which encode to "SGk=".
        /// </summary>
        public static string GetEncodedData(string dataToEncode)
        {
            byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(dataToEncode);
            string encodedData = System.Convert.ToBase64String(toEncodeAsBytes);
            return encodedData;
        }
    }
}
