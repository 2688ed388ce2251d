/*
 * Returns text values for a history screen, each looked up by one category uid string: received,
 * budget, spent, target and average figures spread across incomes, accounts, expenses and goals.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public interface IHistoryScreenController
  {
    string GetIncomeReceivedValue(string categoryUid);
    string GetIncomeBudgetValue(string categoryUid);
    string GetIncomeAverageValue(string categoryUid);
    string GetAccountReceivedValue(string categoryUid);
    string GetAccountSpentValue(string categoryUid);
    string GetExpenseSpentValue(string categoryUid);
    string GetExpenseBudgetValue(string categoryUid);
    string GetExpenseAverageValue(string categoryUid);
    string GetGoalReceivedValue(string categoryUid);
    string GetGoalTargetValue(string categoryUid);
    string GetGoalAverageValue(string categoryUid);
  }
}
