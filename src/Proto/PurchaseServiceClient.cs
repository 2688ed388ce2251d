/*
 * Client for the remote purchase service with three asynchronous calls: ConfirmProto,
 * ConfirmAndroid and GetAvailablePurchaseOffers. Each call hands the request, its method name, the
 * caller's user state and a SendOrPostCallback to the base CallAsync. When the call finishes, the
 * callback receives a CallState and raises the matching completed event with typed event args.
 * Deserialize parses responses and picks the result type from the same method name, so any name
 * passed to CallAsync must match one of its cases once lowercased.
 */
using Google.ProtocolBuffers;
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;

#pragma warning disable 1591, 0612
#region Designer generated code

namespace Proto {
  /// <summary>
  /// All three event-args classes follow one pattern: the typed response is kept alongside the
  /// error, cancelled flag and user state passed to the base.
  /// </summary>
  public class ConfirmProtoCompletedEventArgs : CallCompletedEventArgs {
    private ConfirmResult response;
    public ConfirmProtoCompletedEventArgs(ConfirmResult response, Exception exception, bool cancelled, object userState)
        : base(response, exception, cancelled, userState) {
      this.response = response;
    }
    
    /// <summary>
    /// The base RaiseExceptionIfNecessary runs before the response is returned. HasResponse only
    /// tests for null and can be read without that check.
    /// </summary>
    public ConfirmResult Response {
      get {
        base.RaiseExceptionIfNecessary();
        return this.response;
      }
    }
    /// <summary>
    /// False when the call returned nothing, or when the response was not of the expected type,
    /// because the completion method casts it with as.
    /// </summary>
    public override bool HasResponse {
      get {
        return !(response == null);
      }
    }
  }
  
  public class ConfirmAndroidCompletedEventArgs : CallCompletedEventArgs {
    private ConfirmAndroidResult response;
    public ConfirmAndroidCompletedEventArgs(ConfirmAndroidResult response, Exception exception, bool cancelled, object userState)
        : base(response, exception, cancelled, userState) {
      this.response = response;
    }
    
    public ConfirmAndroidResult Response {
      get {
        base.RaiseExceptionIfNecessary();
        return this.response;
      }
    }
    public override bool HasResponse {
      get {
        return !(response == null);
      }
    }
  }
  
  public class GetAvailablePurchaseOffersCompletedEventArgs : CallCompletedEventArgs {
    private GetAvailablePurchaseOffersResult response;
    public GetAvailablePurchaseOffersCompletedEventArgs(GetAvailablePurchaseOffersResult response, Exception exception, bool cancelled, object userState)
        : base(response, exception, cancelled, userState) {
      this.response = response;
    }
    
    public GetAvailablePurchaseOffersResult Response {
      get {
        base.RaiseExceptionIfNecessary();
        return this.response;
      }
    }
    public override bool HasResponse {
      get {
        return !(response == null);
      }
    }
  }
  
  public class PurchaseServiceClient : ServiceClientBase<PurchaseServiceClient> {
    
    /// <summary>
    /// Created on the first ConfirmProtoAsync call and reused for every later one.
    /// </summary>
    private System.Threading.SendOrPostCallback onConfirmProtoCompletedDelegate;
    
    public event System.EventHandler<ConfirmProtoCompletedEventArgs> ConfirmProtoCompleted;
    
    /// <summary>
    /// Runs only when someone is subscribed. The response is cast to ConfirmResult, so a response
    /// of another type reaches handlers as null.
    /// </summary>
    private void OnConfirmProtoCompleted(object state) {
      if ((ConfirmProtoCompleted != null)) {
        CallState callState = state as CallState;
        ConfirmProtoCompleted(this, new ConfirmProtoCompletedEventArgs(callState.Response as ConfirmResult, callState.Error, callState.Cancelled, callState.UserState));
      }
    }
    
    /// <summary>
    /// Passes a null user state, which PurchaseService's completion handlers ignore because it is
    /// not one of their state objects.
    /// </summary>
    public void ConfirmProtoAsync(ConfirmRequest request) {
      this.ConfirmProtoAsync(request, null);
    }
    
