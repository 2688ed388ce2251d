/*
 * Tests the per-category history lists and the history screen's summary figures, reusing Add and
 * Book from TransactionTests. History lines name the other side of each transaction and sign the
 * amount by the viewed category's type. They format money with a space as the thousands separator,
 * list the newest first and leave deleted transactions out. The second test checks formatted
 * received, spent, budget and average values over bookings spread across about a month and a half.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;
using static Calvalin.Tests.TransactionTests;

namespace Calvalin.Tests
{
    public class HistoryTests
    {
        [Fact]
        public void HistoryNamesTheOtherSideSignsByCategoryTypeAndListsNewestFirst()
        {
            var logic = TestLogic.Started();
            var salary = Add(logic, "Salary", CategoryTypesEnum.Income);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense);
            var car = Add(logic, "Car", CategoryTypesEnum.Goal, 0, 100);
            var bread = logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            Book(logic, salary, cash, 1000, DateTime.Today.AddDays(-2));
            Book(logic, cash, food, 100, DateTime.Today.AddDays(-1));
            var toBread = Book(logic, cash, bread, 30, DateTime.Today.AddDays(-1));
            Book(logic, cash, car, 100, DateTime.Today);
            // The deleted 999 booking must not show in any list.
            logic.TransactionService.Delete(Book(logic, cash, food, 999, DateTime.Today).Uid);
            logic.CategoryService.CloseGoal(car.Uid);
            // Neither Cash's nor Car's list shows the transaction created for the closed goal.
            logic.TransactionService.CreateForClosedGoal(car.Uid, DateTime.Today, 100, 100);

            // For the account, outflows are minus and the income is plus. The Food list shows its
            // incoming 100 as -$100, Salary shows its outflow as +$1 000 and Car shows +$100, so
            // the sign follows the category type rather than the direction.
            Assert.Equal(new[] { "To Car -$100", "To Food / Bread -$30", "To Food -$100", "From Salary +$1 000" }, Lines(logic, cash));
            Assert.Equal(new[] { "From Cash -$100" }, Lines(logic, food));
            // Bread's 30 appears only in Bread's own list, which names both sides. Food's list
            // holds only its direct booking.
            Assert.Equal(new[] { "From Cash, To Food / Bread -$30" }, Lines(logic, bread));
            Assert.Equal(new[] { "To Cash +$1 000" }, Lines(logic, salary));
            Assert.Equal(new[] { "From Cash +$100" }, Lines(logic, car));
            var item = logic.CategoryController.GetHistory(cash.Uid)[1];
            // Index 1 is the Bread booking, because the list runs newest first and the Car booking
            // is today.
            Assert.Equal(toBread.Uid + DateTime.Today.AddDays(-1) + "note", item.TransactionUid + item.Date + item.Note);
            var single = logic.CategoryController.GetHistory(logic.TransactionService.GetByUid(toBread.Uid), bread);
            Assert.Equal("From Cash, To Food / Bread -$30", single.Description + " " + single.Amount);
            // An unknown category uid throws ArgumentException instead of returning an empty list.
            Assert.Throws<ArgumentException>(() => logic.CategoryController.GetHistory("unknown"));
        }

        [Fact]
        public void HistoryBarShowsPeriodAmountsLimitsAndMonthlyAverages()
        {
            var logic = TestLogic.Started();
            var history = logic.HistoryScreenController;
            var salary = Add(logic, "Salary", CategoryTypesEnum.Income, 0, 2000);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account);
            var food = Add(logic, "Food", CategoryTypesEnum.Expense, 0, 300);
            var car = Add(logic, "Car", CategoryTypesEnum.Goal, 0, 1000);
            var bread = logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            Book(logic, salary, cash, 600, DateTime.Today.AddDays(-45));
            Book(logic, salary, cash, 600, DateTime.Today);
            Book(logic, cash, bread, 50, DateTime.Today.AddDays(-31));
            Book(logic, cash, food, 100, DateTime.Today);
            Book(logic, cash, car, 200, DateTime.Today.AddDays(-45));
            Book(logic, cash, car, 100, DateTime.Today);

            // Each average here is the whole total halved: income 1 200 becomes 600, expense 50 +
            // 100 becomes 75 and goal 200 + 100 becomes 150.
            Assert.Equal(new[] { "$600", "$2 000", "$600" },
                new[] { history.GetIncomeReceivedValue(salary.Uid), history.GetIncomeBudgetValue(salary.Uid), history.GetIncomeAverageValue(salary.Uid) });
            // Received and spent count only today's bookings for income, account and expense:
            // income 600, Cash in 600, out 100 + 100 = 200, Food 100 without Bread's older 50. The
            // goal's received figure, however, is its whole total of 300.
            Assert.Equal(new[] { "$600", "$200" }, new[] { history.GetAccountReceivedValue(cash.Uid), history.GetAccountSpentValue(cash.Uid) });
            Assert.Equal(new[] { "$100", "$300", "$75" },
                new[] { history.GetExpenseSpentValue(food.Uid), history.GetExpenseBudgetValue(food.Uid), history.GetExpenseAverageValue(food.Uid) });
            Assert.Equal(new[] { "$300", "$1 000", "$150" },
                new[] { history.GetGoalReceivedValue(car.Uid), history.GetGoalTargetValue(car.Uid), history.GetGoalAverageValue(car.Uid) });
            // A category with no bookings averages $0 rather than failing.
            Assert.Equal("$0", history.GetIncomeAverageValue(Add(logic, "Bonus", CategoryTypesEnum.Income).Uid));
        }

        private static IEnumerable<string> Lines(LogicI logic, Category category)
        {
            return logic.CategoryController.GetHistory(category.Uid).Select(h => h.Description + " " + h.Amount).ToArray();
        }
    }
}
