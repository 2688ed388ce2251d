/*
 * Maps dates to numbered budgeting periods and back. Period 0 begins at a start date read from the
 * settings service, and each period has a length also read from settings (one, two or four weeks,
 * a month, a quarter or a year). When forStatistics is true and PeriodForStatistics is
 * CurrentPeriod, the pair GetDurationOfPeriod/GetPeriodStartsAt switches to monthly periods from
 * the default start instead. Start dates are found by adding whole periods to that start, and
 * every end date comes from the start of the next period. The transaction repository supplies
 * earliest and latest dates for navigation, and the naming methods turn a period's start and end
 * into labels for pie and chart statistics.
 */
namespace Calvalin.CoinKeeper.Logic
{
    using System;
    using System.Collections.Generic;
    using Calvalin.CoinKeeper.Data;

    public class BudgetingPeriodsService : IBudgetingPeriodsService
    {
        /// <summary>
        /// Week-based periods are measured in days and the rest in months, so these constants are
        /// the only divisors and multipliers used to convert between a date offset and a period
        /// number.
        /// </summary>
        private const int DaysInAWeek = 7;
        private const int DaysInTwoWeeks = 14;
        private const int DaysInFourWeeks = 28;
        private const int MonthsInAQuarter = 3;
        private const int MonthsInAYear = 12;
        /// <summary>
        /// Settings are read on every call and never cached, so a change to the period length or
        /// start date affects the very next number or date computed here.
        /// </summary>
        private ISettingsService _settingsService;
        private ITransactionRepository _transactionRepository;

        public BudgetingPeriodsService(ISettingsService settingsService, ITransactionRepository transactionRepository)
        {
            _settingsService = settingsService;
            _transactionRepository = transactionRepository;
        }

        /// <summary>
        /// Converts a date to a zero-based period number counted from the period start date. Dates
        /// before that start give negative numbers. The date goes through
        /// DateTimeHelper.ThrowIfNotDate before any arithmetic.
        /// </summary>
        public int GetPeriodNumber(DateTime date, bool forStatistics)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            DurationOfPeriodEnum durationOfPeriod = GetDurationOfPeriod(forStatistics);
            DateTime periodStartsAt = GetPeriodStartsAt(forStatistics);

            // Held as double so Math.Floor rounds toward negative infinity. With weekly periods, a
            // date 3 days before the start gives -3/7 = -0.43, which floors to -1, the period that
            // began 7 days earlier. Integer division would give 0 and wrongly place the date in
            // period 0.
            double days = (date - periodStartsAt).Days;

            int result = 0;

            switch (durationOfPeriod)
            {
                case DurationOfPeriodEnum.Week:
                    // Example with a start of 2 Jan and weekly periods: 20 Jan is 18 days later,
                    // and 18/7 = 2.57 floors to 2, the period that starts on 16 Jan.
                    result = (int)Math.Floor(days / DaysInAWeek);
                    break;

                case DurationOfPeriodEnum.TwoWeeks:
                    result = (int)Math.Floor(days / DaysInTwoWeeks);
                    break;

                case DurationOfPeriodEnum.FourWeeks:
                    result = (int)Math.Floor(days / DaysInFourWeeks);
                    break;

                case DurationOfPeriodEnum.Month:
                    result = DateSpanCalculator.TotalMonth(periodStartsAt, date);
                    break;

                case DurationOfPeriodEnum.Quarter:
                    // Quarters and years reuse the month count from DateSpanCalculator.TotalMonth
                    // and floor-divide it. A count of 7 months gives a quarter of floor(7/3) = 2
                    // and a year of floor(7/12) = 0.
                    double months = DateSpanCalculator.TotalMonth(periodStartsAt, date);
                    result = (int)Math.Floor(months / MonthsInAQuarter);
                    break;

                case DurationOfPeriodEnum.Year:
                    double totalMonths = DateSpanCalculator.TotalMonth(periodStartsAt, date);
                    result = (int)Math.Floor(totalMonths / MonthsInAYear);
                    break;

                default:
                    throw new ArgumentException();
            }

            return result;
        }

        public int GetCurrentPeriodNumber(bool forStatistics)
        {
            // .Date drops the time of day before the value reaches GetPeriodNumber, which checks
            // its argument with ThrowIfNotDate.
            return GetPeriodNumber(DateTime.Now.Date, forStatistics);
        }

        public int GetLatestPeriodNumber(bool forStatistics)
        {
            // A null accounts filter asks about all transactions, while the statistics navigation
            // methods further down pass their accountsFilter through.
            DateTime latestTransactionDate = _transactionRepository.GetLatestTransactionDate(null);
            return GetPeriodNumber(latestTransactionDate, forStatistics);
        }

