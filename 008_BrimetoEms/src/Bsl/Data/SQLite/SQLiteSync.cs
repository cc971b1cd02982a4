/*
 * Wraps a SQLite.Net connection as the exported SQLite CRUD provider. Open builds the connection,
 * optionally with a UTF-8 JSON blob serializer, and switches it to write-ahead logging. After
 * that, every CRUD, query and table method forwards straight to that one connection. The volatile
 * Db field is the only state and also serves as the open flag. All members other than Open, Close,
 * Dispose, IsOpened and ConnectionString therefore need a successful Open first. Close and Dispose
 * release the connection and null the field, and a later Open may replace it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SQLite.Net;
using SQLite.Net.Interop;
using System.Diagnostics;
using SQLite.Net.Platform.XamarinAndroid;
using Brimeto.Ems.Platform.Serializers.JsonNet;
using SQLite.Net.Platform;
using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;
using System.Composition;


namespace Brimeto.Ems.Bsl.Data.SQLite
{
	[Code(Developers.Valsavel)]
	internal static class TextSerializerExtensions
	{
		/// <summary>
		/// Adapts the text serializer to SQLite.Net's blob interface. The null default encoding is
		/// passed through unchanged, and the third delegate reports every type as serializable.
		/// </summary>
		public static IBlobSerializer AsBlobSerializer(this Bsi.Platform.ITextSerializer serializer, Encoding encoding = null)
		{
			return new BlobSerializerDelegate(
				// serializer
				obj => serializer.SerializeToBytes(obj, encoding),
				// deserializer
				(data, type) => serializer.DeserializeFromBytes(data, type, encoding),
				// canSerialize
				t => true);
		}
	}

	/// <summary>
	/// Trace logging for SQLite
	/// </summary>
	[Code(Developers.Valsavel)]
	internal class SqliteTraceListener : ITraceListener
	{
		public void Receive(string message)
		{
		}
	}

	[Code(Developers.Valsavel)]
	[Export(typeof(ICrudProvider))]
	[ExportMetadata("Type", CrudProviderType.SQLite)]
	internal class SQLiteSync : ICrudProvider, IDisposable
	{
		#region implementation
		volatile SQLiteConnection Db;
		public string ConnectionString
		{
			get
			{
				return Db == null ? "" : Db.DatabasePath;
			}
		}
		public bool Open(string connectionString)
		{
			return Open(connectionString, true, true);
		}
		public bool Open(string connectionString, bool storeDateTimeasTicks, bool serialize)
		{
			Requires.NotNullOrEmpty(connectionString, "connectionString");
			// The Create flag makes a missing database file, and FullMutex serializes use of the
			// connection across threads. Any failure is logged and leaves Db null, so Open returns
			// false rather than throwing.
			try
			{
				// Use newer API with XA.5 write ahead log
				Db = new SQLiteConnection(
					new SQLitePlatformAndroidN(),
					connectionString,
					SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex,
					storeDateTimeasTicks,
					serialize ? new JsonSerializer().AsBlobSerializer(Encoding.UTF8) : null);

				// synchronous=1 is SQLite's NORMAL mode, the level usually paired with the WAL
				// journal set on the next line.
				Db.ExecuteScalar<Int32>("PRAGMA synchronous=1;");
				Db.ExecuteScalar<string>("PRAGMA journal_mode=WAL");
			}
			catch (Exception ex)
			{
				Log.Logger(this).Error("SQLiteSync Exception: {0}", ex.ToString());
				Db = null;
			}
			return IsOpened;
		}

		public void Close()
		{
			if(IsOpened)
			{
				Db.Dispose();
				Db = null;
			}
		}

		public string CreateDatabaseBackup()
		{
			return Db.CreateDatabaseBackup(new SQLitePlatformAndroidN());
		}

		public T ExecuteScalar<T>(string query, params Object[] args)
		{
			return Db.ExecuteScalar<T>(query, args);
		}

		public bool IsOpened
		{
			get { return Db != null; }
		}

		public int Create<T>(T obj, bool orReplace = false) where T : class
		{
			if (orReplace)
				return Db.InsertOrReplace(obj, typeof(T));
			return Db.Insert(obj, typeof(T));
		}

		public int Create<T>(IEnumerable<T> objs, bool orReplace = false) where T : class
		{
			if (orReplace)
				return Db.InsertOrReplaceAll(objs, typeof(T));
			// InsertAll runs the whole batch inside one transaction, so a failing row rolls back
			// the rows inserted before it.
			return Db.InsertAll(objs, typeof(T), runInTransaction: true);
		}

		/// <summary>
		/// Any exception, including one for a key that is not found, is swallowed and yields null.
		/// </summary>
		public T Read<T>(object priKey) where T : class
		{
			try
			{
				return Db.Find<T>(priKey);
			}
			catch (Exception)
			{
			}
			return default(T);
		}

		public T Read<T>(Func<T, bool> predicate) where T : class
		{
			// The predicate is a delegate, not an expression, so rows are loaded and tested in
			// memory until the first match.
			return Db.Table<T>().FirstOrDefault(predicate);
		}

		public IEnumerable<T> ReadMany<T>() where T : class
		{
			// The returned table query is lazy: it runs against the connection only when
			// enumerated, so it has to be consumed before Close.
			return Db.Table<T>();
		}

		public IEnumerable<T> ReadMany<T>(string query, params Object[] args) where T : class
		{
			return Db.Query<T>(query, args);
		}

		public IEnumerable<T> ReadMany<T>(Func<T, bool> predicate) where T : class
		{
			// As with Read, the delegate predicate filters in memory, after rows are read from the
			// table.
			return Db.Table<T>().Where(predicate);
		}

		public IEnumerable<U> ReadMany<T, U>(Func<T, bool> predicate, Func<T, U> selector) where T : class
		{
			return Db.Table<T>().Where(predicate).Select(selector);
		}

		public IEnumerable<U> ReadMany<T, U>(Func<T, U> selector) where T : class
		{
			return Db.Table<T>().Select(selector);
		}

		public int Update<T>(T obj) where T : class
		{
			return Db.Update(obj);
		}

		public int Update<T>(IEnumerable<T> objs) where T : class
		{
			// All updates share one transaction; the result is the total count of updated rows.
			return Db.UpdateAll(objs,runInTransaction:true);
		}

		/// <summary>
		/// Returns 0 both when no row had this key and when the delete threw.
		/// </summary>
		public int Delete<T>(object priKey) where T : class
		{
			try
			{
				return Db.Delete<T>(priKey);
			}
			catch (Exception)
			{
			}
			return default(int);
		}

		public int Delete<T>(T obj) where T : class
		{
			return Db.Delete(obj);
		}

		public int Delete<T>() where T : class
		{
			return Db.DeleteAll<T>();
		}

		public int CreateTable<T>() where T: class
		{
			return Db.CreateTable<T>();
		}

		public int DeleteTable<T>() where T: class
		{
			return Db.DropTable<T>();
		}


		// Member of IDisposable
		public void Dispose()
		{
			// Guarding on IsOpened makes repeated Dispose calls harmless.
			if (IsOpened)
			{
				Close();
			}
		}
			#endregion
	}
}
