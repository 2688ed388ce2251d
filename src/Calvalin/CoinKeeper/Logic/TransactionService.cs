/*
 * Creates, updates and removes budget transactions through a repository and tells listeners when
 * something changed. Most public methods reject null or empty uids with ArgumentException and
 * check dates, then either pass straight through to the repository or build a Transaction with a
 * new uid and equal created and modified timestamps. Each create, update, delete, redirect and
 * remove call that reaches the repository raises TransactionChanged afterwards, which
 * SynchronizationService uses to mark local data unsynchronized. Queries raise nothing, and
 * CreateFromRecurring only builds an object without storing it.
 */
using System;
using System.Collections.Generic;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class TransactionService : ITransactionService
    {
        private ITransactionRepository _transactionRepository;
        private ISettingsService _settingsService;
        /// <summary>
        /// Used only to check the category type in AreSubcategoriesContainsTransactionsFor.
        /// </summary>
        private ICategoryService _categoryService;

        /// <summary>
        /// Carries no arguments, so listeners learn only that something changed, not what.
        /// </summary>
        public event Action TransactionChanged;

        public TransactionService(ITransactionRepository transactionRepository, ISettingsService settingsService, ICategoryService categoryService)
        {
            _transactionRepository = transactionRepository;
            _settingsService = settingsService;
            _categoryService = categoryService;
        }
        
        /// <summary>
        /// Validates the date and both endpoint uids, then CreateNormal builds, inserts and
        /// announces the transaction.
        /// </summary>
        public Transaction Create(string sourceUid, string destinationUid, decimal sourceAmount, decimal destinationAmount, decimal defaultAmount, string note, DateTime date, TransactionTypesEnum transactionType, RecuringTypesEnum recurringType, string recurringUid)
        {
            DateTimeHelper.ThrowIfNotDate(date);
            if (string.IsNullOrEmpty(sourceUid))
            {
                throw new ArgumentException("sourceUid");
            }
            if (string.IsNullOrEmpty(destinationUid))
            {
                throw new ArgumentException("destinationUid");
            }
            
            return CreateNormal(sourceUid, destinationUid, sourceAmount, destinationAmount, defaultAmount, note, date, transactionType, recurringType, recurringUid);
        }

        /// <summary>
        /// Builds a concrete transaction for one date of a recurring transaction, copying
        /// endpoints, amounts, note and types and linking back through the recurring Uid. It is
        /// neither inserted nor announced. Unlike CreateNormal, date is used as given rather than
        /// trimmed to its Date.
        /// </summary>
        public Transaction CreateFromRecurring(RecurringTransaction recurring, decimal defaultAmount, DateTime date)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            // One read serves both timestamps, so the new transaction starts with CreatedTimestamp
            // equal to Timestamp.
            var createdTimestamp = DbHelper.CurrentTimestamp;

            return new Transaction
            {
                Uid = DbHelper.GenerateUid(),
                SourceUid = recurring.SourceUid,
                DestinationUid = recurring.DestinationUid,
                SourceAmount = recurring.SourceAmount,
                DestinationAmount = recurring.DestinationAmount,
                DefaultAmount = defaultAmount,
                Date = date,
                Virtual = false,
                Note = recurring.Note,
                TransactionType = recurring.TransactionType,
                RecurringType = recurring.RecuringType,
                RecurringTransactionUid = recurring.Uid,
                Deleted = false,
                CreatedTimestamp = createdTimestamp,
                Timestamp = createdTimestamp
            };
        }

        /// <summary>
        /// A correction into one account: the empty source and zero source amount make
        /// CreateVirtualTransaction choose BalanceCorrectionIn, and amount becomes the destination
        /// amount.
        /// </summary>
        public Transaction CreateVirtual(string accountUid, string accountCurrencyId, decimal amount)
        {
            if (string.IsNullOrEmpty(accountUid))
            {
                throw new ArgumentException("accountUid");
            }

            return CreateVirtualTransaction(string.Empty, accountUid, 0, amount);
        }
        
        /// <summary>
        /// Both uids are required, and the non-empty source makes the type BalanceCorrectionOut.
        /// </summary>
        public Transaction CreateVirtualTransfer(string sourceAccountUid, string destinationAccountUid, decimal sourceAmount, decimal destinationAmount)
        {
            if (string.IsNullOrEmpty(sourceAccountUid))
            {
                throw new ArgumentException("sourceAccountUid");
            }
            if (string.IsNullOrEmpty(destinationAccountUid))
            {
                throw new ArgumentException("destinationAccountUid");
            }

            return CreateVirtualTransaction(sourceAccountUid, destinationAccountUid, sourceAmount, destinationAmount);
        }

        /// <summary>
        /// The goal-closing transaction is built entirely in the repository; this method validates
        /// and then raises TransactionChanged.
        /// </summary>
        public void CreateForClosedGoal(string goalUid, DateTime closeDate, decimal amount, decimal defaultAmount)
        {
            DateTimeHelper.ThrowIfNotDate(closeDate);
            
            if (string.IsNullOrEmpty(goalUid))
            {
                throw new ArgumentException("goalUid");
            }

			_transactionRepository.CreateForClosedGoal(goalUid, closeDate, amount, defaultAmount);

            SomethingChanged();
        }

        public void DeleteForClosedGoal(string goalUid)
        {
            if (string.IsNullOrEmpty(goalUid))
            {
                throw new ArgumentException("goalUid");
            }

            _transactionRepository.DeleteForClosedGoal(goalUid);

            SomethingChanged();
        }

        public bool Exists(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }

            return _transactionRepository.Exists(uid);
        }

        public Transaction GetByUid(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }

            return _transactionRepository.GetByUid(uid);
        }

        public IList<Transaction> GetAll()
        {
            return _transactionRepository.GetAll();
        }

        /// <summary>
        /// Rejects a null transaction or one without a Uid, then stamps Timestamp from
        /// DbHelper.CurrentTimestamp, the same clock SyncTask reads for its local sync timestamp,
        /// before writing. CreatedTimestamp is left as it was.
        /// </summary>
        public void Update(Transaction transaction)
        {
            if (transaction == null || string.IsNullOrEmpty(transaction.Uid))
            {
                throw new ArgumentException("transaction");
            }

            transaction.Timestamp = DbHelper.CurrentTimestamp;
            
            _transactionRepository.Update(transaction);

            SomethingChanged();
        }

        /// <summary>
        /// Requires a subcategory uid; the repository does the reassignment and TransactionChanged
        /// follows.
        /// </summary>
        public void RedirectToParent(string subcategoryUid)
        {
            if (string.IsNullOrEmpty(subcategoryUid))
            {
                throw new ArgumentException("subcategoryUid");
            }

            _transactionRepository.RedirectToParent(subcategoryUid);

            SomethingChanged();
        }

        public void Delete(string uid)
        {
            if (String.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }
            
            _transactionRepository.Delete(uid);

            SomethingChanged();
        }

        public void DeleteForCategory(string categoryUid)
        {
            if (String.IsNullOrEmpty(categoryUid))
            {
                throw new ArgumentException("categoryUid");
            }
            
            _transactionRepository.DeleteForCategory(categoryUid);

            SomethingChanged();
        }

        /// <summary>
        /// Dates compare by calendar day only and both timestamps are ignored, so copies differing
        /// only in time of day or Timestamp count as equal. Decimal equality ignores scale, so 5.0
        /// and 5.00 match. Both arguments must be non-null or a NullReferenceException is thrown.
        /// </summary>
        public bool AreEqual(Transaction first, Transaction second)
        {
            return first.Uid == second.Uid &&
                   first.SourceUid == second.SourceUid &&
                   first.DestinationUid == second.DestinationUid &&
                   first.Date.Date == second.Date.Date &&
                   first.TransactionType == second.TransactionType &&
                   first.Virtual == second.Virtual &&
                   first.Note == second.Note &&
                   first.SourceAmount == second.SourceAmount &&
                   first.DestinationAmount == second.DestinationAmount && 
                   first.DefaultAmount == second.DefaultAmount &&
                   first.RecurringType == second.RecurringType &&
                   first.RecurringTransactionUid == second.RecurringTransactionUid &&
                   first.Deleted == second.Deleted;
        }

        public string GetRecurringUid(string uid)
        {
            if (String.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("uid");
            }

            return _transactionRepository.GetRecurringUid(uid);
        }

        /// <summary>
        /// Validates, lets the repository drop the recurrence links, then raises
        /// TransactionChanged.
        /// </summary>
        public void RemoveRecurrenceFor(string recurringUid)
        {
            if (string.IsNullOrEmpty(recurringUid))
            {
                throw new ArgumentException("recurringUid");
            }

            _transactionRepository.RemoveRecurrenceFor(recurringUid);

            SomethingChanged();
        }

        public int CountForRecurring(string recurringUid)
        {
            if (string.IsNullOrEmpty(recurringUid))
            {
                throw new ArgumentException("recurringUid");
            }

            return _transactionRepository.CountForRecurring(recurringUid);
        }

        /// <summary>
        /// Only the date check happens here; the repository selects the day's transactions.
        /// </summary>
        public IList<Transaction> GetForDate(DateTime date)
        {
            DateTimeHelper.ThrowIfNotDate(date);

            return _transactionRepository.GetForDate(date);
        }

        /// <summary>
        /// Both bounds go through ThrowIfNotDate before the repository runs the range query.
        /// </summary>
        public IList<Transaction> GetForPeriod(DateTime startDateInclude, DateTime endDateExclude)
        {
            DateTimeHelper.ThrowIfNotDate(startDateInclude);
            DateTimeHelper.ThrowIfNotDate(endDateExclude);

            return _transactionRepository.GetForPeriod(startDateInclude, endDateExclude);
        }

        /// <summary>
        /// Unlike the other uid lookups, categoryUid is passed on without a null or empty check.
        /// </summary>
        public IList<Transaction> GetForCategory(string categoryUid)
        {
            return _transactionRepository.GetForCategory(categoryUid);
        }

        /// <summary>
        /// Throws unless the uid is non-empty and names an existing expense category; a missing
        /// category and a non-expense one give the same exception.
        /// </summary>
        public bool AreSubcategoriesContainsTransactionsFor(string categoryUid)
        {
            if (string.IsNullOrEmpty(categoryUid))
            {
                throw new ArgumentException("recurringUid");
            }

            var category = _categoryService.GetByUid(categoryUid);
            if (category == null || category.CategoryType != CategoryTypesEnum.Expense)
            {
                throw new ArgumentException("Category is not expense");
            }

            return _transactionRepository.AreSubcategoriesContainsTransactionsFor(categoryUid);
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than the optional-parameter one
        /// below; both pass null, so results match.
        /// </summary>
        public DateTime GetLatestTransactionDate()
        {
            return _transactionRepository.GetLatestTransactionDate(null);
        }
        
        public DateTime GetEarliestTransactionDate()
        {
            return _transactionRepository.GetEarliestTransactionDate(null);
        }

        /// <summary>
        /// Delegates straight to the repository; unlike the create, update and delete methods it
        /// raises no TransactionChanged.
        /// </summary>
        public void FixDefaultAmounts(decimal coef, string currencyId)
        {
            _transactionRepository.FixDefaultAmounts(coef, currencyId);
        }

        /// <summary>
        /// Trims date to its Date, turns a null note into an empty string and clears the recurring
        /// link when recurringType is Nothing, e.g. Nothing with uid "abc" stores an empty
        /// RecurringTransactionUid. The transaction is inserted before TransactionChanged is
        /// raised, and the inserted object is returned.
        /// </summary>
        private Transaction CreateNormal(string sourceUid, string destinationUid, decimal sourceAmount, decimal destinationAmount, decimal defaultAmount, string note, DateTime date, TransactionTypesEnum transactionType, RecuringTypesEnum recurringType, string recurringUid = "")
        {
            DateTimeHelper.ThrowIfNotDate(date);
            var createdTimestamp = DbHelper.CurrentTimestamp;

            var transaction = new Transaction
            {
                Uid = DbHelper.GenerateUid(),
                SourceUid = sourceUid,
                DestinationUid = destinationUid,
                SourceAmount = sourceAmount,
                DestinationAmount = destinationAmount,
                DefaultAmount = defaultAmount,
                Date = date.Date,
                Virtual = false,
                Note = note ?? string.Empty,
                TransactionType = transactionType,
                RecurringType = recurringType,
                RecurringTransactionUid = recurringType == RecuringTypesEnum.Nothing ? string.Empty : recurringUid,
                Deleted = false,
                CreatedTimestamp = createdTimestamp,
                Timestamp = createdTimestamp
            };

            _transactionRepository.Insert(transaction);

            SomethingChanged();
            
            return transaction;
        }

        /// <summary>
        /// Virtual corrections are dated today, with DefaultAmount 0, no note and no recurrence. An
        /// empty source uid gives BalanceCorrectionIn, any other gives BalanceCorrectionOut.
        /// </summary>
        private Transaction CreateVirtualTransaction(string sourceUid, string destinationUid, decimal sourceAmount, decimal destinationAmount)
        {
            var createdTimestamp = DbHelper.CurrentTimestamp;

            var transaction = new Transaction
            {
                Uid = DbHelper.GenerateUid(),
                SourceUid = sourceUid,
                DestinationUid = destinationUid,
                SourceAmount = sourceAmount,
                DestinationAmount = destinationAmount,
                DefaultAmount = 0,
                Date = DateTime.Now.Date,
                Virtual = true,
                Note = string.Empty,
                TransactionType = string.IsNullOrEmpty(sourceUid) ? TransactionTypesEnum.BalanceCorrectionIn : TransactionTypesEnum.BalanceCorrectionOut,
                RecurringType = RecuringTypesEnum.Nothing,
                RecurringTransactionUid = string.Empty,
                Deleted = false,
                CreatedTimestamp = createdTimestamp,
                Timestamp = createdTimestamp
            };

            _transactionRepository.Insert(transaction);
            
            SomethingChanged();
            
            return transaction;
        }

        /// <summary>
        /// Raises TransactionChanged only when someone is subscribed; every announcing method here
        /// calls it after the repository returns.
        /// </summary>
        private void SomethingChanged()
        {
            if (TransactionChanged != null)
            {
                TransactionChanged();
            }
        }

        /// <summary>
        /// Forwards the flag with no account filter.
        /// </summary>
        public bool IsAnyTransactionExist(bool allowDeletedTransaction)
        {
            return _transactionRepository.IsAnyTransactionExist(allowDeletedTransaction, null);
        }

        /// <summary>
        /// A null filter behaves exactly like the parameterless overload, which passes null itself.
        /// </summary>
        public DateTime GetLatestTransactionDate(IEnumerable<string> accountsFilter = null)
        {
            return _transactionRepository.GetLatestTransactionDate(accountsFilter);
        }

        public DateTime GetEarliestTransactionDate(IEnumerable<string> accountsFilter = null)
        {
            return _transactionRepository.GetEarliestTransactionDate(accountsFilter);
        }
    }
}
