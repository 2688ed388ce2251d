using System;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// One line of a category's history, seen from that category. The service fills Amount,
    /// Description and IsPositive; Amount stays empty when no line can be shown.
    /// </summary>
    public class TransactionHistory
    {
        public TransactionHistory(Transaction transaction, Category forCategory)
            : this(transaction.Uid, transaction.Date, transaction.Note, transaction.SourceUid == forCategory.Uid,
                transaction.SourceAmount, transaction.DestinationAmount)
        {
        }

        public TransactionHistory(DbHelper.InternalTransactionHistory internalHistory, Category forCategory)
            : this(internalHistory.Uid, internalHistory.Date, internalHistory.Note, internalHistory.SourceUid == forCategory.Uid,
                internalHistory.SourceAmount, internalHistory.DestinationAmount)
        {
        }

        private TransactionHistory(string transactionUid, DateTime date, string note, bool isInSourceCategory, decimal sourceAmount, decimal destinationAmount)
        {
            TransactionUid = transactionUid;
            Date = date;
            Note = note;
            IsInSourceCategory = isInSourceCategory;
            TransactionAmount = isInSourceCategory ? sourceAmount : destinationAmount;
        }

        public string TransactionUid { get; private set; }

        public DateTime Date { get; private set; }

        public string Note { get; private set; }

        public bool IsInSourceCategory { get; private set; }

        /// <summary>
        /// The amount in this category's currency: the source amount when money left it, else the
        /// destination amount.
        /// </summary>
        public decimal TransactionAmount { get; private set; }

        public bool IsPositive { get; set; }

        public string Amount { get; set; }

        public string Description { get; set; }
    }
}
