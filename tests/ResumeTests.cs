/*
 * Tests what ApplicationController does when the app comes back: the passcode prompt, the rate-us
 * alert and the catch-up work of a new day. xUnit builds a new instance per test, so each test
 * gets its own started logic in _logic. New and Record are shortcuts that create categories and
 * plain transactions through the services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class ResumeTests
    {
        private readonly LogicI _logic = TestLogic.Started();

        private Category New(CategoryTypesEnum type, string name)
        {
            return _logic.CategoryService.Create(name, type, null, _logic.CurrencyService.DefaultCurrencyCode, 0, 0);
        }

        private Transaction Record(Category source, Category destination, decimal amount, DateTime date)
        {
            // Every entry is recorded as Income, with the same amount in all three amount fields
            // and no recurrence, whatever the categories are.
            return _logic.TransactionService.Create(source.Uid, destination.Uid, amount, amount, amount, "", date,
                TransactionTypesEnum.Income, RecuringTypesEnum.None, "");
        }

        [Fact]
        public void PasscodeIsAskedOnceUntilItIsRightOrAborted()
        {
            var app = _logic.ApplicationController;
            var settings = _logic.SettingsService;
            int shown = 0, hidden = 0, launches = settings.LaunchesCount;
            app.ShowPasscodeRequest += () => shown++;
            app.HidePasscodeRequest += () => hidden++;
            settings.PasscodeValue = "1234";

            app.AppHide();
            app.AppRestore();
            // A restore after a hide, with a passcode set, raises exactly one request.
            Assert.Equal(1, shown);
            Assert.False(app.CheckPasscode("4321"));
            Assert.Equal(0, hidden);
            Assert.Equal(launches, settings.LaunchesCount);
            Assert.True(app.CheckPasscode("1234"));
            Assert.Equal(1, hidden);
            // A wrong code neither hides the prompt nor counts a launch; the right code does both.
            Assert.Equal(launches + 1, settings.LaunchesCount);

            app.AppRestore();
            app.AbortPasscode();
            app.AppHide();
            // Restore, abort and hide together raise two more requests, and the aborted prompt
            // counts no launch.
            Assert.Equal(3, shown);
            Assert.Equal(launches + 1, settings.LaunchesCount);

            settings.PasscodeValue = "";
            app.AppRestore();
            Assert.Equal(3, shown);
            Assert.Equal(2, hidden);
            // With an empty passcode no prompt is shown, yet the hide event still fires and the
            // launch is counted.
            Assert.Equal(launches + 2, settings.LaunchesCount);
        }

        [Fact]
        public void RateUsIsShownOnTheTenthLaunchOnly()
        {
            var shownAt = new List<int>();
            _logic.ApplicationController.ShowRateUsAlert += () => shownAt.Add(_logic.SettingsService.LaunchesCount);
            // Three restores without a passcode take the count to 9, 10 and 11; only 10 triggers
            // the alert.
            _logic.SettingsService.LaunchesCount = 8;

            for (var i = 0; i < 3; i++)
            {
                _logic.ApplicationController.AppRestore();
            }

            Assert.Equal(new[] { 10 }, shownAt);
        }

        [Fact]
        public void ANewDayAppliesEarlierEntriesBooksMissedPaymentsAndReportsTheLastDayOnce()
        {
            var today = DateTime.Today;
            var salary = New(CategoryTypesEnum.Income, "Salary");
            var cash = New(CategoryTypesEnum.Account, "Cash");
            var food = New(CategoryTypesEnum.Expense, "Food");
            Record(salary, cash, 7, today.AddDays(-3));
            Record(salary, cash, 50, today.AddDays(-1));
            Record(cash, food, 10, today.AddDays(-1));
            Record(salary, cash, 100, today);
            // Weekly rent whose last booking is set 14 days back falls due again at today−7 and
            // today.
            var rent = _logic.RecurringTransactionService.Create(cash.Uid, food.Uid, TransactionTypesEnum.Expense, RecuringTypesEnum.Weekly, 10, 10, "", today.AddDays(-21));
            rent.LastRecurred = today.AddDays(-14);
            _logic.RecurringTransactionService.Update(rent);
            _logic.SettingsService.LastOpenedDate = today.AddDays(-3);
            var reports = new List<Tuple<DateTime, decimal>>();
            _logic.ApplicationController.ShowDayCheck += (date, stats) => reports.Add(Tuple.Create(date, stats.TotalAmount));

            _logic.ApplicationController.AppRestore();

            // A fresh repository reads the stored balance. The entries after the last opened day
            // give 50 − 10 + 100, and two rent bookings of 10 bring it to 120. The 7 dated on the
            // last opened day is not added.
            Assert.Equal(120m, new CategoryRepository(new DbManager()).GetByUid(cash.Uid).Amount);
            Assert.Equal(new[] { today.AddDays(-7), today },
                _logic.TransactionService.GetAll().Where(t => t.RecurringTransactionUid == rent.Uid).Select(t => t.Date).OrderBy(d => d));
            Assert.Equal(today, _logic.RecurringTransactionService.GetByUid(rent.Uid).LastRecurred);
            // The report covers yesterday only, with its total 50 − 10 = 40.
            Assert.Equal(new[] { Tuple.Create(today.AddDays(-1), 40m) }, reports);
            Assert.Equal(today, _logic.SettingsService.LastOpenedDate);

            _logic.SettingsService.LastOpenedDate = today.AddDays(-3);
            _logic.SettingsService.LastTimeDayReportShown = today.AddDays(-1);
            // The day report is marked shown for yesterday and rent has already reached today, so
            // this restore adds neither a report nor a booking.
            _logic.ApplicationController.AppRestore();

            Assert.Single(reports);
            Assert.Equal(2, _logic.TransactionService.CountForRecurring(rent.Uid));
        }
    }
}
