/*
 * Plain data holder: a list of OneValueStatistics entries plus a nullable Average.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic.ColumnStats
{
	public class IncomeStatistics
	{
		public IList<OneValueStatistics> Values;
		public decimal? Average;
	}
}
