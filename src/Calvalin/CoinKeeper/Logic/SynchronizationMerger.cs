/*
 * Folds a server sync batch of categories and transactions into the local database and the
 * category cache, and reconciles locally changed transactions against that batch. Merge runs its
 * steps in a fixed order inside one database transaction. Server categories go first so the cache
 * knows their uids, then local transactions, then server transactions, which shift category
 * amounts and collect changed categories, then closed goals. Category amounts are adjusted step by
 * step for each transaction rather than recomputed, and the changed categories are gathered in one
 * list and saved at the end. Listeners are notified and the budget is refreshed only after the
 * commit.
 */
using System.Collections.Generic;
using System.Linq;
using Proto;
using Calvalin.CoinKeeper.Data;

namespace Calvalin.CoinKeeper.Logic
{
    public class SynchronizationMerger
    {
        /// <summary>
        /// The category cache answers the Contains and Get lookups used to resolve source,
        /// destination and parent uids.
        /// </summary>
        IDbService _dbService;
        IApplicationService _applicationService;
        ISettingsService _settingsService;
        ICategoryRepository _categoryRepository;
        ICategoryCacheService _categoryCacheService;
        ICategoryService _categoryService;
        ITransactionRepository _transactionRepository;
        ICurrencyService _currencyService;

        internal SynchronizationMerger(
            IDbService dbService, 
            IApplicationService applicationService,
            ISettingsService settingsService,
            ICategoryRepository categoryRepository, 
            ICategoryCacheService categoryCacheService,
            ICategoryService categoryService, 
            ITransactionRepository transactionRepository,
            ICurrencyService currencyService
            )
        {
            _dbService             = dbService;
            _applicationService    = applicationService;
            _settingsService       = settingsService;
            _categoryRepository    = categoryRepository;
            _categoryCacheService  = categoryCacheService;
            _categoryService       = categoryService;
            _transactionRepository = transactionRepository;
            _currencyService       = currencyService;
        }

        public void Merge(IList<CategoryProto> serverCategoriesProto, IList<TransactionProto>
                                                                      serverTransactionsProto, IList<Transaction> ourUpdatedTransactions)
        {
            IList<Category> categoriesCreated = new List<Category>();
            IList<Category> categoriesUpdated = new List<Category>();
            IList<Category> categoriesDeleted = new List<Category>();

            // This query is deferred and is enumerated only inside ProcessClosedGoals, after
            // categories and transactions are processed. It keeps goal-type protos whose
            // GoalClosed is true.
            var goalsProto =
                serverCategoriesProto.Where(
                                            c => c.CategoryType == (int)CategoryTypesEnum.Goal && c.GoalClosed == true);
                        
           // All steps up to CommitTransaction share one database transaction. If a step throws,
           // the commit and the notifications below are not reached.
           _dbService.BeginTransaction();

            // Must run first: it adds unknown categories to the cache, and the later passes skip
            // any transaction whose uids the cache does not contain.
            ProcessServerCategories(serverCategoriesProto, categoriesCreated, categoriesUpdated, categoriesDeleted);
            // Local changes are checked against the server category protos and the freshly merged
            // cache before any server transaction is applied.
            ProcessLocalTransactions(serverCategoriesProto, serverTransactionsProto, ourUpdatedTransactions);
            // categoriesUpdated already holds every server category, and this pass adds each
            // category whose amount changes before saving them all.
            ProcessServerTransactions(serverTransactionsProto, categoriesUpdated);
            _dbService.ClearDeletedObjects();
            // Runs last, so the goal transactions recreated here are not touched by the
            // transaction passes above.
            ProcessClosedGoals(goalsProto);
            
            _dbService.CommitTransaction();

            // Besides the server's own categories, the updated list includes related categories
            // whose amounts changed when a category was deleted with its transactions.
            _applicationService.OnCategoriesUpdated(categoriesCreated, categoriesUpdated, categoriesDeleted);
            _applicationService.UpdateBudget();
        }

