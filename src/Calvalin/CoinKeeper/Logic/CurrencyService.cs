/*
 * Holds the app's default currency, display symbols, format patterns and USD-based exchange rates,
 * and turns decimal amounts into display strings. The constructor picks the default currency from
 * settings, falling back to the system currency code or USD. It writes that choice back and saves,
 * then lays any stored rates over the built-in table. UpdateRatesDelayed queues a background fetch
 * through CurrencyRatesUpdater; its callback merges the fetched rates into a new dictionary, swaps
 * it in and stores every entry. Conversions multiply by the source rate and divide by the
 * destination rate, and every public formatter goes through ToMoney or GetRoundedAmount.
 */
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;
using System.Threading;
using System;
using System.Globalization;

namespace Calvalin.CoinKeeper.Logic
{
    public class CurrencyService : ICurrencyService
    {
        private ISettingsService _settingsService;
		private Timer _timer;
		/// <summary>
		/// Copy of the current culture's number format with a space as the group separator and
		/// groups of three; built once in the constructor and used by GetRoundedAmount.
		/// </summary>
		private NumberFormatInfo _amountNumberFormatInfo;

        #region ICurrencyService implemetntation

		/// <summary>
		/// Set by InitDefaults from settings; ConvertToDefault and the default-currency formatters
		/// read it.
		/// </summary>
		public string DefaultCurrencyCode{ get; set; }
		const string defaultCurrencyCodeForNotAvailable = "USD";

		public string DefaultCurrencyCodeForNotAvailable { 
			get {
				return defaultCurrencyCodeForNotAvailable;
			}
		}

		/// <summary>
		/// The names come from Text.Current while the instance is being constructed, so they
		/// reflect whatever language is active at that moment.
		/// </summary>
		private Dictionary<string, string> _names = new Dictionary<string, string> { {"USD",Text.Current.USD},
			{"EUR",Text.Current.EUR},
			{"CNY",Text.Current.CNY},
			{"RUB",Text.Current.RUB},
			{"AED",Text.Current.AED},{"ARS",Text.Current.ARS},{"AUD",Text.Current.AUD},{"AZN",Text.Current.AZN},{"BDT",Text.Current.BDT},{"BGN",Text.Current.BGN},
			{"BHD",Text.Current.BHD},{"BMD",Text.Current.BMD},{"BRL",Text.Current.BRL},{"BYR",Text.Current.BYR},{"CAD",Text.Current.CAD},{"CHF",Text.Current.CHF},
			{"CLP",Text.Current.CLP},{"COP",Text.Current.COP},{"CRC",Text.Current.CRC},{"CZK",Text.Current.CZK},{"DKK",Text.Current.DKK},{"EGP",Text.Current.EGP},
			{"GBP",Text.Current.GBP},{"GEL",Text.Current.GEL},{"GTQ",Text.Current.GTQ}, 
			{"HKD",Text.Current.HKD},{"HRK",Text.Current.HRK},{"HUF",Text.Current.HUF},{"IDR",Text.Current.IDR},{"ILS",Text.Current.ILS},{"INR",Text.Current.INR},
			{"JMD",Text.Current.JMD},{"JPY",Text.Current.JPY},{"KRW",Text.Current.KRW},{"KWD",Text.Current.KWD},{"KZT",Text.Current.KZT},{"LTL",Text.Current.LTL},
			{"LVL",Text.Current.LVL},{"MDL",Text.Current.MDL},{"MXN",Text.Current.MXN},{"MYR",Text.Current.MYR},{"NOK",Text.Current.NOK},{"NPR",Text.Current.NPR},
			{"NZD",Text.Current.NZD},{"PEN",Text.Current.PEN},{"PHP",Text.Current.PHP},{"PLN",Text.Current.PLN},{"PYG",Text.Current.PYG},{"RON",Text.Current.RON},
			{"SAR",Text.Current.SAR},{"SEK",Text.Current.SEK},{"SGD",Text.Current.SGD},{"THB",Text.Current.THB},
			{"TRY",Text.Current.TRY},
			{"TWD",Text.Current.TWD},{"UAH",Text.Current.UAH},{"VEF",Text.Current.VEF},{"VND",Text.Current.VND},
			{"ZAR",Text.Current.ZAR}
		};

