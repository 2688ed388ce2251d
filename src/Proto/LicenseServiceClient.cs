/*
 * Asynchronous client for five license-related remote methods: starting a trial, verifying,
 * getting prices, using a share bonus and getting license info. Each public Async method passes a
 * method name, the request, an optional user state and a cached completion callback to CallAsync
 * from the base class. The callback takes a CallState and raises the matching Completed event.
 * That event carries the response cast to its result type, along with the error, the cancellation
 * flag and the user state. Deserialize maps the same method names to the message type that is
 * parsed from a response stream.
 */
using System;
using System.IO;
using System.Net.Security;
using Google.ProtocolBuffers;

namespace Proto {
public class LicenseServiceClient : ServiceClientBase<LicenseServiceClient> {
  public LicenseServiceClient() {}

  /// <summary>
  /// Created on the first StartTrialAsync call and reused afterwards, so every call of this method
  /// hands CallAsync the same delegate instance instead of a new one.
  /// </summary>
  private System.Threading.SendOrPostCallback onStartTrialCompletedDelegate;
  public event System.EventHandler<StartTrialCompletedEventArgs> StartTrialCompleted;
  /// <summary>
  /// Does nothing when no handler is subscribed, so the result is dropped in that case. The state
  /// must be a CallState; its Response is cast with as, so a response of another type arrives as
  /// null in the event args.
  /// </summary>
  private void OnStartTrialCompleted(object state) {
    if (StartTrialCompleted != null) {
      CallState s = state as CallState;
      StartTrialCompleted(this, new StartTrialCompletedEventArgs(s.Response as LicenseResult, s.Error, s.Cancelled, s.UserState));
    }
  }
  public void StartTrialAsync(TrialRequest request) {
    StartTrialAsync(request, null);
  }
  /// <summary>
  /// userState is carried through to the event args, which lets a caller tell overlapping calls
  /// apart; the one-argument overload passes null.
  /// </summary>
  public void StartTrialAsync(TrialRequest request, object userState) {
    if (onStartTrialCompletedDelegate == null) onStartTrialCompletedDelegate = OnStartTrialCompleted;
    CallAsync("StartTrial", request, userState, onStartTrialCompletedDelegate);
  }

  private System.Threading.SendOrPostCallback onVerifyCompletedDelegate;
  public event System.EventHandler<VerifyCompletedEventArgs> VerifyCompleted;
  private void OnVerifyCompleted(object state) {
    if (VerifyCompleted != null) {
      CallState s = state as CallState;
      VerifyCompleted(this, new VerifyCompletedEventArgs(s.Response as LicenseResult, s.Error, s.Cancelled, s.UserState));
    }
  }
  public void VerifyAsync(VerifyRequest request) {
    VerifyAsync(request, null);
  }
  public void VerifyAsync(VerifyRequest request, object userState) {
    if (onVerifyCompletedDelegate == null) onVerifyCompletedDelegate = OnVerifyCompleted;
    CallAsync("Verify", request, userState, onVerifyCompletedDelegate);
  }

  private System.Threading.SendOrPostCallback onGetPricesCompletedDelegate;
  public event System.EventHandler<GetPricesCompletedEventArgs> GetPricesCompleted;
  private void OnGetPricesCompleted(object state) {
    if (GetPricesCompleted != null) {
      CallState s = state as CallState;
      GetPricesCompleted(this, new GetPricesCompletedEventArgs(s.Response as PriceResult, s.Error, s.Cancelled, s.UserState));
    }
  }
  public void GetPricesAsync(PriceRequest request) {
    GetPricesAsync(request, null);
  }
  public void GetPricesAsync(PriceRequest request, object userState) {
    if (onGetPricesCompletedDelegate == null) onGetPricesCompletedDelegate = OnGetPricesCompleted;
    CallAsync("GetPrices", request, userState, onGetPricesCompletedDelegate);
  }

  private System.Threading.SendOrPostCallback onUseShareBonusCompletedDelegate;
  public event System.EventHandler<UseShareBonusCompletedEventArgs> UseShareBonusCompleted;
  private void OnUseShareBonusCompleted(object state) {
    if (UseShareBonusCompleted != null) {
      CallState s = state as CallState;
      UseShareBonusCompleted(this, new UseShareBonusCompletedEventArgs(s.Response as ShareBonusResult, s.Error, s.Cancelled, s.UserState));
    }
  }
  public void UseShareBonusAsync(ShareBonusRequest request) {
    UseShareBonusAsync(request, null);
  }
  public void UseShareBonusAsync(ShareBonusRequest request, object userState) {
    if (onUseShareBonusCompletedDelegate == null) onUseShareBonusCompletedDelegate = OnUseShareBonusCompleted;
    CallAsync("UseShareBonus", request, userState, onUseShareBonusCompletedDelegate);
  }

  private System.Threading.SendOrPostCallback onGetLicenseInfoCompletedDelegate;
  public event System.EventHandler<GetLicenseInfoCompletedEventArgs> GetLicenseInfoCompleted;
  private void OnGetLicenseInfoCompleted(object state) {
    if (GetLicenseInfoCompleted != null) {
      CallState s = state as CallState;
      GetLicenseInfoCompleted(this, new GetLicenseInfoCompletedEventArgs(s.Response as LicenseInfoResult, s.Error, s.Cancelled, s.UserState));
    }
  }
  public void GetLicenseInfoAsync(LicenseInfoRequest request) {
    GetLicenseInfoAsync(request, null);
  }
  public void GetLicenseInfoAsync(LicenseInfoRequest request, object userState) {
    if (onGetLicenseInfoCompletedDelegate == null) onGetLicenseInfoCompletedDelegate = OnGetLicenseInfoCompleted;
    CallAsync("GetLicenseInfo", request, userState, onGetLicenseInfoCompletedDelegate);
  }

  /// <summary>
  /// Matches after lowercasing, so the name "GetLicenseInfo" given to CallAsync becomes
  /// "getlicenseinfo" and parses a LicenseInfoResult. StartTrial and Verify both yield
  /// LicenseResult. A name not listed returns null rather than throwing.
  /// </summary>
  protected override IMessageLite Deserialize(Stream input, string method) {
    switch(method.ToLower()) {
      case "starttrial": return LicenseResult.ParseFrom(input);
      case "verify": return LicenseResult.ParseFrom(input);
      case "getprices": return PriceResult.ParseFrom(input);
      case "usesharebonus": return ShareBonusResult.ParseFrom(input);
      case "getlicenseinfo": return LicenseInfoResult.ParseFrom(input);
      default: return null;
    }
  }
}
}
