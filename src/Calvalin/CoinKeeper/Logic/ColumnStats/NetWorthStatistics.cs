/*
 * Plain data holder carrying only OneValueStatistics entries, with no average field.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic.ColumnStats
{
	public class NetWorthStatistics
	{
		public IList<OneValueStatistics> Values;
	}
}
