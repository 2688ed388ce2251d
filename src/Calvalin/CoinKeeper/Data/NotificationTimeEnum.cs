namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Time of day for recurring-payment reminders, kept as a number in the settings.
    /// </summary>
    public enum NotificationTimeEnum
    {
        Morning = 0,
        Afternoon = 1,
        Evening = 2,
    }
}
