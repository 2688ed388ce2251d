/*
 * Runs the logic layer once from the console. Main creates LogicI with analytics and notification
 * services that print to the console, and registers this machine and a file store for error
 * reports. It then subscribes printing handlers to the application controller's events and starts
 * the app. After start it may autocreate categories, prints the licence state and the current
 * budget, and waits for thread-pool work to finish. Finally it prints a currency rate and every
 * category list. The helper classes below Main only print, or read and write text files in the
 * documents folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;

namespace Calvalin.Example
{
    /// <summary>
    /// Does the app's part at launch: the host's services, LogicI, the start and the first screen.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Order matters here: Init gives LogicI its services before any controller is used, and
        /// every handler is attached before AppStart, so events raised during start reach them.
        /// </summary>
        public static void Main(string[] args)
        {
            var logic = new LogicI();
            logic.Init(new ConsoleAnalytics(), new ConsoleNotifications());
            var device = new ConsoleDevice();
            // One ConsoleDevice object serves as both the device info and the report storage, and
            // the version string is the version of the assembly that holds LogicI.
            new ErrorHandler().Init("CoinKeeper", typeof(LogicI).Assembly.GetName().Version.ToString(), device, device);

            var app = logic.ApplicationController;
            // Starts unset; only the AppStartCompleted handler sets it, and Main blocks on it
            // below.
            var started = new ManualResetEvent(false);
            app.AppStartCompleted += delegate { Console.WriteLine("App start completed"); started.Set(); };
            app.LogicMigrationStarted += delegate { Console.WriteLine("Migration started"); };
            app.LogicMigrationCompleted += delegate { Console.WriteLine("Migration completed"); };
            app.BudgetUpdated += delegate(BudgetData budget) { Console.WriteLine("Budget updated"); };
            app.CategoriesUpdated += delegate(IList<Category> created, IList<Category> updated, IList<Category> deleted)
            {
                Console.WriteLine("Categories updated");
            };
            app.ShowDayCheck += delegate(DateTime date, DayStatistics dayStats)
            {
                Console.WriteLine("Day report for {0:d}: {1}", date, logic.CurrencyService.FormatAmountForDayStatistics(dayStats.TotalAmount));
            };
            app.ShowPasscodeRequest += delegate { Console.WriteLine("Passcode requested"); };

            app.AppStart();
            // The result of the wait is ignored, so after at most 30 seconds Main goes on to
            // AppRestore whether or not start has completed.
            started.WaitOne(TimeSpan.FromSeconds(30));
            app.AppRestore();

            var categories = logic.CategoryController;
            // Autocreation runs only when GetAllWithoutSubcategories returns an empty list, and
            // its result is printed through GetAutocreatedCategoriesDescription.
            if (categories.GetAllWithoutSubcategories().Count == 0)
            {
                Console.WriteLine(categories.GetAutocreatedCategoriesDescription(categories.AutocreateCategories(3000)));
            }

            Console.WriteLine("Licence valid: {0}", logic.LicenseManager.IsValid);
            var budget = app.GetCurrentBudget();
            var currency = logic.CurrencyService;
            Console.WriteLine("Budget: {0} of {1} spent, {2} left, balance {3}",
                currency.FormatAmountForBottomBar(budget.CurrentSpendings),
                currency.FormatAmountForBottomBar(budget.ExpenseBudget),
                currency.FormatAmountForBottomBar(budget.RestExpenseBudget),
                currency.FormatAmountForBottomBar(budget.CurrentBalance));

            int workers, ports, maxWorkers;
            // Polls at most 100 times, 100 ms apart, so it waits about 10 seconds at most. It
            // stops early once the pool's available worker count equals its maximum, which means
            // no pool worker is busy.
            for (int i = 0; i < 100; i++)
            {
                ThreadPool.GetAvailableThreads(out workers, out ports);
                // This call overwrites ports, and only the two worker counts are compared.
                ThreadPool.GetMaxThreads(out maxWorkers, out ports);
                if (workers == maxWorkers)
                {
                    break;
                }
                Thread.Sleep(100);
            }
            Console.WriteLine("1 EUR = {0} USD", currency.ConvertToAnotherCurrency(1, "EUR", "USD"));

            var lists = new Dictionary<string, IList<Category>>
            {
                { "Incomes", categories.GetIncomes() },
                { "Accounts", categories.GetAccounts() },
                { "Expenses", categories.GetExpenses() },
                { "Goals", categories.GetGoals() }
            };
            foreach (var list in lists)
            {
                Console.WriteLine("{0}: {1}", list.Key, list.Value.Count);
                foreach (var category in list.Value)
                {
                    // Each amount is looked up again by Uid through the category controller, in
                    // amount-only form.
                    Console.WriteLine("  {0} {1}", category.Name, categories.AmountDescription(category.Uid, AmountDescriptionMode.AmountOnly));
                }
            }
        }
    }

    /// <summary>
    /// Prints each analytics call on one console line, and the parameter dictionaries are accepted
    /// but never printed.
    /// </summary>
    public class ConsoleAnalytics : IAnalyticsService
    {
        public void TrackPage(AppAnalyticsPageEnum page, string added = "")
        {
            Console.WriteLine("Analytics: page {0} {1}", page, added);
        }

        public void TrackNewUser(bool autoBudget, DateTime firstLaunchDate)
        {
            Console.WriteLine("Analytics: new user {0} {1:d}", autoBudget, firstLaunchDate);
        }

        public void LogEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param)
        {
            Console.WriteLine("Analytics: event {0}", eventName);
        }

        public void LogTimedEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param = null)
        {
            Console.WriteLine("Analytics: timed event {0}", eventName);
        }

        public void EndTimedEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param = null)
        {
            Console.WriteLine("Analytics: end of timed event {0}", eventName);
        }
    }

    /// <summary>
    /// The device for error reports: this machine, and a report kept as a file in the data folder
    /// until the error server has it.
    /// </summary>
    public class ConsoleDevice : IDeviceInfo, IDeviceStorage
    {
        public string OsVersion
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public string Model
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// Writing the same key again replaces the earlier value.
        /// </summary>
        public void Save(string value, string key)
        {
            File.WriteAllText(PathOf(key), value);
        }

        public string Load(string key)
        {
            // A missing file reads as an empty string rather than null, so a caller cannot tell a
            // missing key from an empty saved value.
            return File.Exists(PathOf(key)) ? File.ReadAllText(PathOf(key)) : string.Empty;
        }

        private static string PathOf(string key)
        {
            // The key, with .txt added, becomes the file name in the documents folder, the same
            // folder DbManager keeps its database in.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), key + ".txt");
        }
    }

    /// <summary>
    /// Only prints each request; nothing is scheduled.
    /// </summary>
    public class ConsoleNotifications : INotificationService
    {
        public void UpdateRecurringNotifications()
        {
            Console.WriteLine("Notifications: recurring reminders updated");
        }

        public void UpdateMissedNotifications()
        {
            Console.WriteLine("Notifications: missed-day reminders updated");
        }

        public void ChangeMissedNotificationsLanguage()
        {
            Console.WriteLine("Notifications: missed-day reminders language changed");
        }
    }
}
