/*
 * GetCSVExportAsync returns at once and queues Export, which raises ShowProgress, writes the
 * export service's CSV text to a file named after today's date, and raises HideProgress whether or
 * not the write succeeded. Only after a successful write does it raise ExportToCSVCompleted with
 * the path and pass that path to any mail sender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    /// <summary>
    /// Writes the transactions CSV to a file in MyDocuments on a pool thread and, when a mail
    /// sender is set, opens it with that file attached. Events are raised on the pool thread.
    /// </summary>
    public class ExportController : IExportController
    {
        public event Action<string> ExportToCSVCompleted;
        public event Action<string> ShowProgress;
        public event Action HideProgress;

        private readonly IExportService _exportService;
        private IMailSender _mailSender;

        public ExportController(IExportService exportService)
        {
            _exportService = exportService;
        }

        public IMailSender MailSender
        {
            set { _mailSender = value; }
        }

        /// <summary>
        /// Null arguments are handed unchanged to the export service.
        /// </summary>
        public void GetCSVExportAsync(DateInterval dateInterval = null, IList<Category> categories = null)
        {
            ThreadPool.QueueUserWorkItem(state => Export(dateInterval, categories));
        }

        private void Export(DateInterval dateInterval, IList<Category> categories)
        {
            if (ShowProgress != null)
            {
                ShowProgress(Text.Current.ExportProgress);
            }

            // File.WriteAllText replaces an existing file, so a second export on the same day
            // overwrites the first.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                string.Format("transactions_{0:yyyy-MM-dd}.csv", DateTime.Now));
            // If the write throws, HideProgress still runs, but the exception leaves Export, so
            // neither the completed event nor the mail follows.
            try
            {
                File.WriteAllText(path, _exportService.TransactionsToCSV(dateInterval, categories));
            }
            finally
            {
                if (HideProgress != null)
                {
                    HideProgress();
                }
            }

            if (ExportToCSVCompleted != null)
            {
                ExportToCSVCompleted(path);
            }

            // Copied once, so a setter call from another thread between the null check and the
            // calls below cannot swap the sender.
            var mailSender = _mailSender;
            if (mailSender != null)
            {
                // Subject, message and attachment are set before Show opens the mail.
                mailSender.Subject = Text.Current.ExportMailSubject;
                mailSender.Message = Text.Current.ExportMailMessage;
                mailSender.Attachment = path;
                mailSender.Show();
            }
        }
    }
}
