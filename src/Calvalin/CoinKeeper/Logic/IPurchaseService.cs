/*
 * Fetches offers filtered by an offer category and confirms purchases, either one offer or a list
 * of Android purchase data; each call returns void and reports through its completion delegate.
 */
using Calvalin.CoinKeeper.Protocol;
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Logic
{
  public interface IPurchaseService
  {
    void GetAvailablePurchaseOffers(OfferCategory filterByCategory,
      GetAvailablePurchaseOffersCompletedDelegate onCompleted);
    void Confirm(PurchaseOffer offer, ConfirmCompletedDelegate onConfirmCompleted);
    void ConfirmAndroid(List<PurchaseData> purchaseData, ConfirmAndroidCompletedDelegate onConfirmCompleted);
  }
}
