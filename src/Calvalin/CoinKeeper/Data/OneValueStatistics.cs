/*
 * Holds one summed amount for a statistics period together with its IsEmpty flag.
 */
using System;

namespace Calvalin.CoinKeeper.Data
{
    public class OneValueStatistics : IDateStatistics
    {
        public bool IsEmpty { get; set; }

        public DateTime PeriodStartDate { get; set; }

        public decimal Value { get; set; }
    }
}
