using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Reads what the CSV export needs.
    /// </summary>
    public interface IExportManager
    {
        /// <summary>
        /// The categories not deleted, in their display order.
        /// </summary>
        IList<Category> GetActiveCategories();

        /// <summary>
        /// Every category, deleted ones included, so that old transactions still resolve.
        /// </summary>
        IList<Category> GetAllCategories();

        /// <summary>
        /// Live, non-virtual transactions from or to any of the categories, by date. A null
        /// interval means all dates.
        /// </summary>
        IList<Transaction> GetTransactionsForCategories(IList<Category> categories, DateInterval dateInterval);
    }
}
