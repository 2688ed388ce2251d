/*
 * Turns one BudgetData snapshot into five bar strips: income, spendings, expense budget, balance
 * and the rest of the expense budget. Each strip gets a length ratio, a start offset, a torn flag
 * and a formatted title. All lengths share one scale, which is the largest of zero, income,
 * expense budget and spendings, and each length is clamped to 0..1. The balance and
 * rest-of-expense strips start where the spendings strip ends, so they are drawn after it on the
 * same bar. Titles come from the injected currency service.
 */
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Protocol;
using System.Linq;
using Calvalin.CoinKeeper.Logic.BudgetBar;
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Logic.BudgetBar
{
	public class BudgetBarController
	{
		public BudgetBarController (ICurrencyService currencyService)
		{
            _currencyService = currencyService;
		}
		
		#region << public methods >>
		
		/// <summary>
		/// Each StripType key is assigned once, so the dictionary always holds these five entries.
		/// A null budgetData throws inside GetMaxAmount before any strip is built.
		/// </summary>
		public Dictionary<StripType, StripInfo> GetStripInfos(BudgetData budgetData)
		{
			Dictionary<StripType, StripInfo> result = new Dictionary<StripType, StripInfo> ();
			
			// The scale is computed once, so every strip's ratio is relative to the same maximum.
			decimal maxAmount = GetMaxAmount (budgetData);

            // When every amount in the scale is zero, income is the only strip that fills the
            // whole bar (ratio 1). The other strips then get length 0.
            StripInfo incomeStripInfo = new StripInfo
            {
                Type = StripType.Income,
                LengthPercentage = CalcLengthPercentage(budgetData.IncomeBudget, maxAmount, 1f),
                StartPosition = 0f,
                IsTorn = false,
                Title = FormatLabelText(budgetData.IncomeBudget)
            };

            result[incomeStripInfo.Type] = incomeStripInfo;

            StripInfo spendingsStripInfo = new StripInfo
            {
                Type = StripType.Spendings,
                LengthPercentage = CalcLengthPercentage(budgetData.CurrentSpendings, maxAmount, 0f),
                StartPosition = 0f,
                IsTorn = false,
                Title = FormatLabelText(budgetData.CurrentSpendings)
            };
            
            result[spendingsStripInfo.Type] = spendingsStripInfo;

            StripInfo expenseBudgetStripInfo = new StripInfo
            {
                Type = StripType.Expense,
                LengthPercentage = CalcLengthPercentage(budgetData.ExpenseBudget, maxAmount, 0f),
                StartPosition = 0f,
                IsTorn = false,
                Title = FormatLabelText(budgetData.ExpenseBudget)
            };
            
            result[expenseBudgetStripInfo.Type] = expenseBudgetStripInfo;

            // Example: income 1000, expense budget 800, spendings 1500 and balance 700 give a
            // maximum of 1500 and a spendings ratio of 1.0. The balance strip then starts at 1.0
            // with length 0.467. It is torn because 700 + 1500 exceeds 1500, so the balance would
            // run past the end of the bar.
            StripInfo balanceStripInfo = new StripInfo
            {
                Type = StripType.Balance,
                LengthPercentage = CalcLengthPercentage(budgetData.CurrentBalance, maxAmount, 0f),
                StartPosition = spendingsStripInfo.LengthPercentage,
                IsTorn = (budgetData.CurrentBalance + budgetData.CurrentSpendings > maxAmount),
                Title = FormatLabelText(budgetData.CurrentBalance)
            };

            result[balanceStripInfo.Type] = balanceStripInfo;

            StripInfo restExpenseBudgetStripInfo = new StripInfo
            {
                Type = StripType.RestExpense,
                LengthPercentage = CalcLengthPercentage(budgetData.RestExpenseBudget, maxAmount, 0f),
                StartPosition = spendingsStripInfo.LengthPercentage,
                IsTorn = false,
                Title = FormatLabelText(budgetData.RestExpenseBudget)
            };

            result[restExpenseBudgetStripInfo.Type] = restExpenseBudgetStripInfo;
			
			return result;
		}
		
		#endregion

		#region << private methods >>
		
		/// <summary>
		/// CurrentBalance and RestExpenseBudget are left out of the scale, so their strips can be
		/// clamped. The leading 0 keeps the scale at zero or above, even when every amount is
		/// negative.
		/// </summary>
		private static decimal GetMaxAmount (BudgetData budget)
		{
            var amounts = new[] { 0m, budget.IncomeBudget, budget.ExpenseBudget, budget.CurrentSpendings };
			
			return amounts.Max ();
		}

        /// <summary>
        /// Returns amount/maxAmount as a ratio clamped to 0..1, not a percent. For example, 400 of
        /// 1500 gives 0.267, 2000 of 1500 gives 1, and -50 gives 0. When maxAmount is zero, the
        /// caller's default is returned instead of dividing.
        /// </summary>
        private static float CalcLengthPercentage(decimal amount, decimal maxAmount, float defaultRatioForZeroMaxAmount = 1f)
        {
            float lengthPercentage = maxAmount == 0 ? defaultRatioForZeroMaxAmount : (float)(amount / maxAmount);
		
            if (lengthPercentage > 1)
                lengthPercentage = 1f;
            if (lengthPercentage < 0)
                lengthPercentage = 0;
		
            return lengthPercentage;
        }
        
        private string FormatLabelText(decimal money)
        {
            return _currencyService.FormatAmountForBottomBar(money);
        }
		
		#endregion
		
		#region << private fields >>
		
		private ICurrencyService _currencyService;
		
		#endregion
	}
}
