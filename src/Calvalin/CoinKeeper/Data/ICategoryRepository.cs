using System;
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Rows of the Category table. Deleting only marks rows, so GetAll also returns deleted
    /// categories; callers filter Deleted themselves.
    /// </summary>
    public interface ICategoryRepository
    {
        IList<Category> GetAll();

        /// <summary>
        /// A new object on every call, or null when the uid is unknown.
        /// </summary>
        Category GetByUid(string uid);

        void Insert(Category category);

        void Update(Category category);

        /// <summary>
        /// Marks the category and its direct subcategories as deleted with the given timestamp.
        /// </summary>
        void Delete(string uid, bool withTransactions, long timestamp);

        void SetGoalState(string uid, bool closed, DateTime goalClosedDate, long timestamp);

        /// <summary>
        /// Zeroes the amounts of incomes and expenses; account and goal balances stay.
        /// </summary>
        void ResetIncomesAndExpenses();

        void UpdateOrders(IEnumerable<Category> categories, long timestamp);

        /// <summary>
        /// The earliest CreatedDate of any category, or today when there is none.
        /// </summary>
        DateTime AppFirstDay { get; }
    }
}
