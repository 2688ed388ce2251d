/*
 * Produces formatted amount strings for the history bar of income, account, expense and goal
 * categories. Each public method looks up the category by uid and gets one amount, which is either
 * a stored field, a total computed by the category service, or a monthly average built from
 * transactions. It then formats that amount in the category's currency through the currency
 * service. Averages sort the matching transactions by date, sum them, and divide by
 * GetMonthsBetween of the first and last dates, which is never below 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvalin.CoinKeeper.Logic
{
    public class HistoryScreenController : IHistoryScreenController
    {
        internal HistoryScreenController(
            ICategoryService categoryService, 
            ITransactionService transactionService, 
            IRecurringTransactionService recurringService,
            IDbService dbService,
            ICurrencyService currencyService,
            ISynchronizationService syncService,
            ISettingsService settingsService)
        {
            _categoryService = categoryService;
            _transactionService = transactionService;
            _recurringService = recurringService;
            _dbService = dbService;
            _currencyService = currencyService;
            _syncService = syncService;
            _settingsService = settingsService;
        }

        #region IHistoryScreenController Members

        /// <summary>
        /// Income received is the category's stored Amount as is, and no transactions are queried.
        /// </summary>
        public string GetIncomeReceivedValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            return _currencyService.FormatAmountForTransactionHistoryBar(category.Amount, category.CurrencyId);
        }

        public string GetIncomeBudgetValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            return _currencyService.FormatAmountForTransactionHistoryBar(category.PeriodizedLimitAmount, category.CurrencyId);
        }

        public string GetIncomeAverageValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            // Only transactions that have this category on their source side count as income here.
            var transactions = _transactionService.GetForCategory(categoryUid).Where(transaction => transaction.SourceUid == categoryUid).ToList();
            if (transactions.Count != 0)
            {
                // Sorting puts the earliest date at index 0 and the latest at the end, which is
                // what the month span below reads.
                transactions = transactions.OrderBy(transaction => transaction.Date).ToList();
                var amount = transactions.Sum(transaction => transaction.SourceAmount);
                // Example: 600 received over a 90-day span gives GetMonthsBetween 3, so the bar
                // shows an average of 200.
                return _currencyService.FormatAmountForTransactionHistoryBar(amount / GetMonthsBetween(transactions[0].Date, transactions[transactions.Count - 1].Date), category.CurrencyId);
            }
            else
            {
                // With no matching transactions, the average is shown as a formatted zero and no
                // division happens.
                return _currencyService.FormatAmountForTransactionHistoryBar(0, category.CurrencyId);
            }
        }

        public string GetAccountReceivedValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            // Today's date, with the time part cut off, is the reference day passed to the
            // service's total.
            decimal amount = _categoryService.GetCurrentAccountIncomes(categoryUid, DateTime.Now.Date);
            return _currencyService.FormatAmountForTransactionHistoryBar(amount, category.CurrencyId);
        }

        public string GetAccountSpentValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            decimal amount = _categoryService.GetCurrentAccountSpendings(categoryUid, DateTime.Now.Date);
            return _currencyService.FormatAmountForTransactionHistoryBar(amount, category.CurrencyId);
        }

        public string GetExpenseSpentValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            return _currencyService.FormatAmountForTransactionHistoryBar(category.Amount, category.CurrencyId);
        }

        public string GetExpenseBudgetValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            return _currencyService.FormatAmountForTransactionHistoryBar(category.PeriodizedLimitAmount, category.CurrencyId);
        }

        public string GetExpenseAverageValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            var subcategories = _categoryService.GetSubcategories(categoryUid, false);
            // Expense averages count money arriving at the category, plus the same for each
            // subcategory returned above. Everything is pooled into one list before the date span
            // is taken, so the span runs from the earliest to the latest of all of them.
            var transactions = _transactionService.GetForCategory(categoryUid).Where(transaction => transaction.DestinationUid == categoryUid).ToList();
            foreach (var subcategory in subcategories)
            {
                transactions.AddRange(_transactionService.GetForCategory(subcategory.Uid).Where(transaction => transaction.DestinationUid == subcategory.Uid).ToList());
            }
            if (transactions.Count != 0)
            {
                transactions = transactions.OrderBy(transaction => transaction.Date).ToList();
                var amount = transactions.Sum(transaction => transaction.DestinationAmount);
                return _currencyService.FormatAmountForTransactionHistoryBar(amount / GetMonthsBetween(transactions[0].Date, transactions[transactions.Count - 1].Date), category.CurrencyId);
            }
            else
            {
                return _currencyService.FormatAmountForTransactionHistoryBar(0, category.CurrencyId);
            }
        }

        public string GetGoalReceivedValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            return _currencyService.FormatAmountForTransactionHistoryBar(category.Amount, category.CurrencyId);
        }

        public string GetGoalTargetValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            return _currencyService.FormatAmountForTransactionHistoryBar(category.PeriodizedLimitAmount, category.CurrencyId);
        }

        public string GetGoalAverageValue(string categoryUid)
        {
            var category = _categoryService.GetByUid(categoryUid);
            var subcategories = _categoryService.GetSubcategories(categoryUid, false);
            // Only transactions whose destination is the goal itself enter this average.
            var transactions = _transactionService.GetForCategory(categoryUid).Where(transaction => transaction.DestinationUid == categoryUid).ToList();
            if (transactions.Count != 0)
            {
                transactions = transactions.OrderBy(transaction => transaction.Date).ToList();
                var amount = transactions.Sum(transaction => transaction.DestinationAmount);
                return _currencyService.FormatAmountForTransactionHistoryBar(amount / GetMonthsBetween(transactions[0].Date, transactions[transactions.Count - 1].Date), category.CurrencyId);
            }
            else
            {
                return _currencyService.FormatAmountForTransactionHistoryBar(0, category.CurrencyId);
            }
        }

        /// <summary>
        /// Turns the day span into a month count, treating 30 days as a month and never returning
        /// less than 1, so the averages above never divide by zero. A partial month at or above one
        /// month counts as a whole extra month. For example, 45 days gives 1.5, which is not whole,
        /// so it becomes 2; 60 days gives exactly 2; 10 days gives 0.333, which is below 1 and so
        /// yields 1.
        /// </summary>
        private decimal GetMonthsBetween(DateTime startTime, DateTime endTime)
        {
            TimeSpan span = endTime.Subtract(startTime);
            // span.Days counts whole days only, so any hours between the two dates are ignored.
            decimal months = Math.Round((decimal)span.Days / 30, 3);
            // Comparing the three-place value with its whole-number rounding detects a fractional
            // month. The months >= 1 condition leaves spans shorter than a month to the floor of 1
            // below.
            if (months - Math.Round((decimal)span.Days / 30) != 0 && months >= 1)
            {
                months = Math.Floor(months);
                ++months;
            }
            if (months > 1) return months;
            return 1;
        }

        #endregion

        private ICategoryService _categoryService;
        private ITransactionService _transactionService;
        private ISynchronizationService _syncService;
        private ISettingsService _settingsService;
        private IRecurringTransactionService _recurringService;
        private IDbService _dbService;
        private ICurrencyService _currencyService;
    }

}
