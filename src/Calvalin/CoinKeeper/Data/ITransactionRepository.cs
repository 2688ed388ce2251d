using System;
using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Rows of the Transaction table. Deletes only mark rows and bump Timestamp, so sync can send
    /// them; the queries below leave deleted rows out unless they say otherwise. The date queries
    /// count real (not virtual) transactions, return DateTime.MinValue when there is none, and
    /// take an accounts filter on the source (null means all accounts).
    /// </summary>
    public interface ITransactionRepository
    {
        /// <summary>
        /// Replaces a deleted row with the same uid that is not purged yet.
        /// </summary>
        void Insert(Transaction transaction);

        /// <summary>
        /// Writes every column by Uid; Timestamp is left as the caller set it.
        /// </summary>
        void Update(Transaction transaction);

        void Delete(string uid);

        bool Exists(string uid);

        /// <summary>
        /// The row, deleted or not, or null when the uid is unknown.
        /// </summary>
        Transaction GetByUid(string uid);

        /// <summary>
        /// Every row, deleted ones included.
        /// </summary>
        IList<Transaction> GetAll();

        IList<Transaction> GetForDate(DateTime date);

        /// <summary>
        /// Rows with startDateInclude &lt;= Date &lt; endDateExclude whose source and destination
        /// are both set, so every row names two categories.
        /// </summary>
        IList<Transaction> GetForPeriod(DateTime startDateInclude, DateTime endDateExclude);

        /// <summary>
        /// Rows from or to the category itself, virtual ones included.
        /// </summary>
        IList<Transaction> GetForCategory(string categoryUid);

        /// <summary>
        /// Rows changed after the timestamp, deleted ones included.
        /// </summary>
        IList<Transaction> GetUpdates(long timestamp);

        /// <summary>
        /// Rows from or to the category with the names of both ends, newest first.
        /// </summary>
        IEnumerable<DbHelper.InternalTransactionHistory> GetInternalHistory(string categoryUid);

        string GetRecurringUid(string uid);

        /// <summary>
        /// Detaches every row from the recurring payment; the rows become one-off transactions.
        /// </summary>
        void RemoveRecurrenceFor(string recurringUid);

        int CountForRecurring(string recurringUid);

        /// <summary>
        /// Moves the rows of a subcategory to its parent.
        /// </summary>
        void RedirectToParent(string subcategoryUid);

        /// <summary>
        /// Deletes the rows from or to the category and its subcategories.
        /// </summary>
        void DeleteForCategory(string categoryUid);

        /// <summary>
        /// Adds the virtual row that records a goal's closing: no source, the goal as destination
        /// with a zero destination amount, and the closed amount as source and default amount.
        /// </summary>
        void CreateForClosedGoal(string goalUid, DateTime closeDate, decimal amount, decimal defaultAmount);

        void DeleteForClosedGoal(string goalUid);

        /// <summary>
        /// Multiplies every stored default amount by coef after the default currency changed to
        /// currencyId.
        /// </summary>
        void FixDefaultAmounts(decimal coef, string currencyId);

        bool AreSubcategoriesContainsTransactionsFor(string categoryUid);

        /// <summary>
        /// For each uid, the number of rows into the category or its subcategories within the
        /// interval.
        /// </summary>
        IDictionary<string, int> GetTransactionCountForCategoryAndItsSubcategories(IEnumerable<string> categoryUids, DateInterval dateInterval);

        /// <summary>
        /// Whether any expense from the accounts went to a subcategory within the interval.
        /// </summary>
        bool IsSubcategoriesContainsTransactions(DateInterval dateInterval, IEnumerable<string> accountsUids);

        /// <summary>
        /// When doConsiderTransactionType is true, deleted transactions also count.
        /// </summary>
        bool IsAnyTransactionExist(bool doConsiderTransactionType, IEnumerable<string> accountsFilter);

        DateTime GetEarliestTransactionDate(IEnumerable<string> accountsFilter);

        DateTime GetLatestTransactionDate(IEnumerable<string> accountsFilter);

        /// <summary>
        /// The latest date before the given one.
        /// </summary>
        DateTime GetEldestTransactionDateEarlierThan(DateTime date, IEnumerable<string> accountsFilter);

        /// <summary>
        /// The earliest date on or after the given one.
        /// </summary>
        DateTime GetEarliestTransactionDateOlderOrEqualThan(DateTime date, IEnumerable<string> accountsFilter);

        /// <summary>
        /// The latest date up to today with a transaction, or DateTime.MinValue.
        /// </summary>
        DateTime LastOperationDate { get; }

        /// <summary>
        /// Up to seven distinct dates up to today with a transaction, newest first.
        /// </summary>
        DateTime[] Last7OperationDays { get; }
    }
}
