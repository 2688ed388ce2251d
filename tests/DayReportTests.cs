/*
 * Tests the statistics service's day report and its day-to-day navigation, each test on a freshly
 * started logic instance from TestLogic. The helpers create top-level USD categories and book
 * transactions that are always typed Expense, with the same amount in all three amount slots.
 * Because of that, only the category types decide whether a booking counts as income, expense or
 * neither. The first test checks totals, signs and subcategory grouping for one day, and the
 * second checks stepping between the days that hold income or expense.
 */
using System;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class DayReportTests
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own started
        /// logic and never sees another test's categories.
        /// </summary>
        private readonly LogicI _logic = TestLogic.Started();

        private Category Create(string name, CategoryTypesEnum type)
        {
            return _logic.CategoryService.Create(name, type, null, "USD", 0, 0);
        }

        private Transaction Book(Category source, Category destination, decimal amount, DateTime date)
        {
            // The amount fills the source, destination and default amounts alike. The type is
            // always Expense, yet the report counts Salary-to-Cash as income, so its
            // classification follows the category types, not this argument.
            return _logic.TransactionService.Create(source.Uid, destination.Uid, amount, amount, amount, null, date,
                TransactionTypesEnum.Expense, RecuringTypesEnum.None, null);
        }

        [Fact]
        public void DayReportGroupsSubcategoriesUnderTheirParentAndSignsExpenses()
        {
            var day = DateTime.Today.AddDays(-3);
            var salary = Create("Salary", CategoryTypesEnum.Income);
            var cash = Create("Cash", CategoryTypesEnum.Account);
            var food = Create("Food", CategoryTypesEnum.Expense);
            var rent = Create("Rent", CategoryTypesEnum.Expense);
            var car = Create("Car", CategoryTypesEnum.Goal);
            var lunch = _logic.CategoryService.CreateSubcategory("Lunch", food.Uid);
            var coffee = _logic.CategoryService.CreateSubcategory("Coffee", food.Uid);
            Book(salary, cash, 100, day);
            Book(cash, food, 10, day);
            Book(cash, lunch, 15, day);
            Book(cash, coffee, 5, day);
            Book(cash, rent, 40, day);
            Book(cash, car, 20, day);
            Book(cash, food, 7, day.AddDays(1));

            // The report for the day comes to: expense 10 + 15 + 5 + 40 = 70, shown as -70, and
            // total 100 - 70 = 30. The goal transfer of 20 and the next day's 7 are left out.
            var report = _logic.StatisticsService.GetDayStatistics(day);

            Assert.Equal(100m, report.IncomeAmount);
            Assert.Equal(-70m, report.ExpenseAmount);
            Assert.Equal(30m, report.TotalAmount);
            Assert.Equal(new[] { "Salary", "Food", "Rent" }, report.Stats.Select(s => s.CategoryName));
            // Food's -30 is its own 10 plus Lunch 15 and Coffee 5 folded in, while Cash and Car
            // produce no entry at all.
            Assert.Equal(new[] { 100m, -30m, -40m }, report.Stats.Select(s => s.Amount));
            var foodEntry = report.Stats[1];
            Assert.Equal(food.Uid, foodEntry.CategoryUid);
            // Coffee comes before Lunch although Lunch was booked first, so subcategories are not
            // listed in booking order.
            Assert.Equal(new[] { "Coffee", "Lunch" }, foodEntry.Subcategories.Select(s => s.CategoryName));
            Assert.Equal(new[] { -5m, -15m }, foodEntry.Subcategories.Select(s => s.Amount));
            // A date carrying a time of day is rejected with ArgumentException, so callers must
            // pass a date with no time part.
            Assert.Throws<ArgumentException>(() => _logic.StatisticsService.GetDayStatistics(DateTime.Today.AddHours(9)));
        }

        [Fact]
        public void NavigationStepsOverDaysWithoutIncomeOrExpenseAndStopsAtTheEnds()
        {
            var statistics = _logic.StatisticsService;
            // With no transactions at all, the first day is DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, statistics.GetFirstDayStatistics());
            var salary = Create("Salary", CategoryTypesEnum.Income);
            var cash = Create("Cash", CategoryTypesEnum.Account);
            var food = Create("Food", CategoryTypesEnum.Expense);
            var car = Create("Car", CategoryTypesEnum.Goal);
            var first = DateTime.Today.AddDays(-10);
            var middle = DateTime.Today.AddDays(-4);
            var last = DateTime.Today.AddDays(-1);
            // Only first, middle and last hold income or expense. first+2 has just a goal transfer
            // and first+3 only a deleted booking, so navigation steps over both.
            Book(salary, cash, 100, first);
            Book(cash, car, 20, first.AddDays(2));
            _logic.TransactionService.Delete(Book(cash, food, 5, first.AddDays(3)).Uid);
            Book(cash, food, 10, middle);
            Book(cash, food, 10, last);

            Assert.Equal(first, statistics.GetFirstDayStatistics());
            Assert.Equal(last, statistics.GetLastDayStatistics());
            Assert.Equal(middle, statistics.GetNextDayStatistics(first));
            Assert.Equal(middle, statistics.GetPreDayStatistics(last));
            Assert.Equal(first, statistics.GetPreDayStatistics(middle));
            // At either end the requested day is returned unchanged instead of moving past it.
            Assert.Equal(last, statistics.GetNextDayStatistics(last));
            Assert.Equal(first, statistics.GetPreDayStatistics(first));
        }
    }
}
