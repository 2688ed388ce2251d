/*
 * Typed key-value storage: int, string, bool and string array each have a setter taking the key
 * then the value, and a getter by key.
 */
namespace Calvalin.CoinKeeper.Logic
{
  public interface ISettingsStorage
  {
    void SetInt(string key, int value);
    int GetInt(string key);
    void SetString(string key, string value);
    string GetString(string key);
    void SetBool(string key, bool value);
    bool GetBool(string key);
    void SetStringArray(string key, string[] value);
    string[] GetStringArray(string key);
  }
}
