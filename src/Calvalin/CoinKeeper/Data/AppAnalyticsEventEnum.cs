namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Events reported to the host's analytics service.
    /// </summary>
    public enum AppAnalyticsEventEnum
    {
        AddTransaction,
    }
}
