/*
 * Upgrades the stored database and settings from older logic versions, and sends raw SQL through a
 * database manager for transactions, indexes and bulk deletes. Migrate runs MakeMigration on a
 * thread-pool thread under a static lock. MakeMigration compares the stored CurrentLogicVersion
 * with each step's threshold, runs every step that is still due, and saves the new version after
 * each one, so an interrupted run resumes at the first unfinished step. The steps work through the
 * category, transaction and recurring repositories, the category cache, currency conversion and
 * settings-side migrations. BeginTransaction, CommitTransaction and RollbackTransaction share one
 * flag, so a Begin while a transaction is open does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Calvalin.CoinKeeper.Data;
using System.IO;
using Environment = System.Environment;

namespace Calvalin.CoinKeeper.Logic
{
	internal class DbService : IDbService
	{
		/// <summary>
		/// Plain SQLite transaction control, sent as ordinary statements through the database
		/// manager rather than through a connection API.
		/// </summary>
		private const string SqlBeginTransaction = "BEGIN";
		private const string SqlCommitTransaction = "COMMIT";
		private const string SqlRollbackTransaction = "ROLLBACK";
		
		/// <summary>
		/// The table names are quoted because TRANSACTION is an SQL keyword; without the quotes the
		/// Transaction statements would not parse.
		/// </summary>
		private const string SqlDeleteAllCategories = "DELETE FROM \"Category\"";
		private const string SqlDeleteAllTransactions = "DELETE FROM \"Transaction\"";
		private const string SqlDeleteAllRecurrings = "DELETE FROM \"RecurringTransaction\"";
		/// <summary>
		/// Only flagged rows are purged. Categories are matched on DeletedWithTransactions, not
		/// Deleted, so a category marked only Deleted is kept.
		/// </summary>
		private const string SqlClearDeletedCategories = "DELETE FROM \"Category\" WHERE DeletedWithTransactions = 1";
		private const string SqlClearDeletedTransactions = "DELETE FROM \"Transaction\" WHERE Deleted = 1";

		/// <summary>
		/// IF NOT EXISTS lets CreateIndexes run again at any time, for example after the version-15
		/// step drops and recreates the tables, which also drops their indexes.
		/// </summary>
		private const string SqlCreateCategoryParentUidIndex = "CREATE INDEX IF NOT EXISTS \"ParentUidIndex\" ON \"Category\" (ParentUid)";
		private const string SqlCreateTransactionSourceUidIndex = "CREATE INDEX IF NOT EXISTS \"SourceUidIndex\" ON \"Transaction\" (SourceUid)";
		private const string SqlCreateTransactionDestinationUidIndex = "CREATE INDEX IF NOT EXISTS \"DestinationUidIndex\" ON \"Transaction\" (DestinationUid)";
		private const string SqlCreateTransactionRecurringUidIndex = "CREATE INDEX IF NOT EXISTS \"RecurringTransactionUidIndex\" ON \"Transaction\" (RecurringTransactionUid)";

		/// <summary>
		/// File name of the older database, looked up in the documents folder while migrating.
		/// </summary>
		private const string dbV1Name = "CoinKeeper1.db3";
		/// <summary>
		/// Exact number of characters CheckPasscode requires before it keeps a stored passcode.
		/// </summary>
		private const int passcodeLength = 4;
		private const string magicPasscode = "1415";

		/// <summary>
		/// Static, so every DbService instance shares one lock. Monitor locks are reentrant, so
		/// migration steps that call BeginTransaction or CreateIndexes while MakeMigration already
		/// holds this lock do not deadlock.
		/// </summary>
		private static readonly object _sync = new object();

		private IDbManager _dbManager;
		private ICategoryRepository _categoryRepository;
		private ICategoryCacheService _categoryCache;
		private ITransactionRepository _transactionRepository;
		private IRecurringTransactionRepository _recurringRepository;
		private ISettingsService _settingsService;
		private ICurrencyService _currencyService;
		private ITransactionService _transactionService;
		/// <summary>
		/// True from the moment this instance's BEGIN succeeds until its COMMIT or ROLLBACK
		/// succeeds. The flag belongs to the instance, but it is only changed under the shared
		/// static lock.
		/// </summary>
		private bool _inTransaction;

		/// <summary>
		/// Only stores the dependencies; nothing touches the database until a method is called.
		/// </summary>
		public DbService(IDbManager dbManager, ICategoryRepository categoryRepository, ICategoryCacheService categoryCache, ITransactionRepository transactionRepository, IRecurringTransactionRepository recurringRepository, ISettingsService settingsService, ICurrencyService currencyService, ITransactionService transactionService, IBudgetingPeriodsService budgetingPeriodsService)
		{
			this._dbManager = dbManager;
			this._categoryRepository = categoryRepository;
			this._categoryCache = categoryCache;
			this._transactionRepository = transactionRepository;
			this._recurringRepository = recurringRepository;
			this._settingsService = settingsService;
			this._currencyService = currencyService;
			this._transactionService = transactionService;
		}

		/// <summary>
		/// Tests only for inequality, so a stored version above LastLogicVersion also reports that
		/// a migration is needed.
		/// </summary>
		public bool MigrationNeeded
		{
			get { return this._settingsService.CurrentLogicVersion != this._settingsService.LastLogicVersion; }
		}

		/// <summary>
		/// Returns at once. The callback runs on the pool thread after the lock is released, not on
		/// the caller's thread, and it is skipped if MakeMigration throws.
		/// </summary>
		public void Migrate(Action migrationCompleted)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(state =>
			{
				lock (_sync)
					this.MakeMigration();
				if (migrationCompleted != null)
					migrationCompleted();
			});
		}

		/// <summary>
		/// Double-checked: the unlocked read skips the lock when a transaction is already open, and
		/// the check under the lock stops two threads from both sending BEGIN. The flag is set only
		/// after BEGIN returns, so a failing BEGIN leaves it false.
		/// </summary>
		public void BeginTransaction()
		{
			if (this._inTransaction)
				return;
			lock (_sync)
			{
				if (this._inTransaction)
					return;
				this._dbManager.ExecuteNonQuery(SqlBeginTransaction);
				this._inTransaction = true;
			}
		}

		/// <summary>
		/// Does nothing if this instance never began a transaction. If COMMIT throws, the flag
		/// stays true and a later Commit or Rollback can try again.
		/// </summary>
		public void CommitTransaction()
		{
			if (!this._inTransaction)
				return;
			lock (_sync)
			{
				if (!this._inTransaction)
					return;
				this._dbManager.ExecuteNonQuery(SqlCommitTransaction);
				this._inTransaction = false;
			}
		}

		/// <summary>
		/// Mirrors CommitTransaction: it only acts when a BEGIN from this instance is still open,
		/// and clears the flag only after ROLLBACK succeeds.
		/// </summary>
		public void RollbackTransaction()
		{
			if (!this._inTransaction)
				return;
			lock (_sync)
			{
				if (!this._inTransaction)
					return;
				this._dbManager.ExecuteNonQuery(SqlRollbackTransaction);
				this._inTransaction = false;
			}
		}

		/// <summary>
		/// Runs inside whatever transaction is open. The version-15 step calls it to restore the
		/// indexes on its rebuilt tables.
		/// </summary>
		public void CreateIndexes()
		{
			lock (_sync)
			{
				this._dbManager.ExecuteNonQuery(SqlCreateCategoryParentUidIndex);
				this._dbManager.ExecuteNonQuery(SqlCreateTransactionSourceUidIndex);
				this._dbManager.ExecuteNonQuery(SqlCreateTransactionDestinationUidIndex);
				this._dbManager.ExecuteNonQuery(SqlCreateTransactionRecurringUidIndex);
			}
		}

		/// <summary>
		/// Clears the cache before deleting rows, so no cached category outlives its table row. No
		/// transaction of its own is opened; the three deletes join any transaction that is already
		/// open.
		/// </summary>
		public void ClearUserObjects()
		{
			lock (_sync)
			{
				this._categoryCache.ClearCache();
				this._dbManager.ExecuteNonQuery(SqlDeleteAllCategories);
				this._dbManager.ExecuteNonQuery(SqlDeleteAllTransactions);
				this._dbManager.ExecuteNonQuery(SqlDeleteAllRecurrings);
			}
		}

		/// <summary>
		/// Categories are purged before transactions, with no check between them. A transaction
		/// flagged Deleted that points to a purged category is removed in the second statement
		/// anyway.
		/// </summary>
		public void ClearDeletedObjects()
		{
			lock (_sync)
			{
				this._dbManager.ExecuteNonQuery(SqlClearDeletedCategories);
				this._dbManager.ExecuteNonQuery(SqlClearDeletedTransactions);
			}
		}

		/// <summary>
		/// Each step runs only while the stored version is below its threshold, and the new version
		/// is saved straight after it. Example: a stored version of 16 runs steps 17 through 24,
		/// then the version is set to LastLogicVersion, so any version without a step of its own is
		/// simply skipped.
		/// </summary>
		private void MakeMigration()
		{
			// The old database file is opened from the documents folder on every run, even when no
			// version-1 step is needed.
			string dbV1Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DbService.dbV1Name);
			SQLiteConnection dbV1Connection = new SQLiteConnection(dbV1Path);
			
			// create column only if needed
			if (this._settingsService.CurrentLogicVersion < 5)
			{
				// Adds the Parent column to the old database so that CategoryV1.Parent can be
				// mapped. The default of 0 marks every existing category as top-level.
				dbV1Connection.Execute("alter table \"Category\" add \"Parent\" integer default 0");
				this._settingsService.CurrentLogicVersion = 5;
				this._settingsService.Save();
			}
			// Migrate uids
			if (this._settingsService.CurrentLogicVersion < 7)
			{
				this.MigrateToVersion7(dbV1Connection);
				this._settingsService.CurrentLogicVersion = 7;
				this._settingsService.Save();
			}
			// The old connection is needed only by the steps up to version 7. Every later step
			// goes through the database manager.
			dbV1Connection.Dispose();
			if (this._settingsService.CurrentLogicVersion < 8)
			{
				// Resets the language setting to the value "default" as a one-time step.
				this._settingsService.ApplicationLanguage = "default";
				this._settingsService.CurrentLogicVersion = 8;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 10)
			{
				this.MigrateToVersion10();
				this._settingsService.CurrentLogicVersion = 10;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 11)
			{
				this.MigrateToVersion11();
				this._settingsService.CurrentLogicVersion = 11;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 12)
			{
				this.MigrateToVersion12();
				this._settingsService.CurrentLogicVersion = 12;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 15)
			{
				this.MigrateToVersion15();
				this._settingsService.CurrentLogicVersion = 15;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 17)
			{
				this.MigrateToVersion17();
				this._settingsService.CurrentLogicVersion = 17;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 18)
			{
				this.MigrateToVersion18();
				this._settingsService.CurrentLogicVersion = 18;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 19)
			{
				this.MigrateToVersion19();
				this._settingsService.CurrentLogicVersion = 19;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 20)
			{
				this.MigrateToVersion20();
				this._settingsService.CurrentLogicVersion = 20;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 21)
			{
				this.MigrateToVersion21();
				this._settingsService.CurrentLogicVersion = 21;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 22)
			{
				this.MigrateToVersion22();
				this._settingsService.CurrentLogicVersion = 22;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 23)
			{
				this.MigrateToVersion23();
				this._settingsService.CurrentLogicVersion = 23;
				this._settingsService.Save();
			}
			if (this._settingsService.CurrentLogicVersion < 24)
			{
				this.MigrateToVersion24();
				this._settingsService.CurrentLogicVersion = 24;
				this._settingsService.Save();
			}
			this._settingsService.CurrentLogicVersion = this._settingsService.LastLogicVersion;
			this._settingsService.Save();
		}

		/// <summary>
		/// Rebuilds the current database from the old one. It drops the current data, gives every
		/// old integer id a new uid, copies categories, recurrings and transactions, rebuilds
		/// category amounts from the copied transactions, and then adds a correcting virtual
		/// transaction for each account. A duplicate old id makes Dictionary.Add throw. A
		/// transaction or recurring whose SourceId or DestinationId has no category makes the uid
		/// lookup throw.
		/// </summary>
		private void MigrateToVersion7(SQLiteConnection dbV1Connection)
		{
			this._dbManager.Drop();
			this._categoryCache.ClearCache();

			// Read data from old database.
			List<CategoryV1> oldCategories = dbV1Connection.Query<CategoryV1>("select * from \"Category\"");
			// Maps each old integer id to its new uid, so every reference below can be translated.
			// Parents and recurrings are looked up with ContainsKey, while source and destination
			// use direct indexing.
			Dictionary<int, string> oldCategoriesUids = new Dictionary<int, string>();
			oldCategories.ForEach(
				category => oldCategoriesUids.Add(category.Id, DbHelper.GenerateUid()));

			List<RecurringTransactionV1> oldRecurrings = dbV1Connection.Query<RecurringTransactionV1>("select * from \"RecurringTransaction\"");
			Dictionary<int, string> oldRecurringsUids = new Dictionary<int, string>();
			oldRecurrings.ForEach(
				recurring => oldRecurringsUids.Add(recurring.Id, DbHelper.GenerateUid()));

			List<TransactionV1> oldTransactions = dbV1Connection.Query<TransactionV1>("select * from \"Transaction\"");
			Dictionary<int, string> oldTransactionsUids = new Dictionary<int, string>();
			oldTransactions.ForEach(
				transaction => oldTransactionsUids.Add(transaction.Id, DbHelper.GenerateUid()));

			// Check subcategories.
			CheckSubcategoriesCurrency(oldCategories, oldTransactions);

			// One timestamp is shared by every row this step inserts.
			long timestamp = DbHelper.CurrentTimestamp;

			foreach (CategoryV1 categoryV1 in oldCategories)
			{
				// Amount starts at 0 and is rebuilt from the migrated transactions below. A Parent
				// of 0, or one with no matching old category, becomes an empty ParentUid.
				Category category = new Category
				{
					Amount = 0m,
					CategoryType = categoryV1.CategoryType,
					CreatedDate = categoryV1.CreatedDate,
					CurrencyId = categoryV1.CurrencyId,
					Deleted = categoryV1.Deleted,
					GoalClosed = false,
					GoalClosedDate = DateTime.Now.Date,
					Icon = categoryV1.Icon,
					LimitAmount = categoryV1.LimitAmount,
					Name = categoryV1.Name,
					Order = categoryV1.Order,
					ParentUid = oldCategoriesUids.ContainsKey(categoryV1.Parent) ? oldCategoriesUids[categoryV1.Parent] : string.Empty,
					Timestamp = timestamp,
					Uid = oldCategoriesUids[categoryV1.Id],
					DeletedWithTransactions = false,
					CreatedTimestamp = timestamp,
				};

				this._categoryRepository.Insert(category);
				// The inserted object goes into the cache, so the transaction loop below adds to
				// this same instance when it looks the category up by uid.
				this._categoryCache.Add(category);
			}

			// Recurrings are copied as they are, with their source and destination ids translated
			// to the new category uids.
			foreach (RecurringTransactionV1 recurringV1 in oldRecurrings)
			{
				this._recurringRepository.Insert(new RecurringTransaction
				{
					Date = recurringV1.Date,
					DestinationAmount = recurringV1.DestinationAmount,
					DestinationUid = oldCategoriesUids[recurringV1.DestinationId],
					LastRecurred = recurringV1.LastRecurred,
					Note = recurringV1.Note,
					RecuringType = recurringV1.RecuringType,
					SourceAmount = recurringV1.SourceAmount,
					SourceUid = oldCategoriesUids[recurringV1.SourceId],
					TransactionType = recurringV1.TransactionType,
					Uid = oldRecurringsUids[recurringV1.Id]
				});
			}

			foreach (TransactionV1 transactionV1 in oldTransactions)
			{
				// A RecurringTranasctionId of 0, or one that is not found, becomes an empty
				// RecurringTransactionUid.
				this._transactionRepository.Insert(new Transaction
				{
					Date = transactionV1.Date,
					Deleted = false,
					DestinationAmount = transactionV1.DestinationAmount,
					DestinationUid = oldCategoriesUids[transactionV1.DestinationId],
					Note = transactionV1.Note,
					RecurringType = transactionV1.RecuringType,
					RecurringTransactionUid = oldRecurringsUids.ContainsKey(transactionV1.RecurringTranasctionId) ? oldRecurringsUids[transactionV1.RecurringTranasctionId] : string.Empty,
					SourceAmount = transactionV1.SourceAmount,
					SourceUid = oldCategoriesUids[transactionV1.SourceId],
					Timestamp = timestamp,
					TransactionType = transactionV1.TransactionType,
					Uid = oldTransactionsUids[transactionV1.Id],
					CreatedTimestamp = timestamp,
				});
				// The cached Category objects are mutated in place, so after this loop each cached
				// Amount is what its migrated transactions brought in less what they took out.
				Category sourceCategory = this._categoryCache.Get(oldCategoriesUids[transactionV1.SourceId]);
				Category destinationCategory = this._categoryCache.Get(oldCategoriesUids[transactionV1.DestinationId]);

				// Money leaves the source and arrives at the destination, each in its own
				// category's currency amount.
				sourceCategory.Amount -= transactionV1.SourceAmount;
				destinationCategory.Amount += transactionV1.DestinationAmount;
			}

			// Create corrective transaction if needed
			foreach (CategoryV1 categoryV1 in oldCategories)
			{
				// Only accounts are corrected. The virtual transaction has no source and carries
				// the old stored balance minus the rebuilt one. Example: an old Amount of 500 and
				// transactions that net +300 give a DestinationAmount of 200, so the account ends
				// up at 500 again.
				if (categoryV1.CategoryType == CategoryTypesEnum.Account)
				{
					// create virtual transaction
					this._transactionRepository.Insert(new Transaction
					{
						SourceUid = string.Empty,
						DestinationUid = oldCategoriesUids[categoryV1.Id],
						Virtual = true,
						DestinationAmount = categoryV1.Amount - this._categoryCache.Get(oldCategoriesUids[categoryV1.Id]).Amount,
					});
				}
			}
		}

		/// <summary>
		/// Sets every tutorial as already shown, so they are not offered after the upgrade.
		/// </summary>
		private void MigrateToVersion10()
		{
			this._settingsService.MarkAllTutorialsAsShown();
			this._settingsService.Save();
		}

		/// <summary>
		/// Removes orphaned transactions first, so that RestoreDefaultAmounts then works only on
		/// rows whose categories exist. Both happen in one transaction.
		/// </summary>
		private void MigrateToVersion11()
		{
			this.BeginTransaction();
			this.RemoveBadTransactions();
			this.RestoreDefaultAmounts();
			this.CommitTransaction();
		}

		/// <summary>
		/// The passcode check runs outside the transaction and saves the settings on its own.
		/// SQLite's current_timestamp is UTC, so every existing category gets the current UTC time
		/// as its GoalClosedDate.
		/// </summary>
		private void MigrateToVersion12()
		{
			this.CheckPasscode();
			this.BeginTransaction();
			DateTime start = DateTime.Now.Date;
			this._dbManager.ExecuteNonQuery("ALTER TABLE \"Category\" ADD \"GoalClosedDate\" DATETIME");
			this._dbManager.ExecuteNonQuery("UPDATE \"Category\" SET GoalClosedDate = (datetime(current_timestamp))");

			// ToList materializes the closed goals before CreateForClosedGoal writes transactions.
			// Each goal gets a closing transaction dated today, holding its PeriodizedLimitAmount
			// and its balance converted to the default currency.
			var goals = this._categoryRepository.GetAll().Where(c => !c.DeletedWithTransactions && c.CategoryType == CategoryTypesEnum.Goal && c.GoalClosed).ToList();
			foreach (Category goal in goals)
			{
				decimal amount = this._currencyService.ConvertToDefault(goal.Amount, goal.CurrencyId);
				this._transactionRepository.CreateForClosedGoal(goal.Uid, start, goal.PeriodizedLimitAmount, amount);
			}

			this.CommitTransaction();
		}

		/// <summary>
		/// Copies the main database file to a backup only if no backup exists yet, so an earlier
		/// backup is never overwritten. Then, in one transaction, it drops the statistics tables
		/// and rebuilds the Category, Transaction and RecurringTransaction tables. Each rebuild
		/// copies into a temporary table, drops the original, recreates it and copies the rows
		/// back.
		/// </summary>
		public void MigrateToVersion15()
		{
			if (!File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CoinKeeper2_backup.db3")))
				File.Copy(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CoinKeeper2.db3"), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "CoinKeeper2_backup.db3"));

			BeginTransaction();
			_dbManager.ExecuteNonQuery("DROP TABLE IF EXISTS \"DayStatistics\"");
			_dbManager.ExecuteNonQuery("DROP TABLE IF EXISTS \"PeriodExpensesStatistics\"");
			_dbManager.ExecuteNonQuery("DROP TABLE IF EXISTS \"PeriodIncomeStatistics\"");

			_dbManager.ExecuteNonQuery(@"create table ""CategoryMigration""(
""Uid"" varchar(140) primary key not null ,
""ParentUid"" varchar(140) ,
""Name"" varchar(100) ,
""CategoryType"" integer ,
""Icon"" varchar(140) ,
""Order"" integer ,
""CurrencyId"" varchar(140) ,
""CreatedDate"" datetime ,
""GoalClosedDate"" datetime ,
""GoalClosed"" integer ,
""Amount"" float ,
""LimitAmount"" float ,
""CreatedTimestamp"" bigint ,
""Timestamp"" bigint ,
""Deleted"" integer ,
""DeletedWithTransactions"" integer )");
			// Columns are listed by name, so the recreated table gets exactly this set and order
			// whatever columns the old table had.
			_dbManager.ExecuteNonQuery(@"INSERT INTO ""CategoryMigration"" SELECT ""Uid"",""ParentUid"",""Name"",""CategoryType"",""Icon"",""Order"",""CurrencyId"",""CreatedDate"",""GoalClosedDate"",""GoalClosed"",""Amount"",""LimitAmount"",""CreatedTimestamp"",""Timestamp"",""Deleted"",""DeletedWithTransactions"" FROM ""Category""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""Category""");
			_dbManager.ExecuteNonQuery(
				@"CREATE TABLE ""Category""(
""Uid"" varchar(140) primary key not null ,
""ParentUid"" varchar(140) ,
""Name"" varchar(100) ,
""CategoryType"" integer ,
""Icon"" varchar(140) ,
""Order"" integer ,
""CurrencyId"" varchar(140) ,
""CreatedDate"" datetime ,
""GoalClosedDate"" datetime ,
""GoalClosed"" integer ,
""Amount"" float ,
""LimitAmount"" float ,
""CreatedTimestamp"" bigint ,
""Timestamp"" bigint ,
""Deleted"" integer ,
""DeletedWithTransactions"" integer )");
			_dbManager.ExecuteNonQuery(@"INSERT INTO ""Category"" SELECT ""Uid"",""ParentUid"",""Name"",""CategoryType"",""Icon"",""Order"",""CurrencyId"",""CreatedDate"",""GoalClosedDate"",""GoalClosed"",""Amount"",""LimitAmount"",""CreatedTimestamp"",""Timestamp"",""Deleted"",""DeletedWithTransactions"" FROM ""CategoryMigration""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""CategoryMigration""");
			// Overwrites every GoalClosedDate, including the ones the version-12 step set, with
			// the current UTC time.
			_dbManager.ExecuteNonQuery("UPDATE \"Category\" SET GoalClosedDate = (datetime(current_timestamp))");

			_dbManager.ExecuteNonQuery(
				@"create table ""TransactionMigration"" (""Uid"" varchar(140) primary key not null ,""SourceUid"" varchar(140) ,""DestinationUid"" varchar(140) ,""Date"" datetime ,""TransactionType"" integer ,""Virtual"" integer ,""Note"" varchar(140) ,""SourceAmount"" float ,""DestinationAmount"" float ,""DefaultAmount"" float ,""RecurringType"" integer ,""RecurringTransactionUid"" varchar(140) ,""CreatedTimestamp"" bigint ,""Timestamp"" bigint ,""Deleted"" integer )");
			// This copy renames the columns RecuringType to RecurringType and
			// RecurringTranasctionUid to RecurringTransactionUid.
			_dbManager.ExecuteNonQuery(
				@"INSERT INTO ""TransactionMigration"" SELECT ""Uid"",""SourceUid"",""DestinationUid"",""Date"",""TransactionType"",""Virtual"",""Note"",""SourceAmount"",""DestinationAmount"",""DefaultAmount"",""RecuringType"" as ""RecurringType"",""RecurringTranasctionUid"" as ""RecurringTransactionUid"",""CreatedTimestamp"",""Timestamp"",""Deleted"" FROM ""Transaction""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""Transaction""");
			IList<Transaction> transactions = _dbManager.Find<Transaction>("SELECT * FROM \"TransactionMigration\"");

			_dbManager.ExecuteNonQuery(
				@"create table ""Transaction"" (""Uid"" varchar(140) primary key not null ,""SourceUid"" varchar(140) ,""DestinationUid"" varchar(140) ,""Date"" datetime ,""TransactionType"" integer ,""Virtual"" integer ,""Note"" varchar(140) ,""SourceAmount"" float ,""DestinationAmount"" float ,""DefaultAmount"" float ,""RecurringType"" integer ,""RecurringTransactionUid"" varchar(140) ,""CreatedTimestamp"" bigint ,""Timestamp"" bigint ,""Deleted"" integer )");
			_dbManager.ExecuteNonQuery(
				@"INSERT INTO ""Transaction"" SELECT ""Uid"",""SourceUid"",""DestinationUid"",""Date"",""TransactionType"",""Virtual"",""Note"",""SourceAmount"",""DestinationAmount"",""DefaultAmount"",""RecurringType"",""RecurringTransactionUid"",""CreatedTimestamp"",""Timestamp"",""Deleted"" FROM ""TransactionMigration""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""TransactionMigration""");

			// Only this delete is guarded by a savepoint. If it throws, just the work since the
			// savepoint is rolled back and the outer transaction goes on with the table rebuild.
			_dbManager.ExecuteNonQuery("SAVEPOINT dangerouspoint");
			try
			{
				_dbManager.ExecuteNonQuery("DELETE FROM \"RecurringTransaction\" WHERE `Deleted` == 1");
				_dbManager.ExecuteNonQuery("RELEASE SAVEPOINT dangerouspoint");
			}
			catch
			{
				_dbManager.ExecuteNonQuery("ROLLBACK TO SAVEPOINT dangerouspoint");
			}

			// The rebuilt RecurringTransaction table has no Deleted column, so that flag is
			// dropped from recurrings from here on.
			_dbManager.ExecuteNonQuery(
				@"create table ""RecurringTransactionMigration""(""Uid"" varchar(140) primary key not null ,""SourceUid"" varchar(140) ,""DestinationUid"" varchar(140) ,""Date"" datetime ,""LastRecurred"" datetime ,""RecuringType"" integer ,""TransactionType"" integer ,""SourceAmount"" float ,""DestinationAmount"" float ,""Note"" varchar(140) )");
			_dbManager.ExecuteNonQuery(
				@"INSERT INTO ""RecurringTransactionMigration"" SELECT ""Uid"",""SourceUid"",""DestinationUid"",""Date"",""LastRecurred"",""RecuringType"",""TransactionType"",""SourceAmount"",""DestinationAmount"",""Note"" FROM ""RecurringTransaction""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""RecurringTransaction""");
			_dbManager.ExecuteNonQuery(
				@"create table ""RecurringTransaction""(""Uid"" varchar(140) primary key not null ,""SourceUid"" varchar(140) ,""DestinationUid"" varchar(140) ,""Date"" datetime ,""LastRecurred"" datetime ,""RecuringType"" integer ,""TransactionType"" integer ,""SourceAmount"" float ,""DestinationAmount"" float ,""Note"" varchar(140) )");
			_dbManager.ExecuteNonQuery(
				@"INSERT INTO ""RecurringTransaction"" SELECT ""Uid"",""SourceUid"",""DestinationUid"",""Date"",""LastRecurred"",""RecuringType"",""TransactionType"",""SourceAmount"",""DestinationAmount"",""Note"" FROM ""RecurringTransactionMigration""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""RecurringTransactionMigration""");

			// Recreates the indexes that were lost when the tables were dropped, before the
			// commit.
			CreateIndexes();

			CommitTransaction();
			
			// Runs after the commit: it reverses amounts for transactions dated from tomorrow to
			// the end of this month, then applies the settings side of version 15.
			RollbackTransactionsMigration15();
			MigrateSettingsToVersion15();
		}

		/// <summary>
		/// Recomputes the Amount of income and expense categories from this month's transactions.
		/// The SQL zeroing runs first, so the categories loaded afterwards start at 0 in memory.
		/// Then default amounts are fixed using the rate of one unit of the settings currency.
		/// </summary>
		public void MigrateToVersion17()
		{
			string updateZeroText = @"
UPDATE [Category]
	SET
		[Amount] = 0
WHERE
	   [CategoryType] = {0} 
	OR [CategoryType] = {1}
";
			this._dbManager.ExecuteNonQuery(String.Format(updateZeroText, (int)CategoryTypesEnum.Income, (int)CategoryTypesEnum.Expense));

			// Categories loaded here are reused for the transactions below, so every amount of a
			// category adds up on one object; others are fetched once and then found in the list.
			var categories = this._categoryRepository
								.GetAll()
								.Where(c => !c.Deleted && this.IsIncomeOrExpense(c));

			List<Category> categoriesToUpdate = new List<Category>(categories);

			// The range runs from the 1st of the month through today. The end is exclusive, which
			// is why it is set to tomorrow.
			IList<Transaction> trs = this._transactionRepository.GetForPeriod(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).Date, DateTime.Now.Date.AddDays(1));
			foreach (Transaction t in trs)
			{
				Category destinationCategory = this.FindOrLoad(categoriesToUpdate, t.DestinationUid);
				Category sourceCategory = this.FindOrLoad(categoriesToUpdate, t.SourceUid);
				// A parent is looked up only when the destination has a ParentUid. The parent
				// receives expense amounts as well.
				Category parentCategory = string.IsNullOrEmpty(destinationCategory.ParentUid)
					? null
					: this.FindOrLoad(categoriesToUpdate, destinationCategory.ParentUid);

				// Income totals come from the source side. Example: an income category paying 100
				// into an account goes from 0 to 100.
				if (sourceCategory.CategoryType == CategoryTypesEnum.Income)
				{
					sourceCategory.Amount += t.SourceAmount;
					this.AddCategoryToUpdate(sourceCategory, categoriesToUpdate);
				}

				// An expense child with a parent adds to both. Example: 30 spent on a child raises
				// the child and its parent by 30 each.
				if (destinationCategory.CategoryType == CategoryTypesEnum.Expense)
				{
					destinationCategory.Amount += t.DestinationAmount;
					this.AddCategoryToUpdate(destinationCategory, categoriesToUpdate);

					if (parentCategory != null)
					{
						parentCategory.Amount += t.DestinationAmount;
						this.AddCategoryToUpdate(parentCategory, categoriesToUpdate);
					}
				}
			}

			UpdateCategoriesForVersion17(categoriesToUpdate);

			// update default amounts
			this._transactionService.FixDefaultAmounts(this._currencyService.ConvertToDefault(1, this._settingsService.CurrencyId), this._settingsService.CurrencyId);
		}

		/// <summary>
		/// Reverses the effect of transactions in [startDateInclude, endDateExclude) on category
		/// amounts; the transaction rows themselves stay. Both bounds must be whole dates. Example:
		/// 50 moved from an account to an expense with a parent gives the account +50, the expense
		/// −50 and the parent −50. Pairs not handled here, such as income to expense, change no
		/// amounts, although both categories are still written.
		/// </summary>
		public void UndoTransactions(DateTime startDateInclude, DateTime endDateExclude)
		{
			DateTimeHelper.ThrowIfNotDate(startDateInclude);
			DateTimeHelper.ThrowIfNotDate(endDateExclude);

			var categoriesToUpdate = new List<Category>();

			IList<Transaction> trs = this._transactionRepository.GetForPeriod(startDateInclude, endDateExclude);
			foreach (Transaction t in trs)
			{
				Category s = this.FindOrLoad(categoriesToUpdate, t.SourceUid);
				Category d = this.FindOrLoad(categoriesToUpdate, t.DestinationUid);

				// Money that came out of an account is added back to it, and the destination loses
				// what it received.
				if (s.CategoryType == CategoryTypesEnum.Account)
				{
					if (d.CategoryType == CategoryTypesEnum.Account)
					{
						s.Amount += t.SourceAmount;
						d.Amount -= t.DestinationAmount;
					}

					// Any goal that loses money is reopened and its closing transaction is
					// deleted. The same happens in the income and goal branches below.
					if (d.CategoryType == CategoryTypesEnum.Goal)
					{
						s.Amount += t.SourceAmount;
						d.Amount -= t.DestinationAmount;

						this._categoryRepository.SetGoalState(d.Uid, false, DateTime.Now.Date, DbHelper.CurrentTimestamp);
						d.GoalClosed = false;
						this._transactionService.DeleteForClosedGoal(d.Uid);
					}

					if (d.CategoryType == CategoryTypesEnum.Expense)
					{
						s.Amount += t.SourceAmount;
						d.Amount -= t.DestinationAmount;

						if (!string.IsNullOrEmpty(d.ParentUid))
						{
							Category p = this.FindOrLoad(categoriesToUpdate, d.ParentUid);
							p.Amount -= t.DestinationAmount;

							// Plain Add, so an object found again by FindOrLoad may appear several
							// times in the list. Each repeat writes the same values again.
							categoriesToUpdate.Add(p);
						}
					}
				}

				// An income source is counted up by its earnings, so undoing lowers both sides.
				if (s.CategoryType == CategoryTypesEnum.Income)
				{
					if (d.CategoryType == CategoryTypesEnum.Account)
					{
						s.Amount -= t.SourceAmount;
						d.Amount -= t.DestinationAmount;
					}

					if (d.CategoryType == CategoryTypesEnum.Goal)
					{
						s.Amount -= t.SourceAmount;
						d.Amount -= t.DestinationAmount;

						this._categoryRepository.SetGoalState(d.Uid, false, DateTime.Now.Date, DbHelper.CurrentTimestamp);
						d.GoalClosed = false;
						this._transactionService.DeleteForClosedGoal(d.Uid);
					}
				}

				if (s.CategoryType == CategoryTypesEnum.Goal)
				{
					if (d.CategoryType == CategoryTypesEnum.Account)
					{
						s.Amount += t.SourceAmount;
						d.Amount -= t.DestinationAmount;
					}

					if (d.CategoryType == CategoryTypesEnum.Goal)
					{
						s.Amount += t.SourceAmount;
						d.Amount -= t.DestinationAmount;

						this._categoryRepository.SetGoalState(d.Uid, false, DateTime.Now.Date, DbHelper.CurrentTimestamp);
						d.GoalClosed = false;
						this._transactionService.DeleteForClosedGoal(d.Uid);
					}

					if (d.CategoryType == CategoryTypesEnum.Expense)
					{
						s.Amount += t.SourceAmount;
						d.Amount -= t.DestinationAmount;
					}

					// Unlike the account branch, this runs for any destination type that has a
					// parent, not only for expenses.
					if (!string.IsNullOrEmpty(d.ParentUid))
					{
						Category p = this.FindOrLoad(categoriesToUpdate, d.ParentUid);
						p.Amount -= t.DestinationAmount;
						categoriesToUpdate.Add(p);
					}

					// Whatever the destination type, the source goal gets its money back, so it is
					// reopened and its closing transaction is deleted.
					this._categoryRepository.SetGoalState(s.Uid, false, DateTime.Now.Date, DbHelper.CurrentTimestamp);
					s.GoalClosed = false;
					this._transactionService.DeleteForClosedGoal(s.Uid);
				}

				categoriesToUpdate.Add(s);
				categoriesToUpdate.Add(d);
			}

			UpdateCategoriesForVersion17(categoriesToUpdate);
		}

		/// <summary>
		/// Writes every column of each listed category by Uid. GoalClosedDate is written as a date
		/// string, while CreatedDate is written as a date-time string. No transaction is opened
		/// here; the statements join any open one.
		/// </summary>
		private void UpdateCategoriesForVersion17(List<Category> categoriesToUpdate)
		{
			foreach (Category c in categoriesToUpdate)
			{
				const string stmt = "UPDATE 'Category' SET 'ParentUid' = ? , 'Name' = ? , 'CategoryType' = ? , 'Icon' = ? , 'Order' = ? , 'CurrencyId' = ? , 'CreatedDate' = ? , 'GoalClosedDate' = ? , 'GoalClosed' = ? , 'Amount' = ? , 'LimitAmount' = ? , 'CreatedTimestamp' = ? , 'Timestamp' = ? , 'Deleted' = ? ,\t'DeletedWithTransactions' = ? ";

				this._dbManager.ExecuteNonQuery(stmt + @"WHERE Uid = ? ",
				                          c.ParentUid,
				                          c.Name,
				                          (int)c.CategoryType,
				                          c.Icon,
				                          c.Order,
				                          c.CurrencyId,
				                          DbHelper.ToSqlDateTimeString(c.CreatedDate),
				                          DbHelper.ToSqlDateString(c.GoalClosedDate),
				                          Convert.ToInt32(c.GoalClosed),
				                          c.Amount,
				                          c.LimitAmount,
				                          c.CreatedTimestamp,
				                          c.Timestamp,
				                          Convert.ToInt32(c.Deleted),
				                          Convert.ToInt32(c.DeletedWithTransactions),
				                          c.Uid);
			}
		}

		/// <summary>
		/// Rebuilds Category to add PeriodizedLimitAmount, filled from each row's LimitAmount. Then
		/// it strips the time from every transaction's Date and saves the row with a fresh
		/// timestamp, which is read again for each row.
		/// </summary>
		public void MigrateToVersion18()
		{
			_dbManager.ExecuteNonQuery(
				@"create table ""CategoryMigration""(
""Uid"" varchar(140) primary key not null ,
""ParentUid"" varchar(140) ,
""Name"" varchar(100) ,
""CategoryType"" integer ,
""Icon"" varchar(140) ,
""Order"" integer ,
""CurrencyId"" varchar(140) ,
""CreatedDate"" datetime ,
""GoalClosedDate"" datetime ,
""GoalClosed"" integer ,
""Amount"" float ,
""LimitAmount"" float ,
""PeriodizedLimitAmount"" float ,
""CreatedTimestamp"" bigint ,
""Timestamp"" bigint ,
""Deleted"" integer ,
""DeletedWithTransactions"" integer )");
			_dbManager.ExecuteNonQuery(@"INSERT INTO ""CategoryMigration"" SELECT ""Uid"",""ParentUid"",""Name"",""CategoryType"",""Icon"",""Order"",""CurrencyId"",""CreatedDate"",""GoalClosedDate"",""GoalClosed"",""Amount"",""LimitAmount"",""LimitAmount"" as ""PeriodizedLimitAmount"",""CreatedTimestamp"",""Timestamp"",""Deleted"",""DeletedWithTransactions"" FROM ""Category""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""Category""");
			_dbManager.ExecuteNonQuery(
				@"CREATE TABLE ""Category""(
""Uid"" varchar(140) primary key not null ,
""ParentUid"" varchar(140) ,
""Name"" varchar(100) ,
""CategoryType"" integer ,
""Icon"" varchar(140) ,
""Order"" integer ,
""CurrencyId"" varchar(140) ,
""CreatedDate"" datetime ,
""GoalClosedDate"" datetime ,
""GoalClosed"" integer ,
""Amount"" float ,
""LimitAmount"" float ,
""PeriodizedLimitAmount"" float ,
""CreatedTimestamp"" bigint ,
""Timestamp"" bigint ,
""Deleted"" integer ,
""DeletedWithTransactions"" integer )");
			_dbManager.ExecuteNonQuery(@"INSERT INTO ""Category"" SELECT ""Uid"",""ParentUid"",""Name"",""CategoryType"",""Icon"",""Order"",""CurrencyId"",""CreatedDate"",""GoalClosedDate"",""GoalClosed"",""Amount"",""LimitAmount"",""PeriodizedLimitAmount"",""CreatedTimestamp"",""Timestamp"",""Deleted"",""DeletedWithTransactions"" FROM ""CategoryMigration""");
			_dbManager.ExecuteNonQuery(@"DROP TABLE ""CategoryMigration""");

			IList<Transaction> trs = this._transactionRepository.GetAll();
			foreach (Transaction t in trs)
			{
				t.Date = t.Date.Date;
				t.Timestamp = DbHelper.CurrentTimestamp;
				this._transactionRepository.Update(t);
			}

			MigrateSettingsToVersion18();
		}

		public void MigrateToVersion19()
		{
			MigrateSettingsToVersion19();
		}

		/// <summary>
		/// Sets the time part of date text to midnight, assuming the text looks like "YYYY-MM-DD
		/// HH:MM:SS": characters 1 to 10 are the date and 12 to 19 the time. Only rows with a
		/// non-midnight time are changed, and only those get the new Timestamp.
		/// RecurringTransaction has no Timestamp column to update.
		/// </summary>
		public void MigrateToVersion20()
		{
			long timestamp = DbHelper.CurrentTimestamp;

			_dbManager.ExecuteNonQuery(
@"
UPDATE [Category]
	SET
		[CreatedDate]    = SUBSTR([CreatedDate]   , 1, 10) || ' 00:00:00',
		[GoalClosedDate] = SUBSTR([GoalClosedDate], 1, 10) || ' 00:00:00',
		[Timestamp] = ?
	WHERE
		SUBSTR([CreatedDate]   , 12, 8) != '00:00:00' OR
		SUBSTR([GoalClosedDate], 12, 8) != '00:00:00'
", timestamp);

			_dbManager.ExecuteNonQuery(
@"
UPDATE [Transaction]
	SET
		[Date]           = SUBSTR([Date]          , 1, 10) || ' 00:00:00',
		[Timestamp]      = ?
	WHERE
		SUBSTR([Date]          , 12, 8) != '00:00:00'
", timestamp);

			_dbManager.ExecuteNonQuery(
@"
UPDATE [RecurringTransaction]
	SET
		[Date]           = SUBSTR([Date]          , 1, 10) || ' 00:00:00',
		[LastRecurred]   = SUBSTR([LastRecurred]  , 1, 10) || ' 00:00:00'
	WHERE
		SUBSTR([Date]          , 12, 8) != '00:00:00' OR
		SUBSTR([LastRecurred]  , 12, 8) != '00:00:00'
");

			MigrateSettingsToVersion20();
		}

		public void MigrateToVersion21()
		{
			MigrateSettingsToVersion21();
		}

		/// <summary>
		/// Reads every category's GoalClosedDate as text and rewrites it in DbHelper's date-time
		/// format, all in one transaction. Text that DateTime.TryParse cannot read under the
		/// current culture, including null, becomes today's date. Every row gets the same
		/// Timestamp.
		/// </summary>
		public void MigrateToVersion22()
		{
			const string selectGoalDatesStmt = @"
SELECT
	[Uid] AS Id,
	[GoalClosedDate] AS Str
FROM [Category]
";

			const string updateStmt = @"
UPDATE [Category]
	SET
		[GoalClosedDate] = ?,
		[Timestamp] = ?
	WHERE
		[Uid] = ?
";

			long timestamp = DbHelper.CurrentTimestamp;
			DateTime dtNow = DateTime.Now.Date;

			this.BeginTransaction();
			IList<DbHelper.UidStringWrapper> res = this._dbManager.Find<DbHelper.UidStringWrapper>(selectGoalDatesStmt);

			foreach (DbHelper.UidStringWrapper uw in res)
			{
				DateTime dt;
				// Falling back to today means one unreadable value does not stop the whole step.
				if (DateTime.TryParse(uw.Str, out dt) == false)
					dt = dtNow;

				this._dbManager.ExecuteNonQuery(updateStmt, DbHelper.ToSqlDateTimeString(dt), timestamp, uw.Id);
			}

			this.CommitTransaction();
			this.MigrateSettingsToVersion22();
		}

		private void MigrateToVersion23()
		{
			MigrateSettingsToVersion23();
		}

		/// <summary>
		/// Applies the same midnight truncation as version 20, but to every row and without
		/// changing Timestamp.
		/// </summary>
		private void MigrateToVersion24()
		{
			_dbManager.ExecuteNonQuery(
@"
UPDATE [Category]
	SET
		[CreatedDate]    = SUBSTR([CreatedDate]   , 1, 10) || ' 00:00:00',
		[GoalClosedDate] = SUBSTR([GoalClosedDate], 1, 10) || ' 00:00:00'
");

			_dbManager.ExecuteNonQuery(
@"
UPDATE [Transaction]
	SET
		[Date]           = SUBSTR([Date]          , 1, 10) || ' 00:00:00'
");

			_dbManager.ExecuteNonQuery(
@"
UPDATE [RecurringTransaction]
	SET
		[Date]           = SUBSTR([Date]          , 1, 10) || ' 00:00:00',
		[LastRecurred]   = SUBSTR([LastRecurred]  , 1, 10) || ' 00:00:00'
");

			MigrateSettingsToVersion24();
		}

		/// <summary>
		/// Adds the category only if the list's Contains does not already find it, so one object is
		/// written once.
		/// </summary>
		private void AddCategoryToUpdate(Category c, IList<Category> forUpdate)
		{
			if (forUpdate.Contains(c) == false)
				forUpdate.Add(c);
		}

		/// <summary>
		/// Returns the first listed category with the uid, or else loads a new object from the
		/// repository. The loaded object is not added to the list, so the caller must add it;
		/// otherwise a later lookup loads a second object and the changes are split between two
		/// copies.
		/// </summary>
		private Category FindOrLoad(List<Category> loaded, string uid)
		{
			return loaded.Find(c => c.Uid == uid) ?? this._categoryRepository.GetByUid(uid);
		}

		private bool IsIncomeOrExpense(Category c)
		{
			return c.CategoryType == CategoryTypesEnum.Income || c.CategoryType == CategoryTypesEnum.Expense;
		}

		/// <summary>
		/// start is tomorrow and end is the 1st of next month. Example: on the 10th of a 30-day
		/// month it undoes transactions dated from the 11th through the 30th. On the last day of a
		/// month start equals end, so nothing runs.
		/// </summary>
		public void RollbackTransactionsMigration15()
		{
			DateTime start = DateTime.Now.Date.AddDays(1);
			DateTime end = DateTime.Now.Date.AddDays(-(DateTime.Now.Day - 1)).AddMonths(1);
			if (start < end)
				this.UndoTransactions(start, end);
		}

		#region Settings stuff

		/// <summary>
		/// These wrappers only delegate. Saving happens in MakeMigration once the step that called
		/// them returns.
		/// </summary>
		private void MigrateSettingsToVersion15()
		{
			_settingsService.MigrateToVersion15();
		}
		private void MigrateSettingsToVersion18()
		{
			_settingsService.MigrateToVersion18();
		}

		private void MigrateSettingsToVersion19()
		{
			_settingsService.MigrateToVersion19();
		}

		private void MigrateSettingsToVersion20()
		{
			_settingsService.MigrateToVersion20();
		}

		private void MigrateSettingsToVersion21()
		{
			_settingsService.MigrateToVersion21();
		}

		private void MigrateSettingsToVersion22()
		{
			_settingsService.MigrateToVersion22();
		}

		private void MigrateSettingsToVersion23()
		{
			_settingsService.MigrateToVersion23();
		}

		private void MigrateSettingsToVersion24()
		{
			_settingsService.MigrateToVersion24();
		}

		#endregion

		/// <summary>
		/// Receives rows of the old Category table, matched by property name. The public
		/// parameterless constructor lets sqlite-net's Query&lt;T&gt; create instances.
		/// </summary>
		public class CategoryV1
		{
			public CategoryV1()
			{
			}

			public int Id { get; set; }

			public string Name { get; set; }

			public double IncomePercentageReserved { get; set; }

			public CategoryTypesEnum CategoryType { get; set; }

			public string Icon { get; set; }

			public DateTime CreatedDate { get; set; }

			public int Order { get; set; }

			public decimal Amount { get; set; }

			public string CurrencyId { get; set; }

			public decimal TotalAmount { get; set; }

			public int TotalCount { get; set; }

			public int TotalCountForPeriod { get; set; }

			public decimal TotalFromAmount { get; set; }

			public decimal LimitAmount { get; set; }

			public bool Deleted { get; set; }

			/// <summary>
			/// Old integer id of the parent category. It is 0 for a top-level category, the default
			/// given when the column was added in the version-5 step.
			/// </summary>
			public int Parent { get; set; }
		}

		/// <summary>
		/// Receives rows of the old Transaction table. DefaultAmount is filled in by
		/// CheckSubcategoriesCurrency, not read from the old table.
		/// </summary>
		public class TransactionV1
		{
			public TransactionV1()
			{
			}

			public int Id { get; set; }

			public DateTime Date { get; set; }

			public decimal SourceAmount { get; set; }

			public decimal DestinationAmount { get; set; }

			public decimal DefaultAmount { get; set; }

			public int SourceId { get; set; }

			public int DestinationId { get; set; }

			public TransactionTypesEnum TransactionType { get; set; }

			public RecuringTypesEnum RecuringType { get; set; }

			/// <summary>
			/// Matched to the old column by this exact name. A value of 0 has no uid in the map, so
			/// the migrated transaction gets an empty RecurringTransactionUid.
			/// </summary>
			public int RecurringTranasctionId { get; set; }

			public string Note { get; set; }
		}

		/// <summary>
		/// Receives rows of the old RecurringTransaction table for the version-7 copy.
		/// </summary>
		public class RecurringTransactionV1
		{
			public RecurringTransactionV1()
			{
			}

			public int Id { get; set; }

			public DateTime LastRecurred { get; set; }

			public decimal SourceAmount { get; set; }

			public decimal DestinationAmount { get; set; }

			public DateTime Date { get; set; }

			public int SourceId { get; set; }

			public int DestinationId { get; set; }

			public TransactionTypesEnum TransactionType { get; set; }

			public RecuringTypesEnum RecuringType { get; set; }

			public string Note { get; set; }
		}
		
		/// <summary>
		/// The first statement handles transactions with a source and deletes those whose source or
		/// destination category is missing. The second handles sourceless transactions and checks
		/// only the destination. The third checks both ends of every recurring. A NULL SourceUid
		/// compares as unknown, so such a row matches neither of the first two statements.
		/// </summary>
		private void RemoveBadTransactions()
		{
			this._dbManager.ExecuteNonQuery(
				"delete from \"Transaction\" where SourceUid <> \"\" and (SourceUid not in (select Uid from \"Category\")" +
				" or DestinationUid not in (select Uid from \"Category\"))");
			
			this._dbManager.ExecuteNonQuery(
				"delete from \"Transaction\" where SourceUid = \"\" and DestinationUid not in (select Uid from \"Category\")");

			this._dbManager.ExecuteNonQuery(
				"delete from \"RecurringTransaction\" where (SourceUid not in (select Uid from \"Category\")" +
				" or DestinationUid not in (select Uid from \"Category\"))");
		}
		
		/// <summary>
		/// Order matters. First, a transaction whose source category uses the default currency
		/// takes its SourceAmount. Next, one that only enters a default-currency category takes its
		/// DestinationAmount. Last, each other currency multiplies SourceAmount by its rate, for
		/// rows not touching the default currency. Example: a rate of 0.5 and a SourceAmount of 200
		/// give a DefaultAmount of 100.
		/// </summary>
		private void RestoreDefaultAmounts()
		{
			string defaultCurrencyCode = this._currencyService.DefaultCurrencyCode;
			// Subquery text with its own placeholder. Each time it appears in a statement it needs
			// its own bound argument, which is why the second statement passes the code twice.
			string defaultCurrencyUids = "(" + "SELECT Uid FROM Category WHERE CurrencyId = ?)";

			this._dbManager.ExecuteNonQuery("UPDATE \"Transaction\" SET DefaultAmount = SourceAmount WHERE SourceUid IN " + defaultCurrencyUids + "; ", defaultCurrencyCode);
			this._dbManager.ExecuteNonQuery("UPDATE \"Transaction\" SET DefaultAmount = DestinationAmount WHERE DestinationUid IN " + defaultCurrencyUids + " AND SourceUid NOT IN " + defaultCurrencyUids + "; ", defaultCurrencyCode, defaultCurrencyCode);

			foreach (var rate in this._currencyService.CurrencyRates)
			{
				if (rate.Key != this._currencyService.DefaultCurrencyCode)
				{
					// The rate is inlined with the invariant culture so the decimal separator is
					// always a dot, whatever the device locale.
					this._dbManager.ExecuteNonQuery(
						"UPDATE \"Transaction\" SET DefaultAmount = SourceAmount * "
						+ this._currencyService.ConvertToDefault(1, rate.Key).ToString(System.Globalization.CultureInfo.InvariantCulture)
						+ " WHERE SourceUid IN (SELECT Uid FROM Category WHERE CurrencyId == ?)"
						+ " AND DestinationUid NOT IN " + defaultCurrencyUids + "; ",
						rate.Key,
						defaultCurrencyCode);
				}
			}
		}
	   
		/// <summary>
		/// Gives every subcategory its parent's currency, changing the old rows in memory before
		/// they are copied. Then it sets each old transaction's DefaultAmount: the source amount
		/// when the source uses the default currency, otherwise the destination amount when the
		/// destination does, otherwise the source amount converted. Transactions with an unknown
		/// category are skipped.
		/// </summary>
		private void CheckSubcategoriesCurrency(List<CategoryV1> categories, List<TransactionV1> transactions)
		{
			var subcategories = categories.Where(c => c.Parent != 0);
			if (subcategories.Count() > 0)
			{
				foreach (CategoryV1 sub in subcategories)
				{
					var parent = categories.FirstOrDefault(c => c.Id == sub.Parent);
					if (parent != null)
						sub.CurrencyId = parent.CurrencyId;
				}
			}

			foreach (TransactionV1 trans in transactions)
			{
				var sourceCategory = categories.FirstOrDefault(c => c.Id == trans.SourceId);
				var destinationCategory = categories.FirstOrDefault(c => c.Id == trans.DestinationId);

				if (sourceCategory == null || destinationCategory == null)
					continue;

				if (sourceCategory.CurrencyId == this._currencyService.DefaultCurrencyCode)
				{
					trans.DefaultAmount = trans.SourceAmount;
				}
				else if (destinationCategory.CurrencyId == this._currencyService.DefaultCurrencyCode)
				{
					trans.DefaultAmount = trans.DestinationAmount;
				}
				else
				{
					trans.DefaultAmount = this._currencyService.ConvertToDefault(trans.SourceAmount, sourceCategory.CurrencyId);
				}
			}
		}
		
		/// <summary>
		/// Clears the passcode unless it is exactly four characters that Int32.TryParse accepts,
		/// and saves at once. Example: "0042" is kept, while "12a4" and "12345" are cleared.
		/// </summary>
		private void CheckPasscode()
		{
			string code = this._settingsService.PasscodeValue;
			int parsed;
			if (code == null || code.Length != passcodeLength || !Int32.TryParse(code, out parsed))
			{
				this._settingsService.PasscodeValue = string.Empty;
				this._settingsService.Save();
			}
		}
	}
}
