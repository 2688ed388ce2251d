// Stands in for Java's java.util.Locale: only the default locale, taken from .NET's current culture.
using System.Globalization;

namespace Java.Util
{
    public class Locale
    {
        private Locale(CultureInfo culture)
        {
            Culture = culture;
        }

        public static Locale Default
        {
            get { return new Locale(CultureInfo.CurrentCulture); }
        }

        internal CultureInfo Culture { get; private set; }
    }
}
