/*
 * Builds statistics for charts and reports from transaction data: pie breakdowns of parent
 * categories and their subcategories for one period, a summary of a single day, series of values
 * per period for a category, and net-income forecasts. Series flow through GetAllPeriodsInfo,
 * which walks consecutive periods from the earliest to the latest transaction and labels each one
 * as a partial first period, a full period, the current period or a future period. LoadStatistics
 * then calls a per-period loader for each period and sorts the results into those buckets.
 * Averages use only the full bucket. Pie rows arrive from the statistics manager and
 * PrepareFullStatistics groups them under their parent category with totals and percentages. Other
 * methods find neighbouring periods or days that hold data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic.ColumnStats;

namespace Calvalin.CoinKeeper.Logic
{
    public partial class StatisticsService : IStatisticsService
    {
        /// <summary>
        /// The seven services are assigned once in the constructor and never reassigned, and the
        /// class keeps no other instance state.
        /// </summary>
        private readonly IStatisticsManager _statisticsManager;
        private readonly ICategoryCacheService _categoryCache;
        private readonly IBudgetingPeriodsService _budgetingPeriodsService;
        private readonly ITransactionRepository _transactionRepository;
        private readonly ICategoryController _categoryController;
        private readonly ITransactionService _transactionService;
        private readonly ICategoryService _categoryService;

        public StatisticsService(IStatisticsManager statisticsManager, ICategoryCacheService categoryCache,
            IBudgetingPeriodsService budgetingPeriodsService, ITransactionRepository transactionRepository,
            ITransactionService transactionService,
            ICategoryService categoryService,
            ICategoryController categoryController)
        {
            _statisticsManager = statisticsManager;
            _categoryCache = categoryCache;
            _budgetingPeriodsService = budgetingPeriodsService;
            _transactionRepository = transactionRepository;
            _transactionService = transactionService;
            _categoryService = categoryService;
            _categoryController = categoryController;
        }

        /// <summary>
        /// Loads raw per-subcategory totals for the interval, optionally limited to the given
        /// account uids, and turns them into parent groups with totals and percentages via
        /// PrepareFullStatistics.
        /// </summary>
        public IList<SubcategoryPeriodStatistics> GetPieStatistics(DateInterval dateInterval, IEnumerable<string> accountsUids = null)
        {
            IList<DbHelper.InternalSubcategoryPeriodStatistics> internalStats = _statisticsManager.GetSubcategoriesPeriodStatistics(dateInterval, accountsUids);
            return PrepareFullStatistics(internalStats);
        }

        /// <summary>
        /// Returns only accounts that have at least one transaction. GetByUids is called only when
        /// the uid list is non-empty; otherwise the method returns an empty list instead of null.
        /// </summary>
        public IEnumerable<Category> GetEnabledAccountsForPieStatisticFilter()
        {
            IEnumerable<Category> accounts = null;

            IEnumerable<string> accountUids = _statisticsManager.GetAccountsUidsWithTransactions();
            if (accountUids.Count() > 0)
            {
                accounts = _categoryService.GetByUids(accountUids);
            }
            else
            {
                accounts = new List<Category>();
            }


            return accounts;
        }
        
        /// <summary>
        /// Converts a budgeting period number into its date interval, with the same true flag the
        /// neighbour-period methods below use, and delegates to the interval overload.
        /// </summary>
        public IList<SubcategoryPeriodStatistics> GetPieStatistics(int periodNumber, IEnumerable<string> accountsUids = null)
        {
            DateInterval dateInterval = _budgetingPeriodsService.CreateBudgetingDateInterval(periodNumber, true);
            return GetPieStatistics(dateInterval, accountsUids);
        }

        /// <summary>
        /// Prefers the given period if it has pie transactions, then the earlier period found by
        /// GetPrevPieStatisticsPeriod, then the later one. It returns null only when neither search
        /// finds a date. Example: period 5 is empty and the last earlier transaction falls in
        /// period 3, so 3 is returned even if period 6 has data.
        /// </summary>
        public int? GetNearestPieStatisticsPeriod(int currentPeriod, IEnumerable<string> accountsUids = null)
        {
            DateInterval dateInterval = _budgetingPeriodsService.CreateBudgetingDateInterval(currentPeriod, true);


            if (_statisticsManager.AnyPieTransactionsExistInside(dateInterval, accountsUids))
            {
                return currentPeriod;
            }

            int? prevPeriod = GetPrevPieStatisticsPeriod(currentPeriod, accountsUids);

            if (prevPeriod != null)
            {
                return prevPeriod;
            }

            return GetNextPieStatisticsPeriod(currentPeriod, accountsUids);
        }

        /// <summary>
        /// Finds the last pie transaction dated before the start of the current period and maps
        /// that date back to its period number, so empty periods in between are skipped. Returns
        /// null when nothing earlier exists.
        /// </summary>
        public int? GetPrevPieStatisticsPeriod(int currentPeriod, IEnumerable<string> accountsUids = null)
        {
            DateTime dateBefore = _budgetingPeriodsService.CreateBudgetingDateInterval(currentPeriod, true).StartDateInclude;
            DateTime? prevPeriodLastTransactionDate = _statisticsManager.GetLastPieStatisticsTransactionDateEarlierThan(dateBefore, accountsUids);
            return prevPeriodLastTransactionDate == null ? (int?)null : _budgetingPeriodsService.GetPeriodNumber(prevPeriodLastTransactionDate.Value, true);
        }

        /// <summary>
        /// Mirror of the previous method: takes the first pie transaction after the current
        /// period's inclusive end date and maps it to its period number, or returns null.
        /// </summary>
        public int? GetNextPieStatisticsPeriod(int currentPeriod, IEnumerable<string> accountsUids = null)
        {
            DateTime dateAfter = _budgetingPeriodsService.CreateBudgetingDateInterval(currentPeriod, true).EndDateInclude;
            DateTime? nextPeriodFirstTransactionDate = _statisticsManager.GetFirstPieStatisticsTransactionDateLaterThan(dateAfter, accountsUids);
            return nextPeriodFirstTransactionDate == null ? (int?)null : _budgetingPeriodsService.GetPeriodNumber(nextPeriodFirstTransactionDate.Value, true);
        }

        /// <summary>
        /// Asking for the first chart transaction later than DateTime.MinValue serves as an
        /// existence check.
        /// </summary>
        public bool HasAnyTransactionsForChartStats()
        {
            return _statisticsManager.GetFirstChartStatisticsTransactionDateLaterThan(DateTime.MinValue) != null;
        }

        private delegate OneValueStatistics GetOneValueStatistics(DateInterval dateInterval);

        /// <summary>
        /// Per-period loader handed to LoadStatistics. It receives each period's interval and
        /// returns one statistics item, which LoadStatistics then stamps with the period start.
        /// </summary>
        private delegate TStatistics GetStatisticsForPeriodDelegate<TStatistics>(DateInterval dateInterval)
            where TStatistics : IDateStatistics;

        private delegate TwoValueStatistics GetTwoValueStatistics(DateInterval dateInterval);

        /// <summary>
        /// Selects the number that GetAverage averages from each statistics item.
        /// </summary>
        private delegate decimal GetValueDelegate<TStatistics>(TStatistics statItem);

        /// <summary>
        /// The goal series uses budgeting periods (useMonthPeriod false) and skips empty periods.
        /// Values carries each period's saving plus a running total. The average covers only full
        /// past periods, so it is null when there are none.
        /// </summary>
        public GoalStatistics GetGoalStatistics(string goalUid)
        {
            var statistics =
                LoadStatistics<OneValueStatistics>(delegate(DateInterval dateInterval)
                    {
                        return _statisticsManager.GetGoalStatistics(goalUid, dateInterval);
                    }, false, false);

            GoalStatistics result = new GoalStatistics();
            // GetAll yields the buckets in the order first partial, full, current, future, and the
            // running total accumulates in that order.
            result.Values = CreateGoalsStatisticsFrom(statistics.GetAll());
            result.AverageMonthlySavings = GetAverage(statistics, delegate(OneValueStatistics item)
            {
                return item.Value;
            });

            return result;
        }

        /// <summary>
        /// The mode picks which of three manager queries is captured for every period: only
        /// subcategory transactions, parent plus subcategories, or only the parent's own. An
        /// unknown mode throws ArgumentException before any period is loaded.
        /// </summary>
        public ExpenseStatistics GetChartExpenseStatistics(string expenseUid, SubcategoryMode mode)
        {
            StatisticsService.GetStatisticsForPeriodDelegate<OneValueStatistics> loadForPeriod;
            switch (mode)
            {
                case SubcategoryMode.OnlySubcategories:
                    loadForPeriod = delegate(DateInterval dateInterval)
                                {
                                    return _statisticsManager.GetExpenseStatisticsOnlySubcategories(expenseUid, dateInterval);
                                };
                    break;
                case SubcategoryMode.ParentAndSubcategories:
                     loadForPeriod = delegate(DateInterval dateInterval)
                                {
                                    return _statisticsManager.GetExpenseStatisticsWithSubcategories(expenseUid, dateInterval);
                                };
                     break;
                case SubcategoryMode.OnlyParent:
                    loadForPeriod = delegate(DateInterval dateInterval)
                                {
                                    return _statisticsManager.GetExpenseStatisticsWithoutSubcategories(expenseUid, dateInterval);
                                };
                    break;
                default:
                    throw new ArgumentException("Mode is invalid");
            }

            // Both flags are false, so budgeting periods are used rather than default month
            // periods, and periods whose item reports IsEmpty are dropped from the series.
            var statistics = LoadStatistics(loadForPeriod, false, false);

            ExpenseStatistics result = new ExpenseStatistics();
            result.Values = statistics.GetAll().ToList();
            result.Average = GetAverage(statistics, delegate(OneValueStatistics item)
            {
                return item.Value;
            });

            return result;
        }

        /// <summary>
        /// Same pattern as the expense series for a single income category: non-empty budgeting
        /// periods in bucket order, with the average taken over full past periods only.
        /// </summary>
        public IncomeStatistics GetIncomeStatistics(string incomeUid)
        {
            var statistics = LoadStatistics<OneValueStatistics>(delegate(DateInterval dateInterval)
                  {
                      return _statisticsManager.GetIncomeStatistics(incomeUid, dateInterval);
                  }, false, false);

            IncomeStatistics stats = new IncomeStatistics();
            stats.Values = statistics.GetAll().ToList();
            stats.Average = GetAverage(statistics, delegate(OneValueStatistics item)
            {
                return item.Value;
            });

            return stats;
        }

        /// <summary>
        /// Builds one day's summary from per-category amounts. Positive amounts add to income; zero
        /// and negative amounts add to expense. TotalAmount is their sum, so it is the day's net.
        /// Entries are grouped under top-level categories.
        /// </summary>
        public DayStatistics GetDayStatistics(DateTime date)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            IList<DbHelper.AmountStatistics> statistics = _statisticsManager.GetDayStatistics(date);
            DayStatistics dayStat = new DayStatistics();

            foreach (DbHelper.AmountStatistics amountStat in statistics)
            {
                if (amountStat.Amount > 0)
                {
                    dayStat.IncomeAmount += amountStat.Amount;
                }
                else
                {
                    dayStat.ExpenseAmount += amountStat.Amount;
                }

                // Categories with a ParentUid are subcategories, and their amount is attached
                // under the parent's entry.
                Category category = _categoryCache.Get(amountStat.CategoryUid);
                Category parentCategory = !string.IsNullOrEmpty(category.ParentUid) ? _categoryCache.Get(category.ParentUid) : null;

                // For a subcategory row, the parent entry is found or created with 0 added,
                // because AddSubcategoryDayStatisticsEntry adds the amount to the parent
                // afterwards. A top-level row adds its amount directly. Example: Food -20 and
                // Food/Coffee -5 give one Food entry of -25 holding a Coffee sub-entry of -5.
                DayStatisticsEntry parentEntry = AddParentDayStatisticsEntryIfNeeded(dayStat, parentCategory ?? category, parentCategory != null ? 0 : amountStat.Amount);
                if (parentCategory != null)
                {
                    AddSubcategoryDayStatisticsEntry(parentEntry, category, amountStat.Amount);
                }
            }

            dayStat.TotalAmount = dayStat.IncomeAmount + dayStat.ExpenseAmount;

            return dayStat;
        }

        /// <summary>
        /// Passes the interval and optional account filter straight to the repository.
        /// </summary>
        public bool IsSubcategoriesContainsTransactions(DateInterval dateInterval, IEnumerable<string> accountsUids = null)
        {
            return _transactionRepository.IsSubcategoriesContainsTransactions(dateInterval, accountsUids);
        }

        /// <summary>
        /// Fixed choice of forecast horizons in ascending order, independent of the data.
        /// </summary>
        public List<ForecastLength> GetAvailableForecastLengths()
        {
            List<ForecastLength> availableForecastLengths = new List<ForecastLength>();

            availableForecastLengths.Add(ForecastLength.Month1);
            availableForecastLengths.Add(ForecastLength.Month3);
            availableForecastLengths.Add(ForecastLength.Month6);
            availableForecastLengths.Add(ForecastLength.Month12);
            availableForecastLengths.Add(ForecastLength.Month18);
            availableForecastLengths.Add(ForecastLength.Month24);
            availableForecastLengths.Add(ForecastLength.Month36);

            return availableForecastLengths;
        }

        /// <summary>
        /// Offers a basis only when at least that many full past periods exist. Default month
        /// periods are used here (true), while the series loaders in this class pass false.
        /// Example: 7 full periods give Month1, Month3 and Month6; none gives an empty list.
        /// </summary>
        public List<ForecastLength> GetAvailableForecastBasis()
        {
            List<ColumnStatPeriodInfo> periodsInfo = GetAllPeriodsInfo(true).ToList();
            // Only PastFull periods count; the partial first period and the current period are
            // excluded.
            int fullPastPeriodsCount = periodsInfo.Where(pi => pi.NetStatType == ColumnStatPeriodType.PastFull).Count();
            if (fullPastPeriodsCount == 0)
            {
                return new List<ForecastLength>();
            }

            List<ForecastLength> availableForecastBasis = new List<ForecastLength>();

            availableForecastBasis.Add(ForecastLength.Month1);

            if (fullPastPeriodsCount >= 3)
            {
                availableForecastBasis.Add(ForecastLength.Month3);
            }
            if (fullPastPeriodsCount >= 6)
            {
                availableForecastBasis.Add(ForecastLength.Month6);
            }
            if (fullPastPeriodsCount >= 12)
            {
                availableForecastBasis.Add(ForecastLength.Month12);
            }
            if (fullPastPeriodsCount >= 18)
            {
                availableForecastBasis.Add(ForecastLength.Month18);
            }
            if (fullPastPeriodsCount >= 24)
            {
                availableForecastBasis.Add(ForecastLength.Month24);
            }
            if (fullPastPeriodsCount >= 36)
            {
                availableForecastBasis.Add(ForecastLength.Month36);
            }

            return availableForecastBasis;
        }

        public NetIncomeStatistics GetNetIncomeStatistics()
        {
            return GetNetIncomeStatistics(ForecastLength.None, ForecastLength.None);
        }

        public NetWorthStatistics GetNetWorthStatistics()
        {
            return GetNetWorthStatistics(ForecastLength.None, ForecastLength.None);
        }

        /// <summary>
        /// Net worth is the running sum of net income per period, with the forecast arguments
        /// passed through unchanged.
        /// </summary>
        public NetWorthStatistics GetNetWorthStatistics(ForecastLength forecastBasis, ForecastLength forecastLength)
        {
            //get net income statistics
            NetIncomeStatistics statistics = GetNetIncomeStatistics(forecastBasis, forecastLength);

            // recalculate net income to net worth statistics
            NetWorthStatistics stats = new NetWorthStatistics();

            // The list is shared, not copied, so the loop below rewrites the Value of the items
            // returned by GetNetIncomeStatistics in place.
            stats.Values = statistics.Values;

            // Starts at 1 so each item adds its predecessor's already accumulated value. Example:
            // 100, -50, 30 become 100, 50, 80.
            for (int i = 1; i < stats.Values.Count; i++)
            {
                stats.Values[i].Value += stats.Values[i - 1].Value;
            }

            return stats;
        }

        public DateTime GetFirstDayStatistics()
        {
            return _statisticsManager.GetFirstDayStatistics();
        }

        public DateTime GetLastDayStatistics()
        {
            return _statisticsManager.GetLastDayStatistics();
        }

        public DateTime GetNextDayStatistics(DateTime date)
        {
            // The date must pass DateTimeHelper.ThrowIfNotDate before the manager is asked for the
            // next day with statistics.
            DateTimeHelper.ThrowIfNotDate(date);
            return _statisticsManager.GetNextDayStatistics(date);
        }

        public DateTime GetPreDayStatistics(DateTime date)
        {
            DateTimeHelper.ThrowIfNotDate(date);
            return _statisticsManager.GetPrevDayStatistics(date);
        }

        /// <summary>
        /// Keeps income categories that have at least one transaction of their own, making one
        /// GetForCategory call per income.
        /// </summary>
        public IList<Category> HistoryFilterIncomes()
        {
            return _categoryService.GetAll(false)
                .Where(cat => cat.CategoryType == CategoryTypesEnum.Income)
                .Where(income => _transactionService.GetForCategory(income.Uid).Count != 0).ToList();
        }

        /// <summary>
        /// An expense is left out only when it has no transactions and either has no subcategories
        /// or none of its subcategories has transactions. All other expenses are returned.
        /// </summary>
        public IList<Category> HistoryFilterExpenses()
        {
            IList<Category> allExpenses = _categoryController.GetExpenses();
            List<Category> expensesWithoutTransactions = new List<Category>();
            for (int i = 0; i < allExpenses.Count; i++)
            {
                if (_transactionService.GetForCategory(allExpenses[i].Uid).Count() == 0)
                {
                    IList<Category> subcategoriesFor = _categoryController.GetSubcategoriesFor(allExpenses[i].Uid);
                    if (subcategoriesFor.Count() == 0)
                    {
                        expensesWithoutTransactions.Add(allExpenses[i]);
                    }
                    else
                    {
                        int subcategoriesWithoutTransactionsCount = 0;
                        foreach (Category category in subcategoriesFor)
                        {
                            if (_transactionService.GetForCategory(category.Uid).Count() == 0)
                            {
                                subcategoriesWithoutTransactionsCount++;
                            }
                        }
                        // Equality with the total means every subcategory is empty.
                        if (subcategoriesWithoutTransactionsCount == subcategoriesFor.Count())
                        {
                            expensesWithoutTransactions.Add(allExpenses[i]);
                        }
                    }
                }
            }
            // Except removes the collected empty expenses and keeps the rest in their original
            // order.
            return allExpenses.Except(expensesWithoutTransactions).ToList();
        }

        /// <summary>
        /// Only closed goals are offered, whether or not they have transactions.
        /// </summary>
        public IList<Category> HistoryFilterGoals()
        {
            return _categoryService.GetAll(false)
                .Where(cat => cat.CategoryType == CategoryTypesEnum.Goal)
                .Where(goal => goal.GoalClosed == true).ToList();
        }

        /// <summary>
        /// Lazily yields one entry per consecutive period, from the one holding the earliest
        /// transaction through the one whose end reaches the latest transaction. At least one
        /// period is yielded whenever a transaction exists. useMonthPeriod selects default month
        /// periods instead of budgeting periods, both for the start number and for each interval.
        /// </summary>
        private IEnumerable<ColumnStatPeriodInfo> GetAllPeriodsInfo(bool useMonthPeriod)
        {
            DateTime earliestTransaction = _transactionRepository.GetEarliestTransactionDate(null);
            // A DateTime.MinValue result from the repository is treated as no transactions and
            // yields an empty sequence.
            if (earliestTransaction == DateTime.MinValue)
            {
                // if there is not any transaction - zero statistics
                yield break;
            }

            int periodNumber = !useMonthPeriod ? _budgetingPeriodsService.GetPeriodNumber(earliestTransaction, true) : _budgetingPeriodsService.GetDefaultMonthPeriodNumber(earliestTransaction);

            DateTime latestTransaction = _transactionRepository.GetLatestTransactionDate(null);
            while (true)
            {
                ColumnStatPeriodInfo bpi = new ColumnStatPeriodInfo();

                if (useMonthPeriod)
                {
                    bpi.DateInterval = _budgetingPeriodsService.CreateDefaultMonthBudgetingDateInterval(periodNumber);
                    bpi.NetStatType = GetColumnStatPeriodType(bpi.DateInterval, earliestTransaction);

                    yield return bpi;
                }
                else
                {
                    bpi.DateInterval = _budgetingPeriodsService.CreateBudgetingDateInterval(periodNumber, true);
                    bpi.NetStatType = GetColumnStatPeriodType(bpi.DateInterval, earliestTransaction);

                    yield return bpi;
                }

                // Checked after the yield so the period containing the latest transaction is
                // itself included. The loop ends once a period's inclusive end is on or after that
                // date.
                if (latestTransaction <= bpi.DateInterval.EndDateInclude) break;

                // iterate to the next period
                periodNumber++;
            }
        }

        /// <summary>
        /// Pairs a period's interval with its classification; produced only by GetAllPeriodsInfo.
        /// </summary>
        private class ColumnStatPeriodInfo
        {
            public DateInterval DateInterval { get; set; }

            public ColumnStatPeriodType NetStatType { get; set; }
        }

        /// <summary>
        /// Each period gets one of these labels from GetColumnStatPeriodType, and LoadStatistics
        /// sorts items into buckets by it.
        /// </summary>
        private enum ColumnStatPeriodType
        {
            PastFull = 1,
            PastLastNonFull = 2, // period where today is located
            PastFirstNonFull = 4, // period where the first transaction is located
            Future = 1 << 27
        }

        /// <summary>
        /// Classifies a period against today and the earliest transaction date, checking in this
        /// order: starts after today; contains today; lies wholly before today and starts at or
        /// after the earliest transaction; starts before the earliest transaction but contains it.
        /// Anything else, such as a period ending before the earliest transaction, throws.
        /// </summary>
        private ColumnStatPeriodType GetColumnStatPeriodType(DateInterval dateInterval, DateTime earliestTransactionDate)
        {
            // DateTime.Now.Date makes the result depend on the local clock at call time.
            var today = DateTime.Now.Date;
            if (today < dateInterval.StartDateInclude) return ColumnStatPeriodType.Future;
            if (dateInterval.StartDateInclude <= today && today <= dateInterval.EndDateInclude)
            {
                // The current period counts as past only if it has transactions from its start
                // through today, since the end argument is the day after today. Without any
                // transactions it is treated as Future.
                return _transactionRepository.GetForPeriod(dateInterval.StartDateInclude, today.AddDays(1)).Any() ? ColumnStatPeriodType.PastLastNonFull : ColumnStatPeriodType.Future;
            }
            // A period starting exactly at the earliest transaction date counts as full. One
            // starting before it falls through to the next check.
            if (earliestTransactionDate <= dateInterval.StartDateInclude && dateInterval.EndDateInclude < today)
            {
                return ColumnStatPeriodType.PastFull;
            }
            if (dateInterval.StartDateInclude < earliestTransactionDate && earliestTransactionDate <= dateInterval.EndDateInclude)
            {
                return ColumnStatPeriodType.PastFirstNonFull;
            }
            throw new Exception(
                string.Format("GetNetStatPeriodType - something wrong: dateInterval {0} earliestTransactionDate {1} today {2}",
                dateInterval, earliestTransactionDate, today));
        }

        /// <summary>
        /// Holds one series split into four buckets by period type. GetAll joins them in the order
        /// first partial, full, current, future.
        /// </summary>
        private class ColumnStatistics<TStatistics>
            where TStatistics : IDateStatistics
        {
            public IList<TStatistics> FirstPeriodNonFullStats = new List<TStatistics>();
            public IList<TStatistics> FullStats = new List<TStatistics>();
            public IList<TStatistics> LastPeriodNonFullStats = new List<TStatistics>();
            public IList<TStatistics> FutureStats = new List<TStatistics>();

            public IEnumerable<TStatistics> GetAll()
            {
                return FirstPeriodNonFullStats.Union(FullStats).Union(LastPeriodNonFullStats).Union(FutureStats);
            }
        }

        /// <summary>
        /// Calls getStats once per period and optionally drops items reporting IsEmpty. Each kept
        /// item is stamped with its period start and added to the bucket matching its period's
        /// type. The period list is materialised first, so GetAllPeriodsInfo is enumerated only
        /// once.
        /// </summary>
        private ColumnStatistics<TStatistics> LoadStatistics<TStatistics>(GetStatisticsForPeriodDelegate<TStatistics> getStats, bool useMonthPeriod, bool loadEmptyValues)
            where TStatistics : IDateStatistics
        {
            ColumnStatistics<TStatistics> columnStats = new ColumnStatistics<TStatistics>();

            List<ColumnStatPeriodInfo> periodsInfo = GetAllPeriodsInfo(useMonthPeriod).ToList();
            for (int i = 0; i < periodsInfo.Count(); i++)
            {
                TStatistics statItem = getStats(periodsInfo[i].DateInterval);

                // With loadEmptyValues false, a skipped period leaves no item at all rather than a
                // zero item.
                if (!loadEmptyValues && statItem.IsEmpty) continue;

                // PeriodStartDate is set here rather than by the loader, so loaders need not fill
                // it.
                statItem.PeriodStartDate = periodsInfo[i].DateInterval.StartDateInclude;

                if (periodsInfo[i].NetStatType == ColumnStatPeriodType.PastFirstNonFull)
                    columnStats.FirstPeriodNonFullStats.Add(statItem);
                else if (periodsInfo[i].NetStatType == ColumnStatPeriodType.PastFull)
                    columnStats.FullStats.Add(statItem);
                else if (periodsInfo[i].NetStatType == ColumnStatPeriodType.PastLastNonFull)
                    columnStats.LastPeriodNonFullStats.Add(statItem);
                else if (periodsInfo[i].NetStatType == ColumnStatPeriodType.Future)
                    columnStats.FutureStats.Add(statItem);
                else throw new Exception("GetNetIncomeStatistics - Wtf");
            }

            return columnStats;
        }

        /// <summary>
        /// Averages only full past periods, so partial first and current periods and future ones do
        /// not count. Returns null when there are none. Example: full values 100 and 300 give 200.
        /// </summary>
        private decimal? GetAverage<TStatistics>(ColumnStatistics<TStatistics> statistics, GetValueDelegate<TStatistics> getValue)
            where TStatistics : IDateStatistics
        {
            if (statistics.FullStats.Count > 0)
            {
                return statistics.FullStats.Average(item=> getValue(item));
            }

            return null;
        }

        /// <summary>
        /// Produces forecastLength items, each the mean of the last forecastBasis values, and
        /// earlier forecasts join the window as they are added. Example: values 100, 200, 300 with
        /// basis and length both converting to 2 give 250, then (300+250)/2 = 275. Only the new
        /// items are returned.
        /// </summary>
        public IList<OneValueStatistics> GetNetIncomeForecast(IList<OneValueStatistics> stats, ForecastLength forecastBasis, ForecastLength forecastLength)
        {
            int forecastBasisValue = forecastBasis.ToMonths();
            int forecastLengthValue = forecastLength.ToMonths();

            // The basis must lie between 1 and the number of past items, so an empty input list
            // always throws.
            if (forecastBasisValue > stats.Count || forecastBasisValue < 1)
            {
                throw new ArgumentException("pastStatsCount");
            }

            // Works on a copy so forecasts are appended without altering the caller's list.
            IList<OneValueStatistics> statsForForecast = new List<OneValueStatistics>(stats);
            for (int i = forecastLengthValue; i > 0; i--)
            {
                decimal sumSt = 0;
                // Walks back from the last item over exactly forecastBasisValue items, with j
                // running from Count-1 down to Count-forecastBasisValue.
                for (int j = statsForForecast.Count - 1; j > (statsForForecast.Count - forecastBasisValue - 1); j--)
                {
                    sumSt += statsForForecast[j].Value;
                }
                sumSt = sumSt / forecastBasisValue;

                // The new item starts where the previous item's period ends, derived from that
                // item's start by the budgeting periods service.
                OneValueStatistics forecast = new OneValueStatistics
                {
                    PeriodStartDate = _budgetingPeriodsService.GetPeriodEndDateExcludeForecast(statsForForecast[statsForForecast.Count - 1].PeriodStartDate, false),
                    Value = sumSt
                };

                statsForForecast.Add(forecast);
            }

            // Skips the copied history so the caller gets only forecasts; a length converting to
            // zero gives an empty list.
            return statsForForecast.Skip(stats.Count).ToList();
        }

        /// <summary>
        /// Merges per-subcategory rows into groups per parent, then fills in percentages and moves
        /// the parent's own row first. Rows with equal ParentUid must be adjacent: a change of
        /// ParentUid opens a new group, so a parent seen again later would form a second group.
        /// </summary>
        private IList<SubcategoryPeriodStatistics> PrepareFullStatistics(IList<DbHelper.InternalSubcategoryPeriodStatistics> internalStats)
        {
            List<SubcategoryPeriodStatistics> stats = new List<SubcategoryPeriodStatistics>();

            // Holds the ParentUid of the group currently being filled.
            string lastParentCategoryUid = string.Empty;
            for (int i = 0; i < internalStats.Count; i++)
            {
                if (internalStats[i].ParentUid != lastParentCategoryUid)
                {
                    // The cache may return null for the parent, in which case the group name is
                    // left empty.
                    Category parentCategory = _categoryCache.Get(internalStats[i].ParentUid);

                    SubcategoryPeriodStatistics newStatGroup = new SubcategoryPeriodStatistics
                        {
                            ParentCategoryUid = internalStats[i].ParentUid,
                            ParentCategoryName = parentCategory != null ? parentCategory.Name : string.Empty,
                            TotalAmount = internalStats[i].Amount
                        };

                    CategoryPeriodStatistics periodStat = GetSubcategoryPeriodStat(internalStats[i]);
                    newStatGroup.SubcategoryAmountStats.Add(periodStat);

                    stats.Add(newStatGroup);
                    lastParentCategoryUid = internalStats[i].ParentUid;
                }
                else
                {
                    // Same parent as the previous row, so the row's amount is added to the last
                    // group's total and the row is appended.
                    SubcategoryPeriodStatistics lastStatGroup = stats[stats.Count - 1];
                    lastStatGroup.TotalAmount += internalStats[i].Amount;
                    CategoryPeriodStatistics periodStat = GetSubcategoryPeriodStat(internalStats[i]);
                    lastStatGroup.SubcategoryAmountStats.Add(periodStat);
                }
            }

            for (int i = 0; i < stats.Count; i++)
            {
                for (int j = 0; j < stats[i].SubcategoryAmountStats.Count; j++)
                {
                    // Percent is the row's share of its group total and stays 0 when the total is
                    // zero. Signs cancel, so -20 of a -30 group gives about 0.667.
                    if (stats[i].TotalAmount != 0)
                    {
                        stats[i].SubcategoryAmountStats[j].Percent = (float) (stats[i].SubcategoryAmountStats[j].Amount/stats[i].TotalAmount);
                    }
                }
            }

            for (int i = 0; i < stats.Count; i++)
            {
                for (int j = 0; j < stats[i].SubcategoryAmountStats.Count; j++)
                {
                    // The row whose subcategory uid equals the parent uid holds the parent's own
                    // transactions. It is moved to position 0, and the break ends the scan because
                    // the list has just changed.
                    if (stats[i].SubcategoryAmountStats[j].CategoryUid == stats[i].ParentCategoryUid)
                    {
                        CategoryPeriodStatistics tmpStat = stats[i].SubcategoryAmountStats[j];
                        stats[i].SubcategoryAmountStats.RemoveAt(j);
                        stats[i].SubcategoryAmountStats.Insert(0, tmpStat);
                        break;
                    }
                }
            }

            return stats;
        }

        /// <summary>
        /// Percent is the row's share of a caller-supplied total. Example: -5 against -20 gives
        /// 0.25.
        /// </summary>
        private CategoryPeriodStatistics GetCategoryPeriodStat(DbHelper.AmountStatistics amountStat, decimal totalAmount)
        {
            return new CategoryPeriodStatistics
            {
                CategoryUid = amountStat.CategoryUid,
                CategoryName = _categoryCache.Get(amountStat.CategoryUid).Name,
                Amount = amountStat.Amount,
                Percent = (float)(amountStat.Amount/totalAmount)
            };
        }

        /// <summary>
        /// Maps one raw row to an entry with Percent 0, which PrepareFullStatistics fills in later.
        /// The parent's own row is named with Text.Current.NoSubcategory instead of a category
        /// name.
        /// </summary>
        private CategoryPeriodStatistics GetSubcategoryPeriodStat(DbHelper.InternalSubcategoryPeriodStatistics internalStat)
        {
            return new CategoryPeriodStatistics
            {
                CategoryUid = internalStat.SubcategoryUid,
                CategoryName = internalStat.SubcategoryUid != internalStat.ParentUid 
                    ? _categoryCache.Get(internalStat.SubcategoryUid).Name
                    : Text.Current.NoSubcategory,
                Amount = internalStat.Amount,
                Percent = 0
            };
        }

        /// <summary>
        /// Plain sum of all amounts; zero for an empty list.
        /// </summary>
        private decimal CalculateTotalAmount(IList<DbHelper.AmountStatistics> amountStats)
        {
            decimal totalAmount = 0;
            for (int i = 0; i < amountStats.Count; i++)
            {
                totalAmount += amountStats[i].Amount;
            }
            return totalAmount;
        }

        /// <summary>
        /// Reuses the day's entry for this category uid if one exists, adding amount to it;
        /// otherwise appends a new entry. Either way the entry is returned so a subcategory can be
        /// attached.
        /// </summary>
        private DayStatisticsEntry AddParentDayStatisticsEntryIfNeeded(DayStatistics dayStat, Category category, decimal amount)
        {
            int indexOfParentEntry = IndexOfParentDayStatEntry(dayStat, category.Uid);
            if (indexOfParentEntry > -1)
            {
                var statEntry =  dayStat.Stats[indexOfParentEntry];
                statEntry.Amount += amount;
                return statEntry;
            }

            DayStatisticsEntry parentCategoryStat = new DayStatisticsEntry
            {
                CategoryUid = category.Uid,
                CategoryName = category.Name,
                Amount = amount
            };

            dayStat.Stats.Add(parentCategoryStat);

            return parentCategoryStat;
        }

        /// <summary>
        /// Each call appends a new sub-entry without merging it with an existing one for the same
        /// subcategory. It also raises the parent's Amount, so the parent shows its own amount plus
        /// its subcategories' amounts.
        /// </summary>
        private void AddSubcategoryDayStatisticsEntry(DayStatisticsEntry parentEntry, Category subcategory, decimal amount)
        {
            DayStatisticsEntry subcEntry = new DayStatisticsEntry
            {
                CategoryUid = subcategory.Uid,
                CategoryName = subcategory.Name,
                Amount = amount
            };

            parentEntry.Subcategories.Add(subcEntry);
            parentEntry.Amount += amount;
        }

        /// <summary>
        /// Returns -1 when no entry has this uid, otherwise the position of the first match.
        /// </summary>
        private int IndexOfParentDayStatEntry(DayStatistics dayStat, string parentUid)
        {
            var parentStatistic = dayStat.Stats.FirstOrDefault(s => s.CategoryUid == parentUid);
            return parentStatistic == null ? -1 : dayStat.Stats.IndexOf(parentStatistic);
        }

        /// <summary>
        /// Pairs each period's value (ValueOne) with the running total up to and including it
        /// (ValueTwo), in input order. Example: 50, 30, -20 give totals 50, 80, 60.
        /// </summary>
        private IList<TwoValueStatistics> CreateGoalsStatisticsFrom(IEnumerable<OneValueStatistics> statistics)
        {
            IList<TwoValueStatistics> result = new List<TwoValueStatistics>();
            decimal savedIncrement = 0;

            foreach (var statEntry in statistics)
            {
                savedIncrement += statEntry.Value;

                TwoValueStatistics stat = new TwoValueStatistics
                {
                    PeriodStartDate = statEntry.PeriodStartDate,
                    ValueOne = statEntry.Value,
                    ValueTwo = savedIncrement
                };

                result.Add(stat);
            }

            return result;
        }
    }
}