		/// <summary>
		/// Besides symbols, this key set decides which currencies count as supported in
		/// InitDefaults and which stored rates LoadCurrencyRates reads. KRW and KZT check the
		/// Android SDK level at construction and get a fallback glyph on older versions.
		/// </summary>
		private Dictionary<string, string> _available = new Dictionary<string, string> { {"USD","$"},
			{"EUR","€"},
			{"CNY","Ұ"},
			{"RUB","р."},
			{"AED","د.إ"},{"ARS","$"},{"AUD","$"},{"AZN","m"},{"BDT","৳"},{"BGN","лв"},
			{"BHD",".د.ب"},{"BMD", "BD$"},{"BRL","R$"},{"BYR","Br"},{"CAD","$"},{"CHF","₣"},
			{"CLP","$"},{"COP","$"},{"CRC","₡"},{"CZK","Kč"},{"DKK","kr"},{"EGP","EGP"},
			{"GBP","£"},{"GEL","GEL"},{"GTQ","Q"},
			{"HKD","$"},{"HRK","kn"},{"HUF","Ft"},{"IDR","Rp"},{"ILS","₪"},{"INR","Rs"},
			{"JMD","$"},{"JPY","¥"},{"KRW",(Android.OS.Build.VERSION.SdkInt) >= Android.OS.BuildVersionCodes.Gingerbread ? "₩" : "W"},{"KWD",".د.ك"},{"KZT",(Android.OS.Build.VERSION.SdkInt) >= Android.OS.BuildVersionCodes.IceCreamSandwichMr1 ? "₸" : "〒"},{"LTL","Lt"},
			{"LVL","Ls"},{"MDL","MDL"},{"MXN","Mex$"},{"MYR","RM"},{"NOK","kr"},{"NPR","₨"},
			{"NZD","$"},{"PEN","S/."},{"PHP","₱"},{"PLN","zł"},{"PYG","₲"},{"RON","RON"},
			{"SAR","SR"},{"SEK","kr"},{"SGD","$"},{"THB","฿"},
			{"TRY","TL"},
			{"TWD","NT$"},{"UAH","грн."},{"VEF","BsF"},{"VND","₫"},
			{"ZAR","R"}
		};
			
		/// <summary>
		/// In each pattern, {0} is the formatted amount and {1} is the symbol. With "{1}{0}", USD
		/// 12.5 becomes "$12.50". The default pattern puts the amount first and adds a space.
		/// </summary>
		private Dictionary<string, string> _currencyFormats = new Dictionary<string, string> { {"USD","{1}{0}"},
			{"EUR",defaultCurrencyFormat},
			{"CNY","{1}{0}"},
			{"RUB",defaultCurrencyFormat},
			{"AED","{1} {0}"},{"ARS","{1}{0}"},{"AUD","{1}{0}"},{"AZN",defaultCurrencyFormat},{"BDT",defaultCurrencyFormat},{"BGN",defaultCurrencyFormat},
			{"BHD","{1} {0}"},{"BMD",defaultCurrencyFormat},{"BRL","{1}{0}"},{"BYR","{1}{0}"},{"CAD",defaultCurrencyFormat},{"CHF","{1} {0}"},
			{"CLP","{1}{0}"},{"COP","{1}{0}"},{"CRC","{1}{0}"},{"CZK",defaultCurrencyFormat},{"DKK","{1} {0}"},{"EGP","{1} {0}"},
			{"GBP","{1}{0}"},{"GEL","{1}{0}"},{"GTQ","{1}{0}"},
			{"HKD","{1}{0}"},{"HRK","{1} {0}"},{"HUF",defaultCurrencyFormat},{"IDR","{1}{0}"},{"ILS",defaultCurrencyFormat},{"INR","{1} {0}"},
			{"JMD",defaultCurrencyFormat},{"JPY","{1}{0}"},{"KRW","{1}{0}"},{"KWD","{1} {0}"},{"KZT",defaultCurrencyFormat},{"LTL",defaultCurrencyFormat},
			{"LVL",defaultCurrencyFormat},{"MDL",defaultCurrencyFormat},{"MXN","{1}{0}"},{"MYR",defaultCurrencyFormat},{"NOK",defaultCurrencyFormat},
			{"NPR",defaultCurrencyFormat},{"NZD","{1}{0}"},{"PEN","{1}{0}"},{"PHP","{1}{0}"},{"PLN",defaultCurrencyFormat},{"PYG","{1} {0}"},
			{"RON",defaultCurrencyFormat},{"SAR","{1}{0}"},{"SEK",defaultCurrencyFormat},{"SGD","{1}{0}"},{"THB","{1}{0}"},
			{"TRY",defaultCurrencyFormat},
			{"TWD","{1}{0}"},{"UAH",defaultCurrencyFormat},{"VEF",defaultCurrencyFormat},{"VND",defaultCurrencyFormat},
			{"ZAR","{1}{0}"}
		};

