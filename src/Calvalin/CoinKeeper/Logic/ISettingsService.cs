/*
 * Holds app settings as properties grouped by concern: version tracking for migrations,
 * notifications, the budget period, launch counters, sync state and assorted flags. Six change
 * events let listeners react to specific settings. Version migrations are separate methods, one
 * per target version, and Save, per-code currency values and tutorial tracking complete the
 * contract.
 */
using System;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  public interface ISettingsService
  {
    event Action AllChangesSynchronizedChanged;
    event Action ColoredExpensesChanged;
    event Action LocalSyncTimestampChanged;
    event Action DurationOfPeriodChanged;
    event Action PeriodStartsAtChanged;
    event Action PeriodForStatisticsChanged;

    #region Logic version
    /// <summary>
    /// Read-only here; only CurrentLogicVersion below can be assigned through this interface.
    /// </summary>
    int LastLogicVersion { get; }
    int CurrentLogicVersion { get; set; }
    #endregion

    #region Platform version
    /// <summary>
    /// Last logic version, which was migrated on a this platform under user session
    /// </summary>
    int LastPlatformVersion { get; }

    /// <summary>
    /// Logic version on platform migrated before the last migration
    /// </summary>
    int CurrentPlatformVersion { get; set; }
    #endregion

    #region Debug
    bool IsTransactionLoggingEnabled { get; set; }
    #endregion

    #region Notifications
    /// <summary>
    /// These three are read-only properties; they change only through the three setter methods
    /// below.
    /// </summary>
    NotificationTimeEnum RecurringNotificationTime { get; }
    bool MissedDayNotificationEnabled { get; }
    DateTime MissedTransactionNotificationTime { get; }

    void SetMissedDayNotificationEnabled(bool val);
    void SetMissedTransactionNotificationTime(DateTime val);
    void SetRecurringNotificationTime(NotificationTimeEnum val);
    #endregion

    #region Period
    /// <summary>
    /// Each of these three properties has a change event of matching name declared above.
    /// </summary>
    DurationOfPeriodEnum DurationOfPeriod { get; set; }
    DateTime PeriodStartsAt { get; set; }
    PeriodForStatisticsEnum PeriodForStatistics { get; set; }
    /// <summary>
    /// Returns a default start date, kept apart from the settable PeriodStartsAt.
    /// </summary>
    DateTime GetDefaultPeriodStartsAt();
    #endregion

    #region Misc params
    ShareBonusStatusEnum ShareBonusStatus { get; set; }
    String PasscodeValue { get; set; }
    bool GoalPanelMinimized { get; set; }
    bool IncomePanelMinimized { get; set; }
    long NewVersionPopupTimeStamp { get; set; }
    bool ColoredExpensesEnabled { get; set; }
    bool DailyReportsEnabled { get; set; }
    bool SoundsEnabled { get; set; }
    #endregion

    #region Launches
    DateTime AppFirstDay { get; }
    DateTime LastOperationDate { get; }
    DateTime LastOpenedDate { get; set; }
    DateTime LastTimeDayReportShown { get; set; }
    DateTime[] Last7OperationDays { get; }
    /// <summary>
    /// Two separate launch counters, both settable, one of them kept for banners.
    /// </summary>
    int LaunchesCount { get; set; }
    int LaunchesCountForBanners { get; set; }
    #endregion

    #region Budget
    BudgetType BudgetType { get; set; }
    #endregion

    #region App
    string ApplicationLanguage { get; set; }

    /// <summary>
    /// CurrencyId can be assigned, while SystemCurrencyIsoCode is read-only.
    /// </summary>
    string CurrencyId { get;set; }
    string SystemCurrencyIsoCode { get; }
    #endregion

    #region Undeveloped stuff
    bool ShowBudgettingValuesInMainScreen { get; set; }
    bool AdditionalIconsAvailable { get; set; }
    #endregion

    #region Sync
    /// <summary>
    /// Anything in storage has changed and was not been synchronized
    /// </summary>
    bool AllChangesSynchronized { get; set; }
    /// <summary>
    /// Kept apart from AllChangesSynchronized, which is the one of the two with a change event.
    /// </summary>
    bool AllSettingsSynchronized { get; set; }
    /// <summary>
    /// Read-only here; ResetDeviceUid is the member of this interface that resets it.
    /// </summary>
    string DeviceUid { get; }
    string EmailForSync { get; set; }
    string SessionKeyForSync { get; set; }
    BackupTypesEnum BackupType { get; set; }

    /// <summary>
    /// Local and server sync timestamps are separate long values, both settable.
    /// </summary>
    long LocalSyncTimestamp { get; set; }
    long ServerSyncTimestamp { get; set; }
    #endregion

    #region Other stuff
    void ResetDeviceUid();
    #endregion

    #region Migration
    /// <summary>
    /// One method per target version: 15, then 18 through 24.
    /// </summary>
    void MigrateToVersion15();
    void MigrateToVersion18();
    void MigrateToVersion19();
    void MigrateToVersion20();
    void MigrateToVersion21();
    void MigrateToVersion22();
    void MigrateToVersion23();
    void MigrateToVersion24();
    #endregion

    void Save();
    /// <summary>
    /// Currency values are saved and read by currency code; TryGetCurrency returns a bool and hands
    /// the value back through an out parameter.
    /// </summary>
    void SaveCurrency(string currencyCode, decimal value);
    bool TryGetCurrency(string currencyCode, out decimal value);

    /// <summary>
    /// Tutorials are addressed by an int index; the state getter returns one bool per tutorial and
    /// marking all returns a string array.
    /// </summary>
    bool WasTutorialShown(int index);
    void SetTutorialShown(int index);
    bool[] GetTutoialsState();
    String[] MarkAllTutorialsAsShown();

    bool ShowWhatIsThisButton { get; set; }

    int TransactionOperationsCount { get; set; }
  }

#region Enums
  /// <summary>
  /// Values run 0 to 2 in declaration order, so NotUsed is the default value of the enum type.
  /// </summary>
  public enum ShareBonusStatusEnum
  {
    NotUsed,
    Used, //With at least one account applied
    Requested, //With at least one account applied and one gold bar requested
  }
#endregion
}
