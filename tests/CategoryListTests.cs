/*
 * Checks the category controller's read side: which categories each list returns and in what
 * order, how expense categories are coloured against their limit and the elapsed part of the
 * budgeting period, how amounts and limits are written out, and which icon a category may keep.
 * Categories come from Add and Book in TransactionTests; the local helpers either set an order, or
 * create an expense with a given limit and creation date and book payments against it today.
 */
using System;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;
using static Calvalin.Tests.TransactionTests;

namespace Calvalin.Tests
{
    public class CategoryListTests
    {
        [Fact]
        public void ListsAreOrderedByOrderFilteredByTypeAndLeaveDeletedRowsOut()
        {
            var logic = TestLogic.Started();
            var controller = logic.CategoryController;
            // Orders run opposite to creation, so lists sorted ascending by Order differ from
            // insertion order.
            var food = Ordered(logic, "Food", CategoryTypesEnum.Expense, 5);
            Ordered(logic, "Salary", CategoryTypesEnum.Income, 4);
            var cash = Ordered(logic, "Cash", CategoryTypesEnum.Account, 3);
            Ordered(logic, "Car", CategoryTypesEnum.Goal, 2);
            Ordered(logic, "Rent", CategoryTypesEnum.Expense, 1);
            var bread = logic.CategoryService.CreateSubcategory("Bread", food.Uid);
            logic.CategoryService.CreateSubcategory("Milk", food.Uid);
            // Bread gets order 9 after Milk was created, moving it behind Milk; Update stores the
            // change.
            bread.Order = 9;
            logic.CategoryService.Update(bread);
            var old = Add(logic, "Old", CategoryTypesEnum.Expense);
            logic.CategoryService.CreateSubcategory("Gone", old.Uid);
            // A deleted subcategory, a parent deleted with true, and a deleted account all stay
            // out; Gone disappears with its parent too, since GetAll(false) counts exactly seven:
            // five top-level categories plus Bread and Milk.
            logic.CategoryService.Delete(logic.CategoryService.CreateSubcategory("Cake", food.Uid).Uid, false);
            logic.CategoryService.Delete(old.Uid, true);
            logic.CategoryService.Delete(Add(logic, "Card", CategoryTypesEnum.Account).Uid, false);

            Assert.Equal(new[] { "Rent", "Car", "Cash", "Salary", "Food" }, Names(controller.GetAllWithoutSubcategories()));
            Assert.Equal(new[] { "Rent", "Food" }, Names(controller.GetExpenses()));
            Assert.Equal(new[] { "Rent", "Food" }, Names(controller.GetByType(CategoryTypesEnum.Expense)));
            Assert.Equal(new[] { "Salary" }, Names(controller.GetIncomes()));
            Assert.Equal(new[] { "Cash" }, Names(controller.GetAccounts()));
            Assert.Equal(new[] { "Car" }, Names(controller.GetGoals()));
            Assert.Equal(new[] { "Milk", "Bread" }, Names(controller.GetSubcategoriesFor(food.Uid)));
            // Counts are per top-level type and skip deleted rows: Rent and Food make the two
            // expenses.
            Assert.Equal(new[] { 1, 1, 2, 1 }, new[] { CategoryTypesEnum.Income, CategoryTypesEnum.Account, CategoryTypesEnum.Expense, CategoryTypesEnum.Goal }.Select(controller.GetCategoryCount));
            // Asking for subcategories of an account is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => controller.GetSubcategoriesFor(cash.Uid));
            Assert.Equal(7, logic.CategoryService.GetAll(false).Count);
        }

        [Fact]
        public void ExpenseColoursFollowSpentShareAgainstElapsedShareOfTheWeek()
        {
            var logic = TestLogic.Started();
            var today = DateTime.Today;
            // The week began three days ago, so today lies part-way through it; expenses created
            // nine days ago predate the current period.
            logic.ApplicationController.ChangeBudgetingPeriodSettings(DurationOfPeriodEnum.Week, today.AddDays(-3), PeriodForStatisticsEnum.WholeTime);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account);
            var red = Spent(logic, cash, 100, today.AddDays(-9), 110);
            // orange and fewPayments both spend 90 of 100, in two payments versus one, and get
            // different colours, so the number of payments enters the choice, not only the total.
            var orange = Spent(logic, cash, 100, today.AddDays(-9), 45, 45);
            var fewPayments = Spent(logic, cash, 100, today.AddDays(-9), 90);
            var nearPace = Spent(logic, cash, 100, today.AddDays(-9), 30, 35);
            var lightGreen = Spent(logic, cash, 100, today.AddDays(-9), 50);
            var newInPeriod = Spent(logic, cash, 100, today.AddDays(-1), 25, 25);
            var noLimit = Spent(logic, cash, 0, today.AddDays(-9), 10);
            // Same payments as orange, but a creation date after today makes it Gray.
            var notYetCreated = Spent(logic, cash, 100, today.AddDays(2), 45, 45);
            var full = Spent(logic, cash, 100, today.AddDays(-9), 100);
            // The account is passed too; the returned dictionary has an entry keyed by Uid for
            // every category given, and the account's is Gray.
            var all = new[] { red, orange, fewPayments, nearPace, lightGreen, newInPeriod, noLimit, notYetCreated, full, cash };