		/// <summary>
		/// Each value is the USD worth of one unit, as ConvertToAnotherCurrency multiplies by the
		/// source rate. USD is 1 and acts as the pivot.
		/// </summary>
		private Dictionary<string, decimal> _currencyRates = new Dictionary<string, decimal> { {"USD", 1},
			{"EUR", 1.3367304108841936975834587632m},
			{"GBP", 1.6030547811910376413293171468m},
			{"JPY", 0.0111937579844376093119439872m},
			{"AUD", 1.0520601441743221576491084842m},
			{"BRL", 0.4897639337839161524145361936m},
			{"CAD", 1.0131866239101911376566006576m},
			{"CHF", 1.0738716293854232665027222646m},
			{"CNY", 0.1607406931138687070018645920m},
			{"DKK", 0.1791215877337536719925485420m},
			{"HKD", 0.1289898994459238869300339437m},
			{"KRW", 0.0009464230077288167970511844m},
			{"NOK", 0.1806276811921426958681417927m},
			{"RUB", 0.0330613497315864730016554810m},
			{"SGD", 0.8170602173380178119127379688m},
			{"SEK", 0.1547173314354674010582665470m},
			{"UAH", 0.1233045622688039457459926017m},
			{"ILS", 0.2686727565824825362708221386m},
			{"INR", 0.0183857330094821292421792470m},
			{"IDR", 0.0001035732780942516830657690m},
			{"MXN", 0.0794091955848487254824108632m},
			{"NZD", 0.8389451774494892082287098785m},
			{"PLN", 0.3244277904845329050886498937m},
			{"TWD", 0.0345280022097921414266970513m},
			{"CZK", 0.0523368399016067409849793269m},
			{"ZAR", 0.1138582578547965637577779422m},
			{"ARS", 0.2020202020202020202020202020m},
			{"BYR", 0.0001151410477835348301669545m},
			{"MDL", 0.0823045267489711934156378601m},
			{"EGP", 0.1518948887369940001518948887m},
			{"TRY", 0.5687473339968718896630172046m},
			{"RON", 0.3086038760646833724231576349m},
			{"KZT", 0.0066315197006733605314945526m},
			{"THB", 0.0335739466174248782944435118m},
			{"SAR", 0.2666382252559726962457337884m},
			{"GEL", 0.6038647342995169082125603865m},
			{"LVL", 1.9138755980861244019138755981m},
			{"AED", 0.2722570106180234141029131500m},
			{"AZN", 1.2740476493820868900496878583m},
			{"BGN", 0.6825938566552901023890784983m},
			{"GTQ", 0.1270890258626167630425112792m},
			{"HUF", 0.0045590279944424172219908490m},
			{"PEN", 0.3927729772191673212882953653m},
			{"BMD", 1},
			{"HRK", 0.1766940542450746532379185440m},
			{"JMD", 0.0107898144151920586965904186m},
			{"LTL", 0.3871317409314389686810421586m},
			{"MYR", 0.3316749585406301824212271973m},
			{"PHP", 0.0246123547966439872841745684m},
			{"COP", 0.0005635390250774866159481544m},
			{"CLP", 0.0021063717746182201158504476m},
			{"CRC", 0.0020060180541624874623871615m},
			{"BHD", 2.6523088348407288544678142323m},
			{"KWD", 3.5536602700781805259417199716m},
			{"PYG", 0.0002389486260454002389486260m},
			{"NPR", 0.0115460107199398369710213951m},
			{"VEF", 0.2329536189344701469937335477m},
			{"VND", 0.0000480192076830732292917167m},
			{"BDT", 0.0125580815983202912842003498m}
		};
		public Dictionary<string, string> Names { get { return _names; } }

