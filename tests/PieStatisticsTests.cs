/*
 * Tests the pie statistics screen and the budgeting-period arithmetic behind it. Spend builds a
 * fresh logic with two accounts, an expense with a subcategory and a second expense. It then books
 * spending in the current period and once more two months before that period's start. The screen
 * controller holds state (the selected period and optional account and time filters): ResetState
 * selects the starting period, and each move, filter or reset changes what GetPeriodData and the
 * flags report next. Lines flattens each parent group and its subcategory amounts into one string
 * for comparison.
 */
using System;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;
using static Calvalin.Tests.TransactionTests;

namespace Calvalin.Tests
{
    public class PieStatisticsTests
    {
        private LogicI _logic;
        private Category _card;
        private DateTime _month, _older;

        private void Spend()
        {
            _logic = TestLogic.Started();
            var cash = Add(_logic, "Cash", CategoryTypesEnum.Account);
            _card = Add(_logic, "Card", CategoryTypesEnum.Account);
            var food = Add(_logic, "Food", CategoryTypesEnum.Expense);
            var rent = Add(_logic, "Rent", CategoryTypesEnum.Expense);
            var bread = _logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            // _month is the start of the budgeting interval containing today.
            _month = _logic.BudgetingPeriodsService.CreateBudgetingDateInterval(DateTime.Today, true).StartDateInclude;
            _older = _month.AddMonths(-2);
            // Today's spending is Food 100 direct plus Bread 130, giving Food 230, and Rent 50
            // from Card. The older booking is Food 20 from Cash.
            Book(_logic, cash, food, 100, DateTime.Today);
            Book(_logic, cash, bread, 130, DateTime.Today);
            Book(_logic, _card, rent, 50, DateTime.Today);
            Book(_logic, cash, food, 20, _older);
        }

        [Fact]
        public void PieStartsAtTheLatestPeriodWithSpendingAndSkipsEmptyPeriods()
        {
            Spend();
            var pie = _logic.PieStatisticScreenController;

            pie.ResetState();
            // Money booked straight to a parent is listed under "No subcategory".
            Assert.Equal(new[] { "Food 230: No subcategory 100, Bread 130", "Rent 50: No subcategory 50" }, Lines(pie.GetPeriodData()));
            Assert.Equal(Name(_month), pie.GetPeriodData().PeriodName);
            Assert.True(pie.IsPreviousPeriodExist && !pie.IsNextPeriodExist && pie.IsSubcategoriesContainsTransactions && !pie.IsFilterApplied);
            // Moving back lands on _older and skips the empty month in between.
            pie.MoveStateToPreviousPeriod();
            Assert.Equal(new[] { "Food 20: No subcategory 20" }, Lines(pie.GetPeriodData()));
            Assert.Equal(Name(_older), pie.GetPeriodData().PeriodName);
            // The flag is false here because the older period has spending only on Food itself.
            Assert.True(!pie.IsPreviousPeriodExist && pie.IsNextPeriodExist && !pie.IsSubcategoriesContainsTransactions);
        }

        [Fact]
        public void AnAccountFilterLimitsSpendingAndMovesToTheNearestPeriodWithIt()
        {
            Spend();
            var pie = _logic.PieStatisticScreenController;
            var filter = new AccountFilter();
            filter.AddAccountToFilter(_card);
            pie.ResetState();
            pie.MoveStateToPreviousPeriod();

            // The selected older period has no Card spending, so applying the filter jumps to the
            // current period, which has Rent 50.
            pie.ApplyAccountFilter(filter);

            Assert.True(pie.IsAccountFilterApplied);
            Assert.Equal(new[] { "Rent 50: No subcategory 50" }, Lines(pie.GetPeriodData()));
            // With the Card filter only one period has spending, so neither direction exists.
            Assert.False(pie.IsPreviousPeriodExist || pie.IsNextPeriodExist || pie.IsSubcategoriesContainsTransactions);
            pie.ResetAccountsFilter();
            // Removing the filter brings back the older period and both groups of the current one.
            Assert.True(pie.IsPreviousPeriodExist && !pie.IsAccountFilterApplied);
            Assert.Equal(2, pie.GetPeriodData().Statistics.Count());
        }

        [Fact]
        public void ACustomTimeFilterReplacesThePeriodUntilReset()
        {
            Spend();
            var pie = _logic.PieStatisticScreenController;
            var time = new TimePeriodFilter();
            // Start and end are the same day, giving a one-day range.
            time.SetTimePeriodFilter(_older, _older);
            var accounts = new AccountFilter();
            accounts.AddAccountToFilter(_card);
            pie.ResetState();

            pie.ApplyTimePeriodFilter(time);
            var data = pie.GetPeriodData();
            Assert.Equal(new[] { "Food 20: No subcategory 20" }, Lines(data));
            // A custom range is named by its dates, and period stepping is switched off while it
            // applies.
            Assert.Equal(_older.ToShortDateString() + " - " + _older.ToShortDateString(), data.PeriodName);
            Assert.False(pie.IsPreviousPeriodExist || pie.IsNextPeriodExist);
            pie.ApplyAccountFilter(accounts);
            // The time and account filters combine. Card spent nothing on that day, so the result
            // is empty, and unlike period mode the range does not move.
            Assert.Empty(pie.GetPeriodData().Statistics);

            // Resetting the time filter returns to period mode with the Card filter still active,
            // so only Rent in the current month remains.
            pie.ResetTimeFilter();
            Assert.Equal(new[] { "Rent 50: No subcategory 50" }, Lines(pie.GetPeriodData()));
            Assert.Equal(Name(_month), pie.GetPeriodData().PeriodName);
        }