    public void ConfirmProtoAsync(ConfirmRequest request, object userState) {
      if ((this.onConfirmProtoCompletedDelegate == null)) {
        this.onConfirmProtoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnConfirmProtoCompleted);
      }
      // "ConfirmProto" lowercases to the "confirmproto" case in Deserialize, which parses the
      // reply with ConfirmResult.ParseFrom.
      this.CallAsync("ConfirmProto", request, userState, this.onConfirmProtoCompletedDelegate);
    }
    
    private System.Threading.SendOrPostCallback onConfirmAndroidCompletedDelegate;
    
    public event System.EventHandler<ConfirmAndroidCompletedEventArgs> ConfirmAndroidCompleted;
    
    private void OnConfirmAndroidCompleted(object state) {
      if ((ConfirmAndroidCompleted != null)) {
        CallState callState = state as CallState;
        ConfirmAndroidCompleted(this, new ConfirmAndroidCompletedEventArgs(callState.Response as ConfirmAndroidResult, callState.Error, callState.Cancelled, callState.UserState));
      }
    }
    
    public void ConfirmAndroidAsync(ConfirmAndroidRequest request) {
      this.ConfirmAndroidAsync(request, null);
    }
    
    /// <summary>
    /// Follows the same lazy-callback pattern as ConfirmProtoAsync; the reply is parsed as
    /// ConfirmAndroidResult.
    /// </summary>
    public void ConfirmAndroidAsync(ConfirmAndroidRequest request, object userState) {
      if ((this.onConfirmAndroidCompletedDelegate == null)) {
        this.onConfirmAndroidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnConfirmAndroidCompleted);
      }
      this.CallAsync("ConfirmAndroid", request, userState, this.onConfirmAndroidCompletedDelegate);
    }
    
    private System.Threading.SendOrPostCallback onGetAvailablePurchaseOffersCompletedDelegate;
    
    public event System.EventHandler<GetAvailablePurchaseOffersCompletedEventArgs> GetAvailablePurchaseOffersCompleted;
    
    /// <summary>
    /// A response that is not a GetAvailablePurchaseOffersResult reaches handlers as null.
    /// </summary>
    private void OnGetAvailablePurchaseOffersCompleted(object state) {
      if ((GetAvailablePurchaseOffersCompleted != null)) {
        CallState callState = state as CallState;
        GetAvailablePurchaseOffersCompleted(this, new GetAvailablePurchaseOffersCompletedEventArgs(callState.Response as GetAvailablePurchaseOffersResult, callState.Error, callState.Cancelled, callState.UserState));
      }
    }
    
    public void GetAvailablePurchaseOffersAsync(GetAvailablePurchaseOffersRequest request) {
      this.GetAvailablePurchaseOffersAsync(request, null);
    }
    
    public void GetAvailablePurchaseOffersAsync(GetAvailablePurchaseOffersRequest request, object userState) {
      if ((this.onGetAvailablePurchaseOffersCompletedDelegate == null)) {
        this.onGetAvailablePurchaseOffersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAvailablePurchaseOffersCompleted);
      }
      this.CallAsync("GetAvailablePurchaseOffers", request, userState, this.onGetAvailablePurchaseOffersCompletedDelegate);
    }
    
    /// <summary>
    /// Lowercasing makes the method-name match case-insensitive. An unknown method name yields null
    /// instead of throwing.
    /// </summary>
    protected override Google.ProtocolBuffers.IMessageLite Deserialize(System.IO.Stream input, string method) {
      switch (method.ToLower()) {
        case "confirmproto":
          return ConfirmResult.ParseFrom(input);
        case "confirmandroid":
          return ConfirmAndroidResult.ParseFrom(input);
        case "getavailablepurchaseoffers":
          return GetAvailablePurchaseOffersResult.ParseFrom(input);
        default:
          return default(IMessageLite);
      }
    }
  }
}

#endregion


#pragma warning restore 1591, 0612
