#region Using Directives

using System;

using Proto;

using Calvalin.CoinKeeper.Data;

#endregion

namespace Calvalin.CoinKeeper.Logic.License
{
	#region LicenseManager class

	/// <summary>
	/// The license manager.
	/// </summary>
	public class LicenseManager
	{
		private LogicI _logic;
		private ILicenseRepository _licenseRepository;
		private ICryptService _cryptService;
		private LicenseServiceClient _licenseServiceClient;
		private LicenseInfo _license;
		private readonly object _sync = new object();
		private string _deviceUId;

		/// <summary>
		/// The trial period.
		/// </summary>
		public static readonly TimeSpan TRIAL_PERIOD = TimeSpan.FromDays (15.0);

		/// <summary>
		/// The update period.
		/// </summary>
		private TimeSpan UPDATE_PERIOD = TimeSpan.FromHours (1.0);

		#region Constructors

		internal LicenseManager (LogicI logic, ILicenseRepository repository, ICryptService cryptService)
		{
			this._logic = logic;
			this._cryptService = cryptService;
			this._licenseRepository = repository;
			this._licenseServiceClient = new LicenseServiceClient ();

			this._licenseServiceClient.GetPricesCompleted += this.OnGetPricesCompleted;
			this._licenseServiceClient.StartTrialCompleted += this.OnStartTrialCompleted;
			this._licenseServiceClient.VerifyCompleted += OnVerifyCompleted;
			this._licenseServiceClient.UseShareBonusCompleted += OnUseShareBonusCompleted;
		}

		#endregion

		#region Public interface.

		/// <summary>
		/// Initialize LicenseManager
		/// </summary>
		public void Init ()
		{
			this._deviceUId = this._logic.SettingsService.DeviceUid;

			this.V10Migration ();
			this.LoadLicense ();
		}

		/// <summary>
		/// Gets a value indicating whether this instance has license.
		/// </summary>
		/// <value><c>true</c> if this instance has license; otherwise, <c>false</c>.</value>
		public bool HasLicense
		{
			get
			{
				return this._license != null;
			}
		}

		/// <summary>
		/// Gets the type of the license.
		/// </summary>
		/// <value>The type of the license.</value>
		public LicenseType LicenseType
		{
			get
			{
				return this._license == null ? LicenseType.Trial : this._license.LicenseType;
			}
		}

