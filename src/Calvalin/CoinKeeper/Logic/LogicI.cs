/*
 * Builds and holds every logic-layer service and controller, wiring them by hand in Init. The
 * three Init overloads chain: the shortest supplies an AndroidSettingsStorage, the next creates
 * one DbManager and three repositories that share it, and the last constructs everything in an
 * order where each constructor receives objects that are already built. Several objects are handed
 * this LogicI itself, and LicenseManager.Init runs last, once all properties are set. Until Init
 * runs, every service property is null.
 */
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic.License;

namespace Calvalin.CoinKeeper.Logic
{
	public class LogicI
	{
        /// <summary>
        /// Data-layer objects stored by Init and passed into the service constructors.
        /// </summary>
        private IDbManager dbManager;
        private IStatisticsManager statisticsManager;
        private IExportManager exportManager;
        private IPurchaseService _purchaseService;

        private ICategoryRepository categoryRepository;
        private ITransactionRepository transactionRepository;
        private IRecurringTransactionRepository recurringTransactionRepository;

        /// <summary>
        /// Does no wiring; callers must call one Init overload before reading any service, or they
        /// get null.
        /// </summary>
        public LogicI()
		{
            
		}

        internal IDbService DbService { get; private set; }
        internal IApplicationService ApplicationService { get; private set; }
        public ICategoryService CategoryService { get; private set; }
        public ICategoryCacheService CategoryCacheService { get; private set; }
        public ITransactionService TransactionService { get; private set; }
        public IRecurringTransactionService RecurringTransactionService { get; private set; }
        public IStatisticsService StatisticsService { get; private set; }
        public ICurrencyService CurrencyService { get; private set; }
        public ISettingsService SettingsService { get; private set; }
        public ISynchronizationService SynchronizationService { get; private set; }
        public INotificationService NotificationService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IBudgetingPeriodsService BudgetingPeriodsService { get; private set; }
        internal IExportService ExportService { get; private set; }
        
        public ITransactionController TransactionController { get; private set; }
        public ICategoryController CategoryController { get; private set; }
        public IApplicationController ApplicationController { get; private set; }
        public IHistoryScreenController HistoryScreenController { get; private set; }
        public IExportController ExportController { get; private set; }
        public IPieStatisticScreenController PieStatisticScreenController { get; private set; }

        public global::CoinKeeper.Logic.Logger.ILog Logger { get; private set; }

        /// <summary>
        /// Unlike the other services, this one has a public setter, so it can be swapped after
        /// Init; Init itself assigns it, replacing any value set earlier.
        /// </summary>
        public IPurchaseService PurchaseService
        {
            get
            {
                return _purchaseService;
            }
            set
            {
                _purchaseService = value;
            }
        }

        public LicenseManager LicenseManager { get; private set; }

        /// <summary>
        /// Uses AndroidSettingsStorage as the settings store and falls through to the overload
        /// below.
        /// </summary>
        public void Init(IAnalyticsService analyticsService, INotificationService notificationService)
        {
            this.Init(analyticsService, notificationService, new AndroidSettingsStorage());
        }

        /// <summary>
        /// Creates a single DbManager and passes the same instance to all three repositories, so
        /// they share one DbManager.
        /// </summary>
        public void Init(IAnalyticsService analyticsService, INotificationService notificationService, ISettingsStorage settingsStorage)
        {
            var dbMan = new Calvalin.CoinKeeper.Data.DbManager();

            Init(
                analyticsService,
                notificationService,
                dbMan,
                settingsStorage,
                new Calvalin.CoinKeeper.Data.CategoryRepository(dbMan),
                new Calvalin.CoinKeeper.Data.TransactionRepository(dbMan),
                new Calvalin.CoinKeeper.Data.RecurringTransactionRepository(dbMan));
        }

