using System;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// The result for one statistics period. IsEmpty means the period had no matching
    /// transaction, so charts leave a gap instead of showing zero.
    /// </summary>
    public interface IDateStatistics
    {
        bool IsEmpty { get; set; }

        DateTime PeriodStartDate { get; set; }
    }
}
