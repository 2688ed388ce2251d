/*
 * Declares the shared vocabulary of the logic layer: enums for budget and display choices, event
 * delegates, and interfaces for the services and controllers that are wired together elsewhere.
 * Controllers take raw strings and an ICategoryView to talk back to the screen, while
 * ICategoryService works in decimals and uids with no view attached. IApplicationService and
 * IApplicationController both expose CategoriesUpdated and BudgetUpdated with the same delegate
 * types, so one handler fits either. Periods are addressed either by an int period number or by a
 * DateTime, with a bool choosing the statistics variant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Proto;
using Calvalin.CoinKeeper.Data;

/// <summary>
/// Sits in the global namespace, outside Calvalin.CoinKeeper.Logic, so implementers need no using
/// for it; Result is the Proto enum of status codes.
/// </summary>
public interface IOperationResult
{
    Result Result { get; }
}

namespace Calvalin.CoinKeeper.Logic
{
	/// <summary>
	/// NotChosen is first, so it is the default value (0) of an unset BudgetType field.
	/// </summary>
	public enum BudgetType
	{
		NotChosen,
		Manual,
		Automatic,
	}

	public enum AmountDescriptionMode
	{
		AmountOnly,
		LimitAmountOnly
	}

	/// <summary>
	/// Members after None are numbered 11 to 17, not 1 to 7, so casts and stored integers must use
	/// those exact values: (int)ForecastLength.Month3 is 12, and (ForecastLength)3 matches no
	/// member.
	/// </summary>
	public enum ForecastLength
	{
		None = 0,
		Month1 = 11,
		Month3 = 12,
		Month6 = 13,
		Month12 = 14,
		Month18 = 15,
		Month24 = 16,
		Month36 = 17
	}

	public delegate void BudgetUpdatedEventHandler(BudgetData budget);

	/// <summary>
	/// Handlers receive three separate lists for created, updated and deleted categories rather
	/// than one list tagged with a change kind.
	/// </summary>
	public delegate void CategoriesUpdatedEventHandler(IList<Category> created, IList<Category> updated, IList<Category> deleted);
	
	/// <summary>
	/// Carries the date being checked together with the statistics for that day.
	/// </summary>
	public delegate void DayCheckArrivedEventHandler(DateTime date, DayStatistics dayStats);

	public delegate void BudgetPeriodChangedEventHandler();

	/// <summary>
	/// LogTimedEvent and EndTimedEvent take the same event enum, so a timed event is opened and
	/// closed by naming it twice; only LogEvent requires a parameter dictionary, the other two
	/// default it to null, and TrackPage defaults added to an empty string.
	/// </summary>
	public interface IAnalyticsService
    {
        void TrackPage(AppAnalyticsPageEnum page, string added = "");

        void TrackNewUser(bool autoBudget, DateTime firstLaunchDate);

        void LogEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param);

        void LogTimedEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param = null);

        void EndTimedEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param = null);
    }

    /// <summary>
    /// GetCurrentBudget returns a BudgetData, and OnCategoriesUpdated takes the same three-list
    /// shape as the CategoriesUpdated event beside it.
    /// </summary>
    public interface IApplicationService
    {
        event CategoriesUpdatedEventHandler CategoriesUpdated;

        event BudgetUpdatedEventHandler BudgetUpdated;

        BudgetData GetCurrentBudget();

        void ChangeBudgetingPeriods(DurationOfPeriodEnum durationOfPeriod, DateTime periodStartsAt, PeriodForStatisticsEnum periodForStatistics);

        void UpdateBudget();

        void OnCategoriesUpdated(IList<Category> created, IList<Category> updated, IList<Category> deleted);

        void UpdateBudgetingPeriods();
    }

	/// <summary>
	/// AppStart and AppRestore return nothing; their completion is signalled through
	/// AppStartCompleted and AppRestoreCompleted, so a caller subscribes to those events before
	/// calling rather than waiting on a return value.
	/// </summary>
	public interface IApplicationController
	{
		void AppStart();

		event Action AppStartCompleted;

		void AppHide();

		void AppRestore();

		event Action AppRestoreCompleted;

		event Action LogicMigrationStarted;

		event Action LogicMigrationCompleted;

		/// <summary>
		/// ShowPasscodeRequest and HidePasscodeRequest are raised by the controller; the UI answers
		/// with CheckPasscode, which returns a bool, or with AbortPasscode.
		/// </summary>
		event Action ShowPasscodeRequest;

		event Action HidePasscodeRequest;

		event Action ShowRateUsAlert;

		event DayCheckArrivedEventHandler ShowDayCheck;

		event CategoriesUpdatedEventHandler CategoriesUpdated;

		event BudgetUpdatedEventHandler BudgetUpdated;

		event Action BaseCurrencyChanged;

		event Action BudgetVisibilityChanged;

		BudgetData GetCurrentBudget();

		bool CheckPasscode(string passcode);

		void AbortPasscode();

        void ChangeBaseCurrency(string currencyId);

        /// <summary>
        /// Four overloads: this one passes all three period settings at once, and the next three
        /// each take a single setting, told apart only by parameter type.
        /// </summary>
        void ChangeBudgetingPeriodSettings(DurationOfPeriodEnum newDurationOfPeriod, DateTime newPeriodStartsAt, PeriodForStatisticsEnum newPeriodForStatistics);

		void ChangeBudgetingPeriodSettings(DurationOfPeriodEnum newDurationOfPeriod);

		void ChangeBudgetingPeriodSettings(DateTime newPeriodStartsAt);

		void ChangeBudgetingPeriodSettings(PeriodForStatisticsEnum newPeriodForStatistics);

		void ChangeBudgetVisibility(Visibility budgetVisibility);
	}

    /// <summary>
    /// Selection of account categories with SelectedAccountsChanged as its change event; accounts
    /// are passed as Category objects, not uids.
    /// </summary>
    public interface IAccountFilter
    {
        event Action SelectedAccountsChanged;
        bool IsAccountFilterApplied { get; }
        IEnumerable<Category> SelectedAccounts { get; }
        void AddAccountToFilter(Category account);
        void AddAccountRangeToFilter(IEnumerable<Category> accounts);
        void TryRemoveAccountFromFilter(Category account);
        bool IsFilterContainsAccount(Category account);
        void ResetAccountFilter();
    }

	/// <summary>
	/// Categories are looked up by uid string; Delete and GetUpdates both take a long timestamp,
	/// and GetByUids takes many uids in one call.
	/// </summary>
	public interface ICategoryCacheService
    {
		void Add(Category category);
		Category Get(string uid);
        IEnumerable<Category> GetByUids(IEnumerable<string> uids);
        bool Contains(string uid);
		void Update(Category category);
		void Delete(Category category, bool deleteWithTransaction, long timeStamp);
		void ClearCache();
		int GetCount();
		IList<Category> GetAll();
		IList<Category> GetUpdates(long timestamp);
        void WarmUp();
    }

	/// <summary>
	/// A period can be named by an int period number or by any DateTime; each query takes a bool
	/// that picks the statistics form of the period or the plain budgeting form.
	/// </summary>
	public interface IBudgetingPeriodsService
    {
        DateInterval CreateBudgetingDateInterval(int periodNumber, bool considerPeriodForStatisticsSetting);
        DateInterval CreateBudgetingDateInterval(DateTime date, bool considerPeriodForStatisticsSetting);
        DateInterval CreateDefaultMonthBudgetingDateInterval(int periodNumber);
        DateInterval CreateDefaultMonthBudgetingDateInterval(DateTime date);

        int GetPeriodNumber(DateTime date, bool forStatistics);
        int GetCurrentPeriodNumber(bool forStatistics);
        int GetLatestPeriodNumber(bool forStatistics);
        int GetEarliestPeriodNumber(bool forStatistics);
        int GetDefaultMonthPeriodNumber(DateTime date);

        /// <summary>
        /// Members marked Obsolete still compile but raise a compiler warning at each call site;
        /// the attribute text points to DateInterval, which the CreateBudgetingDateInterval
        /// overloads return.
        /// </summary>
        [Obsolete("Use DateInterval instead")]
        DateTime GetPeriodStartDate(int periodNumber, bool forStatistics);
        [Obsolete("Use DateInterval instead")]
        DateTime GetPeriodStartDate(DateTime date, bool forStatistics);
        [Obsolete("Use DateInterval instead")]
        DateTime GetCurrentPeriodStartDate(bool forStatistics);

        [Obsolete("Use DateInterval instead")]
        DateTime GetPeriodEndDateExclude(int periodNumber, bool forStatistics);
        [Obsolete("Use DateInterval instead")]
        DateTime GetPeriodEndDateExclude(DateTime date, bool forStatistics);
        [Obsolete("Use DateInterval instead")]
        DateTime GetCurrentPeriodEndDateExclude(bool forStatistics);
        /// <summary>
        /// The only end-date method not marked Obsolete, and it takes a date rather than a period
        /// number.
        /// </summary>
        DateTime GetPeriodEndDateExcludeForecast(DateTime date, bool forStatistics);

        [Obsolete("Use DateInterval instead")]
        DateTime GetPeriodEndDateInclude(int periodNumber, bool forStatistics);
        [Obsolete("Use DateInterval instead")]
        DateTime GetPeriodEndDateInclude(DateTime date, bool forStatistics);
        [Obsolete("Use DateInterval instead")]
        DateTime GetCurrentPeriodEndDateInclude(bool forStatistics);

        int GetNumberOfDaysFromCurrentPeriodStart(bool forStatistics);
        int GetNumberOfDaysInPeriod(int periodNumber, bool forStatistics);
        int GetNumberOfDaysInPeriod(DateTime date, bool forStatistics);
        int GetNumberOfDaysInCurrentPeriod(bool forStatistics);

        string GetPeriodNameForPieStatistics(int periodNumber);
        string GetPeriodNameForChartStatistics(int periodNumber);
        string GetPeriodNameForChartNetStatistics(DateTime periodStartDate);

        /// <summary>
        /// These four navigation members are obsolete in favour of StatisticsService;
        /// accountsFilter is optional and defaults to null.
        /// </summary>
        [Obsolete("Use StatisticsService.GetPrevPieStatisticsPeriod instead")]
        bool IsPreviousPeriodExistsForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null);
        
        [Obsolete("Use StatisticsService.GetPrevPieStatisticsPeriod instead")]
        int GetPreviousPeriodForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null);
        
        [Obsolete("Use StatisticsService.GetNextPieStatisticsPeriod instead")]
        bool IsNextPeriodExistsForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null);
        
        [Obsolete("Use StatisticsService.GetNextPieStatisticsPeriod instead")]
        int GetNextPeriodForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null);
    }

	/// <summary>
	/// UI-facing category operations: amounts arrive as strings, and the ICategoryView caller is
	/// the screen that alerts and confirmations can be shown on.
	/// </summary>
	public interface ICategoryController
	{
        /// <summary>
        /// Takes a money amount and returns the created categories, which
        /// GetAutocreatedCategoriesDescription turns into text.
        /// </summary>
        IList<Category> AutocreateCategories(decimal money);
        string GetAutocreatedCategoriesDescription(IEnumerable<Category> createdCategories);
        
		IList<Category> GetAllWithoutSubcategories();
		IList<Category> GetSubcategoriesFor(string expenseUid);

		IList<Category> GetIncomes();

		IList<Category> GetAccounts();

		IList<Category> GetExpenses();

		IList<Category> GetGoals();

		IList<Category> GetByType(CategoryTypesEnum type);

		IList<TransactionHistory> GetHistory(string uid);

		TransactionHistory GetHistory(Transaction transaction, Category forCategory);

		Category CreateIncome(ICategoryView caller, string name, string icon, string currencyId, string limitAmountStr);

		Category CreateAccount(ICategoryView caller, string name, string icon, string currencyId, string amountStr);

		Category CreateExpense(ICategoryView caller, string name, string icon, string currencyId, string limitAmountStr);

        Category CreateSubcategory(ICategoryView caller, string parentUid, string name);

        Category CreateGoal(ICategoryView caller, string name, string icon, string currencyId, string limitAmountStr);

        /// <summary>
        /// Generic form that takes the category type as a parameter, alongside the per-type create
        /// methods above.
        /// </summary>
        Category CreateCategory(ICategoryView caller, CategoryTypesEnum type, string name, string icon, string currencyId, string limitAmountStr);

		Category UpdateIncome(ICategoryView caller, string uid, string name, string icon, string limitAmountStr);

		Category UpdateAccount(ICategoryView caller, string uid, string name, string icon, string amountStr);

		Category UpdateExpense(ICategoryView caller, string uid, string name, string icon, string limitAmountStr);

        Category UpdateSubcategory(ICategoryView caller, string uid, string name);

        Category UpdateGoal(ICategoryView caller, string uid, string name, string icon, string limitAmountStr);

        Category UpdateCategory(ICategoryView caller, CategoryTypesEnum type, string uid, string name, string icon, string limitAmountStr);

        /// <summary>
        /// Returns a bool rather than the Category, unlike the other update methods.
        /// </summary>
        bool UpdateCategoryAmount(ICategoryView caller, string uid, string amountStr);

		void Delete(ICategoryView caller, string uid, bool withTransactions);

        /// <summary>
        /// Unlike Delete, these take callbacks; onCompleted is required here but optional for the
        /// two goal methods below.
        /// </summary>
        void DeleteSubcategory(ICategoryView caller, string uid, Action onCompleted);

        void TryCloseGoal(ICategoryView caller, string uid, Action onCompleted = null);

        void TryOpenGoal(ICategoryView caller, string uid, Action onCompleted = null);

		Dictionary<string, ExpenseColor> ColorForExpense(IEnumerable<Category> expenses);

		string AmountDescription(string categoryUid, AmountDescriptionMode displayMode);

		string GetValidatedIcon(Category category);

        int GetCategoryCount(CategoryTypesEnum categoryType);
	}

	/// <summary>
	/// Category operations without a view: amounts are decimals, and GetAll,
	/// GetAllWithoutSubcategories and GetSubcategories each take a withDeleted flag.
	/// </summary>
	public interface ICategoryService
	{
		event Action CategoryChanged;

        /// <summary>
        /// Takes both an amount and a limit amount as decimals, where the controller's per-type
        /// methods take a single string.
        /// </summary>
        Category Create(string name, CategoryTypesEnum categoryType, string icon, string currencyId, decimal amount, decimal limitAmount);

        Category CreateSubcategory(string name, string parentUid);

		bool Exists(string uid);

		Category GetByUid(string uid);

        IEnumerable<Category> GetByUids(IEnumerable<string> uids);

		IList<Category> GetAll(bool withDeleted);

		IList<Category> GetAllWithoutSubcategories(bool withDeleted);

        IList<Category> GetSubcategories(string parentUid, bool withDeleted);

		IList<TransactionHistory> GetHistory(string uid);

		TransactionHistory GetHistory(Transaction transaction, Category forCategory);

		void Update(Category category);

		void UpdateOrdersInDb();

		void Delete(string uid, bool withTransactions);

        void DeleteSubcategory(string uid, OnDeleteSubcategory action);

		string AmountDescription(string uid, AmountDescriptionMode displayMode);

		Dictionary<string, ExpenseColor> ColorForExpense(IEnumerable<Category> categories);

        bool CanCloseGoal(string uid);

		void CloseGoal(string uid);

		void OpenGoal(string uid);

        void UpdateCategoriesForTransaction(Category source, Category destination, decimal srcAmount, decimal dstAmount, DateTime date);

        void ResetIncomesAndExpenses();

        /// <summary>
        /// These amount queries are all evaluated for a given DateTime, and the two per-account
        /// ones also take the category uid.
        /// </summary>
        decimal GetCurrentSpendings(DateTime date);

        decimal GetMaxExpenses(DateTime date);

        decimal GetMaxBudget(DateTime date);

        decimal GetBalance(DateTime date);

        decimal GetCurrentAccountIncomes(string categoryUId, DateTime date);

        decimal GetCurrentAccountSpendings(string categoryUId, DateTime date);

        void UpdateAmountsForRelatedCategories(Category deletedCategory, List<Category> categoriesToUpdate);
    }

	/// <summary>
	/// The view receives callbacks to run on the user's answer; ShowDeleteSubcategoryAlert has
	/// three, named for deleting with transactions, moving transactions to the parent, and
	/// cancelling.
	/// </summary>
	public interface ICategoryView
	{
		void ShowAlert(string message);

        void ShowCloseGoal(Action onClose, Action onCancel);

		void ShowOpenGoal(Action onOpen, Action onCancel);

		void ShowDeleteSubcategoryAlert(string categoryName, string parentCategoryName, Action onDeleteWithTransactions, Action onMoveTransactionsToParent, Action onCancel);
	}
}
