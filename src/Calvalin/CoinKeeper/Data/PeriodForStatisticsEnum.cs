namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Which periods statistics use, kept as a number in the settings and in sync messages
    /// (WholeTime = 1 is also written as a raw number). CurrentPeriod means calendar months.
    /// </summary>
    public enum PeriodForStatisticsEnum
    {
        CurrentPeriod = 0,
        WholeTime = 1,
    }
}
