namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Which periods statistics use, kept as a number in the settings and in sync messages.
    /// CurrentPeriod means calendar months.
    /// </summary>
    public enum PeriodForStatisticsEnum
    {
        CurrentPeriod = 0,
        WholeTime = 1,
    }
}
