/*
 * Declares statistics queries: pie statistics by date interval or period number with period
 * navigation, chart statistics for incomes, expenses, goals, net income and net worth with
 * forecast choices, category lists for history filters, and day statistics with day navigation.
 * Account filters are optional uid sequences that default to null.
 */
using System;
using System.Collections.Generic;

using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic.ColumnStats;

namespace Calvalin.CoinKeeper.Logic
{
  /// <summary>
  /// Bit values: OnlyParent is 1, OnlySubcategories is 2, and ParentAndSubcategories is their
  /// bitwise OR, 3, so a mode can be tested with a bitwise AND against either single value.
  /// </summary>
  public enum SubcategoryMode
  {
    // Show only parent statistics
    OnlyParent = 1,
    // Show only subcategories statistics
    OnlySubcategories = 1 << 1,
    // Show parent and subcategory statistics
    ParentAndSubcategories = OnlyParent | OnlySubcategories
  }

  public interface IStatisticsService
  {
    // Pie Statistics
    IList<SubcategoryPeriodStatistics> GetPieStatistics(DateInterval dateInterval, IEnumerable<string> accountsUids = null);
    IList<SubcategoryPeriodStatistics> GetPieStatistics(int periodNumber, IEnumerable<string> accountsUids = null);

    /// <summary>
    /// These return int?, so a caller must handle null as well as a period number.
    /// </summary>
    int? GetNearestPieStatisticsPeriod(int currentPeriod, IEnumerable<string> accountsUids = null);
    int? GetPrevPieStatisticsPeriod(int currentPeriod, IEnumerable<string> accountsUids = null);
    int? GetNextPieStatisticsPeriod(int currentPeriod, IEnumerable<string> accountsUids = null);

    // Pie statistic is not graphical
    bool IsSubcategoriesContainsTransactions(DateInterval dateInterval, IEnumerable<string> accountsUids = null);
    IEnumerable<Category> GetEnabledAccountsForPieStatisticFilter();

    // Chart statistic on column screens e.g. history tab on topbar
    bool HasAnyTransactionsForChartStats();

    IncomeExpenseStatistics GetIncomeExpenseStatistics();

    IncomeStatistics GetIncomeStatistics(string incomeUid);
    IncomeStatistics GetAllIncomesStatistics();

    /// <summary>
    /// The mode chooses parent, subcategory or combined figures for one expense uid.
    /// </summary>
    ExpenseStatistics GetChartExpenseStatistics(string expenseUid, SubcategoryMode mode);
    ExpenseStatistics GetAllExpensesStatistics();

    GoalStatistics GetGoalStatistics(string goalUid);
    GoalStatistics GetAllClosedGoalsStatistics();

    /// <summary>
    /// Return lists of the same ForecastLength type that the two-argument overloads below accept as
    /// basis and length.
    /// </summary>
    List<ForecastLength> GetAvailableForecastBasis();
    List<ForecastLength> GetAvailableForecastLengths(); 

    NetIncomeStatistics GetNetIncomeStatistics();
    NetIncomeStatistics GetNetIncomeStatistics(ForecastLength forecastBasis, ForecastLength forecastLength);

    NetWorthStatistics GetNetWorthStatistics();
    NetWorthStatistics GetNetWorthStatistics(ForecastLength forecastBasis, ForecastLength forecastLength);

    IList<Category> HistoryFilterIncomes();
    IList<Category> HistoryFilterExpenses();
    IList<Category> HistoryFilterGoals();

    DayStatistics GetDayStatistics(DateTime date);

    /// <summary>
    /// Day navigation works on DateTime values: first and last bounds, then the next or previous
    /// day from a given date.
    /// </summary>
    DateTime GetFirstDayStatistics();
    DateTime GetLastDayStatistics();

    DateTime GetNextDayStatistics(DateTime date);
    DateTime GetPreDayStatistics(DateTime date);
  }
}
