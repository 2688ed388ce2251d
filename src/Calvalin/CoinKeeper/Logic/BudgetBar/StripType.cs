/*
 * Enumerates five strip kinds, numbered zero to four in declaration order.
 */
namespace Calvalin.CoinKeeper.Logic.BudgetBar
{
    public enum StripType
    {
      Balance,
      Income,
      Spendings,
      Expense,
      RestExpense,
    }
}
