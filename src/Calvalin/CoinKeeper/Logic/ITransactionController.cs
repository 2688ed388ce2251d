/*
 * Creates, updates and deletes transactions from view input: amounts arrive as strings, and the
 * calling view is passed in so the controller can call back into it for alerts and prompts through
 * ITransactionView.
 */
using System;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  /// <summary>
  /// Chooses what happens to a subcategory's transactions when it is deleted: move them to the
  /// parent, or remove them.
  /// </summary>
  public enum OnDeleteSubcategory
  {
    MoveTransactionToParent,
    RemoveTransactions,
  }

  public interface ITransactionController
  {
    bool IsReadonly(string uid);

    Transaction CreateForDate(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note, DateTime date, RecuringTypesEnum recType = RecuringTypesEnum.None);

    /// <summary>
    /// The async form has no date parameter and hands the created transaction to onCompleted.
    /// </summary>
    void CreateForDateAsync(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note, RecuringTypesEnum recType, Action<Transaction> onCompleted);

    Transaction CreateForToday(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note);

    Transaction CreateForYesterday(ITransactionView caller, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note);

    Transaction Update(ITransactionView caller, string uid, string sourceUid, string destinationUid, string sourceAmount, string destinationAmount, string note, DateTime date, RecuringTypesEnum recType = RecuringTypesEnum.None);

    void Delete(ITransactionView caller, string uid, Action onDelete);
  }
}
