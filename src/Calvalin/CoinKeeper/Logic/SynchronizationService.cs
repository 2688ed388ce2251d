/*
 * Keeps local budget data in step with a remote sync service and handles the account requests that
 * sync depends on. Login, register, password restore and account change each build a request under
 * a shared lock and fire it asynchronously on one client. Each result arrives in a matching
 * completion handler, which reads the caller's callback back out of the request's user state. A
 * sync runs on a thread-pool thread: it gathers local category and transaction changes newer than
 * the stored local timestamp and sends them with the last server timestamp. On a valid reply it
 * merges the server's changes, applies any server settings and stores both timestamps. Transaction
 * and category change events mark local data as unsynchronized, and a running count lets callers
 * ask whether a sync is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calvalin.CoinKeeper.Data;

using Calvalin.CoinKeeper.Logic.License;

namespace Calvalin.CoinKeeper.Logic
{

	public class SynchronizationService : ISynchronizationService
	{
		private IApplicationService _applicationService;
		private ICategoryCacheService _categoryCacheService;
		private ISettingsService _settingsService;
		private IDbService _dbService;
		private ITransactionRepository _transactionRepository;
		/// <summary>
		/// Built in the constructor from the injected services and used only through Merge after a
		/// valid sync reply.
		/// </summary>
		private SynchronizationMerger _synchronizationMerger;
		/// <summary>
		/// Single client whose completion events are wired in the constructor; every request here
		/// goes out through it and every reply comes back on its events.
		/// </summary>
		private Proto.SyncServiceClient _syncServiceClient;
		

		/// <summary>
		/// Static, so every instance shares it: it serializes building and sending requests and
		/// merging sync replies, but is not held while a request is in flight.
		/// </summary>
		private static readonly object _syncObject = new object();
		/// <summary>
		/// Guards only the running count, so IsRunning can be read without waiting on the long sync
		/// lock.
		/// </summary>
		private static readonly object _syncStatusLock = new object();
		
        public event Action SyncStarted;
        public event Action SyncCompleted;
		/// <summary>
		/// Number of syncs queued or in progress, counted from the start of SyncTask until the
		/// reply is handled; read and written only under _syncStatusLock.
		/// </summary>
		private int _runningSyncCount;
		
		/// <summary>
		/// Set from outside after construction; MakeSync reads it before queuing any sync.
		/// </summary>
		public LicenseManager LicenseManager { get; set; }

        #region Initializing and Subscribing

        /// <summary>
        /// Besides storing services, subscribes to transaction and category change events and to
        /// the client's completion events, so tracking of unsynchronized changes and reply handling
        /// start as soon as the instance exists. Several injected services are passed on only to
        /// the merger.
        /// </summary>
        internal SynchronizationService(
            IApplicationService applicationService,
            ICategoryService categoryService,
            ICategoryCacheService categoryCacheService,
            ITransactionService transactionService,
            ISettingsService settingsService,
            IDbService dbService,
            ICurrencyService currencyService,
            ICategoryRepository categoryRepository,
            ITransactionRepository transactionRepository)
		{
			_syncServiceClient = new Proto.SyncServiceClient();
            _applicationService = applicationService;
			_categoryCacheService = categoryCacheService;
			_settingsService = settingsService;
			_dbService = dbService;
			_transactionRepository = transactionRepository;
			_synchronizationMerger = new SynchronizationMerger(
			    dbService, applicationService, settingsService, categoryRepository, categoryCacheService, categoryService, transactionRepository, currencyService);

            transactionService.TransactionChanged += OnSomethingChanged;
			categoryService.CategoryChanged += OnSomethingChanged;
			SubscribeToSyncServiceClientEvents();
		}

		#endregion

		#region Public interface

        /// <summary>
        /// Sends the login request and returns at once; the outcome arrives in
        /// OnLoginAndroidCompleted. Email, password and callback travel in a LoginState as the
        /// request's user state so the handler can tie the reply to this call.
        /// </summary>
        public void LoginAndroid(string email, string password, LoginAndroidCompletedEventHandler onCompleted)
        {
            lock (_syncObject)
            {
                var request = Proto.LoginRequest.CreateBuilder();
                request.SetEmail(email);
                request.SetPassword(password);
                request.SetVersion(_settingsService.CurrentLogicVersion);
                request.SetDeviceUId(_settingsService.DeviceUid);

                var state = new LoginState() { Email = email, Password = password, Callback = onCompleted };
                _syncServiceClient.LoginAndroidAsync(request.BuildPartial(), state);
            }
        }

        /// <summary>
        /// Stores the sync email and returned session key only when the response is valid and the
        /// user state is a LoginState; the callback runs either way with the raw event args, so
        /// callers see failures too.
        /// </summary>
        private void OnLoginAndroidCompleted(object sender, Proto.LoginAndroidCompletedEventArgs e)
        {
            var state = e.UserState as LoginState;
            var onCompleted = state == null ? null : state.Callback;
            
            if (ResponseValidator.IsValid(e) && state != null)
            {
                _settingsService.EmailForSync = state.Email;
                _settingsService.SessionKeyForSync = e.Response.SessionKey;
                _settingsService.Save();
            }

            if (onCompleted != null)
            {
                onCompleted(e);
            }
        }

        /// <summary>
        /// Same pattern as LoginAndroid plus the UI language; OnRegisterAndroidCompleted stores the
        /// session key on success, so a successful registration leaves the device logged in.
        /// </summary>
        public void RegisterAndroid(string email, string password, RegisterAndroidCompletedEventHandler onCompleted)
		{
			lock (_syncObject)
			{
				var request = Proto.RegisterRequest.CreateBuilder();
				request.SetEmail(email);
				request.SetPassword(password);
				request.SetVersion(_settingsService.CurrentLogicVersion);
				request.SetDeviceUId(_settingsService.DeviceUid);
				request.SetLang(Text.Language);

				var state = new RegisterState() { Email = email, Password = password, Callback = onCompleted };
				_syncServiceClient.RegisterAndroidAsync(request.BuildPartial (), state);
			}
		}

		private void OnRegisterAndroidCompleted(object sender, Proto.RegisterAndroidCompletedEventArgs e)
		{
			var state = e.UserState as RegisterState;
            var onCompleted = state == null ? null : state.Callback;

			if (ResponseValidator.IsValid(e) && state != null)
			{
                _settingsService.EmailForSync = state.Email;
                _settingsService.SessionKeyForSync = e.Response.SessionKey;
                _settingsService.Save();
			}

			if (onCompleted != null)
			{
				onCompleted(e);
			}
		}
		
		/// <summary>
		/// Unlike the other requests, the callback itself is the user state, which
		/// OnRestorePasswordCompleted casts back; nothing is stored on reply.
		/// </summary>
		public void RestorePassword(string email, RestorePasswordCompletedEventHandler onCompleted)
		{
			lock (_syncObject)
			{
				var request = Proto.RestoreRequest.CreateBuilder();
				request.SetEmail(email);
				request.SetVersion(_settingsService.CurrentLogicVersion);
				request.SetLang(Text.Language);

				_syncServiceClient.RestorePasswordAsync(request.BuildPartial (), onCompleted);
			}
		}

		/// <summary>
		/// Clears email, session key and both timestamps, sets backup to Never and saves; later
		/// Synchronize calls then return early because the session key is empty.
		/// </summary>
		public void Logout()
		{
			lock (_syncObject)
			{
				ClearSyncSettings();
                _settingsService.Save();
			}
		}

		/// <summary>
		/// Returns without queuing anything, and without calling onCompleted, when no session key
		/// is stored. Otherwise the backup-type check decides, unless ignoreBackupTypeSetting is
		/// true.
		/// </summary>
		public void Synchronize(SyncCompletedEventHandler onCompleted, bool ignoreBackupTypeSetting)
		{
    		if (string.IsNullOrEmpty (_settingsService.SessionKeyForSync)) return;

		    if (ignoreBackupTypeSetting || CheckBackupTypeSettings())
		    {
                MakeSync(onCompleted);
		    }
		}

		/// <summary>
		/// Sends the current session key with the new email and password; on a valid reply
		/// OnChangeAccountInfoCompleted stores only the new email.
		/// </summary>
		public void ChangeAccountInfo (string email, string newPassword, ChangeAccountInfoCompletedEventHandler onCompleted)
		{
			lock (_syncObject)
			{
				var request = Proto.ChangeAccountInfoRequest.CreateBuilder ();
				request.SetDeviceUId (_settingsService.DeviceUid);
				request.SetSessionKey (_settingsService.SessionKeyForSync);
				request.SetEmail (email);
				request.SetPassword (newPassword);
				request.SetLang (Text.Language);

				var state = new ChangeAccountState() { Email = email, Password = newPassword, Callback = onCompleted};
				_syncServiceClient.ChangeAccountInfoAsync (request.BuildPartial (), state);
			}
		}

		/// <summary>
		/// Saves a changed backup type and queues a sync when leaving Never or choosing
		/// AfterEverySave; e.g. Never to AfterLaunch syncs, AfterLaunch to Never does not. It calls
		/// MakeSync directly, so the session-key check in Synchronize is skipped.
		/// </summary>
		public void UpdateBackupType(BackupTypesEnum backupType)
		{
			var oldType = _settingsService.BackupType;
			if (oldType != backupType)
			{
				_settingsService.BackupType = backupType;
				_settingsService.Save ();

                if (oldType == BackupTypesEnum.Never || backupType == BackupTypesEnum.AfterEverySave)
                {
                    MakeSync(null);
                }
			}
		}

		/// <summary>
		/// Zeroes both timestamps, so the next sync queries local updates from zero and sends zero
		/// as the server timestamp, and sets backup to AfterEverySave. Save is not called here.
		/// </summary>
		public void ResetSyncSettings()
		{
			_settingsService.LocalSyncTimestamp = 0;
			_settingsService.ServerSyncTimestamp = 0;
			_settingsService.BackupType = BackupTypesEnum.AfterEverySave;
		}

		/// <summary>
		/// Marks settings as synchronized after clearing user objects, so the next sync request
		/// carries no settings block.
		/// </summary>
		public void DeleteLocalData()
		{
			_dbService.ClearUserObjects();
			_settingsService.AllSettingsSynchronized = true;
		}

        #endregion

		#region Private

        /// <summary>
        /// Never blocks, AfterLaunch allows at most one sync per local calendar day, and every
        /// other type allows it.
        /// </summary>
        private bool CheckBackupTypeSettings()
        {
            if (_settingsService.BackupType == BackupTypesEnum.Never)
            {
                return false;
            }
            if (_settingsService.BackupType == BackupTypesEnum.AfterLaunch)
            {
                // The stored value is read as ticks; DateTime(long) gives an unspecified kind,
                // which ToLocalTime treats as UTC. A timestamp of 0 maps to year 1, so after a
                // reset the comparison is true and a sync runs.
                var localTimeStamp = new DateTime(_settingsService.LocalSyncTimestamp);
                var lastSyncTime = localTimeStamp.ToLocalTime();
                var lastSyncTimeDate = lastSyncTime.Date;
                var currentTimeDate = DateTime.Now.Date;

                // E.g. last sync yesterday at 23:50 local, now 00:05: the dates differ, so a sync
                // runs; a later launch the same day returns false.
                return lastSyncTimeDate < currentTimeDate;
            }

            return true;
        }

		/// <summary>
		/// Returns silently when the license does not allow sync; otherwise the work goes to a
		/// thread-pool thread, so callers never block on the sync lock.
		/// </summary>
		private void MakeSync(SyncCompletedEventHandler onCompleted)
		{
            if (!LicenseManager.IsValidForSync) return;
			ThreadPool.QueueUserWorkItem((state)=>SyncTask(onCompleted));
		}

		/// <summary>
		/// The count and SyncStarted come before taking _syncObject, so IsRunning is already true
		/// while this waits behind another request or merge.
		/// </summary>
		private void SyncTask(SyncCompletedEventHandler onCompleted)
		{
			lock (_syncStatusLock)
            {
                _runningSyncCount++;
            }
            
            if (SyncStarted != null)
            {
                SyncStarted();
            }
			
			lock (_syncObject)
			{
				// Captured before gathering updates and stored as the new local timestamp only
				// after a valid reply is merged, so after a failed sync the same changes are
				// collected again next time.
				var localSyncTimestamp = DbHelper.CurrentTimestamp;

			    var categoriesProto = new List<Proto.CategoryProto>();
				var transactionsProto = new List<Proto.TransactionProto>();

				// Both queries use the last successful local timestamp; the updated transactions
				// are also kept in the state because the merger needs them alongside the server's
				// lists.
				var updatedCategories = _categoryCacheService.GetUpdates(_settingsService.LocalSyncTimestamp);
				foreach (var category in updatedCategories)
				{
					categoriesProto.Add(category.ToProto());
				}

				var updatedTransactions = _transactionRepository.GetUpdates(_settingsService.LocalSyncTimestamp);
				foreach (var transaction in updatedTransactions)
				{
					transactionsProto.Add(transaction.ToProto());
				}
				
				var request = Proto.SyncRequest.CreateBuilder();
			    // Settings go out only while AllSettingsSynchronized is false; enum values are
			    // sent as ints and the period start as ticks, the same forms UpdateSettings reads
			    // back.
			    if (!_settingsService.AllSettingsSynchronized)
			    {
			        var settingsBuilder = Proto.SettingsProto.CreateBuilder();
			        settingsBuilder.SetDurationOfPeriod((int)_settingsService.DurationOfPeriod);
			        settingsBuilder.SetPeriodForStatistics((int)_settingsService.PeriodForStatistics);
			        settingsBuilder.SetPeriodStartsAt(_settingsService.PeriodStartsAt.Ticks);
			        request.Settings = settingsBuilder.BuildPartial();

                    Console.WriteLine("<<<<<<<<<<<<<< SEND SETTINGS TO SERVER!!!!!!!!!!!");
			    }
                
				request.SetVersion(_settingsService.CurrentLogicVersion);
				request.SetSessionKey(_settingsService.SessionKeyForSync);
				// The server timestamp stored from the last valid reply, or zero after a reset or
				// logout.
				request.SetLastSyncTimestamp(_settingsService.ServerSyncTimestamp);
				request.AddRangeCategories(categoriesProto);
				request.AddRangeTransactions(transactionsProto);

				var state = new SyncState() { Callback = onCompleted, UpdatedTransactions = updatedTransactions, LocalSyncTimestamp = localSyncTimestamp  };
				// Returns once the request is sent, releasing _syncObject; OnSyncCompleted takes
				// it again to merge, so other requests can run in between.
				_syncServiceClient.SyncAsync(request.BuildPartial(), state);
			}
		}

		private void Merge(IList<Proto.CategoryProto> serverCategoriesProto, IList<Proto.TransactionProto> serverTransactionsProto, IList<Transaction> ourUpdatedTransactions)
		{
            _synchronizationMerger.Merge(serverCategoriesProto, serverTransactionsProto, ourUpdatedTransactions);
		}


		/// <summary>
		/// On a valid response, merges, applies server settings, marks changes synchronized, stores
		/// both timestamps and saves, all under _syncObject; on an invalid one nothing is stored.
		/// Either way the running count drops, then the caller's callback runs, then SyncCompleted.
		/// </summary>
		private void OnSyncCompleted(object sender, Proto.SyncCompletedEventArgs e)
		{
			var state = e.UserState as SyncState;

		    Thread.Sleep(750);

			if (ResponseValidator.IsValid(e))
			{
				lock (_syncObject)
				{
					// Ordering by ParentUId length puts categories with an empty ParentUId, length
					// 0, ahead of any with a non-empty parent uid.
					Merge(e.Response.CategoriesList.OrderBy(c => c.ParentUId.Length).ToList(), e.Response.TransactionsList, state.UpdatedTransactions);
                    UpdateSettings(e);
					_settingsService.AllChangesSynchronized = true;
					_settingsService.LocalSyncTimestamp = state.LocalSyncTimestamp;
					_settingsService.ServerSyncTimestamp = e.Response.LastSyncTimestamp;
               	 	_settingsService.Save();
				}
			}

		    // The running count drops whatever the result, before the callbacks run, so a
		    // handler can start a new sync.
		    lock (_syncStatusLock)
		    {
		        _runningSyncCount--;
		    }
            
            if (state.Callback != null)
            {
                state.Callback(e);
            }

		    if (SyncCompleted != null)
		    {
		        SyncCompleted();
		    }
		}
        
        /// <summary>
        /// Runs only when the reply carries settings: each of the three values comes from the
        /// server if present, otherwise from the current local setting, and all three are applied
        /// together through ChangeBudgetingPeriods with the start trimmed to its date.
        /// </summary>
        private void UpdateSettings(Proto.SyncCompletedEventArgs e)
        {
			if (e.Response.HasSettings)
			{
                Console.WriteLine(">>>>>>>>>>>>>>>>>>> GET SETTINGS FROM SERVER!!!!!!!!!!!");
                
                var durationOfPeriod = _settingsService.DurationOfPeriod;
                if (e.Response.Settings.HasDurationOfPeriod)
                {
                    durationOfPeriod = (DurationOfPeriodEnum) e.Response.Settings.DurationOfPeriod;
                }

                var periodStartsAt = _settingsService.PeriodStartsAt;
                if (e.Response.Settings.HasPeriodStartsAt)
                {
                    // The server value is ticks, the same form SyncTask sends.
                    periodStartsAt = new DateTime(e.Response.Settings.PeriodStartsAt);
                }

                var periodForStatistics = _settingsService.PeriodForStatistics;
                if (e.Response.Settings.HasPeriodForStatistics)
                {
                    periodForStatistics = (PeriodForStatisticsEnum)e.Response.Settings.PeriodForStatistics;
                }

                _applicationService.ChangeBudgetingPeriods(durationOfPeriod, periodStartsAt.Date, periodForStatistics);
			}
        }
		
		private void OnRestorePasswordCompleted(object sender, Proto.RestorePasswordCompletedEventArgs e)
		{
			var onCompleted = e.UserState as RestorePasswordCompletedEventHandler;

			if (onCompleted != null)
			{
				onCompleted(e);
			}
		}

		/// <summary>
		/// Only the email is stored on success; the session key is unchanged, and the callback gets
		/// the args whatever the outcome.
		/// </summary>
		private void OnChangeAccountInfoCompleted(object sender, Proto.ChangeAccountInfoCompletedEventArgs e)
		{
			var state = e.UserState as ChangeAccountState;
			var onCompleted = state == null ? null : state.Callback;
			
			if (ResponseValidator.IsValid(e) && state != null)
			{
                _settingsService.EmailForSync = state.Email;
                _settingsService.Save();
			}

			if (onCompleted != null)
			{
				onCompleted(e);
			}
		}

		private void SubscribeToSyncServiceClientEvents()
		{
			_syncServiceClient.RegisterAndroidCompleted += OnRegisterAndroidCompleted;
			_syncServiceClient.LoginAndroidCompleted += OnLoginAndroidCompleted;
			_syncServiceClient.SyncCompleted += OnSyncCompleted;
			_syncServiceClient.RestorePasswordCompleted += OnRestorePasswordCompleted;
			_syncServiceClient.ChangeAccountInfoCompleted += OnChangeAccountInfoCompleted;

		}

		/// <summary>
		/// Raised by transaction and category changes; the flag stays false until OnSyncCompleted
		/// sets it after a valid reply.
		/// </summary>
		private void OnSomethingChanged()
		{
			_settingsService.AllChangesSynchronized = false;
		}

		/// <summary>
		/// Does not save; Logout saves right after, still under the sync lock.
		/// </summary>
		private void ClearSyncSettings()
		{
			_settingsService.EmailForSync = string.Empty;
			_settingsService.SessionKeyForSync = string.Empty;
			_settingsService.LocalSyncTimestamp = 0;
			_settingsService.ServerSyncTimestamp = 0;
			_settingsService.BackupType = BackupTypesEnum.Never;
		}
		
		#endregion
		
		/// <summary>
		/// Reads the count under its own lock, so it never waits on a sync or merge holding
		/// _syncObject.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				lock (_syncStatusLock)
				{
					return _runningSyncCount > 0;
				}
			}
        }
	}
}
