/*
 * Holds an optional custom date range with both ends inclusive; each setter turns the custom
 * period on and ResetTimePeriodFilter turns it off.
 */
using System;

namespace Calvalin.CoinKeeper.Logic
{
    public class TimePeriodFilter : ITimePeriodFilter
    {
        public TimePeriodFilter()
        {
            IsCustomPeriodEnabled = false;
        }

        public bool IsCustomPeriodEnabled { get; protected set; }

        public DateTime CustomPeriodStartDateInclusive { get; protected set; }

        public DateTime CustomPeriodEndDateInclusive { get; protected set; }

        public void SetTimePeriodFilter(DateTime startDateInclusive, DateTime endDateInclusive)
        {
            CustomPeriodStartDateInclusive = startDateInclusive;

            CustomPeriodEndDateInclusive = endDateInclusive;

            IsCustomPeriodEnabled = true;
        }

        /// <summary>
        /// Only the start changes; the end keeps its earlier value, which is default(DateTime) if
        /// never set.
        /// </summary>
        public void SetTimePeriodFilterStartDate(DateTime startDateInclusive)
        {
            CustomPeriodStartDateInclusive = startDateInclusive;

            IsCustomPeriodEnabled = true;
        }

        public void SetTimePeriodFilterEndDate(DateTime endDateInclusive)
        {
            CustomPeriodEndDateInclusive = endDateInclusive;

            IsCustomPeriodEnabled = true;
        }

        public void ResetTimePeriodFilter()
        {
            // The stored dates are kept, so a later single-end setter re-enables the filter with
            // the old opposite end.
            IsCustomPeriodEnabled = false;
        }
    }
}
