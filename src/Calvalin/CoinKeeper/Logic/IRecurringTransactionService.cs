/*
 * Manages recurring transactions by uid, creating, reading, updating and deleting them, deleting
 * them by category, and doing date arithmetic for a recurrence type.
 */
using System;
using System.Collections.Generic;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  public interface IRecurringTransactionService
  {
    RecurringTransaction Create(string sourceUid, string destinationUid, TransactionTypesEnum transactionType, RecuringTypesEnum recurringType, decimal sourceAmount, decimal destinationAmount, string note, DateTime date);
    bool Exists(string uid);
    RecurringTransaction GetByUid(string uid);
    void Update(RecurringTransaction recurring);
    void Delete(string uid);
    void DeleteForCategory(string categoryUid);
    IList<RecurringTransaction> GetAll();
    /// <summary>
    /// The parameter names mark the first date as included and the second as excluded.
    /// </summary>
    int PeriodCountsBetween(DateTime firstDateInclude, DateTime secondDateExclude, RecuringTypesEnum reccuringType);
    /// <summary>
    /// numberOfPeriods defaults to 1, so leaving it out adds a single period.
    /// </summary>
    DateTime AddPeriod(DateTime date, RecuringTypesEnum reccuringType, int numberOfPeriods = 1);
  }
}
