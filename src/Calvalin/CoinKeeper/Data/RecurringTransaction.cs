using System;
using SQLite;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// A row of the RecurringTransaction table: a payment booked again on every cycle of
    /// RecuringType from Date on. LastRecurred is the last occurrence booked.
    /// </summary>
    public class RecurringTransaction
    {
        [PrimaryKey]
        public string Uid { get; set; }

        public string SourceUid { get; set; }

        public string DestinationUid { get; set; }

        public DateTime Date { get; set; }

        public DateTime LastRecurred { get; set; }

        public RecuringTypesEnum RecuringType { get; set; }

        public TransactionTypesEnum TransactionType { get; set; }

        public decimal SourceAmount { get; set; }

        public decimal DestinationAmount { get; set; }

        public string Note { get; set; }
    }
}
