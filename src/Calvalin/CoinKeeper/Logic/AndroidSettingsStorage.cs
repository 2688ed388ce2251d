/*
 * Stores app settings by key in one private Android shared-preferences file, named by SHARED_PREF,
 * which each method fetches afresh from the application context. Every setter opens an editor,
 * puts one value and commits it before returning. Every getter reads one key and falls back to 0,
 * null, false or an empty string when the key is absent. String arrays have no native slot here,
 * so they are joined into one string with a '#' separator and split again on read.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Calvalin.CoinKeeper.Logic
{
    public class AndroidSettingsStorage : ISettingsStorage
    {
        private const string SHARED_PREF = "SHARED_PREF";

        /// <summary>
        /// Arrays are split on this character when read, so an element that itself contains '#'
        /// comes back as two or more elements.
        /// </summary>
        private const char separator = '#';

        public AndroidSettingsStorage()
        {
        }

        public void SetInt(string key, int value)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            ISharedPreferencesEditor editor = app_preferences.Edit();
            editor.PutInt(key, value);
            // Commit writes to storage synchronously, so a later read through any getter here sees
            // the new value.
            editor.Commit();
        }

        public int GetInt(string key)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            return app_preferences.GetInt(key, 0);
        }

        public void SetString(string key, string value)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            ISharedPreferencesEditor editor = app_preferences.Edit();
            editor.PutString(key, value);
            editor.Commit();
        }

        public string GetString(string key)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            return app_preferences.GetString(key, null);
        }

        public void SetBool(string key, bool value)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            ISharedPreferencesEditor editor = app_preferences.Edit();
            editor.PutBoolean(key, value);
            editor.Commit();
        }

        public bool GetBool(string key)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            return app_preferences.GetBoolean(key, false);
        }

        public void SetStringArray(string key, string[] value)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            ISharedPreferencesEditor editor = app_preferences.Edit();

            // For example, {"a", "b"} is saved as "a#b", and an empty array is saved as an empty
            // string.
            string text = string.Join(separator.ToString(), value);
            editor.PutString(key, text);
            editor.Commit();
        }

        public string[] GetStringArray(string key)
        {
            ISharedPreferences app_preferences = Android.App.Application.Context.GetSharedPreferences(SHARED_PREF, FileCreationMode.Private);
            string prefsLine = app_preferences.GetString(key, string.Empty);
            // An absent key reads as an empty string, and splitting it yields a one-element array
            // holding "". The result is therefore never null or empty, and a saved empty array
            // reads back the same way.
            return prefsLine.Split(separator);
        }
    }
}
