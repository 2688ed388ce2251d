/*
 * Manages budget categories (incomes, accounts, expenses with their subcategories, and goals) by
 * checking input from an ICategoryView, passing changes to the category, transaction and
 * recurring-transaction services, and following each change with synchronization and application
 * notifications. The public create and update methods dispatch by type, check the name and amount
 * text, then go through the private Create or Update, which check the license first. Deletes and
 * goal close or reopen ask the view to confirm through callbacks and run the database writes
 * between BeginTransaction and CommitTransaction. Most writes end with the same steps:
 * Synchronize, OnCategoriesUpdated, and usually UpdateBudget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  /// <summary>
  /// Implements ICategoryController; it holds no category data itself and reads fresh state from
  /// _categoryService on each call.
  /// </summary>
  public class CategoryController : ICategoryController
  {
    /// <summary>
    /// Collaborating services set once by the constructor; the class never reassigns them.
    /// </summary>
    private ICategoryService _categoryService;
    private ITransactionService _transactionService;
    private IRecurringTransactionService _recurringService;
    private IDbService _dbService;
    private ICurrencyService _currencyService;
    private ISynchronizationService _syncService;
    private ISettingsService _settingsService;
    private IApplicationService _applicationService;
    /// <summary>
    /// Read in Create, Update and Delete to write debug log entries through its Logger.
    /// </summary>
    private LogicI _logic;

    /// <summary>
    /// Internal, so instances come from inside this assembly; arguments are stored as given, with
    /// no checks.
    /// </summary>
    internal CategoryController(ICategoryService categoryService, ITransactionService transactionService, IRecurringTransactionService recurringService, IDbService dbService, ICurrencyService currencyService, ISynchronizationService syncService, ISettingsService settingsService, IApplicationService applicationService, LogicI logic = null)
    {
      _categoryService = categoryService;
      _transactionService = transactionService;
      _recurringService = recurringService;
      _dbService = dbService;
      _currencyService = currencyService;
      _syncService = syncService;
      _settingsService = settingsService;
      _applicationService = applicationService;
      _logic = logic;
    }

    #region ICategoryController

    /// <summary>
    /// Create and Update read IsValid from this property and return null when it is false, so it
    /// has to be assigned before any create or update call.
    /// </summary>
    public License.LicenseManager LicenseManager { get; set; }

    /// <summary>
    /// Builds a starter budget: one income, only when none exists, plus a set of expense categories
    /// whose limits are fixed percentages of money, chosen by which bracket the converted amount
    /// falls into. Everything is written in one database transaction, then listeners are told of
    /// the new categories and the budget is refreshed. Returns the created categories, income
    /// first.
    /// </summary>
    public IList<Category> AutocreateCategories(decimal money)
    {
      var result = new List<Category>();

      // Only this converted value picks the bracket; the limits below are computed from the
      // unconverted money.
      var moneyForTwoWeeks = _currencyService.ConvertToAnotherCurrency(money,
        _currencyService.DefaultCurrencyCode,
        _currencyService.DefaultCurrencyCodeForNotAvailable);
      // Bracket thresholds in descending order; the loop picks the first threshold not above the
      // converted value. Example: 9000 gives index 2 (8000), 500 gives index 6 (0). A negative
      // value matches none and keeps the default, the last index.
      var ranges = new [] { 30000, 12000, 8000, 6000, 3000, 1000, 0 };
      var range = ranges.Length - 1;
      for (int index = 0; index < ranges.Length; index++)
      {
        if (ranges[index] <= moneyForTwoWeeks)
        {
          range = index;
          break;
        }
      }

      // Maps category name to percent of money. Brackets 0 to 4 have eleven entries and include
      // Fuel, Travel and Misc; bracket 5 has ten, without Misc; bracket 6 has nine, using
      // Transport in place of Fuel and Travel and having no Misc.
      var expensesValues = new Dictionary<string, decimal>();
      switch (range)
      {
        case 0:
          expensesValues[Text.Current.Groceries] = 0.83m;
          expensesValues[Text.Current.Restaurants] = 3.13m;
          expensesValues[Text.Current.House] = 9.49m;
          expensesValues[Text.Current.Clothes] = 2.67m;
          expensesValues[Text.Current.Travel] = 4.13m;
          expensesValues[Text.Current.Fuel] = 0.55m;
          expensesValues[Text.Current.Health] = 1.76m;
          expensesValues[Text.Current.Entertainment] = 3.31m;
          expensesValues[Text.Current.Insurance] = 3.07m;
          // Whole numbers such as 35 are percents as well, the same scale as 0.83, since every
          // value is divided by 100 below.
          expensesValues[Text.Current.Taxes] = 35;
          expensesValues[Text.Current.Misc] = 2.88m;
          break;
        case 1:
          expensesValues[Text.Current.Groceries] = 1.75m;
          expensesValues[Text.Current.Restaurants] = 4.19m;
          expensesValues[Text.Current.House] = 12.02m;
          expensesValues[Text.Current.Clothes] = 3.49m;
          expensesValues[Text.Current.Travel] = 5.24m;
          expensesValues[Text.Current.Fuel] = 1.41m;
          expensesValues[Text.Current.Health] = 2.22m;
          expensesValues[Text.Current.Entertainment] = 4.19m;
          expensesValues[Text.Current.Insurance] = 3.89m;
          expensesValues[Text.Current.Taxes] = 33;
          expensesValues[Text.Current.Misc] = 3.65m;
          break;
        case 2:
          expensesValues[Text.Current.Groceries] = 4.01m;
          expensesValues[Text.Current.Restaurants] = 5.24m;
          expensesValues[Text.Current.House] = 18.03m;
          expensesValues[Text.Current.Clothes] = 3.67m;
          expensesValues[Text.Current.Travel] = 6.05m;
          expensesValues[Text.Current.Fuel] = 2.12m;
          expensesValues[Text.Current.Health] = 3.34m;
          expensesValues[Text.Current.Entertainment] = 3.67m;
          expensesValues[Text.Current.Insurance] = 5.84m;
          expensesValues[Text.Current.Taxes] = 28;
          expensesValues[Text.Current.Misc] = 5.47m;
          break;
        case 3:
          expensesValues[Text.Current.Groceries] = 5.34m;
          expensesValues[Text.Current.Restaurants] = 3.73m;
          expensesValues[Text.Current.House] = 24.05m;
          expensesValues[Text.Current.Clothes] = 2.46m;
          expensesValues[Text.Current.Travel] = 8.07m;
          expensesValues[Text.Current.Fuel] = 2.83m;
          expensesValues[Text.Current.Health] = 4.45m;
          expensesValues[Text.Current.Entertainment] = 3.83m;
          expensesValues[Text.Current.Insurance] = 7.79m;
          expensesValues[Text.Current.Taxes] = 28;
          expensesValues[Text.Current.Misc] = 7.3m;
          break;
        case 4:
          expensesValues[Text.Current.Groceries] = 5.74m;
          expensesValues[Text.Current.Restaurants] = 4.01m;
          expensesValues[Text.Current.House] = 25.82m;
          expensesValues[Text.Current.Clothes] = 2.64m;
          expensesValues[Text.Current.Travel] = 8.66m;
          expensesValues[Text.Current.Fuel] = 3.04m;
          expensesValues[Text.Current.Health] = 4.78m;
          expensesValues[Text.Current.Entertainment] = 4.12m;
          expensesValues[Text.Current.Insurance] = 8.36m;
          expensesValues[Text.Current.Taxes] = 25;
          expensesValues[Text.Current.Misc] = 7.84m;
          break;
        case 5:
          expensesValues[Text.Current.Groceries] = 7.26m;
          expensesValues[Text.Current.Restaurants] = 5.07m;
          expensesValues[Text.Current.House] = 32.68m;
          expensesValues[Text.Current.Clothes] = 3.34m;
          expensesValues[Text.Current.Travel] = 10.96m;
          expensesValues[Text.Current.Fuel] = 3.84m;
          expensesValues[Text.Current.Health] = 6.05m;
          expensesValues[Text.Current.Entertainment] = 5.21m;
          expensesValues[Text.Current.Insurance] = 10.58m;
          expensesValues[Text.Current.Taxes] = 15;
          break;
        case 6:
          expensesValues[Text.Current.Groceries] = 8.05m;
          expensesValues[Text.Current.Restaurants] = 5.62m;
          expensesValues[Text.Current.House] = 36.24m;
          expensesValues[Text.Current.Clothes] = 3.71m;
          expensesValues[Text.Current.Transport] = 12.16m;
          expensesValues[Text.Current.Health] = 6.71m;
          expensesValues[Text.Current.Entertainment] = 5.78m;
          expensesValues[Text.Current.Insurance] = 11.74m;
          expensesValues[Text.Current.Taxes] = 10;
          break;
      }

      // Fixes the order in which expenses are created; a name is created only if the chosen
      // bracket's dictionary also holds it, so Transport appears only in bracket 6 and Fuel,
      // Travel and Misc never do there.
      IEnumerable<string> expenseCategoryNames = new [] {
        Text.Current.Groceries,
        Text.Current.Restaurants,
        Text.Current.House,
        Text.Current.Clothes,
        Text.Current.Transport,
        Text.Current.Health,
        Text.Current.Entertainment,
        Text.Current.Insurance,
        Text.Current.Taxes,
        Text.Current.Fuel,
        Text.Current.Travel,
        Text.Current.Misc,
      };

      // Opened before the income check so the income and all expenses are committed together.
      _dbService.BeginTransaction();

      var incomes = GetIncomes();
      // An existing income of any name suppresses creation; otherwise the first standard income
      // name is used with money as its limit.
      if(incomes.Count() == 0)
      {
        var incomeName = CategoryNames.IncomeNames[0];
        var iconDictionary = CategoryNames.IncomeIcons;
        // Falls back to the default income icon when the name has no icon entry.
        var incomeIcon = iconDictionary.ContainsKey(incomeName) ? iconDictionary[incomeName] : 
          CategoryNames.GetDefaultIcon(CategoryTypesEnum.Income);
        var income = _categoryService.Create(incomeName, CategoryTypesEnum.Income, incomeIcon, _currencyService.DefaultCurrencyCode, 0, money);
        result.Add(income);
      }

      #region generate expenses

      string expenseIcon = null;

      foreach (var expenseCategoryName in expenseCategoryNames)
      {
        if(expensesValues.ContainsKey(expenseCategoryName))
        {
          // Same fallback as the income: a named icon if one is listed, otherwise the default
          // expense icon.
          expenseIcon = CategoryNames.ExpenseIcons.ContainsKey(expenseCategoryName) ? 
            CategoryNames.ExpenseIcons[expenseCategoryName] : CategoryNames.GetDefaultIcon(CategoryTypesEnum.Expense);

          // Limit is money times percent over 100, floored. Example: money 50000 and Groceries
          // 0.83 gives 50000 × 0.0083 = 415.
          var expenseCategory = _categoryService.Create(expenseCategoryName, CategoryTypesEnum.Expense, expenseIcon, _currencyService.DefaultCurrencyCode, 0,
              Math.Floor(money * (expensesValues[expenseCategoryName] / 100.0m)));

          // Passes the created category's PeriodizedLimitAmount when it is positive, otherwise 1,
          // together with the period length from settings, and then saves the category again.
          CategoryHelper.SetPeriodizedLimitAmount(expenseCategory,
            expenseCategory.PeriodizedLimitAmount > 0 ? expenseCategory.PeriodizedLimitAmount : 1,
            _settingsService.DurationOfPeriod);
          _categoryService.Update(expenseCategory);

          result.Add(expenseCategory);
        }
      }
      #endregion
      // Notifications run only after the commit; the first list carries the created categories,
      // the second and third are empty.
      _dbService.CommitTransaction();

      _applicationService.OnCategoriesUpdated(result, new List<Category>(), new List<Category>());
      _applicationService.UpdateBudget();

      return result;
    }

    /// <summary>
    /// Builds the message shown after auto-creation. Example: categories Groceries and House give
    /// the RecommendedBudgetCreated text, a colon, then "Groceries, House"; an empty sequence gives
    /// the RecommendedBudgetNotCreated text.
    /// </summary>
    public string GetAutocreatedCategoriesDescription(IEnumerable<Category> createdCategories)
    {
      var description = string.Empty;
      if (createdCategories.Count() > 0)
      {
        var names = string.Join(", ", createdCategories.Select(c => c.Name));
        description = string.Format("{0}: {1}", Text.Current.RecommendedBudgetCreated, names);
      }
      else
      {
        description = Text.Current.RecommendedBudgetNotCreated;
      }

      return description;
    }

    public IList<Category> GetAllWithoutSubcategories()
    {
      return _categoryService.GetAllWithoutSubcategories(false);
    }

    /// <summary>
    /// Throws ArgumentException for an empty uid, an unknown uid, or a category that is not an
    /// expense; otherwise returns that expense's subcategories.
    /// </summary>
    public IList<Category> GetSubcategoriesFor(string expenseUid)
    {
      if (string.IsNullOrEmpty(expenseUid))
        throw new ArgumentException("expenseUid");

      var expense = _categoryService.GetByUid(expenseUid);
      if (expense == null || expense.CategoryType != CategoryTypesEnum.Expense)
        throw new ArgumentException("Category is not expense");

      return _categoryService.GetSubcategories(expenseUid, false);
    }

    /// <summary>
    /// Income, account and goal lists keep any ParentUid, while GetExpenses and GetByType keep only
    /// categories without a parent.
    /// </summary>
    public IList<Category> GetIncomes()
    {
      return _categoryService.GetAll(false).Where((cat) => cat.CategoryType == CategoryTypesEnum.Income).ToList();
    }

    public IList<Category> GetAccounts()
    {
      return _categoryService.GetAll(false).Where((cat) => cat.CategoryType == CategoryTypesEnum.Account).ToList();
    }

    public IList<Category> GetExpenses()
    {
      return _categoryService.GetAll(false).Where((cat) => cat.CategoryType == CategoryTypesEnum.Expense && string.IsNullOrEmpty(cat.ParentUid)).ToList();
    }

    public IList<Category> GetGoals()
    {
      return _categoryService.GetAll(false).Where((cat) => cat.CategoryType == CategoryTypesEnum.Goal).ToList();
    }

    public IList<Category> GetByType(CategoryTypesEnum type)
    {
      return _categoryService.GetAll(false).Where((cat) => cat.CategoryType == type && string.IsNullOrEmpty(cat.ParentUid)).ToList();
    }

    /// <summary>
    /// Throws ArgumentException when uid is empty or the service reports it does not exist.
    /// </summary>
    public IList<TransactionHistory> GetHistory(string uid)
    {
      if (string.IsNullOrEmpty(uid) || !_categoryService.Exists(uid))
        throw new ArgumentException("uid");

      return _categoryService.GetHistory(uid);
    }

    /// <summary>
    /// Null arguments raise ArgumentException, not ArgumentNullException.
    /// </summary>
    public TransactionHistory GetHistory(Transaction transaction, Category forCategory)
    {
      if(transaction == null)
        throw new ArgumentException("transaction");
      if(forCategory == null)
        throw new ArgumentException("forCategory");

      return _categoryService.GetHistory(transaction, forCategory);
    }

    /// <summary>
    /// Dispatches on type to the matching create method; any other type value throws
    /// ArgumentException. A null result means a check failed and the view was alerted, or the
    /// license is not valid.
    /// </summary>
    public Category CreateCategory(ICategoryView caller, CategoryTypesEnum type, string name, string icon, string currencyId, string amountStr)
    {
      if (type == CategoryTypesEnum.Income)
      {
        return CreateIncome(caller, name, icon, currencyId, amountStr);
      }
      else if (type == CategoryTypesEnum.Account)
      {
        return CreateAccount(caller, name, icon, currencyId, amountStr);
      }
      else if (type == CategoryTypesEnum.Expense)
      {
        return CreateExpense(caller, name, icon, currencyId, amountStr);
      }
      else if (type == CategoryTypesEnum.Goal)
      {
        return CreateGoal(caller, name, icon, currencyId, amountStr);
      }

      throw new ArgumentException("CategoryTypesEnum type");
    }

    /// <summary>
    /// Income and expense amounts are limits: empty or zero text is accepted as 0, negative text is
    /// refused.
    /// </summary>
    public Category CreateIncome(ICategoryView caller, string name, string icon, string currencyId, string limitAmountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckName(caller, name))
        return null;

      decimal limitAmount = 0;
      if (!CheckAmount(caller, limitAmountStr, out limitAmount, false, true, true))
        return null;

      return Create(name, CategoryTypesEnum.Income, 0, limitAmount, icon, currencyId);
    }

    /// <summary>
    /// For an account the text is the opening balance, so negative, empty and zero are all
    /// accepted; it is passed as amount, with limit 0.
    /// </summary>
    public Category CreateAccount(ICategoryView caller, string name, string icon, string currencyId, string amountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckName(caller, name))
        return null;

      decimal amount = 0;
      if (!CheckAmount(caller, amountStr, out amount, true, true, true))
        return null;

      return Create(name, CategoryTypesEnum.Account, amount, 0, icon, currencyId);
    }

    public Category CreateExpense(ICategoryView caller, string name, string icon, string currencyId, string limitAmountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckName(caller, name))
        return null;

      decimal limitAmount = 0;
      if (!CheckAmount(caller, limitAmountStr, out limitAmount, false, true, true))
        return null;

      return Create(name, CategoryTypesEnum.Expense, 0, limitAmount, icon, currencyId);
    }

    /// <summary>
    /// Checks the name and parent, then creates the subcategory and synchronizes, with no license
    /// check, no database transaction and no OnCategoriesUpdated or UpdateBudget call.
    /// </summary>
    public Category CreateSubcategory(ICategoryView caller, string parentUid, string name)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckName(caller, name))
        return null;

      if (!CheckCategory(parentUid))
        return null;

      var subcategory = _categoryService.CreateSubcategory(name, parentUid);
      _syncService.Synchronize(null, false);

      return subcategory;
    }

    /// <summary>
    /// A goal's limit must be a positive number: empty, zero and negative text are all refused with
    /// an alert.
    /// </summary>
    public Category CreateGoal(ICategoryView caller, string name, string icon, string currencyId, string limitAmountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckName(caller, name))
        return null;

      decimal limitAmount = 0;
      if (!CheckAmount(caller, limitAmountStr, out limitAmount, false, false, false))
        return null;

      return Create(name, CategoryTypesEnum.Goal, 0, limitAmount, icon, currencyId);
    }

    /// <summary>
    /// The name is checked here because the per-type update methods below do not check it; an
    /// unknown type throws after the name check.
    /// </summary>
    public Category UpdateCategory(ICategoryView caller, CategoryTypesEnum type, string uid, string name, string icon, string amountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckName(caller, name))
        return null;

      if (type == CategoryTypesEnum.Income)
      {
        return UpdateIncome(caller, uid, name, icon, amountStr);
      }
      else if (type == CategoryTypesEnum.Account)
      {
        return UpdateAccount(caller, uid, name, icon, amountStr);
      }
      else if (type == CategoryTypesEnum.Expense)
      {
        return UpdateExpense(caller, uid, name, icon, amountStr);
      }
      else if (type == CategoryTypesEnum.Goal)
      {
        return UpdateGoal(caller, uid, name, icon, amountStr);
      }

      throw new ArgumentException("CategoryTypesEnum type");
    }

    /// <summary>
    /// UpdateIncome, UpdateExpense and UpdateGoal pass the parsed value to Update as a limit;
    /// UpdateAccount passes it as the new balance.
    /// </summary>
    public Category UpdateIncome(ICategoryView caller, string uid, string name, string icon, string limitAmountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
        return null;

      decimal limitAmount = 0;
      if (!CheckAmount(caller, limitAmountStr, out limitAmount, false, true, true))
        return null;

      return Update(uid, name, limitAmount, icon);
    }

    public Category UpdateAccount(ICategoryView caller, string uid, string name, string icon, string amountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
        return null;

      decimal amount = 0;
      if (!CheckAmount(caller, amountStr, out amount, true, true, true))
        return null;

      return Update(uid, name, amount, icon);
    }

    public Category UpdateExpense(ICategoryView caller, string uid, string name, string icon, string limitAmountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
        return null;

      decimal limitAmount = 0;
      if (!CheckAmount(caller, limitAmountStr, out limitAmount, false, true, true))
        return null;

      return Update(uid, name, limitAmount, icon);
    }

    /// <summary>
    /// Changes only the name and timestamp and synchronizes, without a license check or any name
    /// check.
    /// </summary>
    public Category UpdateSubcategory(ICategoryView caller, string uid, string name)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
        return null;

      var category = _categoryService.GetByUid(uid);
      category.Name = name;
      category.Timestamp = DbHelper.CurrentTimestamp;

      _categoryService.Update(category);
      _syncService.Synchronize(null, false);

      return category;
    }

    public Category UpdateGoal(ICategoryView caller, string uid, string name, string icon, string limitAmountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
        return null;

      decimal limitAmount = 0;
      if (!CheckAmount(caller, limitAmountStr, out limitAmount, false, false, false))
        return null;

      return Update(uid, name, limitAmount, icon);
    }

    /// <summary>
    /// Re-runs the full update with the category's current type, name and icon, so only the amount
    /// text changes; true means a category came back. A uid with no category throws
    /// ArgumentNullException.
    /// </summary>
    public bool UpdateCategoryAmount(ICategoryView caller, string uid, string amountStr)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      var category = _categoryService.GetByUid(uid);
      if (category == null)
        throw new ArgumentNullException("uid");

      var result = UpdateCategory(caller, category.CategoryType, category.Uid, category.Name, category.Icon, amountStr);

      return (result != null);
    }

    /// <summary>
    /// Removes a category and its recurring transactions; with withTransactions it also removes the
    /// category's transactions and saves the related categories whose amounts change.
    /// </summary>
    public void Delete(ICategoryView caller, string uid, bool withTransactions)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
        return;

      var category = _categoryService.GetByUid(uid);

      // Filled by UpdateAmountsForRelatedCategories before the database transaction, while the
      // category's transactions still exist; when withTransactions is false it stays empty.
      var relatedChildCategories = new List<Category>();
      if (withTransactions)
        _categoryService.UpdateAmountsForRelatedCategories(category, relatedChildCategories);

      // Category deletion, transaction deletion, related-category saves and recurring deletion
      // commit together.
      _dbService.BeginTransaction();

      _categoryService.Delete(uid, withTransactions);

      if (withTransactions)
      {
        _transactionService.DeleteForCategory(uid); 
        relatedChildCategories.ForEach((c) =>
        {
          // Null entries are skipped.
          if (c != null)
            _categoryService.Update(c);
        });
      }

      // Recurring transactions are removed whether or not withTransactions is set.
      _recurringService.DeleteForCategory(uid);

      _dbService.CommitTransaction();
      _syncService.Synchronize(null, false);

      // Related categories are reported as changed in the second list; the deleted category itself
      // is in neither list.
      _applicationService.OnCategoriesUpdated(new List<Category>(), relatedChildCategories, new List<Category>());
      _applicationService.UpdateBudget();

      // Uses the category read before deletion, since the service no longer holds it.
      _logic.Logger.Debug(category.CategoryType + " Deleted + //", category.ToString());
    }

    /// <summary>
    /// Asks the view to confirm closing a goal; onCompleted is called on every path once the flow
    /// ends, whether confirmed or cancelled.
    /// </summary>
    public void TryCloseGoal(ICategoryView caller, string uid, Action onCompleted = null)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
      {
        onCompleted();
        return;
      }

      var cat = _categoryService.GetByUid(uid);
      // Non-goals, and goals the service says cannot close, end here without showing the dialog.
      if (cat.CategoryType != CategoryTypesEnum.Goal || !_categoryService.CanCloseGoal(uid))
      {
        if (onCompleted != null)
          onCompleted();

        return;
      }

      // The first callback runs on confirmation and the second on cancel; cat is the copy read
      // before the dialog, so its Amount and CurrencyId are those values.
      caller.ShowCloseGoal(() =>
      {
        // Both the raw amount and its default-currency value go into the closing transaction,
        // dated today with no time part.
        var amount = _currencyService.ConvertToDefault(cat.Amount, cat.CurrencyId);
        _dbService.BeginTransaction();

        _categoryService.CloseGoal(uid);
        _transactionService.CreateForClosedGoal(uid, DateTime.Now.Date, cat.Amount, amount);

        _dbService.CommitTransaction();

        // Called after the commit but before synchronization and notification.
        if (onCompleted != null)
          onCompleted();

        _syncService.Synchronize(null, false);

        // Re-reads the category so listeners get the state after closing.
        _applicationService.OnCategoriesUpdated(new List<Category>(), new List<Category> { _categoryService.GetByUid(uid) }, new List<Category>());
      },
      () =>
      {
        if (onCompleted != null)
          onCompleted();
      });
    }

    /// <summary>
    /// Mirror of TryCloseGoal: only a closed goal proceeds, and confirming reopens it and removes
    /// the transaction created at closing, in one database transaction.
    /// </summary>
    public void TryOpenGoal(ICategoryView caller, string uid, Action onCompleted = null)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
      {
        onCompleted();
        return;
      }

      var cat = _categoryService.GetByUid(uid);
      if (cat.CategoryType != CategoryTypesEnum.Goal || !cat.GoalClosed)
      {
        if (onCompleted != null)
          onCompleted();

        return;
      }

      caller.ShowOpenGoal(() =>
      {
        _dbService.BeginTransaction();

        _categoryService.OpenGoal(uid);
        _transactionService.DeleteForClosedGoal(uid);

        _dbService.CommitTransaction();

        if (onCompleted != null)
          onCompleted();

        _syncService.Synchronize(null, false);

        _applicationService.OnCategoriesUpdated(new List<Category>(), new List<Category> { _categoryService.GetByUid(uid) }, new List<Category>());
      },
      () =>
      {
        if (onCompleted != null)
          onCompleted();
      });
    }

    /// <summary>
    /// With colored expenses turned off, every expense maps to Blue; ToDictionary throws if two
    /// expenses share a Uid.
    /// </summary>
    public Dictionary<string, ExpenseColor> ColorForExpense(IEnumerable<Category> expenses)
    {
      Dictionary<string, ExpenseColor> result = null;

      if (!_settingsService.ColoredExpensesEnabled)
      {
        result = expenses.ToDictionary((c) => c.Uid, (c) => ExpenseColor.Blue);
      }
      else
      {
        result = _categoryService.ColorForExpense(expenses);
      }

      return result;
    }

    public string AmountDescription(string categoryUid, AmountDescriptionMode displayMode)
    {
      return _categoryService.AmountDescription(categoryUid, displayMode);
    }

    #endregion ICategoryController

    /// <summary>
    /// Shared create path; returns null when the license is not valid. Accounts are created inside
    /// a database transaction so that a nonzero opening balance is also written as a virtual
    /// transaction; other types are a single create call.
    /// </summary>
    private Category Create(string name, CategoryTypesEnum categoryType, decimal amount, decimal limitAmount, string icon, string currencyId)
    {
      if (!LicenseManager.IsValid)
        return null;

      Category category = null;

      if (categoryType != CategoryTypesEnum.Account)
      {
        category = _categoryService.Create(name, categoryType, icon, currencyId, amount, limitAmount);
        _syncService.Synchronize(null, false);
      }
      else
      {
        _dbService.BeginTransaction();
        
        category = _categoryService.Create(name, categoryType, icon, currencyId, amount, limitAmount);
        // Example: an account opened with 200 gets a virtual transaction of 200; an opening
        // balance of 0 adds none.
        if (amount != 0)
        {
          _transactionService.CreateVirtual(category.Uid, currencyId, amount);
        }

        _dbService.CommitTransaction();
        _syncService.Synchronize(null, false);
      }

      _logic.Logger.Debug(categoryType + " Created //", category.ToString());

      _applicationService.OnCategoriesUpdated(new List<Category> { category }, new List<Category>(), new List<Category>());
      _applicationService.UpdateBudget();

      return category;
    }

    /// <summary>
    /// Shared update path; returns null when the license is not valid. Name, icon and timestamp
    /// always change; how amount is applied depends on the category type.
    /// </summary>
    private Category Update(string uid, string name, decimal amount, string icon)
    {
      if (!LicenseManager.IsValid)
        return null;

      var category = _categoryService.GetByUid(uid);

      category.Name = name;
      category.Icon = icon;
      category.Timestamp = DbHelper.CurrentTimestamp;

      if (category.CategoryType == CategoryTypesEnum.Goal)
      {
        // A goal's limit never drops below what it already holds. Example: Amount 500 with new
        // limit 300 stores 500.
        CategoryHelper.SetPeriodizedLimitAmount(category, Math.Max(category.Amount, amount), _settingsService.DurationOfPeriod);
        _categoryService.Update(category);
      }
      else if (category.CategoryType == CategoryTypesEnum.Account)
      {
        // The balance is set directly and the change is written as a virtual transaction. Example:
        // 120 to 150 writes +30; an unchanged balance writes none.
        var diff = amount - category.Amount;
        category.Amount = amount;

        _dbService.BeginTransaction();

        _categoryService.Update(category);
        if (diff != 0)
        {
          _transactionService.CreateVirtual(uid, category.CurrencyId, diff);
        }

        _dbService.CommitTransaction();
      }
      else
      {
        // Income and expense limits are stored through SetPeriodizedLimitAmount with the period
        // length from settings.
        CategoryHelper.SetPeriodizedLimitAmount(category, amount, _settingsService.DurationOfPeriod);
        _categoryService.Update(category);
      }

      _logic.Logger.Debug(category.CategoryType + " Updated //", category.ToString());

      _syncService.Synchronize(null, false);

      _applicationService.OnCategoriesUpdated(new List<Category>(), new List<Category> { category }, new List<Category>());
      _applicationService.UpdateBudget();

      return category;
    }

    /// <summary>
    /// Throws ArgumentException for an empty uid or one the service does not know; otherwise
    /// returns true.
    /// </summary>
    private bool CheckCategory(string uid)
    {
      if (string.IsNullOrEmpty(uid) || !_categoryService.Exists(uid))
        throw new ArgumentException("uid");

      return true;
    }

    /// <summary>
    /// Alerts the view with NoName and returns false for null, empty or whitespace-only names.
    /// </summary>
    private bool CheckName(ICategoryView caller, string name)
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        caller.ShowAlert(Text.Current.NoName);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Parses amount text under three flags; on every false return the view has been alerted and
    /// amount holds the parsed value or 0.
    /// </summary>
    private bool CheckAmount(ICategoryView caller, string strAmount, out decimal amount, bool allowNegative = false, bool allowEmpty = false, bool allowZero = false)
    {
      // Empty text is accepted as 0 before parsing, even when allowZero is false.
      if (allowEmpty && string.IsNullOrEmpty(strAmount))
      {
        amount = 0;
        return true;
      }

      // A text that does not parse yields null here, and amount becomes 0.
      var tempAmount = AmountValidator.GetDecimalValue(strAmount);
      amount = tempAmount.HasValue ? tempAmount.Value : 0;

      // Catches both a real zero and unparseable text when zero is not allowed. Example: a goal
      // with "0" or "abc" gets WrongAmount here.
      if (amount == 0 && !allowZero)
      {
        caller.ShowAlert(Text.Current.WrongAmount);
        return false;
      }

      // Example: "-5" for an expense limit gives NegativeAmount.
      if (tempAmount.HasValue && Math.Sign(tempAmount.Value) == -1 && !allowNegative)
      {
        caller.ShowAlert(Text.Current.NegativeAmount);
        return false;
      }

      // Reached by unparseable text when zero is allowed, so such text is still refused.
      if (!tempAmount.HasValue)
      {
        caller.ShowAlert(Text.Current.WrongAmount);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Checks the subcategory and its parent, then shows a three-way choice: delete the
    /// transactions, move them to the parent, or cancel. onCompleted runs after each choice.
    /// </summary>
    public void DeleteSubcategory(ICategoryView caller, string uid, Action onCompleted)
    {
      if (caller == null)
        throw new ArgumentNullException("caller");

      if (!CheckCategory(uid))
      {
        onCompleted();
        return;
      }

      var subcategory = _categoryService.GetByUid(uid);
      // The parent's uid is checked the same way, since its name is needed for the alert text.
      if (!CheckCategory(subcategory.ParentUid))
      {
        onCompleted();
        return;
      }
    
      var parent = _categoryService.GetByUid(subcategory.ParentUid);

      caller.ShowDeleteSubcategoryAlert(subcategory.Name, parent.Name,
        () => { 
          ReallyDeleteSubcategory(uid, OnDeleteSubcategory.RemoveTransactions);
          onCompleted();
        },
        () =>
        {
          ReallyDeleteSubcategory(uid, OnDeleteSubcategory.MoveTransactionToParent);
          onCompleted();
        },
        () =>
        {
          onCompleted();
        });
    }

    /// <summary>
    /// Performs the chosen deletion. When transactions are removed, related amounts are computed
    /// first, while the transactions still exist, and the subcategory's recurring transactions and
    /// transactions go in the same database transaction; moving to the parent leaves these to
    /// DeleteSubcategory and reports no related categories.
    /// </summary>
    private void ReallyDeleteSubcategory(string uid, OnDeleteSubcategory onDelete)
    {
      var subcategory = _categoryService.GetByUid(uid);

      var relatedChildCategories = new List<Category>();
      if (onDelete == OnDeleteSubcategory.RemoveTransactions)
        _categoryService.UpdateAmountsForRelatedCategories(subcategory, relatedChildCategories);

      _dbService.BeginTransaction();

      _categoryService.DeleteSubcategory(uid, onDelete);
      if (onDelete == OnDeleteSubcategory.RemoveTransactions)
      {
        _recurringService.DeleteForCategory(uid);
        relatedChildCategories.ForEach((c) => _categoryService.Update(c));
        _transactionService.DeleteForCategory(uid); 
      }

      _dbService.CommitTransaction();

      _syncService.Synchronize(null, false);

      _applicationService.OnCategoriesUpdated(new List<Category>(), relatedChildCategories, new List<Category>());
      _applicationService.UpdateBudget();
    }

    /// <summary>
    /// Returns the stored icon when it is a general icon, or an additional icon that settings
    /// allow; any other icon is replaced by the default for the category's type.
    /// </summary>
    public string GetValidatedIcon(Category category)
    {
      var isGeneralIcon = CategoryNames.IsGeneralIcon(category.Icon);
      var isAdditionalIcon = CategoryNames.IsAdditionalIcon(category.Icon);
      var canDisplayAdditionalIcon = _settingsService.AdditionalIconsAvailable;

      if (isGeneralIcon || (isAdditionalIcon && canDisplayAdditionalIcon))
      {
        return category.Icon;
      }
      else
      {
        return CategoryNames.GetDefaultIcon(category.CategoryType);
      }
    }

    /// <summary>
    /// Expense counts exclude subcategories, as GetExpenses does; any type other than Income,
    /// Account or Expense is counted as goals.
    /// </summary>
    public int GetCategoryCount(CategoryTypesEnum categoryType)
    {
      var count = 0;
      if (categoryType == CategoryTypesEnum.Income)
      {
        count = GetIncomes().Count;
      }
      else if (categoryType == CategoryTypesEnum.Account)
      {
        count = GetAccounts().Count;
      }
      else if (categoryType == CategoryTypesEnum.Expense)
      {
        count = GetExpenses().Count;
      }
      else
      {
        count = GetGoals().Count;
      }

      return count;
    }
  }
}