        /// <summary>
        /// For each closed goal found in the cache, its goal transactions are replaced by one
        /// transaction at the closing moment. That transaction carries LimitAmount and its
        /// conversion to the default currency. The local category is then marked closed with the
        /// server's date and timestamp. GoalClosedDate is read as a tick count by the
        /// DateTime(long, DateTimeKind) constructor.
        /// </summary>
        void ProcessClosedGoals(IEnumerable<CategoryProto> goalsProto)
        {
            foreach (var p in goalsProto)
            {
                if (_categoryCacheService.Contains(p.UId))
                {
                    _transactionRepository.DeleteForClosedGoal(p.UId);
                    _transactionRepository.CreateForClosedGoal(p.UId,
                                                               new System.DateTime(p.GoalClosedDate,
                                                                                   System.DateTimeKind.Local),
                                                               (decimal)p.LimitAmount, 
                                                               _currencyService.ConvertToDefault(
                                                                                                 (decimal)p.LimitAmount,
                                                                                                 p.CurrencyId));
                    
                    Category local = _categoryService.GetByUid(p.UId);
                    local.GoalClosed = true;
                    local.GoalClosedDate = new System.DateTime(p.GoalClosedDate, System.DateTimeKind.Local);
                    local.Timestamp = p.Timestamp;
                    _categoryService.Update(local);
                }
            }
        }

        void ProcessServerTransactions(IList<TransactionProto> serverTransactionsProto, IList<Category>
                                                                                         updated)
        {
            // Virtual transactions are collected here and applied after all real ones.
            List<Transaction> virtualTransactions = new List<Transaction>();
            foreach (TransactionProto tp in serverTransactionsProto)
            {
                var transaction = tp.ToObject();

                var date = transaction.Date;
                // A server date with a time-of-day part is cut to midnight and given a fresh local
                // timestamp; for example, 14:30 on a day becomes 00:00 of that day.
                if (date.TimeOfDay.TotalMilliseconds != 0)
                {
                    transaction.Date = transaction.Date.Date;
                    transaction.Timestamp = DbHelper.CurrentTimestamp;
                }
                
                // Skips transactions the cache cannot resolve: each one needs a known destination,
                // and real ones also need a known source, while virtual ones may lack a source.
                if (!_categoryCacheService.Contains(transaction.DestinationUid) || (!transaction.Virtual && (
                                                                                                 !
                                                                                                  _categoryCacheService
                                                                                                   .Contains(
                                                                                                             transaction
                                                                                                              .
                                                                                                              SourceUid) ||
                                                                                                 !
                                                                                                  _categoryCacheService
                                                                                                   .Contains(
                                                                                                             transaction
                                                                                                              .
                                                                                                              DestinationUid))))
                {
                    continue;
                }
                if (transaction.Virtual)
                {
                    virtualTransactions.Add(transaction);
                }
                else
                {
                    ProcessServerTransaction(transaction, tp.Deleted, updated);
                }
            }

            // Virtuals change Amount directly instead of going through
            // UpdateCategoriesForTransaction, and they add the categories they touch to the same
            // updated list.
            ProcessVirtuals(updated, virtualTransactions);

            // Each collected category is saved once here, and goals first get their limit raised
            // if needed.
            foreach (var c in updated)
            {
                if (c.CategoryType == CategoryTypesEnum.Goal) UpdateGoalLimitAmount(c);
                _categoryRepository.Update(c);
            }
        }

        /// <summary>
        /// Raises a goal's periodized limit to its amount once the amount has passed it: Amount 120
        /// against a limit of 100 gives a limit of 120. An amount at or below the limit changes
        /// nothing.
        /// </summary>
        void UpdateGoalLimitAmount(Category goal)
        {
            if (goal.Amount > goal.PeriodizedLimitAmount)
            {
                goal.SetPeriodizedLimitAmount(goal.Amount, _settingsService.DurationOfPeriod);
            }
        }

        /// <summary>
        /// Reverses the local copy's amounts, since those were applied to the categories, and uses
        /// only the date from the server record. The local row is deleted afterwards.
        /// </summary>
        void ProcessServerTransactionDelete(Transaction localTransaction, Transaction serverTransaction,
                                            IList<Category> updated)
        {
            var src = _categoryCacheService.Get(localTransaction.SourceUid);
            var dst = _categoryCacheService.Get(localTransaction.DestinationUid);
            // The parent is loaded only when the destination has one.
            var parent = !dst.IsParentExists() ? null : _categoryCacheService.Get(dst.ParentUid);

            var old_src_amount = src.Amount;
            var old_dst_amount = dst.Amount;

            _categoryService.UpdateCategoriesForTransaction(src, dst, -localTransaction.SourceAmount,
                                                            -localTransaction.DestinationAmount, serverTransaction.Date);
            AddChangedCategoriesToUpdateArray(updated, old_src_amount, old_dst_amount, src, dst, parent);
            
            _transactionRepository.Delete(localTransaction.Uid);
        }