            var colors = logic.CategoryController.ColorForExpense(all);
            Assert.Equal(new[] { ExpenseColor.Red, ExpenseColor.Orange, ExpenseColor.Gray, ExpenseColor.Gray, ExpenseColor.LightGreen, ExpenseColor.Orange, ExpenseColor.Gray, ExpenseColor.Gray, ExpenseColor.Gray, ExpenseColor.Gray },
                all.Select(c => colors[c.Uid]).ToArray());

            // Moving the start to six days ago puts today on the week's last day; the full 100 of
            // 100 then turns Green, having been Gray earlier in the week.
            logic.ApplicationController.ChangeBudgetingPeriodSettings(today.AddDays(-6));
            Assert.Equal(ExpenseColor.Green, logic.CategoryController.ColorForExpense(new[] { full })[full.Uid]);
            // With coloured expenses switched off, even an over-limit expense is Blue.
            logic.SettingsService.ColoredExpensesEnabled = false;
            Assert.Equal(ExpenseColor.Blue, logic.CategoryController.ColorForExpense(new[] { red })[red.Uid]);
        }

        [Fact]
        public void AmountDescriptionsShowTheAmountOrAVisibleLimit()
        {
            var logic = TestLogic.Started();
            var controller = logic.CategoryController;
            var food = Add(logic, "Food", CategoryTypesEnum.Expense, 0, 3000);
            var cash = Add(logic, "Cash", CategoryTypesEnum.Account, 1500, 800);
            var misc = Add(logic, "Misc", CategoryTypesEnum.Expense);
            Book(logic, cash, food, 1250, DateTime.Today);

            // Amounts carry the currency sign and a space as thousands separator: Food spent 1250,
            // Cash holds 1500 − 1250 = 250.
            Assert.Equal(new[] { "$1 250", "$250" }, new[] { food, cash }.Select(c => controller.AmountDescription(c.Uid, AmountDescriptionMode.AmountOnly)).ToArray());
            // Limits come without currency sign and may end in padding, hence TrimEnd; an
            // account's limit and a missing limit both give an empty string.
            Assert.Equal(new[] { "3 000", "", "" }, new[] { food, cash, misc }.Select(c => controller.AmountDescription(c.Uid, AmountDescriptionMode.LimitAmountOnly).TrimEnd()).ToArray());
            logic.ApplicationController.ChangeBudgetVisibility(Visibility.Hidden);
            // Hiding budget values blanks the limit text.
            Assert.Equal(string.Empty, controller.AmountDescription(food.Uid, AmountDescriptionMode.LimitAmountOnly));
            // A mode outside the defined ones throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => controller.AmountDescription(food.Uid, (AmountDescriptionMode)7));
        }

        [Fact]
        public void AnIconIsKeptOnlyWhenGeneralOrAnAvailableAdditionalOne()
        {
            var logic = TestLogic.Started();
            Func<string, CategoryTypesEnum, string> icon = (i, t) => logic.CategoryController.GetValidatedIcon(new Category { Icon = i, CategoryType = t });

            // A general icon such as groceries is kept for any type; an additional icon while
            // unavailable, or an unknown one, falls back to the type's own icon, here expense and
            // income.
            Assert.Equal(new[] { "groceries", "expense", "income" },
                new[] { icon("groceries", CategoryTypesEnum.Goal), icon("car", CategoryTypesEnum.Expense), icon("nonsense", CategoryTypesEnum.Income) });
            // Once additional icons are available, car is kept.
            logic.SettingsService.AdditionalIconsAvailable = true;
            Assert.Equal("car", icon("car", CategoryTypesEnum.Expense));
        }

        private static Category Ordered(LogicI logic, string name, CategoryTypesEnum type, int order)
        {
            var category = Add(logic, name, type);
            category.Order = order;
            logic.CategoryService.Update(category);
            return category;
        }

        /// <summary>
        /// Creates an expense named E with the given limit, sets its creation date, and books each
        /// payment from cash dated today; with no payments it only creates.
        /// </summary>
        private static Category Spent(LogicI logic, Category cash, decimal limit, DateTime created, params decimal[] payments)
        {
            var expense = Add(logic, "E", CategoryTypesEnum.Expense, 0, limit);
            expense.CreatedDate = created;
            foreach (var payment in payments)
            {
                Book(logic, cash, expense, payment, DateTime.Today);
            }
            return expense;
        }

        private static string[] Names(System.Collections.Generic.IEnumerable<Category> categories)
        {
            return categories.Select(c => c.Name).ToArray();
        }
    }
}
