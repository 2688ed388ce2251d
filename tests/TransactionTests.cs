/*
 * Tests transaction booking, the controller's amount checks, deletion and recurring series against
 * a started LogicI. Add and Book set up data in the app's order: they apply amounts to the
 * categories, create or reuse a series, store the transaction, then save the categories and the
 * destination's parent. The View stub records alerts and answers the controller's prompts without
 * a user. The tests then compare category amounts, stored rows and series against worked totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class TransactionTests
    {
        /// <summary>
        /// Stands in for the screen. Alerts are collected, and the series prompt is counted and
        /// answered with yes only when EndSeries is set. A date prompt always picks today.
        /// </summary>
        private class View : ITransactionView
        {
            public List<string> Alerts = new List<string>();
            public int Asked;
            public bool EndSeries;

            public void ShowAlert(string message) => Alerts.Add(message);

            public void ShowDeleteRecurrenceAlert(Action onNoTapped, Action onYesTapped)
            {
                Asked++;
                (EndSeries ? onYesTapped : onNoTapped)();
            }

            public void ShowChooseDateAlert(Action<DateTime> onDateChosen, Action onCancel) => onDateChosen(DateTime.Today);
        }

        internal static Category Add(LogicI logic, string name, CategoryTypesEnum type, decimal amount = 0, decimal limit = 0)
        {
            // Creates a top-level category in the default currency.
            return logic.CategoryService.Create(name, type, null, logic.CurrencyService.DefaultCurrencyCode, amount, limit);
        }

        internal static Transaction Book(LogicI logic, Category source, Category destination, decimal amount, DateTime date, RecuringTypesEnum recurringType = RecuringTypesEnum.None, string series = null)
        {
            // An income source makes the transaction Income; otherwise an expense destination
            // makes it Expense, and anything else is a Transfer. For example, Salary→Cash is
            // Income and Cash→Food is Expense.
            var type = source.CategoryType == CategoryTypesEnum.Income ? TransactionTypesEnum.Income
                : destination.CategoryType == CategoryTypesEnum.Expense ? TransactionTypesEnum.Expense
                : TransactionTypesEnum.Transfer;
            // Amounts are applied to the in-memory categories before the transaction is stored.
            logic.CategoryService.UpdateCategoriesForTransaction(source, destination, amount, amount, date);
            // A non-recurring booking gets an empty series uid. A recurring one joins the series
            // passed in, or creates a new series when none is given.
            var recurringUid = recurringType == RecuringTypesEnum.None ? string.Empty
                : series ?? logic.RecurringTransactionService.Create(source.Uid, destination.Uid, type, recurringType, amount, amount, string.Empty, date).Uid;
            var transaction = logic.TransactionService.Create(source.Uid, destination.Uid, amount, amount,
                amount, "note", date, type, recurringType, recurringUid);
            logic.CategoryService.Update(source);
            logic.CategoryService.Update(destination);
            // The parent is saved as well, because booking to a subcategory also changes its
            // parent's amount, as the tests check.
            if (!string.IsNullOrEmpty(destination.ParentUid))
            {
                logic.CategoryService.Update(logic.CategoryService.GetByUid(destination.ParentUid));
            }
            return transaction;
        }

        [Theory]
        [InlineData("10", 0)]
        [InlineData("", 4)]
        [InlineData("0", 4)]
        [InlineData("-5", 4)]
        public void ControllerCreatesAndUpdatesReturnNullAndOnlyBadAmountsRaiseAnAlert(string amount, int alerts)
        {
            var logic = TestLogic.Started();
            var controller = logic.TransactionController;
            var view = new View();
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account, 500);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense);
            var stored = Book(logic, cash, food, 20, DateTime.Today);
            // The async result starts as a real transaction, so reading null later shows the
            // callback delivered null.
            var async = stored;

            Assert.Null(controller.CreateForToday(view, cash.Uid, food.Uid, amount, "10", "x"));
            Assert.Null(controller.CreateForYesterday(view, cash.Uid, food.Uid, "10", amount, "x"));
            Assert.Null(controller.CreateForDate(view, cash.Uid, food.Uid, amount, amount, "x", DateTime.Today, RecuringTypesEnum.Monthly));
            controller.CreateForDateAsync(view, cash.Uid, food.Uid, amount, "10", "x", RecuringTypesEnum.None, t => async = t);
            Assert.Null(controller.Update(view, stored.Uid, cash.Uid, food.Uid, amount, amount, "x", DateTime.Today));

            Assert.Null(async);
            Assert.Equal(Enumerable.Repeat(Text.Current.EnterAmount, alerts), view.Alerts);
            // In every row nothing new is stored. Only the booked transaction and no series
            // remain, and Cash stays at 500 − 20 = 480.
            Assert.Single(logic.TransactionService.GetAll());
            Assert.Empty(logic.RecurringTransactionService.GetAll());
            Assert.Equal(480m, cash.Amount);
        }

        [Fact]
        public void BookingMovesSourceAndDestinationAmountsOnlyForDaysThatHaveCome()
        {
            var logic = TestLogic.Started();
            var salary = Add(logic, "Salary", CategoryTypesEnum.Income);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account, 100);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense);
            var bread = logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            // This is the first day of the budgeting period containing today. The booking below
            // falls on the day before it.
            var periodStart = logic.BudgetingPeriodsService.CreateBudgetingDateInterval(DateTime.Today, false).StartDateInclude;

            Book(logic, salary, cash, 1000, DateTime.Today);
            Book(logic, cash, bread, 30, DateTime.Today);
            Book(logic, cash, food, 70, DateTime.Today.AddDays(1));
            Book(logic, cash, food, 5, periodStart.AddDays(-1));

            Assert.Equal(1000m, salary.Amount);
            // Cash moves for every booking except tomorrow's: 100 + 1000 − 30 − 5 = 1065.
            Assert.Equal(1065m, cash.Amount);
            Assert.Equal(30m, bread.Amount);
            // Food counts only the 30 booked through Bread. The 70 tomorrow and the 5 in the
            // earlier period are left out.
            Assert.Equal(30m, food.Amount);
            // Warming the cache and reading again checks that the stored amounts match the
            // in-memory ones.
            logic.CategoryCacheService.WarmUp();
            Assert.Equal(1065m, logic.CategoryService.GetByUid(cash.Uid).Amount);
            Assert.Equal(30m, logic.CategoryService.GetByUid(food.Uid).Amount);
        }

        [Fact]
        public void DeleteWithoutSeriesRestoresAmountsWithoutAsking()
        {
            var logic = TestLogic.Started();
            var controller = logic.TransactionController;
            var view = new View();
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account, 100);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense);
            var bread = logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            var transaction = Book(logic, cash, bread, 40, DateTime.Today);
            var deleted = false;
            BudgetData budget = null;
            logic.ApplicationController.BudgetUpdated += b => budget = b;

            // A transaction outside any series is deleted without a prompt. The delete callback
            // runs, and BudgetUpdated is raised with the restored balance.
            controller.Delete(view, transaction.Uid, () => deleted = true);

            Assert.True(deleted);
            Assert.Equal(0, view.Asked);
            Assert.False(logic.TransactionService.Exists(transaction.Uid));
            Assert.Equal(100m, cash.Amount);
            Assert.Equal(0m, bread.Amount);
            Assert.Equal(0m, food.Amount);
            Assert.Equal(100m, budget.CurrentBalance);
        }

        [Fact]
        public void DeletingARecurringInstanceEndsTheSeriesOnYesOrWithItsLastInstance()
        {
            var logic = TestLogic.Started();
            var controller = logic.TransactionController;
            var view = new View();
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account, 100);
            var rent = Add(logic, "Rent", CategoryTypesEnum.Expense);
            // First, second and third share one daily series. Single has its own monthly series,
            // and Orphan's series is deleted right after booking.
            var first = Book(logic, cash, rent, 10, DateTime.Today, RecuringTypesEnum.Daily);
            var second = Book(logic, cash, rent, 10, DateTime.Today, RecuringTypesEnum.Daily, first.RecurringTransactionUid);
            var third = Book(logic, cash, rent, 10, DateTime.Today, RecuringTypesEnum.Daily, first.RecurringTransactionUid);
            var single = Book(logic, cash, rent, 20, DateTime.Today, RecuringTypesEnum.Monthly);
            var orphan = Book(logic, cash, rent, 30, DateTime.Today, RecuringTypesEnum.Weekly);
            logic.RecurringTransactionService.Delete(orphan.RecurringTransactionUid);

            Assert.False(controller.IsReadonly(first.Uid));
            // The orphan is read-only because its series is gone, yet Delete still removes it
            // without asking.
            Assert.True(controller.IsReadonly(orphan.Uid));
            // Answering no keeps First's series. Single's series ends with it, being its last
            // instance, so only these two deletions ask.
            controller.Delete(view, first.Uid, null);
            controller.Delete(view, single.Uid, null);
            controller.Delete(view, orphan.Uid, null);
            Assert.Equal(2, view.Asked);
            Assert.True(logic.RecurringTransactionService.Exists(first.RecurringTransactionUid));
            Assert.False(logic.RecurringTransactionService.Exists(single.RecurringTransactionUid));
            Assert.Equal(first.RecurringTransactionUid, logic.TransactionService.GetByUid(second.Uid).RecurringTransactionUid);

            view.EndSeries = true;
            // Answering yes ends the series, which turns the remaining Third into a plain
            // transaction with no series uid.
            controller.Delete(view, second.Uid, null);
            Assert.False(logic.RecurringTransactionService.Exists(first.RecurringTransactionUid));
            Assert.Equal(RecuringTypesEnum.None, logic.TransactionService.GetByUid(third.Uid).RecurringType);
            Assert.Equal(string.Empty, logic.TransactionService.GetByUid(third.Uid).RecurringTransactionUid);
            // Bookings took 80 from Cash; deleting First, Single, Orphan and Second returns 70,
            // giving 90. Rent keeps only Third's 10.
            Assert.Equal(90m, cash.Amount);
            Assert.Equal(10m, rent.Amount);
        }
    }
}
