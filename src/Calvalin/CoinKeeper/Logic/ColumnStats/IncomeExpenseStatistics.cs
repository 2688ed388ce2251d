/*
 * Plain data holder: TwoValueStatistics entries plus two nullable averages; both stay null until
 * assigned.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic.ColumnStats
{
	public class IncomeExpenseStatistics
    {
        public IList<TwoValueStatistics> Values;
        public decimal? AverageIncome;
        public decimal? AverageExpense;
    }
}
