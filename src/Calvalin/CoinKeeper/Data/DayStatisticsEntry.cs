/*
 * One category's amount in a day report, with child entries for its subcategories; Subcategories
 * starts as an empty list, never null.
 */
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    public class DayStatisticsEntry
    {
        public DayStatisticsEntry()
        {
            Subcategories = new List<DayStatisticsEntry>();
        }

        public string CategoryUid { get; set; }

        public string CategoryName { get; set; }

        public decimal Amount { get; set; }

        public IList<DayStatisticsEntry> Subcategories { get; private set; }
    }
}
