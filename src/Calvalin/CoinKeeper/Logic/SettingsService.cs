/*
 * Exposes app settings as properties over a key-value settings storage. Most properties read and
 * write their own key on each access, so Save does nothing and no values are cached here. On
 * construction, a stored logic version of zero means the settings are not yet set up, and Init
 * writes the defaults. Some setters raise change events, refresh notifications, or clear the sync
 * flags, and the AllChangesSynchronized and AllSettingsSynchronized setters keep each other
 * consistent. Dates are stored as tick strings, currency rates as invariant-culture strings under
 * a key prefix, and tutorial flags as a string array; MigrateToVersionN methods rewrite keys
 * stored by older data.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Telephony;
using Java.Util;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// Default start of the budgeting period, used by Init, MigrateToVersion18 and
        /// GetDefaultPeriodStartsAt.
        /// </summary>
        private static readonly DateTime DefaultPeriodStartsAt = new DateTime(2011, 10, 1);
        private ISettingsStorage _settingsStorage;
        private ICategoryRepository _categoryRepository;
        private ITransactionRepository _transactionRepository;
        private INotificationService _notificationService;

        /// <summary>
        /// Последняя версия приложения, которую может обработать текущая логика
        /// теоретически низлежащие слои могут сами изменить настройки, записав в current (Get/Set Version) значение,
        /// отличное от last
        /// </summary>
        private const int lastLogicVersion = 24;

        #region constructor
        public SettingsService(ISettingsStorage settingsStorage,
            ICategoryRepository categoryRepository,
            ITransactionRepository transactionRepository,
            INotificationService notificationService)
        {
            _settingsStorage = settingsStorage;
            _categoryRepository = categoryRepository;
            _transactionRepository = transactionRepository;
            _notificationService = notificationService;

            // Init runs only when the stored logic version reads zero. Init writes
            // lastLogicVersion, so later constructions skip it. The following Save call has no
            // effect.
            if (CurrentLogicVersion == 0) Init();
            Save();
        }
        #endregion


        /// <summary>
        /// Joined with the currency code to form each rate's storage key, so the EUR rate sits
        /// under "currencyrate_EUR".
        /// </summary>
        private const string currencyRatePrefix = "currencyrate_";

        /// <summary>
        /// Последняя версия приложения, которую может обработать текущая платформа: разработаем - не забудь указать
        /// теоретически низлежащие слои могут сами изменить настройки, записав в current (Get/Set PlatformActualVersion) значение,
        /// отличное от last
        /// </summary>
        private const int lastPlatformVersion = 18;

        /// <summary>
        /// Number of tutorial flags. A stored array is accepted only when its length equals this,
        /// and indexes outside 0 to 11 are ignored.
        /// </summary>
        private const int tutorialsCount = 12;

        /// <summary>
        /// Each tutorial flag is stored as one of these two strings; any other stored value reads
        /// as not shown.
        /// </summary>
        private const string tutorialShown = "1";
        private const string tutorialNotShown = "0";
        private const string tutorialsShownKey = "TutorialsShown";

        #region event

        public event Action AllChangesSynchronizedChanged;

        protected virtual void OnAllChangesSynchronizedChanged()
        {
            // Each raiser copies the delegate into a local before the null check, so a handler
            // removed between the check and the call cannot cause a null invocation.
            var handler = this.AllChangesSynchronizedChanged;
            if (handler != null) handler();
        }

        public event Action ColoredExpensesChanged;

        protected void OnColoredExpensesChanged()
        {
            var handler = this.ColoredExpensesChanged;
            if (handler != null) handler();
        }

        public event Action LocalSyncTimestampChanged;

        protected virtual void OnLocalSyncTimestampChanged()
        {
            var handler = this.LocalSyncTimestampChanged;
            if (handler != null) handler();
        }

        public event Action DurationOfPeriodChanged;

        protected virtual void OnDurationOfPeriodChanged()
        {
            var handler = this.DurationOfPeriodChanged;
            if (handler != null) handler();
        }

        public event Action PeriodStartsAtChanged;

        protected virtual void OnPeriodStartsAtChanged()
        {
            var handler = this.PeriodStartsAtChanged;
            if (handler != null) handler();
        }

        public event Action PeriodForStatisticsChanged;

        protected virtual void OnPeriodForStatisticsChanged()
        {
            var handler = this.PeriodForStatisticsChanged;
            if (handler != null) handler();
        }

        public event Action ShowBudgettingValuesInMainScreenChanged;

        #endregion

        public bool IsTransactionLoggingEnabled
        {
            get { return GetBool("IsTransactionLoggingEnabled"); }
            set { SaveBool(value, "IsTransactionLoggingEnabled"); }
        }

        #region tutorial properties and methods
        public bool WasTutorialShown(int index)
        {
            // Out-of-range indexes report false. The read goes through GetTutoialsState, which may
            // rewrite the stored array.
            if (index < 0 || index >= tutorialsCount) return false; // не каждый туториал нужно показывать

            // показан ли i-й туториал?
            return GetTutoialsState()[index];
        }

        public void SetTutorialShown(int index)
        {
            if (index < 0 || index >= tutorialsCount) return; // не каждый туториал нужно показывать

            var tutorialsArray = GetStringArray(tutorialsShownKey);
            // A missing array or one of the wrong length is replaced by a saved all-shown array
            // before the flag is set, so earlier per-tutorial state is lost.
            if (tutorialsArray == null || tutorialsArray.Length != tutorialsCount) tutorialsArray = MarkAllTutorialsAsShown();
            tutorialsArray[index] = tutorialShown;
            SaveStringArray(tutorialsArray, tutorialsShownKey);
        }

        public bool[] GetTutoialsState()
        {
            var result = new bool[tutorialsCount];
            var shownStringArray = GetStringArray(tutorialsShownKey);
            // When the stored array is missing or has another length, this read also writes to
            // storage. MarkAllTutorialsAsShown saves an all-shown array, which becomes the result,
            // so every tutorial then reads as shown.
            if (shownStringArray == null || shownStringArray.Length != tutorialsCount) shownStringArray = MarkAllTutorialsAsShown();

            for (int i = 0; i < tutorialsCount; i++)
            {
                result[i] = shownStringArray[i] == tutorialShown;
            }
            return result;
        }

        /// <summary>
        /// метод для пропуска туториала - лучше он будет, чем выставление каждого тут вручную
        /// он нужен пока что только при инициализации настроек, но кто знает, что дальше будет
        /// </summary>
        /// <returns></returns>
        public string[] MarkAllTutorialsAsShown()
        {
            var all = new string[tutorialsCount];
            for (int i = 0; i < all.Length; i++)
            {
                all[i] = tutorialShown;
            }
            // Saves before returning, so the returned array matches storage; SetTutorialShown then
            // edits that array and saves it again.
            SaveStringArray(all, tutorialsShownKey);
            return all;
        }
        #endregion

        #region sync settings
        public void SetSyncAccountInfo(string email, string sessionKey)
        {
            // Email and session key are two separate storage writes, and neither touches the sync
            // flags.
            EmailForSync = email;
            SessionKeyForSync = sessionKey;
        }

        public void SetSyncCompleted(long localSyncTimestamp, long serverSyncTimestamp)
        {
            // Local is written first, so LocalSyncTimestampChanged fires before the server
            // timestamp is stored.
            LocalSyncTimestamp = localSyncTimestamp;
            ServerSyncTimestamp = serverSyncTimestamp;
        }
        #endregion

        public void Save()
        {
            // сохранение уже не нужно, так как мы сейвим настройки по ходу - SaveX - написали, чтобы новых ошибок не возникло и старый код не трогать
        }

        #region init

        private void Init()
        {
            CurrentLogicVersion = lastLogicVersion;
            CurrentPlatformVersion = lastPlatformVersion;

            LastTimeDayReportShown = DateTime.MinValue;

            LastOpenedDate = DateTime.Now.Date;

            RecurringNotificationTime = NotificationTimeEnum.Morning;
            PasscodeValue = string.Empty;

            MissedDayNotificationEnabled = true;
            MissedTransactionNotificationTime = new DateTime(2011, 10, 6, 20, 00, 00);

            ColoredExpensesEnabled = true;
            ShowWhatIsThisButton = true;

            DailyReportsEnabled = true;
            LaunchesCount = 0;
            LaunchesCountForBanners = 0;
            // не показываем экран выбора при первом запуске.
            // Вовремя первого запуска общение не идёт — на сервер информация не уйдёт, юзер её не поменяет
            BudgetType = BudgetType.NotChosen;

            ShareBonusStatus = ShareBonusStatusEnum.NotUsed;
            SoundsEnabled = true;
            // These three setters also raise their change events during Init and clear
            // AllSettingsSynchronized; the last lines of Init set both sync flags to false anyway.
            DurationOfPeriod = DurationOfPeriodEnum.Month;
            PeriodStartsAt = DefaultPeriodStartsAt;
            PeriodForStatistics = PeriodForStatisticsEnum.WholeTime;
            ShowBudgettingValuesInMainScreen = true;

            AdditionalIconsAvailable = false;

            LocalSyncTimestamp = 0L;
            ServerSyncTimestamp = 0L;
            EmailForSync = string.Empty;
            BackupType = BackupTypesEnum.NotSet;

            SessionKeyForSync = string.Empty;

            ApplicationLanguage = "default";
            // Tutorials start as not shown here, unlike the all-shown fallback used when a stored
            // array is missing or malformed, so after Init every WasTutorialShown call in range
            // returns false.
            var all = new string[tutorialsCount];
            for (int i = 0; i < all.Length; i++)
            {
                all[i] = tutorialNotShown;
            }
            SaveStringArray(all, tutorialsShownKey);

            // Setting this to false raises AllChangesSynchronizedChanged. The next line then
            // clears it again through the AllSettingsSynchronized setter, raising the event a
            // second time.
            AllChangesSynchronized = false;
            AllSettingsSynchronized = false;

        }
        #endregion

        #region currency management

        /// <summary>
        /// сохраняем в "базе курсов валют" запись для currencyCode со значеинем value
        /// </summary>
        /// <param name="currencyCode"></param>
        /// <param name="value"></param>
        public void SaveCurrency(string currencyCode, decimal value)
        {
            // The value is written in invariant culture, so 1.5 is stored with a dot whatever the
            // device locale, matching the parse in TryGetCurrency.
            SaveString(value.ToString(CultureInfo.InvariantCulture), currencyRatePrefix + currencyCode);
        }

        /// <summary>
        /// метод всегда возвращает true, за исключением случаев, когда курса нет в базе курсов.
        /// тогда возвращается 1 и false
        /// </summary>
        /// <param name="currencyCode"></param>
        /// <returns></returns>
        public bool TryGetCurrency(string currencyCode, out decimal value)
        {
            var stringValue = GetString(currencyRatePrefix + currencyCode);
            decimal rate;
            // The number style allows only a decimal point. A stored value with a sign, thousands
            // separator or exponent, such as "-0.5", fails to parse and is treated like a missing
            // rate.
            if (stringValue != null && decimal.TryParse(stringValue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out rate))
            {
                value = rate;
                return true;
            }
            else
            {
                value = 1.0M;
                return false;
            }
        }
        #endregion

        #region help methods

        private int GetInt(string key)
        {
            return _settingsStorage.GetInt(key);
        }

        private void SaveInt(int val, string key)
        {
            _settingsStorage.SetInt(key, val);
        }

        private string GetString(string key)
        {
            return _settingsStorage.GetString(key);
        }

        private void SaveString(string val, string key)
        {
            _settingsStorage.SetString(key, val);
        }

        private bool GetBool(string key)
        {
            return _settingsStorage.GetBool(key);
        }

        public void SaveBool(bool val, string key)
        {
            _settingsStorage.SetBool(key, val);
        }

        private string[] GetStringArray(string key)
        {
            return _settingsStorage.GetStringArray(key);
        }

        public void SaveStringArray(string[] val, string key)
        {
            _settingsStorage.SetStringArray(key, val);
        }

        private DateTime GetDate(string key)
        {
            var longDT = GetString(key);
            // A missing or empty date key throws instead of returning a default, so each date key
            // must be written by Init, a migration or a setter before it is read.
            if (string.IsNullOrEmpty(longDT)) throw new Exception("Who knows happen: DateTime setting is null. Key: " + key);
            // The value is read back as Local kind whatever kind was saved, because SaveDate keeps
            // only the ticks. A non-numeric stored value makes long.Parse throw.
            return new DateTime(long.Parse(longDT), DateTimeKind.Local);
        }

        private void SaveDate(DateTime val, string key)
        {
            // Ticks are written as a decimal string; for example, DateTime.MinValue is stored as
            // "0".
            SaveString(val.Ticks.ToString(), key);
        }
        # endregion

        #region общие свойства
        /// <summary>
        /// Последняя версия приложения, которую может обработать текущая логика
        /// теоретически низлежащие слои могут сами изменить настройки, записав в current (Get/Set Version) значение,
        /// отличное от last
        /// </summary>
        public int LastLogicVersion
        {
            get { return lastLogicVersion; }
        }

        public int CurrentLogicVersion
        {
            get { return GetInt("version"); }
            set { SaveInt(value, "version"); }
        }

        /// <summary>
        /// Последняя версия приложения, которую может обработать текущий слой: разработаем - не забудь указать
        /// теоретически низлежащие слои могут сами изменить настройки, записав в current (Get/Set PlatformActualVersion) значение,
        /// отличное от last
        /// </summary>
        public int LastPlatformVersion
        {
            get { return lastPlatformVersion; }
        }

        public int CurrentPlatformVersion
        {
            get { return GetInt("PlatformActualVersion"); }
            set { SaveInt(value, "PlatformActualVersion"); }
        }

        public long NewVersionPopupTimeStamp
        {
            get
            {
                // Stored as a decimal string and read back through GetLongValue, like the two sync
                // timestamps.
                return GetString("newversionpopup_timestamp").GetLongValue();
            }
            set
            {
                SaveString(value.ToString(), "newversionpopup_timestamp");
            }
        }

        /// <summary>
        /// The setter is private. Outside callers use SetRecurringNotificationTime, which writes
        /// the value and then asks the notification service to update recurring notifications.
        /// </summary>
        public NotificationTimeEnum RecurringNotificationTime
        {
            get
            {
                return (NotificationTimeEnum)GetInt("recurringnotification");
            }
            private set
            {
                SaveInt((int)value, "recurringnotification");
            }
        }

        public void SetRecurringNotificationTime(NotificationTimeEnum val)
        {
            RecurringNotificationTime = val;
            _notificationService.UpdateRecurringNotifications();
        }

        /// <summary>
        /// The setter is private; SetMissedDayNotificationEnabled writes the value and then asks
        /// the notification service to update missed notifications.
        /// MissedTransactionNotificationTime works the same way.
        /// </summary>
        public bool MissedDayNotificationEnabled
        {
            get { return GetBool("MissedDayNotificationEnabled"); }
            private set { SaveBool(value, "MissedDayNotificationEnabled"); }
        }

        public void SetMissedDayNotificationEnabled(bool val)
        {
            MissedDayNotificationEnabled = val;
            _notificationService.UpdateMissedNotifications();
        }

        public DateTime MissedTransactionNotificationTime
        {
            get { return GetDate("missedtransactiontime"); }
            private set { SaveDate(value, "missedtransactiontime"); }
        }

        public void SetMissedTransactionNotificationTime(DateTime val)
        {
            MissedTransactionNotificationTime = val;
            _notificationService.UpdateMissedNotifications();
        }

        public DurationOfPeriodEnum DurationOfPeriod
        {
            get { return (DurationOfPeriodEnum)GetInt("DurationOfPeriod"); }
            // Each of the three period settings saves, raises its own changed event, then marks
            // settings unsynchronized. That also clears AllChangesSynchronized and raises its
            // event.
            set
            {
                SaveInt((int)value, "DurationOfPeriod");
                OnDurationOfPeriodChanged();
                AllSettingsSynchronized = false;
            }
        }

        public DateTime PeriodStartsAt
        {
            get { return GetDate("PeriodStartsAt"); }
            set
            {
                // Only the date part is kept, so a value with a time of day is stored as midnight.
                SaveDate(value.Date, "PeriodStartsAt");
                OnPeriodStartsAtChanged();
                AllSettingsSynchronized = false;
            }
        }

        public PeriodForStatisticsEnum PeriodForStatistics
        {
            get { return (PeriodForStatisticsEnum)GetInt("PeriodForStatistics"); }
            set
            {
                SaveInt((int)value, "PeriodForStatistics");
                OnPeriodForStatisticsChanged();
                AllSettingsSynchronized = false;
            }
        }

        public DateTime GetDefaultPeriodStartsAt()
        {
            return DefaultPeriodStartsAt;
        }

        public string PasscodeValue
        {
            get { return GetString("PasscodeValue"); }
            set { SaveString(value, "PasscodeValue"); }
        }

        public bool ShowWhatIsThisButton
        {
            get
            {
                return GetBool("ShowWhatIsThisButton");
            }
            set
            {
                SaveBool(value, "ShowWhatIsThisButton");
                // Raises ColoredExpensesChanged, the same event as ColoredExpensesEnabled; this
                // property has no event of its own.
                this.OnColoredExpensesChanged();
            }
        }

        public bool ColoredExpensesEnabled
        {
            get
            {
                return GetBool("ColoredExpensesEnabled");
            }
            set
            {
                SaveBool(value, "ColoredExpensesEnabled");
                this.OnColoredExpensesChanged();
            }
        }

        public bool DailyReportsEnabled
        {
            get { return GetBool("DailyReportsEnabled"); }
            set { SaveBool(value, "DailyReportsEnabled"); }
        }
        public bool SoundsEnabled
        {
            get { return GetBool("SoundsEnabled"); }
            set { SaveBool(value, "SoundsEnabled"); }
        }

        public DateTime AppFirstDay
        {
            get
            {
                // Comes from the repositories, not from settings storage, so it cannot be set
                // here.
                return _categoryRepository.AppFirstDay;
            }
        }
        public DateTime LastOperationDate
        {
            get { return _transactionRepository.LastOperationDate; }
        }

        public DateTime LastOpenedDate
        {
            get { return GetDate("LastOpenedDate"); }
            set { SaveDate(value, "LastOpenedDate"); }
        }

        public DateTime LastTimeDayReportShown
        {
            get { return GetDate("dayreportdate"); }
            set { SaveDate(value, "dayreportdate"); }
        }

        public DateTime[] Last7OperationDays
        {
            get { return _transactionRepository.Last7OperationDays; }
        }

        public int LaunchesCount
        {
            get { return GetInt("LaunchesCount"); }
            set
            {
                SaveInt(value, "LaunchesCount");
            }
        }

        public int LaunchesCountForBanners
        {
            get { return GetInt("LaunchesCountForBanners"); }
            set { SaveInt(value, "LaunchesCountForBanners"); }
        }

        public BudgetType BudgetType
        {
            get { return (BudgetType)GetInt("BudgetType"); }
            set
            {
                SaveInt((int)value, "BudgetType");
            }
        }

        public string ApplicationLanguage
        {
            get { return GetString("ApplicationLanguage"); }
            set { SaveString(value, "ApplicationLanguage"); }
        }

        // панель с 'доходами расходами' в боттом баре по дефолту видима
        public bool GoalPanelMinimized
        {
            get { return GetBool("GoalPanelMinimized"); }
            set { SaveBool(value, "GoalPanelMinimized"); }
        }

        // панель с 'доходами расходами' в боттом баре по дефолту видима
        public bool IncomePanelMinimized
        {
            get { return GetBool("IncomePanelMinimized"); }
            set { SaveBool(value, "IncomePanelMinimized"); }
        }

        public string CurrencyId
        {
            get { return GetString("currencyid"); }
            set { SaveString(value, "currencyid"); }
        }

        public string SystemCurrencyIsoCode
        {
            get
            {
                try
                {
                    // Looked up from the device's default locale on every read and never stored.
                    // The legacy code RUR is reported as RUB, and any exception from the lookup
                    // falls back to USD.
                    Currency currentLocalCurrency = Currency.GetInstance(Locale.Default);
                    var code = currentLocalCurrency.CurrencyCode;
                    if (code == "RUR") code = "RUB";
                    return code;
                }
                catch
                {
                    return "USD";
                }
            }
        }

        public string DeviceUid
        {
            get
            {
                // Lookup order is the stored value, then the telephony device ID, then a generated
                // uid. Whichever wins is saved, so later reads return it until ResetDeviceUid
                // clears the key.
                var uid = GetString("DeviceUid");

                if (!string.IsNullOrEmpty(uid))
                {
                    return uid; // если в сохраненных настроиках есть uid, то возвращаем его
                }

                // Any failure to reach the telephony service is caught, so a generated uid is used
                // instead.
                try
                {
                    var telephonyService = (TelephonyManager)Application.Context.GetSystemService(Android.Content.Context.TelephonyService);
                    if (telephonyService != null)
                    {
                        var deviceUid = telephonyService.DeviceId;
                        if (!string.IsNullOrEmpty(deviceUid))
                        {
                            uid = deviceUid;
                        }
                    }
                }
                catch
                {
                }

                // не смогли получить из телефпна, генерируем наш uid
                if (string.IsNullOrEmpty(uid))
                {
                    uid = DbHelper.GenerateUid();
                }

                SaveString(uid, "DeviceUid");
                Save();
                return uid;
            }
        }

        /// <summary>
        /// Обнуляет сохраненное в настройках значение. Вызывается, когда юзер восстанавливает аккаунт.
        /// </summary>
        public void ResetDeviceUid()
        {
            // An empty string makes the next DeviceUid read look up and save a new value.
            SaveString(string.Empty, "DeviceUid");
            Save();
        }

        public ShareBonusStatusEnum ShareBonusStatus
        {
            get { return (ShareBonusStatusEnum)GetInt("ShareBonusStatus"); }
            set { SaveInt((int)value, "ShareBonusStatus"); }
        }

        public bool ShowBudgettingValuesInMainScreen
        {
            get
            {
                return GetBool("ShowBudgettingValuesInMainScreen");
            }
            set
            {
                SaveBool(value, "ShowBudgettingValuesInMainScreen");
                if (this.ShowBudgettingValuesInMainScreenChanged != null)
                {
                    this.ShowBudgettingValuesInMainScreenChanged();
                }
            }
        }

        public bool AdditionalIconsAvailable
        {
            get
            {
                return GetBool("AdditionalIconsAvailable");
            }
            set
            {
                this.SaveBool(value, "AdditionalIconsAvailable");
            }
        }
        #endregion

        #region syncing

        public bool AllChangesSynchronized
        {
            get
            {
                return GetBool("AllChangesSynchronized");
            }
            set
            {
                this.SaveBool(value, "AllChangesSynchronized");
                this.OnAllChangesSynchronizedChanged();
                // Becoming fully synchronized also marks settings synchronized. That setter does
                // nothing more when given true, so the two setters do not loop.
                if (value) this.AllSettingsSynchronized = true;
            }
        }

        public bool AllSettingsSynchronized
        {
            get
            {
                return GetBool("AllSettingsSynchronized");
            }
            set
            {
                this.SaveBool(value, "AllSettingsSynchronized");
                // Losing settings sync clears AllChangesSynchronized, which raises
                // AllChangesSynchronizedChanged. That setter does not call back here when given
                // false, so the cascade stops after one step.
                if (!value) this.AllChangesSynchronized = false;
            }
        }

        public string EmailForSync
        {
            get
            {
                return GetString("EmailForSync");
            }
            set
            {
                this.SaveString(value, "EmailForSync");
            }
        }

        public string SessionKeyForSync
        {
            get
            {
                return GetString("SessionKeyForSync");
            }
            set
            {
                this.SaveString(value, "SessionKeyForSync");
            }
        }

        public BackupTypesEnum BackupType
        {
            get
            {
                return (BackupTypesEnum)GetInt("BackupType");
            }
            set
            {
                this.SaveInt((int)value, "BackupType");
            }
        }

        public long LocalSyncTimestamp
        {
            get
            {
                return GetString("LocalSyncTimestamp").GetLongValue();
            }
            set
            {
                this.SaveString(value.ToString(), "LocalSyncTimestamp");
                // Only the local timestamp raises a change event; ServerSyncTimestamp is written
                // without one.
                this.OnLocalSyncTimestampChanged();
            }
        }

        public long ServerSyncTimestamp
        {
            get
            {
                return GetString("ServerSyncTimestamp").GetLongValue();
            }
            set
            {
                this.SaveString(value.ToString(), "ServerSyncTimestamp");
            }
        }

        /// <summary>
        /// количество созданных операций по операциям.
        /// нужно, чтобы отображать кнопку шаринга в билтинбесте
        /// </summary>
        public int TransactionOperationsCount
        {
            get
            {
                return GetInt("TransactionOperations");
            }
            set
            {
                this.SaveInt(value, "TransactionOperations");
            }
        }
        #endregion

        #region  migration

        public void MigrateToVersion15()
        {
            // Version 15 clears the stored sync password key, converts the old ManualBudget flag
            // into BudgetType, and folds PasscodeEnabled into PasscodeValue, storing a disabled
            // passcode as an empty value.
            SaveString(string.Empty, "PasswordForSync");

            var manual = GetBool("ManualBudget");
            if (manual)
            {
                BudgetType = Logic.BudgetType.Manual;
            }
            else
            {
                BudgetType = Logic.BudgetType.Automatic;
            }

            // The old flags are reset to false after being read.
            this.SaveBool(false, "ManualBudget");

            var passcodeEnabled = GetBool("PasscodeEnabled");
            if (!passcodeEnabled)
            {
                this.PasscodeValue = string.Empty;
            }
            this.SaveBool(false, "PasscodeEnabled");

            Save();
        }

        public void MigrateToVersion18()
        {
            // Raw SaveInt and SaveDate calls write the defaults without going through the property
            // setters, so no change events fire and the sync flags stay as they were.
            SaveInt((int)DurationOfPeriodEnum.Month, "DurationOfPeriod");
            SaveDate(DefaultPeriodStartsAt, "PeriodStartsAt");
            SaveInt((int)PeriodForStatisticsEnum.WholeTime, "PeriodForStatistics");

            Save();
        }

        public void MigrateToVersion19()
        {
            // Version 19 turns on six rounding flags by writing the keys directly.
            SaveBool(true, "RoundingActualSpendings");
            SaveBool(true, "RoundingBudgets");
            SaveBool(true, "RoundingBottomBar");
            SaveBool(true, "RoundingPieStatistics");
            SaveBool(true, "RoundingChartStatistics");
            SaveBool(true, "RoundingTransactionHistory");

            Save();
        }

        public void MigrateToVersion20()
        {
            // Writing the key directly marks changes unsynchronized without raising
            // AllChangesSynchronizedChanged and without touching AllSettingsSynchronized; versions
            // 22 and 24 do the same.
            this.SaveBool(false, "AllChangesSynchronized");
        }

        public void MigrateToVersion21()
        {
            this.SaveBool(false, "AdditionalIconsAvailable");
            SaveInt(16, "PlatformActualVersion"); // 16 is for changing in adding recurrings behavior
        }

        public void MigrateToVersion22()
        {
            this.SaveBool(false, "AllChangesSynchronized");          
        }

        public void MigrateToVersion23()
        {
            // Written directly, so ShowBudgettingValuesInMainScreenChanged is not raised.
            this.SaveBool(true, "ShowBudgettingValuesInMainScreen");
        }

        public void MigrateToVersion24()
        {
            this.SaveBool(false, "AllChangesSynchronized");
        }
        #endregion
    }
}
