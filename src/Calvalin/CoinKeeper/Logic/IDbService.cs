/*
 * Declares database migration with a completion callback, index creation, explicit begin, commit
 * and rollback, and two debug clearing operations.
 */
using System;

using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
  internal interface IDbService
  {
    bool MigrationNeeded { get; }
    void Migrate(Action migrationCompleted);
    void CreateIndexes();

    void BeginTransaction();
    void CommitTransaction();
    void RollbackTransaction();

    //Debug
    void ClearUserObjects();
    void ClearDeletedObjects();
  }
}
