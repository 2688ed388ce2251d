using System;
using SQLite;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// A row of the Transaction table: money moved from a source to a destination category on a
    /// date. Virtual rows are balance corrections and may have an empty SourceUid.
    /// </summary>
    public class Transaction
    {
        [PrimaryKey]
        public string Uid { get; set; }

        public string SourceUid { get; set; }

        public string DestinationUid { get; set; }

        public DateTime Date { get; set; }

        public TransactionTypesEnum TransactionType { get; set; }

        public bool Virtual { get; set; }

        public string Note { get; set; }

        public decimal SourceAmount { get; set; }

        public decimal DestinationAmount { get; set; }

        /// <summary>
        /// The amount in the default currency.
        /// </summary>
        public decimal DefaultAmount { get; set; }

        public RecuringTypesEnum RecurringType { get; set; }

        public string RecurringTransactionUid { get; set; }

        public long CreatedTimestamp { get; set; }

        public long Timestamp { get; set; }

        public bool Deleted { get; set; }

        public override string ToString()
        {
            return string.Format("[Transaction: Uid={0}, SourceUid={1}, DestinationUid={2}, Date={3:yyyy-MM-dd}, TransactionType={4}, Virtual={5}, SourceAmount={6}, DestinationAmount={7}, DefaultAmount={8}, RecurringType={9}, Deleted={10}]",
                Uid, SourceUid, DestinationUid, Date, TransactionType, Virtual, SourceAmount, DestinationAmount, DefaultAmount, RecurringType, Deleted);
        }
    }
}
