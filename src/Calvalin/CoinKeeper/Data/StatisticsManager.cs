/*
 * Answers statistics queries by composing SQL from shared fragments and sending it through
 * IDbManager. Each query joins a transaction to its source and destination categories, so filters
 * can test CategoryType or ParentUid at either end. Arguments are built in the same order as the
 * '?' placeholders appear in the text. GetSum, GetPieDate and GetDayDate carry the repeated query
 * shapes, and the combined income and expense results come from two separate sum queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Data
{
    public class StatisticsManager : IStatisticsManager
    {
        // Live, non-virtual transactions t with their source category s and destination d.
        private const string From = " FROM \"Transaction\" t LEFT JOIN \"Category\" s ON s.Uid = t.SourceUid" +
            " LEFT JOIN \"Category\" d ON d.Uid = t.DestinationUid WHERE t.Deleted = 0 AND t.Virtual = 0 AND ";
        /// <summary>
        /// Appended after a condition, it binds two values, the interval's start and end, which
        /// callers place right after the condition's own values.
        /// </summary>
        private const string InInterval = " AND t.\"Date\" >= ? AND t.\"Date\" < ?";
        private const string IncomeRow = "s.CategoryType = ?";
        private const string ExpenseRow = "d.CategoryType = ?";
        /// <summary>
        /// {0} is the table alias, s or d. The Deleted test applies to the goal category, because
        /// From already drops deleted transactions.
        /// </summary>
        private const string ClosedGoal = "({0}.CategoryType = ? AND {0}.GoalClosed = 1 AND {0}.Deleted = 0)";

        private readonly IDbManager _db;

        public StatisticsManager(IDbManager db)
        {
            _db = db;
        }

        public IList<DbHelper.InternalSubcategoryPeriodStatistics> GetSubcategoriesPeriodStatistics(DateInterval dateInterval, IEnumerable<string> accountsUids)
        {
            var args = new List<object> { CategoryTypesEnum.Expense, dateInterval.StartDateInclude, dateInterval.EndDateExclude };
            // COALESCE(NULLIF(ParentUid, ''), Uid) gives the parent for a subcategory, and the
            // row's own uid for a top-level expense whose ParentUid is NULL or empty. ORDER BY 1,
            // 3 DESC keeps each parent's rows together, largest first. For example, spending 30
            // into parent P and 70 into its child C gives (P, C, 70) and then (P, P, 30).
            string sql = "SELECT COALESCE(NULLIF(d.ParentUid, ''), d.Uid) AS ParentUid, d.Uid AS SubcategoryUid, SUM(t.DefaultAmount) AS Amount" +
                From + ExpenseRow + InInterval + DbManager.AndIn("t.SourceUid", accountsUids, args) +
                " GROUP BY d.Uid ORDER BY 1, 3 DESC";
            return _db.Find<DbHelper.InternalSubcategoryPeriodStatistics>(sql, args.ToArray());
        }

        public bool AnyPieTransactionsExistInside(DateInterval dateInterval, IEnumerable<string> accountsUids)
        {
            var args = new List<object> { CategoryTypesEnum.Expense, dateInterval.StartDateInclude, dateInterval.EndDateExclude };
            string sql = "SELECT COUNT(*)" + From + ExpenseRow + InInterval + DbManager.AndIn("t.SourceUid", accountsUids, args);
            return _db.ExecuteScalar<int>(sql, args.ToArray()) > 0;
        }

        public DateTime? GetLastPieStatisticsTransactionDateEarlierThan(DateTime date, IEnumerable<string> accountsUids)
        {
            return GetPieDate("MAX", "<", date, accountsUids);
        }

        public DateTime? GetFirstPieStatisticsTransactionDateLaterThan(DateTime date, IEnumerable<string> accountsUids)
        {
            return GetPieDate("MIN", ">", date, accountsUids);
        }

        public DateTime? GetFirstChartStatisticsTransactionDateLaterThan(DateTime date)
        {
            // The five arguments follow the text: Income and Goal for the source test, Expense and
            // Goal for the destination test, then the date. A transfer into or out of a goal
            // therefore counts.
            return _db.ExecuteScalar<DateTime?>(
                "SELECT MIN(t.\"Date\")" + From + "(s.CategoryType IN (?, ?) OR d.CategoryType IN (?, ?)) AND t.\"Date\" > ?",
                CategoryTypesEnum.Income, CategoryTypesEnum.Goal, CategoryTypesEnum.Expense, CategoryTypesEnum.Goal, date);
        }

        public IEnumerable<string> GetAccountsUidsWithTransactions()
        {
            // Expense binds the destination test of ExpenseRow and Account binds the source test
            // after it. Each row is read into AmountStatistics by its CategoryUid column, and only
            // that uid is kept.
            return _db.Find<DbHelper.AmountStatistics>(
                "SELECT DISTINCT t.SourceUid AS CategoryUid" + From + ExpenseRow + " AND s.CategoryType = ?",
                CategoryTypesEnum.Expense, CategoryTypesEnum.Account).Select(a => a.CategoryUid).ToList();
        }

        public IList<DbHelper.AmountStatistics> GetDayStatistics(DateTime date)
        {
            // Incomes are grouped by source, and expenses are grouped by destination and negated.
            // ORDER BY 2 DESC then sorts the union, so an income of 500 and expenses of 30 and 200
            // give 500, -30, -200.
            return _db.Find<DbHelper.AmountStatistics>(
                "SELECT t.SourceUid AS CategoryUid, SUM(t.DefaultAmount) AS Amount" + From + IncomeRow + " AND t.\"Date\" = ? GROUP BY t.SourceUid" +
                " UNION ALL SELECT t.DestinationUid, -SUM(t.DefaultAmount)" + From + ExpenseRow + " AND t.\"Date\" = ? GROUP BY t.DestinationUid" +
                " ORDER BY 2 DESC",
                CategoryTypesEnum.Income, date, CategoryTypesEnum.Expense, date);
        }

        public DateTime GetFirstDayStatistics()
        {
            return GetDayDate("MIN", string.Empty) ?? DateTime.MinValue;
        }

        public DateTime GetLastDayStatistics()
        {
            return GetDayDate("MAX", string.Empty) ?? DateTime.MinValue;
        }

        public DateTime GetNextDayStatistics(DateTime date)
        {
            // MIN with a later-than test finds the nearest following day. When there is none, the
            // date itself comes back, so the caller stays on the same day.
            return GetDayDate("MIN", " AND t.\"Date\" > ?", date) ?? date;
        }

        public DateTime GetPrevDayStatistics(DateTime date)
        {
            return GetDayDate("MAX", " AND t.\"Date\" < ?", date) ?? date;
        }

        public OneValueStatistics GetExpenseStatisticsWithoutSubcategories(string expenseUid, DateInterval dateInterval)
        {
            return GetSum("t.DefaultAmount", "t.DestinationUid = ?", dateInterval, expenseUid);
        }

        public OneValueStatistics GetExpenseStatisticsOnlySubcategories(string expenseUid, DateInterval dateInterval)
        {
            return GetSum("t.DefaultAmount", "d.ParentUid = ?", dateInterval, expenseUid);
        }

        public OneValueStatistics GetExpenseStatisticsWithSubcategories(string expenseUid, DateInterval dateInterval)
        {
            return GetSum("t.DefaultAmount", "(t.DestinationUid = ? OR d.ParentUid = ?)", dateInterval, expenseUid, expenseUid);
        }

        public OneValueStatistics GetIncomeStatistics(string incomeUid, DateInterval dateInterval)
        {
            return GetSum("t.DefaultAmount", "t.SourceUid = ?", dateInterval, incomeUid);
        }

        public OneValueStatistics GetGoalStatistics(string goalUid, DateInterval dateInterval)
        {
            // The first goalUid feeds the CASE and the other two feed the condition. Saving 100
            // into the goal and taking 40 out gives 60.
            return GetSum("CASE WHEN t.DestinationUid = ? THEN t.DefaultAmount ELSE -t.DefaultAmount END",
                "(t.SourceUid = ? OR t.DestinationUid = ?)", dateInterval, goalUid, goalUid, goalUid);
        }

        public OneValueStatistics GetAllIncomesStatistics(DateInterval dateInterval)
        {
            return GetSum("t.DefaultAmount", IncomeRow, dateInterval, CategoryTypesEnum.Income);
        }

        public OneValueStatistics GetAllExpensesStatistics(DateInterval dateInterval)
        {
            return GetSum("t.DefaultAmount", ExpenseRow, dateInterval, CategoryTypesEnum.Expense);
        }

        public OneValueStatistics GetAllClosedGoalsStatistics(DateInterval dateInterval)
        {
            string into = string.Format(ClosedGoal, "d");
            string from = string.Format(ClosedGoal, "s");
            CategoryTypesEnum goal = CategoryTypesEnum.Goal;
            // The four Goal values fill into and from in the value, then into and from in the
            // condition. Moving 100 from an account into a closed goal adds 100, taking 40 out
            // subtracts 40, and a transfer between two closed goals nets 0.
            return GetSum("(CASE WHEN " + into + " THEN t.DefaultAmount ELSE 0 END) - (CASE WHEN " + from + " THEN t.DefaultAmount ELSE 0 END)",
                "(" + into + " OR " + from + ")", dateInterval, goal, goal, goal, goal);
        }

        public TwoValueStatistics GetIncomeExpenseStatistics(DateInterval dateInterval)
        {
            OneValueStatistics incomes = GetAllIncomesStatistics(dateInterval);
            OneValueStatistics expenses = GetAllExpensesStatistics(dateInterval);
            // The result is empty only when both sides are; an empty side still contributes its
            // Value of 0.
            return new TwoValueStatistics
            {
                ValueOne = incomes.Value,
                ValueTwo = expenses.Value,
                IsEmpty = incomes.IsEmpty && expenses.IsEmpty
            };
        }

        public OneValueStatistics GetNetIncomeStatistics(DateInterval dateInterval)
        {
            OneValueStatistics incomes = GetAllIncomesStatistics(dateInterval);
            OneValueStatistics expenses = GetAllExpensesStatistics(dateInterval);
            return new OneValueStatistics
            {
                Value = incomes.Value - expenses.Value,
                IsEmpty = incomes.IsEmpty && expenses.IsEmpty
            };
        }

        /// <summary>
        /// Sums value over the rows matching condition in the interval; the '?' values of value
        /// come first in values, then those of condition.
        /// </summary>
        private OneValueStatistics GetSum(string value, string condition, DateInterval dateInterval, params object[] values)
        {
            var args = new List<object>(values) { dateInterval.StartDateInclude, dateInterval.EndDateExclude };
            // SUM over no rows is NULL, which gives Value 0 with IsEmpty set. Rows that add up to
            // 0 still give a non-empty result.
            decimal? sum = _db.ExecuteScalar<decimal?>("SELECT SUM(" + value + ")" + From + condition + InInterval, args.ToArray());
            return new OneValueStatistics { Value = sum ?? 0, IsEmpty = !sum.HasValue };
        }

        private DateTime? GetPieDate(string aggregate, string comparison, DateTime date, IEnumerable<string> accountsUids)
        {
            var args = new List<object> { CategoryTypesEnum.Expense, date };
            string sql = "SELECT " + aggregate + "(t.\"Date\")" + From + ExpenseRow + " AND t.\"Date\" " + comparison + " ?" +
                DbManager.AndIn("t.SourceUid", accountsUids, args);
            // Returns null when no expense lies on that side of the date. MAX with < finds the
            // nearest earlier date, and MIN with > finds the nearest later one.
            return _db.ExecuteScalar<DateTime?>(sql, args.ToArray());
        }

        private DateTime? GetDayDate(string aggregate, string condition, params object[] values)
        {
            // Income and Expense bind IncomeRow and ExpenseRow, whose placeholders come before the
            // condition's in the text.
            var args = new List<object> { CategoryTypesEnum.Income, CategoryTypesEnum.Expense };
            args.AddRange(values);
            return _db.ExecuteScalar<DateTime?>(
                "SELECT " + aggregate + "(t.\"Date\")" + From + "(" + IncomeRow + " OR " + ExpenseRow + ")" + condition, args.ToArray());
        }
    }
}
