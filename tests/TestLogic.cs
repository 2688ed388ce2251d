using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Calvalin.Servers;
using Xunit;

namespace Calvalin.Tests
{
    /// <summary>
    /// A LogicI joined as the app joins it, on an empty data folder (the test run's HOME).
    /// </summary>
    public class TestLogic : IAnalyticsService, INotificationService
    {
        /// <summary>
        /// Null until Server is first read, then reused for the rest of the process.
        /// </summary>
        private static ServerStandIn _server;

        public LogicI Logic { get; private set; }
        /// <summary>
        /// Raised by UpdateRecurringNotifications and UpdateMissedNotifications, so tests can count
        /// how often LogicI asked for them.
        /// </summary>
        public int RecurringNotificationUpdates;
        public int MissedNotificationUpdates;

        public static string Documents
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments); }
        }

        public static TestLogic Create()
        {
            // The data must be cleared before Init, so the new LogicI starts from empty storage.
            ClearData();
            var test = new TestLogic();
            test.Logic = new LogicI();
            test.Logic.Init(test, test);
            return test;
        }

        /// <summary>
        /// Creates a fresh LogicI and runs the app's start on it.
        /// </summary>
        public static LogicI Started()
        {
            var logic = Create().Logic;
            logic.ApplicationController.AppStart();
            return logic;
        }

        public static void ClearData()
        {
            // Creating the folder first keeps File.Delete from failing on a missing directory, and
            // a missing database file is not an error.
            Directory.CreateDirectory(Documents);
            File.Delete(Path.Combine(Documents, "CoinKeeper2.db3"));
            // A rates update started by an earlier test may still be saving its settings.
            for (int i = 0; Directory.Exists(Path.Combine(Documents, "shared_prefs")); i++)
            {
                // An IOException is retried only while i is below 50, with a 100 ms sleep before
                // each retry. The failure at i = 50 propagates, so the wait totals about five
                // seconds.
                try
                {
                    Directory.Delete(Path.Combine(Documents, "shared_prefs"), true);
                }
                catch (IOException) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// The server stand-in, started once in this process; every web request goes to it as
        /// to a proxy, as the start command does with http_proxy.
        /// </summary>
        public static ServerStandIn Server
        {
            get
            {
                if (_server == null)
                {
                    var port = ClosedPort();
                    _server = new ServerStandIn();
                    _server.Start(port);
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                }
                return _server;
            }
        }

        public static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static T Await<T>(Action<Action<T>> start)
        {
            var done = new ManualResetEvent(false);
            var result = default(T);
            // The callback stores the value and signals the event. If start calls it
            // synchronously, the wait below returns immediately.
            start(e =>
            {
                result = e;
                done.Set();
            });
            // The test fails if no callback arrives within 20 seconds.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)), "no callback");
            return result;
        }

        public void TrackPage(AppAnalyticsPageEnum page, string added = "")
        {
        }

        public void TrackNewUser(bool autoBudget, DateTime firstLaunchDate)
        {
        }

        public void LogEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param)
        {
        }

        public void LogTimedEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param = null)
        {
        }

        public void EndTimedEvent(AppAnalyticsEventEnum eventName, Dictionary<string, string> param = null)
        {
        }

        public void UpdateRecurringNotifications()
        {
            RecurringNotificationUpdates++;
        }

        public void UpdateMissedNotifications()
        {
            MissedNotificationUpdates++;
        }

        public void ChangeMissedNotificationsLanguage()
        {
        }
    }
}
