/*
 * Checks the data model helpers: date interval bounds, conversion of limits between a budget
 * period and a month, counting whole months between dates, and the midnight check for dates.
 */
using System;
using Calvalin.CoinKeeper.Data;
using Xunit;

namespace Calvalin.Tests
{
    public class DataModelTests
    {
        [Theory]
        [InlineData(true, true, "2026-03-10", "2026-03-21", "2026-03-20")]
        [InlineData(false, true, "2026-03-11", "2026-03-21", "2026-03-20")]
        [InlineData(true, false, "2026-03-10", "2026-03-20", "2026-03-19")]
        [InlineData(false, false, "2026-03-11", "2026-03-20", "2026-03-19")]
        public void DateIntervalBoundsFollowTheIncludeFlagsAndDropTheTimeOfDay(bool includeStart, bool includeEnd, string start, string endExclude, string endInclude)
        {
            // The start is 15:30 on day 10 and the end 08:00 on day 20. The time is dropped, and
            // an excluded start moves to day 11. An included end makes the exclusive end day 21
            // and the inclusive end day 20.
            var interval = new DateInterval(new DateTime(2026, 3, 10, 15, 30, 0), includeStart, new DateTime(2026, 3, 20, 8, 0, 0), includeEnd);

            Assert.Equal(DateTime.Parse(start), interval.StartDateInclude);
            Assert.Equal(DateTime.Parse(endExclude), interval.EndDateExclude);
            Assert.Equal(DateTime.Parse(endInclude), interval.EndDateInclude);
        }

        [Theory]
        [InlineData(DurationOfPeriodEnum.Week, 120, 520)]
        [InlineData(DurationOfPeriodEnum.TwoWeeks, 120, 260)]
        [InlineData(DurationOfPeriodEnum.FourWeeks, 120, 130)]
        [InlineData(DurationOfPeriodEnum.Month, 120, 120)]
        [InlineData(DurationOfPeriodEnum.Quarter, 120, 40)]
        [InlineData(DurationOfPeriodEnum.Year, 120, 10)]
        public void LimitsAreScaledBetweenThePeriodAndTheMonth(DurationOfPeriodEnum duration, int periodized, int monthly)
        {
            // An expense limit per period is scaled to a month: 120 a week is 120 × 52 / 12 = 520,
            // and 120 a quarter is 40.
            var expense = new Category { CategoryType = CategoryTypesEnum.Expense };
            expense.SetPeriodizedLimitAmount(periodized, duration);
            Assert.Equal(monthly, expense.LimitAmount);

            // An income limit is scaled the same way, here back from the monthly value to the
            // period.
            var income = new Category { CategoryType = CategoryTypesEnum.Income };
            income.SetLimitAmount(monthly, duration);
            Assert.Equal(periodized, income.PeriodizedLimitAmount);

            // A goal limit is stored as given, whatever the period.
            var goal = new Category { CategoryType = CategoryTypesEnum.Goal };
            goal.SetPeriodizedLimitAmount(periodized, duration);
            Assert.Equal(periodized, goal.LimitAmount);
        }

        [Fact]
        public void AMonthWeekMonthRoundTripKeepsTheLimit()
        {
            var expense = new Category { CategoryType = CategoryTypesEnum.Expense };
            expense.SetPeriodizedLimitAmount(100, DurationOfPeriodEnum.Month);

            // Keeping a monthly 100 while switching to weeks gives a weekly 100 × 12 / 52, and
            // converting back must return exactly 100 on both properties.
            expense.SetLimitAmount(expense.LimitAmount, DurationOfPeriodEnum.Week);
            Assert.Equal(100m, expense.LimitAmount);
            Assert.Equal(100m * 12 / 52, expense.PeriodizedLimitAmount);
            expense.SetPeriodizedLimitAmount(expense.PeriodizedLimitAmount, DurationOfPeriodEnum.Week);
            expense.SetLimitAmount(expense.LimitAmount, DurationOfPeriodEnum.Month);

            Assert.Equal(100m, expense.LimitAmount);
            Assert.Equal(100m, expense.PeriodizedLimitAmount);
        }

        [Theory]
        [InlineData("2011-01-01", "2011-02-20", 1)]
        [InlineData("2011-05-15", "2011-05-15", 0)]
        [InlineData("2011-12-15", "2012-01-15", 1)]
        [InlineData("2011-01-31", "2011-02-28", 1)]
        [InlineData("2011-01-31", "2011-02-27", 0)]
        [InlineData("2012-01-31", "2012-02-29", 1)]
        [InlineData("2011-10-20", "2011-09-15", -2)]
        [InlineData("2011-03-31", "2011-02-27", -2)]
        public void TotalMonthCountsWholeCalendarMonthsFlooredBothWays(string from, string to, int months)
        {
            // Months are counted as whole calendar months, floored. The last day of a month to the
            // last day of the next counts 1, even into a 28- or 29-day February, while one day
            // earlier counts 0. Backward spans floor to -2 rather than -1.
            Assert.Equal(months, DateSpanCalculator.TotalMonth(DateTime.Parse(from), DateTime.Parse(to)));
        }

        [Fact]
        public void ThrowIfNotDateAcceptsOnlyMidnight()
        {
            // Midnight passes, while one tick later or any other time of day throws
            // ArgumentException.
            DateTimeHelper.ThrowIfNotDate(new DateTime(2026, 3, 10));

            Assert.Throws<ArgumentException>(() => DateTimeHelper.ThrowIfNotDate(new DateTime(2026, 3, 10).AddTicks(1)));
            Assert.Throws<ArgumentException>(() => DateTimeHelper.ThrowIfNotDate(new DateTime(2026, 3, 10, 23, 59, 59)));
        }
    }
}
