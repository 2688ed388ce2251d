/*
 * Holds settable budget totals, and RestExpenseBudget derives what is left: an expense budget of
 * 500 with spendings of 120 gives 380.
 */
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
	public class BudgetData
	{
		public decimal ExpenseBudget { get; set; }
		public decimal IncomeBudget { get; set; }
		public decimal CurrentSpendings { get; set; }
		public decimal CurrentBalance { get; set; }
		public decimal RestExpenseBudget { get { return ExpenseBudget- CurrentSpendings; } }
	}
}
