/*
 * Parses user-entered amount text into a nullable decimal, returning null for null, empty or
 * unparsable input.
 */
using System.Globalization;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
	public static class AmountValidator
	{
		public static decimal? GetDecimalValue(string text)
		{
			decimal number;
			// Only a leading sign and a decimal point are allowed, with separators from
			// Text.CurrentCultureForSeparators. With '.' as that separator, "-12.5" gives -12.5,
			// while " 5" or "1e3" return null.
			if (!string.IsNullOrEmpty(text) &&
				decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, Text.CurrentCultureForSeparators, out number))
			{
				return number;
			}

			return null;
		}
	}
}
