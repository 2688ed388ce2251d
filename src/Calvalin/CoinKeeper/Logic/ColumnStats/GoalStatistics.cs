/*
 * Plain data holder: TwoValueStatistics entries plus a nullable AverageMonthlySavings value.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic.ColumnStats
{
	public class GoalStatistics
	{
		public IList<TwoValueStatistics> Values;
		public decimal? AverageMonthlySavings;
	}
}