		public Dictionary<string, string> Available { get { return _available; } }

		/// <summary>
		/// The setter replaces the whole dictionary, so code that already holds the previous
		/// instance keeps its old values.
		/// </summary>
		public Dictionary<string, decimal> CurrencyRates {
			get { return _currencyRates; }
			set { _currencyRates = value; }
		}

		const string defaultCurrencyCodeForRates = "USD";
		const string defaultCurrencyFormat = "{0} {1}";
		const int currencyUpdateDelaySeconds = 3;

        public CurrencyService(ISettingsService settingsService)
        {
            _settingsService = settingsService;

			InitDefaults();

			// Cloning gives a writable copy, so changing the grouping does not touch the culture's
			// own NumberFormat. The decimal separator still follows the culture.
			_amountNumberFormatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
			_amountNumberFormatInfo.NumberGroupSeparator = " ";
			_amountNumberFormatInfo.NumberGroupSizes = new[] { 3 };
		}

		/// <summary>
		/// Queues the update on the thread pool and returns without waiting; rates change only when
		/// the updater calls back.
		/// </summary>
		public void UpdateRatesDelayed ()
		{
			UpdateTask ();
		}

		/// <summary>
		/// A null or unknown code yields an empty symbol, so ToMoney prints the bare amount inside
		/// the pattern.
		/// </summary>
		public string GetSymbol(string currencyCode)
		{
			if(currencyCode!=null && _available.ContainsKey(currencyCode))
			{
				return _available[currencyCode];
			}

			return string.Empty;
		}

		/// <summary>
		/// An unknown or null code falls back to the amount-first pattern.
		/// </summary>
		public string GetFormat(string currencyCode)
		{
			if(currencyCode!=null && _currencyFormats.ContainsKey(currencyCode))
			{
				return _currencyFormats[currencyCode];
			}

			return defaultCurrencyFormat;
		}

		/// <summary>
		/// When the codes match, the amount comes back unchanged and no rate lookup happens.
		/// </summary>
		public decimal ConvertToDefault(decimal amount, string currencyId)
		{
			if (currencyId == DefaultCurrencyCode)
				return amount;
			
			return ConvertToAnotherCurrency(amount, currencyId, DefaultCurrencyCode);
		}

		/// <summary>
		/// Ids other than USD reach Dictionary.ContainsKey, so they must not be null. A currency
		/// missing from CurrencyRates skips its step and behaves like a rate of 1.
		/// </summary>
		public decimal ConvertToAnotherCurrency(decimal amount, string sourceCurrencyId, string destinationCurrencyId)
		{
			decimal result = amount;

			if (sourceCurrencyId == DefaultCurrencyCode && destinationCurrencyId == DefaultCurrencyCode)
			{
				return result;
			}

			// Example: 10 EUR to GBP gives 10 × 1.3367 = 13.367, then 13.367 / 1.6031 ≈ 8.34.
			if (sourceCurrencyId != defaultCurrencyCodeForRates && CurrencyRates.ContainsKey (sourceCurrencyId)) 
			{
				result *= CurrencyRates [sourceCurrencyId];
			}

			if (destinationCurrencyId != defaultCurrencyCodeForRates && CurrencyRates.ContainsKey (destinationCurrencyId)) 
			{
				result /= CurrencyRates [destinationCurrencyId];

			}

			return result;
		}

