/*
 * Declares a currency contract: a settable default currency code, string-keyed name and
 * availability tables, a settable table of decimal rates, conversion of decimal amounts between
 * currencies given as string identifiers, and one formatter per display context that turns a
 * decimal amount into text.
 */
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Logic
{
  public interface ICurrencyService
  {
    string DefaultCurrencyCode { get; set; }
    string DefaultCurrencyCodeForNotAvailable { get; }

    Dictionary<string, string> Names { get; }
    Dictionary<string, string> Available { get; }
    Dictionary<string, decimal> CurrencyRates { get; set; }

    void UpdateRatesDelayed();
    string GetSymbol(string currencyCode);
    decimal ConvertToDefault(decimal amount, string currencyId);
    decimal ConvertToAnotherCurrency(decimal amount, string sourceCurrencyId, string destinationCurrencyId);
    /// <summary>
    /// Takes both sides of a transaction, each amount with its own currency, and returns a single
    /// decimal for the default currency.
    /// </summary>
    decimal DefaultAmountForTransaction(decimal srcAmount, string srcCurrencyId, decimal dstAmount, string dstCurrencyId);

    /// <summary>
    /// The currency identifier is optional and defaults to null, so callers may pass only the
    /// amount.
    /// </summary>
    string FormatAmountForCategory(decimal amount, string currencyId = null);
    string FormatAmountForBottomBar(decimal amount);
    string FormatAmountForPieStatistics(decimal amount);
    string FormatAmountForChartStatistics(decimal amount);
    string FormatAmountForChartStatisticsAxisLabel(decimal amount);
    string FormatAmountForDayStatistics(decimal amount);
    string FormatAmountForRecurringTransactionNotification(decimal amount, string currencyId);
    string FormatAmountForTransactionHistoryItem(decimal amount, string currencyId);
    string FormatAmountForTransactionHistoryBar(decimal amount, string currencyId);
  }
}
