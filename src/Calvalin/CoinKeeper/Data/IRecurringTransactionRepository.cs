using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Rows of the RecurringTransaction table. They are not synced, so deletes remove rows.
    /// </summary>
    public interface IRecurringTransactionRepository
    {
        void Insert(RecurringTransaction recurring);

        void Update(RecurringTransaction recurring);

        void Delete(string uid);

        /// <summary>
        /// Deletes every recurring payment from or to the category.
        /// </summary>
        void DeleteForCategory(string categoryUid);

        bool Exists(string uid);

        RecurringTransaction GetByUid(string uid);

        IList<RecurringTransaction> GetAll();
    }
}
