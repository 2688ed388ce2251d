// Stands in for Java's java.util.Currency: the currency of a locale's country, taken from .NET's RegionInfo.
using System;
using System.Globalization;

namespace Java.Util
{
    public class Currency
    {
        private Currency(string currencyCode)
        {
            CurrencyCode = currencyCode;
        }

        public string CurrencyCode { get; private set; }

        /// <summary>
        /// Throws ArgumentException for a locale without a country (such as the invariant
        /// culture), as Java throws IllegalArgumentException.
        /// </summary>
        public static Currency GetInstance(Locale locale)
        {
            var culture = locale.Culture;
            if (culture.IsNeutralCulture || string.IsNullOrEmpty(culture.Name))
            {
                throw new ArgumentException("The locale has no country: " + culture.Name);
            }
            return new Currency(new RegionInfo(culture.Name).ISOCurrencySymbol);
        }
    }
}