		/// <summary>
		/// Uses whichever side of the transfer is already in the default currency, so no rate error
		/// is added. It converts the source amount only when neither side matches.
		/// </summary>
		public decimal DefaultAmountForTransaction(decimal srcAmount, string srcCurrencyId, 
			decimal dstAmount, string dstCurrencyId)
		{
			if (srcCurrencyId == DefaultCurrencyCode)
				return srcAmount;

			if (dstCurrencyId == DefaultCurrencyCode)
				return dstAmount;

			return ConvertToDefault (srcAmount, srcCurrencyId);
		}

		#endregion

		#region Private

		/// <summary>
		/// A stored id is kept as-is even if it is not in _available; only a null setting triggers
		/// the fallback. The system code is used only if it has a symbol, and otherwise USD is
		/// used.
		/// </summary>
		private void InitDefaults()
		{
			string settingsValue = _settingsService.CurrencyId;

			DefaultCurrencyCode = settingsValue;

			if (settingsValue == null) 
			{
				var systemValue = _settingsService.SystemCurrencyIsoCode;
				
				if(!String.IsNullOrEmpty(systemValue))
				{
					if(_available.ContainsKey(systemValue))
					{
						DefaultCurrencyCode = systemValue;
					}
					else
					{
						DefaultCurrencyCode = defaultCurrencyCodeForNotAvailable;
					}
				}
				else
				{
					DefaultCurrencyCode = defaultCurrencyCodeForNotAvailable;
				}
			}

			// The id is written and saved even when unchanged, so a resolved fallback becomes the
			// stored choice.
			_settingsService.CurrencyId = DefaultCurrencyCode;

			_settingsService.Save ();

			// Stored rates override the built-in table only after the default currency is settled.
			LoadCurrencyRates ();
		}

		private void UpdateTask()
		{
			// The lambda ignores its state argument. UpdateRatesDictionary is handed to the
			// updater as the completion callback.
			ThreadPool.QueueUserWorkItem((state) =>
				{
					CurrencyRatesUpdater.Update(UpdateRatesDictionary);
				});
		}

		/// <summary>
		/// A null result leaves everything as it was. Only currencies already in the table are
		/// considered, and a missing or non-positive new rate keeps the old value. Fetched codes
		/// that are not in the table are dropped.
		/// </summary>
		private void UpdateRatesDictionary(Dictionary<string, decimal> newRates)
		{
			if (newRates != null) 
			{
				// The merge builds a new dictionary instead of editing the live one, so code
				// holding or enumerating the current table is not changed underneath it.
				Dictionary<string, decimal> currencyRates = new Dictionary<string, decimal> ();

				foreach (var currency in CurrencyRates) 
				{
					if (newRates.ContainsKey (currency.Key) && newRates[currency.Key] > 0) 
					{
						currencyRates.Add (currency.Key, newRates [currency.Key]);
					} 
					else 
					{
						currencyRates.Add (currency.Key, currency.Value);
					}
				}

				CurrencyRates = currencyRates;

				SaveCurrencyRates ();
			}
		}

		/// <summary>
		/// The indexer assignment replaces the built-in value for each code in Available that has a
		/// stored rate; codes without one keep their table value.
		/// </summary>
		private void LoadCurrencyRates ()
		{
			foreach (var currency in Available) 
			{
				decimal rate;
				if (_settingsService.TryGetCurrency (currency.Key, out rate)) 
				{
					CurrencyRates [currency.Key] = rate;
				}
			}
		}

		/// <summary>
		/// Every entry is written, including unchanged ones.
		/// </summary>
		private void SaveCurrencyRates ()
		{
			foreach (var currency in CurrencyRates) 
			{
				_settingsService.SaveCurrency (currency.Key, currency.Value);
			}
		}

		#endregion

		#region Parsing and formatting with fixed separators
		public string FormatAmountForCategory(decimal amount, string currencyId)
		{
			return ToMoney(amount, currencyId);
		}

