/*
 * Stores Transaction rows through IDbManager and runs the hand-written SQL behind the services'
 * transaction lookups, counts and date queries. Rows are never removed: deleting sets Deleted to
 * 1, and most reads add the Deleted = 0 filter (some also Virtual = 0) by appending the fragments
 * declared at the top. The soft deletes and the recurrence and redirect updates stamp Timestamp
 * with DbHelper.CurrentTimestamp, so GetUpdates returns those rows, deleted ones included.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Data
{
    public class TransactionRepository : ITransactionRepository
    {
        /// <summary>
        /// Ends in WHERE, so every use must append a condition; table and column names are
        /// double-quoted so SQLite reads them as identifiers.
        /// </summary>
        private const string SelectAll = "SELECT * FROM \"Transaction\" WHERE ";
        private const string Live = "Deleted = 0";
        /// <summary>
        /// Real also drops virtual balance-correction rows, so the date queries built on it see
        /// only user transactions.
        /// </summary>
        private const string Real = "Deleted = 0 AND Virtual = 0";
        /// <summary>
        /// The first placeholder is the new Timestamp, so callers pass it before their own
        /// condition's values; the Deleted = 0 guard stops an already deleted row from being
        /// stamped again.
        /// </summary>
        private const string SoftDelete = "UPDATE \"Transaction\" SET Deleted = 1, Timestamp = ? WHERE Deleted = 0 AND ";

        private readonly IDbManager _db;

        public TransactionRepository(IDbManager db)
        {
            _db = db;
        }

        public void Insert(Transaction transaction)
        {
            // The version-7 migration inserts its corrective rows without a uid.
            if (string.IsNullOrEmpty(transaction.Uid))
            {
                transaction.Uid = DbHelper.GenerateUid();
            }
            // InsertOrReplace overwrites any existing row with the same Uid instead of failing on
            // the primary key.
            _db.InsertOrReplace(transaction);
        }

        public void Update(Transaction transaction)
        {
            _db.Update(transaction);
        }

        public void Delete(string uid)
        {
            // The row stays in the table with a fresh Timestamp so GetUpdates still reports the
            // deletion.
            _db.ExecuteNonQuery(SoftDelete + "Uid = ?", DbHelper.CurrentTimestamp, uid);
        }

        public bool Exists(string uid)
        {
            // Soft-deleted rows count as absent.
            return _db.ExecuteScalar<int>("SELECT COUNT(*) FROM \"Transaction\" WHERE " + Live + " AND Uid = ?", uid) > 0;
        }

        public Transaction GetByUid(string uid)
        {
            // No Deleted filter here, so a soft-deleted row is still returned; null when no row
            // matches.
            return _db.Find<Transaction>(SelectAll + "Uid = ?", uid).FirstOrDefault();
        }

        public IList<Transaction> GetAll()
        {
            // Every row, deleted and virtual ones included.
            return _db.Find<Transaction>("SELECT * FROM \"Transaction\"");
        }

        public IList<Transaction> GetForDate(DateTime date)
        {
            // Widens any time of day to that day's midnight through the next midnight, so a 15:30
            // value covers the whole day.
            return GetForPeriod(date.Date, date.Date.AddDays(1));
        }

        public IList<Transaction> GetForPeriod(DateTime startDateInclude, DateTime endDateExclude)
        {
            // Half-open range, oldest first; rows with an empty SourceUid, such as those
            // CreateForClosedGoal writes, fail the <> '' test and drop out.
            return _db.Find<Transaction>(
                SelectAll + Live + " AND SourceUid <> '' AND DestinationUid <> '' AND \"Date\" >= ? AND \"Date\" < ? ORDER BY \"Date\"",
                startDateInclude, endDateExclude);
        }

        public IList<Transaction> GetForCategory(string categoryUid)
        {
            // Matches the category on either side and keeps virtual rows, oldest first.
            return _db.Find<Transaction>(SelectAll + Live + " AND (SourceUid = ? OR DestinationUid = ?) ORDER BY \"Date\"", categoryUid, categoryUid);
        }

        public IList<Transaction> GetUpdates(long timestamp)
        {
            // Strictly newer than the given timestamp, and deleted rows are kept so the caller
            // learns of deletions.
            return _db.Find<Transaction>(SelectAll + "Timestamp > ?", timestamp);
        }

        public IEnumerable<DbHelper.InternalTransactionHistory> GetInternalHistory(string categoryUid)
        {
            // LEFT JOIN keeps rows whose source or destination has no matching category, such as
            // an empty SourceUid, with a null name; newest first, and CreatedTimestamp orders rows
            // sharing a date.
            return _db.Find<DbHelper.InternalTransactionHistory>(
                "SELECT t.*, s.Name AS Source, d.Name AS Destination FROM \"Transaction\" t" +
                " LEFT JOIN \"Category\" s ON s.Uid = t.SourceUid LEFT JOIN \"Category\" d ON d.Uid = t.DestinationUid" +
                " WHERE t.Deleted = 0 AND (t.SourceUid = ? OR t.DestinationUid = ?) ORDER BY t.\"Date\" DESC, t.CreatedTimestamp DESC",
                categoryUid, categoryUid);
        }

        public string GetRecurringUid(string uid)
        {
            // Reads the link whether or not the row is deleted.
            return _db.ExecuteScalar<string>("SELECT RecurringTransactionUid FROM \"Transaction\" WHERE Uid = ?", uid);
        }

        public void RemoveRecurrenceFor(string recurringUid)
        {
            // Detaches every live occurrence from the recurrence: the link is cleared, the type
            // set to None and the row stamped.
            _db.ExecuteNonQuery(
                "UPDATE \"Transaction\" SET RecurringTransactionUid = ?, RecurringType = ?, Timestamp = ? WHERE " + Live + " AND RecurringTransactionUid = ?",
                string.Empty, RecuringTypesEnum.None, DbHelper.CurrentTimestamp, recurringUid);
        }

        public int CountForRecurring(string recurringUid)
        {
            return _db.ExecuteScalar<int>("SELECT COUNT(*) FROM \"Transaction\" WHERE " + Live + " AND RecurringTransactionUid = ?", recurringUid);
        }

        public void RedirectToParent(string subcategoryUid)
        {
            // A subcategory's ParentUid names its parent; empty or null means there is no parent
            // to move transactions into.
            string parentUid = _db.ExecuteScalar<string>("SELECT ParentUid FROM \"Category\" WHERE Uid = ?", subcategoryUid);
            if (string.IsNullOrEmpty(parentUid))
            {
                return;
            }

            // Only destinations are moved; rows where the subcategory is the source keep it.
            _db.ExecuteNonQuery(
                "UPDATE \"Transaction\" SET DestinationUid = ?, Timestamp = ? WHERE " + Live + " AND DestinationUid = ?",
                parentUid, DbHelper.CurrentTimestamp, subcategoryUid);
        }

        public void DeleteForCategory(string categoryUid)
        {
            // The category itself plus its direct children; grandchildren are not reached, and
            // each use of this fragment needs two parameters.
            const string categoryAndSubcategories = "(SELECT ? UNION SELECT Uid FROM \"Category\" WHERE ParentUid = ?)";
            // Parameter order follows the placeholders: timestamp from SoftDelete, then the uid
            // twice for each of the two subqueries.
            _db.ExecuteNonQuery(
                SoftDelete + "(SourceUid IN " + categoryAndSubcategories + " OR DestinationUid IN " + categoryAndSubcategories + ")",
                DbHelper.CurrentTimestamp, categoryUid, categoryUid, categoryUid, categoryUid);
        }

        public void CreateForClosedGoal(string goalUid, DateTime closeDate, decimal amount, decimal defaultAmount)
        {
            long timestamp = DbHelper.CurrentTimestamp;
            // Uid is already set, so Insert keeps it; the empty SourceUid keeps this virtual row
            // out of GetForPeriod, and the goal amount sits in SourceAmount while
            // DestinationAmount is zero.
            Insert(new Transaction
            {
                Uid = DbHelper.GenerateUid(),
                SourceUid = string.Empty,
                DestinationUid = goalUid,
                Date = closeDate.Date,
                TransactionType = TransactionTypesEnum.VirtualExpenseGoalTransaction,
                Virtual = true,
                Note = string.Empty,
                SourceAmount = amount,
                DestinationAmount = 0,
                DefaultAmount = defaultAmount,
                RecurringType = RecuringTypesEnum.None,
                RecurringTransactionUid = string.Empty,
                CreatedTimestamp = timestamp,
                Timestamp = timestamp
            });
        }

        public void DeleteForClosedGoal(string goalUid)
        {
            // Removes only the VirtualExpenseGoalTransaction rows aimed at the goal, the kind
            // CreateForClosedGoal writes.
            _db.ExecuteNonQuery(
                SoftDelete + "DestinationUid = ? AND TransactionType = ?",
                DbHelper.CurrentTimestamp, goalUid, TransactionTypesEnum.VirtualExpenseGoalTransaction);
        }

        public void FixDefaultAmounts(decimal coef, string currencyId)
        {
            const string currencyUids = "(SELECT Uid FROM \"Category\" WHERE CurrencyId = ?)";
            // Order matters: every row, deleted ones included, is first scaled; with coef 0.5 a
            // DefaultAmount of 200 becomes 100, then the next two updates overwrite rows touching
            // a category in currencyId with that side's own amount.
            _db.ExecuteNonQuery("UPDATE \"Transaction\" SET DefaultAmount = DefaultAmount * ?", coef);
            _db.ExecuteNonQuery("UPDATE \"Transaction\" SET DefaultAmount = SourceAmount WHERE SourceUid IN " + currencyUids, currencyId);
            // NOT IN lets the source amount win when both sides are in currencyId, so a row is set
            // from SourceAmount or DestinationAmount, never both.
            _db.ExecuteNonQuery(
                "UPDATE \"Transaction\" SET DefaultAmount = DestinationAmount WHERE DestinationUid IN " + currencyUids + " AND SourceUid NOT IN " + currencyUids,
                currencyId, currencyId);
        }

        public bool AreSubcategoriesContainsTransactionsFor(string categoryUid)
        {
            // Counts live rows, virtual included, whose destination is a direct child of the
            // category.
            return _db.ExecuteScalar<int>(
                "SELECT COUNT(*) FROM \"Transaction\" t JOIN \"Category\" c ON c.Uid = t.DestinationUid WHERE t.Deleted = 0 AND c.ParentUid = ?",
                categoryUid) > 0;
        }

        public IDictionary<string, int> GetTransactionCountForCategoryAndItsSubcategories(IEnumerable<string> categoryUids, DateInterval dateInterval)
        {
            var counts = new Dictionary<string, int>();
            foreach (string uid in categoryUids)
            {
                // One query per uid, counting live real rows whose destination is the category or
                // a direct child; a repeated uid overwrites its own key and empty input gives an
                // empty dictionary.
                counts[uid] = _db.ExecuteScalar<int>(
                    "SELECT COUNT(*) FROM \"Transaction\" t JOIN \"Category\" c ON c.Uid = t.DestinationUid" +
                    " WHERE t.Deleted = 0 AND t.Virtual = 0 AND (c.Uid = ? OR c.ParentUid = ?) AND t.\"Date\" >= ? AND t.\"Date\" < ?",
                    uid, uid, dateInterval.StartDateInclude, dateInterval.EndDateExclude);
            }
            return counts;
        }

        public bool IsSubcategoriesContainsTransactions(DateInterval dateInterval, IEnumerable<string> accountsUids)
        {
            // Values are listed in placeholder order: category type, start, end; DbManager.AndIn
            // then receives the same list for the source filter.
            var args = new List<object> { CategoryTypesEnum.Expense, dateInterval.StartDateInclude, dateInterval.EndDateExclude };
            string sql = "SELECT COUNT(*) FROM \"Transaction\" t JOIN \"Category\" c ON c.Uid = t.DestinationUid" +
                " WHERE t.Deleted = 0 AND t.Virtual = 0 AND c.CategoryType = ? AND c.ParentUid <> '' AND t.\"Date\" >= ? AND t.\"Date\" < ?" +
                DbManager.AndIn("t.SourceUid", accountsUids, args);
            return _db.ExecuteScalar<int>(sql, args.ToArray()) > 0;
        }

        public bool IsAnyTransactionExist(bool doConsiderTransactionType, IEnumerable<string> accountsFilter)
        {
            var args = new List<object>();
            // Deleted rows are excluded only when doConsiderTransactionType is false; virtual rows
            // are always excluded.
            string sql = "SELECT COUNT(*) FROM \"Transaction\" WHERE Virtual = 0" + (doConsiderTransactionType ? string.Empty : " AND Deleted = 0") +
                DbManager.AndIn("SourceUid", accountsFilter, args);
            return _db.ExecuteScalar<int>(sql, args.ToArray()) > 0;
        }

        public DateTime GetEarliestTransactionDate(IEnumerable<string> accountsFilter)
        {
            return GetDate("MIN", string.Empty, accountsFilter);
        }

        public DateTime GetLatestTransactionDate(IEnumerable<string> accountsFilter)
        {
            return GetDate("MAX", string.Empty, accountsFilter);
        }

        public DateTime GetEldestTransactionDateEarlierThan(DateTime date, IEnumerable<string> accountsFilter)
        {
            // MAX over dates strictly before the given date gives the latest real transaction date
            // preceding it.
            return GetDate("MAX", " AND \"Date\" < ?", accountsFilter, date);
        }

        public DateTime GetEarliestTransactionDateOlderOrEqualThan(DateTime date, IEnumerable<string> accountsFilter)
        {
            // MIN over dates on or after the given date gives the first real transaction date from
            // it on.
            return GetDate("MIN", " AND \"Date\" >= ?", accountsFilter, date);
        }

        public DateTime LastOperationDate
        {
            // Dates after today are ignored, so future-dated transactions do not move this value.
            get { return GetDate("MAX", " AND \"Date\" <= ?", null, DateTime.Today); }
        }

        public DateTime[] Last7OperationDays
        {
            get
            {
                // Only the Date column is selected, so each mapped Transaction carries just its
                // date; at most seven distinct days, newest first.
                return _db.Find<Transaction>(
                    "SELECT DISTINCT \"Date\" FROM \"Transaction\" WHERE " + Real + " AND \"Date\" <= ? ORDER BY \"Date\" DESC LIMIT 7",
                    DateTime.Today).Select(t => t.Date).ToArray();
            }
        }

        private DateTime GetDate(string aggregate, string condition, IEnumerable<string> accountsFilter, params object[] values)
        {
            // The condition's values come first because its placeholder precedes those of the
            // source filter appended after it.
            var args = new List<object>(values);
            string sql = "SELECT " + aggregate + "(\"Date\") FROM \"Transaction\" WHERE " + Real + condition +
                DbManager.AndIn("SourceUid", accountsFilter, args);
            return _db.ExecuteScalar<DateTime>(sql, args.ToArray());
        }
    }
}
