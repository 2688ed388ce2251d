/*
 * Extension methods turn a ForecastLength value into a localized label from Text.Current or into
 * its number of months. Only ToMonths handles None, returning 0. ToLocalString throws on None, and
 * both methods throw a plain Exception for any value they have no case for.
 */
using System;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
	public static class ForecastLengthHelper
	{
		/// <summary>
		/// Label keys follow the month count, so Month12 takes the one-year label and Month18 the
		/// one-and-a-half-year label.
		/// </summary>
		public static string ToLocalString(this ForecastLength forecastLength)
		{
			switch (forecastLength)
			{
				case ForecastLength.Month1:
					return Text.Current.BarForecastOptions_1_Month;
				case ForecastLength.Month3:
					return Text.Current.BarForecastOptions_3_Month;
				case ForecastLength.Month6:
					return Text.Current.BarForecastOptions_6_Month;
				case ForecastLength.Month12:
					return Text.Current.BarForecastOptions_1_Year;
				case ForecastLength.Month18:
					return Text.Current.BarForecastOptions_1_5_Year;
				case ForecastLength.Month24:
					return Text.Current.BarForecastOptions_2_Year;
				case ForecastLength.Month36:
					return Text.Current.BarForecastOptions_3_Year;

				default:
					throw new Exception("Invalid ForecastLength");
			}
		}

		internal static int ToMonths(this ForecastLength forecastLength)
		{
			switch (forecastLength)
			{
				case ForecastLength.None:
					return 0;
				case ForecastLength.Month1:
					return 1;
				case ForecastLength.Month3:
					return 3;
				case ForecastLength.Month6:
					return 6;
				case ForecastLength.Month12:
					return 12;
				case ForecastLength.Month18:
					return 18;
				case ForecastLength.Month24:
					return 24;
				case ForecastLength.Month36:
					return 36;
				// This covers undefined enum values cast from integers, since every named option
				// above has its own case.
				default:
					throw new Exception("Invalid ForecastLength");
			}
		}
	}
}
