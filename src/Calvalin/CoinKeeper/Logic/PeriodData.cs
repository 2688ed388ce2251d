/*
 * Pairs a period name with a sequence of per-subcategory statistics, both freely settable.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class PeriodData
    {
        public PeriodData() { }
        public string PeriodName { get; set; }
        public IEnumerable<SubcategoryPeriodStatistics> Statistics { get; set; }
    }
}