		/// <summary>
		/// Gets the expire date.
		/// </summary>
		/// <value>The expire date.</value>
		public DateTime ExpireDate
		{
			get
			{
				return this._license == null ? DateTime.UtcNow : new DateTime (this._license.ExpireTimestamp, DateTimeKind.Utc);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public bool IsValid
		{
			get
			{
				lock (this._sync) {

					if (!this.HasLicense) {
						return false;
					}
					if (this._license.DeviceUId != this._deviceUId) {
						return false;
					}

					if (this._license.LicenseType == LicenseType.Unlimited) {
						this.UpdateLicenseDate ();

						return true;
					}

					var startDate = this._licenseRepository.GetLastStartDate ();

					if (this.ExpireDate <= DateTime.UtcNow) {
						return false;
					}

					if (DateTime.UtcNow <= startDate) {
						this.KillLicense ();
						return false;
					}

					this.UpdateLicenseDate ();

					return true;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is share bonus available.
		/// </summary>
		/// <value><c>true</c> if this instance is; otherwise, <c>false</c>.</value>
		public bool IsShareBonusAvailable 
		{
			get
			{
				lock (this._sync) {
					if (this._logic.SettingsService.ShareBonusStatus != ShareBonusStatusEnum.NotUsed) {
						return false;
					}
					if (!this.HasLicense) {
						return false;
					}
					if (this._license.DeviceUId != this._deviceUId) {
						return false;
					}
					if (this.LicenseType != LicenseType.Trial) {
						return false;
					}
					var startDate = this._licenseRepository.GetLastStartDate ();
					if (DateTime.UtcNow <= startDate) {
						return false;
					}
					return true;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is valid for syncronization.
		/// </summary>
		/// <value><c>true</c> if this instance is valid for sync; otherwise, <c>false</c>.</value>
		public bool IsValidForSync
		{
			get
			{
				if (!this.IsValid || this.LicenseType == LicenseType.Trial) {
					this._logic.SettingsService.BackupType = BackupTypesEnum.None;
					return false;
				} else
					return true;
			}
		}

		/// <summary>
		/// Verify async.
		/// </summary>
		/// <param name="onCompleted">On completed.</param>
		public void VerifyAsync (Action<VerifyCompletedEventArgs> onCompleted)
		{
			if (this._license == null) {
				var args = new VerifyCompletedEventArgs (LicenseResult.CreateBuilder ().BuildPartial (), null, true, onCompleted);
				if (onCompleted != null) {
					onCompleted (args);
				}
				return;
			}

			if (this._license.IsSynced) {
				this.VerifyTrialOnServer (onCompleted);
			} else {
				this.SendTrialOnServer ((e) => {
					if (ResponseValidator.IsValid (e)) {
						this.VerifyTrialOnServer (onCompleted);
					} else {
						var args = new VerifyCompletedEventArgs (LicenseResult.CreateBuilder ().BuildPartial (), null, true, onCompleted);

						if (onCompleted != null) {
							onCompleted (args);
						}
					}
				});
			}
		}

		/// <summary>
		/// Gets the prices async.
		/// </summary>
		/// <param name="onCompleted">On completed.</param>
		[Obsolete ("use IPurchaseService.GetAvailablePurchaseOffers()")]
		public void GetPricesAsync (Action<GetPricesCompletedEventArgs> onCompleted)
		{
			this._licenseServiceClient.GetPricesAsync (new PriceRequest (), onCompleted);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Raises the get prices completed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event data.</param>
		[Obsolete]
		private void OnGetPricesCompleted (object sender, GetPricesCompletedEventArgs e)
		{
			var onCompleted = e.UserState as Action<GetPricesCompletedEventArgs>;
			if (onCompleted != null) {
				onCompleted (e);
			}
		}

		#endregion

		/// <summary>
		/// Starts the trial.
		/// </summary>
		public void StartTrial ()
		{
			lock (this._sync) {
				var firstStartDate = this._licenseRepository.GetFirstStartDate ();
				if (firstStartDate == default(DateTime) || firstStartDate > DateTime.UtcNow) {
					firstStartDate = DateTime.UtcNow;
					this._licenseRepository.SaveFirstStartDate (firstStartDate);
				}

				this._license = LicenseInfo.CreateBuilder ()
					.SetDeviceUId (this._deviceUId)
					.SetStartTimestamp (firstStartDate.Ticks)
					.SetExpireTimestamp (firstStartDate.Add (TRIAL_PERIOD).Ticks)
					.SetLicenseType (LicenseType.Trial)
					.SetIsSynced (false)
					.BuildPartial ();

				var data = this._cryptService.Encrypt (this._license.ToByteArray (), this.GetKey (), this.GetSalt ());

				this._licenseRepository.SaveLicense (data);
				this._licenseRepository.SaveLastStartDate (DateTime.UtcNow);

				this.SyncWithServer ();
			}
		}

		/// <summary>
		/// Raises the start trial completed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event data.</param>
		private void OnStartTrialCompleted (object sender, StartTrialCompletedEventArgs e)
		{
			Console.WriteLine ("**************************OnStartTrialCompleted**************************");
			Console.WriteLine ("e.Result : " + e.Result);

			lock (this._sync) {
				if (ResponseValidator.IsValid (e)) {
					if (e.Result == Result.OK) {
						this.UpdateLicenseInfo (e.Response.License.ToByteArray ());
					} else {
						this.KillLicense ();
					}
				}
			}
			var eventHandler = e.UserState as StartTrialCompletedEventHandler;
			if (eventHandler != null) {
				eventHandler (e);
			}
		}

		/// <summary>
		/// Uses the sharebonus async.
		/// </summary>
		/// <param name="onComlete">On comlete.</param>
		public void UseShareBonusAsync(Action<Result> onComlete)
		{
			var builder
					= ShareBonusRequest.CreateBuilder();
			builder.SetDeviceUId(this._logic.SettingsService.DeviceUid);
			builder.SetSessionKey(this._logic.SettingsService.SessionKeyForSync);

			this._licenseServiceClient.UseShareBonusAsync(builder.BuildPartial(), onComlete);
		}

		/// <summary>
		/// Raises the use share bonus completed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event data.</param>
		private void OnUseShareBonusCompleted(object sender, UseShareBonusCompletedEventArgs e)
		{
			var onComlete = e.UserState as Action<Result>;

			if (ResponseValidator.IsValid(e))
			{
				this.VerifyAsync((result) =>
				{
					if (ResponseValidator.IsValid(result))
					{
						onComlete(Result.OK);
						this._logic.SettingsService.ShareBonusStatus = ShareBonusStatusEnum.Used;
					}
					else
					{
						onComlete(Result.Error);
						this._logic.SettingsService.ShareBonusStatus = ShareBonusStatusEnum.Requested;
					}
				});
			}
			else if (e.Result == Result.ShareBonusAlreadyTaken)
			{
				onComlete(Result.ShareBonusAlreadyTaken);
				this._logic.SettingsService.ShareBonusStatus = ShareBonusStatusEnum.Requested;
			}
			else
			{
				onComlete(Result.Error);
				this._logic.SettingsService.ShareBonusStatus = ShareBonusStatusEnum.Requested;
			}

			this._logic.SettingsService.Save();
		}

		/// <summary>
		/// Raises the verify completed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event data.</param>
		private void OnVerifyCompleted (object sender, VerifyCompletedEventArgs e)
		{
			Console.WriteLine ("**************************OnVerifyCompleted**************************");
			Console.WriteLine ("e.Result : " + e.Result);
			lock (this._sync) {
				if (ResponseValidator.IsValid (e)) {
					if (e.Result == Result.OK) {
						this.UpdateLicenseInfo (e.Response.License.ToByteArray ());
					} else {
						this.KillLicense ();
					}
				} else if (e.HasResponse && e.Response.HasResult && e.Response.Result == Result.LicenseNotFound){

					this.KillLicense ();
				}
			}
			var eventHandler = e.UserState as Action<VerifyCompletedEventArgs>;
			if (eventHandler != null) {
				eventHandler (e);
			}
		}

		/// <summary>
		/// Updates the license info.
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		private void UpdateLicenseInfo (byte[] bytes)
		{
			try {
				this._licenseRepository.SaveLicense (bytes);
				byte[] source;

				if (this._cryptService.TryDecrypt (bytes, this.GetKey (), this.GetSalt (), out source)) {
					this._license = LicenseInfo.ParseFrom (source);
				} else {
					this._license = null;
				}
			} catch (Exception ex) {
				Console.WriteLine (ex);
			}
		}

		/// <summary>
		/// Kills the license.
		/// </summary>
		private void KillLicense ()
		{
			this._logic.SettingsService.BackupType = BackupTypesEnum.None;
			this._license = LicenseInfo.CreateBuilder ()
				.SetDeviceUId (Guid.NewGuid ().ToString ()) // random DeviceUid
				.SetStartTimestamp (DateTime.UtcNow.Ticks)
				.SetExpireTimestamp (DateTime.UtcNow.Ticks) // Expired
				.SetLicenseType (LicenseType.Trial)
				.SetIsSynced (true)
				.BuildPartial ();

			var data = this._cryptService.Encrypt (this._license.ToByteArray (), this.GetKey (), this.GetSalt ());
			this._licenseRepository.SaveLicense (data);
		}

		#region Encryption

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <returns>The key.</returns>
		private string GetKey ()
		{
			return this._deviceUId;
		}

		/// <summary>
		/// Gets the salt.
		/// </summary>
		/// <returns>The salt.</returns>
		private string GetSalt ()
		{
			return "Salt-With-Pepper";
		}

		#endregion

		/// <summary>
		/// Migrates data stored before platform version 10.
		/// </summary>
		private void V10Migration ()
		{
			if (this._logic.SettingsService.CurrentPlatformVersion >= 10) {
				return;
			}

			this._logic.SynchronizationService.Logout ();
			this._logic.SettingsService.ResetDeviceUid ();
			this._licenseRepository.SaveLicense (new byte[0]);

			this._license = null;
			this._deviceUId = this._logic.SettingsService.DeviceUid;
		}

		public delegate void StartTrialCompletedEventHandler (StartTrialCompletedEventArgs e);

		#region Request methods

		/// <summary>
		/// Loads the license.
		/// </summary>
		private void LoadLicense ()
		{
			lock (this._sync) {
				try {
					var data = this._licenseRepository.GetLicense ();
					byte[] result;
					if (data != null && data.Length > 0 && this._cryptService.TryDecrypt (data, this.GetKey (), this.GetSalt (), out result)) {
						this._license = LicenseInfo.ParseFrom (result);
						this.SyncWithServer ();
					}
				} catch (Exception ex) {
					Console.WriteLine (ex);
				}
			}
		}

		/// <summary>
		/// Updates the license date.
		/// </summary>
		private void UpdateLicenseDate ()
		{
			lock (this._sync) {
				var now = DateTime.UtcNow;
				var startDate = this._licenseRepository.GetLastStartDate ();
				if (this.UPDATE_PERIOD <= now - startDate) {
					this._licenseRepository.SaveLastStartDate (now);
					this.SyncWithServer ();
				}
			}
		}

		/// <summary>
		/// Syncs the with server.
		/// </summary>
		private void SyncWithServer ()
		{
			if (!this._license.IsSynced) {
				this.SendTrialOnServer (null);
			} else {
				this.VerifyTrialOnServer (null);
			}
		}

		/// <summary>
		/// Sends the trial on server.
		/// </summary>
		private void SendTrialOnServer (StartTrialCompletedEventHandler eventHandler)
		{
			var request = TrialRequest.CreateBuilder ()
				.SetDeviceUId (this._deviceUId)
				.SetStartTimestamp (this._license.StartTimestamp)
				.BuildPartial ();

			this._licenseServiceClient.StartTrialAsync (request, eventHandler);
		}

		/// <summary>
		/// Verifies the trial on server.
		/// </summary>
		private void VerifyTrialOnServer (Action<VerifyCompletedEventArgs> onCompleted)
		{
			var builder = VerifyRequest.CreateBuilder ();
			builder.SetDeviceUId (this._deviceUId);

			if (!string.IsNullOrEmpty (this._logic.SettingsService.SessionKeyForSync)) {
				builder.SetSessionKey (this._logic.SettingsService.SessionKeyForSync);
			}

			this._licenseServiceClient.VerifyAsync (builder.BuildPartial (), onCompleted);
		}

		#endregion
	}

	#endregion
}
