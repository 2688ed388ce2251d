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
		private NumberFormatInfo _amountNumberFormatInfo;

        #region ICurrencyService implemetntation

		public string DefaultCurrencyCode{ get; set; }
		const string defaultCurrencyCodeForNotAvailable = "USD";

		public string DefaultCurrencyCodeForNotAvailable { 
			get {
				return defaultCurrencyCodeForNotAvailable;
			}
		}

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
		/// The KRW and KZT symbols fall back to plain characters on older Android versions, so the
		/// symbol glyph is only used on versions that can render it.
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
		/// {0} is the amount and {1} is the symbol; every code in Available has a pattern here.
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
		/// Rates are built-in USD values per unit of each currency, with USD and BMD fixed at 1.
		/// Stored and downloaded rates replace them at run time.
		/// </summary>
		private Dictionary<string, decimal> _currencyRates = new Dictionary<string, decimal> { {"USD", 1},
			{"EUR", new decimal(-1827462672, -1056382020, 724643007, false, 28)},
			{"GBP", new decimal(-1645751540, 817327899, 869017738, false, 28)},
			{"JPY", new decimal(2097374208, 1556934701, 6068148, false, 28)},
			{"AUD", new decimal(554445866, -216438231, 570322946, false, 28)},
			{"BRL", new decimal(-1730145264, -2118345232, 265501560, false, 28)},
			{"CAD", new decimal(962966320, 1667913962, 549249569, false, 28)},
			{"CHF", new decimal(-1452303242, -965885815, 582146976, false, 28)},
			{"CNY", new decimal(1087549344, 1462183422, 87137704, false, 28)},
			{"DKK", new decimal(-1966923924, 1202566391, 97102007, false, 28)},
			{"HKD", new decimal(272294637, -1700898440, 69925564, false, 28)},
			{"KRW", new decimal(1947278308, -255400556, 513056, false, 28)},
			{"NOK", new decimal(-84367161, 772106700, 97918462, false, 28)},
			{"RUB", new decimal(-33939654, -1708776141, 17922593, false, 28)},
			{"SGD", new decimal(-87380248, 1480383589, 442929231, false, 28)},
			{"SEK", new decimal(-643839746, 1854338352, 83872433, false, 28)},
			{"UAH", new decimal(91354113, 621076747, 66843537, false, 28)},
			{"ILS", new decimal(576970, 804010743, 145647793, false, 28)},
			{"INR", new decimal(-1350974762, -705192880, 9966925, false, 28)},
			{"IDR", new decimal(-1937711974, 801271746, 56147, false, 28)},
			{"MXN", new decimal(-1691827624, 791174454, 43047811, false, 28)},
			{"NZD", new decimal(1075329953, -27974790, 454793091, false, 28)},
			{"PLN", new decimal(749234809, -1593427200, 175872657, false, 28)},
			{"TWD", new decimal(-1008639599, -2131504357, 18717667, false, 28)},
			{"CZK", new decimal(912964341, -1025749725, 28371857, false, 28)},
			{"ZAR", new decimal(-629561122, 1120095653, 61722685, false, 28)},
			{"ARS", new decimal(-856824284, -179822718, 109515370, false, 28)},
			{"BYR", new decimal(-1137875799, 373982485, 62418, false, 28)},
			{"MDL", new decimal(605360617, 1517467521, 44617373, false, 28)},
			{"EGP", new decimal(-1128623593, 768998590, 82342384, false, 28)},
			{"TRY", new decimal(-823817842, -1901065706, 308318547, false, 28)},
			{"RON", new decimal(607185693, 1861389595, 167294496, false, 28)},
			{"KZT", new decimal(-374414858, 142486569, 3594954, false, 28)},
			{"THB", new decimal(1423604654, -297374074, 18200472, false, 28)},
			{"SAR", new decimal(-1817550820, -1953770114, 144544871, false, 28)},
			{"GEL", new decimal(-1954261991, 1750023372, 327355728, false, 28)},
			{"LVL", new decimal(-1335755379, -1477532727, 1037514040, false, 28)},
			{"AED", new decimal(-233282324, 829938077, 147590821, false, 28)},
			{"AZN", new decimal(106703863, -1481529970, 690662614, false, 28)},
			{"BGN", new decimal(1531822807, 667705340, 370034871, false, 28)},
			{"GTQ", new decimal(-832683816, -130318857, 68895098, false, 28)},
			{"HUF", new decimal(-1238253174, 120251999, 2471454, false, 28)},
			{"PEN", new decimal(-49764939, -1729538767, 212922657, false, 28)},
			{"BMD", 1},
			{"HRK", new decimal(-1049931488, -1121455677, 95786038, false, 28)},
			{"JMD", new decimal(1823206202, 493205359, 5849170, false, 28)},
			{"LTL", new decimal(-1119508142, 1193918465, 209864537, false, 28)},
			{"MYR", new decimal(-1855454363, 1307368410, 179801355, false, 28)},
			{"PHP", new decimal(-49445612, 1160726586, 13342384, false, 28)},
			{"COP", new decimal(-566218040, 505237133, 305495, false, 28)},
			{"CLP", new decimal(-13004772, 1834172701, 1141866, false, 28)},
			{"CRC", new decimal(-1589073281, -1863225290, 1087464, false, 28)},
			{"BHD", new decimal(-1869586061, 1797046953, 1437819500, false, 28)},
			{"KWD", new decimal(-859298716, -1945216987, 1926443092, false, 28)},
			{"PYG", new decimal(1471744692, 1330303519, 129534, false, 28)},
			{"NPR", new decimal(346721087, -201649371, 6259104, false, 28)},
			{"VEF", new decimal(-1979745099, -564545805, 126284409, false, 28)},
			{"VND", new decimal(-785971281, 1136643811, 26031, false, 28)},
			{"BDT", new decimal(-252726230, -1393396708, 6807749, false, 28)}
		};
		public Dictionary<string, string> Names { get { return _names; } }

		public Dictionary<string, string> Available { get { return _available; } }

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

			// A clone is taken so the separator changes stay local and do not alter the culture's
			// shared number format.
			_amountNumberFormatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
			_amountNumberFormatInfo.NumberGroupSeparator = " ";
			_amountNumberFormatInfo.NumberGroupSizes = new[] { 3 };
		}

		/// <summary>
		/// Despite the name, the update is queued at once and no delay is applied.
		/// </summary>
		public void UpdateRatesDelayed ()
		{
			UpdateTask ();
		}

		public string GetSymbol(string currencyCode)
		{
			if(currencyCode!=null && _available.ContainsKey(currencyCode))
			{
				return _available[currencyCode];
			}

			return string.Empty;
		}

		public string GetFormat(string currencyCode)
		{
			if(currencyCode!=null && _currencyFormats.ContainsKey(currencyCode))
			{
				return _currencyFormats[currencyCode];
			}

			return defaultCurrencyFormat;
		}

		public decimal ConvertToDefault(decimal amount, string currencyId)
		{
			if (currencyId == DefaultCurrencyCode)
				return amount;
			
			return ConvertToAnotherCurrency(amount, currencyId, DefaultCurrencyCode);
		}

		public decimal ConvertToAnotherCurrency(decimal amount, string sourceCurrencyId, string destinationCurrencyId)
		{
			decimal result = amount;

			// This shortcut only catches the case where both sides equal the default currency;
			// other same-currency pairs still go through multiply then divide.
			if (sourceCurrencyId == DefaultCurrencyCode && destinationCurrencyId == DefaultCurrencyCode)
			{
				return result;
			}

			// Rates are units of USD per one unit of each currency, so multiplying converts to USD
			// and dividing converts out of USD. Example: 10 EUR at rate 1.3 gives 13 USD, and at a
			// destination rate of 0.02 that is 650. A code missing from the table is treated as
			// already in USD.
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

		public decimal DefaultAmountForTransaction(decimal srcAmount, string srcCurrencyId, 
			decimal dstAmount, string dstCurrencyId)
		{
			// When either side of a transfer is already in the default currency, the recorded
			// amount is used as it is and no rate is applied; otherwise the source amount is
			// converted.
			if (srcCurrencyId == DefaultCurrencyCode)
				return srcAmount;

			if (dstCurrencyId == DefaultCurrencyCode)
				return dstAmount;

			return ConvertToDefault (srcAmount, srcCurrencyId);
		}

		#endregion

		#region Private

		private void InitDefaults()
		{
			// A stored currency is kept even when it has no entry in Available. Only when none is
			// stored is the system currency used if known, with USD as the fallback; the choice is
			// then saved.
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

			_settingsService.CurrencyId = DefaultCurrencyCode;

			_settingsService.Save ();

			// Rates are loaded after the default is settled and saved, so stored rates replace the
			// built-in table before any conversion runs.
			LoadCurrencyRates ();
		}

		private void UpdateTask()
		{
			// The update runs on a pool thread; its callback replaces CurrencyRates and writes
			// settings from that thread.
			ThreadPool.QueueUserWorkItem((state) =>
				{
					CurrencyRatesUpdater.Update(UpdateRatesDictionary);
				});
		}

		/// <summary>
		/// A null result leaves the rates untouched. Only codes already in the table are refreshed,
		/// and a missing or non-positive new rate keeps the old one, so a later division never hits
		/// zero. The new dictionary is built completely before it replaces the old one, so readers
		/// see either the whole old table or the whole new one.
		/// </summary>
		private void UpdateRatesDictionary(Dictionary<string, decimal> newRates)
		{
			if (newRates != null) 
			{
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
		/// Stored rates override the built-in ones, but only for codes that have a symbol in
		/// Available.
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

		private string ToMoney(decimal amount, string currencyId)
		{
			// The sign is stripped before rounding and formatting and added back in front, so a
			// negative amount reads "-$5" rather than "$-5".
			var roundedAmountString = GetRoundedAmount(Math.Abs(amount));
			// Placeholder {0} is the rounded amount and {1} is the symbol; an unknown code gives
			// the default "amount symbol" order with an empty symbol.
			var result = string.Format(GetFormat(currencyId), roundedAmountString, 
				GetSymbol(currencyId));

			if (amount < 0)
				result = "-" + result;

			return result;
		}

		private string ToMoneyWithSign (decimal amount, string currencyId)
		{
			// Zero counts as positive here and gets a "+" prefix; negatives get their "-" from
			// ToMoney.
			return (amount >= 0 ? "+" : string.Empty) + ToMoney(amount, currencyId);
		}

		private string ToMoneyWithoutCurrency(decimal amount)
		{
			var roundedAmountString = GetRoundedAmount(Math.Abs(amount));
			if (amount < 0)
				roundedAmountString = "-" + roundedAmountString;

			return roundedAmountString;
		}

		private string GetRoundedAmount(decimal amount)
		{
			string format;
			string postfix = string.Empty;

			amount = Math.Round(amount, 2);

			// Amounts below 99999.995 keep full precision; the bound sits just under 100000 so a
			// value that Round(…, 2) leaves at 99999.995 or more is handled by the next band
			// rather than shown with five integer digits and cents.
			if (amount < 99999.995m)
			{
				// Whole amounts drop the decimal part: 1500 prints as "1 500" and 1500.5 as "1
				// 500.50".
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
				amount = 99999;
				format = "##,##0";
				postfix = "M+";
			}

			// The format info uses a space as group separator in groups of three, while the
			// decimal separator comes from the current culture.
			return amount.ToString(format, _amountNumberFormatInfo) + postfix;
		}

		#endregion
    }
}
