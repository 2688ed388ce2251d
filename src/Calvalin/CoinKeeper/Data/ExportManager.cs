/*
 * Reads categories and transactions for the CSV export through the shared IDbManager, binding
 * values to '?' placeholders. The two category queries differ only in whether rows marked Deleted
 * stay in, and both sort by the Order column. The transaction query matches the uids of the given
 * category list against either end of a transaction.
 */
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Data
{
    public class ExportManager : IExportManager
    {
        private readonly IDbManager _db;

        public ExportManager(IDbManager db)
        {
            _db = db;
        }

        public IList<Category> GetActiveCategories()
        {
            return _db.Find<Category>("SELECT * FROM \"Category\" WHERE Deleted = 0 ORDER BY \"Order\"");
        }

        public IList<Category> GetAllCategories()
        {
            return _db.Find<Category>("SELECT * FROM \"Category\" ORDER BY \"Order\"");
        }

        public IList<Transaction> GetTransactionsForCategories(IList<Category> categories, DateInterval dateInterval)
        {
            var args = new List<object>();
            List<string> uids = categories.Select(c => c.Uid).ToList();
            string sql = "SELECT * FROM \"Transaction\" WHERE Deleted = 0 AND Virtual = 0 AND (" +
                DbManager.In("SourceUid", uids, args) + " OR " + DbManager.In("DestinationUid", uids, args) + ")";
            // Only a non-null interval adds the date bounds, after both In clauses, which matches
            // where their two placeholders sit in the text.
            if (dateInterval != null)
            {
                sql += " AND \"Date\" >= ? AND \"Date\" < ?";
                args.Add(dateInterval.StartDateInclude);
                args.Add(dateInterval.EndDateExclude);
            }
            return _db.Find<Transaction>(sql + " ORDER BY \"Date\"", args.ToArray());
        }
    }
}
