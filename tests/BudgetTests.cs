/*
 * Checks the budget figures the application controller reports, how a change of budgeting period
 * rescales limits and recounts amounts, and how the budget bar turns those figures into strip
 * lengths, positions and titles. Categories come from Add, which takes a starting amount and a
 * limit, and money moves with Book, which shifts an amount from its first category to its second
 * on a date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Calvalin.CoinKeeper.Logic.BudgetBar;
using Xunit;
using static Calvalin.Tests.TransactionTests;

namespace Calvalin.Tests
{
    public class BudgetTests
    {
        [Fact]
        public void CurrentBudgetSumsLiveLimitsThisPeriodsSpendingsAndBalances()
        {
            var logic = TestLogic.Started();
            var salary = Add(logic, "Salary", CategoryTypesEnum.Income, 0, 5000);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account, 200);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense, 0, 3000);
            var rent = Add(logic, "Rent", CategoryTypesEnum.Expense, 0, 1000);
            var goal = Add(logic, "Car", CategoryTypesEnum.Goal, 0, 9000);
            var bread = logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            foreach (var type in new[] { CategoryTypesEnum.Income, CategoryTypesEnum.Account, CategoryTypesEnum.Expense })
            {
                // One deleted category each of income, account and expense type, with amount 50
                // and limit 700, must leave no trace in any figure below.
                logic.CategoryService.Delete(Add(logic, "Old", type, 50, 700).Uid, false);
            }
            var periodStart = logic.BudgetingPeriodsService.CreateBudgetingDateInterval(DateTime.Today, false).StartDateInclude;

            Book(logic, salary, cash, 1000, DateTime.Today);
            Book(logic, cash, food, 100, DateTime.Today);
            Book(logic, cash, bread, 30, DateTime.Today);
            Book(logic, cash, goal, 200, DateTime.Today);
            Book(logic, cash, rent, 70, DateTime.Today.AddDays(1));
            // Dated one day before the current period starts, so it counts toward the balance but
            // not toward this period's spending.
            Book(logic, cash, rent, 5, periodStart.AddDays(-1));
            var budget = logic.ApplicationController.GetCurrentBudget();

            // Expense budget 3000 + 1000 = 4000, without the goal's 9000 or the deleted 700;
            // income budget 5000; spending 100 + 30 from Food and its Bread subcategory, the goal
            // payment and tomorrow's rent not counted; balance 200 + 1000 − 100 − 30 − 200 − 5 =
            // 865, again without tomorrow's 70; rest 4000 − 130 = 3870.
            Assert.Equal(new[] { 4000m, 5000m, 130m, 865m, 3870m },
                new[] { budget.ExpenseBudget, budget.IncomeBudget, budget.CurrentSpendings, budget.CurrentBalance, budget.RestExpenseBudget });
        }

        [Fact]
        public void BudgetVisibilityIsStoredAndAnnounced()
        {
            var logic = TestLogic.Started();
            var changes = 0;
            // Each visibility change raises the event once, so two calls give two.
            logic.ApplicationController.BudgetVisibilityChanged += () => changes++;

            logic.ApplicationController.ChangeBudgetVisibility(Visibility.Hidden);
            Assert.False(logic.SettingsService.ShowBudgettingValuesInMainScreen);
            logic.ApplicationController.ChangeBudgetVisibility(Visibility.Visible);
            Assert.True(logic.SettingsService.ShowBudgettingValuesInMainScreen);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void ChangingMonthlyToWeeklyRescalesLimitsAndRecountsThePeriod()
        {
            var logic = TestLogic.Started();
            var start = DateTime.Today.AddDays(-10);
            logic.ApplicationController.ChangeBudgetingPeriodSettings(DurationOfPeriodEnum.Month, start, PeriodForStatisticsEnum.WholeTime);
            var salary = Add(logic, "Salary", CategoryTypesEnum.Income, 0, 5200);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense, 0, 3000);
            var goal = Add(logic, "Car", CategoryTypesEnum.Goal, 0, 9000);
            Book(logic, salary, cash, 1000, DateTime.Today.AddDays(-5));
            Book(logic, cash, food, 40, DateTime.Today.AddDays(-5));
            Book(logic, cash, food, 100, DateTime.Today);
            Assert.Equal(140m, food.Amount);
            var budgets = new List<BudgetData>();
            IList<Category> updated = null;
            logic.ApplicationController.BudgetUpdated += b => budgets.Add(b);
            logic.ApplicationController.CategoriesUpdated += (c, u, d) => updated = u;

            logic.ApplicationController.ChangeBudgetingPeriodSettings(DurationOfPeriodEnum.Week);
            // The second call repeats the same setting, and only one BudgetUpdated follows, so a
            // repeat without change announces nothing more.
            logic.ApplicationController.ChangeBudgetingPeriodSettings(DurationOfPeriodEnum.Week);

            Assert.Equal(DurationOfPeriodEnum.Week, logic.SettingsService.DurationOfPeriod);
            Assert.Equal(start, logic.SettingsService.PeriodStartsAt);
            // Month to week scales income and expense limits by 12/52 (5200 × 12 / 52 = 1200, food
            // ≈ 692.31), while LimitAmount keeps 3000 and the goal stays 9000. Weeks anchored ten
            // days ago restart three days ago, so only today's 100 of Food and none of the salary
            // fall in the current week, while the account keeps 1000 − 40 − 100 = 860. The same
            // Category instances are updated in place.
            Assert.Equal(new[] { 3000m * 12 / 52, 3000m, 1200m, 9000m, 100m, 0m, 860m },
                new[] { food.PeriodizedLimitAmount, food.LimitAmount, salary.PeriodizedLimitAmount, goal.PeriodizedLimitAmount, food.Amount, salary.Amount, cash.Amount });
            // The last CategoriesUpdated list holds all four categories.
            Assert.Equal(4, updated.Count);
            var budget = Assert.Single(budgets);
            Assert.Equal(new[] { 3000m * 12 / 52, 1200m, 100m }, new[] { budget.ExpenseBudget, budget.IncomeBudget, budget.CurrentSpendings });
        }

        [Fact]
        public void BudgetBarStripsShareTheLargestOfIncomeBudgetAndSpendingsAsScale()
        {
            var bar = new BudgetBarController(TestLogic.Create().Logic.CurrencyService);

            var strips = bar.GetStripInfos(new BudgetData { IncomeBudget = 5000, ExpenseBudget = 4000, CurrentSpendings = 1000, CurrentBalance = 4500 });
            var over = bar.GetStripInfos(new BudgetData { ExpenseBudget = 100, CurrentSpendings = 250, CurrentBalance = -50 });
            var empty = bar.GetStripInfos(new BudgetData());

            Assert.Equal(5, strips.Count);
            // The scale is the larger of income budget and spendings, here 5000: income 1, expense
            // 0.8, spendings 0.2, balance 4500/5000 = 0.9, rest 3000/5000 = 0.6; balance and rest
            // start where spendings end, at 0.2.
            Assert.Equal(new[] { 1f, 0.8f, 0.2f, 0.9f, 0.6f }, Lengths(strips));
            Assert.Equal(new[] { 0f, 0f, 0f, 0.2f, 0.2f }, Order.Select(t => strips[t].StartPosition));
            Assert.Equal("$3 000", strips[StripType.RestExpense].Title);
            Assert.True(strips[StripType.Balance].IsTorn);
            // Overspent case: scale 250 from spendings, so expense is 100/250 = 0.4; the negative
            // balance and the negative rest both get zero length, though the rest's title still
            // shows −150.
            Assert.Equal(new[] { 0f, 0.4f, 1f, 0f, 0f }, Lengths(over));
            Assert.False(over[StripType.Balance].IsTorn);
            Assert.Equal("-$150", over[StripType.RestExpense].Title);
            // With every figure zero the income strip still takes full length.
            Assert.Equal(new[] { 1f, 0f, 0f, 0f, 0f }, Lengths(empty));
        }

        /// <summary>
        /// Fixes the strip order so lengths and positions compare as arrays.
        /// </summary>
        private static readonly StripType[] Order = { StripType.Income, StripType.Expense, StripType.Spendings, StripType.Balance, StripType.RestExpense };

        private static IEnumerable<float> Lengths(Dictionary<StripType, StripInfo> strips)
        {
            return Order.Select(t => strips[t].LengthPercentage);
        }
    }
}