        /// <summary>
        /// If the source, destination or date changed, the old transaction is fully reversed on its
        /// old categories and the new one is applied to the new categories. Otherwise only the
        /// difference is applied: an old SourceAmount of 30 and a new one of 45 apply +15.
        /// </summary>
        void ProcessServerTransactionUpdate(Category src, Category dst, Category parent, Transaction
                                            thisOldTrans, Transaction transaction, IList<Category> updated)
        {
            // Amounts are captured before any change so that AddChangedCategoriesToUpdateArray can
            // tell which categories actually moved.
            var old_src_amount = src.Amount;
            var old_dst_amount = dst.Amount;

            if (transaction.SourceUid != thisOldTrans.SourceUid || transaction.DestinationUid != thisOldTrans.DestinationUid
                || transaction.Date != thisOldTrans.Date)
            {
                var prev_src = _categoryCacheService.Get(thisOldTrans.SourceUid);
                var prev_dst = _categoryCacheService.Get(thisOldTrans.DestinationUid);
                var prev_parent = string.IsNullOrEmpty(prev_dst.ParentUid)
                                          ? null
                                          : _categoryCacheService.Get(prev_dst.ParentUid);

                // These are captured before the reversal, so the old categories are also reported
                // when their amounts change.
                var old_prev_src_amount = prev_src.Amount;
                var old_prev_dst_amount = prev_dst.Amount;

                                    _categoryService.UpdateCategoriesForTransaction(prev_src, prev_dst,
                                                                                    -thisOldTrans.SourceAmount, -thisOldTrans.DestinationAmount,
                                                                                    thisOldTrans.Date);
                                    _categoryService.UpdateCategoriesForTransaction(src, dst,
                                                                                    transaction.SourceAmount, transaction.DestinationAmount, transaction.Date);

                AddChangedCategoriesToUpdateArray(updated, old_prev_src_amount, old_prev_dst_amount, prev_src, prev_dst, prev_parent);
            }
            else
            {
                _categoryService.UpdateCategoriesForTransaction(src, dst,
                                                                transaction.SourceAmount - thisOldTrans.SourceAmount, transaction.DestinationAmount - thisOldTrans.DestinationAmount, transaction.Date);
            }

            AddChangedCategoriesToUpdateArray(updated, old_src_amount, old_dst_amount, src, dst, parent);
            
            _transactionRepository.Update(transaction);
        }

        /// <summary>
        /// A source is added when its amount changed. The destination and its parent are added only
        /// when the destination amount changed, so the parent's own amount is never compared. The
        /// Contains checks keep each category in the list only once.
        /// </summary>
        void AddChangedCategoriesToUpdateArray(IList<Category> updated, decimal oldSrcAmount,
                                               decimal oldDstAmount, Category src, Category dst,
                                               Category parent)
        {
            if(oldSrcAmount != src.Amount && !updated.Contains(src)) updated.Add(src);

            if (oldDstAmount != dst.Amount)
            {
                if (!updated.Contains(dst)) updated.Add(dst);
                if (parent != null && !updated.Contains(parent)) updated.Add(parent);
            }
        }

        void ProcessServerTransactionInsert(Category src, Category dst, Category parent, Transaction transaction,
                                            IList<Category> updated)
        {
            var old_src_amount = src.Amount;
            var old_dst_amount = dst.Amount;

            // The new amounts are applied to the categories before the row is inserted.
            _categoryService.UpdateCategoriesForTransaction(src, dst, transaction.SourceAmount,
                                                            transaction.DestinationAmount, transaction.Date);

            AddChangedCategoriesToUpdateArray(updated, old_src_amount, old_dst_amount, src, dst, parent);

            _transactionRepository.Insert(transaction);
        }

