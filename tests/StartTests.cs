/*
 * Tests AppStart on a second LogicI that opens data written by an earlier started logic, as a
 * later launch would. Add and Book come from TransactionTests through using static. One test
 * checks plain loading. Two check migration from an older stored logic version and wait on
 * AppStartCompleted for up to 20 seconds, because that path may finish after AppStart returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;
using static Calvalin.Tests.TransactionTests;

namespace Calvalin.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartLoadsTheStoredCategoriesAndCompletes()
        {
            var earlier = TestLogic.Started();
            Add(earlier, "Cash", CategoryTypesEnum.Account);
            var logic = new LogicI();
            // Two separate TestLogic objects fill Init's parameters; only the stored data carries
            // over from the earlier logic.
            logic.Init(new TestLogic(), new TestLogic());
            var completed = false;
            logic.ApplicationController.AppStartCompleted += () => completed = true;

            logic.ApplicationController.AppStart();

            // Checked right after AppStart without waiting, so on this path completion is raised
            // before AppStart returns.
            Assert.True(completed);
            Assert.Equal(new[] { "Cash" }, logic.CategoryService.GetAll(false).Select(c => c.Name));
        }

        [Fact]
        public void AppStartMigratesDataOfAnOlderLogicVersion()
        {
            var old = TestLogic.Started();
            var currency = old.CurrencyService.DefaultCurrencyCode;
            var cash = old.CategoryService.Create("Cash", CategoryTypesEnum.Account, null, currency, 0, 0);
            var food = old.CategoryService.Create("Food", CategoryTypesEnum.Expense, null, currency, 0, 0);
            var meal = old.TransactionService.Create(cash.Uid, food.Uid, 5, 5, 5, "", DateTime.Today, TransactionTypesEnum.Expense, RecuringTypesEnum.None, "");
            // Writes the date through raw SQL with a 13:00 time part, which the migration must
            // strip back to midnight, as asserted below.
            new DbManager().ExecuteNonQuery("UPDATE \"Transaction\" SET \"Date\" = ?", DateTime.Today.AddHours(13));
            old.SettingsService.AllChangesSynchronized = true;
            // Version 23 with everything synced: migrating to 24 must clear
            // AllChangesSynchronized.
            old.SettingsService.CurrentLogicVersion = 23;
            var logic = new LogicI();
            logic.Init(new TestLogic(), new TestLogic());
            var events = new List<string>();
            var completed = new ManualResetEventSlim();
            logic.ApplicationController.LogicMigrationStarted += () => events.Add("started");
            logic.ApplicationController.LogicMigrationCompleted += () => events.Add("migrated");
            logic.ApplicationController.AppStartCompleted += () =>
            {
                events.Add("completed");
                completed.Set();
            };

            logic.ApplicationController.AppStart();

            Assert.True(completed.Wait(TimeSpan.FromSeconds(20)));
            // Migration start and end both come before start completion, in that order.
            Assert.Equal(new[] { "started", "migrated", "completed" }, events);
            Assert.Equal(24, logic.SettingsService.CurrentLogicVersion);
            Assert.False(logic.SettingsService.AllChangesSynchronized);
            Assert.Equal(DateTime.Today, logic.TransactionService.GetByUid(meal.Uid).Date);
            Assert.Equal(new[] { "Cash", "Food" }, logic.CategoryService.GetAll(false).Select(c => c.Name));
        }

        [Fact]
        public void MigrationFromVersion16RebuildsTheIncomesAndExpensesOfThisMonth()
        {
            var old = TestLogic.Started();
            var cash = Add(old, "Cash", CategoryTypesEnum.Account);
            var salary = Add(old, "Salary", CategoryTypesEnum.Income);
            var food = Add(old, "Food", CategoryTypesEnum.Expense);
            Book(old, salary, cash, 100, DateTime.Today);
            Book(old, cash, food, 30, DateTime.Today);
            Book(old, cash, food, 20, DateTime.Today);
            // Version 16 triggers the rebuild of this month's amounts from the stored
            // transactions.
            old.SettingsService.CurrentLogicVersion = 16;
            var logic = new LogicI();
            logic.Init(new TestLogic(), new TestLogic());
            var completed = new ManualResetEventSlim();
            logic.ApplicationController.AppStartCompleted += completed.Set;

            logic.ApplicationController.AppStart();

            Assert.True(completed.Wait(TimeSpan.FromSeconds(20)));
            var stored = new CategoryRepository(new DbManager());
            // Read through a new repository: salary 100, and food 30 + 20 = 50.
            Assert.Equal(new[] { 100m, 50m }, new[] { stored.GetByUid(salary.Uid).Amount, stored.GetByUid(food.Uid).Amount });
        }
    }
}
