namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Length of a budget period, kept as a number in the settings and in sync messages.
    /// FiveDays and TenDays are the older names of TwoWeeks and FourWeeks.
    /// </summary>
    public enum DurationOfPeriodEnum
    {
        Week = 0,
        TwoWeeks = 1,
        FourWeeks = 2,
        Month = 3,
        Quarter = 4,
        Year = 5,

        FiveDays = TwoWeeks,
        TenDays = FourWeeks,
    }
}
