/*
 * Tests the repositories, DbManager, StatisticsManager and ExportManager directly on the database,
 * below the services. xUnit runs the constructor before each test, so every test starts from wiped
 * data, with repositories sharing one DbManager. Cat inserts a category whose Uid equals its name,
 * so transactions refer to categories by name. Tx inserts a transaction with a new Guid, the same
 * amount in all three amount fields and Timestamp 1. Many asserts rely on soft deletion: deleted
 * transactions stay in the table but drop out of live queries.
 */
using System;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using SQLite;
using Xunit;
using static Calvalin.CoinKeeper.Data.CategoryTypesEnum;

namespace Calvalin.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// A fixed day keeps the date arithmetic in the asserts the same on every run.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 10);

        private readonly DbManager _db;
        private readonly CategoryRepository _cats;
        private readonly TransactionRepository _txs;
        private readonly RecurringTransactionRepository _recurrings;

        public StorageTests()
        {
            TestLogic.ClearData();
            _db = new DbManager();
            _cats = new CategoryRepository(_db);
            _txs = new TransactionRepository(_db);
            _recurrings = new RecurringTransactionRepository(_db);
        }

        private Category Cat(CategoryTypesEnum type, string name, string parentUid = "", int order = 0)
        {
            var category = new Category { Uid = name, ParentUid = parentUid, Name = name, CategoryType = type, Order = order, CreatedDate = Day };
            _cats.Insert(category);
            return category;
        }

        private Transaction Tx(string source, string destination, decimal amount, DateTime date, bool isVirtual = false)
        {
            var transaction = new Transaction
            {
                Uid = Guid.NewGuid().ToString(), SourceUid = source, DestinationUid = destination, SourceAmount = amount,
                DestinationAmount = amount, DefaultAmount = amount, Date = date, Virtual = isVirtual, Timestamp = 1
            };
            _txs.Insert(transaction);
            return transaction;
        }

        [Fact]
        public void DatesAreStoredAsSortableTextAndBadSqlThrows()
        {
            Tx("a", "b", 1, Day.AddHours(13).AddMinutes(5));

            // Dates are stored as "yyyy-MM-dd HH:mm:ss" text, whose string order matches date
            // order.
            Assert.Equal("2026-03-10 13:05:00", _db.ExecuteScalar<string>("SELECT \"Date\" FROM \"Transaction\""));
            Assert.Throws<SQLiteException>(() => _db.ExecuteNonQuery("DELETE FROM \"Transaction\" WHERE `Deleted` == 1 AND NoSuchColumn = 1"));
            // SQLite errors, such as an unknown column or a savepoint that does not exist, surface
            // as SQLiteException.
            Assert.Throws<SQLiteException>(() => _db.ExecuteNonQuery("RELEASE SAVEPOINT nothing"));
        }

        [Fact]
        public void DeletedTransactionsAreMarkedStampedAndLeftOutOfLiveQueries()
        {
            var kept = Tx("acc", "food", 10, Day);
            var deleted = Tx("acc", "food", 20, Day);
            var before = DbHelper.CurrentTimestamp;

            // Delete is soft: the row keeps its data and gets Deleted and a fresh timestamp, and
            // Exists stops seeing it.
            _txs.Delete(deleted.Uid);

            Assert.False(_txs.Exists(deleted.Uid));
            Assert.True(_txs.Exists(kept.Uid));
            var row = _txs.GetByUid(deleted.Uid);
            Assert.True(row.Deleted);
            Assert.True(row.Timestamp >= before);
            // GetUpdates returns rows stamped after the given value. The kept row still has
            // Timestamp 1, so only the deleted one qualifies.
            Assert.Equal(new[] { deleted.Uid }, _txs.GetUpdates(before - 1).Select(t => t.Uid));
            Assert.Equal(new[] { kept.Uid }, _txs.GetForPeriod(Day, Day.AddDays(1)).Select(t => t.Uid));
            Assert.Equal(new[] { kept.Uid }, _txs.GetForCategory("food").Select(t => t.Uid));

            deleted.Deleted = false;
            // Insert accepts a Uid already in the table, and clearing Deleted makes the row live
            // again.
            _txs.Insert(deleted);
            Assert.True(_txs.Exists(deleted.Uid));
        }

        [Fact]
        public void GetForPeriodIsHalfOpenOrderedByDateAndNeedsBothEnds()
        {
            var third = Tx("acc", "food", 3, Day.AddDays(2));
            var first = Tx("acc", "food", 1, Day);
            var second = Tx("acc", "acc2", 2, Day.AddDays(1), true);
            Tx("", "acc", 4, Day, true);
            Tx("acc", "food", 5, Day.AddDays(3));
            Tx("acc", "food", 6, Day.AddDays(-1));

            // The range includes its start and excludes its end, so Day+3 and Day−1 drop out. The
            // virtual transfer between accounts stays, but the row with an empty source does not.
            // Results come in date order despite the insertion order.
            Assert.Equal(new[] { first.Uid, second.Uid, third.Uid },
                _txs.GetForPeriod(Day, Day.AddDays(3)).Select(t => t.Uid));
        }

        [Fact]
        public void DateQueriesGiveMinValueWhenEmptyAndCountOnlyLiveRealTransactionsOfTheAccounts()
        {
            Assert.Equal(DateTime.MinValue, _txs.LastOperationDate);
            Assert.Equal(DateTime.MinValue, _txs.GetEarliestTransactionDate(null));
            Assert.Empty(_txs.Last7OperationDays);
            // On an empty table the date queries fall back to DateTime.MinValue and nothing
            // exists.
            Assert.False(_txs.IsAnyTransactionExist(true, null));

            var today = DateTime.Today;
            Tx("acc", "food", 1, today.AddDays(-10));
            Tx("acc2", "food", 1, today.AddDays(-20));
            Tx("acc", "food", 1, today.AddDays(5));
            Tx("acc", "food", 1, today.AddDays(-30), true);
            _txs.Delete(Tx("acc5", "food", 1, today.AddDays(-40)).Uid);
            for (var i = 1; i <= 8; i++)
            {
                Tx("inc", "acc3", i, today.AddDays(-i));
            }
            Tx("inc", "acc3", 9, today.AddDays(-1));
            var accounts = new[] { "acc" };

            // The future entry at today+5 is not taken as an operation date; the latest past one
            // is today−1.
            Assert.Equal(today.AddDays(-1), _txs.LastOperationDate);
            // Day −1 holds two entries but counts once, and only the seven most recent days, −1 to
            // −7, are kept.
            Assert.Equal(Enumerable.Range(1, 7).Select(i => today.AddDays(-i)), _txs.Last7OperationDays);
            // For "acc" the virtual −30 entry is skipped, so the earliest date is −10.
            Assert.Equal(today.AddDays(-10), _txs.GetEarliestTransactionDate(accounts));
            Assert.Equal(today.AddDays(5), _txs.GetLatestTransactionDate(accounts));
            // A null list means every account: −20 wins, as −30 is virtual and −40 deleted.
            Assert.Equal(today.AddDays(-20), _txs.GetEarliestTransactionDate(null));
            // An empty list matches no account, unlike null.
            Assert.Equal(DateTime.MinValue, _txs.GetEarliestTransactionDate(new string[0]));
            Assert.Equal(today.AddDays(-10), _txs.GetEldestTransactionDateEarlierThan(today.AddDays(5), accounts));
            // Of acc's dates −10 and +5, the earliest on or after −9 is +5.
            Assert.Equal(today.AddDays(5), _txs.GetEarliestTransactionDateOlderOrEqualThan(today.AddDays(-9), accounts));
            Assert.True(_txs.IsAnyTransactionExist(true, new[] { "acc5" }));
            // The flag decides whether deleted rows count, and acc5 has only a deleted one.
            Assert.False(_txs.IsAnyTransactionExist(false, new[] { "acc5" }));
        }

        [Fact]
        public void SubcategoryRowsMoveToTheParentAndCategoryDeletesReachSubcategories()
        {
            Cat(Account, "acc");
            Cat(Expense, "food");
            Cat(Expense, "fruit", "food");
            Cat(Expense, "car");
            var toSub = Tx("acc", "fruit", 5, Day);
            var toCar = Tx("acc", "car", 7, Day);
            // The interval is closed at both ends on Day. food's count includes the transaction to
            // its subcategory fruit.
            var counts = _txs.GetTransactionCountForCategoryAndItsSubcategories(new[] { "food", "car" }, new DateInterval(Day, true, Day, true));
            Assert.Equal(1, counts["food"]);
            Assert.Equal(1, counts["car"]);
            Assert.True(_txs.AreSubcategoriesContainsTransactionsFor("food"));
            Assert.True(_txs.IsSubcategoriesContainsTransactions(new DateInterval(Day, true, Day, true), new[] { "acc" }));
            // acc paid into a subcategory on Day; acc2 has no transactions at all.
            Assert.False(_txs.IsSubcategoriesContainsTransactions(new DateInterval(Day, true, Day, true), new[] { "acc2" }));
            var before = DbHelper.CurrentTimestamp;

            _txs.RedirectToParent("fruit");
            // car has no parent, so its transaction keeps its destination.
            _txs.RedirectToParent("car");

            var moved = _txs.GetByUid(toSub.Uid);
            Assert.Equal("food", moved.DestinationUid);
            Assert.True(moved.Timestamp >= before);
            Assert.Equal("car", _txs.GetByUid(toCar.Uid).DestinationUid);
            Assert.False(_txs.AreSubcategoriesContainsTransactionsFor("food"));

            var stillInSub = Tx("acc", "fruit", 3, Day);
            // Deleting food's transactions also reaches fruit, including the one added after the
            // redirect, and leaves car alone.
            _txs.DeleteForCategory("food");
            Assert.False(_txs.Exists(moved.Uid));
            Assert.False(_txs.Exists(stillInSub.Uid));
            Assert.True(_txs.Exists(toCar.Uid));
        }

        [Fact]
        public void HistoryNamesBothEndsNewestFirst()
        {
            Cat(Account, "acc");
            Cat(Expense, "food");
            var older = Tx("acc", "food", 1, Day);
            var newer = Tx("acc", "food", 2, Day.AddDays(1));
            _txs.Delete(Tx("acc", "food", 3, Day.AddDays(2)).Uid);

            var history = _txs.GetInternalHistory("acc").ToList();

            // Newest first, and the soft-deleted newest row is left out.
            Assert.Equal(new[] { newer.Uid, older.Uid }, history.Select(h => h.Uid));
            // Cat uses the name as Uid, so "acc" and "food" match either form in the history row's
            // Source and Destination.
            Assert.Equal("acc to food: 2", history[0].Source + " to " + history[0].Destination + ": " + history[0].SourceAmount);
        }

        [Fact]
        public void ClosedGoalRowsRecurrenceLinksAndDefaultAmounts()
        {
            Tx("acc", "goal", 40, Day);
            _txs.CreateForClosedGoal("goal", Day.AddHours(9), 100, 80);
            var closing = _txs.GetForCategory("goal").Single(t => t.Virtual);
            Assert.Equal(TransactionTypesEnum.VirtualExpenseGoalTransaction, closing.TransactionType);
            // The closing row is virtual, has no source and is dated at midnight of the given day.
            Assert.Equal(Day, closing.Date);
            Assert.Equal("", closing.SourceUid);
            // SourceAmount and DefaultAmount take the two given amounts, while DestinationAmount
            // is 0.
            Assert.Equal(new[] { 100m, 0m, 80m }, new[] { closing.SourceAmount, closing.DestinationAmount, closing.DefaultAmount });

            _txs.DeleteForClosedGoal("goal");
            // Only the virtual closing row goes; the real transfer of 40 to the goal remains.
            Assert.Single(_txs.GetForCategory("goal"));

            var recurring = Tx("acc", "food", 5, Day);
            recurring.RecurringTransactionUid = "r1";
            recurring.RecurringType = RecuringTypesEnum.Monthly;
            _txs.Update(recurring);
            Assert.Equal(1, _txs.CountForRecurring("r1"));
            _txs.RemoveRecurrenceFor("r1");
            Assert.Equal(0, _txs.CountForRecurring("r1"));
            // Removing the recurrence unlinks the row and resets its type to None.
            Assert.Equal(RecuringTypesEnum.None, _txs.GetByUid(recurring.Uid).RecurringType);

            _txs.FixDefaultAmounts(0.5m, "EUR");
            // With rate 0.5, the amount 5 gets a default amount of 2.5.
            Assert.Equal(2.5m, _txs.GetByUid(recurring.Uid).DefaultAmount);
        }

        [Fact]
        public void CategoryDeletesMarkSubcategoriesAndResetsKeepBalances()
        {
            // With no categories, the first app day falls back to today.
            Assert.Equal(DateTime.Today, _cats.AppFirstDay);
            var food = Cat(Expense, "food");
            Cat(Expense, "fruit", "food");
            Cat(Expense, "car");
            foreach (var category in new[] { Cat(Income, "Income"), Cat(Account, "Account"), Cat(Goal, "Goal"), food })
            {
                category.Amount = 50;
                // food is dated three days before Day at 08:00; the rest are dated on Day.
                category.CreatedDate = category == food ? Day.AddDays(-3).AddHours(8) : Day;
                _cats.Update(category);
            }

            _cats.Delete("food", true, 77);
            _cats.SetGoalState("Goal", true, Day.AddDays(1), 78);
            _cats.ResetIncomesAndExpenses();

            var rows = _cats.GetAll().ToDictionary(c => c.Uid);
            // Deleted rows stay in the table: food, fruit, car and the three new ones make six.
            Assert.Equal(6, rows.Count);
            // Deleting food with its transactions marks its subcategory fruit too, with the same
            // timestamp 77.
            Assert.True(rows["fruit"].Deleted && rows["fruit"].DeletedWithTransactions && rows["fruit"].Timestamp == 77);
            Assert.True(rows["food"].Deleted && rows["food"].Timestamp == 77);
            Assert.False(rows["car"].Deleted);
            Assert.True(rows["Goal"].GoalClosed);
            Assert.Equal(Day.AddDays(1), rows["Goal"].GoalClosedDate);
            // The reset zeroes the Income and Expense balances and keeps the Account and Goal
            // ones.
            Assert.Equal(new[] { 0m, 50m, 50m, 0m }, new[] { "Income", "Account", "Goal", "food" }.Select(u => rows[u].Amount));
            // The first app day is the earliest CreatedDate without its time part.
            Assert.Equal(Day.AddDays(-3), _cats.AppFirstDay);
        }

        [Fact]
        public void RecurringPaymentsOfACategoryAreRemovedForGood()
        {
            foreach (var uid in new[] { "r1", "r2", "r3" })
            {
                _recurrings.Insert(new RecurringTransaction { Uid = uid, SourceUid = uid == "r2" ? "acc" : "x", DestinationUid = uid == "r3" ? "acc" : "y", Date = Day, LastRecurred = Day });
            }
            // r2 has "acc" as source and r3 as destination, so both are removed.
            _recurrings.DeleteForCategory("acc");
            Assert.Equal(new[] { "r1" }, _recurrings.GetAll().Select(r => r.Uid));
            _recurrings.Delete("r1");
            Assert.False(_recurrings.Exists("r1"));
            // Delete here removes the row outright, unlike the soft delete of transactions.
            Assert.Equal(0, _db.ExecuteScalar<int>("SELECT COUNT(*) FROM \"RecurringTransaction\""));
        }

        [Fact]
        public void StatisticsSumLiveRealTransactionsPerPeriodAndSubcategory()
        {
            var stats = new StatisticsManager(_db);
            var april30 = new DateTime(2026, 4, 30);
            Cat(Income, "salary");
            Cat(Account, "acc");
            Cat(Account, "acc2");
            Cat(Expense, "food");
            Cat(Expense, "fruit", "food");
            var goal = Cat(Goal, "goal");
            // March as a half-open interval, so 1 April is outside.
            var march = new DateInterval(new DateTime(2026, 3, 1), true, new DateTime(2026, 4, 1), false);
            Tx("salary", "acc", 1000, Day);
            Tx("acc", "food", 100, Day);
            Tx("acc2", "fruit", 30, Day);
            Tx("acc", "fruit", 20, Day.AddDays(1));
            Tx("acc", "goal", 200, Day.AddDays(2));
            Tx("goal", "acc", 50, Day.AddDays(3));
            Tx("", "goal", 999, Day, true);
            _txs.Delete(Tx("acc", "food", 999, Day).Uid);
            Tx("salary", "acc", 500, new DateTime(2026, 4, 1));
            Tx("acc", "food", 70, april30);

            // The 500 on 1 April falls outside, leaving 1000.
            Assert.Equal(1000m, stats.GetIncomeStatistics("salary", march).Value);
            // 100 to food plus 30 and 20 to fruit. The deleted 999, the virtual row and the April
            // 70 are left out.
            Assert.Equal(150m, stats.GetAllExpensesStatistics(march).Value);
            Assert.Equal(100m, stats.GetExpenseStatisticsWithoutSubcategories("food", march).Value);
            Assert.Equal(50m, stats.GetExpenseStatisticsOnlySubcategories("food", march).Value);
            Assert.Equal(150m, stats.GetExpenseStatisticsWithSubcategories("food", march).Value);
            // The goal gained 200 and gave back 50, so 150; the virtual 999 does not count.
            Assert.Equal(150m, stats.GetGoalStatistics("goal", march).Value);
            // Only closed goals count here, so the total is 0 until the goal is marked closed.
            Assert.Equal(0m, stats.GetAllClosedGoalsStatistics(march).Value);
            goal.GoalClosed = true;
            _cats.Update(goal);
            Assert.Equal(150m, stats.GetAllClosedGoalsStatistics(march).Value);
            // 1000 income minus 150 expenses.
            Assert.Equal(850m, stats.GetNetIncomeStatistics(march).Value);
            Assert.True(stats.GetAllIncomesStatistics(new DateInterval(new DateTime(2026, 5, 1), true, new DateTime(2026, 5, 31), true)).IsEmpty);

            var pie = stats.GetSubcategoriesPeriodStatistics(march, null);
            Assert.Equal(new[] { "food", "fruit" }, pie.Select(p => p.SubcategoryUid));
            Assert.All(pie, p => Assert.Equal("food", p.ParentUid));
            Assert.Equal(new[] { 100m, 50m }, pie.Select(p => p.Amount));
            // Filtering to acc2 leaves only its 30 to fruit.
            Assert.Equal(new[] { 30m }, stats.GetSubcategoriesPeriodStatistics(march, new[] { "acc2" }).Select(p => p.Amount));
            // acc's last pie entry before 30 April is the fruit payment on Day+1; the goal
            // transfer on Day+2 is not counted.
            Assert.Equal(Day.AddDays(1), stats.GetLastPieStatisticsTransactionDateEarlierThan(april30, new[] { "acc" }));
            // The goal transfer on Day+2 is the first chart entry after Day+1.
            Assert.Equal(Day.AddDays(2), stats.GetFirstChartStatisticsTransactionDateLaterThan(Day.AddDays(1)));
            // Sorted before comparing, so only the set of accounts matters.
            Assert.Equal(new[] { "acc", "acc2" }, stats.GetAccountsUidsWithTransactions().OrderBy(a => a));

            var day = stats.GetDayStatistics(Day);
            Assert.Equal(new[] { "salary", "fruit", "food" }, day.Select(d => d.CategoryUid));
            // Income shows as positive and expenses as negative.
            Assert.Equal(new[] { 1000m, -30m, -100m }, day.Select(d => d.Amount));
            Assert.Equal(Day.AddDays(1), stats.GetNextDayStatistics(Day));
            // The previous day with data before 30 April is 1 April.
            Assert.Equal(new DateTime(2026, 4, 1), stats.GetPrevDayStatistics(april30));
        }

        [Fact]
        public void ExportReadsLiveRealTransactionsOfTheCategoriesInOrder()
        {
            var export = new ExportManager(_db);
            var acc = Cat(Account, "acc", "", 2);
            var food = Cat(Expense, "food", "", 1);
            Cat(Expense, "car", "", 0);
            _cats.Delete("car", false, 5);
            var later = Tx("acc", "food", 1, Day.AddDays(1));
            var earlier = Tx("salary", "acc", 2, Day);
            Tx("x", "y", 3, Day);
            Tx("", "acc", 4, Day, true);
            _txs.Delete(Tx("acc", "food", 5, Day).Uid);

            // The deleted car is left out, and the rest come by Order: food (1) before acc (2).
            Assert.Equal(new[] { "food", "acc" }, export.GetActiveCategories().Select(c => c.Uid));
            // All categories include the deleted car, first by its Order 0.
            Assert.Equal(new[] { "car", "food", "acc" }, export.GetAllCategories().Select(c => c.Uid));
            // acc's transactions come in date order. The x→y row, the virtual row and the deleted
            // row are left out.
            Assert.Equal(new[] { earlier.Uid, later.Uid }, export.GetTransactionsForCategories(new[] { acc }, null).Select(t => t.Uid));
            Assert.Equal(new[] { later.Uid }, export.GetTransactionsForCategories(new[] { food }, new DateInterval(Day, false, Day.AddDays(1), true)).Select(t => t.Uid));
            // An interval open at Day and closed at Day holds nothing, so a start flagged false is
            // exclusive.
            Assert.Empty(export.GetTransactionsForCategories(new[] { acc }, new DateInterval(Day, false, Day, true)));
            // An empty category list gives an empty result.
            Assert.Empty(export.GetTransactionsForCategories(new Category[0], null));
        }
    }
}
