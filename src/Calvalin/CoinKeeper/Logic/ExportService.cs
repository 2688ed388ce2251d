using System;
using System.Collections.Generic;
using System.Linq;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    /// <summary>
    /// Builds CSV text for each data kind: one translated title row followed by one row per item,
    /// every value wrapped in double quotes.
    /// </summary>
    public class ExportService : IExportService
    {
        private IExportManager _exportManager;

        public ExportService(IExportManager exportManager)
        {
            this._exportManager = exportManager;
        }

        /// <summary> Count of columns in Transactions CSV </summary>
        public int TransactionsColumns
        {
            // Must equal the number of values in GetExportTransactionsTitle and in each row built
            // by GetExportTransactions.
            get { return 10; }
        }

        /// <summary> Count of columns in IncomeSources CSV </summary>
        public int IncomeSourcesColumns
        {
            get { return 5; }
        }
        /// <summary> Count of columns in Accounts CSV </summary>
        public int AccountsColumns
        {
            get { return 4; }
        }
        /// <summary> Count of columns in Expense CSV </summary>
        public int ExpenseColumns
        {
            get { return 5; }
        }
        /// <summary> Count of columns in Goals CSV </summary>
        public int GoalsColumns
        {
            get { return 6; }
        }

        /// <summary>
        /// Creates file content with transactions for given categories for given interval.
        /// </summary>
        /// <param name="dateInterval">Interval in which transactions are taken.</param>
        /// <param name="forCategories">Categories for which transactions are returned.</param>
        /// <returns>Data about transactions in form of csv.</returns>
        public string TransactionsToCSV(DateInterval dateInterval, IList<Category> forCategories)
        {
            var transactions = GetExportTransactions(dateInterval, forCategories);
            // The title row is inserted at index 0 after the data rows are built, so it passes
            // through the same quoting and escaping as every data row.
            transactions.Insert(0, GetExportTransactionsTitle());

            // The format's column count must match TransactionsColumns and the length of every row
            // array; a row shorter than the format throws FormatException in string.Format.
            var format = GetFormatForCSV(TransactionsColumns);

            return DataToCSV(transactions, format);
        }

        /// <summary>
        /// Creates file content with IncomeSources.
        /// </summary>
        /// <returns>Data about income sources in form of csv.</returns>
        public string IncomeSourcesToCSV()
        {
            var incomeSources = GetExportIncomeSources();
            incomeSources.Insert(0, GetIncomeSourcesTitle());

            var format = GetFormatForCSV(IncomeSourcesColumns);

            return DataToCSV(incomeSources, format);
        }
        /// <summary>
        /// Creates file content with Accounts.
        /// </summary>
        /// <returns>Data about accounts in form of csv.</returns>
        public string AccountsToCSV()
        {
            var accounts = GetExportAccounts();
            accounts.Insert(0, GetAccountsTitle());

            var format = GetFormatForCSV(AccountsColumns);

            return DataToCSV(accounts, format);
        }
        /// <summary>
        /// Creates file content with Expense.
        /// </summary>
        /// <returns>Data about expense in form of csv.</returns>
        public string ExpenseToCSV()
        {
            var expense = GetExportExpense();
            expense.Insert(0, GetExpenseTitle());

            var format = GetFormatForCSV(ExpenseColumns);

            return DataToCSV(expense, format);
        }
        /// <summary>
        /// Creates file content with Goals.
        /// </summary>
        /// <returns>Data about goals in form of csv.</returns>
        public string GoalsToCSV()
        {
            var goals = GetExportGoals();
            goals.Insert(0, GetGoalsTitle());

            var format = GetFormatForCSV(GoalsColumns);

            return DataToCSV(goals, format);
        }

        /// <summary>
        /// Returns data about Income sources.
        /// </summary>
        /// <returns>
        /// Because every category can contain multiple subcategories,
        /// method returns list of arrays - each of which is one row of csv file.
        /// </returns>
        public IList<string[]> GetExportIncomeSources()
        {
            var exportIncomeSources = new List<string[]>();

            var categories = this._exportManager.GetActiveCategories();
            categories = categories.Where(c => c.CategoryType == CategoryTypesEnum.IncomeSource).ToList();

            foreach (var category in categories)
            {
                var cat = new List<Category>();
                cat.Add(category);
                // The interval runs from DateTime.MinValue, start excluded, up to today, end
                // included, so the sum covers the whole history up to today.
                var transactions = _exportManager.GetTransactionsForCategories(cat, new DateInterval(DateTime.MinValue.Date, false, DateTime.Now.Date, true));
                // Keeps only transactions whose source is this category, so money received is
                // summed by SourceAmount.
                transactions = transactions.Where(c => c.SourceUid == category.Uid).ToList();

                decimal sum = 0;
                foreach (var transaction in transactions)
                {
                    sum += transaction.SourceAmount;
                }

                var row = new[]
                {
                    category.Name,
                    category.LimitAmount.ToString(),
                    sum.ToString(),
                    category.Icon,
                    category.CurrencyId
                };


                exportIncomeSources.Add(row);
            }

            return exportIncomeSources;
        }

        /// <summary>
        /// Returns data about Accounts.
        /// </summary>
        /// <returns>
        /// Because every category can contain multiple subcategories,
        /// method returns list of arrays - each of which is one row of csv file.
        /// </returns>
        public IList<string[]> GetExportAccounts()
        {
            var exportAccounts = new List<string[]>();

            var categories = this._exportManager.GetActiveCategories();
            categories = categories.Where(c => c.CategoryType == CategoryTypesEnum.Account).ToList();

            foreach (var category in categories)
            {
                var row = new[]
                {
                    category.Name,
                    category.Amount.ToString(),
                    category.Icon,
                    category.CurrencyId
                };

                exportAccounts.Add(row);
            }

            return exportAccounts;
        }


        // Sorts categories so that subcategories are appended to their parent category
        private IList<Category> SortSubcategoriesByParent(IList<Category> categories)
        {
            var categoriesCopy = new List<Category>(categories);
            var alreadySorted = new List<Category>();

            foreach (var category in categoriesCopy)
            {
                // Skipping rows with a parent keeps each subcategory from appearing on its own; it
                // is added only after its parent.
                if (alreadySorted.Contains(category) || category.ParentUid != string.Empty)
                {
                    continue;
                }

                alreadySorted.Add(category);

                var subcategories = categoriesCopy.Where(c => c.ParentUid == category.Uid).ToList();
                foreach (var subcategory in subcategories)
                {
                    alreadySorted.Add(subcategory);
                }
            }

            return alreadySorted;
        }

        /// <summary>
        /// Returns data about Expense.
        /// </summary>
        /// <returns>
        /// Because every category can contain multiple subcategories,
        /// method returns list of arrays - each of which is one row of csv file.
        /// </returns>
        public IList<string[]> GetExportExpense()
        {
            var exportExpense = new List<string[]>();

            var categories = this._exportManager.GetActiveCategories();
            categories = categories.Where(c => c.CategoryType == CategoryTypesEnum.Expense).ToList();

            // Sort subcategories by primary category
            categories = SortSubcategoriesByParent(categories);

            foreach (var category in categories)
            {
                var cat = new List<Category>();
                cat.Add(category);
                var transactions = _exportManager.GetTransactionsForCategories(cat, new DateInterval(DateTime.MinValue.Date, false, DateTime.Now.Date, true));
                // Keeps only transactions that end in this category, so money spent is summed by
                // DestinationAmount in the category's own currency.
                transactions = transactions.Where(c => c.DestinationUid == category.Uid).ToList();

                decimal sum = 0;
                foreach (var transaction in transactions)
                {
                    sum += transaction.DestinationAmount;
                }

                var primaryCategoryName = String.Empty;
                if (!string.IsNullOrEmpty(category.ParentUid))
                {
                    // The search runs over the sorted expense list only, so a parent of another
                    // type yields no prefix.
                    var primaryCategories = categories.Where(c => c.Uid == category.ParentUid).ToList();
                    primaryCategoryName = primaryCategories.Count > 0 ? primaryCategories[0].Name : string.Empty;
                }

                // Example: a parent "Food" with a child "Lunch" gives the name "Food/Lunch".
                var name = !string.IsNullOrEmpty(primaryCategoryName) ? string.Format("{0}/{1}", primaryCategoryName, category.Name) : category.Name;

                var row = new[]
                {
                    name,
                    category.LimitAmount.ToString(),
                    sum.ToString(),
                    category.Icon,
                    category.CurrencyId
                };

                exportExpense.Add(row);
            }

            return exportExpense;
        }

        /// <summary>
        /// Returns data about Goals.
        /// </summary>
        /// <returns>
        /// Because every category can contain multiple subcategories,
        /// method returns list of arrays - each of which is one row of csv file.
        /// </returns>
        public IList<string[]> GetExportGoals()
        {
            var exportGoals = new List<string[]>();

            var categories = this._exportManager.GetActiveCategories();
            categories = categories.Where(c => c.CategoryType == CategoryTypesEnum.Goal).ToList();

            foreach (var category in categories)
            {
                var cat = new List<Category>();
                cat.Add(category);
                var transactions = _exportManager.GetTransactionsForCategories(cat, new DateInterval(DateTime.MinValue.Date, false, DateTime.Now.Date, true));
                transactions = transactions.Where(c => c.DestinationUid == category.Uid).ToList();

                decimal sum = 0;
                foreach (var transaction in transactions)
                {
                    sum += transaction.DestinationAmount;
                }

                var name = category.Name;
                var limit = category.LimitAmount.ToString();
                var sumSt = sum.ToString();
                var icon = category.Icon;
                var currency = category.CurrencyId;

                string status;
                // A closed goal reports as closed even when its target was reached; reached needs
                // the sum to come to LimitAmount or more.
                if (category.GoalClosed)
                {
                    status = Text.Current.ExportClosed;
                }
                else if (category.LimitAmount <= sum)
                {
                    status = Text.Current.ExportReached;
                }
                else
                {
                    status = Text.Current.ExportOpen;
                }

                var row = new[]
                {
                    name,
                    limit,
                    sumSt,
                    icon,
                    currency,
                    status
                };

                exportGoals.Add(row);
            }

            return exportGoals;
        }

        /// <summary>
        /// Returns transactions for certain categories in certain interval.
        /// </summary>
        /// <param name="dateInterval">Interval in which transactions are taken.</param>
        /// <param name="forCategories">The desired categories.</param>
        /// <returns>List of arrays - each of which is one row of csv file.</returns>
        public IList<string[]> GetExportTransactions(DateInterval dateInterval, IList<Category> forCategories)
        {
            var exportTransactions = new List<string[]>();

            // A null list means all active categories; an empty list yields no rows, so the CSV
            // then has only the title.
            if (forCategories == null)
            {
                forCategories = _exportManager.GetActiveCategories();
            }
            else if (forCategories.Count <= 0)
            {
                return exportTransactions;
            }

            var transactions = this._exportManager.GetTransactionsForCategories(forCategories, dateInterval);
            var categories = this._exportManager.GetAllCategories();

            foreach (var transaction in transactions)
            {
                // Indexing [0] throws when the source or destination uid matches no category;
                // GetAllCategories is used so that inactive categories still resolve.
                var sourceCategory = categories.Where(c => c.Uid == transaction.SourceUid).ToList()[0];
                var toCategory = categories.Where(c => c.Uid == transaction.DestinationUid).ToList()[0];
                var toPrimaryCategories = categories.Where(c => toCategory.ParentUid == c.Uid).ToList();
                // Null means the destination is top-level, so the "to" column then holds only its
                // own name.
                var toPrimaryCategory = toPrimaryCategories.Count <= 0 ? null : toPrimaryCategories[0];


                var date = transaction.Date.Date.ToShortDateString();
                string transactionType;
                switch (transaction.TransactionType)
                {
                    case Data.TransactionTypesEnum.TransferBetweenAccounts:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportTransfer;
                        break;
                    case Data.TransactionTypesEnum.Expense:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportExpense;
                        break;
                    case Data.TransactionTypesEnum.Saving:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportSaving;
                        break;
                    case Data.TransactionTypesEnum.ReturnFromGoalToAccount:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportTransfer;
                        break;
                    case Data.TransactionTypesEnum.SavingFromAccount:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportExpense;
                        break;
                    case Data.TransactionTypesEnum.TransferBetweenGoals:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportTransfer;
                        break;
                    case Data.TransactionTypesEnum.Income:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportIncome;
                        break;
                    case Data.TransactionTypesEnum.ReturnFromGoal:
                        transactionType = Calvalin.CoinKeeper.Data.Text.Current.ExportSaving;
                        break;
                    default:
                        transactionType = string.Empty;
                        break;
                }
                var from = sourceCategory.Name; 
                var to = toPrimaryCategory == null ? toCategory.Name : string.Format("{0}/{1}", toPrimaryCategory.Name, toCategory.Name);
                var amountFrom = transaction.SourceAmount.ToString();
                var currencyFrom = sourceCategory.CurrencyId;
                var amountTo = transaction.DestinationAmount.ToString();
                var currencyTo = toCategory.CurrencyId;
                string recurring;
                switch (transaction.RecurringType)
                {
                    case RecuringTypesEnum.Annual:
                        recurring = Text.Current.Annualy;
                        break;
                    case RecuringTypesEnum.BiWeekly:
                        recurring = Text.Current.BiWeekly;
                        break;
                    case RecuringTypesEnum.Monthly:
                        recurring = Text.Current.Monthly;
                        break;
                    case RecuringTypesEnum.None:
                        recurring = Text.Current.None;
                        break;
                    case RecuringTypesEnum.Weekly:
                        recurring = Text.Current.Weekly;
                        break;
                    case RecuringTypesEnum.Daily:
                        recurring = Text.Current.Daily;
                        break;
                    case RecuringTypesEnum.OnceInFourWeeks:
                        recurring = Text.Current.OnceInFourWeeks;
                        break;
                    case RecuringTypesEnum.Quarterly:
                        recurring = Text.Current.Quarterly;
                        break;
                    default:
                        recurring = string.Empty;
                        break;
                }
                var note = transaction.Note ?? string.Empty;

                // The order must match GetExportTransactionsTitle, with the amount and currency on
                // the source side first and then the destination side.
                var row = new[]
                {
                    date,
                    transactionType,
                    from,
                    to,
                    amountFrom,
                    currencyFrom,
                    amountTo,
                    currencyTo,
                    recurring,
                    note
                };

                exportTransactions.Add(row);
            }

            return exportTransactions;
        }

        /// <summary>
        /// Returns titles of transactions columns.
        /// </summary>
        /// <returns>Translated titles without file extension.</returns>
        public string[] GetExportTransactionsTitle()
        {
            return new[]{
                Calvalin.CoinKeeper.Data.Text.Current.ExportData,
                Calvalin.CoinKeeper.Data.Text.Current.ExportType,
                Calvalin.CoinKeeper.Data.Text.Current.ExportFrom,
                Calvalin.CoinKeeper.Data.Text.Current.ExportTo,
                Calvalin.CoinKeeper.Data.Text.Current.ExportAmount,
                Calvalin.CoinKeeper.Data.Text.Current.ExportCurrency,
                Calvalin.CoinKeeper.Data.Text.Current.ExportAmountConverted,
                Calvalin.CoinKeeper.Data.Text.Current.ExportCurrencyOfConvertion,
                Calvalin.CoinKeeper.Data.Text.Current.ExportRecurring,
                Calvalin.CoinKeeper.Data.Text.Current.ExportNote
            };
        }

        /// <summary>
        /// Returns titles of IncomeSources columns.
        /// </summary>
        /// <returns>Translated titles without file extension.</returns>
        public string[] GetIncomeSourcesTitle()
        {
            return new[]
            {
                Text.Current.ExportName,
                Text.Current.ExportCurrentBudget,
                Text.Current.ExportReceivedToDate,
                Text.Current.ExportIcon,
                Text.Current.ExportCurrency
            };
        }

        /// <summary>
        /// Returns titles of Accounts columns for CSV.
        /// </summary>
        /// <returns>Translated titles without file extension.</returns>
        public string[] GetAccountsTitle()
        {
            return new[]
            {
                Text.Current.ExportName,
                Text.Current.ExportCurrentAmount,
                Text.Current.ExportIcon,
                Text.Current.ExportCurrency
            };
        }

        /// <summary>
        /// Returns titles of Expense columns for CSV.
        /// </summary>
        /// <returns>Translated titles without file extension.</returns>
        public string[] GetExpenseTitle()
        {
            return new[]
            {
                Text.Current.ExportName,
                Text.Current.ExportCurrentBudget,
                Text.Current.ExportReceivedToDate,
                Text.Current.ExportIcon,
                Text.Current.ExportCurrency
            };
        }

        /// <summary>
        /// Returns titles of Goals columns for CSV.
        /// </summary>
        /// <returns>Translated titles without file extension.</returns>
        public string[] GetGoalsTitle()
        {
            return new[]
            {
                Text.Current.ExportName,
                Text.Current.ExportCurrentBudget,
                Text.Current.ExportReceivedToDate,
                Text.Current.ExportIcon,
                Text.Current.ExportCurrency,
                Text.Current.ExportStatus
            };
        }


        /// <summary>
        /// Creates format string to format CSV row.
        /// </summary>
        /// <param name="count">Count of values in one CSV row.</param>
        /// <returns>Format string for particular number of values in CSV row.</returns>
        private string GetFormatForCSV(int count)
        {
            // Example: count 3 gives "{0}","{1}","{2}" with the trailing comma trimmed off.
            var format = string.Empty;
            for (var i = 0; i < count; i++)
            {
                format += "\"{" + i + "}\",";
            }

            format = format.TrimEnd(',');

            return format;
        }


        /// <summary>
        /// Parse data into CSV.
        /// </summary>
        /// <param name="data">Each array represent row of CSV file - each element of array is value of particular row.</param>
        /// <param name="format">Format of particular row of CSV which is same for all rows.</param>
        /// <returns>CSV file content.</returns>
        private string DataToCSV(IList<string[]> data, string format)
        {
            var exportFile = string.Empty;

            foreach (var row in data)
            {
				// This rewrites the caller's row arrays in place; null becomes an empty string,
				// and embedded quotes are escaped so the surrounding quotes stay balanced.
				for (var i = 0; i < row.Length; i++)
				{
					if (string.IsNullOrEmpty(row[i]))
					{
						row[i] = string.Empty;
					}
					else 
					{
						row[i] = StringHelper.EscapeDoubleQuotes(row[i]);
					}
				}

                var rowFile = string.Format(format, row);
                // Each row is prefixed with a newline, which leaves a leading newline that is
                // trimmed below; rows are joined with "\n" only, never "\r\n".
                exportFile = string.Format("{0}\n{1}", exportFile, rowFile);
            }

            // The trim removes only the leading separator; a data set with no rows at all gives an
            // empty string.
            exportFile = exportFile.Trim('\n');

            return exportFile;
        }
    }
}
