/*
 * Tests the recurring transaction service: creating, updating and deleting series, the
 * notification refresh each change causes, and the period arithmetic for each cadence. The theory
 * rows pair the number of whole periods between two dates with the date reached three periods
 * after the start.
 */
using System;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;

namespace Calvalin.Tests
{
    public class RecurringTests
    {
        [Fact]
        public void CreateSetsTheLastDueDateAndEveryChangeRefreshesNotifications()
        {
            var test = TestLogic.Create();
            var service = test.Logic.RecurringTransactionService;
            // Sixteen days back, so a weekly series has fallen due at start, start+7 and start+14,
            // which makes LastRecurred start+14.
            var start = DateTime.Today.AddDays(-16);

            var recurring = service.Create("a", "b", TransactionTypesEnum.Expense, RecuringTypesEnum.Weekly, 10, 12, "rent", start);
            // start+17 is tomorrow, so nothing is due yet and LastRecurred stays equal to its
            // Date.
            var future = service.Create("b", "c", TransactionTypesEnum.Expense, RecuringTypesEnum.Daily, 1, 1, null, start.AddDays(17));
            var other = service.Create("c", "d", TransactionTypesEnum.Expense, RecuringTypesEnum.Daily, 1, 1, null, start);
            var stored = service.GetByUid(recurring.Uid);
            Assert.Equal(new[] { start, start.AddDays(14), future.Date }, new[] { stored.Date, stored.LastRecurred, future.LastRecurred });
            Assert.Equal(12m, stored.DestinationAmount);

            stored.SourceAmount = 25;
            service.Update(stored);
            Assert.Equal(25m, service.GetByUid(recurring.Uid).SourceAmount);
            // Removes both series that touch "b": recurring has it as destination and future as
            // source, leaving only other.
            service.DeleteForCategory("b");
            Assert.Equal(other.Uid, Assert.Single(service.GetAll()).Uid);
            service.Delete(other.Uid);
            Assert.False(service.Exists(other.Uid));
            // Three creates, one update, one category delete and one delete add up to six
            // refreshes.
            Assert.Equal(6, test.RecurringNotificationUpdates);
            Assert.Throws<ArgumentException>(() => service.Create("a", "b", TransactionTypesEnum.Expense, RecuringTypesEnum.Daily, 1, 1, null, DateTime.Now.Date.AddHours(1)));
            Assert.Throws<ArgumentException>(() => service.PeriodCountsBetween(start, start.AddDays(9), RecuringTypesEnum.None));
            // With None, adding periods returns the start unchanged, while counting periods throws
            // instead.
            Assert.Equal(start, service.AddPeriod(start, RecuringTypesEnum.None, 4));
        }

        /// <summary>
        /// Sample traces: Daily from 1 Jan to 11 Jan counts 10. Weekly over 15 days counts 2.
        /// Monthly from 31 Jan plus three months clamps to 30 Apr, and 15 Jan to 14 Feb counts 0 as
        /// it falls short of a month. Yearly from 29 Feb lands on 28 Feb. A reversed range counts
        /// 0. Biweekly steps by half months: 1 Jan → 16 Jan → 1 Feb → 16 Feb, and 20 Mar → 5 Apr →
        /// 20 Apr → 5 May.
        /// </summary>
        [Theory]
        [InlineData(RecuringTypesEnum.Daily, "2024-01-01", "2024-01-11", 10, "2024-01-04")]
        [InlineData(RecuringTypesEnum.Weekly, "2024-03-01", "2024-03-16", 2, "2024-03-22")]
        [InlineData(RecuringTypesEnum.Biweekly, "2024-01-01", "2024-02-20", 3, "2024-02-16")]
        [InlineData(RecuringTypesEnum.Biweekly, "2024-03-20", "2024-04-05", 1, "2024-05-05")]
        [InlineData(RecuringTypesEnum.Biweekly, "2024-12-20", "2025-01-04", 0, "2025-02-05")]
        [InlineData(RecuringTypesEnum.Biweekly, "2024-02-03", "2024-02-18", 1, "2024-03-18")]
        [InlineData(RecuringTypesEnum.Biweekly, "2024-01-14", "2024-01-29", 1, "2024-02-28")]
        [InlineData(RecuringTypesEnum.FourWeeks, "2024-01-01", "2024-03-01", 2, "2024-03-25")]
        [InlineData(RecuringTypesEnum.Monthly, "2024-01-31", "2024-02-29", 1, "2024-04-30")]
        [InlineData(RecuringTypesEnum.Monthly, "2024-01-15", "2024-02-14", 0, "2024-04-15")]
        [InlineData(RecuringTypesEnum.Quarterly, "2024-01-10", "2024-08-10", 2, "2024-10-10")]
        [InlineData(RecuringTypesEnum.Yearly, "2024-02-29", "2026-01-29", 1, "2027-02-28")]
        [InlineData(RecuringTypesEnum.Yearly, "2024-01-01", "2023-01-01", 0, "2027-01-01")]
        public void PeriodsAreCountedAndAddedPerCadence(RecuringTypesEnum type, string from, string to, int count, string afterThree)
        {
            var service = TestLogic.Create().Logic.RecurringTransactionService;
            var first = DateTime.Parse(from);

            // FourWeeks: the 60 days from 1 Jan to 1 Mar hold two 28-day periods, and 84 days
            // reach 25 Mar. Quarterly: seven months count as two quarters, and nine months reach
            // 10 Oct.
            Assert.Equal(count, service.PeriodCountsBetween(first, DateTime.Parse(to), type));
            Assert.Equal(DateTime.Parse(afterThree), service.AddPeriod(first, type, 3));
            // Adding zero periods returns the start for every cadence.
            Assert.Equal(first, service.AddPeriod(first, type, 0));
        }
    }
}
