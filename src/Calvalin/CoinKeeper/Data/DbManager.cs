/*
 * Serialises every SQLite call through one lock and wraps sqlite-net's Execute, Query,
 * ExecuteScalar, Insert, InsertOrReplace and Update. The constructor opens the file and runs
 * Schema only for a new file, and Drop later rebuilds the tables from the same statements. AndIn
 * and In build parameterised IN clauses for callers that assemble the SQL text and its argument
 * list together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Owns the one connection to CoinKeeper2.db3 in the documents folder and creates the current
    /// tables and indexes when the file is new; an older file keeps its schema for the migrations,
    /// whose indexes name columns it may not have yet. Dates are stored as "yyyy-MM-dd HH:mm:ss" text,
    /// the layout the migrations rewrite with SUBSTR, so bound dates compare correctly as strings.
    /// </summary>
    public class DbManager : IDbManager
    {
        private const string DbFileName = "CoinKeeper2.db3";
        /// <summary>
        /// Bound DateTime values are written in this text layout.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// The tables Drop removes; Schema must create each of them again.
        /// </summary>
        private static readonly string[] Tables = { "Category", "Transaction", "RecurringTransaction" };

        /// <summary>
        /// Tables come before the indexes on them, and IF NOT EXISTS makes running the list again
        /// harmless.
        /// </summary>
        private static readonly string[] Schema =
        {
            @"CREATE TABLE IF NOT EXISTS ""Category""(""Uid"" varchar(140) primary key not null ,""ParentUid"" varchar(140) ,""Name"" varchar(100) ,""CategoryType"" integer ,""Icon"" varchar(140) ,""Order"" integer ,""CurrencyId"" varchar(140) ,""CreatedDate"" datetime ,""GoalClosedDate"" datetime ,""GoalClosed"" integer ,""Amount"" float ,""LimitAmount"" float ,""PeriodizedLimitAmount"" float ,""CreatedTimestamp"" bigint ,""Timestamp"" bigint ,""Deleted"" integer ,""DeletedWithTransactions"" integer )",
            @"CREATE TABLE IF NOT EXISTS ""Transaction""(""Uid"" varchar(140) primary key not null ,""SourceUid"" varchar(140) ,""DestinationUid"" varchar(140) ,""Date"" datetime ,""TransactionType"" integer ,""Virtual"" integer ,""Note"" varchar(140) ,""SourceAmount"" float ,""DestinationAmount"" float ,""DefaultAmount"" float ,""RecurringType"" integer ,""RecurringTransactionUid"" varchar(140) ,""CreatedTimestamp"" bigint ,""Timestamp"" bigint ,""Deleted"" integer )",
            @"CREATE TABLE IF NOT EXISTS ""RecurringTransaction""(""Uid"" varchar(140) primary key not null ,""SourceUid"" varchar(140) ,""DestinationUid"" varchar(140) ,""Date"" datetime ,""LastRecurred"" datetime ,""RecuringType"" integer ,""TransactionType"" integer ,""SourceAmount"" float ,""DestinationAmount"" float ,""Note"" varchar(140) )",
            @"CREATE INDEX IF NOT EXISTS ""ParentUidIndex"" ON ""Category"" (ParentUid)",
            @"CREATE INDEX IF NOT EXISTS ""SourceUidIndex"" ON ""Transaction"" (SourceUid)",
            @"CREATE INDEX IF NOT EXISTS ""DestinationUidIndex"" ON ""Transaction"" (DestinationUid)",
            @"CREATE INDEX IF NOT EXISTS ""RecurringTransactionUidIndex"" ON ""Transaction"" (RecurringTransactionUid)",
        };

        /// <summary>
        /// Every public call holds this lock, so one statement runs at a time even across threads;
        /// the FullMutex flag also puts the connection itself in serialised mode.
        /// </summary>
        private readonly object _sync = new object();
        private readonly SQLiteConnection _connection;

        public DbManager()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (!string.IsNullOrEmpty(folder))
            {
                // Skipped when the platform reports no documents folder; the file name then stays
                // relative to the working directory.
                Directory.CreateDirectory(folder);
            }

            string path = Path.Combine(folder, DbFileName);
            // Checked before the connection opens, because the Create flag makes the file exist
            // afterwards and the check would then always report an old file.
            bool isNew = !File.Exists(path);
            var connectionString = new SQLiteConnectionString(
                path,
                SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex,
                false,
                dateTimeStringFormat: DateTimeFormat);
            _connection = new SQLiteConnection(connectionString);
            if (isNew)
            {
                CreateSchema();
            }
        }

        public int ExecuteNonQuery(string sql, params object[] args)
        {
            lock (_sync)
            {
                // Returns the number of rows changed.
                return _connection.Execute(sql, args);
            }
        }

        public IList<T> Find<T>(string sql, params object[] args) where T : new()
        {
            lock (_sync)
            {
                // Result columns fill the properties of T that have the same name.
                return _connection.Query<T>(sql, args);
            }
        }

        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            lock (_sync)
            {
                return _connection.ExecuteScalar<T>(sql, args);
            }
        }

        public void Insert(object entity)
        {
            lock (_sync)
            {
                _connection.Insert(entity);
            }
        }

        public void InsertOrReplace(object entity)
        {
            lock (_sync)
            {
                // A row with the same primary key is replaced as a whole.
                _connection.InsertOrReplace(entity);
            }
        }

        public void Update(object entity)
        {
            lock (_sync)
            {
                // Finds the row by the entity's primary key.
                _connection.Update(entity);
            }
        }

        public void Drop()
        {
            lock (_sync)
            {
                // Dropping and recreating happen under one lock, so no other call can see the
                // tables missing in between.
                foreach (string table in Tables)
                {
                    _connection.Execute("DROP TABLE IF EXISTS \"" + table + "\"");
                }
                CreateSchema();
            }
        }

        /// <summary>
        /// " AND column IN (?, ...)" with the values appended to args, or nothing when values is
        /// null, so a null filter means all rows.
        /// </summary>
        internal static string AndIn(string column, IEnumerable<string> values, List<object> args)
        {
            // For example, AndIn("Uid", new[] { "a", "b" }, args) returns " AND Uid IN (?, ?)" and
            // appends a and b to args.
            return values == null ? string.Empty : " AND " + In(column, values, args);
        }

        /// <summary>
        /// "column IN (?, ...)" with the values appended to args; an empty list matches nothing.
        /// </summary>
        internal static string In(string column, IEnumerable<string> values, List<object> args)
        {
            List<string> list = values.ToList();
            // Values are appended in the order of their placeholders, so a caller must add
            // fragments to its SQL in the same order it fills args.
            args.AddRange(list);
            // SQLite reads a bare 0 as false, so an empty list matches no row.
            return list.Count == 0 ? "0" : column + " IN (" + string.Join(", ", list.Select(v => "?")) + ")";
        }

        private void CreateSchema()
        {
            // Monitor locks are re-entrant, so Drop can call this while it already holds _sync.
            lock (_sync)
            {
                foreach (string sql in Schema)
                {
                    _connection.Execute(sql);
                }
            }
        }
    }
}
