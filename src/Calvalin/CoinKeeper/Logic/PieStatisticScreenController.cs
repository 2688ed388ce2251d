/*
 * Drives the pie-statistics screen by combining an account filter, a custom time-period filter and
 * a PeriodNumberManager into the date interval and account uids that are passed to the statistics
 * service. With a custom period enabled, the interval comes from its inclusive start and end dates
 * and period navigation is off. Otherwise the interval is the budgeting interval of the nearest
 * period with records around the manager's current number. The manager starts with no current
 * period, so ResetState must run before period data or navigation means anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
	// filter settings like period number, filter rules etc
	public class PieStatisticScreenController : IPieStatisticScreenController
	{
		protected IBudgetingPeriodsService _budgetingPeriodService;
		protected IStatisticsService       _statisticsService;
		protected PeriodNumberManager      _periodNumberManager;

		IAccountFilter    _accountFilter;
		ITimePeriodFilter _timePeriodFilter;

		public PieStatisticScreenController(IBudgetingPeriodsService budgetingPeriodService,
			IStatisticsService statisticsService)
		{
			// The manager is created with all its period numbers null.
			_periodNumberManager = new PeriodNumberManager(statisticsService, budgetingPeriodService);
			_budgetingPeriodService = budgetingPeriodService;
			_statisticsService = statisticsService;

			_accountFilter = new AccountFilter();
			_timePeriodFilter = new TimePeriodFilter();
		}

		public bool IsSubcategoriesContainsTransactions
		{
			get
			{
				// Each read of CurrentDateInterval recomputes it, including a fresh nearest-period
				// lookup when no custom period is on.
				bool result = (CurrentDateInterval != null);
				return result && _statisticsService.IsSubcategoriesContainsTransactions(CurrentDateInterval, UidsFilter);
			}
		}

		public bool IsFilterApplied
		{
			get { return IsAccountFilterApplied || IsTimePeriodFilterApplied; }
		}

		public bool IsAccountFilterApplied
		{
			get { return _accountFilter.IsAccountFilterApplied; }
		}

		public bool IsTimePeriodFilterApplied
		{
			get { return _timePeriodFilter.IsCustomPeriodEnabled; }
		}

		public bool IsDataPeriodExist
		{
			get { return _periodNumberManager.CurrentPeriodNumber.HasValue; }
		}

		protected DateInterval CurrentDateInterval
		{
			get { return CalcCurrentDateInterval(); }
		}

		protected IEnumerable<string> UidsFilter
		{
			get
			{
				// Null means no account filter and is passed to the service as is. With a filter,
				// this is a deferred projection of the selected accounts' uids, evaluated again on
				// each enumeration.
				IEnumerable<string> uidsFilter = null;
				if (_accountFilter.IsAccountFilterApplied)
				{
					uidsFilter = _accountFilter.SelectedAccounts.Select(c => c.Uid);
				}
				return uidsFilter;
			}
		}

		public bool IsPreviousPeriodExist
		{
			get
			{
				// While a custom period is on, this is false whatever neighbour is stored.
				return !_timePeriodFilter.IsCustomPeriodEnabled && _periodNumberManager.PreviousPeriodNumber.HasValue;
			}
		}

		public bool IsNextPeriodExist
		{
			get { return !_timePeriodFilter.IsCustomPeriodEnabled && _periodNumberManager.NextPeriodNumber.HasValue; }
		}

		void Validate<T>(T filter)
		{
			if (filter == null) throw new ArgumentNullException();
		}

		public void ResetState()
		{
			// The period reset reads UidsFilter only after the account filter has been reset.
			ResetAllFilters();
			_periodNumberManager.ResetPeriodsNumbers(UidsFilter);
		}

		public void ResetAllFilters()
		{
			_accountFilter.ResetAccountFilter();
			_timePeriodFilter.ResetTimePeriodFilter();
			// Only the neighbours are recomputed; the current period number is kept.
			_periodNumberManager.UpdatePrevNextPeriodsBasedOnCurr(UidsFilter);
		}

		public void ApplyAccountFilter(IAccountFilter filter)
		{
			Validate(filter);
			// The caller's object is stored by reference, so later Reset calls act on that same
			// instance.
			_accountFilter = filter;

			UpdatePeriodNumbers();
		}

		public void ApplyTimePeriodFilter(ITimePeriodFilter filter)
		{
			Validate(filter);
			_timePeriodFilter = filter;

			UpdatePeriodNumbers();
		}

		void UpdatePeriodNumbers()
		{
			if (_timePeriodFilter.IsCustomPeriodEnabled)
			{
				// we don't need to touch state with custom periods
			}
			else
			{
				_periodNumberManager.UpdateCurrentPeriodNumber(UidsFilter);
				_periodNumberManager.UpdatePrevNextPeriodsBasedOnCurr(UidsFilter);
			}
		}

		public PeriodData GetPeriodData()
		{
			IEnumerable<SubcategoryPeriodStatistics> statistics = GetPieStatistics();
			string periodName = GetPeriodTitle();

			return new PeriodData()
				    {
				        Statistics = statistics,
				        PeriodName = periodName
				    };
		}

		IEnumerable<SubcategoryPeriodStatistics> GetPieStatistics()
		{
			if (CurrentDateInterval != null)
			{
				return _statisticsService.GetPieStatistics(CurrentDateInterval, UidsFilter);
			}
			// With no interval (no current period, or no period with records near it), an empty
			// array is returned instead of null.
			return new SubcategoryPeriodStatistics[] { };
		}

		string GetPeriodTitle()
		{
			return !_timePeriodFilter.IsCustomPeriodEnabled
				? GetPieTitleWithoutPeriodFilter()
				: GetPieTitleWithTimePeriodFilter();
		}

		string GetPieTitleWithoutPeriodFilter()
		{
			string periodName = string.Empty;
			if (_periodNumberManager.CurrentPeriodNumber != null)
			{
				periodName = _budgetingPeriodService.GetPeriodNameForPieStatistics(_periodNumberManager.CurrentPeriodNumber.Value);
			}
			return periodName;
		}

		string GetPieTitleWithTimePeriodFilter()
		{
			DateTime startDate = _timePeriodFilter.CustomPeriodStartDateInclusive;
			// Both dates use the current culture's short date format, joined by " - ".
			return startDate.ToShortDateString() + " - " + _timePeriodFilter.CustomPeriodEndDateInclusive.ToShortDateString();
		}

		public void MoveStateToNextPeriod()
		{
			// Needs a current period number, because the manager dereferences it with .Value.
			_periodNumberManager.MoveToNextPeriod(UidsFilter);
		}

		public void MoveStateToPreviousPeriod()
		{
			_periodNumberManager.MoveToPreviousPeriod(UidsFilter);
		}

		protected DateInterval CalcCurrentDateInterval()
		{
			DateInterval dateInterval = null;
			if (_timePeriodFilter.IsCustomPeriodEnabled)
			{
				dateInterval = new DateInterval(_timePeriodFilter.CustomPeriodStartDateInclusive, true,
				                                _timePeriodFilter.CustomPeriodEndDateInclusive, true);
			}
			else if (_periodNumberManager.CurrentPeriodNumber != null)
			{
				int periodNumber = _periodNumberManager.CurrentPeriodNumber.Value;
				// The number is snapped again at read time, so the interval belongs to the nearest
				// period that has records.
				int? periodNumberWhichHasRecords = _statisticsService.GetNearestPieStatisticsPeriod(periodNumber,
				                                                                                    UidsFilter);
				if (periodNumberWhichHasRecords != null)
				{
					dateInterval = _budgetingPeriodService.CreateBudgetingDateInterval(periodNumberWhichHasRecords.Value, true);
				}
			}
			return dateInterval;
		}


		public void ResetAccountsFilter()
		{
			_accountFilter.ResetAccountFilter();
			// Unlike ResetAllFilters, this jumps back to the current budgeting period instead of
			// keeping the selected one.
			_periodNumberManager.ResetPeriodsNumbers(UidsFilter);
		}

		public void ResetTimeFilter()
		{
			// Period numbers are left as they were, because UpdatePeriodNumbers skips them while a
			// custom period is on.
			_timePeriodFilter.ResetTimePeriodFilter();
		}
	}
}
