namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// When data is synced to the server, kept as a number in the settings. None is the name the
    /// licence check uses for Never.
    /// </summary>
    public enum BackupTypesEnum
    {
        NotSet = 0,
        Never = 1,
        AfterLaunch = 2,
        AfterEverySave = 3,

        None = Never,
    }
}
