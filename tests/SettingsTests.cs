/*
 * Tests that settings start from fixed defaults, survive a restart and tell the notification
 * services about changes. It also checks the raw formats used by AndroidSettingsStorage and
 * LicenseRepository. Reopen builds a second LogicI on the same TestLogic, which reads everything
 * back from storage as the next launch would. xUnit disposes each instance after its test; Dispose
 * wipes stored data and resets Text to the default language, because one test switches it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Calvalin.CoinKeeper.Logic.License;
using Xunit;

namespace Calvalin.Tests
{
    public class SettingsTests : IDisposable
    {
        public void Dispose()
        {
            TestLogic.ClearData();
            Text.Init("default", false);
        }

        private static LogicI Reopen(TestLogic test)
        {
            var logic = new LogicI();
            // The same TestLogic object fills both parameters of Init.
            logic.Init(test, test);
            return logic;
        }

        private static string BaseCurrencyOfFreshInstallIn(string culture)
        {
            var before = Thread.CurrentThread.CurrentCulture;
            // The fresh install reads the thread culture to pick its base currency. The finally
            // block puts the old culture back even when the call throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                return TestLogic.Create().Logic.CurrencyService.DefaultCurrencyCode;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void FreshInstallStartsWithTheDefaults()
        {
            var settings = TestLogic.Create().Logic.SettingsService;

            Assert.Equal(DurationOfPeriodEnum.Month, settings.DurationOfPeriod);
            Assert.Equal(new DateTime(2011, 10, 1), settings.PeriodStartsAt);
            Assert.Equal(PeriodForStatisticsEnum.WholeTime, settings.PeriodForStatistics);
            Assert.Equal(string.Empty, settings.PasscodeValue);
            Assert.Equal(NotificationTimeEnum.Morning, settings.RecurringNotificationTime);
            Assert.True(settings.MissedDayNotificationEnabled);
            Assert.Equal(new DateTime(2011, 10, 6, 20, 0, 0), settings.MissedTransactionNotificationTime);
            Assert.Equal("default", settings.ApplicationLanguage);
            // Twelve tutorial slots, none shown yet.
            Assert.Equal(new bool[12], settings.GetTutoialsState());
            Assert.Equal("EUR", BaseCurrencyOfFreshInstallIn("de-DE"));
            // The Icelandic culture yields USD rather than a currency of its own.
            Assert.Equal("USD", BaseCurrencyOfFreshInstallIn("is-IS"));
        }

        [Fact]
        public void SettingsChangedThroughTheAppAreReadBackByTheNextStart()
        {
            var test = TestLogic.Create();
            var logic = test.Logic;
            logic.ApplicationController.AppStart();
            var food = logic.CategoryService.Create("Food", CategoryTypesEnum.Expense, null, "USD", 0, 520);

            logic.ApplicationController.ChangeBaseCurrency("EUR");
            // The start value carries an hour part, which the stored value drops, as the read-back
            // below shows.
            logic.ApplicationController.ChangeBudgetingPeriodSettings(DurationOfPeriodEnum.Week, new DateTime(2020, 3, 2, 15, 0, 0), PeriodForStatisticsEnum.CurrentPeriod);
            logic.SettingsService.PasscodeValue = "4321";
            logic.SettingsService.SetTutorialShown(3);
            // Index 12 lies past the twelve slots 0–11 and leaves no trace.
            logic.SettingsService.SetTutorialShown(12);
            logic.SettingsService.ApplicationLanguage = "de";

            Assert.Equal(520m, logic.CategoryService.GetByUid(food.Uid).LimitAmount);
            // The monthly limit of 520 becomes 120 per week after the switch: 520 × 12 / 52 = 120.
            Assert.Equal(120m, logic.CategoryService.GetByUid(food.Uid).PeriodizedLimitAmount);
            var again = Reopen(test);
            var settings = again.SettingsService;
            Assert.Equal("EUR", again.CurrencyService.DefaultCurrencyCode);
            Assert.Equal(DurationOfPeriodEnum.Week, settings.DurationOfPeriod);
            Assert.Equal(new DateTime(2020, 3, 2), settings.PeriodStartsAt);
            Assert.Equal(PeriodForStatisticsEnum.CurrentPeriod, settings.PeriodForStatistics);
            Assert.Equal("4321", settings.PasscodeValue);
            Assert.Equal(new[] { 3 }, Enumerable.Range(0, 12).Where(settings.WasTutorialShown));
            Assert.False(settings.WasTutorialShown(12));
            // Reopening applies the stored language to Text.
            Assert.Equal("de", Text.Language);
        }

        [Fact]
        public void AStoredTutorialListOfAnotherLengthCountsEveryTutorialAsShown()
        {
            var test = TestLogic.Create();
            // Storing only two entries makes the list length differ from the twelve tutorials.
            new AndroidSettingsStorage().SetStringArray("TutorialsShown", new[] { "0", "0" });
            var settings = Reopen(test).SettingsService;

            Assert.True(settings.WasTutorialShown(5));
            new AndroidSettingsStorage().SetStringArray("TutorialsShown", new[] { "0", "0" });
            settings.SetTutorialShown(3);
            // Marking one tutorial on a stored list of the wrong length leaves all twelve reported
            // as shown.
            Assert.Equal(Enumerable.Repeat(true, 12), settings.GetTutoialsState());
        }

        [Fact]
        public void NotificationSettingsAreKeptAndTheNotificationServiceIsTold()
        {
            var test = TestLogic.Create();
            var settings = test.Logic.SettingsService;

            settings.SetRecurringNotificationTime(NotificationTimeEnum.Evening);
            settings.SetMissedDayNotificationEnabled(false);
            settings.SetMissedTransactionNotificationTime(new DateTime(2011, 10, 6, 21, 30, 0));

            Assert.Equal(1, test.RecurringNotificationUpdates);
            // The recurring time change refreshes recurring notifications once. Each of the two
            // missed-transaction settings refreshes the other service once.
            Assert.Equal(2, test.MissedNotificationUpdates);
            var again = Reopen(test).SettingsService;
            Assert.Equal(NotificationTimeEnum.Evening, again.RecurringNotificationTime);
            Assert.False(again.MissedDayNotificationEnabled);
            Assert.Equal(new DateTime(2011, 10, 6, 21, 30, 0), again.MissedTransactionNotificationTime);
        }

        [Fact]
        public void AndroidSettingsStorageReadsBackWhatItStoredAndDefaultsMissingKeys()
        {
            TestLogic.ClearData();
            var storage = new AndroidSettingsStorage();

            storage.SetInt("i", 42);
            storage.SetString("s", "text");
            storage.SetBool("b", true);
            storage.SetStringArray("a", new[] { "x", "", "y#z" });

            // Values are read back through a second instance, as another part of the app would.
            var other = new AndroidSettingsStorage();
            Assert.Equal(42, other.GetInt("i"));
            Assert.Equal("text", other.GetString("s"));
            Assert.True(other.GetBool("b"));
            // Arrays are stored as one string joined with '#', so the empty middle element shows
            // as "##".
            Assert.Equal("x##y#z", other.GetString("a"));
            // Splitting on read cannot tell a '#' inside an element from a separator, so "y#z"
            // comes back as two entries.
            Assert.Equal(new[] { "x", "", "y", "z" }, other.GetStringArray("a"));
            Assert.Equal(0, other.GetInt("missing"));
            Assert.Null(other.GetString("missing"));
            Assert.False(other.GetBool("missing"));
            // A missing array reads as one empty string, not an empty array. Missing int, string
            // and bool read as 0, null and false.
            Assert.Equal(new[] { "" }, other.GetStringArray("missing"));
        }

        [Fact]
        public void LicenseRepositoryKeepsTheLicenceAsBase64AndStartDatesAsTicks()
        {
            TestLogic.ClearData();
            var repository = new LicenseRepository();
            Assert.Empty(repository.GetLicense());
            // With nothing stored, the licence is empty and the first start date has zero ticks.
            Assert.Equal(0L, repository.GetFirstStartDate().Ticks);
            var first = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            var last = new DateTime(2021, 6, 7, 8, 9, 10, DateTimeKind.Utc);

            // The bytes include 0 and 255 to cover both ends of the byte range.
            repository.SaveLicense(new byte[] { 0, 1, 254, 255 });
            repository.SaveFirstStartDate(first);
            repository.SaveLastStartDate(last);

            var other = new LicenseRepository();
            Assert.Equal(new byte[] { 0, 1, 254, 255 }, other.GetLicense());
            Assert.Equal(first, other.GetFirstStartDate());
            Assert.Equal(last, other.GetLastStartDate());
            // Only ticks are stored, yet the date reads back with Utc kind.
            Assert.Equal(DateTimeKind.Utc, other.GetLastStartDate().Kind);
            // Reads the raw preferences file to pin the formats: the licence as Base64 text, and
            // each start date as a long holding its Ticks, each under its own key.
            var stored = Application.Context.GetSharedPreferences("_Preferences_Key_", FileCreationMode.Private);
            Assert.Equal("AAH+/w==", stored.GetString("BC6E1E86819E11E1", null));
            Assert.Equal(last.Ticks, stored.GetLong("C9BD9116819E11E1", 0));
            Assert.Equal(first.Ticks, stored.GetLong("819E11E1C9BD9116", 0));
        }
    }
}
