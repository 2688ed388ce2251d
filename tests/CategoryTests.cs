/*
 * Exercises the category controller and service of a freshly started logic instance: quick-start
 * budgets, input validation, deletion with or without transactions, subcategories and closing
 * goals. Each test builds categories through New or the service and books money through Pay. It
 * then drives the controller with the scripted View and reads results back through Stored, which
 * goes to the repository rather than the service. Pay re-saves every category it touches, so the
 * balances that Stored reads depend on it. View.Choice must be set before any controller call that
 * may prompt, because it picks which callback the fake dialog runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Xunit;
using static Calvalin.CoinKeeper.Data.CategoryTypesEnum;

namespace Calvalin.Tests
{
    public class CategoryTests
    {
        /// <summary>
        /// Stands in for the UI. Alerts are recorded, and every dialog at once runs the callback at
        /// index Choice and counts itself in Prompts. For the two goal dialogs 0 confirms and 1
        /// cancels; for the subcategory alert 0 removes, 1 moves and 2 cancels.
        /// </summary>
        private class View : ICategoryView
        {
            public List<string> Alerts = new List<string>();
            public int Choice;
            public int Prompts;

            public void ShowAlert(string message) => Alerts.Add(message);

            public void ShowCloseGoal(Action onClose, Action onCancel) => Pick(onClose, onCancel);

            public void ShowOpenGoal(Action onOpen, Action onCancel) => Pick(onOpen, onCancel);

            public void ShowDeleteSubcategoryAlert(string name, string parentName, Action onRemove, Action onMove, Action onCancel) => Pick(onRemove, onMove, onCancel);

            private void Pick(params Action[] choices)
            {
                Prompts++;
                // A Choice past the callbacks passed throws IndexOutOfRangeException, so 2 is only
                // usable with the subcategory alert.
                choices[Choice]();
            }
        }

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own started logic and a
        /// fresh View.
        /// </summary>
        private readonly LogicI _logic = TestLogic.Started();
        private readonly View _view = new View();

        private ICategoryController Controller => _logic.CategoryController;

        private ICategoryService Service => _logic.CategoryService;

        private ITransactionService Transactions => _logic.TransactionService;

        /// <summary>
        /// Creates a top-level category in the default currency; the licence test reads the limit
        /// given here back as PeriodizedLimitAmount.
        /// </summary>
        private Category New(CategoryTypesEnum type, string name, decimal limit = 0)
        {
            return Service.Create(name, type, null, _logic.CurrencyService.DefaultCurrencyCode, 0, limit);
        }

        /// <summary>
        /// Books an expense with the same amount on the source, destination and default sides, then
        /// applies it to the category balances. The loop re-saves the source, the destination and,
        /// for a subcategory, its parent, skipping an empty ParentUid, so the new balances reach
        /// storage where Stored reads them.
        /// </summary>
        private Transaction Pay(Category source, Category destination, decimal amount)
        {
            var transaction = Transactions.Create(source.Uid, destination.Uid, amount, amount, amount, "", DateTime.Today,
                TransactionTypesEnum.Expense, RecuringTypesEnum.None, "");
            Service.UpdateCategoriesForTransaction(source, destination, amount, amount, DateTime.Today);
            foreach (var uid in new[] { source.Uid, destination.Uid, destination.ParentUid }.Where(u => !string.IsNullOrEmpty(u)))
            {
                Service.Update(Service.GetByUid(uid));
            }
            return transaction;
        }

        /// <summary>
        /// Reads through a new repository over a new DbManager, so assertions see what was
        /// persisted rather than an object held by the service.
        /// </summary>
        private static Category Stored(string uid)
        {
            return new CategoryRepository(new DbManager()).GetByUid(uid);
        }

        /// <summary>
        /// Renders "Name limit" pairs, such as "Salary 5000, Groceries 287", so a whole budget can
        /// be compared in one string.
        /// </summary>
        private static string Describe(IEnumerable<Category> categories)
        {
            return string.Join(", ", categories.Select(c => c.Name + " " + c.PeriodizedLimitAmount));
        }

        [Fact]
        public void QuickStartBudgetCreatesTheIncomeAndTheExpensesOfTheBracket()
        {
            var created = Controller.AutocreateCategories(5000);

            // The first category is the Salary income carrying the full amount, followed by eleven
            // expenses with fixed limits for this amount.
            Assert.Equal("Salary 5000, Groceries 287, Restaurants 200, House 1291, Clothes 132, Health 239, Entertainment 206, "
                + "Insurance 418, Taxes 1250, Fuel 152, Travel 433, Misc 392", Describe(created));
            Assert.Equal(Income, created[0].CategoryType);
            Assert.All(created.Skip(1), c => Assert.Equal(Expense, c.CategoryType));
            Assert.Equal(12, Service.GetAll(false).Count);
            // House is persisted with a monthly LimitAmount equal to its periodized 1291.
            Assert.Equal(1291m, Stored(created[3].Uid).LimitAmount);
            Assert.Equal("Recommended budget created: Salary, Groceries, Restaurants", Controller.GetAutocreatedCategoriesDescription(created.Take(3)));
            Assert.Equal("No recommended budget was created", Controller.GetAutocreatedCategoriesDescription(new Category[0]));

            // A second quick start returns only the eleven expenses and no second Salary, so there
            // is still one income.
            Assert.Equal(11, Controller.AutocreateCategories(5000).Count);
            Assert.Single(Controller.GetIncomes());
        }

        [Fact]
        public void QuickStartBudgetForLittleMoneyUsesTransportAndNoLimitBelowOne()
        {
            // With 10 the list changes: Transport appears instead of Fuel, Travel and Misc, and no
            // expense limit falls below 1.
            var created = Controller.AutocreateCategories(10);

            Assert.Equal("Salary 10, Groceries 1, Restaurants 1, House 3, Clothes 1, Transport 1, Health 1, Entertainment 1, Insurance 1, Taxes 1",
                Describe(created));
            // The persisted limits equal the returned ones.
            Assert.Equal(Describe(created), Describe(created.Select(c => Stored(c.Uid))));
        }

        [Fact]
        public void CategoryCreateAndUpdateAreRefusedWithoutALicenceAfterValidation()
        {
            var food = New(Expense, "Food", 100);
            var currency = _logic.CurrencyService.DefaultCurrencyCode;

            // Valid input still gets null back, with no alert and nothing stored, and an Account
            // may take a negative amount without any alert.
            Assert.Null(Controller.CreateCategory(_view, Expense, "Car", null, currency, "50"));
            Assert.Null(Controller.CreateCategory(_view, Account, "Cash", null, currency, "-5"));
            Assert.Null(Controller.UpdateCategory(_view, Expense, food.Uid, "Meals", null, "70"));
            Assert.Empty(_view.Alerts);
            Assert.Equal(new[] { "Food" }, Service.GetAll(false).Select(c => c.Name));
            // The refused update leaves Food with its name and its limit of 100.
            Assert.Equal(100m, Stored(food.Uid).PeriodizedLimitAmount);

            // Invalid input raises one alert per call, in call order. Whitespace-only and empty
            // names ask for a name, "abc" and an empty amount are not valid, and negative amounts
            // are refused for an expense and on update.
            Assert.Null(Controller.CreateCategory(_view, Income, " ", null, currency, "50"));
            Assert.Null(Controller.CreateCategory(_view, Expense, "Car", null, currency, "abc"));
            Assert.Null(Controller.CreateCategory(_view, Expense, "Car", null, currency, "-5"));
            Assert.Null(Controller.CreateCategory(_view, Goal, "Boat", null, currency, ""));
            Assert.Null(Controller.UpdateCategory(_view, Expense, food.Uid, "", null, "70"));
            Assert.Null(Controller.UpdateCategory(_view, Expense, food.Uid, "Food", null, "-1"));
            Assert.Equal(new[] { "Enter a name", "The amount is not valid", "The amount cannot be negative", "The amount is not valid",
                "Enter a name", "The amount cannot be negative" }, _view.Alerts);
        }

        [Fact]
        public void DeletingWithTransactionsGivesTheMoneyBackAndWithoutKeepsIt()
        {
            var cash = New(Account, "Cash");
            var food = New(Expense, "Food");
            var car = New(Expense, "Car");
            var meal = Pay(cash, food, 30);
            var fuel = Pay(cash, car, 20);
            foreach (var category in new[] { food, car })
            {
                _logic.RecurringTransactionService.Create(cash.Uid, category.Uid, TransactionTypesEnum.Expense, RecuringTypesEnum.Monthly, 5, 5, "", DateTime.Today);
            }
            IList<Category> updated = null;
            // The handler keeps only the second event argument, the list of updated categories.
            _logic.ApplicationController.CategoriesUpdated += (c, u, d) => updated = u;

            // Cash stood at -50 after both payments. Deleting Food with its transactions returns
            // the 30 and leaves -20, reports only Cash as updated, flags Food both deleted and
            // deleted with transactions, and removes only the recurring payment into Food.
            Controller.Delete(_view, food.Uid, true);

            Assert.Equal(-20m, Stored(cash.Uid).Amount);
            Assert.Equal(new[] { cash.Uid }, updated.Select(c => c.Uid));
            Assert.True(Stored(food.Uid).Deleted && Stored(food.Uid).DeletedWithTransactions);
            Assert.False(Transactions.Exists(meal.Uid));
            Assert.Equal(new[] { car.Uid }, _logic.RecurringTransactionService.GetAll().Select(r => r.DestinationUid));

            // Deleting without transactions leaves Cash at -20 and keeps the fuel row, yet still
            // removes Car's recurring payment.
            Controller.Delete(_view, car.Uid, false);

            Assert.Equal(-20m, Stored(cash.Uid).Amount);
            Assert.True(Stored(car.Uid).Deleted);
            Assert.False(Stored(car.Uid).DeletedWithTransactions);
            Assert.True(Transactions.Exists(fuel.Uid));
            Assert.Empty(_logic.RecurringTransactionService.GetAll());
            // Deleted categories no longer appear in GetAll(false).
            Assert.Equal(new[] { "Cash" }, Service.GetAll(false).Select(c => c.Name));
        }

        [Fact]
        public void DeletingAParentRemovesItsSubcategoriesRecurringPayments()
        {
            var cash = New(Account, "Cash");
            var home = New(Expense, "Home");
            var water = Service.CreateSubcategory("Water", home.Uid);
            _logic.RecurringTransactionService.Create(cash.Uid, water.Uid, TransactionTypesEnum.Expense, RecuringTypesEnum.Monthly, 5, 5, "", DateTime.Today);

            // The recurring payment targets the subcategory Water, not Home, and it is still
            // removed when Home is deleted.
            Controller.Delete(_view, home.Uid, true);

            Assert.Empty(_logic.RecurringTransactionService.GetAll());
        }

        [Fact]
        public void SubcategoriesTakeTheParentCurrencyAndOnlyExpensesHaveThem()
        {
            var food = Service.Create("Food", Expense, null, "EUR", 0, 100);
            var salary = New(Income, "Salary");

            // Fruit is created without a currency and inherits EUR and the Expense type from Food.
            var fruit = Controller.CreateSubcategory(_view, food.Uid, "Fruit");
            Controller.UpdateSubcategory(_view, fruit.Uid, "Apples");

            var stored = Stored(fruit.Uid);
            Assert.Equal(new[] { "Apples", food.Uid, "EUR" }, new[] { stored.Name, stored.ParentUid, stored.CurrencyId });
            Assert.Equal(Expense, stored.CategoryType);
            Assert.Equal(new[] { fruit.Uid }, Controller.GetSubcategoriesFor(food.Uid).Select(c => c.Uid));
            // The service refuses a subcategory under an income with ArgumentException. The
            // controller turns an empty name into an alert and a null result.
            Assert.Throws<ArgumentException>(() => Service.CreateSubcategory("Bonus", salary.Uid));
            Assert.Null(Controller.CreateSubcategory(_view, food.Uid, ""));
            Assert.Equal(new[] { "Enter a name" }, _view.Alerts);
        }

        /// <summary>
        /// Choice 0 removes Fruit with its transaction and gives the 25 back to Cash. Choice 1
        /// deletes Fruit but moves the row to Food, which keeps 25. Choice 2 cancels and leaves
        /// Fruit and its row, and Food still shows 25 because Pay counted the subcategory payment
        /// on its parent too.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, false)]
        [InlineData(1, 25, -25, true)]
        [InlineData(2, 25, -25, true)]
        public void DeletingASubcategoryRemovesOrMovesItsTransactionsToTheParent(int choice, int parentAmount, int cashAmount, bool kept)
        {
            var cash = New(Account, "Cash");
            var food = New(Expense, "Food");
            var fruit = Service.CreateSubcategory("Fruit", food.Uid);
            var apples = Pay(cash, fruit, 25);
            var completed = 0;
            _view.Choice = choice;

            Controller.DeleteSubcategory(_view, fruit.Uid, () => completed++);

            // The completion callback runs once whatever the choice, cancel included.
            Assert.Equal(1, completed);
            Assert.Equal(parentAmount, Stored(food.Uid).Amount);
            Assert.Equal(cashAmount, Stored(cash.Uid).Amount);
            Assert.Equal(choice != 2, Stored(fruit.Uid).Deleted);
            Assert.Equal(choice == 0, Stored(fruit.Uid).DeletedWithTransactions);
            Assert.Equal(kept, Transactions.Exists(apples.Uid));
            Assert.Equal(choice == 1 ? food.Uid : fruit.Uid, Transactions.GetByUid(apples.Uid).DestinationUid);
            Assert.False(Stored(food.Uid).Deleted);
        }

        [Fact]
        public void AReachedGoalClosesWithItsClosingRowAndReopensWithoutIt()
        {
            var cash = New(Account, "Cash");
            var boat = New(Goal, "Boat", 100);
            var completed = 0;
            // Paying 60 leaves Boat below its target of 100.
            Pay(cash, boat, 60);

            // An unreached goal brings up no dialog, but the completion callback still runs.
            Controller.TryCloseGoal(_view, boat.Uid, () => completed++);
            Assert.Equal(0, _view.Prompts);
            Pay(cash, boat, 40);
            // Choice 1 cancels the close dialog, so Boat stays open, and TryOpenGoal on an open
            // goal prompts nothing.
            _view.Choice = 1;
            Controller.TryCloseGoal(_view, boat.Uid, () => completed++);
            Assert.False(Stored(boat.Uid).GoalClosed);
            Controller.TryOpenGoal(_view, boat.Uid, () => completed++);
            Assert.Equal(1, _view.Prompts);

            _view.Choice = 0;
            // Closing adds one virtual transaction of 100 on the source and default sides and 0 on
            // the destination side.
            Controller.TryCloseGoal(_view, boat.Uid, () => completed++);

            Assert.True(Stored(boat.Uid).GoalClosed);
            var closing = Transactions.GetForCategory(boat.Uid).Single(t => t.Virtual);
            Assert.Equal(new[] { 100m, 0m, 100m }, new[] { closing.SourceAmount, closing.DestinationAmount, closing.DefaultAmount });

            // Reopening deletes that virtual row and leaves Boat at 100. All five calls ran the
            // completion callback, but only three of them prompted.
            Controller.TryOpenGoal(_view, boat.Uid, () => completed++);

            Assert.False(Stored(boat.Uid).GoalClosed);
            Assert.False(Transactions.Exists(closing.Uid));
            Assert.Equal(100m, Stored(boat.Uid).Amount);
            Assert.Equal(3, _view.Prompts);
            Assert.Equal(5, completed);
        }
    }
}