        /// <summary>
        /// Periods count from 1 Oct 2011. For the 15 Jan 2012 date, Week gives 106 days / 7 = 15
        /// with remainder 1, starting Oct 1 + 105 days = 14 Jan. TwoWeeks gives 106 / 14 = 7,
        /// starting 7 Jan. Month gives Oct = 0, so January is 3. Quarter runs Jan to Mar 2012 for
        /// 31 + 29 + 31 = 91 days. Year spans 366 days because of 29 Feb.
        /// </summary>
        [Theory]
        [InlineData(DurationOfPeriodEnum.Week, 15, "2012-01-14", 7, "14 Jan 2012 - 20 Jan 2012")]
        [InlineData(DurationOfPeriodEnum.TwoWeeks, 7, "2012-01-07", 14, "7 Jan 2012 - 20 Jan 2012")]
        [InlineData(DurationOfPeriodEnum.FourWeeks, 3, "2011-12-24", 28, "24 Dec 2011 - 20 Jan 2012")]
        [InlineData(DurationOfPeriodEnum.Month, 3, "2012-01-01", 31, "January 2012")]
        [InlineData(DurationOfPeriodEnum.Quarter, 1, "2012-01-01", 91, "January 2012 - March 2012")]
        [InlineData(DurationOfPeriodEnum.Year, 0, "2011-10-01", 366, "1 Oct 2011 - 30 Sep 2012")]
        public void PeriodsAreNumberedFromTheStartAndNamedAndStatisticsMayUseCalendarMonths(DurationOfPeriodEnum duration, int number, string start, int days, string name)
        {
            var logic = TestLogic.Started();
            var periods = logic.BudgetingPeriodsService;
            var date = new DateTime(2012, 1, 15);
            logic.ApplicationController.ChangeBudgetingPeriodSettings(duration, new DateTime(2011, 10, 1), PeriodForStatisticsEnum.WholeTime);

            var interval = periods.CreateBudgetingDateInterval(date, true);
            Assert.Equal(number, periods.GetPeriodNumber(date, false));
            Assert.Equal(new[] { DateTime.Parse(start), DateTime.Parse(start).AddDays(days) }, new[] { interval.StartDateInclude, interval.EndDateExclude });
            Assert.Equal(days, periods.GetNumberOfDaysInPeriod(date, false));
            Assert.Equal(name, periods.GetPeriodNameForPieStatistics(number));
            // A date before the first period's start gives -1.
            Assert.Equal(-1, periods.GetPeriodNumber(new DateTime(2011, 9, 30), false));
            logic.ApplicationController.ChangeBudgetingPeriodSettings(PeriodForStatisticsEnum.CurrentPeriod);
            Assert.Equal(number, periods.GetPeriodNumber(date, false));
            // After the switch to CurrentPeriod, passing true counts calendar months from October
            // 2011 whatever the duration, so January 2012 is 3 in every case.
            Assert.Equal(3, periods.GetPeriodNumber(date, true));
            Assert.Equal("January 2012", periods.GetPeriodNameForPieStatistics(3));
        }

        [Fact]
        public void ATransactionOnTheFirstDayOfTheNextPeriodMeansThereIsANextPeriod()
        {
            var logic = TestLogic.Started();
            var periods = logic.BudgetingPeriodsService;
            var number = periods.GetPeriodNumber(new DateTime(2012, 1, 15), true);
            // GetPeriodEndDateExclude is the first day of the next period, so this booking falls
            // just inside period number + 1.
            Book(logic, Add(logic, "Cash", CategoryTypesEnum.Account), Add(logic, "Food", CategoryTypesEnum.Expense), 10, periods.GetPeriodEndDateExclude(number, true));

            Assert.True(periods.IsNextPeriodExistsForStatistics(number));
            // Nothing is booked after that day, so there is no period beyond number + 1.
            Assert.False(periods.IsNextPeriodExistsForStatistics(number + 1));
        }

        private static string Name(DateTime month)
        {
            // Uses the app's current culture, so the month name matches the controller's period
            // names.
            return month.ToString("MMMM yyyy", Text.GetCurrentCultureInfo());
        }

        private static string[] Lines(PeriodData data)
        {
            // Groups are sorted by parent name because the tests compare against a fixed order.
            return data.Statistics.OrderBy(g => g.ParentCategoryName)
                .Select(g => g.ParentCategoryName + " " + g.TotalAmount + ": " + string.Join(", ", g.SubcategoryAmountStats.Select(s => s.CategoryName + " " + s.Amount)))
                .ToArray();
        }
    }
}
