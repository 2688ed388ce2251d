// Stands in for Android's android.content.Context: shared preferences and the telephony service.
using Android.Telephony;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public class Context
    {
        public const string TelephonyService = "phone";

        /// <summary>
        /// Opens the preferences file of that name under the current MyDocuments folder; the mode
        /// is ignored, as every file here is private to the user.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(name);
        }

        /// <summary>
        /// Gives null for a service that does not exist here, as Android does for an unknown name.
        /// </summary>
        public object GetSystemService(string name)
        {
            return name == TelephonyService ? new TelephonyManager() : null;
        }
    }
}
