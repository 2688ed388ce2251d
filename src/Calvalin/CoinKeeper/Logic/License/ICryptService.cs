/*
 * Encrypts bytes with a key and salt; decryption returns a bool and hands the result back through
 * an out parameter.
 */
namespace Calvalin.CoinKeeper.Logic.License
{
  public interface ICryptService
  {
    bool TryDecrypt(byte[] encryptedData, string key, string salt, out byte[] decryptedData);
    byte[] Encrypt(byte[] data, string key, string salt);
  }
}
