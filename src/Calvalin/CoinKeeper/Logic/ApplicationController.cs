/*
 * Runs the app's lifecycle: start-up (optional database migration, then category cache warm-up),
 * and passcode gating on hide and restore. Once a passcode is accepted, or none is set, it counts
 * the launch, may ask for a rate-us prompt and, on a new day, performs new-day processing: it
 * replays transactions since the last open into category totals, generates due recurring
 * transactions and may request a day check. Settings changes (base currency, budgeting periods,
 * budget visibility) are saved and then announced through events. State lives mostly in the
 * settings service (LastOpenedDate, LastTimeDayReportShown, launch counters), plus the in-memory
 * passcode flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class ApplicationController : IApplicationController
    {
        public event Action LogicMigrationStarted;
        public event Action LogicMigrationCompleted;
        public event Action AppStartCompleted;
        public event Action AppRestoreCompleted;
        public event Action ShowPasscodeRequest;
        public event Action HidePasscodeRequest;
        public event DayCheckArrivedEventHandler ShowDayCheck;
        public event Action ShowRateUsAlert;
        public event CategoriesUpdatedEventHandler CategoriesUpdated;
        public event BudgetUpdatedEventHandler BudgetUpdated;
        public event Action BaseCurrencyChanged;
        public event Action BudgetVisibilityChanged;

        private IApplicationService _applicationService;
        private ICategoryService _categoryService;
        private ITransactionService _transactionService;
        private IRecurringTransactionService _recurringService;
        private IStatisticsService _statisticsService;
        private ISettingsService _settingsService;
        private IDbService _dbService;
        private ISynchronizationService _syncService;
        private ICurrencyService _currencyService;
        private ITransactionRepository _transactionRepository;
        private INotificationService _notificationService;
        private IBudgetingPeriodsService _budgetingPeriodsService;
        private ICategoryCacheService _categoryCacheService;

        /// <summary>
        /// Set only after ShowPasscodeRequest is actually raised and cleared by PasscodeAccepted or
        /// AbortPasscode, so a hide followed by a restore does not raise the request twice.
        /// </summary>
        private bool _isWaitingForPasscode = false;

        /// <summary>
        /// TryShowRateUs tests for equality, so the alert fires only on the launch where
        /// LaunchesCount is exactly 10, never again afterwards.
        /// </summary>
        private const int LaunchesCountForRate = 10;

        internal ApplicationController(IApplicationService applicationService, ICategoryService categoryService, ITransactionService transactionService, 
            IRecurringTransactionService recurringService, IStatisticsService statisticsService, ISettingsService settingsService, 
            IDbService dbService, ISynchronizationService syncService, ICurrencyService currencyService, 
            ITransactionRepository transactionRepository, INotificationService notificationService, 
            IBudgetingPeriodsService budgetingPeriodsService, ICategoryCacheService categoryCacheService)
        {
            _applicationService = applicationService;
            _categoryService = categoryService;
            _transactionService = transactionService;
            _recurringService = recurringService;
            _statisticsService = statisticsService;
            _settingsService = settingsService;
            _dbService = dbService;
            _syncService = syncService;
            _currencyService = currencyService;
            _transactionRepository = transactionRepository;
            _notificationService = notificationService;
            _budgetingPeriodsService = budgetingPeriodsService;
            _categoryCacheService = categoryCacheService;

            // Re-raises the application service's events; the null check runs at raise time, so
            // handlers attached after construction still receive them.
            _applicationService.BudgetUpdated += (budget) =>
                {
                    if (BudgetUpdated != null)
                    {
                        BudgetUpdated(budget);
                    }
                };

            _applicationService.CategoriesUpdated += (created, updated, deleted) =>
                {
                    if (CategoriesUpdated != null)
                    {
                        CategoriesUpdated(created, updated, deleted);
                    }
                };
        }

        public BudgetData GetCurrentBudget()
        {
            return _applicationService.GetCurrentBudget();
        }

        public void AppStart()
        {
            _notificationService.ChangeMissedNotificationsLanguage();
            
            // With a migration, the completion steps run inside the callback given to Migrate, so
            // cache warm-up and AppStartCompleted follow the migration in both branches.
            if (_dbService.MigrationNeeded)
            {
                if (LogicMigrationStarted != null)
                {
                    LogicMigrationStarted();
                }

                _dbService.Migrate(delegate
                {
                    if (LogicMigrationCompleted != null)
                    {
                        LogicMigrationCompleted();
                    }

                    _categoryCacheService.WarmUp();

                    OnAppStartCompleted();
                });
            }
            else
            {
                _categoryCacheService.WarmUp();

                OnAppStartCompleted();
            }
        }

        public void AppHide()
        {
            // With no passcode set this runs PasscodeAccepted directly, so hiding also counts a
            // launch and can trigger new-day processing.
            RequestPasscodeIfNeeded();
        }

        public void AppRestore()
        {
            // Synchronization, notification and rate updates run without waiting for the passcode
            // to be entered.
            RequestPasscodeIfNeeded();
            _syncService.Synchronize(null, false);
            _notificationService.UpdateRecurringNotifications();
            _currencyService.UpdateRatesDelayed();
            if (AppRestoreCompleted != null)
            {
                AppRestoreCompleted();
            }
        }

        protected virtual void OnAppStartCompleted()
        {
            if (AppStartCompleted != null)
            {
                AppStartCompleted();
            }
        }

        /// <summary>
        /// If a passcode exists but nobody subscribes to ShowPasscodeRequest, nothing happens and
        /// the flag stays false; an empty or null passcode counts as accepted at once.
        /// </summary>
        private void RequestPasscodeIfNeeded()
        {
            if (!String.IsNullOrEmpty(_settingsService.PasscodeValue))
            {
                if (!_isWaitingForPasscode && ShowPasscodeRequest != null)
                {
                    ShowPasscodeRequest();
                    _isWaitingForPasscode = true;
                }
            }
            else
            {
                PasscodeAccepted();
            }
        }

        private void PasscodeAccepted()
        {
            _isWaitingForPasscode = false;

            if (HidePasscodeRequest != null)
            {
                HidePasscodeRequest();
            }

            // RequestDayCheck stores DateTime.Now, e.g. today 15:00, which is later than
            // DateTime.Today; clamping it to today's midnight lets IsNewDay's check
            // DateTime.Now.Date > LastTimeDayReportShown become true on the next day.
            if (_settingsService.LastTimeDayReportShown > DateTime.Today)
            {
                _settingsService.LastTimeDayReportShown = DateTime.Today;
            }
            
            _settingsService.LaunchesCount++;
            // A negative banner counter is left unchanged, so it stays frozen once set below zero.
            if (_settingsService.LaunchesCountForBanners >= 0)
            {
                _settingsService.LaunchesCountForBanners++;
            }
            _settingsService.Save();

            TryShowRateUs();

            // Must run before LastOpenedDate is overwritten below, since both IsNewDay and
            // RunNewDay read the previous value.
            if (IsNewDay())
            {
                RunNewDay();
            }

            _settingsService.LastOpenedDate = DateTime.Now.Date;
            _settingsService.Save();
        }

        public bool CheckPasscode(string passcode)
        {
            // Plain string equality; on a match the full accept path runs, including launch
            // counting.
            bool res = _settingsService.PasscodeValue == passcode;

            if (res)
            {
                PasscodeAccepted();
            }

            return res;
        }

        public void AbortPasscode()
        {
            // Only clears the flag, without counting a launch, so the next hide or restore raises
            // the request again.
            _isWaitingForPasscode = false;
        }

        public void ChangeBaseCurrency(string currencyId)
        {
            // Captured before the settings change so the old currency can still be converted from.
            var oldBaseCurrency = _settingsService.CurrencyId;
            
            _currencyService.DefaultCurrencyCode = currencyId;
            _settingsService.CurrencyId = currencyId;
            _settingsService.Save();

            // The conversion runs after DefaultCurrencyCode has been switched to the new currency,
            // and its result is passed as the factor for rewriting stored default amounts.
            _transactionService.FixDefaultAmounts(_currencyService.ConvertToDefault(1, oldBaseCurrency), currencyId);

            _applicationService.UpdateBudget();

            if (BaseCurrencyChanged != null)
            {
                BaseCurrencyChanged();
            }
        }

        public void ChangeBudgetingPeriodSettings(DurationOfPeriodEnum newDurationOfPeriod, DateTime newPeriodStartsAt, PeriodForStatisticsEnum newPeriodForStatistics)
        {
            // Nothing happens, not even synchronization, unless at least one of the three values
            // differs from the saved settings.
            if (newDurationOfPeriod != _settingsService.DurationOfPeriod || 
                newPeriodStartsAt != _settingsService.PeriodStartsAt ||
                newPeriodForStatistics != _settingsService.PeriodForStatistics)
            {
                _applicationService.ChangeBudgetingPeriods(newDurationOfPeriod, newPeriodStartsAt, newPeriodForStatistics);
                _syncService.Synchronize(null, false);
            }
        }

        /// <summary>
        /// Each single-value overload fills the other two from current settings, so passing the
        /// current value is a no-op.
        /// </summary>
        public void ChangeBudgetingPeriodSettings(DurationOfPeriodEnum newDurationOfPeriod)
        {
            ChangeBudgetingPeriodSettings(newDurationOfPeriod, _settingsService.PeriodStartsAt, _settingsService.PeriodForStatistics);
        }

        public void ChangeBudgetingPeriodSettings(DateTime newPeriodStartsAt)
        {
            ChangeBudgetingPeriodSettings(_settingsService.DurationOfPeriod, newPeriodStartsAt, _settingsService.PeriodForStatistics);
        }

        public void ChangeBudgetingPeriodSettings(PeriodForStatisticsEnum newPeriodForStatistics)
        {
            ChangeBudgetingPeriodSettings(_settingsService.DurationOfPeriod, _settingsService.PeriodStartsAt, newPeriodForStatistics);
        }

        public void ChangeBudgetVisibility(Visibility budgetVisibility)
        {
            // Only Visibility.Visible maps to true; every other value hides the budget values.
            _settingsService.ShowBudgettingValuesInMainScreen = (budgetVisibility == Visibility.Visible);
            _settingsService.Save();

            if (BudgetVisibilityChanged != null)
            {
                BudgetVisibilityChanged();
            }
        }

        private void RunNewDay()
        {
            // Example: last opened on the 3rd and today the 5th, this asks for transactions from
            // the 4th up to the 6th, so today's entries are covered.
            var transactions = _transactionService.GetForPeriod(_settingsService.LastOpenedDate.AddDays(1), DateTime.Today.AddDays(1));
            var updateList = new List<Category>();
            
            foreach (var transaction in transactions)
            {
                var sourceCategory = _categoryService.GetByUid(transaction.SourceUid);
                var destinationCategory = _categoryService.GetByUid(transaction.DestinationUid);
                // A parent is looked up only when ParentUid is non-empty; destinationCategory is
                // dereferenced without a null check.
                var parent = String.IsNullOrEmpty(destinationCategory.ParentUid) ? null : _categoryService.GetByUid(destinationCategory.ParentUid);

                _categoryService.UpdateCategoriesForTransaction(sourceCategory, destinationCategory, transaction.SourceAmount, transaction.DestinationAmount, transaction.Date);

                // updateList is de-duplicated, so a category touched by many transactions is
                // written once.
                AddCategoryToUpdate(sourceCategory, updateList);
                AddCategoryToUpdate(destinationCategory, updateList);
                if (parent != null)
                {
                    AddCategoryToUpdate(parent, updateList);
                }
            }

            // Budgeting periods are refreshed before recurring transactions are generated and
            // categories saved.
            _applicationService.UpdateBudgetingPeriods();
            _dbService.BeginTransaction();
            // Recurring generation adds its own categories to updateList and saves them in its own
            // database transaction, then the loop below writes the whole list again.
            CreateRecurringsAndShowCheck(updateList);
            foreach (var category in updateList)
            {
                _categoryService.Update(category);
            }
            _dbService.CommitTransaction();

            // Deleted categories are left out of the notification, and the created and deleted
            // lists are sent empty.
            var visibleChanged = new List<Category>();
            foreach (var category in updateList)
            {
                if (!category.Deleted)
                {
                    visibleChanged.Add(category);
                }
            }

            if (CategoriesUpdated != null)
            {
                CategoriesUpdated(new List<Category>(), visibleChanged, new List<Category>());
            }
        }

        private bool IsIncomeOrExpense(Category c)
        {
            return c.CategoryType == CategoryTypesEnum.Income || c.CategoryType == CategoryTypesEnum.Expense;
        }

        /// <summary>
        /// Contains is a linear scan, so each add costs time proportional to the list length.
        /// </summary>
        private void AddCategoryToUpdate(Category c, IList<Category> forUpdate)
        {
            if (!forUpdate.Contains(c))
            {
                forUpdate.Add(c);
            }
        }

        private void CreateRecurringsAndShowCheck(List<Category> categoriesToUpdate)
        {
            var recurrings = _recurringService.GetAll();
            var transactionsToSave = new List<Transaction>();

            foreach (var recurring in recurrings)
            {
                // The occurrences already generated since the recurring's start date are counted,
                // so new dates are computed from recurring.Date rather than by stepping from the
                // previous occurrence.
                var lastRecurringsCount = _recurringService.PeriodCountsBetween(recurring.Date, recurring.LastRecurred.Date, recurring.RecuringType);

                // Periods elapsed between the last occurrence and today; zero leaves the recurring
                // untouched.
                var periodsCount = _recurringService.PeriodCountsBetween(recurring.LastRecurred.Date, DateTime.Now.Date, recurring.RecuringType);
                if (periodsCount > 0)
                {
                    var source = _categoryService.GetByUid(recurring.SourceUid);
                    var destination = _categoryService.GetByUid(recurring.DestinationUid);
                    AddCategoryToUpdate(source, categoriesToUpdate);
                    AddCategoryToUpdate(destination, categoriesToUpdate);

                    Category parent;
                    if (!String.IsNullOrEmpty(destination.ParentUid))
                    {
                        parent = _categoryService.GetByUid(destination.ParentUid);
                        if (parent != null)
                        {
                            AddCategoryToUpdate(parent, categoriesToUpdate);
                        }
                    }

                    // Computed once per recurring and reused for every occurrence generated in
                    // this run.
                    var originalDefaultAmount = _currencyService.DefaultAmountForTransaction(recurring.SourceAmount, source.CurrencyId, recurring.DestinationAmount, destination.CurrencyId);

                    var nextDate = recurring.Date;
                    for (int i = 1; i <= periodsCount; i ++)
                    {
                        // Example: lastRecurringsCount 2 and periodsCount 2 produce the dates at
                        // period indexes 3 and 4 counted from recurring.Date.
                        nextDate = _recurringService.AddPeriod(recurring.Date, recurring.RecuringType, lastRecurringsCount + i);

                        var transaction = _transactionService.CreateFromRecurring(recurring, originalDefaultAmount, nextDate);
                        
                        // When no transaction is created, category totals are not touched, but
                        // nextDate still advances and LastRecurred moves past that date.
                        if (transaction != null)
                        {
                            _categoryService.UpdateCategoriesForTransaction(source, destination, recurring.SourceAmount, recurring.DestinationAmount, nextDate);

                            transactionsToSave.Add(transaction);
                        }
                    }

                    // The last computed date is kept with the previous time of day; the loop runs
                    // at least once here, so nextDate is a generated date.
                    recurring.LastRecurred = new DateTime(nextDate.Year, nextDate.Month, nextDate.Day, recurring.LastRecurred.Hour,
                                                          recurring.LastRecurred.Minute, recurring.LastRecurred.Second);
                }
            }

            // Every recurring is written, changed or not, in the same database transaction as the
            // new transactions and category updates.
            _dbService.BeginTransaction();

            foreach (var recurring in recurrings)
            {
                _recurringService.Update(recurring);
            }

            foreach (var transaction in transactionsToSave)
            {
                _transactionRepository.Insert(transaction);
            }

            foreach (var category in categoriesToUpdate)
            {
                _categoryService.Update(category);
            }

            _dbService.CommitTransaction();

            _syncService.Synchronize(null, false);

            // day check!
            if (_settingsService.DailyReportsEnabled)
            {
                // DateTime.MinValue means no operation has been recorded, so no report is shown;
                // synchronization has already run by this point.
                DateTime reportDay = _settingsService.LastOperationDate;
                if (reportDay == DateTime.MinValue)
                {
                    return;
                }

                // When the last operation is today, the report uses the entry at index 1 of
                // Last7OperationDays instead; with fewer than two entries nothing is shown.
                if (reportDay == DateTime.Now.Date)
                {
                    DateTime[] days = _settingsService.Last7OperationDays;
                    if (days.Length > 1)
                    {
                        reportDay = days[1];
                    }
                    else
                    {
                        return;
                    }
                }

                // Each day's report is requested at most once, because LastTimeDayReportShown is
                // advanced when it is shown.
                if (reportDay > _settingsService.LastTimeDayReportShown)
                {
                    RequestDayCheck(reportDay);
                }
            }
        }

        private bool IsNewDay()
        {
            // False on the first launch (no LastOpenedDate) and when no operation was ever
            // recorded. Example: last opened the 3rd, report shown the 4th at 20:00, today the
            // 5th, so it is true.
            return
                _settingsService.LastOpenedDate != DateTime.MinValue &&
                _settingsService.LastOpenedDate < DateTime.Now.Date &&
                _settingsService.LastOperationDate != DateTime.MinValue
                &&
                DateTime.Now.Date > _settingsService.LastTimeDayReportShown;
        }

        private bool IsNewPeriod()
        {
            var lastOpenedDate = _settingsService.LastOpenedDate;

            // Builds the current budgeting period's interval; the result is true when the app was
            // last opened before that period began.
            var budgetPeriodDateInterval = _budgetingPeriodsService.CreateBudgetingDateInterval(_budgetingPeriodsService.GetCurrentPeriodNumber(false), false);

            return lastOpenedDate < budgetPeriodDateInterval.StartDateInclude;
        }

        private void RequestDayCheck(DateTime forDate)
        {
            var stats = _statisticsService.GetDayStatistics(forDate);

            // A zero-total day raises no event and leaves LastTimeDayReportShown unchanged.
            if (stats.TotalAmount != 0)
            {
                if (ShowDayCheck != null)
                {
                    ShowDayCheck(forDate, stats);
                    // Stores the current time, not the date; PasscodeAccepted later clamps it to
                    // midnight.
                    _settingsService.LastTimeDayReportShown = DateTime.Now;
                    _settingsService.Save();
                }
            }
        }

        private void TryShowRateUs()
        {
            // The counter is incremented in PasscodeAccepted just before this call, so the
            // comparison sees the current launch.
            if (_settingsService.LaunchesCount == LaunchesCountForRate)
            {
                if (ShowRateUsAlert != null)
                {
                    ShowRateUsAlert();
                }
            }
        }
    }
}
