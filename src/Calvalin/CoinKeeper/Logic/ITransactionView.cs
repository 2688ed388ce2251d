/*
 * Alert callbacks for a controller: a message, a yes-or-no prompt about deleting a recurrence, and
 * a date choice with cancel.
 */
using System;

namespace Calvalin.CoinKeeper.Logic
{
  public interface ITransactionView
  {
    void ShowAlert(string message);
    void ShowDeleteRecurrenceAlert(Action onNoTapped, Action onYesTapped);
    void ShowChooseDateAlert(Action<DateTime> onDateChosen, Action onCancel);
  }
}
