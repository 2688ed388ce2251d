namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// How often a recurring payment repeats. Stored as numbers; the other names of a cadence are
    /// aliases of the same number.
    /// </summary>
    public enum RecuringTypesEnum
    {
        None = 0,
        Daily = 1,
        Weekly = 2,
        // twice a month
        Biweekly = 3,
        // every 28 days
        FourWeeks = 4,
        Monthly = 5,
        Quarterly = 6,
        Yearly = 7,

        Nothing = None,
        BiWeekly = Biweekly,
        OnceInFourWeeks = FourWeeks,
        Annual = Yearly,
    }
}
