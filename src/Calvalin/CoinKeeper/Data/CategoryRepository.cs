/*
 * Reads and writes Category rows through IDbManager, one statement per call except UpdateOrders.
 * Deletion is soft: rows are flagged and stamped with the caller's timestamp and never removed, so
 * GetAll and GetByUid return deleted rows too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Data
{
    public class CategoryRepository : ICategoryRepository
    {
        private readonly IDbManager _db;

        public CategoryRepository(IDbManager db)
        {
            _db = db;
        }

        public IList<Category> GetAll()
        {
            return _db.Find<Category>("SELECT * FROM \"Category\"");
        }

        public Category GetByUid(string uid)
        {
            // Returns null when no row has that Uid.
            return _db.Find<Category>("SELECT * FROM \"Category\" WHERE Uid = ?", uid).FirstOrDefault();
        }

        public void Insert(Category category)
        {
            _db.Insert(category);
        }

        public void Update(Category category)
        {
            _db.Update(category);
        }

        public void Delete(string uid, bool withTransactions, long timestamp)
        {
            // Flags the category and its direct subcategories, matched by ParentUid; rows nested
            // deeper than that are not touched.
            _db.ExecuteNonQuery(
                "UPDATE \"Category\" SET Deleted = 1, DeletedWithTransactions = ?, Timestamp = ? WHERE Uid = ? OR ParentUid = ?",
                withTransactions, timestamp, uid, uid);
        }

        public void SetGoalState(string uid, bool closed, DateTime goalClosedDate, long timestamp)
        {
            _db.ExecuteNonQuery(
                "UPDATE \"Category\" SET GoalClosed = ?, GoalClosedDate = ?, Timestamp = ? WHERE Uid = ?",
                closed, goalClosedDate, timestamp, uid);
        }

        public void ResetIncomesAndExpenses()
        {
            // Only Amount changes: Timestamp is left as it is, and accounts and goals keep their
            // amounts.
            _db.ExecuteNonQuery(
                "UPDATE \"Category\" SET Amount = 0 WHERE CategoryType IN (?, ?)",
                CategoryTypesEnum.Income, CategoryTypesEnum.Expense);
        }

        public void UpdateOrders(IEnumerable<Category> categories, long timestamp)
        {
            // One UPDATE per category with no transaction around them, so all rows get the same
            // timestamp.
            foreach (Category category in categories)
            {
                _db.ExecuteNonQuery(
                    "UPDATE \"Category\" SET \"Order\" = ?, Timestamp = ? WHERE Uid = ?",
                    category.Order, timestamp, category.Uid);
            }
        }

        public DateTime AppFirstDay
        {
            get
            {
                DateTime? first = _db.ExecuteScalar<DateTime?>("SELECT MIN(CreatedDate) FROM \"Category\"");
                // MIN counts deleted rows too, and an empty table gives NULL and so today; the
                // time of day is dropped.
                return first.HasValue ? first.Value.Date : DateTime.Today;
            }
        }
    }
}
