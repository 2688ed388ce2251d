/*
 * Plain data holder for one strip of the budget bar: its type, length percentage, start position,
 * title and a torn flag, with no validation of any value.
 */
using Calvalin.CoinKeeper.Logic;

namespace Calvalin.CoinKeeper.Logic.BudgetBar
{
	public class StripInfo
    {
		public StripInfo()
        {
        }

        public StripType Type { get; set; }
        public float LengthPercentage { get; set; }
        public float StartPosition { get; set; }
        public bool IsTorn { get; set; }
        public string Title { get; set; }
	}
}
