using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// One day's report: incomes are positive, expenses negative, and Stats holds one entry per
    /// top-level category.
    /// </summary>
    public class DayStatistics
    {
        public DayStatistics()
        {
            Stats = new List<DayStatisticsEntry>();
        }

        public decimal IncomeAmount { get; set; }

        public decimal ExpenseAmount { get; set; }

        public decimal TotalAmount { get; set; }

        public IList<DayStatisticsEntry> Stats { get; private set; }
    }
}
