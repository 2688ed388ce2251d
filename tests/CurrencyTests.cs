/*
 * Checks currency conversion, amount formatting, changing the base currency and parsing amounts.
 * Most tests set a fixed rate table through WithRates. The rates test instead starts the shared
 * test server and waits for a background update to land.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class CurrencyTests
    {
        /// <summary>
        /// Rates are dollars per unit, so 1 EUR is 1.25 USD and 1 GBP is 2 USD.
        /// </summary>
        private static ICurrencyService WithRates(LogicI logic, string defaultCurrency)
        {
            var currency = logic.CurrencyService;
            currency.DefaultCurrencyCode = defaultCurrency;
            currency.CurrencyRates = new Dictionary<string, decimal> { { "USD", 1 }, { "EUR", 1.25m }, { "GBP", 2 } };
            return currency;
        }

        [Fact]
        public void RatesUpdateFromTheServerChangesConversionsAndIsKeptForTheNextStart()
        {
            // Reading Server starts the shared test server before the logic is created; the
            // discard keeps only that effect.
            _ = TestLogic.Server;
            var test = TestLogic.Create();
            var currency = test.Logic.CurrencyService;
            // A rates update left running by an earlier test may store the served rates too.
            currency.CurrencyRates = new Dictionary<string, decimal>(currency.CurrencyRates) { ["EUR"] = 1.25m };
            // HKD's result before the update; it is expected to be the same afterwards.
            var hongKong = currency.ConvertToAnotherCurrency(100, "HKD", "USD");

            currency.UpdateRatesDelayed();

            var watch = Stopwatch.StartNew();
            decimal lastSaved;
            // The update runs in the background, so the test polls every 50 ms for up to 15
            // seconds. It stops once EUR converts to 108 and the settings hold a saved BDT rate,
            // which marks the update as stored.
            while ((currency.ConvertToAnotherCurrency(100, "EUR", "USD") != 108m || !test.Logic.SettingsService.TryGetCurrency("BDT", out lastSaved))
                && watch.Elapsed < TimeSpan.FromSeconds(15))
            {
                Thread.Sleep(50);
            }
            Assert.Equal(108m, currency.ConvertToAnotherCurrency(100, "EUR", "USD"));
            Assert.Equal(hongKong, currency.ConvertToAnotherCurrency(100, "HKD", "USD"));
            // A second logic initialised from the same test storage must see the updated EUR rate,
            // which shows the rates were kept.
            var again = new LogicI();
            again.Init(test, test);
            Assert.Equal(108m, again.CurrencyService.ConvertToAnotherCurrency(100, "EUR", "USD"));
        }

        [Fact]
        public void ConversionsGoThroughDollarRatesAndKeepAmountsAlreadyInTheDefaultCurrency()
        {
            var currency = WithRates(TestLogic.Create().Logic, "EUR");

            // Conversions go through dollars: 10 EUR = 12.5 USD = 6.25 GBP. The unknown XYZ
            // behaves like a rate of 1, so 10 XYZ gives 10 / 2 = 5 GBP.
            Assert.Equal(6.25m, currency.ConvertToAnotherCurrency(10, "EUR", "GBP"));
            Assert.Equal(20m, currency.ConvertToAnotherCurrency(10, "GBP", "USD"));
            Assert.Equal(5m, currency.ConvertToAnotherCurrency(10, "USD", "GBP"));
            Assert.Equal(5m, currency.ConvertToAnotherCurrency(10, "XYZ", "GBP"));
            // 8 GBP = 16 USD = 12.8 EUR in the default currency.
            Assert.Equal(12.8m, currency.ConvertToDefault(8, "GBP"));
            // The default amount is the source amount when the source is in the default currency,
            // or the destination amount when the destination is. Otherwise the source is
            // converted: 10 GBP = 20 USD = 16 EUR.
            Assert.Equal(10m, currency.DefaultAmountForTransaction(10, "EUR", 99, "GBP"));
            Assert.Equal(99m, currency.DefaultAmountForTransaction(10, "GBP", 99, "EUR"));
            Assert.Equal(16m, currency.DefaultAmountForTransaction(10, "GBP", 99, "USD"));
        }

        [Fact]
        public void AmountsAreFormattedWithSymbolSignAndMagnitude()
        {
            var currency = WithRates(TestLogic.Create().Logic, "USD");
            var point = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Thousands are grouped with a space, whole amounts show no decimals, and the euro
            // sign follows the number. An unknown currency leaves an empty symbol after a space.
            Assert.Equal("$1 500", currency.FormatAmountForCategory(1500, "USD"));
            Assert.Equal("1 500" + point + "50 €", currency.FormatAmountForCategory(1500.5m, "EUR"));
            Assert.Equal("-$5", currency.FormatAmountForBottomBar(-5));
            Assert.Equal("5 ", currency.FormatAmountForCategory(5, "XYZ"));
            Assert.Equal("+$0", currency.FormatAmountForDayStatistics(0));
            Assert.Equal("-£3", currency.FormatAmountForTransactionHistoryItem(-3, "GBP"));
            // Chart amounts carry no symbol and are rounded, large ones are shortened with k or M,
            // and the axis label caps at $99 999M+.
            Assert.Equal("-123 457", currency.FormatAmountForChartStatistics(-123456.7m));
            Assert.Equal("2 500k", currency.FormatAmountForChartStatistics(2500000));
            Assert.Equal("123" + point + "4M", currency.FormatAmountForChartStatistics(123400000));
            Assert.Equal("1 235M", currency.FormatAmountForChartStatistics(1234567890));
            Assert.Equal("$99 999M+", currency.FormatAmountForChartStatisticsAxisLabel(100000000000));
        }

        [Fact]
        public void ChangingTheBaseCurrencyRescalesStoredDefaultAmounts()
        {
            var logic = TestLogic.Started();
            var currency = WithRates(logic, "USD");
            var cash = logic.CategoryService.Create("Cash", CategoryTypesEnum.Account, null, "USD", 0, 0);
            var food = logic.CategoryService.Create("Food", CategoryTypesEnum.Expense, null, "USD", 0, 0);
            var spent = logic.TransactionService.Create(cash.Uid, food.Uid, 10, 10, 10, null, DateTime.Today,
                TransactionTypesEnum.Expense, RecuringTypesEnum.None, null);
            var euros = logic.CategoryService.Create("Euros", CategoryTypesEnum.Account, null, "EUR", 0, 0);
            var trip = logic.CategoryService.Create("Trip", CategoryTypesEnum.Expense, null, "EUR", 0, 0);
            // fromEuros sends 40 EUR into a USD category with a default of 55, and intoEuros sends
            // 10 USD into the euro Trip as 9.
            var fromEuros = logic.TransactionService.Create(euros.Uid, food.Uid, 40, 55, 55, null, DateTime.Today,
                TransactionTypesEnum.Expense, RecuringTypesEnum.None, null);
            var intoEuros = logic.TransactionService.Create(cash.Uid, trip.Uid, 10, 9, 10, null, DateTime.Today,
                TransactionTypesEnum.Expense, RecuringTypesEnum.None, null);
            var changed = 0;
            var budgets = 0;
            logic.ApplicationController.BaseCurrencyChanged += () => changed++;
            logic.ApplicationController.BudgetUpdated += budget => budgets++;

            // After the switch to EUR the defaults are rescaled: 10 USD becomes 8 EUR, while rows
            // with a euro side take that side's amount, 40 and 9. Each event fires once.
            logic.ApplicationController.ChangeBaseCurrency("EUR");

            Assert.Equal("EUR", currency.DefaultCurrencyCode);
            Assert.Equal("EUR", logic.SettingsService.CurrencyId);
            Assert.Equal(new[] { 8m, 40m, 9m }, new[] { spent, fromEuros, intoEuros }.Select(t => logic.TransactionService.GetByUid(t.Uid).DefaultAmount));
            Assert.Equal(1, changed);
            Assert.Equal(1, budgets);
        }

        [Fact]
        public void AmountValidatorAcceptsOnlyASignAndTheDeviceDecimalSeparator()
        {
            // The culture is swapped for the test and restored in finally, so later code on this
            // thread keeps its culture.
            var before = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Assert.Equal(12.5m, AmountValidator.GetDecimalValue("12.5"));
                Assert.Equal(-3m, AmountValidator.GetDecimalValue("-3"));
                // Group separators, exponents, letters, empty text and null all give null rather
                // than an exception.
                Assert.Null(AmountValidator.GetDecimalValue("1,234.5"));
                Assert.Null(AmountValidator.GetDecimalValue("1e3"));
                Assert.Null(AmountValidator.GetDecimalValue("abc"));
                Assert.Null(AmountValidator.GetDecimalValue(""));
                Assert.Null(AmountValidator.GetDecimalValue(null));
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE the comma is the decimal separator and the dot is refused.
                Assert.Equal(12.5m, AmountValidator.GetDecimalValue("12,5"));
                Assert.Null(AmountValidator.GetDecimalValue("1.5"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
