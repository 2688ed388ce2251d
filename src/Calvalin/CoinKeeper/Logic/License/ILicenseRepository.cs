/*
 * Persists license bytes and the first and last start dates, each with a matching getter.
 */
using System;

namespace Calvalin.CoinKeeper.Logic.License
{
  public interface ILicenseRepository
  {
    byte[] GetLicense();
    void SaveLicense(byte[] bytes);
    void SaveLastStartDate(DateTime startDate);
    void SaveFirstStartDate(DateTime startDate);
    DateTime GetLastStartDate();
    DateTime GetFirstStartDate();
  }
}
