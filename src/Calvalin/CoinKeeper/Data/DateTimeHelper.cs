using System;
using System.Globalization;

namespace Calvalin.CoinKeeper.Data
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Dates of transactions and periods are whole days; anything with a time of day is a bug
        /// in the caller.
        /// </summary>
        public static void ThrowIfNotDate(DateTime date)
        {
            if (date.TimeOfDay != TimeSpan.Zero)
            {
                throw new ArgumentException("A date without time of day is expected: " + date.ToString("o", CultureInfo.InvariantCulture), "date");
            }
        }

        public static bool DateIsToday(DateTime date)
        {
            return date.Date == DateTime.Today;
        }

        public static bool DateIsYesterday(DateTime date)
        {
            return date.Date == DateTime.Today.AddDays(-1);
        }

        /// <summary>
        /// The payment date sent with a purchase confirmation: now, in UTC.
        /// </summary>
        public static string DateToConfirmTransaction()
        {
            return DbHelper.ToSqlDateTimeString(DateTime.UtcNow);
        }

        /// <summary>
        /// A day label for pie statistics periods that do not match calendar months, e.g. "5 Oct 2011".
        /// </summary>
        public static string ToStringForPieStatsPeriods(this DateTime date)
        {
            return date.ToString("d MMM yyyy", Text.GetCurrentCultureInfo());
        }

        /// <summary>
        /// A shorter day label for the chart axis, e.g. "5 Oct".
        /// </summary>
        public static string ToStringForChartStatsPeriods(this DateTime date)
        {
            return date.ToString("d MMM", Text.GetCurrentCultureInfo());
        }
    }
}
