/*
 * Exposes the device's operating system version and model as read-only strings.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public interface IDeviceInfo
  {
    string OsVersion { get; }
    string Model { get; }
  }
}
