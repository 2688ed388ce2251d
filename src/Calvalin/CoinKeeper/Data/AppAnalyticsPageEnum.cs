namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Screens reported to the host's analytics service. The host names them; the logic layer
    /// reports none itself.
    /// </summary>
    public enum AppAnalyticsPageEnum
    {
    }
}
