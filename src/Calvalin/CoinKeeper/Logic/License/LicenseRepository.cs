/*
 * Keeps license bytes and start dates in the app's private Android shared preferences. License
 * bytes are stored as Base64 text and dates as UTC tick counts. Each save opens an editor, writes
 * one value and commits it.
 */
using System;

using Android.App;
using Android.Content;

namespace Calvalin.CoinKeeper.Logic.License
{
	public class LicenseRepository : ILicenseRepository
	{
		private readonly ISharedPreferences _preferences;
		private const string PreferencesKey = "_Preferences_Key_";
		private const string LicenseKey = "BC6E1E86819E11E1";
		private const string StartDateKey = "C9BD9116819E11E1";

		/// <summary>
		/// Joined at compile time into one constant key, distinct from StartDateKey.
		/// </summary>
		private const string FirstStartDateKey = "819E11E1" + "C9BD9116";

		public LicenseRepository ()
		{
			this._preferences = Application.Context.GetSharedPreferences (PreferencesKey, FileCreationMode.Private);
		}

		public byte[] GetLicense ()
		{
			var license = this._preferences.GetString (LicenseKey, string.Empty);
			try
			{
				Console.WriteLine("***GetLicense " + license + " **********************");
				// If no license is stored, the empty-string default decodes to an empty array, not
				// null. Malformed Base64 throws, is logged, and gives null.
				return Convert.FromBase64String(license);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return null;
		}

		public void SaveLicense (byte[] bytes)
		{
			var license = Convert.ToBase64String (bytes);
			Console.WriteLine("***SaveLicense " + license + " **********************");
			var editor = this._preferences.Edit ();
			editor.PutString (LicenseKey, license);
			editor.Commit ();
		}

		public void SaveLastStartDate (DateTime startDate)
		{
			var editor = this._preferences.Edit ();
			editor.PutLong (StartDateKey, startDate.Ticks);

			editor.Commit ();
		}

		public void SaveFirstStartDate (DateTime firstStartDate)
		{
			var editor = this._preferences.Edit ();

			editor.PutLong (FirstStartDateKey, firstStartDate.Ticks);

			editor.Commit ();
		}

		public DateTime GetLastStartDate ()
		{
			// A missing value reads as 0 ticks, which equals default(DateTime).
			var ticks = this._preferences.GetLong (StartDateKey, 0);
			return new DateTime (ticks, DateTimeKind.Utc);
		}

		public DateTime GetFirstStartDate ()
		{
			var ticks = this._preferences.GetLong (FirstStartDateKey, 0);
			return new DateTime (ticks, DateTimeKind.Utc);
		}
	}
}
