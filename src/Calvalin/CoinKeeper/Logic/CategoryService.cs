/*
 * Manages budget categories (expense categories, incomes, accounts, goals and their subcategories)
 * by keeping a category repository and an in-memory category cache in step, and derives display
 * and budget figures from them. Most reads and existence checks go to the cache; the write methods
 * also call the repository and then raise CategoryChanged through SomethingChanged, though the
 * order of the two writes differs between methods. Transaction data comes from the transaction
 * repository and, for goal cleanup and per-category lookups, from the TransactionService reached
 * through LogicI. Amounts are adjusted in memory by UpdateCategoriesForTransaction, which
 * UpdateAmountsForRelatedCategories also uses with negated amounts to reverse a deleted category's
 * transactions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class CategoryService : ICategoryService
    {
        /// <summary>
        /// Persistent store; Create, CreateSubcategory, Update, Delete and SetGoalState write here
        /// as well as to the cache.
        /// </summary>
        private ICategoryRepository _categoryRepository;
        /// <summary>
        /// In-memory store that holds deleted categories too (GetAll filters them by the Deleted
        /// flag), so Contains and Get also succeed for soft-deleted uids.
        /// </summary>
        private ICategoryCacheService _categoryCacheService;
        private ITransactionRepository _transactionRepository;
        private ICurrencyService _currencyService;
        private IBudgetingPeriodsService _budgetingPeriodsService;
        private ISettingsService _settingsService;
        /// <summary>
        /// Used to reach TransactionService, for deleting a reopened goal's closing transactions
        /// and for listing a category's transactions.
        /// </summary>
        private LogicI _logic;

        /// <summary>
        /// Every dependency is optional and stored without checks, so a missing one only shows up
        /// as a NullReferenceException when a method that needs it is called.
        /// </summary>
        public CategoryService(ICategoryRepository categoryRepository = null,
            ICategoryCacheService categoryCacheService = null,
            ITransactionRepository transactionRepository = null,
            ICurrencyService currencyService = null, 
            IBudgetingPeriodsService budgetingPeriodsService = null, 
            ISettingsService settingsService = null,
            LogicI logic = null)
        {
            _categoryRepository = categoryRepository;
            _categoryCacheService = categoryCacheService;
            _transactionRepository = transactionRepository;
            _currencyService = currencyService;

            _budgetingPeriodsService = budgetingPeriodsService;
            _settingsService = settingsService;
            _logic = logic;
        }

        #region Public events

        /// <summary>
        /// Raised with no arguments after a change, so subscribers must query the service again to
        /// see what changed.
        /// </summary>
        public event Action CategoryChanged;

        #endregion

        /// <summary>
        /// Queries the cache again and sorts by Order on each access; OrderBy is stable, so
        /// categories sharing an Order keep the cache's relative order.
        /// </summary>
        private IEnumerable<Category> SortedCache
        {
            get { return _categoryCacheService.GetAll().OrderBy(c => c.Order); }
        }

        #region Public methods

        /// <summary>
        /// Validates the name, fills in a default icon, validates the currency, then builds the
        /// category, inserts it into the repository before the cache and raises CategoryChanged; if
        /// Insert throws, the cache is untouched and no event fires.
        /// </summary>
        public Category Create(string name, CategoryTypesEnum categoryType, string icon, string currencyId, decimal amount, decimal limitAmount)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name");
            }

            var usedIcon = icon;
            if (string.IsNullOrEmpty(usedIcon))
            {
                usedIcon = CategoryNames.GetDefaultIcon(categoryType);
            }

            if (string.IsNullOrEmpty(currencyId))
            {
                throw new ArgumentException("currencyId");
            }

            // An empty parent uid marks a top-level category; other methods test ParentUid with
            // IsNullOrEmpty to tell top-level categories from subcategories.
            var category = GetCategory(name, categoryType, usedIcon, currencyId, amount, limitAmount, string.Empty);
            _categoryRepository.Insert(category);
            _categoryCacheService.Add(category);

            SomethingChanged();

            return category;
        }

        /// <summary>
        /// A subcategory takes its parent's currency, starts with zero amount and zero limit, and
        /// gets an empty icon because GetCategory is called directly, without Create's default-icon
        /// step.
        /// </summary>
        public Category CreateSubcategory(string name, string parentUid)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name");
            }

            if (string.IsNullOrEmpty(parentUid) || !_categoryCacheService.Contains(parentUid))
            {
                throw new ArgumentException("parentUid");
            }

            var parent = _categoryCacheService.Get(parentUid);
            // Contains succeeding does not rule out a null from Get, so both are checked; the
            // parent must be of type Category, so incomes, accounts and goals cannot have
            // subcategories.
            if (parent == null || parent.CategoryType != CategoryTypesEnum.Category)
            {
                throw new ArgumentException("parentUid");
            }

            const decimal subcategoryLimit = 0;
            const decimal subcategoryAmount = 0;
            var category = GetCategory(name, CategoryTypesEnum.Category, string.Empty, 
                parent.CurrencyId, subcategoryAmount, subcategoryLimit, parentUid);
            _categoryRepository.Insert(category);
            _categoryCacheService.Add(category);

            SomethingChanged();

            return category;
        }

        /// <summary>
        /// An empty uid throws instead of returning false, and a soft-deleted category still counts
        /// as existing since the cache keeps deleted entries.
        /// </summary>
        public bool Exists(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }

            return _categoryCacheService.Contains(uid);
        }

        public Category GetByUid(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }

            return _categoryCacheService.Get(uid);
        }

        public IEnumerable<Category> GetByUids(IEnumerable<string> uids)
        {
            // Count() enumerates the sequence here and the cache enumerates it again, so a lazy
            // query passed as uids is evaluated twice.
            if (uids == null || uids.Count() == 0)
            {
                throw new ArgumentException();
            }

            return _categoryCacheService.GetByUids(uids);
        }

        /// <summary>
        /// Returns a new list on every call, sorted by Order; deleted categories are included only
        /// when withDeleted is true.
        /// </summary>
        public IList<Category> GetAll(bool withDeleted)
        {
            return withDeleted
                       ? SortedCache.ToList()
                       : SortedCache.Where(c => !c.Deleted).ToList();
        }

        /// <summary>
        /// Top-level categories are those with a null or empty ParentUid.
        /// </summary>
        public IList<Category> GetAllWithoutSubcategories(bool withDeleted)
        {
            return withDeleted
                       ? SortedCache.Where(c => string.IsNullOrEmpty(c.ParentUid)).ToList()
                       : SortedCache.Where(c => string.IsNullOrEmpty(c.ParentUid) && !c.Deleted).ToList();
        }

        /// <summary>
        /// The parent must be present in the cache, deleted or not, otherwise this throws; a parent
        /// with no children yields an empty list.
        /// </summary>
        public IList<Category> GetSubcategories(string parentUid, bool withDeleted)
        {
            if (string.IsNullOrEmpty(parentUid) || !_categoryCacheService.Contains(parentUid))
            {
                throw new ArgumentException("parentUid");
            }

            return withDeleted
                       ? SortedCache.Where(c => c.ParentUid == parentUid).ToList()
                       : SortedCache.Where(c => c.ParentUid == parentUid && !c.Deleted).ToList();
        }

        /// <summary>
        /// Builds display rows from the repository's history rows for one category, formatting each
        /// through GetTransactionHistory.
        /// </summary>
        public IList<TransactionHistory> GetHistory(string categoryUid)
        {
            if (string.IsNullOrEmpty(categoryUid) || !_categoryCacheService.Contains(categoryUid))
            {
                throw new ArgumentException("categoryUid");
            }

            var internalHistory = _transactionRepository.GetInternalHistory(categoryUid);
            var category = _categoryCacheService.Get(categoryUid);
            var history = new List<TransactionHistory>();

            foreach (var internalHistoryItem in internalHistory)
            {
                // For a goal, a row whose destination amount is zero is skipped before any
                // formatting.
                if (category.CategoryType == CategoryTypesEnum.Goal && internalHistoryItem.DestinationAmount == 0)
                {
                    continue;
                }

                var item = GetTransactionHistory(internalHistoryItem, category);

                // GetTransactionHistory sets Amount only on its last lines, after its cache
                // lookups succeed, so this check drops a row whose amount was never filled in.
                if (!string.IsNullOrEmpty(item.Amount))
                {
                    history.Add(item);
                }
            }

            return history;
        }

        /// <summary>
        /// Unlike GetTransactionHistory, this fills the sign and the formatted amount before any
        /// cache lookup, so an item returned early still carries its amount and lacks only a
        /// description.
        /// </summary>
        public TransactionHistory GetHistory(Transaction transaction, Category forCategory)
        {
            var item = new TransactionHistory(transaction, forCategory);

            // The sign depends on the category type and on whether forCategory is the
            // transaction's source; the amount is negated before formatting when the result is
            // negative.
            item.IsPositive = TransactionIsPositive(forCategory.CategoryType, item.IsInSourceCategory);
            item.Amount = _currencyService.FormatAmountForTransactionHistoryItem(item.IsPositive ? item.TransactionAmount : -item.TransactionAmount, forCategory.CurrencyId);

            // Without both ends in the cache, no names are available for the description.
            if (!_categoryCacheService.Contains(transaction.SourceUid) || !_categoryCacheService.Contains(transaction.DestinationUid))
            {
                return item;
            }

            var destination = _categoryCacheService.Get(transaction.DestinationUid);
            // For a top-level destination, viewing from the destination side reads "from <source>"
            // and viewing from the source side reads "to <destination>", using cache names.
            if (string.IsNullOrEmpty(destination.ParentUid))
            {
                item.Description = !item.IsInSourceCategory
                    ? string.Format(Text.Current.TransactionHistoryFrom, _categoryCacheService.Get(transaction.SourceUid).Name)
                    : string.Format(Text.Current.TransactionHistoryTo, _categoryCacheService.Get(transaction.DestinationUid).Name);
            }
            else
            {
                // For a subcategory destination the parent's name is needed too; if the parent is
                // not cached the item goes back without a description.
                if (!_categoryCacheService.Contains(destination.ParentUid))
                {
                    return item;
                }

                // From the source side, only the target is shown, in the parent-and-subcategory
                // form.
                if (item.IsInSourceCategory)
                {
                    var parentDestination = string.Format(Text.Current.SubcategoryRepresentation,
                        _categoryCacheService.Get(destination.ParentUid).Name,
                        _categoryCacheService.Get(transaction.DestinationUid).Name);
                    item.Description = string.Format(Text.Current.TransactionHistoryTo, parentDestination);
                }
                else
                {
                    // From the destination side, both ends are shown: the "from" text, the
                    // separator, then the "to" text in the parent-and-subcategory form.
                    item.Description = string.Format(Text.Current.TransactionHistoryFrom, _categoryCacheService.Get(transaction.SourceUid).Name)
                        + Text.Current.SubcategoryFromToSeparator
                        + string.Format(Text.Current.TransactionHistoryTo, string.Format(Text.Current.SubcategoryRepresentation,
                            _categoryCacheService.Get(destination.ParentUid).Name, _categoryCacheService.Get(transaction.DestinationUid).Name));
                }
            }

            return item;
        }

        /// <summary>
        /// A null category or an empty uid throws; a uid not in the cache returns quietly with no
        /// write and no event. The repository is updated before the cache.
        /// </summary>
        public void Update(Category category)
        {
            if (category == null || string.IsNullOrEmpty(category.Uid))
            {
                throw new ArgumentException("category");
            }

            if (!_categoryCacheService.Contains(category.Uid))
            {
                return;
            }

            _categoryRepository.Update(category);
            _categoryCacheService.Update(category);

            SomethingChanged();
        }

        /// <summary>
        /// Stamps the non-deleted cached categories with one shared timestamp, setting it on the
        /// cached objects before passing them to the repository, then raises CategoryChanged.
        /// </summary>
        public void UpdateOrdersInDb()
        {
            var categoriesToUpdate = _categoryCacheService.GetAll().Where(c => !c.Deleted).ToList();
            var timestamp = DbHelper.CurrentTimestamp;

            categoriesToUpdate.ForEach(c => c.Timestamp = timestamp);
            _categoryRepository.UpdateOrders(categoriesToUpdate, timestamp);

            SomethingChanged();
        }

        /// <summary>
        /// A category that is already deleted is not written again, but CategoryChanged is still
        /// raised. Here the cache is updated before the repository, and both receive the same
        /// timestamp.
        /// </summary>
        public void Delete(string uid, bool withTransactions)
        {
            if (string.IsNullOrEmpty(uid) || !_categoryCacheService.Contains(uid))
            {
                throw new ArgumentException("uid");
            }

            var category = _categoryCacheService.Get(uid);
            if (!category.Deleted)
            {
                if (withTransactions)
                {
                    // The flag is set on the cached object before the cache and repository deletes
                    // run, so both see it.
                    category.DeletedWithTransactions = true;
                }

                var timestamp = DbHelper.CurrentTimestamp;
                _categoryCacheService.Delete(category, withTransactions, timestamp);
                _categoryRepository.Delete(uid, withTransactions, timestamp);
            }

            SomethingChanged();
        }

        /// <summary>
        /// Only the two listed actions do anything; any other value returns without changes or an
        /// event. The uid is not checked to be a subcategory.
        /// </summary>
        public void DeleteSubcategory(string uid, OnDeleteSubcategory action)
        {
            if (action == OnDeleteSubcategory.RemoveTransactions)
            {
                Delete(uid, true);
            }

            if (action == OnDeleteSubcategory.MoveTransactionToParent)
            {
                // Transactions are redirected before the delete, so the later Delete passes
                // withTransactions false and leaves them in place under the parent.
                _transactionRepository.RedirectToParent(uid);
                Delete(uid, false);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// AmountOnly formats the current amount in the category's currency; LimitAmountOnly
        /// formats the periodized limit with a null currency id, or returns an empty string when
        /// the limit should be hidden. Other modes throw.
        /// </summary>
        public string AmountDescription(string uid, AmountDescriptionMode displayMode)
        {
            if (string.IsNullOrEmpty(uid) || !_categoryCacheService.Contains(uid))
            {
                throw new ArgumentException("uid");
            }

            var description = string.Empty;
            var category = _categoryCacheService.Get(uid);
            var currentAmount = category.Amount;
            var periodizedLimitAmount = category.PeriodizedLimitAmount;
            // The || short-circuits, so for an account the settings service is not consulted; for
            // other types the limit is hidden when it is zero or the setting is off.
            var hideLimitAmount = IsAccount(category) || ShouldHideLimitAmountFor(category);

            switch (displayMode)
            {
                case AmountDescriptionMode.AmountOnly:
                    description = _currencyService.FormatAmountForCategory(currentAmount, category.CurrencyId);
                    break;
                case AmountDescriptionMode.LimitAmountOnly:
                    description = hideLimitAmount ? string.Empty : _currencyService.FormatAmountForCategory(periodizedLimitAmount, null);
                    break;
                default:
                    throw new NotImplementedException();
            }

            return description;
        }

        private bool IsAccount(Category category)
        {
            return category.CategoryType == CategoryTypesEnum.Account;
        }

        private bool ShouldHideLimitAmountFor(Category category)
        {
            return category.PeriodizedLimitAmount == 0 || !_settingsService.ShowBudgettingValuesInMainScreen;
        }

        /// <summary>
        /// Assigns a traffic-light colour to each category by comparing the share of the limit
        /// already spent with the share of the current budget period that has passed for it. Period
        /// data and transaction counts are fetched once before the loop; a category uid appearing
        /// twice keeps the last colour written.
        /// </summary>
        public Dictionary<string, ExpenseColor> ColorForExpense(IEnumerable<Category> categories)
        {
            var colors = new Dictionary<string, ExpenseColor>();
            var budgetPeriod = _budgetingPeriodsService.CreateBudgetingDateInterval(_budgetingPeriodsService.GetCurrentPeriodNumber(false), false);
            // The same bounds as the current period, rebuilt with both boolean flags set to true,
            // are used only for the transaction-count query.
            var budgetPeriodCustom = new DateInterval(budgetPeriod.StartDateInclude, true, budgetPeriod.EndDateExclude, true);
            var uids = categories.Select(c => c.Uid);
            var transactionCountForCategoryDictionary = _transactionRepository.GetTransactionCountForCategoryAndItsSubcategories(uids, budgetPeriodCustom);
            var periodDaysCount = _budgetingPeriodsService.GetNumberOfDaysInCurrentPeriod(false);
            // Reassigned on every iteration before use, so no value carries over between
            // categories.
            var periodDaysPassedCount = 0;
            var daysFromCurrentPeriodStart = _budgetingPeriodsService.GetNumberOfDaysFromCurrentPeriodStart(false);
            var minTransactionCountForOrangeColor = GetMinTransactionCountForOrangeColor(_settingsService.DurationOfPeriod);

            foreach (var category in categories)
            {
                // Incomes, accounts and goals get Gray without any ratio being computed.
                if (category.CategoryType != CategoryTypesEnum.Category)
                {
                    colors[category.Uid] = ExpenseColor.Gray;
                    continue;
                }

                // With a limit of 100 and an amount of 150 the ratio is 1.5; a zero limit yields
                // 1, but such categories are turned Gray a few lines below anyway.
                var amountRatio = (float)(category.PeriodizedLimitAmount != 0 
                    ? category.Amount / category.PeriodizedLimitAmount 
                    : 1M);

                // For a category created inside the current period, days are counted from its
                // creation day. If the period began ten days before the creation day and the
                // service reports 20 days since the period start, 10 days count as passed;
                // periodDaysCount still covers the whole period.
                if (category.CreatedDate >= budgetPeriod.StartDateInclude)
                {
                    var daysBetweenPeriodStartAndCreation = (category.CreatedDate - budgetPeriod.StartDateInclude).TotalDays;
                    var daysFromPeriodStartToCreation = (int)Math.Round(daysBetweenPeriodStartAndCreation);
                    periodDaysPassedCount = daysFromCurrentPeriodStart - daysFromPeriodStartToCreation;
                }
                else
                {
                    periodDaysPassedCount = daysFromCurrentPeriodStart;
                }

                // A zero-length period would divide by zero in timeRatio, and a negative passed
                // count means creation falls after the current day, so both become Gray.
                if (periodDaysCount == 0 || periodDaysPassedCount < 0)
                {
                    colors[category.Uid] = ExpenseColor.Gray;
                    continue;
                }

                if (category.PeriodizedLimitAmount == 0)
                {
                    colors[category.Uid] = ExpenseColor.Gray;
                    continue;
                }

                var timeRatio = (float)periodDaysPassedCount / periodDaysCount;
                // A category with no entry in the count dictionary counts as zero transactions,
                // which is below every minimum GetMinTransactionCountForOrangeColor returns, so it
                // can never turn Orange.
                var transactionCountForCategory = transactionCountForCategoryDictionary.ContainsKey(category.Uid) ? transactionCountForCategoryDictionary[category.Uid] : 0;

                // Order matters: overspending wins first. With a limit of 100, 60 spent and
                // timeRatio 0.4, 0.4 < 0.6/1.2 = 0.5 gives Orange if enough transactions exist;
                // otherwise the chain reaches Gray. With 30 spent, 0.4 >= 0.3 gives LightGreen.
                if (amountRatio > 1)
                {
                    colors[category.Uid] = ExpenseColor.Red;
                }
                else if (timeRatio < amountRatio / 1.2f && transactionCountForCategory >= minTransactionCountForOrangeColor)
                {
                    colors[category.Uid] = ExpenseColor.Orange;
                }
                else if (timeRatio >= amountRatio)
                {
                    // Green needs the ratio to be exactly 1 in float arithmetic, which in this
                    // branch also needs timeRatio of at least 1; any lower spending gives
                    // LightGreen.
                    if (amountRatio == 1)
                    {
                        colors[category.Uid] = ExpenseColor.Green;
                    }
                    else
                    {
                        colors[category.Uid] = ExpenseColor.LightGreen;
                    }
                }
                else if (timeRatio < amountRatio)
                {
                    colors[category.Uid] = ExpenseColor.Gray;
                }
                else
                {
                    colors[category.Uid] = ExpenseColor.Gray;
                }
            }

            return colors;
        }

        /// <summary>
        /// Maps the configured period length to the number of transactions a category needs before
        /// it can be shown as Orange; an unlisted duration throws, which makes ColorForExpense
        /// throw too.
        /// </summary>
        private static int GetMinTransactionCountForOrangeColor(DurationOfPeriodEnum durationOfPeriod)
        {
            var count = 0;
            switch (durationOfPeriod)
            {
                case DurationOfPeriodEnum.Week:
                    count = 2;
                    break;
                case DurationOfPeriodEnum.TwoWeeks:
                    count = 4;
                    break;
                case DurationOfPeriodEnum.FourWeeks:
                    count = 6;
                    break;
                case DurationOfPeriodEnum.Month:
                    count = 6;
                    break;
                case DurationOfPeriodEnum.Quarter:
                    count = 18;
                    break;
                case DurationOfPeriodEnum.Year:
                    count = 36;
                    break;
                default:
                    throw new ArgumentException();
            }

            return count;
        }

        /// <summary>
        /// Compares the current amount with the periodized limit; the category type is not checked,
        /// so any cached category can be tested.
        /// </summary>
        public bool CanCloseGoal(string uid)
        {
            if (string.IsNullOrEmpty(uid) || !_categoryCacheService.Contains(uid))
            {
                throw new ArgumentException("uid");
            }

            var category = _categoryCacheService.Get(uid);
            return category.Amount >= category.PeriodizedLimitAmount;
        }

        /// <summary>
        /// Validates the uid, then persists the closed state and raises CategoryChanged through
        /// SetGoalState.
        /// </summary>
        public void CloseGoal(string uid)
        {
            if (string.IsNullOrEmpty(uid) || !_categoryCacheService.Contains(uid))
            {
                throw new ArgumentException("uid");
            }

            SetGoalState(uid, true);
        }

        /// <summary>
        /// Same checks as CloseGoal, then records the goal as open; UpdateCategoriesForTransaction
        /// calls this when a transaction touches a closed goal.
        /// </summary>
        public void OpenGoal(string uid)
        {
            if (string.IsNullOrEmpty(uid) || !_categoryCacheService.Contains(uid))
            {
                throw new ArgumentException("uid");
            }

            SetGoalState(uid, false);
        }

        /// <summary>
        /// Applies one transaction to the in-memory amounts of its source, its destination and the
        /// destination's parent; nothing here writes amounts to the repository. Goals that were
        /// closed are reopened afterwards.
        /// </summary>
        public void UpdateCategoriesForTransaction(Category source, Category destination, decimal srcAmount, decimal dstAmount, DateTime date)
        {
            var transactionDate = date.Date;
            // "before" means earlier than the start of the current budget period. "after" means
            // from the start up to the present moment, so future-dated transactions never change
            // any amount.
            var thisPeriodInterval = _budgetingPeriodsService.CreateBudgetingDateInterval(_budgetingPeriodsService.GetCurrentPeriodNumber(false), false);
            var periodStart = thisPeriodInterval.StartDateInclude;
            var before = transactionDate < periodStart;
            var after = periodStart <= transactionDate && transactionDate <= DateTime.Now;

            // An Account or Goal source is changed for any date up to now, while Category and
            // Income sources change only when the date falls between the period start and now. A
            // source of type Income has srcAmount added; every other type has it subtracted.
            if (after || ((source.CategoryType == CategoryTypesEnum.Account || source.CategoryType == CategoryTypesEnum.Goal) && (before || after)))
            {
                if (source.CategoryType == CategoryTypesEnum.Income)
                {
                    source.Amount += srcAmount;
                }
                else
                {
                    source.Amount -= srcAmount;
                }
            }

            // A subcategory's parent receives the same destination amount, so a parent's Amount
            // includes its subcategories' spending.
            Category destinationParent = null;
            if (!string.IsNullOrEmpty(destination.ParentUid))
            {
                destinationParent = _categoryCacheService.Get(destination.ParentUid);
            }

            // Same date rule as for the source; for example, an expense category receiving a
            // transaction dated before the current period keeps its amount, while an account
            // destination with the same date is credited.
            if (after || ((destination.CategoryType == CategoryTypesEnum.Account || destination.CategoryType == CategoryTypesEnum.Goal) && (before || after)))
            {
                destination.Amount += dstAmount;
                if (destinationParent != null)
                {
                    destinationParent.Amount += dstAmount;
                }
            }

            // Any transaction involving a closed goal reopens it, which persists the open state
            // and raises CategoryChanged, then removes that goal's closing transactions.
            if (source.CategoryType == CategoryTypesEnum.Goal && source.GoalClosed)
            {
                OpenGoal(source.Uid);
                _logic.TransactionService.DeleteForClosedGoal(source.Uid);
            }

            if (destination.CategoryType == CategoryTypesEnum.Goal && destination.GoalClosed)
            {
                OpenGoal(destination.Uid);
                _logic.TransactionService.DeleteForClosedGoal(destination.Uid);
            }
        }

        /// <summary>
        /// Resets the repository first, then zeroes the cached amounts of expense categories and
        /// incomes only, so accounts and goals keep their balances. No CategoryChanged event is
        /// raised.
        /// </summary>
        public void ResetIncomesAndExpenses()
        {
            _categoryRepository.ResetIncomesAndExpenses();

            var cached = _categoryCacheService.GetAll();
            for (var i = 0; i < cached.Count; i++)
            {
                if (cached[i].CategoryType == CategoryTypesEnum.Category || cached[i].CategoryType == CategoryTypesEnum.Income)
                {
                    cached[i].Amount = 0;
                }
            }
        }

        /// <summary>
        /// Sums DefaultAmount over transactions from the start of the current period up to the end
        /// of today whose destination is an expense category; subcategories count too, since they
        /// have the Category type.
        /// </summary>
        public decimal GetCurrentSpendings(DateTime date)
        {
            var periodStart = _budgetingPeriodsService.CreateBudgetingDateInterval(_budgetingPeriodsService.GetCurrentPeriodNumber(false), false).StartDateInclude;
            var transactions = _transactionRepository.GetForPeriod(periodStart, DateTime.Today.AddDays(1));

            var amount = 0M;
            foreach (var transaction in transactions)
            {
                if (GetByUid(transaction.DestinationUid).CategoryType == CategoryTypesEnum.Category)
                {
                    amount += transaction.DefaultAmount;
                }
            }

            return amount;
        }

        /// <summary>
        /// Totals, in the default currency, the periodized limits of top-level, non-deleted expense
        /// categories created on or before the given day.
        /// </summary>
        public decimal GetMaxExpenses(DateTime date)
        {
            var categories = _categoryCacheService.GetAll()
                                                  .Where(c => c.CategoryType == CategoryTypesEnum.Category 
                                                        && string.IsNullOrEmpty(c.ParentUid)
                                                        && c.CreatedDate <= date.Date
                                                        && !c.Deleted);

            var amount = 0M;
            foreach (var category in categories)
            {
                amount += _currencyService.ConvertToDefault(category.PeriodizedLimitAmount, category.CurrencyId);
            }

            return amount;
        }

        /// <summary>
        /// Totals, in the default currency, the periodized limits of non-deleted incomes created on
        /// or before the given day, with no parent filter.
        /// </summary>
        public decimal GetMaxBudget(DateTime date)
        {
            var categories = _categoryCacheService.GetAll()
                                                  .Where(c => c.CategoryType == CategoryTypesEnum.Income 
                                                        && c.CreatedDate <= date.Date
                                                        && !c.Deleted);

            var amount = 0M;
            foreach (var category in categories)
            {
                amount += _currencyService.ConvertToDefault(category.PeriodizedLimitAmount, category.CurrencyId);
            }

            return amount;
        }

        /// <summary>
        /// The date filters only by creation day; the amounts summed are the current cached
        /// balances converted to the default currency, not balances as of that date.
        /// </summary>
        public decimal GetBalance(DateTime date)
        {
            var categories = _categoryCacheService.GetAll()
                                                  .Where(c => c.CategoryType == CategoryTypesEnum.Account
                                                      && c.CreatedDate <= date.Date
                                                      && !c.Deleted);

            var amount = 0M;
            foreach (var category in categories)
            {
                amount += _currencyService.ConvertToDefault(category.Amount, category.CurrencyId);
            }

            return amount;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds an unsaved category with a fresh uid and matching creation and change timestamps.
        /// Order is the current cache count, deleted entries included, so a new category sorts
        /// after the existing ones.
        /// </summary>
        private Category GetCategory(string name, CategoryTypesEnum categoryType, string icon, string currencyId, decimal amount, decimal limitAmount, string parentUid)
        {
            var timestamp = DbHelper.CurrentTimestamp;

            var category = new Category
                {
                    Uid = DbHelper.GenerateUid(),
                    Name = name,
                    CategoryType = categoryType,
                    Icon = icon,
                    CurrencyId = currencyId,
                    Amount = amount,
                    CreatedDate = DateTime.Now.Date,
                    ParentUid = parentUid,
                    Deleted = false,
                    DeletedWithTransactions = false,
                    GoalClosedDate = DateTime.Now.Date,
                    Order = _categoryCacheService.GetCount(),
                    CreatedTimestamp = timestamp,
                    Timestamp = timestamp
                };

            // The given limit is turned into the periodized limit according to the configured
            // period duration.
            CategoryHelper.SetPeriodizedLimitAmount(
                category, limitAmount, _settingsService.DurationOfPeriod);
            return category;
        }

        /// <summary>
        /// Changes the cached object first and then the repository, with the same day and
        /// timestamp; GoalClosedDate is reset to today on both opening and closing.
        /// </summary>
        private void SetGoalState(string uid, bool closed)
        {
            var today = DateTime.Now.Date;
            var category = _categoryCacheService.Get(uid);
            var currentTimestamp = DbHelper.CurrentTimestamp;

            category.GoalClosedDate = today;
            category.GoalClosed = closed;
            category.Timestamp = currentTimestamp;

            _categoryRepository.SetGoalState(uid, closed, today, currentTimestamp);

            SomethingChanged();
        }

        /// <summary>
        /// Descriptions use the source and destination names stored in the history row, and only
        /// the parent's name comes from the cache. The early returns skip the sign and amount lines
        /// at the end, which GetHistory uses to drop the row.
        /// </summary>
        private TransactionHistory GetTransactionHistory(DbHelper.InternalTransactionHistory internalHistory, Category category)
        {
            var item = new TransactionHistory(internalHistory, category);

            if (!_categoryCacheService.Contains(internalHistory.DestinationUid))
            {
                return item;
            }

            var destination = _categoryCacheService.Get(internalHistory.DestinationUid);

            // Same wording rules as the public GetHistory: "from" when this category is the
            // destination, "to" when it is the source.
            if (string.IsNullOrEmpty(destination.ParentUid))
            {
                item.Description = !item.IsInSourceCategory
                    ? string.Format(Text.Current.TransactionHistoryFrom, internalHistory.Source)
                    : string.Format(Text.Current.TransactionHistoryTo, internalHistory.Destination);
            }
            else
            {
                if (!_categoryCacheService.Contains(destination.ParentUid))
                {
                    return item;
                }

                if (item.IsInSourceCategory)
                {
                    var parentDestination = string.Format(Text.Current.SubcategoryRepresentation,
                        _categoryCacheService.Get(destination.ParentUid).Name, 
                        internalHistory.Destination);
                    item.Description = string.Format(Text.Current.TransactionHistoryTo, parentDestination);
                }
                else
                {
                    item.Description = string.Format(Text.Current.TransactionHistoryFrom, internalHistory.Source) + Text.Current.SubcategoryFromToSeparator
                        + string.Format(Text.Current.TransactionHistoryTo, string.Format(Text.Current.SubcategoryRepresentation,
                            _categoryCacheService.Get(destination.ParentUid).Name, internalHistory.Destination));
                }
            }

            // Computed last, so only items that passed every cache lookup get a sign and a
            // formatted amount.
            item.IsPositive = TransactionIsPositive(category.CategoryType, item.IsInSourceCategory);
            item.Amount = _currencyService.FormatAmountForTransactionHistoryItem(item.IsPositive ? item.TransactionAmount : -item.TransactionAmount, category.CurrencyId);
            return item;
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        private void SomethingChanged()
        {
            if (CategoryChanged != null)
            {
                CategoryChanged();
            }
        }

        /// <summary>
        /// Spending in an expense category shows as negative and income as positive whichever side
        /// it is on; for accounts and the remaining types (goals included), money arriving is
        /// positive and money leaving is negative.
        /// </summary>
        private bool TransactionIsPositive(CategoryTypesEnum categoryType, bool categoryIsSource)
        {
            switch (categoryType)
            {
                case CategoryTypesEnum.Category:
                    return false;
                case CategoryTypesEnum.Account:
                    return !categoryIsSource;
                case CategoryTypesEnum.Income:
                    return true;
                default:
                    return !categoryIsSource;
            }
        }

        #endregion

        /// <summary>
        /// Sums destination amounts of transactions into the given category from the start of the
        /// budget period containing date up to the end of that day; the category type is not
        /// checked.
        /// </summary>
        public decimal GetCurrentAccountIncomes(string categoryUId, DateTime date)
        {
            var period = _budgetingPeriodsService.CreateBudgetingDateInterval(date, false);
            var start = period.StartDateInclude;

            var transactions = _transactionRepository.GetForPeriod(start, date.AddDays(1));

            return transactions
                .Where(transaction => transaction.DestinationUid == categoryUId)
                .Sum(transaction => transaction.DestinationAmount);
        }

        /// <summary>
        /// Same window as GetCurrentAccountIncomes, but sums source amounts of transactions leaving
        /// the category.
        /// </summary>
        public decimal GetCurrentAccountSpendings(string categoryUId, DateTime date)
        {
            var period = _budgetingPeriodsService.CreateBudgetingDateInterval(date, false);
            var start = period.StartDateInclude;

            var transactions = _transactionRepository.GetForPeriod(start, date.AddDays(1));

            return transactions
                .Where(transaction => transaction.SourceUid == categoryUId)
                .Sum(transaction => transaction.SourceAmount);
        }

        /// <summary>
        /// Reverses the effect of a deleted category's non-virtual transactions, including those of
        /// its non-deleted subcategories, by passing negated amounts to
        /// UpdateCategoriesForTransaction. Categories whose amounts changed, plus relevant parents,
        /// are added to categoriesToUpdate for the caller.
        /// </summary>
        public void UpdateAmountsForRelatedCategories(Category deletedCategory, List<Category> categoriesToUpdate)
        {
            var transactions = _logic.TransactionService
                .GetForCategory(deletedCategory.Uid)
                .Where(t => t.Virtual == false);

            var subCategories = GetAll(false).Where(subCategory => subCategory.ParentUid == deletedCategory.Uid);

            foreach (var subCategory in subCategories)
            {
                var subCategoryTransactions = _logic.TransactionService.GetForCategory(subCategory.Uid)
                    .Where(t => t.Virtual == false);
                // Union removes transactions that appear in both lists, so a transfer between the
                // category and its own subcategory is reversed once.
                transactions = transactions.Union(subCategoryTransactions);
            }

            var affectedDestinationCategoriesWithParent = new List<Category>();
            var affectedSourceCategoriesWithParent = new List<Category>();

            foreach (var transaction in transactions)
            {
                // When the deleted category sent the money, it is passed as source and the
                // looked-up destination is adjusted; every other transaction is reversed with
                // deletedCategory as the destination.
                if (transaction.SourceUid == deletedCategory.Uid)
                {
                    var destinationCategory = GetByUid(transaction.DestinationUid);
                    // The amount is kept beforehand so that destinations left unchanged by the
                    // date rules in UpdateCategoriesForTransaction are not reported.
                    var destinationCategoryAmountForComparison = destinationCategory.Amount;

                    UpdateCategoriesForTransaction(deletedCategory, destinationCategory, -transaction.SourceAmount, -transaction.DestinationAmount, transaction.Date);

                    // GoalClosed is cleared directly on the object here, so this open state
                    // reaches the repository only through whatever the caller does with
                    // categoriesToUpdate.
                    if (destinationCategory.CategoryType == CategoryTypesEnum.Goal && destinationCategory.GoalClosed && destinationCategory.Amount == destinationCategory.PeriodizedLimitAmount)
                    {
                        destinationCategory.GoalClosed = false;
                        _logic.TransactionService.DeleteForClosedGoal(destinationCategory.Uid);
                    }

                    if (!string.IsNullOrEmpty(destinationCategory.ParentUid))
                    {
                        // The parent of a subcategory destination is added whenever a transaction
                        // touches it, even if unchanged, and may be added more than once;
                        // duplicates are removed at the end.
                        affectedDestinationCategoriesWithParent.Add(GetByUid(destinationCategory.ParentUid));
                    }

                    if (!affectedDestinationCategoriesWithParent.Contains(destinationCategory)
                        && destinationCategoryAmountForComparison != destinationCategory.Amount)
                    {
                        affectedDestinationCategoriesWithParent.Add(destinationCategory);
                    }
                }
                else
                {
                    var sourceCategory = GetByUid(transaction.SourceUid);
                    var sourceCategoryAmountForComparison = sourceCategory.Amount;

                    // The deleted category's parent, if any, is recorded as affected, since
                    // UpdateCategoriesForTransaction also adjusts a destination's parent.
                    UpdateCategoriesForTransaction(sourceCategory, deletedCategory, -transaction.SourceAmount, -transaction.DestinationAmount, transaction.Date);

                    if (!string.IsNullOrEmpty(deletedCategory.ParentUid))
                    {
                        affectedDestinationCategoriesWithParent.Add(GetByUid(deletedCategory.ParentUid));
                    }

                    // The source is reported only when its amount actually moved, and only once.
                    if (!affectedSourceCategoriesWithParent.Contains(sourceCategory)
                        && sourceCategoryAmountForComparison != sourceCategory.Amount)
                    {
                        affectedSourceCategoriesWithParent.Add(sourceCategory);
                    }
                }
            }

            // Sources and destinations are merged without duplicates, and without parents that are
            // not found, before being handed back.
            categoriesToUpdate.AddRange(affectedSourceCategoriesWithParent.Union(affectedDestinationCategoriesWithParent).Distinct().Where(c => c != null));
        }
    }
}
