/*
 * Sends purchase requests through one PurchaseServiceClient: fetching available offers, confirming
 * a single offer, and confirming a batch of store purchases with their data and signatures. Each
 * call builds a protobuf request, wraps the caller's completion delegate in a state object and
 * passes that object as the call's user state. When the client raises its completed event, the
 * matching handler casts the user state back to that state type and invokes the stored delegate
 * with the raw event args. The handlers are attached in the constructor, before any request can be
 * sent.
 */
using System;
using Calvalin.CoinKeeper.Data;
using Proto;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Protocol;

namespace Calvalin.CoinKeeper.Logic
{
	public class PurchaseService : IPurchaseService
	{
		public PurchaseService (ISettingsService settingsService, LogicI logic)
		{
			_purchaseServiceClient = new PurchaseServiceClient ();
			_settingsService = settingsService;
			_logic = logic;

			// Attaching the handlers here, once per instance, means every completion for a request
			// sent by this service reaches the matching handler below.
			SubscribeToPurchaseServiceClientEvents ();
		}
		
		#region << IPurchaseService >>
		
		public void GetAvailablePurchaseOffers (OfferCategory filterByCategory, GetAvailablePurchaseOffersCompletedDelegate onCompleted)
		{
			GetAvailablePurchaseOffersRequest.Builder request = GetAvailablePurchaseOffersRequest.CreateBuilder ();
			// Offers are requested for the sync account's email, filtered by the category's
			// integer value and localized to the current Text.Language.
			request.SetUserEmail (_settingsService.EmailForSync);
			request.SetCategory ((int)filterByCategory);
			request.SetLocale (Text.Language);

		    var state = new GetAvailablePurchaseOffersState
		    {
		        Callback = onCompleted
		    };

			// BuildPartial produces the request without the builder checking that required fields
			// are set.
			_purchaseServiceClient.GetAvailablePurchaseOffersAsync (request.BuildPartial (), state);
		}
		
		public void Confirm (PurchaseOffer offer, ConfirmCompletedDelegate onConfirmCompleted)
		{
			ConfirmRequest.Builder request = ConfirmRequest.CreateBuilder ();
			
			PaymentMetaInfo metaInfo = new PaymentMetaInfo (offer, _logic.SettingsService.EmailForSync);
			// A new GUID per call gives every confirmation its own transaction id, even when the
			// same offer is confirmed twice.
			request.SetTransactionId (Guid.NewGuid ().ToString ());
			request.SetPaymentMethod ("GOOGLE");
			request.SetMetaInfo (metaInfo.ToJSON ());
			request.SetPaymentDate (DateTimeHelper.DateToConfirmTransaction ());
			request.SetCurrency ("USD");
			request.SetImei (_logic.SettingsService.DeviceUid);
			request.SetPhoneNumber ("80000000000");
			request.SetProductId (offer.GooglePlayProductId);
			request.SetAmount (offer.Price.ToString ());

		    ConfirmState state = new ConfirmState {Callback = onConfirmCompleted};

			_purchaseServiceClient.ConfirmProtoAsync (request.BuildPartial (), state);
		}

        /// <summary>
        /// Builds one request item per purchase, each with its own transaction id and the
        /// purchase's raw data and signature, and sends them all in one call. An empty list still
        /// sends a request with no items, and a null list throws in the foreach.
        /// </summary>
        public void ConfirmAndroid(List<PurchaseData> purchaseDataList, ConfirmAndroidCompletedDelegate onConfirmCompleted)
		{
			ConfirmAndroidRequest.Builder request = ConfirmAndroidRequest.CreateBuilder ();

			var androidItemsList = new List<AndroidRequestItem>();
			foreach(PurchaseData purchase in purchaseDataList)
			{
				PaymentMetaInfo metaInfo = new PaymentMetaInfo (purchase.PurchaseOffer, _logic.SettingsService.EmailForSync);
				AndroidRequestItem.Builder requestItem = AndroidRequestItem.CreateBuilder ();
				requestItem.SetTransactionId (Guid.NewGuid ().ToString ());
				requestItem.SetPaymentMethod ("GOOGLE");
				requestItem.SetMetaInfo (metaInfo.ToJSON ());
				requestItem.SetPaymentDate (DateTimeHelper.DateToConfirmTransaction ());
				requestItem.SetCurrency ("USD");
				requestItem.SetImei (_logic.SettingsService.DeviceUid);
				requestItem.SetPhoneNumber ("80000000000");
				requestItem.SetProductId (purchase.PurchaseOffer.GooglePlayProductId);
				requestItem.SetAmount (purchase.PurchaseOffer.Price.ToString ());
				requestItem.SetTransactionData (purchase.Data);
				requestItem.SetSignature (purchase.DataSignature);

				androidItemsList.Add(requestItem.BuildPartial());
			}
			// The items are added in list order, which is the order they are sent in.
			request.AddRangeItems (androidItemsList);

			ConfirmAndroidState state = new ConfirmAndroidState { Callback = onConfirmCompleted };

			_purchaseServiceClient.ConfirmAndroidAsync (request.BuildPartial (), state);
		}
		
		#endregion
		
		#region << private fields >>
		
		private LogicI _logic;
		private PurchaseServiceClient _purchaseServiceClient;
		private ISettingsService _settingsService;
		
		#endregion
		
		#region << proto srvc method complete event handlers >>
		
		/// <summary>
		/// A user state that is not a GetAvailablePurchaseOffersState, or a state without a
		/// callback, drops the completion silently. The callback gets the event args unchanged, so
		/// checking for errors and cancellation is left to it.
		/// </summary>
		private void OnGetAvailablePurchaseOffersCompleted (object sender, GetAvailablePurchaseOffersCompletedEventArgs e)
		{
		    var state = e.UserState as GetAvailablePurchaseOffersState;
		    if (state == null) return;

		    var handler = state.Callback;
		    if (handler == null) return;

            handler(e);
		}

        /// <summary>
        /// Same unwrapping as the offers handler, keyed on ConfirmState.
        /// </summary>
        private void OnConfirmProtoCompleted(object sender, ConfirmProtoCompletedEventArgs e) 
		{
            var state = e.UserState as ConfirmState;
            if (state == null) return;

            var handler = state.Callback;
            if (handler == null) return;

            handler(e);
		}


        /// <summary>
        /// Same unwrapping again, keyed on ConfirmAndroidState.
        /// </summary>
        private void OnConfirmAndroidCompleted(object sender, ConfirmAndroidCompletedEventArgs e) 
		{
            var state = e.UserState as ConfirmAndroidState;
            if (state == null) return;

            var handler = state.Callback;
            if (handler == null) return;

            handler(e);
		}

		#endregion
		
		#region << other private methods >>
		
		private void SubscribeToPurchaseServiceClientEvents ()
		{
			_purchaseServiceClient.GetAvailablePurchaseOffersCompleted += OnGetAvailablePurchaseOffersCompleted;
			_purchaseServiceClient.ConfirmProtoCompleted += OnConfirmProtoCompleted;
			_purchaseServiceClient.ConfirmAndroidCompleted += OnConfirmAndroidCompleted;
		}


		#endregion
	}

    #region << aux clases >>

    /// <summary>
    /// Carries the caller's delegate through the async call as its user state, so
    /// OnGetAvailablePurchaseOffersCompleted can find whom to notify.
    /// </summary>
    public class GetAvailablePurchaseOffersState
    {
        public GetAvailablePurchaseOffersCompletedDelegate Callback { set; get; }
    }

    #endregion
}
