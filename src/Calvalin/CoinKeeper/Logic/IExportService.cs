/*
 * Builds CSV text for transactions, income sources, accounts, expenses and goals, along with the
 * same data as rows of string arrays, a header array and a column count for each kind. Only the
 * transaction members take a date interval and a category list.
 */
using System.Collections.Generic;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  public interface IExportService
  {
    int TransactionsColumns { get; }
    int IncomeSourcesColumns { get; }
    int AccountsColumns { get; }
    int ExpenseColumns { get; }
    int GoalsColumns { get; }

    string TransactionsToCSV(DateInterval dateInterval, IList<Category> forCategories);
    string IncomeSourcesToCSV();
    string AccountsToCSV();
    string ExpenseToCSV();
    string GoalsToCSV();

    IList<string[]> GetExportTransactions(DateInterval dateInterval, IList<Category> forCategories);
    IList<string[]> GetExportIncomeSources();
    IList<string[]> GetExportAccounts();
    IList<string[]> GetExportExpense();
    IList<string[]> GetExportGoals();
    string[] GetExportTransactionsTitle();
    string[] GetIncomeSourcesTitle();
    string[] GetAccountsTitle();
    string[] GetExpenseTitle();
    string[] GetGoalsTitle();
  }
}