        void ProcessServerTransaction(Transaction serverTransaction, bool deleted, IList<Category> updated)
        {
            // The uid lookup decides between delete, update and insert.
            var alreadyExistsTransaction = _transactionRepository.GetByUid(serverTransaction.Uid);
            bool alreadyExists = (alreadyExistsTransaction != null);

            var src = _categoryCacheService.Get(serverTransaction.SourceUid);
            var dst = _categoryCacheService.Get(serverTransaction.DestinationUid);
            var parent = string.IsNullOrEmpty(dst.ParentUid) ? null : _categoryCacheService.Get(dst.ParentUid);

            // DefaultAmount is computed from both amounts and both category currencies before the
            // branch, so updates and inserts store it.
            serverTransaction.DefaultAmount = _currencyService.DefaultAmountForTransaction(serverTransaction.SourceAmount,
                                                                                           src.CurrencyId,
                                                                                           serverTransaction.DestinationAmount,
                                                                                           dst.CurrencyId);

            if (deleted)
            {
                // A server delete for a transaction that is unknown locally, or already marked
                // deleted there, changes nothing.
                if (alreadyExists && !alreadyExistsTransaction.Deleted)
                {
                    ProcessServerTransactionDelete(alreadyExistsTransaction, serverTransaction, updated);
                }
                return;
            }
                
            if(alreadyExists)
            {
                ProcessServerTransactionUpdate(src, dst, parent, alreadyExistsTransaction, serverTransaction, updated);
                return;
            }

            ProcessServerTransactionInsert(src, dst, parent, serverTransaction, updated);
        }

        void ProcessLocalTransactions(IList<CategoryProto> serverCategoriesProto, IList<TransactionProto>
                                                                                   serverTransactionsProto, IList<Transaction> ourUpdatedTransactions)
        {
            foreach (var trans in ourUpdatedTransactions)
            {
                // Uses the same resolvability rule as the server transaction pass.
                if (!_categoryCacheService.Contains(trans.DestinationUid) || (!trans.Virtual && (
                                                                                                 !
                                                                                                  _categoryCacheService.Contains(
                                                                                                                 trans
                                                                                                                  .SourceUid) ||
                                                                                                 !
                                                                                                  _categoryCacheService.Contains(
                                                                                                                 trans
                                                                                                                  .DestinationUid))))
                {
                    continue;
                }
                if (trans.Virtual)
                {
                    // A virtual transaction is removed when its destination, or a source the cache
                    // holds, is now marked deleted. These checks see the server's deletions
                    // because categories were merged first.
                    if (_categoryCacheService.Get(trans.DestinationUid).Deleted)
                    {
                        _transactionRepository.Delete(trans.Uid);
                    }
                    if (!string.IsNullOrEmpty(trans.SourceUid) && _categoryCacheService.Contains(trans.SourceUid) &&
                        _categoryCacheService.Get(trans.SourceUid).Deleted)
                    {
                        _transactionRepository.Delete(trans.Uid);
                    }
                }
                else if (!trans.Deleted)
                {
                    // Transactions already marked deleted do not reach this branch. A category
                    // missing from the batch yields null here and does not count as closed.
                    var src = serverCategoriesProto.FirstOrDefault(c => c.UId == trans.SourceUid);
                    var dest = serverCategoriesProto.FirstOrDefault(c => c.UId == trans.DestinationUid);

                    // A local real transaction calvaling a goal the server closed is dropped,
                    // because ProcessClosedGoals rebuilds that goal's transactions.
                    if((src != null && src.GoalClosed) || (dest != null && dest.GoalClosed))
                        _transactionRepository.Delete(trans.Uid);
                }
            }
        }

