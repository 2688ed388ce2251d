/*
 * Declares account and sync operations on protocol types: Android login and registration, password
 * restore, logout, sync, account changes and backup type updates. Results come back through
 * completion delegates, each taking the matching protocol event args, while SyncStarted,
 * SyncCompleted and IsRunning expose sync activity to other listeners.
 */
using System;

using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic.ColumnStats;
using Calvalin.CoinKeeper.Logic.License;
using Calvalin.CoinKeeper.Protocol;

namespace Calvalin.CoinKeeper.Logic
{
  public delegate void LoginAndroidCompletedEventHandler(Proto.LoginAndroidCompletedEventArgs e);
  public delegate void RegisterAndroidCompletedEventHandler(Proto.RegisterAndroidCompletedEventArgs e);
  public delegate void RestorePasswordCompletedEventHandler(Proto.RestorePasswordCompletedEventArgs e);
  public delegate void SyncCompletedEventHandler(Proto.SyncCompletedEventArgs e);

  public interface ISynchronizationService
  {
    event Action SyncStarted;
    event Action SyncCompleted;

    bool IsRunning { get; }

    void LoginAndroid(string email, string password, LoginAndroidCompletedEventHandler onCompleted);
    void RegisterAndroid(string email, string password, RegisterAndroidCompletedEventHandler onCompleted);
    void RestorePassword(string email, RestorePasswordCompletedEventHandler onCompleted);
    void Logout();
    /// <summary>
    /// The flag's name ties it to the backup type setting changed through UpdateBackupType.
    /// </summary>
    void Synchronize(SyncCompletedEventHandler onCompleted, bool ignoreBackupTypeSetting);
    void ChangeAccountInfo(string email, string newPassword, ChangeAccountInfoCompletedEventHandler onCompleted);
    void UpdateBackupType(BackupTypesEnum backupType);

    /// <summary>
    /// Reset local sync settings and data, also prune UIDs from all objects
    /// </summary>
    void ResetSyncSettings();
    void DeleteLocalData();
  }
}
