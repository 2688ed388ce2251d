using System;

namespace Calvalin.CoinKeeper.Data
{
    public static class DateSpanCalculator
    {
        /// <summary>
        /// The number of whole calendar months from one date to another: the largest n with
        /// from.AddMonths(n) &lt;= to. It is negative, and floored, when to lies before from:
        /// 1 Jan to 20 Feb gives 1, 20 Oct to 15 Sep gives -2.
        /// </summary>
        public static int TotalMonth(DateTime from, DateTime to)
        {
            var months = (to.Year - from.Year) * 12 + to.Month - from.Month;
            if (from.AddMonths(months) > to)
            {
                months--;
            }

            return months;
        }
    }
}
