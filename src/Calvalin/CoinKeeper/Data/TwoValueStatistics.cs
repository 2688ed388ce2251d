/*
 * Carries two decimal figures for the period starting at PeriodStartDate, plus an IsEmpty flag.
 */
using System;

namespace Calvalin.CoinKeeper.Data
{
    public class TwoValueStatistics : IDateStatistics
    {
        public bool IsEmpty { get; set; }

        public DateTime PeriodStartDate { get; set; }

        public decimal ValueOne { get; set; }

        public decimal ValueTwo { get; set; }
    }
}
