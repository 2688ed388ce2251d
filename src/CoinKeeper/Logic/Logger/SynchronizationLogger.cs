/*
 * Logger that appends debug entries to a coinkeeper.log file in the user's documents folder, while
 * Trace, Error and Fatal only write to the console. Debug writes only when
 * SettingsService.IsTransactionLoggingEnabled is true, read afresh on each call from the LogicI
 * passed in. FileName resolves the path lazily, and its first use writes an account header line;
 * GetLog reads the whole file back.
 */
using System;
using System.IO;

namespace CoinKeeper.Logic.Logger
{
    using Environment = System.Environment;

    public class SynchronizationLogger : ILog
    {
        /// <summary>
        /// Empty until FileName first resolves the path; that emptiness is what triggers the
        /// one-time setup.
        /// </summary>
        private string _fileName; 
        private Calvalin.CoinKeeper.Logic.LogicI _logic; 

        public SynchronizationLogger(Calvalin.CoinKeeper.Logic.LogicI logic)
        {
        	_fileName = string.Empty;
            _logic = logic;
        }

        private string FileName
        {
            get
            {
                // The path is assigned before WriteToFile runs because WriteToFile reads FileName
                // again; with the order swapped, that read would find the field empty and recurse
                // without end.
                if (string.IsNullOrEmpty(_fileName))
                {
                    var path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    this._fileName = Path.Combine(path, "coinkeeper.log");

                    // The header is the first line of a new file, but it is also appended whenever
                    // a new logger instance first touches the file, so one log can hold several
                    // headers.
                    this.WriteToFile("account - " + _logic.SettingsService.EmailForSync);
                }

                return this._fileName;
            }
        }

        public void Trace()
        {
            Console.WriteLine("empty Trace call // \n ");
        }

        public void Debug(string text = "", params object[] opt)
        {
			     if (_logic.SettingsService.IsTransactionLoggingEnabled)
			     {
                        this.WriteToFile(text, opt);
			     }
        }

        /// <summary>
        /// Error and Fatal never reach the file, so GetLog does not return them.
        /// </summary>
        public void Error(string text = "", params object[] opt)
        {

            Console.WriteLine(text + " // \n ");
        }

        public void Fatal(Exception ex)
        {
            Console.WriteLine(ex + " // \n ");
        }

        /// <summary>
        /// On a first call, FileName writes the header in Append mode, which creates the file, so
        /// the Open that follows finds it. Missing-file and missing-folder errors are caught and
        /// yield an empty string; other IO errors propagate.
        /// </summary>
        public string GetLog()
        {
            try
            {
                using (FileStream fs = new FileStream(FileName, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (FileNotFoundException)
            {
                Console.WriteLine("File not found! Sad developers crying right now :(");
            }
            catch (DirectoryNotFoundException)
            {
                Console.WriteLine("Directory not found! Sad developers crying right now :(");
            }

            return string.Empty;
        }

        private void WriteToFile(string title, params object[] opt)
        {
            try
            {
                using (FileStream fs = new FileStream(FileName, FileMode.Append))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        // text and opt are not combined by formatting: the title goes first with a
                        // separator, then each opt value on its own line; with no opt values
                        // nothing ends the line, so the next entry continues on it.
                        sw.Write(title + "    //    "); 

                        foreach (var o in opt)
                        {
                            sw.WriteLine(o + " // \n ");
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                Console.WriteLine("File not found! Sad developers crying right now :(");
            }
            catch (DirectoryNotFoundException)
            {
                Console.WriteLine("Directory not found! Sad developers crying right now :(");
            }
        }
    }
}
