/*
 * Stores recurring payments through the shared IDbManager. Inserts and updates use its entity
 * methods, while deletes and lookups send SQL with '?' placeholders. Deletes remove rows outright
 * rather than marking them.
 */
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Data
{
    public class RecurringTransactionRepository : IRecurringTransactionRepository
    {
        private readonly IDbManager _db;

        public RecurringTransactionRepository(IDbManager db)
        {
            _db = db;
        }

        public void Insert(RecurringTransaction recurring)
        {
            _db.Insert(recurring);
        }

        public void Update(RecurringTransaction recurring)
        {
            _db.Update(recurring);
        }

        public void Delete(string uid)
        {
            _db.ExecuteNonQuery("DELETE FROM \"RecurringTransaction\" WHERE Uid = ?", uid);
        }

        public void DeleteForCategory(string categoryUid)
        {
            // The subquery yields the category's own uid plus the uids of its direct children, so
            // a payment is removed when either end is the category or one of its subcategories;
            // deeper levels are not matched.
            const string categoryAndSubcategories = "(SELECT ? UNION SELECT Uid FROM \"Category\" WHERE ParentUid = ?)";
            // Four arguments fill four placeholders, two for each copy of the subquery.
            _db.ExecuteNonQuery(
                "DELETE FROM \"RecurringTransaction\" WHERE SourceUid IN " + categoryAndSubcategories + " OR DestinationUid IN " + categoryAndSubcategories,
                categoryUid, categoryUid, categoryUid, categoryUid);
        }

        public bool Exists(string uid)
        {
            return _db.ExecuteScalar<int>("SELECT COUNT(*) FROM \"RecurringTransaction\" WHERE Uid = ?", uid) > 0;
        }

        public RecurringTransaction GetByUid(string uid)
        {
            return _db.Find<RecurringTransaction>("SELECT * FROM \"RecurringTransaction\" WHERE Uid = ?", uid).FirstOrDefault();
        }

        public IList<RecurringTransaction> GetAll()
        {
            return _db.Find<RecurringTransaction>("SELECT * FROM \"RecurringTransaction\"");
        }
    }
}
