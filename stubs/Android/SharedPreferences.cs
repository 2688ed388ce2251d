// Stands in for Android's shared preferences: one small text file per name under <MyDocuments>/shared_prefs/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Android.Content
{
    /// <summary>
    /// Keeps preferences as typed values in a dictionary that is loaded from a tab-separated text
    /// file and rewritten whole on each commit. Unlike Android's interfaces, these offer only int,
    /// long, bool and string values. They have no Contains, GetAll, float or string-set access, and
    /// no change listeners.
    /// </summary>
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        bool GetBoolean(string key, bool defValue);
        string GetString(string key, string defValue);
    }

    /// <summary>
    /// Unlike Android's editor, this one has no Remove, Clear or Apply. Here a key is removed only
    /// by calling PutString with null.
    /// </summary>
    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>
    /// Values are read from the file when the preferences are opened. Commit merges the editor's
    /// changes into the file as it is on disk, so editors of separate instances lose nothing.
    /// Each line is "type TAB key TAB value" with tab, line breaks and backslash escaped. As on
    /// Android, reading a key stored with another type throws, a null string removes the key, and
    /// Commit answers false when the file cannot be written.
    /// </summary>
    internal class SharedPreferences : ISharedPreferences
    {
        private static readonly object _fileLock = new object();

        private readonly string _path;
        private Dictionary<string, object> _values;

        /// <summary>
        /// On Android, every caller of one name shares a single instance. Here each call builds a
        /// new one, which reads the file only at this point and refreshes its values only on its
        /// own Commit. So it does not see values committed through another instance.
        /// </summary>
        public SharedPreferences(string name)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            _path = Path.Combine(Path.Combine(folder, "shared_prefs"), name + ".txt");
            lock (_fileLock)
            {
                _values = Load(_path);
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        public int GetInt(string key, int defValue)
        {
            return (int)Get(key, defValue);
        }

        public long GetLong(string key, long defValue)
        {
            return (long)Get(key, defValue);
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return (bool)Get(key, defValue);
        }

        public string GetString(string key, string defValue)
        {
            return (string)Get(key, defValue);
        }

        private object Get(string key, object defValue)
        {
            lock (_fileLock)
            {
                object value;
                return _values.TryGetValue(key, out value) ? value : defValue;
            }
        }

        private bool Commit(Dictionary<string, object> changes)
        {
            lock (_fileLock)
            {
                var values = Load(_path);
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        values.Remove(change.Key);
                    }
                    else
                    {
                        values[change.Key] = change.Value;
                    }
                }
                var text = new StringBuilder();
                foreach (var item in values)
                {
                    text.Append(TypeLetter(item.Value)).Append('\t').Append(Escape(item.Key)).Append('\t')
                        .Append(Escape(Convert.ToString(item.Value, CultureInfo.InvariantCulture))).Append('\n');
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    var temp = _path + ".tmp";
                    File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
                    File.Delete(_path);
                    File.Move(temp, _path);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    return false;
                }
                _values = values;
                return true;
            }
        }

        private static Dictionary<string, object> Load(string path)
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return values;
            }
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                var key = Unescape(parts[1]);
                var value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "l": values[key] = long.Parse(value, CultureInfo.InvariantCulture); break;
                    case "b": values[key] = bool.Parse(value); break;
                    case "s": values[key] = value; break;
                }
            }
            return values;
        }

        private static string TypeLetter(object value)
        {
            if (value is int) return "i";
            if (value is long) return "l";
            if (value is bool) return "b";
            return "s";
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            var result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    c = text[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        private class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences _preferences;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

            public Editor(SharedPreferences preferences)
            {
                _preferences = preferences;
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                return Put(key, value);
            }

            public ISharedPreferencesEditor PutLong(string key, long value)
            {
                return Put(key, value);
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                return Put(key, value);
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                return Put(key, value);
            }

            public bool Commit()
            {
                return _preferences.Commit(_changes);
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                _changes[key] = value;
                return this;
            }
        }
    }
}
