using System;
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Statistics queries. Amounts are sums of DefaultAmount over live, non-virtual transactions;
    /// an interval covers StartDateInclude &lt;= Date &lt; EndDateExclude. Incomes are transactions
    /// whose source is an income, expenses those whose destination is an expense or subcategory.
    /// An accounts filter selects the source accounts, and null means all of them. A period
    /// without matching transactions gives IsEmpty.
    /// </summary>
    public interface IStatisticsManager
    {
        /// <summary>
        /// Expenses per subcategory, grouped by top-level parent: rows with the same ParentUid are
        /// adjacent. Spending into a parent itself has SubcategoryUid equal to ParentUid.
        /// </summary>
        IList<DbHelper.InternalSubcategoryPeriodStatistics> GetSubcategoriesPeriodStatistics(DateInterval dateInterval, IEnumerable<string> accountsUids);

        bool AnyPieTransactionsExistInside(DateInterval dateInterval, IEnumerable<string> accountsUids);

        DateTime? GetLastPieStatisticsTransactionDateEarlierThan(DateTime date, IEnumerable<string> accountsUids);

        DateTime? GetFirstPieStatisticsTransactionDateLaterThan(DateTime date, IEnumerable<string> accountsUids);

        /// <summary>
        /// The first date after the given one with an income, expense or goal transaction.
        /// </summary>
        DateTime? GetFirstChartStatisticsTransactionDateLaterThan(DateTime date);

        /// <summary>
        /// The accounts that expenses were paid from.
        /// </summary>
        IEnumerable<string> GetAccountsUidsWithTransactions();

        /// <summary>
        /// One row per income (positive) and per expense (negative) with transactions on the date.
        /// </summary>
        IList<DbHelper.AmountStatistics> GetDayStatistics(DateTime date);

        /// <summary>
        /// The first day with day statistics, or DateTime.MinValue when there is none.
        /// </summary>
        DateTime GetFirstDayStatistics();

        DateTime GetLastDayStatistics();

        /// <summary>
        /// The next day with day statistics, or the date itself when there is none.
        /// </summary>
        DateTime GetNextDayStatistics(DateTime date);

        DateTime GetPrevDayStatistics(DateTime date);

        OneValueStatistics GetExpenseStatisticsWithoutSubcategories(string expenseUid, DateInterval dateInterval);

        OneValueStatistics GetExpenseStatisticsOnlySubcategories(string expenseUid, DateInterval dateInterval);

        OneValueStatistics GetExpenseStatisticsWithSubcategories(string expenseUid, DateInterval dateInterval);

        OneValueStatistics GetIncomeStatistics(string incomeUid, DateInterval dateInterval);

        /// <summary>
        /// What was saved into the goal minus what was taken out of it.
        /// </summary>
        OneValueStatistics GetGoalStatistics(string goalUid, DateInterval dateInterval);

        OneValueStatistics GetAllIncomesStatistics(DateInterval dateInterval);

        OneValueStatistics GetAllExpensesStatistics(DateInterval dateInterval);

        /// <summary>
        /// Like GetGoalStatistics, over all live closed goals.
        /// </summary>
        OneValueStatistics GetAllClosedGoalsStatistics(DateInterval dateInterval);

        /// <summary>
        /// ValueOne is all incomes, ValueTwo all expenses.
        /// </summary>
        TwoValueStatistics GetIncomeExpenseStatistics(DateInterval dateInterval);

        /// <summary>
        /// All incomes minus all expenses.
        /// </summary>
        OneValueStatistics GetNetIncomeStatistics(DateInterval dateInterval);
    }
}
