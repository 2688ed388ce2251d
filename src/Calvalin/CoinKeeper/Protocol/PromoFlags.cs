/*
 * Promotion markers for an offer; Highlight and Sale have distinct bit values.
 */
namespace Calvalin.CoinKeeper.Protocol
{
	public enum PromoFlags
	{
		None = 0,
		Highlight = 1,
		Sale = 2,
	}
}
