using System.Collections.Generic;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// Access to the application database. All callers share one connection and every call is
    /// serialised, so a BEGIN sent through ExecuteNonQuery also covers the repositories' writes.
    /// Values are bound to '?' placeholders, and SQL errors throw.
    /// </summary>
    public interface IDbManager
    {
        int ExecuteNonQuery(string sql, params object[] args);

        /// <summary>
        /// Maps each row onto a new T by column name; columns without a property are ignored.
        /// </summary>
        IList<T> Find<T>(string sql, params object[] args) where T : new();

        /// <summary>
        /// The first column of the first row, or default(T) when there is none or it is NULL.
        /// </summary>
        T ExecuteScalar<T>(string sql, params object[] args);

        /// <summary>
        /// Inserts every column of an entity into the table of the same name.
        /// </summary>
        void Insert(object entity);

        void InsertOrReplace(object entity);

        /// <summary>
        /// Writes every column of an entity by its primary key.
        /// </summary>
        void Update(object entity);

        /// <summary>
        /// Drops the tables and creates them again, empty.
        /// </summary>
        void Drop();
    }
}