		public string FormatAmountForBottomBar(decimal amount)
		{
			return ToMoney(amount, DefaultCurrencyCode);
		}

		public string FormatAmountForPieStatistics(decimal amount)
		{
			return ToMoney(amount, DefaultCurrencyCode);
		}

		/// <summary>
		/// Chart values print as plain numbers with no symbol; the axis labels below add the
		/// default symbol.
		/// </summary>
		public string FormatAmountForChartStatistics(decimal amount)
		{
			return ToMoneyWithoutCurrency(amount);
		}

		public string FormatAmountForChartStatisticsAxisLabel(decimal amount)
		{
			return ToMoney(amount, DefaultCurrencyCode);
		}

		public string FormatAmountForDayStatistics(decimal amount)
		{
			return ToMoneyWithSign(amount, DefaultCurrencyCode);
		}

		public string FormatAmountForRecurringTransactionNotification(decimal amount, string currencyId)
		{
			return ToMoney(amount, currencyId);
		}

		public string FormatAmountForTransactionHistoryItem(decimal amount, string currencyId)
		{
			return ToMoneyWithSign(amount, currencyId);
		}

		public string FormatAmountForTransactionHistoryBar(decimal amount, string currencyId)
		{
			return ToMoney(amount, currencyId);
		}

		/// <summary>
		/// The pattern is applied to the absolute value, and the minus goes in front of the whole
		/// string, so -12.5 USD prints as "-$12.50" rather than "$-12.50".
		/// </summary>
		private string ToMoney(decimal amount, string currencyId)
		{
			var roundedAmountString = GetRoundedAmount(Math.Abs(amount));
			var result = string.Format(GetFormat(currencyId), roundedAmountString, 
				GetSymbol(currencyId));

			if (amount < 0)
				result = "-" + result;

			return result;
		}

		private string ToMoneyWithSign (decimal amount, string currencyId)
		{
			// Zero counts as non-negative, so 0 prints as "+$0".
			return (amount >= 0 ? "+" : string.Empty) + ToMoney(amount, currencyId);
		}

		private string ToMoneyWithoutCurrency(decimal amount)
		{
			var roundedAmountString = GetRoundedAmount(Math.Abs(amount));
			if (amount < 0)
				roundedAmountString = "-" + roundedAmountString;

			return roundedAmountString;
		}

		/// <summary>
		/// Shortens large magnitudes into bands, each followed by a compact format and suffix.
		/// Callers pass a non-negative value.
		/// </summary>
		private string GetRoundedAmount(decimal amount)
		{
			string format;
			string postfix = string.Empty;

			// Rounding comes first so the band thresholds compare the value that will actually be
			// shown.
			amount = Math.Round(amount, 2);

			// After rounding to cents, this band covers values up to 99 999.99.
			if (amount < 99999.995m)
			{
				// Whole values drop the decimals: 5.00 prints as "5", and 5.1 prints as "5.10".
				if(amount == Math.Truncate(amount))
				{
					format = "##,##0";
				}
				else
				{
					format = "##,##0.00";
				}
			}
			else if (amount < 999999.5m)
			{
				amount = amount/1;
				// Values up to just under 999 999.5 print as whole units; 123456.78 becomes "123
				// 457".
				format = "###,##0";
			}
			else if (amount < 99999500)
			{
				amount = amount/1000;
				format = "##,##0";
				postfix = "k";
			}
			else if (amount < 999950000)
			{
				amount = amount/1000000;
				format = "#,##0.#";
				postfix = "M";
			}
			else if (amount < 99999500000)
			{
				amount = amount/1000000;
				format = "##,##0";
				postfix = "M";
			}
			else
			{
				// Anything at or above 99 999 500 000 is clamped to the fixed text "99 999M+".
				amount = 99999;
				format = "##,##0";
				postfix = "M+";
			}

			// The cloned format info supplies the space group separator; the decimal separator
			// comes from the culture.
			return amount.ToString(format, _amountNumberFormatInfo) + postfix;
		}

		#endregion
    }
}
