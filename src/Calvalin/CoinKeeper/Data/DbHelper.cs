using System;
using System.Globalization;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Ids, timestamps and SQL date text, and the row shapes that queries fill by column name.
    /// </summary>
    public static class DbHelper
    {
        /// <summary>
        /// Now in UTC ticks; rows changed after a sync carry a larger value.
        /// </summary>
        public static long CurrentTimestamp
        {
            get { return DateTime.UtcNow.Ticks; }
        }

        public static string GenerateUid()
        {
            return Guid.NewGuid().ToString();
        }

        public static string ToSqlDateTimeString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string ToSqlDateString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An amount per category.
        /// </summary>
        public class AmountStatistics
        {
            public string CategoryUid { get; set; }

            public decimal Amount { get; set; }
        }

        /// <summary>
        /// Spending into one subcategory of a top-level expense; the parent's own spending has
        /// SubcategoryUid equal to ParentUid.
        /// </summary>
        public class InternalSubcategoryPeriodStatistics
        {
            public string ParentUid { get; set; }

            public string SubcategoryUid { get; set; }

            public decimal Amount { get; set; }
        }

        /// <summary>
        /// A transaction with the names of its source and destination categories.
        /// </summary>
        public class InternalTransactionHistory
        {
            public string Uid { get; set; }

            public string SourceUid { get; set; }

            public string DestinationUid { get; set; }

            public string Source { get; set; }

            public string Destination { get; set; }

            public decimal SourceAmount { get; set; }

            public decimal DestinationAmount { get; set; }

            public DateTime Date { get; set; }

            public string Note { get; set; }
        }

        public class UidStringWrapper
        {
            public string Id { get; set; }

            public string Str { get; set; }
        }
    }
}
