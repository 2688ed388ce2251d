/*
 * Downloads exchange rates in one blocking request, parses the XML reply into a dictionary keyed
 * by currency code, and passes it to the caller's delegate on the calling thread. The delegate is
 * called once per Update: with the full dictionary on success, or with null if anything fails
 * before that call.
 */
using System;
using System.Globalization;
using System.Net;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Logic
{
	public static class CurrencyRatesUpdater
	{
		private const string rateCurrency = "EUR";
		private const string baseCurrency = "USD";
		
		private static readonly Uri webServiceUri = new Uri(@"http://query.yahooapis.com/v1/public/yql?q=select%20*%20from%20yahoo.finance.xchange%20where%20pair%20in%20(%22EURUSD%22%2C%22GBPUSD%22%2C%22JPYUSD%22%2C%22AUDUSD%22%2C%22BRLUSD%22%2C%22CADUSD%22%2C%22CHFUSD%22%2C%22CNYUSD%22%2C%22DKKUSD%22%2C%22HKDUSD%22%2C%22KRWUSD%22%2C%22NOKUSD%22%2C%22RUBUSD%22%2C%22SGDUSD%22%2C%22SEKUSD%22%2C%22UAHUSD%22%2C%22ILSUSD%22%2C%22INRUSD%22%2C%22IDRUSD%22%2C%22MXNUSD%22%2C%22NZDUSD%22%2C%22PLNUSD%22%2C%22TWDUSD%22%2C%22CZKUSD%22%2C%22ZARUSD%22%2C%22ARSUSD%22%2C%22BYRUSD%22%2C%22MDLUSD%22%2C%22EGPUSD%22%2C%22TRYUSD%22%2C%22RONUSD%22%2C%22KZTUSD%22%2C%22THBUSD%22%2C%22SARUSD%22%2C%22GELUSD%22%2C%22LVLUSD%22%2C%22AEDUSD%22%2C%22AZNUSD%22%2C%22BGNUSD%22%2C%22GTQUSD%22%2C%22HUFUSD%22%2C%22PENUSD%22%2C%22BMDUSD%22%2C%22HRKUSD%22%2C%22JMDUSD%22%2C%22LTLUSD%22%2C%22MYRUSD%22%2C%22PHPUSD%22%2C%22COPUSD%22%2C%22CLPUSD%22%2C%22CRCUSD%22%2C%22BHDUSD%22%2C%22KWDUSD%22%2C%22PYGUSD%22%2C%22NPRUSD%22%2C%22VEFUSD%22%2C%22VNDUSD%22%2C%22BDTUSD%22%20)&env=store%3A%2F%2Fdatatables.org%2Falltableswithkeys");
		
		/// <summary>
		/// Download currency rates from the web service.
		/// </summary>
		public static void Update(CurrencyUpdateCompletedEventHandler callback)
		{
			var wc = new WebClient();
			var notified = false;
			try
			{
				var response = wc.DownloadString(webServiceUri);
				
				var dict = new Dictionary<string, Decimal>();
				var xml = XDocument.Parse(response);
				// A reply without a query or results element throws NullReferenceException here,
				// which the catch turns into a null callback.
				var results = xml.Element("query").Element("results");
				foreach (var item in results.Elements())
				{
					// The key is the first space-separated token of Name, so a Name of "X Y"
					// becomes "X".
					var code = item.Element("Name").Value.Split(' ')[0];
					// The invariant culture makes "1.25" parse as 1.25 even on a device whose
					// locale uses a comma as the decimal separator.
					var value = decimal.Parse(item.Element("Rate").Value, CultureInfo.InvariantCulture.NumberFormat);
					// Add throws on a repeated code, so a duplicate entry discards every rate and
					// yields null.
					dict.Add(code, value);
				}
				
				// Set before the call, so an exception thrown by the callback itself is only
				// logged and does not trigger a second call with null.
				notified = true;
				callback(dict);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Currency rates update failed with exception {0}", ex);
				
				// Any failure before the callback, whether network, XML shape or number format,
				// reaches it as null rather than a partial dictionary.
				if (!notified)
					callback(null);
			}
			finally
			{
				wc.Dispose();
			}
		}
	}
}