        public void Init(IAnalyticsService analyticsService, INotificationService notificationService, Calvalin.CoinKeeper.Data.DbManager dbManager, ISettingsStorage settingsStorage, Calvalin.CoinKeeper.Data.ICategoryRepository categoryRepository, Calvalin.CoinKeeper.Data.ITransactionRepository transactionRepository, Calvalin.CoinKeeper.Data.IRecurringTransactionRepository recurringTransactionRepository)
        {
            // The concrete DbManager goes into the IDbManager field and into StatisticsManager,
            // ExportManager and DbService.
            this.dbManager = dbManager;

            this.statisticsManager = new Calvalin.CoinKeeper.Data.StatisticsManager(dbManager);
            this.exportManager = new Calvalin.CoinKeeper.Data.ExportManager(dbManager);
            this.categoryRepository = categoryRepository;
            this.transactionRepository = transactionRepository;
            this.recurringTransactionRepository = recurringTransactionRepository;

            this.NotificationService = notificationService;

            // Created with no dependencies so that SynchronizationService and the controllers can
            // take it; its own dependencies are supplied by the cast-and-Init call near the end,
            // after CategoryService, SettingsService, BudgetingPeriodsService and
            // TransactionService exist. The cast is needed because IApplicationService has no
            // Init.
            this.ApplicationService = new ApplicationService();
            // SettingsService comes first among the services, because CategoryCacheService,
            // Text.Init and most later constructors use it.
            this.SettingsService = new SettingsService(settingsStorage, categoryRepository, transactionRepository, NotificationService);
            this.CategoryCacheService = new CategoryCacheService(categoryRepository, SettingsService);

            // Reads language and icon settings, so it can run only after SettingsService is built.
            Calvalin.CoinKeeper.Data.Text.Init(this.SettingsService.ApplicationLanguage, this.SettingsService.AdditionalIconsAvailable);

            // LicenseManager receives this while many properties are still null; it is built here
            // so SynchronizationService and the controllers can be given it through their
            // initializers, and its Init is deferred to the end.
            LicenseManager = new License.LicenseManager(
                this,
                new License.LicenseRepository(),
                new License.CryptService()
            );

            PurchaseService = new PurchaseService(SettingsService, this);
            BudgetingPeriodsService = new BudgetingPeriodsService(this.SettingsService, transactionRepository);
            CurrencyService = new CurrencyService(SettingsService);
            // CategoryService, like PurchaseService, LicenseManager, the two controllers and the
            // logger, receives this partly built; during construction none of them can rely on
            // properties assigned further down, such as TransactionService or AnalyticsService,
            // which are still null at that point.
            CategoryService = new CategoryService(
                this.categoryRepository, 
                this.CategoryCacheService, 
                transactionRepository, 
                this.CurrencyService, 
                this.BudgetingPeriodsService, 
                this.SettingsService,
                this);

            TransactionService = new TransactionService(transactionRepository, SettingsService, CategoryService);
            
            DbService = new DbService(
                dbManager, 
                categoryRepository, 
                this.CategoryCacheService, 
                transactionRepository, 
                recurringTransactionRepository, 
                SettingsService, 
                CurrencyService, 
                TransactionService, 
                BudgetingPeriodsService);

            RecurringTransactionService = new RecurringTransactionService(recurringTransactionRepository, NotificationService);

            // The object initializer sets LicenseManager after the constructor body returns, so
            // the constructor itself sees it unset.
            SynchronizationService = new SynchronizationService(ApplicationService, CategoryService, CategoryCacheService, TransactionService, SettingsService, DbService, CurrencyService, categoryRepository, transactionRepository) { LicenseManager = this.LicenseManager };
            // SynchronizationLogger reads SettingsService from this only when it logs, and
            // SettingsService is already set by this point.
            Logger = new global::CoinKeeper.Logic.Logger.SynchronizationLogger(this);

            AnalyticsService = analyticsService;
            
            TransactionController = new TransactionController(CategoryService, TransactionService, RecurringTransactionService, DbService, CurrencyService, SynchronizationService, NotificationService, SettingsService, ApplicationService, this) { LicenseManager = this.LicenseManager };
            CategoryController = new CategoryController(CategoryService, TransactionService, RecurringTransactionService, DbService, CurrencyService, SynchronizationService, SettingsService, ApplicationService, this) { LicenseManager = this.LicenseManager };
            HistoryScreenController = new HistoryScreenController(CategoryService, TransactionService, RecurringTransactionService, DbService, CurrencyService, SynchronizationService, SettingsService);

            // StatisticsService takes CategoryController, so it must come after the controllers.
            StatisticsService = new StatisticsService(statisticsManager, CategoryCacheService, BudgetingPeriodsService, transactionRepository, TransactionService, CategoryService, CategoryController);
            
            ApplicationController = new ApplicationController(ApplicationService, CategoryService, TransactionService, RecurringTransactionService, StatisticsService, SettingsService, DbService, SynchronizationService, CurrencyService, transactionRepository, NotificationService, BudgetingPeriodsService, CategoryCacheService);

            ExportService = new ExportService(exportManager);
            ExportController = new ExportController(ExportService);

            PieStatisticScreenController = new PieStatisticScreenController(BudgetingPeriodsService, StatisticsService);

            ((ApplicationService)ApplicationService).Init(CategoryService, SettingsService, BudgetingPeriodsService, TransactionService);

            // Runs last, after every property of this object has been assigned.
            this.LicenseManager.Init();
        }
    }
}
