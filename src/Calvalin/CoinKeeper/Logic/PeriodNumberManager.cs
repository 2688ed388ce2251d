/*
 * Tracks which pie-statistics period is current and which periods lie just before and after it,
 * for a given set of account uids. The budgeting service supplies the starting period number, and
 * the statistics service snaps it to a nearby period or steps it from one period to the next. Each
 * change to the current number is followed by recomputing both neighbours. All three numbers stay
 * null until ResetPeriodsNumbers runs.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class PeriodNumberManager
    {
        IStatisticsService _statisticsService;
        IBudgetingPeriodsService _budgetingPeriodService;

        public PeriodNumberManager(
            IStatisticsService statisticsService, 
            IBudgetingPeriodsService budgetingPeriodService)
        {
            _statisticsService = statisticsService;
            _budgetingPeriodService = budgetingPeriodService;

            // With everything null, nothing is selected until ResetPeriodsNumbers is called.
            ResetAllPeriodNumbers();
        }

        public int? PreviousPeriodNumber { get; private set; }
        public int? CurrentPeriodNumber { get; private set; }
        public int? NextPeriodNumber { get; private set; }

        public void ResetAllPeriodNumbers()
        {
            PreviousPeriodNumber = null;
            CurrentPeriodNumber = null;
            NextPeriodNumber = null;
        }

        /// <summary>
        /// Starts from today's budgeting period, then takes the nearest period the statistics
        /// service reports for these accounts, rather than the raw current number.
        /// </summary>
        public void ResetPeriodsNumbers(IEnumerable<string> accountsUids)
        {
            int currentPeriodNumber = _budgetingPeriodService.GetCurrentPeriodNumber(true);

            CurrentPeriodNumber = _statisticsService.GetNearestPieStatisticsPeriod(currentPeriodNumber,
                                                                                   accountsUids);
            UpdatePrevNextPeriodsBasedOnCurr(accountsUids);
        }

        public void MoveToNextPeriod(IEnumerable<string> accountsUids)
        {
            // CurrentPeriodNumber must already hold a value; with null, .Value throws
            // InvalidOperationException.
            CurrentPeriodNumber = _statisticsService.GetNextPieStatisticsPeriod(CurrentPeriodNumber.Value,
                                                                                accountsUids);
            UpdatePrevNextPeriodsBasedOnCurr(accountsUids);
        }

        public void MoveToPreviousPeriod(IEnumerable<string> accountsUids)
        {
            // Has the same precondition as MoveToNextPeriod.
            CurrentPeriodNumber = _statisticsService.GetPrevPieStatisticsPeriod(CurrentPeriodNumber.Value,
                                                                                accountsUids);
            UpdatePrevNextPeriodsBasedOnCurr(accountsUids);
        }

        public void UpdatePrevNextPeriodsBasedOnCurr(IEnumerable<string> accountsUids)
        {
            // Neighbours are cleared first, so a null current period leaves no stale values
            // behind.
            PreviousPeriodNumber = null;
            NextPeriodNumber = null;

            if (CurrentPeriodNumber != null)
            {
                PreviousPeriodNumber = _statisticsService.GetPrevPieStatisticsPeriod(
                    CurrentPeriodNumber.Value,
                    accountsUids);

                NextPeriodNumber = _statisticsService.GetNextPieStatisticsPeriod(CurrentPeriodNumber.Value,
                                                                                 accountsUids);
            }
        }

        public void UpdateCurrentPeriodNumber(IEnumerable<string> accountsUids)
        {
            // Keeps the user's position when the account set changes: an existing number is
            // snapped to the nearest period with data, and null stays null. Neighbours are not
            // refreshed here, so callers follow up with UpdatePrevNextPeriodsBasedOnCurr.
            if (CurrentPeriodNumber != null)
            {
                CurrentPeriodNumber = _statisticsService.GetNearestPieStatisticsPeriod(CurrentPeriodNumber.Value,
                                                                                       accountsUids);
            }
        }
    }
}
