/*
 * Tracks a pie statistics screen's state: account and time filters are applied or reset, the
 * period steps forward or back, and GetPeriodData returns the data; boolean flags report
 * neighbouring periods and applied filters.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public interface IPieStatisticScreenController
  {
    bool IsSubcategoriesContainsTransactions { get; }
    bool IsPreviousPeriodExist { get; }
    bool IsNextPeriodExist { get; }
    bool IsFilterApplied { get; }
    bool IsDataPeriodExist { get; }
    void ApplyAccountFilter(IAccountFilter filter);
    void ApplyTimePeriodFilter(ITimePeriodFilter filter);
    void MoveStateToNextPeriod();
    void MoveStateToPreviousPeriod();
    void ResetState();
    void ResetAllFilters();
    PeriodData GetPeriodData();

    //Filter
    bool IsAccountFilterApplied { get; }
    bool IsTimePeriodFilterApplied { get; }
    void ResetAccountsFilter();
    void ResetTimeFilter();
  }
}
