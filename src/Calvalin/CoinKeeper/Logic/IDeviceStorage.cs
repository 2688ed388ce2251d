/*
 * Stores and loads string values by string key; Save takes the value first and the key second.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public interface IDeviceStorage
  {
    void Save(string value, string key);
    string Load(string key);
  }
}
