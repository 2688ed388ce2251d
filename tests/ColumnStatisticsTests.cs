/*
 * Checks the statistics service against bookings placed at month offsets from the first day of the
 * current month. The constructor creates a USD income, an account, an expense with one subcategory
 * and a goal with a limit of 1000. Book dates each transaction, BookFourPeriods and
 * BookNetIncomeMonths lay down fixed histories, and each test then reads one statistics call. The
 * expected values show periods starting on the first of each month, averages leaving out the
 * current period, and, when a history's first booking falls mid-period, leaving out that first
 * period too.
 */
using System;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class ColumnStatisticsTests
    {
        /// <summary>
        /// First day of the current month; every offset given to Book and Months counts from it.
        /// </summary>
        private static readonly DateTime Month0 = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        private readonly LogicI _logic = TestLogic.Started();
        private readonly Category _salary;
        private readonly Category _cash;
        private readonly Category _food;
        private readonly Category _lunch;
        private readonly Category _car;

        public ColumnStatisticsTests()
        {
            _salary = _logic.CategoryService.Create("Salary", CategoryTypesEnum.Income, null, "USD", 0, 0);
            _cash = _logic.CategoryService.Create("Cash", CategoryTypesEnum.Account, null, "USD", 0, 0);
            _food = _logic.CategoryService.Create("Food", CategoryTypesEnum.Expense, null, "USD", 0, 0);
            _lunch = _logic.CategoryService.CreateSubcategory("Lunch", _food.Uid);
            _car = _logic.CategoryService.Create("Car", CategoryTypesEnum.Goal, null, "USD", 0, 1000);
        }

        private void Book(Category source, Category destination, decimal amount, int month, int day)
        {
            // Day 0 books today, inside the current, unfinished period; otherwise day 1 is the
            // first day of the shifted month.
            var date = day == 0 ? DateTime.Today : Month0.AddMonths(month).AddDays(day - 1);
            _logic.TransactionService.Create(source.Uid, destination.Uid, amount, amount, amount, null, date,
                TransactionTypesEnum.Expense, RecuringTypesEnum.None, null);
        }

        /// <summary>
        /// Four periods, from three months back to now. Salary brings 100, 200, 300 and 500. Food
        /// gets 30, then 50 through Lunch, then 40 plus 20 through Lunch, then 10. Car receives 25,
        /// then 60 with 5 taken back.
        /// </summary>
        private void BookFourPeriods()
        {
            Book(_salary, _cash, 100, -3, 15);
            Book(_cash, _food, 30, -3, 15);
            Book(_salary, _cash, 200, -2, 1);
            Book(_cash, _lunch, 50, -2, 1);
            Book(_cash, _car, 25, -2, 4);
            Book(_salary, _cash, 300, -1, 6);
            Book(_cash, _food, 40, -1, 6);
            Book(_cash, _lunch, 20, -1, 7);
            Book(_cash, _car, 60, -1, 8);
            Book(_car, _cash, 5, -1, 9);
            Book(_salary, _cash, 500, 0, 0);
            Book(_cash, _food, 10, 0, 0);
        }

        private static DateTime[] Months(params int[] offsets)
        {
            return offsets.Select(m => Month0.AddMonths(m)).ToArray();
        }

        [Fact]
        public void IncomeStatisticsGiveOneValuePerBudgetPeriodAndAverageOnlyTheFullOnes()
        {
            BookFourPeriods();

            var income = _logic.StatisticsService.GetIncomeStatistics(_salary.Uid);

            Assert.Equal(new decimal[] { 100, 200, 300, 500 }, income.Values.Select(v => v.Value));
            Assert.Equal(Months(-3, -2, -1, 0), income.Values.Select(v => v.PeriodStartDate));
            // 250 is (200 + 300) / 2: the current 500 is unfinished, and the first period begins
            // with a booking on the 15th, so both are left out.
            Assert.Equal(250m, income.Average);
        }

        [Fact]
        public void AveragesAreNullWithoutAFullPastPeriod()
        {
            // There is only a booking today, so no full past period exists to average or to base a
            // forecast on.
            Book(_salary, _cash, 100, 0, 0);

            Assert.Null(_logic.StatisticsService.GetAllIncomesStatistics().Average);
            Assert.Empty(_logic.StatisticsService.GetAvailableForecastBasis());
        }

        [Fact]
        public void ExpenseStatisticsFollowTheSubcategoryModeAndLeaveEmptyPeriodsOut()
        {
            BookFourPeriods();
            var statistics = _logic.StatisticsService;

            var both = statistics.GetChartExpenseStatistics(_food.Uid, SubcategoryMode.ParentAndSubcategories);
            var parent = statistics.GetChartExpenseStatistics(_food.Uid, SubcategoryMode.OnlyParent);
            var subcategories = statistics.GetChartExpenseStatistics(_food.Uid, SubcategoryMode.OnlySubcategories);

            // Both modes give 30, 50, 60 (40 + 20) and 10, with the average (50 + 60) / 2 = 55.
            Assert.Equal(new decimal[] { 30, 50, 60, 10 }, both.Values.Select(v => v.Value));
            Assert.Equal(55m, both.Average);
            // Parent only drops month -2, which has no Food booking, and its average of 40 comes
            // from month -1 alone.
            Assert.Equal(new decimal[] { 30, 40, 10 }, parent.Values.Select(v => v.Value));
            Assert.Equal(Months(-3, -1, 0), parent.Values.Select(v => v.PeriodStartDate));
            Assert.Equal(40m, parent.Average);
            // Subcategories start in month -2, whose first booking is on day 1, so that period
            // counts: (50 + 20) / 2 = 35.
            Assert.Equal(new decimal[] { 50, 20 }, subcategories.Values.Select(v => v.Value));
            Assert.Equal(35m, subcategories.Average);
        }

        [Fact]
        public void AllIncomesExpensesAndIncomeExpensePairsSumEveryCategoryOfTheirKind()
        {
            BookFourPeriods();
            var other = _logic.CategoryService.Create("Gifts", CategoryTypesEnum.Income, null, "USD", 0, 0);
            // The extra income of 1 in month -2 adds to Salary's 200, giving 201 and an average
            // income of (201 + 300) / 2 = 250.5. The goal Car is not counted among the expenses.
            Book(other, _cash, 1, -2, 1);
            var statistics = _logic.StatisticsService;

            var incomes = statistics.GetAllIncomesStatistics();
            var expenses = statistics.GetAllExpensesStatistics();
            var pairs = statistics.GetIncomeExpenseStatistics();

            Assert.Equal(new decimal[] { 100, 201, 300, 500 }, incomes.Values.Select(v => v.Value));
            Assert.Equal(new decimal[] { 30, 50, 60, 10 }, expenses.Values.Select(v => v.Value));
            Assert.Equal(new decimal[] { 100, 201, 300, 500 }, pairs.Values.Select(v => v.ValueOne));
            Assert.Equal(new decimal[] { 30, 50, 60, 10 }, pairs.Values.Select(v => v.ValueTwo));
            Assert.Equal(250.5m, pairs.AverageIncome);
            Assert.Equal(55m, pairs.AverageExpense);
        }

        [Fact]
        public void GoalStatisticsNetSavingsAndReturnsAndRunTheirTotal()
        {
            BookFourPeriods();
            var trip = _logic.CategoryService.Create("Trip", CategoryTypesEnum.Goal, null, "USD", 0, 100);
            Book(_cash, trip, 7, -2, 1);

            // Car nets 25 in month -2 and 60 - 5 = 55 in month -1. ValueTwo runs the total to 25
            // and then 80, and the average saving is (25 + 55) / 2 = 40.
            var goal = _logic.StatisticsService.GetGoalStatistics(_car.Uid);
            // No goal is closed yet. After Car is closed, the closed-goal statistics match Car
            // alone, leaving out the open Trip.
            Assert.Empty(_logic.StatisticsService.GetAllClosedGoalsStatistics().Values);
            _logic.CategoryService.CloseGoal(_car.Uid);
            var closed = _logic.StatisticsService.GetAllClosedGoalsStatistics();

            Assert.Equal(new decimal[] { 25, 55 }, goal.Values.Select(v => v.ValueOne));
            Assert.Equal(new decimal[] { 25, 80 }, goal.Values.Select(v => v.ValueTwo));
            Assert.Equal(40m, goal.AverageMonthlySavings);
            Assert.Equal(new decimal[] { 25, 55 }, closed.Values.Select(v => v.ValueOne));
            Assert.Equal(new decimal[] { 25, 80 }, closed.Values.Select(v => v.ValueTwo));
            Assert.Equal(40m, closed.AverageMonthlySavings);
        }

        /// <summary>
        /// Net by calendar month: 100 - 40 = 60 in month -4, nothing in -3, 90 in -2, -30 through
        /// Lunch in -1, nothing now, and -5 booked next month.
        /// </summary>
        private void BookNetIncomeMonths()
        {
            Book(_salary, _cash, 100, -4, 15);
            Book(_cash, _food, 40, -4, 21);
            Book(_salary, _cash, 90, -2, 1);
            Book(_cash, _lunch, 30, -1, 3);
            Book(_cash, _food, 5, 1, 3);
        }

        [Fact]
        public void NetIncomeKeepsEmptyCalendarMonthsAndTheFutureWithoutForecast()
        {
            BookNetIncomeMonths();

            var net = _logic.StatisticsService.GetNetIncomeStatistics();
            var worth = _logic.StatisticsService.GetNetWorthStatistics();

            // Months without bookings stay in the series as 0 with IsEmpty set, and the future
            // month is shown too. The average (0 + 90 - 30) / 3 = 20 skips the first month and the
            // current one. Net worth is the running sum of the net values.
            Assert.Equal(new decimal[] { 60, 0, 90, -30, 0, -5 }, net.Values.Select(v => v.Value));
            Assert.Equal(Months(-4, -3, -2, -1, 0, 1), net.Values.Select(v => v.PeriodStartDate));
            Assert.True(net.Values[1].IsEmpty);
            Assert.Equal(20m, net.Average);
            Assert.Equal(new decimal[] { 60, 60, 150, 120, 120, 115 }, worth.Values.Select(v => v.Value));
            // For this history the test expects Month1 and Month3 as the only basis options.
            Assert.Equal(new[] { ForecastLength.Month1, ForecastLength.Month3 }, _logic.StatisticsService.GetAvailableForecastBasis().ToArray());
        }

        [Fact]
        public void ForecastReplacesTheFutureMonthsWithMovingAveragesOfTheBasis()
        {
            BookNetIncomeMonths();
            var statistics = _logic.StatisticsService;

            // The first argument is the basis and the second the forecast length. A three-month
            // basis gives (0 + 90 - 30) / 3 = 20 in place of the current month, and next month's
            // real -5 is dropped. For worth, a one-month basis repeats -30 three times from 120,
            // giving 90, 60 and 30.
            var net = statistics.GetNetIncomeStatistics(ForecastLength.Month3, ForecastLength.Month1);
            var worth = statistics.GetNetWorthStatistics(ForecastLength.Month1, ForecastLength.Month3);
            // A six-month basis is longer than this history offers, so the series comes back
            // without a forecast.
            var tooLong = statistics.GetNetIncomeStatistics(ForecastLength.Month6, ForecastLength.Month3);

            Assert.Equal(new decimal[] { 60, 0, 90, -30, 20 }, net.Values.Select(v => v.Value));
            Assert.Equal(Months(-4, -3, -2, -1, 0), net.Values.Select(v => v.PeriodStartDate));
            Assert.Equal(new decimal[] { 60, 60, 150, 120, 90, 60, 30 }, worth.Values.Select(v => v.Value));
            Assert.Equal(Months(-4, -3, -2, -1, 0, 1, 2), worth.Values.Select(v => v.PeriodStartDate));
            Assert.Equal(new decimal[] { 60, 0, 90, -30, 0, -5 }, tooLong.Values.Select(v => v.Value));
        }

        [Fact]
        public void ForecastCountsEarlierForecastsIntoTheMovingAverage()
        {
            // GetNetIncomeForecast is reached only through the concrete StatisticsService.
            var service = (StatisticsService)_logic.StatisticsService;
            var history = new[] { 10m, 20m, 30m }
                .Select((v, i) => new OneValueStatistics { Value = v, PeriodStartDate = new DateTime(2012, 1 + i, 1) }).ToList();

            // Each forecast month averages the last three values, earlier forecasts included: (10
            // + 20 + 30) / 3 = 20, then (20 + 30 + 20) / 3 = 70/3, then (30 + 20 + 70/3) / 3.
            // Values are rounded to ten places because 70/3 has no finite decimal form.
            var forecast = service.GetNetIncomeForecast(history, ForecastLength.Month3, ForecastLength.Month3);

            Assert.Equal(new[] { 20m, Math.Round(70m / 3, 10), Math.Round((30m + 20m + 70m / 3) / 3, 10) },
                forecast.Select(f => Math.Round(f.Value, 10)));
            // Forecast months follow the last history month one by one, and the history list
            // passed in is not extended.
            Assert.Equal(new[] { new DateTime(2012, 4, 1), new DateTime(2012, 5, 1), new DateTime(2012, 6, 1) },
                forecast.Select(f => f.PeriodStartDate));
            Assert.Equal(3, history.Count);
            // A basis longer than the history throws ArgumentException here instead of returning
            // nothing.
            Assert.Throws<ArgumentException>(() => service.GetNetIncomeForecast(history, ForecastLength.Month6, ForecastLength.Month1));
        }
    }
}