        /// <summary>
        /// Applies a virtual transaction only as an insert of a new row or a delete of an existing
        /// one; an existing live virtual, or a deleted one with no row, is ignored. With no source,
        /// only the destination moves; otherwise source and destination move in opposite
        /// directions. For example, inserting one with SourceAmount 50 and DestinationAmount 50
        /// takes a source from 200 to 150 and a destination from 0 to 50, and deleting it undoes
        /// that.
        /// </summary>
        void ProcessVirtuals(IList<Category> cats, List<Transaction> virtuals)
        {
            for (var i = 0; i < virtuals.Count; i++)
            {
                var v = virtuals[i];

                if (string.IsNullOrEmpty(v.SourceUid))
                {
                    if (v.Deleted && _transactionRepository.Exists(v.Uid))
                    {
                        _transactionRepository.Delete(v.Uid);
                        var cat = _categoryCacheService.Get(v.DestinationUid);
                        cat.Amount -= v.DestinationAmount;
                        if (!cats.Contains(cat)) cats.Add(cat);
                    }
                    else if (!v.Deleted && !_transactionRepository.Exists(v.Uid))
                    {
                        _transactionRepository.Insert(v);
                        var cat = _categoryCacheService.Get(v.DestinationUid);
                        cat.Amount += v.DestinationAmount;
                        if (!cats.Contains(cat)) cats.Add(cat);
                    }
                }
                else
                {
                    if (v.Deleted && _transactionRepository.Exists(v.Uid))
                    {
                        _transactionRepository.Delete(v.Uid);
                        var src = _categoryCacheService.Get(v.SourceUid);
                        // When the cache returns null for the source, only the destination is
                        // adjusted.
                        if (src != null)
                        {
                            src.Amount += v.SourceAmount;
                            if (!cats.Contains(src)) cats.Add(src);
                        }

                        var dst = _categoryCacheService.Get(v.DestinationUid);
                        dst.Amount -= v.DestinationAmount;
                        if (!cats.Contains(dst)) cats.Add(dst);
                    }
                    else if (!v.Deleted && !_transactionRepository.Exists(v.Uid))
                    {
                        _transactionRepository.Insert(v);
                        var dst = _categoryCacheService.Get(v.DestinationUid);
                        dst.Amount += v.DestinationAmount;
                        if (!cats.Contains(dst)) cats.Add(dst);

                        var src = _categoryCacheService.Get(v.SourceUid);
                        if (src != null)
                        {
                            src.Amount -= v.SourceAmount;
                            if (!cats.Contains(src)) cats.Add(src);
                        }
                    }
                }
            }
        }

        void ProcessServerCategories(IList<CategoryProto> serverCategoriesProto, IList<Category> created, IList<Category>
                                                                                 updated, IList<Category> deleted)
        {
            foreach (var categoryProto in serverCategoriesProto)
            {
                var serverCategory = categoryProto.ToObject();
                // The limit is set again through SetLimitAmount with the configured period
                // duration before the category is stored.
                serverCategory.SetLimitAmount(serverCategory.LimitAmount, _settingsService.DurationOfPeriod);

                if (_categoryCacheService.Contains(serverCategory.Uid))
                {
                    // A category deleted together with its transactions first has its effect
                    // removed from related categories, which are saved and reported as updated.
                    // Its row and transactions are then deleted and the cache entry is refreshed.
                    // Other known categories are simply updated.
                    if (serverCategory.Deleted && serverCategory.DeletedWithTransactions)
                    {
                        var updatedCategories = new List<Category>();

                        _categoryService.UpdateAmountsForRelatedCategories(serverCategory, updatedCategories);
                        _categoryRepository.Delete(serverCategory.Uid, true, serverCategory.Timestamp);
                        _transactionRepository.DeleteForCategory(serverCategory.Uid);
                        updatedCategories.ForEach(c => _categoryService.Update(c));
                        updatedCategories.ForEach(c => updated.Add(c));

                        _categoryCacheService.Update(serverCategory);
                    }
                    else _categoryService.Update(serverCategory);
                }
                else
                {
                    // Unknown categories go into both the repository and the cache so that later
                    // steps can resolve them. Deleted ones are stored but not reported as created.
                    _categoryRepository.Insert(serverCategory);
                    _categoryCacheService.Add(serverCategory);
                    if (!serverCategory.Deleted) created.Add(serverCategory);
                }

                // Each server category lands in exactly one of deleted or updated, taken from the
                // cache, so a new live category ends up in both created and updated.
                if (serverCategory.Deleted) deleted.Add(_categoryCacheService.Get(serverCategory.Uid));
                else
                    updated.Add(_categoryCacheService.Get(serverCategory.Uid));
            }
        }
    }
}
