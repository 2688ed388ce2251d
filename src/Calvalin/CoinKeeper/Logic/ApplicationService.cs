/*
 * Builds BudgetData snapshots from the category service and relays changes to subscribers of
 * BudgetUpdated and CategoriesUpdated. A period change saves the new settings, re-periodizes each
 * category's limit, rebuilds income and expense totals, and only then raises both events, so
 * listeners see the rebuilt figures. UpdateBudgetingPeriods triggers the same rebuild only when
 * the app was last opened before the current period began. The rebuild resets the amounts held by
 * the category service and re-adds them from the period's transactions, saving each changed
 * category once.
 */
using System;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    /// <summary>
    /// Budget figures and budgeting-period changes. It is created before the services it uses so
    /// that listeners can subscribe early; the other members need Init to have run.
    /// </summary>
    public class ApplicationService : IApplicationService
    {
        public event CategoriesUpdatedEventHandler CategoriesUpdated;
        public event BudgetUpdatedEventHandler BudgetUpdated;

        private ICategoryService _categoryService;
        private ISettingsService _settingsService;
        private IBudgetingPeriodsService _budgetingPeriodsService;
        private ITransactionService _transactionService;

        public void Init(ICategoryService categoryService, ISettingsService settingsService,
            IBudgetingPeriodsService budgetingPeriodsService, ITransactionService transactionService)
        {
            _categoryService = categoryService;
            _settingsService = settingsService;
            _budgetingPeriodsService = budgetingPeriodsService;
            _transactionService = transactionService;
        }

        public BudgetData GetCurrentBudget()
        {
            // Read once, so all four figures use the same day even if midnight passes while they
            // are computed.
            var today = DateTime.Today;

            return new BudgetData
            {
                ExpenseBudget = _categoryService.GetMaxExpenses(today),
                IncomeBudget = _categoryService.GetMaxBudget(today),
                CurrentSpendings = _categoryService.GetCurrentSpendings(today),
                CurrentBalance = _categoryService.GetBalance(today)
            };
        }

        public void UpdateBudget()
        {
            // Without subscribers the budget is not computed at all.
            if (BudgetUpdated != null)
            {
                BudgetUpdated(GetCurrentBudget());
            }
        }

        public void OnCategoriesUpdated(IList<Category> created, IList<Category> updated, IList<Category> deleted)
        {
            if (CategoriesUpdated != null)
            {
                CategoriesUpdated(created, updated, deleted);
            }
        }

        /// <summary>
        /// LimitAmount is the synced limit per month, so each category keeps it and gets its
        /// periodized limit for the new duration.
        /// </summary>
        public void ChangeBudgetingPeriods(DurationOfPeriodEnum durationOfPeriod, DateTime periodStartsAt, PeriodForStatisticsEnum periodForStatistics)
        {
            _settingsService.DurationOfPeriod = durationOfPeriod;
            _settingsService.PeriodStartsAt = periodStartsAt;
            _settingsService.PeriodForStatistics = periodForStatistics;
            _settingsService.Save();

            var categories = _categoryService.GetAll(false);
            foreach (var category in categories)
            {
                // The category's own LimitAmount goes back in with the new duration, so only the
                // periodized limit changes.
                CategoryHelper.SetLimitAmount(category, category.LimitAmount, durationOfPeriod);
                _categoryService.Update(category);
            }

            // Runs after the limit updates and before the events, so listeners receive categories
            // with rebuilt totals.
            RecalculateIncomesAndExpenses();

            // Every category is reported as updated; none as created or deleted.
            OnCategoriesUpdated(new List<Category>(), categories, new List<Category>());
            UpdateBudget();
        }

        public void UpdateBudgetingPeriods()
        {
            // Strictly earlier: a last-opened date on or after the current period's start skips
            // the rebuild.
            if (_settingsService.LastOpenedDate < CurrentPeriodStart)
            {
                RecalculateIncomesAndExpenses();
            }
        }

        /// <summary>
        /// Rebuilds income and expense amounts from the current period's transactions up to today;
        /// a subcategory's expense also counts for its parent.
        /// </summary>
        private void RecalculateIncomesAndExpenses()
        {
            // The loop below only adds, so totals must start from zero or each rebuild would add
            // the period's transactions again.
            _categoryService.ResetIncomesAndExpenses();

            var categoriesToUpdate = new List<Category>();

            // The exclusive end of tomorrow's midnight takes in all of today and leaves out
            // future-dated transactions.
            foreach (var transaction in _transactionService.GetForPeriod(CurrentPeriodStart, DateTime.Today.AddDays(1)))
            {
                var source = _categoryService.GetByUid(transaction.SourceUid);
                var destination = _categoryService.GetByUid(transaction.DestinationUid);

                if (source != null && source.CategoryType == CategoryTypesEnum.Income)
                {
                    // Income is counted with SourceAmount, the side it leaves; expenses below use
                    // DestinationAmount, the side they reach.
                    source.Amount += transaction.SourceAmount;
                    AddCategoryToUpdate(source, categoriesToUpdate);
                }

                if (destination != null && destination.CategoryType == CategoryTypesEnum.Expense)
                {
                    destination.Amount += transaction.DestinationAmount;
                    AddCategoryToUpdate(destination, categoriesToUpdate);

                    // One level up only: an expense of 30 into a subcategory adds 30 to it and 30
                    // to its parent, nothing further.
                    var parent = string.IsNullOrEmpty(destination.ParentUid) ? null : _categoryService.GetByUid(destination.ParentUid);
                    if (parent != null)
                    {
                        parent.Amount += transaction.DestinationAmount;
                        AddCategoryToUpdate(parent, categoriesToUpdate);
                    }
                }
            }

            // Each changed category is saved once, after all transactions are summed.
            foreach (var category in categoriesToUpdate)
            {
                _categoryService.Update(category);
            }
        }

        private DateTime CurrentPeriodStart
        {
            // Start of the interval for the current period number.
            get { return _budgetingPeriodsService.CreateBudgetingDateInterval(_budgetingPeriodsService.GetCurrentPeriodNumber(false), false).StartDateInclude; }
        }

        private static void AddCategoryToUpdate(Category category, IList<Category> categoriesToUpdate)
        {
            // Contains keeps a category that several transactions touch from being saved more than
            // once.
            if (!categoriesToUpdate.Contains(category))
            {
                categoriesToUpdate.Add(category);
            }
        }
    }
}
