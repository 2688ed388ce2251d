/*
 * Holds the data for a sync call: the completion handler, the locally changed transactions, and
 * the local sync timestamp.
 */
using System.Collections.Generic;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class SyncState
    {
        public SyncCompletedEventHandler Callback { get; set; }

        public IList<Transaction> UpdatedTransactions { get; set; }

        public long LocalSyncTimestamp { get; set; }
    }
}
