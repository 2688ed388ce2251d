/*
 * Status codes for operations, each pinned to an explicit integer so that stored or exchanged
 * values keep their meaning if members are reordered.
 */
namespace Proto
{
    public enum Result
    {
        /// <summary>
        /// OK is 0, so default(Result) reads as success.
        /// </summary>
        OK = 0,
        IncompatibleVersion = 1,
        Error = 2,
        EmailExists = 3,
        WrongCredential = 4,
        EmailNotExists = 5,
        InvalidStartDate = 6,
        InvalidDeviceUId = 7,
        LicenseNotFound = 8,
        TooManyDevicesPerUser = 9,
        TooManyFreeTransactions = 10,
        InvalidLocale = 11,
        ShareBonusAlreadyTaken = 12,
        InvalidSessionKey = 13
    }
}