        public int GetEarliestPeriodNumber(bool forStatistics)
        {
            DateTime earliestTransactionDate = _transactionRepository.GetEarliestTransactionDate(null);
            return GetPeriodNumber(earliestTransactionDate, forStatistics);
        }

        /// <summary>
        /// Gets default month period number for the specified date.
        /// Month period starts on the first day of a calendar month (e.g., 1st November, 1st December, 1st January...).
        /// </summary>
        /// <param name="date">Date.</param>
        /// <returns>Month period number for the specified date.</returns>
        public int GetDefaultMonthPeriodNumber(DateTime date)
        {
            return DateSpanCalculator.TotalMonth(_settingsService.GetDefaultPeriodStartsAt(), date);
        }    
        
        /// <summary>
        /// The inverse of GetPeriodNumber: it adds periodNumber whole periods to the same start
        /// date chosen by forStatistics. For example, quarter period 2 from 1 Jan is AddMonths(6),
        /// which gives 1 Jul.
        /// </summary>
        [Obsolete("Use CreateBudgetingDateInterval() instead. This method should be moved into BudgetingDateInterval as private")]
        public DateTime GetPeriodStartDate(int periodNumber, bool forStatistics)
        {
            DurationOfPeriodEnum durationOfPeriod = GetDurationOfPeriod(forStatistics);
            DateTime periodStartsAt = GetPeriodStartsAt(forStatistics);

            switch (durationOfPeriod)
            {
                case DurationOfPeriodEnum.Week:
                    return periodStartsAt.AddDays(periodNumber * DaysInAWeek);
                case DurationOfPeriodEnum.TwoWeeks:
                    return periodStartsAt.AddDays(periodNumber * DaysInTwoWeeks);
                case DurationOfPeriodEnum.FourWeeks:
                    return periodStartsAt.AddDays(periodNumber * DaysInFourWeeks);
                case DurationOfPeriodEnum.Month:
                    return periodStartsAt.AddMonths(periodNumber);
                case DurationOfPeriodEnum.Quarter:
                    return periodStartsAt.AddMonths(periodNumber * MonthsInAQuarter);
                case DurationOfPeriodEnum.Year:
                    return periodStartsAt.AddMonths(periodNumber * MonthsInAYear);
                default:
                    throw new ArgumentException();
            }
        }       

