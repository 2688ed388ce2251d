/*
 * Bundles an offer with a data string and its signature; the constructor stores all three as
 * given, without checks.
 */
namespace Calvalin.CoinKeeper.Protocol
{
	public class PurchaseData
	{
		public PurchaseData(PurchaseOffer purchaseOffer, string signature, string data)
		{
			PurchaseOffer = purchaseOffer;
			DataSignature = signature;
			Data = data;
		}
		public PurchaseOffer PurchaseOffer { get; set; }
		public string DataSignature { get; set; }
		public string Data { get; set; }
	}
}
