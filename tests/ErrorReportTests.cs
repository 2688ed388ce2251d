/*
 * Tests ErrorHandler's crash reporting against the shared test server, using one Device fake that
 * acts as both the device-info source and the storage. Init takes the app name, version, info
 * source, storage and an optional server address, and Handle builds and sends a report. The
 * storage key "error" holds a report waiting to be sent and is cleared to the empty string once
 * delivery succeeds. The tests cover direct delivery, a report kept when the server is unreachable
 * and sent by a later Init, and the Android unhandled-exception hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Runtime;
using Calvalin.CoinKeeper.Logic;
using Calvalin.Servers;
using Xunit;
using static Calvalin.Tests.TestLogic;

namespace Calvalin.Tests
{
    public class ErrorReportTests
    {
        [Fact]
        public void HandleDeliversTheReportToTheServer()
        {
            var server = TestLogic.Server;
            var device = new Device();
            var handler = new ErrorHandler();
            handler.Init("CoinKeeper", "2.5", device, device);

            handler.Handle(Thrown("Disk full"), false);

            // Last, filtered by message, is used because the server is shared and may hold reports
            // from other tests.
            var report = server.ErrorReports.Last(r => r.Name == "Disk full");
            Assert.Equal("CoinKeeper", report.AppName);
            Assert.Equal("2.5", report.Version);
            Assert.Equal("Nexus 5", report.DeviceModel);
            Assert.Equal("4.4", report.OsVersion);
            Assert.Contains("Thrown", report.Trace);
            Assert.InRange(report.CreateDate, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            // An empty "error" value means nothing is waiting to be resent.
            Assert.Equal("", device.Values["error"]);
        }

        [Fact]
        public void AReportTheServerMissedIsKeptAndSentOnTheNextInit()
        {
            var server = TestLogic.Server;
            var device = new Device();
            var offline = new ErrorHandler();
            // The address points at a closed local port, so the send fails and the report must
            // stay in storage.
            offline.Init("CoinKeeper", "2.5", device, device, "http://127.0.0.1:" + ClosedPort() + "/Error/Add");

            offline.Handle(Thrown("Offline crash"), false);

            Assert.NotEqual("", device.Values["error"]);
            Assert.DoesNotContain(server.ErrorReports, r => r.Name == "Offline crash");

            // A new handler given the same storage picks up the stored report. The report arrives
            // in the background, hence the wait of up to 20 seconds, and Assert.Single then proves
            // it was sent exactly once.
            new ErrorHandler().Init("CoinKeeper", "2.5", device, device);

            Assert.True(SpinWait.SpinUntil(() => device.Values["error"] == "", TimeSpan.FromSeconds(20)));
            Assert.Single(server.ErrorReports, r => r.Name == "Offline crash");
        }

        [Fact]
        public void AnAndroidCrashIsStoredAndSentBeforeTheHandlerReturns()
        {
            var server = TestLogic.Server;
            var device = new Device();
            new ErrorHandler().Init("CoinKeeper", "2.5", device, device);
            // Reads AndroidEnvironment's non-public static UnhandledExceptionRaiser delegate
            // through reflection, so a Java-side crash can be simulated after Init has hooked it.
            var raiser = (EventHandler<RaiseThrowableEventArgs>)typeof(AndroidEnvironment)
                .GetField("UnhandledExceptionRaiser", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

            raiser(null, new RaiseThrowableEventArgs(Thrown("Java crash")));

            // These checks run straight after the raise with no wait, so storing and sending must
            // already be finished when the hook returns.
            Assert.Equal("", device.Load("error"));
            Assert.Contains(server.ErrorReports, r => r.Name == "Java crash");
        }

        /// <summary>
        /// Throwing and catching gives the exception a real stack trace containing this method's
        /// name, which the first test looks for in the report's trace.
        /// </summary>
        private static Exception Thrown(string message)
        {
            try
            {
                throw new InvalidOperationException(message);
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Save and Load take a lock on the dictionary because delivery can run on another thread
        /// while the test reads.
        /// </summary>
        private class Device : IDeviceInfo, IDeviceStorage
        {
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

            public string OsVersion
            {
                get { return "4.4"; }
            }

            public string Model
            {
                get { return "Nexus 5"; }
            }

            public void Save(string value, string key)
            {
                lock (Values)
                {
                    Values[key] = value;
                }
            }

            public string Load(string key)
            {
                lock (Values)
                {
                    string value;
                    // A missing key loads as the empty string, the same value that means no report
                    // is pending.
                    return Values.TryGetValue(key, out value) ? value : "";
                }
            }
        }
    }
}
