/*
 * Drives SynchronizationService through LogicI instances that TestLogic starts on an empty data
 * folder. These tests treat the backup type turning to Never as the sign that a sync was
 * attempted; when no attempt is made, the backup type keeps the value the test set. The merge
 * tests bypass the network. The Merge helper pulls the private merger out by reflection and feeds
 * it hand-built category and transaction protos. The tests then check the amounts, goals and
 * stored rows the merge leaves behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Proto;
using Xunit;

namespace Calvalin.Tests
{
    public class SyncTests
    {
        [Fact]
        public void SynchronizeStopsAtTheLicenceCheckAndSendsNothing()
        {
            var logic = TestLogic.Started();
            var sync = logic.SynchronizationService;
            var settings = logic.SettingsService;
            // One event serves both Synchronize calls, so the later timed-out wait shows that
            // neither call invoked its callback.
            var replied = new ManualResetEvent(false);
            var started = false;
            sync.SyncStarted += () => started = true;
            settings.BackupType = BackupTypesEnum.AfterEverySave;

            // No session key is set yet, so this call must leave the backup type exactly as set.
            sync.Synchronize(e => replied.Set(), true);

            Assert.Equal(BackupTypesEnum.AfterEverySave, settings.BackupType);

            settings.SessionKeyForSync = "session";
            sync.Synchronize(e => replied.Set(), true);

            // Once a key is set, the call must neither reply within three seconds nor raise
            // SyncStarted, yet it still turns the backup type to Never.
            Assert.False(replied.WaitOne(TimeSpan.FromSeconds(3)));
            Assert.False(started);
            Assert.Equal(BackupTypesEnum.Never, settings.BackupType);
        }

        /// <summary>
        /// The rows cover three cases. AfterLaunch with no earlier sync is attempted. AfterLaunch
        /// already synced today is not. AfterEverySave is attempted even when it synced today.
        /// </summary>
        [Theory]
        [InlineData(BackupTypesEnum.AfterLaunch, null, true)]
        [InlineData(BackupTypesEnum.AfterLaunch, 0, false)]
        [InlineData(BackupTypesEnum.AfterEverySave, 0, true)]
        public void SynchronizeIsAttemptedAsTheBackupTypeAsks(BackupTypesEnum backupType, int? lastSyncDaysAgo, bool attempted)
        {
            var logic = TestLogic.Started();
            var settings = logic.SettingsService;
            settings.SessionKeyForSync = "session";
            settings.BackupType = backupType;
            // A null row stores 0 as the local sync timestamp. For a 0 row, local midnight of
            // today is converted to UTC ticks, so the last sync falls on the current day.
            settings.LocalSyncTimestamp = lastSyncDaysAgo == null ? 0 : DateTime.Today.AddDays(-lastSyncDaysAgo.Value).ToUniversalTime().Ticks;

            logic.SynchronizationService.Synchronize(null, false);

            // An attempt shows as Never, and no attempt leaves the row's backup type untouched.
            Assert.Equal(attempted ? BackupTypesEnum.Never : backupType, settings.BackupType);
        }

        [Fact]
        public void UpdateBackupTypeSyncsWhenBackupIsSwitchedOnOrSetToEverySave()
        {
            var logic = TestLogic.Started();
            var settings = logic.SettingsService;
            settings.BackupType = BackupTypesEnum.AfterEverySave;

            // Moving from AfterEverySave to AfterLaunch stores the new type and starts no attempt.
            logic.SynchronizationService.UpdateBackupType(BackupTypesEnum.AfterLaunch);

            Assert.Equal(BackupTypesEnum.AfterLaunch, settings.BackupType);

            // Choosing AfterEverySave triggers an attempt, which leaves Never behind.
            logic.SynchronizationService.UpdateBackupType(BackupTypesEnum.AfterEverySave);

            Assert.Equal(BackupTypesEnum.Never, settings.BackupType);

            // Going from Never back to AfterLaunch also triggers an attempt, so the value reads
            // Never again.
            logic.SynchronizationService.UpdateBackupType(BackupTypesEnum.AfterLaunch);

            Assert.Equal(BackupTypesEnum.Never, settings.BackupType);
        }

        [Fact]
        public void ResetSyncSettingsAndDeleteLocalDataStartAfresh()
        {
            var logic = TestLogic.Started();
            var settings = logic.SettingsService;
            var cash = logic.CategoryService.Create("Cash", CategoryTypesEnum.Account, null, settings.CurrencyId, 100, 0);
            var food = logic.CategoryService.Create("Food", CategoryTypesEnum.Expense, null, settings.CurrencyId, 0, 300);
            logic.TransactionService.Create(cash.Uid, food.Uid, 5, 5, 5, "", DateTime.Today, TransactionTypesEnum.Expense, RecuringTypesEnum.Nothing, "");
            settings.LocalSyncTimestamp = 5;
            settings.ServerSyncTimestamp = 7;
            settings.BackupType = BackupTypesEnum.Never;
            // DurationOfPeriod is changed beforehand, yet AllSettingsSynchronized must read true
            // after the reset.
            settings.DurationOfPeriod = DurationOfPeriodEnum.Week;

            // ResetSyncSettings must zero both timestamps and restore AfterEverySave.
            // DeleteLocalData must empty categories, including those listed by GetAll(true), and
            // transactions.
            logic.SynchronizationService.ResetSyncSettings();
            logic.SynchronizationService.DeleteLocalData();

            Assert.Equal(0, settings.LocalSyncTimestamp);
            Assert.Equal(0, settings.ServerSyncTimestamp);
            Assert.Equal(BackupTypesEnum.AfterEverySave, settings.BackupType);
            Assert.Empty(logic.CategoryService.GetAll(true));
            Assert.Empty(logic.TransactionService.GetAll());
            Assert.True(settings.AllSettingsSynchronized);
        }

        [Fact]
        public void MergeAddsAndOverwritesCategoriesFromTheServer()
        {
            var logic = TestLogic.Started();
            var food = Create(logic, "Food", CategoryTypesEnum.Expense, 0, 300);
            // All three protos start from Food's proto. The first keeps Food's uid, so it
            // overwrites Food. The second and third get new uids. BuildPartial builds the message
            // without the required-field check.
            var renamed = food.ToProto().ToBuilder().SetName("Groceries").SetLimitAmount(450).BuildPartial();
            var travel = food.ToProto().ToBuilder().SetUId("travel").SetName("Travel").BuildPartial();
            var gone = food.ToProto().ToBuilder().SetUId("gone").SetName("Gone").SetDeleted(true).BuildPartial();

            Merge(logic, new[] { renamed, travel, gone }, new TransactionProto[0]);

            // GetAll(false) leaves out the deleted "gone" category, although the merge still
            // stores it, as GetByUid shows.
            Assert.Equal("Groceries Travel", string.Join(" ", logic.CategoryService.GetAll(false).Select(c => c.Name).OrderBy(n => n)));
            Assert.Equal(450, logic.CategoryService.GetByUid(food.Uid).PeriodizedLimitAmount);
            Assert.True(logic.CategoryService.GetByUid("gone").Deleted);
        }

        [Fact]
        public void MergeAppliesServerTransactionsToTheAmounts()
        {
            // Create is used instead of Started so the TestLogic can later start a second LogicI
            // on the same data folder.
            var test = TestLogic.Create();
            var logic = test.Logic;
            logic.ApplicationController.AppStart();
            var cash = Create(logic, "Cash", CategoryTypesEnum.Account, 1000, 0);
            var food = Create(logic, "Food", CategoryTypesEnum.Expense, 0, 300);

            // Trace of the first merge: t1 moves 25 from Cash to Food, giving 975 and 25. Because
            // t2 points at an unknown category, it is neither stored nor applied.
            Merge(logic, new CategoryProto[0], new[] { Server("t1", cash.Uid, food.Uid, 25, DateTime.Today.AddHours(15)), Server("t2", cash.Uid, "unknown", 99, DateTime.Today) });

            Assert.Equal(new[] { 975m, 25m }, new[] { cash.Amount, food.Amount });
            // t1 arrives at 15:00 today but is stored at midnight.
            Assert.Equal(DateTime.Today, logic.TransactionService.GetByUid("t1").Date);
            Assert.Equal(25, logic.TransactionService.GetByUid("t1").DefaultAmount);
            Assert.Null(logic.TransactionService.GetByUid("t2"));

            Merge(logic, new CategoryProto[0], new[] { Server("t1", cash.Uid, food.Uid, 40, DateTime.Today) });
            // The second merge changes t1 from 25 to 40, so Cash goes to 1000 − 40 = 960. Reading
            // a fresh LogicI over the same files proves the new amounts were saved.
            var reloaded = new LogicI();
            reloaded.Init(test, test);
            reloaded.ApplicationController.AppStart();

            Assert.Equal(new[] { 960m, 40m }, new[] { cash.Uid, food.Uid }.Select(uid => reloaded.CategoryService.GetByUid(uid).Amount));

            // A deleted t1 from the server must undo its 40, restoring 1000 and 0, and remove the
            // row.
            Merge(logic, new CategoryProto[0], new[] { Server("t1", cash.Uid, food.Uid, 40, DateTime.Today, true) });

            Assert.Equal(new[] { 1000m, 0m }, new[] { cash.Amount, food.Amount });
            Assert.False(logic.TransactionService.Exists("t1"));
        }

        [Fact]
        public void MergeRaisesAnOverfilledGoalAndRebuildsAGoalClosedOnTheServer()
        {
            var logic = TestLogic.Started();
            var cash = Create(logic, "Cash", CategoryTypesEnum.Account, 1000, 0);
            var car = Create(logic, "Car", CategoryTypesEnum.Goal, 0, 100);
            var flat = Create(logic, "Flat", CategoryTypesEnum.Goal, 0, 5000);
            // This local saving of 50 to Flat is only passed to Merge as the local transaction
            // list. Category amounts are never updated for it.
            var ours = logic.TransactionService.Create(cash.Uid, flat.Uid, 50, 50, 50, "", DateTime.Today, TransactionTypesEnum.SavingFromAccount, RecuringTypesEnum.Nothing, "");
            var closed = flat.ToProto().ToBuilder().SetGoalClosed(true).SetGoalClosedDate(new DateTime(2014, 6, 1).Ticks).SetLimitAmount(4000).BuildPartial();

            // The server closes Flat with a limit of 4000 and sends a transfer of 150 to Car,
            // whose limit is 100.
            Merge(logic, new[] { closed }, new[] { Server("t1", cash.Uid, car.Uid, 150, DateTime.Today) }, ours);

            // The 150 saved exceeds Car's limit of 100, so the merge raises both the limit and the
            // periodized limit to 150.
            Assert.Equal(new[] { 150m, 150m, 150m }, new[] { car.Amount, car.PeriodizedLimitAmount, car.LimitAmount });
            Assert.True(flat.GoalClosed);
            Assert.Equal(new DateTime(2014, 6, 1), flat.GoalClosedDate);
            // Afterwards Flat holds a single virtual goal expense for the server's 4000 on the
            // closing date, and the local saving of 50 is no longer listed for it.
            var rebuilt = Assert.Single(logic.TransactionService.GetForCategory(flat.Uid));
            Assert.Equal(TransactionTypesEnum.VirtualExpenseGoalTransaction, rebuilt.TransactionType);
            Assert.Equal(4000, rebuilt.SourceAmount);
            Assert.Equal(new DateTime(2014, 6, 1), rebuilt.Date);
        }

        [Fact]
        public void MergeUndoesTheTransactionsOfACategoryDeletedWithThem()
        {
            var logic = TestLogic.Started();
            var cash = Create(logic, "Cash", CategoryTypesEnum.Account, 1000, 0);
            var food = Create(logic, "Food", CategoryTypesEnum.Expense, 0, 300);
            var spent = logic.TransactionService.Create(cash.Uid, food.Uid, 30, 30, 30, "", DateTime.Today, TransactionTypesEnum.Expense, RecuringTypesEnum.Nothing, "");
            // Applying the 30 to the categories makes Cash read 970, so reading 1000 afterwards
            // shows the merge undid it.
            logic.CategoryService.UpdateCategoriesForTransaction(cash, food, 30, 30, DateTime.Today);

            // Food comes back deleted together with its transactions, which must remove Food, the
            // 30 transaction and its effect on Cash.
            Merge(logic, new[] { food.ToProto().ToBuilder().SetDeleted(true).SetDeletedWithTransactions(true).BuildPartial() }, new TransactionProto[0]);

            Assert.Equal(1000, cash.Amount);
            Assert.Equal("Cash", Assert.Single(logic.CategoryService.GetAll(false)).Name);
            Assert.Null(logic.TransactionService.GetByUid(spent.Uid));
        }

        private static Category Create(LogicI logic, string name, CategoryTypesEnum type, decimal amount, decimal limit)
        {
            // Creates a top-level category in the settings' currency.
            return logic.CategoryService.Create(name, type, null, logic.SettingsService.CurrencyId, amount, limit);
        }

        private static TransactionProto Server(string uid, string source, string destination, decimal amount, DateTime date, bool deleted = false)
        {
            // Builds a server-side transaction with equal source and destination amounts, leaving
            // its other fields at their defaults.
            return new Transaction { Uid = uid, SourceUid = source, DestinationUid = destination, SourceAmount = amount, DestinationAmount = amount, Date = date, Deleted = deleted }.ToProto();
        }

        private static void Merge(LogicI logic, IList<CategoryProto> categories, IList<TransactionProto> transactions, params Transaction[] ours)
        {
            // Calls the merger held in SynchronizationService's private field directly, so no
            // request leaves the process. If the field is missing, GetField returns null and the
            // next line throws. The "ours" list is passed to Merge as the local transactions.
            var merger = typeof(SynchronizationService).GetField("_synchronizationMerger", BindingFlags.NonPublic | BindingFlags.Instance);
            ((SynchronizationMerger)merger.GetValue(logic.SynchronizationService)).Merge(categories, transactions, ours);
        }
    }
}
