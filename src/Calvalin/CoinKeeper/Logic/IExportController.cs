/*
 * Runs a CSV export asynchronously and reports progress and completion through events; its mail
 * sender is assigned through a write-only property.
 */
using System;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  public interface IExportController
  {
    event Action<string> ExportToCSVCompleted;
    event Action<string> ShowProgress;
    event Action HideProgress;

    IMailSender MailSender { set; }

    void GetCSVExportAsync(DateInterval dateInterval = null, System.Collections.Generic.IList<Category> categories = null);
  }
}
