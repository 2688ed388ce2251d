/*
 * Four license kinds numbered 0 to 3; SixMonthly is declared last, so its value is 3.
 */
namespace Calvalin.CoinKeeper.Logic.License
{
  public enum LicenseType
  {
    Trial,
    Monthly,
    Unlimited,
    SixMonthly,
  }
}
