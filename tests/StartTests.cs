using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartCreatesTheDatabaseAndCompletes()
        {
            var logic = TestLogic.Create().Logic;
            var completed = false;
            logic.ApplicationController.AppStartCompleted += () => completed = true;

            logic.ApplicationController.AppStart();

            Assert.True(completed);
            Assert.True(File.Exists(Path.Combine(TestLogic.Documents, "CoinKeeper2.db3")));
            Assert.Equal(logic.SettingsService.LastLogicVersion, logic.SettingsService.CurrentLogicVersion);
        }

        [Fact]
        public void AppStartMigratesDataOfAnOlderLogicVersion()
        {
            var old = TestLogic.Started();
            var currency = old.CurrencyService.DefaultCurrencyCode;
            var cash = old.CategoryService.Create("Cash", CategoryTypesEnum.Account, null, currency, 0, 0);
            var food = old.CategoryService.Create("Food", CategoryTypesEnum.Expense, null, currency, 0, 0);
            var meal = old.TransactionService.Create(cash.Uid, food.Uid, 5, 5, 5, "", DateTime.Today, TransactionTypesEnum.Expense, RecuringTypesEnum.None, "");
            new DbManager().ExecuteNonQuery("UPDATE \"Transaction\" SET \"Date\" = ?", DateTime.Today.AddHours(13));
            old.SettingsService.AllChangesSynchronized = true;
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
            Assert.Equal(new[] { "started", "migrated", "completed" }, events);
            Assert.Equal(24, logic.SettingsService.CurrentLogicVersion);
            Assert.False(logic.SettingsService.AllChangesSynchronized);
            Assert.Equal(DateTime.Today, logic.TransactionService.GetByUid(meal.Uid).Date);
            Assert.Equal(new[] { "Cash", "Food" }, logic.CategoryService.GetAll(false).Select(c => c.Name));
        }
    }
}
