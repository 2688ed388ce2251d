/*
 * Holds an optional custom date range with both ends inclusive, set together or one end at a time,
 * plus a reset; IsCustomPeriodEnabled tells whether a range is active.
 */
using System;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  public interface ITimePeriodFilter
  {
    bool IsCustomPeriodEnabled { get; }
    DateTime CustomPeriodStartDateInclusive { get; }
    DateTime CustomPeriodEndDateInclusive { get; }

    void SetTimePeriodFilter(DateTime startDateInclusive, DateTime endDateInclusive);
    void SetTimePeriodFilterStartDate(DateTime startDateInclusive);
    void SetTimePeriodFilterEndDate(DateTime endDateInclusive);
    void ResetTimePeriodFilter();
  }
}
