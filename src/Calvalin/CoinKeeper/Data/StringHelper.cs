namespace Calvalin.CoinKeeper.Data
{
    public static class StringHelper
    {
        /// <summary>
        /// Doubles every double quote, as CSV fields in double quotes need.
        /// </summary>
        public static string EscapeDoubleQuotes(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Reads a stored number; a missing or unreadable value gives 0.
        /// </summary>
        public static long GetLongValue(this string value)
        {
            long result;
            return long.TryParse(value, out result) ? result : 0;
        }
    }
}
