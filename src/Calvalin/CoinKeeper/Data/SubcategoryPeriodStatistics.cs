using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Pie statistics of one top-level expense: its total and the share of each subcategory
    /// (the parent's own spending is one entry too).
    /// </summary>
    public class SubcategoryPeriodStatistics
    {
        public SubcategoryPeriodStatistics()
        {
            SubcategoryAmountStats = new List<CategoryPeriodStatistics>();
        }

        public string ParentCategoryUid { get; set; }

        public string ParentCategoryName { get; set; }

        public decimal TotalAmount { get; set; }

        public IList<CategoryPeriodStatistics> SubcategoryAmountStats { get; private set; }
    }
}
