/*
 * Exercises account sign-up, sign-in, logout, password restore and account changes through the
 * synchronization service, checking both the reply and what the settings service stores
 * afterwards. Every request is asynchronous: the test passes a completion callback that forwards
 * its event args to done, and reads those args from Await's return value. Refused replies are
 * judged through ResponseValidator, which turns a reply into a validity flag and a user-facing
 * message. Two tests change process-wide state (default thread culture, server address, port and
 * API version) and put it back in finally blocks so later tests see the original values.
 */
using System;
using System.Globalization;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Proto;
using Xunit;
using static Calvalin.Tests.TestLogic;

namespace Calvalin.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so reading TestLogic.Server here runs its
        /// getter before every test; the value itself is discarded.
        /// </summary>
        public AccountTests()
        {
            _ = TestLogic.Server;
        }

        [Fact]
        public void RegisterAndLoginStoreTheAccountAndLogoutClearsIt()
        {
            var logic = TestLogic.Create().Logic;
            var sync = logic.SynchronizationService;
            var settings = logic.SettingsService;

            // Registration stores the e-mail and the session key from the reply; the key must also
            // be non-empty, so an empty default would not pass as stored.
            var registered = Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("anna@example.com", "secret", e => done(e)));

            Assert.Equal(Result.OK, registered.Result);
            Assert.Equal("anna@example.com", settings.EmailForSync);
            Assert.Equal(registered.Response.SessionKey, settings.SessionKeyForSync);
            Assert.NotEqual("", settings.SessionKeyForSync);

            // Logout resets both stored values to empty strings and also sets BackupType to Never.
            sync.Logout();

            Assert.Equal("", settings.EmailForSync);
            Assert.Equal("", settings.SessionKeyForSync);
            Assert.Equal(BackupTypesEnum.Never, settings.BackupType);

            // Logging in again issues a fresh session key: the stored one equals the login reply's
            // key and differs from the one registration returned.
            var loggedIn = Await<LoginAndroidCompletedEventArgs>(done => sync.LoginAndroid("anna@example.com", "secret", e => done(e)));

            Assert.True(ResponseValidator.IsValid(loggedIn));
            Assert.Equal("anna@example.com", settings.EmailForSync);
            Assert.Equal(loggedIn.Response.SessionKey, settings.SessionKeyForSync);
            Assert.NotEqual(registered.Response.SessionKey, settings.SessionKeyForSync);
        }

        [Fact]
        public void RefusedSignInsKeepTheStoredAccountAndSayWhy()
        {
            var logic = TestLogic.Create().Logic;
            var sync = logic.SynchronizationService;
            var settings = logic.SettingsService;
            Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("boris@example.com", "secret", e => done(e)));
            // The key stored by this registration is kept to show that neither refused request
            // below replaces it.
            var sessionKey = settings.SessionKeyForSync;

            var wrongPassword = Await<LoginAndroidCompletedEventArgs>(done => sync.LoginAndroid("boris@example.com", "guess", e => done(e)));
            // A second registration with the same e-mail but another password is refused as a
            // duplicate rather than treated as a login.
            var emailInUse = Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("boris@example.com", "other", e => done(e)));

            Assert.False(ResponseValidator.IsValid(wrongPassword));
            Assert.Equal("Wrong e-mail or password", ResponseValidator.GetErrorMessage(wrongPassword));
            Assert.False(ResponseValidator.IsValid(emailInUse));
            Assert.Equal("This e-mail is already in use", ResponseValidator.GetErrorMessage(emailInUse));
            Assert.Equal("boris@example.com", settings.EmailForSync);
            Assert.Equal(sessionKey, settings.SessionKeyForSync);
        }

        [Fact]
        public void RestorePasswordIsRefusedForAnUnknownEmail()
        {
            var sync = TestLogic.Create().Logic.SynchronizationService;
            Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("clara@example.com", "secret", e => done(e)));

            // Only the e-mail is sent; the valid reply for a known e-mail maps to an empty
            // message.
            var unknown = Await<RestorePasswordCompletedEventArgs>(done => sync.RestorePassword("nobody@example.com", e => done(e)));
            var known = Await<RestorePasswordCompletedEventArgs>(done => sync.RestorePassword("clara@example.com", e => done(e)));

            Assert.False(ResponseValidator.IsValid(unknown));
            Assert.Equal("No account uses this e-mail", ResponseValidator.GetErrorMessage(unknown));
            Assert.True(ResponseValidator.IsValid(known));
            Assert.Equal("", ResponseValidator.GetErrorMessage(known));
        }

        [Fact]
        public void ChangeAccountInfoStoresTheNewEmailAndKeepsTheSession()
        {
            var logic = TestLogic.Create().Logic;
            var sync = logic.SynchronizationService;
            var settings = logic.SettingsService;
            Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("dora@example.com", "secret", e => done(e)));
            Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("emil@example.com", "secret", e => done(e)));
            // Two accounts are registered so one e-mail is taken; the settings keep the last
            // registration, so this session key is the second account's and the change below
            // applies to it.
            var sessionKey = settings.SessionKeyForSync;

            var changed = Await<ChangeAccountInfoCompletedEventArgs>(done => sync.ChangeAccountInfo("emil.new@example.com", "newsecret", e => done(e)));

            Assert.True(ResponseValidator.IsValid(changed));
            Assert.Equal("emil.new@example.com", settings.EmailForSync);
            Assert.Equal(sessionKey, settings.SessionKeyForSync);

            // Asking for the first account's e-mail is refused and the stored e-mail stays the new
            // one; the final login with the new e-mail and password shows the earlier change took
            // effect, password included.
            var taken = Await<ChangeAccountInfoCompletedEventArgs>(done => sync.ChangeAccountInfo("dora@example.com", "", e => done(e)));

            Assert.Equal("This e-mail is already in use", ResponseValidator.GetErrorMessage(taken));
            Assert.Equal("emil.new@example.com", settings.EmailForSync);
            Assert.True(ResponseValidator.IsValid(Await<LoginAndroidCompletedEventArgs>(done => sync.LoginAndroid("emil.new@example.com", "newsecret", e => done(e)))));
        }

        [Fact]
        public void ChangeAccountInfoIsAnsweredOnADeviceWithATurkishCulture()
        {
            var sync = TestLogic.Create().Logic.SynchronizationService;
            Await<RegisterAndroidCompletedEventArgs>(done => sync.RegisterAndroid("ilse@example.com", "secret", e => done(e)));
            // DefaultThreadCurrentCulture is the default for threads in the process that have not
            // set their own culture, so the previous value is saved and restored in finally to
            // keep other tests unaffected.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            try
            {
                // In tr-TR a lower-case i upper-cases to a dotted capital İ, so culture-sensitive
                // text handling differs from the invariant culture; the new e-mail contains an i
                // and the change must still succeed.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("tr-TR");
                var changed = Await<ChangeAccountInfoCompletedEventArgs>(done => sync.ChangeAccountInfo("ilse.new@example.com", "", e => done(e)));

                Assert.True(ResponseValidator.IsValid(changed));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        [Fact]
        public void AnUnreachableServerMeansNoInternetAndAFailingOneAServerError()
        {
            var sync = TestLogic.Create().Logic.SynchronizationService;
            var address = ServiceClientBase.ServerAddress;
            var port = ServiceClientBase.ServerPort;
            // ServiceClientBase holds address, port and API version as static values, so all three
            // are saved here and restored in finally.
            var apiVersion = ServiceClientBase.ApiVersion;
            try
            {
                ServiceClientBase.ServerAddress = "127.0.0.1";
                ServiceClientBase.ServerPort = ClosedPort();
                // Pointing at a closed local port makes the connection fail: the args come back
                // Cancelled and the message is the no-Internet one.
                var unreachable = Await<RestorePasswordCompletedEventArgs>(done => sync.RestorePassword("anna@example.com", e => done(e)));
                ServiceClientBase.ServerAddress = address;
                ServiceClientBase.ServerPort = port;
                // Address and port are restored before the second call so only the API path
                // differs; that request is not cancelled yet still fails, which maps to the
                // generic server error message.
                ServiceClientBase.ApiVersion = "/v0";
                var failing = Await<RestorePasswordCompletedEventArgs>(done => sync.RestorePassword("anna@example.com", e => done(e)));

                Assert.True(unreachable.Cancelled);
                Assert.False(ResponseValidator.IsValid(unreachable));
                Assert.Equal("No Internet connection", ResponseValidator.GetErrorMessage(unreachable));
                Assert.False(failing.Cancelled);
                Assert.False(ResponseValidator.IsValid(failing));
                Assert.Equal("Server error. Please try again later", ResponseValidator.GetErrorMessage(failing));
            }
            finally
            {
                ServiceClientBase.ServerAddress = address;
                ServiceClientBase.ServerPort = port;
                ServiceClientBase.ApiVersion = apiVersion;
            }
        }

        [Theory]
        [InlineData(Result.OK, "")]
        [InlineData(Result.Error, "Server error. Please try again later")]
        [InlineData(Result.IncompatibleVersion, "This version of the app is out of date. Please update it")]
        [InlineData(Result.TooManyDevicesPerUser, "Too many devices use this account")]
        [InlineData(Result.LicenseNotFound, "")]
        public void EachResultCodeHasItsMessage(Result result, string message)
        {
            // The args are built by hand from a reply holding only the result code and an empty
            // session key, so no request is made and only the code varies.
            var reply = LoginResult.CreateBuilder().SetResult(result).SetSessionKey("").Build();
            var args = new LoginAndroidCompletedEventArgs(reply, null, false, null);

            Assert.Equal(message, ResponseValidator.GetErrorMessage(args));
            // IsValid holds only for OK; LicenseNotFound also gives an empty message yet is
            // invalid, so an empty message alone does not mean success.
            Assert.Equal(result == Result.OK, ResponseValidator.IsValid(args));
        }

    }
}
