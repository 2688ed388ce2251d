/*
 * Declares transaction storage and queries: creation from explicit values, from a recurring
 * template, or as virtual zero-transfer records, lookups by uid, date, period or category,
 * updates, deletes and recurrence bookkeeping. Created transactions carry a defaultAmount supplied
 * by the caller, and TransactionChanged lets listeners react.
 */
using System;
using System.Collections.Generic;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  public interface ITransactionService
  {
    event Action TransactionChanged;

    /// <summary>
    /// Takes both the source and destination amounts plus a separately supplied defaultAmount;
    /// ICurrencyService.DefaultAmountForTransaction returns such a decimal from both amounts and
    /// their currencies.
    /// </summary>
    Transaction Create(string sourceUid, string destinationUid, decimal sourceAmount, decimal destinationAmount, decimal defaultAmount, string note, DateTime date, TransactionTypesEnum transactionType, RecuringTypesEnum recurringType, string recurringUid);
    Transaction CreateFromRecurring(RecurringTransaction recurring, decimal defaultAmount, DateTime date);
    /// <summary>
    /// Create virtual transaction with 0 transfer. It used for income or expense bar.
    /// </summary>
    /// <param name="accountUid">Uid of "point" account - the one which is on the bar.</param>
    /// <param name="accountCurrencyId">Currency of "point" account.</param>
    /// <param name="amount">Amount of transaction</param>
    Transaction CreateVirtual(string accountUid, string accountCurrencyId, decimal amount);

    Transaction CreateVirtualTransfer(string sourceAccountUid, string destinationAccountUid, decimal sourceAmount, decimal destinationAmount);

    void CreateForClosedGoal(string goalUid, DateTime closeDate, decimal amount, decimal defaultAmount);

    void DeleteForClosedGoal(string goalUid);

    bool Exists(string uid);
    Transaction GetByUid(string uid);
    void Update(Transaction transaction);
    void RedirectToParent(string subcategoryUid);
    void Delete(string uid);
    void DeleteForCategory(string categoryUid);
    bool AreEqual(Transaction first, Transaction second);
    string GetRecurringUid(string uid);
    void RemoveRecurrenceFor(string recurringUid);
    int CountForRecurring(string recurringUid);

    IList<Transaction> GetAll();
    IList<Transaction> GetForDate(DateTime date);
    /// <summary>
    /// The parameter names mark the start date as included and the end date as excluded.
    /// </summary>
    IList<Transaction> GetForPeriod(DateTime startDateInclude, DateTime endDateExclude);
    IList<Transaction> GetForCategory(string categoryUid);
    bool AreSubcategoriesContainsTransactionsFor(string categoryUid);

    DateTime GetLatestTransactionDate();
    DateTime GetEarliestTransactionDate();
    void FixDefaultAmounts(decimal coef, string currencyId);

    bool IsAnyTransactionExist(bool allowDeletedTransaction);

    /// <summary>
    /// These overloads take an optional account filter; a call with no argument binds to the
    /// parameterless overloads above, because C# prefers a candidate that omits no optional
    /// parameters.
    /// </summary>
    DateTime GetLatestTransactionDate(IEnumerable<string> accountsFilter = null);
    DateTime GetEarliestTransactionDate(IEnumerable<string> accountsFilter = null);
  }
}