        [Obsolete("Use CreateBudgetingDateInterval() instead")]
        public DateTime GetPeriodStartDate(DateTime date, bool forStatistics)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            int periodNumber = this.GetPeriodNumber(date, forStatistics);
            return GetPeriodStartDate(periodNumber, forStatistics);
        }

        [Obsolete("Use DateInterval instead")]
        public DateTime GetCurrentPeriodStartDate(bool forStatistics)
        {
            return GetPeriodStartDate(DateTime.Now.Date, forStatistics);
        }

        [Obsolete("Use DateInterval instead BudgetingDateInterval. This method should be moved into BudgetingDateInterval as private")]
        public DateTime GetPeriodEndDateExclude(int periodNumber, bool forStatistics)
        {
            // The exclusive end is the start of the next period, so consecutive periods never
            // overlap or leave gaps. With a monthly start on 15 Jan, period 0 ends exclusively on
            // 15 Feb.
            return GetPeriodStartDate(periodNumber + 1, forStatistics);
        }

        [Obsolete("Use DateInterval instead")]
        public DateTime GetPeriodEndDateExclude(DateTime date, bool forStatistics)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            return GetPeriodEndDateExclude(GetPeriodNumber(date, forStatistics), forStatistics);
        }

        [Obsolete("Use DateInterval instead")]
        public DateTime GetPeriodEndDateInclude(int periodNumber, bool forStatistics)
        {
            // One day before the exclusive end. In the example above that is 14 Feb, the last day
            // still inside period 0.
            return GetPeriodEndDateExclude(periodNumber, forStatistics).AddDays(-1);
        }

        [Obsolete("Use DateInterval instead")]
        public DateTime GetPeriodEndDateInclude(DateTime date, bool forStatistics)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            return GetPeriodEndDateInclude(GetPeriodNumber(date, forStatistics), forStatistics);
        }

        [Obsolete("Use DateInterval instead")]
        public DateTime GetCurrentPeriodEndDateExclude(bool forStatistics)
        {
            return GetPeriodEndDateExclude(DateTime.Now.Date, forStatistics);
        }

        [Obsolete("Use DateInterval instead")]
        public DateTime GetCurrentPeriodEndDateInclude(bool forStatistics)
        {
            return GetPeriodEndDateInclude(DateTime.Now.Date, forStatistics);
        }

        public int GetNumberOfDaysFromCurrentPeriodStart(bool forStatistics)
        {
            // DateTime.Now keeps its time of day, and .Days truncates. At 14:00 on 3 Nov, with a
            // period that started 1 Nov, the span is 2 days and 14 hours, so Days is 2 and the
            // result is 3: the start day counts as day 1.
            return (DateTime.Now - GetCurrentPeriodStartDate(forStatistics)).Days + 1;
        }
        
        public int GetNumberOfDaysInPeriod(int periodNumber, bool forStatistics)
        {
            // Counts days between consecutive period starts. Week-based lengths always give 7, 14
            // or 28, while month-based lengths follow the calendar, so a month starting 1 Jan
            // gives 31 and one starting 1 Feb gives 28 or 29.
            return (GetPeriodEndDateExclude(periodNumber, forStatistics) - GetPeriodStartDate(periodNumber, forStatistics)).Days;
        }

        public int GetNumberOfDaysInPeriod(DateTime date, bool forStatistics)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            int periodNumber = GetPeriodNumber(date, forStatistics);
            return GetNumberOfDaysInPeriod(periodNumber, forStatistics);
        }

        public int GetNumberOfDaysInCurrentPeriod(bool forStatistics)
        {
            return GetNumberOfDaysInPeriod(GetCurrentPeriodNumber(forStatistics), forStatistics);
        }

        /// <summary>
        /// Builds the pie label for a statistics period. The CurrentPeriod test comes first because
        /// in that mode numbering is by calendar month whatever DurationOfPeriod says. The later
        /// tests read DurationOfPeriod directly, which is only reached when it matches the duration
        /// GetDurationOfPeriod(true) uses.
        /// </summary>
        public string GetPeriodNameForPieStatistics(int periodNumber)
        {
            var periodStartDate = GetPeriodStartDate(periodNumber, forStatistics: true);
            var periodEndDateInclude = GetPeriodEndDateInclude(periodNumber, forStatistics: true);

            var cultureInfo = Text.GetCurrentCultureInfo();

            string periodNameForStatistics;

            if (_settingsService.PeriodForStatistics == PeriodForStatisticsEnum.CurrentPeriod)
            {
                var format = "MMMM yyyy";
                periodNameForStatistics = periodStartDate.ToString(format, cultureInfo);
            }
            else if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Month && periodStartDate.Day == 1)
            {
                var format = "MMMM yyyy";
                periodNameForStatistics = periodStartDate.ToString(format, cultureInfo);
            }
            else if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Quarter && periodStartDate.Day == 1)
            {
                // A quarter that begins on the 1st is shown as a range of full month names. From 1
                // Jan 2024 the inclusive end is 31 Mar 2024, so the label is "January 2024 - March
                // 2024".
                var format = "MMMM yyyy";
                periodNameForStatistics = string.Format(
                    "{0} - {1}",
                    periodStartDate.ToString(format, cultureInfo),
                    periodEndDateInclude.ToString(format, cultureInfo));
            }
            else if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Year && IsFirstDayOfYear(periodStartDate))
            {
                // A year that begins on a date accepted by IsFirstDayOfYear is labelled with the
                // start year only, so a year from 1 Apr 2024 is shown as "2024".
                periodNameForStatistics = periodStartDate.ToString("yyyy", cultureInfo);
            }
            else
            {
                // Any other alignment, such as weekly periods or a month starting on the 15th,
                // falls back to an explicit start-to-end date range formatted by the pie-stats
                // extension.
                periodNameForStatistics = string.Format(
                    "{0} - {1}",
                    periodStartDate.ToStringForPieStatsPeriods(),
                    periodEndDateInclude.ToStringForPieStatsPeriods());
            }

            return periodNameForStatistics;
        }

        /// <summary>
        /// A DateInterval built from the obsolete start and exclusive-end calculations for one
        /// period number. It passes true for the start and false for the end, matching an inclusive
        /// start date and an exclusive end date, and keeps a reference to the owning service.
        /// </summary>
        private class BudgetingDateInterval : DateInterval
        {
            BudgetingPeriodsService _budgetingPeriodsService;

            public BudgetingDateInterval(
                int periodNumber, 
                bool considerPeriodForStatisticsSetting, 
                BudgetingPeriodsService budgetingPeriodsService)
                : base(
                    budgetingPeriodsService.GetPeriodStartDate(periodNumber, considerPeriodForStatisticsSetting),
                    true,
                    budgetingPeriodsService.GetPeriodEndDateExclude(periodNumber, considerPeriodForStatisticsSetting),
                    false)
            {
                _budgetingPeriodsService = budgetingPeriodsService;
            }
        }

        /// <summary>
        /// Mirrors the pie naming with shorter labels: abbreviated month names, and a separate
        /// branch that gives a year range for years that start on neither 1 Jan nor 1 Apr.
        /// </summary>
        public string GetPeriodNameForChartStatistics(int periodNumber)
        {
            var cultureInfo = Text.GetCurrentCultureInfo();

            var periodStartDate = GetPeriodStartDate(periodNumber, forStatistics: true);
            var periodEndDateInclude = GetPeriodEndDateInclude(periodNumber, forStatistics: true);

            if (_settingsService.PeriodForStatistics == PeriodForStatisticsEnum.CurrentPeriod)
            {
                return periodStartDate.ToString("MMM", cultureInfo);
            }

            if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Month && periodStartDate.Day == 1)
            {
                return periodStartDate.ToString("MMM", cultureInfo);
            }

            if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Quarter && periodStartDate.Day == 1)
            {
                return string.Format(
                    "{0} - {1}",
                    periodStartDate.ToString("MMM", cultureInfo),
                    periodEndDateInclude.ToString("MMM", cultureInfo));
            }

            if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Year && IsFirstDayOfYear(periodStartDate))
            {
                return periodStartDate.ToString("yyyy", cultureInfo);
            }

            if (_settingsService.DurationOfPeriod == DurationOfPeriodEnum.Year)
            {
                // A year starting 1 Jul 2023 has an inclusive end of 30 Jun 2024, so the label is
                // "2023 - 2024".
                return string.Format(
                    "{0} - {1}",
                    periodStartDate.ToString("yyyy", cultureInfo),
                    periodEndDateInclude.ToString("yyyy", cultureInfo));
            }

            return string.Format(
                "{0} - {1}",
                periodStartDate.ToStringForChartStatsPeriods(),
                periodEndDateInclude.ToStringForChartStatsPeriods());
        }

        /// <summary>
        /// Any date is mapped to the default monthly interval that contains it, and the label is
        /// that interval's abbreviated start month. Two dates in the same default month therefore
        /// get the same label.
        /// </summary>
        public string GetPeriodNameForChartNetStatistics(DateTime periodStartDate)
        {
            var cultureInfo = Text.GetCurrentCultureInfo();
            var interval = this.CreateDefaultMonthBudgetingDateInterval(periodStartDate);
            return interval.StartDateInclude.ToString("MMM", cultureInfo);
        }

        [Obsolete]
        public bool IsPreviousPeriodExistsForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null)
        {
            bool previousTransactionExists = false;

            // The earliest date is only requested once the repository reports at least one
            // matching transaction. Otherwise the result stays false.
            if (_transactionRepository.IsAnyTransactionExist(doConsiderTransactionType:false, accountsFilter: accountsFilter))
            {
                DateTime earliestTransactionDate = _transactionRepository.GetEarliestTransactionDate(accountsFilter);
                DateTime periodStartDate = GetPeriodStartDate(periodNumber, forStatistics: true);
                // A strict comparison, because a transaction on the period's own start day belongs
                // to this period and not an earlier one.
                previousTransactionExists = earliestTransactionDate < periodStartDate;
            }

            return previousTransactionExists;
        }

        [Obsolete]
        public int GetPreviousPeriodForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null)
        {
            // Returns the period that contains the date the repository gives for transactions
            // before this period's start. That can be more than one period back. Unlike the
            // matching Is... method, it does not first ask whether any transaction exists.
            DateTime periodStartDate = GetPeriodStartDate(periodNumber, forStatistics: true);
            DateTime eldestTransactionDateEarlierThan = _transactionRepository.GetEldestTransactionDateEarlierThan(periodStartDate, accountsFilter);
            return GetPeriodNumber(eldestTransactionDateEarlierThan, forStatistics: true);
        }

        [Obsolete]
        public bool IsNextPeriodExistsForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null)
        {
            bool nextTransactionExists = false;

            if (_transactionRepository.IsAnyTransactionExist(doConsiderTransactionType:false, accountsFilter: accountsFilter))
            {
                DateTime latestTransactionDate = _transactionRepository.GetLatestTransactionDate(accountsFilter);
                DateTime periodEndDate = GetPeriodEndDateExclude(periodNumber, forStatistics: true);
                // The exclusive end date already lies in the next period, so a transaction on that
                // day makes this true as well.
                nextTransactionExists = periodEndDate <= latestTransactionDate;
            }

            return nextTransactionExists;
        }

        [Obsolete]
        public int GetNextPeriodForStatistics(int periodNumber, IEnumerable<string> accountsFilter = null)
        {
            // The exclusive end is the first day of the following period, so the search for the
            // next transaction starts there. The result is the number of whatever period holds the
            // date the repository returns.
            DateTime periodEndDate = GetPeriodEndDateExclude(periodNumber, forStatistics: true);
            DateTime earliestTransactionDateOlderOrEqualThan = _transactionRepository.GetEarliestTransactionDateOlderOrEqualThan(periodEndDate, accountsFilter);
            return GetPeriodNumber(earliestTransactionDateOlderOrEqualThan, forStatistics: true);
        }

        public DateInterval CreateBudgetingDateInterval(int periodNumber, bool considerPeriodForStatisticsSetting)
        {
            return new BudgetingDateInterval(
                periodNumber, considerPeriodForStatisticsSetting, this);
        }

        public DateInterval CreateBudgetingDateInterval(DateTime date, bool considerPeriodForStatisticsSetting)
        {
            // The date is first reduced to its period number, so the interval covers that date's
            // whole period and not one that starts at the date.
            int periodNumber = this.GetPeriodNumber(date, considerPeriodForStatisticsSetting);

            return new BudgetingDateInterval(
                periodNumber, considerPeriodForStatisticsSetting, this);
        }

        /// <summary>
        /// Builds a one-month interval from the default start date, ignoring DurationOfPeriod and
        /// PeriodStartsAt. Period n runs from AddMonths(n) up to, but not including, AddMonths(n +
        /// 1).
        /// </summary>
        public DateInterval CreateDefaultMonthBudgetingDateInterval(int periodNumber)
        {
            var startsAtDefaultStartsAtDate = _settingsService.GetDefaultPeriodStartsAt();

            return new DateInterval(
                startsAtDefaultStartsAtDate.AddMonths(periodNumber),
                true,
                startsAtDefaultStartsAtDate.AddMonths(periodNumber + 1),
                false);
        }

        public DateInterval CreateDefaultMonthBudgetingDateInterval(DateTime date)
        {
            return CreateDefaultMonthBudgetingDateInterval(GetDefaultMonthPeriodNumber(date));
        }

        public DateTime GetPeriodEndDateExcludeForecast(DateTime date, bool forStatistics)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            // Uses the same month count as GetDefaultMonthPeriodNumber and returns the start of
            // the following default month, so the result is always a monthly boundary whatever the
            // configured period length.
            int periodNumberByDate = DateSpanCalculator.TotalMonth(_settingsService.GetDefaultPeriodStartsAt(), date);
            return _settingsService.GetDefaultPeriodStartsAt().AddMonths(periodNumberByDate + 1);
        }

        /// <summary>
        /// Must stay paired with GetPeriodStartsAt. Both pick the statistics-mode month values
        /// under the same condition, and mixing one mode's length with the other's start date would
        /// shift every period number and boundary.
        /// </summary>
        private DurationOfPeriodEnum GetDurationOfPeriod(bool forStatistics)
        {
            return forStatistics && _settingsService.PeriodForStatistics == PeriodForStatisticsEnum.CurrentPeriod
                ? DurationOfPeriodEnum.Month
                : _settingsService.DurationOfPeriod;
        }

        private DateTime GetPeriodStartsAt(bool forStatistics)
        {
            return forStatistics && _settingsService.PeriodForStatistics == PeriodForStatisticsEnum.CurrentPeriod
                ? _settingsService.GetDefaultPeriodStartsAt()
                : _settingsService.PeriodStartsAt;
        }

        #region Class
        
        /// <summary>
        /// True for 1 Jan or 1 Apr. The naming methods use this to decide whether a year period
        /// gets a single-year label instead of a range.
        /// </summary>
        private bool IsFirstDayOfYear(DateTime date)
        {
            return IsFirstOfJanuary(date) || IsFirstOfApril(date);
        }

        private bool IsFirstOfJanuary(DateTime date)
        {
            return date.Day == 1 && date.Month == 1;
        }

        private bool IsFirstOfApril(DateTime date)
        {
            return date.Day == 1 && date.Month == 4;
        }

        #endregion Class
    }
}
