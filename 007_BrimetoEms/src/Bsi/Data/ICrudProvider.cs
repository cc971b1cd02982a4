/*
 * Generic data-store contract, disposable and keyed by entity type T. Open takes a connection
 * string and reports success, and IsOpened and ConnectionString expose that state until Close.
 * Create, Update, Delete and the table methods each return an int. Reads return one object, found
 * by primary key or predicate, or a sequence, optionally filtered and projected to another type.
 */
using System;
using Brimeto.Ems.Cross;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace Brimeto.Ems.Bsi.Data
{
    [Code(Developers.Peter)]
    public interface ICrudProvider : IDisposable
    {
        bool Open(string connectionString);
        void Close();
        string CreateDatabaseBackup();
        string ConnectionString { get; }
        bool IsOpened { get; }
        /// <param name="orReplace">whether database should use InsertOrReplace</param>
        int Create<T>(T obj, bool orReplace = false) where T : class;
        /// <param name="orReplace">whether database should use InsertOrReplace</param>
        int Create<T>(IEnumerable<T> objs, bool orReplace = false) where T : class;

        T Read<T>(object priKey) where T : class;
        /// <summary>
        /// The predicate is a plain delegate, not an expression tree, so it can only be run against
        /// objects already in memory and cannot be turned into query text.
        /// </summary>
        T Read<T>(Func<T, bool> predicate) where T : class;
        /// <summary>
        /// query all objects of type T
        /// </summary>
        IEnumerable<T> ReadMany<T>() where T : class;
        /// <summary>
        /// Query text and its values are passed separately, so values belong in args rather than
        /// being concatenated into query.
        /// </summary>
        IEnumerable<T> ReadMany<T>(string query, params object[] args) where T : class;
        IEnumerable<T> ReadMany<T>(Func<T, bool> predicate) where T : class;
        /// <summary>
        /// Filters with predicate and maps each kept T to a U through selector.
        /// </summary>
        IEnumerable<U> ReadMany<T, U>(Func<T, bool> predicate, Func<T, U> selector) where T : class;
        IEnumerable<U> ReadMany<T, U>(Func<T, U> selector) where T : class;

        int Update<T>(T obj) where T : class;
        int Update<T>(IEnumerable<T> objs) where T : class;

        int Delete<T>(object priKey) where T : class;
        int Delete<T>(T obj) where T : class;
        /// <summary>
        /// Unlike the two overloads above, this one has no key or object to narrow which rows of T
        /// it touches.
        /// </summary>
        int Delete<T>() where T : class;
        int CreateTable<T>() where T : class;
        int DeleteTable<T>() where T : class;
        /// <summary>
        /// T has no class constraint here, unlike the entity methods, so value types such as int or
        /// long can be returned.
        /// </summary>
        T ExecuteScalar<T>(string query, params object[] args);
    }
}
