// Stand-in for SQLiteConnection of SQLite.Net-PCL (SQLite.Net), which NuGet does not serve: the members the
// code calls. sqlite-net-pcl opens the database and runs statements; the mapping of classes to tables is
// done here, from the SQLite.Net attributes, with IBlobSerializer for property types SQLite cannot store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLitePCL;

namespace SQLite.Net
{
    using SQLite.Net.Attributes;
    using SQLite.Net.Interop;

    public class SQLiteConnection : IDisposable
    {
        private readonly global::SQLite.SQLiteConnection db;
        private readonly IBlobSerializer serializer;
        private readonly Dictionary<Type, TableMapping> mappings = new Dictionary<Type, TableMapping>();

        /// <summary>
        /// The platform argument is ignored, and every call goes through sqlite-net-pcl's
        /// connection, whereas SQLite.Net makes its native calls through the platform's SQLite API.
        /// </summary>
        public SQLiteConnection(ISQLitePlatform platform, string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = true, IBlobSerializer serializer = null)
        {
            db = new global::SQLite.SQLiteConnection(databasePath, (global::SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks);
            this.serializer = serializer;
        }

        public string DatabasePath
        {
            get { return db.DatabasePath; }
        }

        public void Dispose()
        {
            db.Dispose();
        }

        public int Execute(string query, params object[] args)
        {
            return db.Execute(query, (args ?? new object[0]).Select(Store).ToArray());
        }

        public T ExecuteScalar<T>(string query, params object[] args)
        {
            return db.ExecuteScalar<T>(query, (args ?? new object[0]).Select(Store).ToArray());
        }

        /// <summary>
        /// Creates the table of T with its indexes, or adds the columns it lacks to an existing one.
        /// Returns 1 when the table was created, 2 when it existed (sqlite-net's CreateTableResult).
        /// </summary>
        public int CreateTable<T>()
        {
            var map = GetMapping(typeof(T));
            var existing = db.GetTableInfo(map.TableName).Select(c => c.Name).ToList();
            if (existing.Count == 0)
                db.Execute($"create table {Quote(map.TableName)} ({string.Join(", ", map.Columns.Select(Declaration))})");
            foreach (var column in map.Columns.Where(c => existing.Count > 0 && !existing.Contains(c.Name, StringComparer.OrdinalIgnoreCase)))
                db.Execute($"alter table {Quote(map.TableName)} add column {Declaration(column)}");
            var indexes = map.Columns.SelectMany(c => c.Indices.Select(i => new { Column = c, Index = i }))
                .GroupBy(x => x.Index.Name ?? map.TableName + "_" + x.Column.Name);
            foreach (var index in indexes)
            {
                var columns = index.OrderBy(x => x.Index.Order).Select(x => Quote(x.Column.Name));
                db.Execute($"create {(index.Any(x => x.Index.Unique) ? "unique " : "")}index if not exists {Quote(index.Key)} on {Quote(map.TableName)} ({string.Join(", ", columns)})");
            }
            return existing.Count == 0 ? 1 : 2;
        }

        public int DropTable<T>()
        {
            return db.Execute("drop table if exists " + Quote(GetMapping(typeof(T)).TableName));
        }

        /// <summary>Copies the database with SQLite's backup API into a file beside it, and returns its path.</summary>
        public string CreateDatabaseBackup(ISQLitePlatform platform)
        {
            var path = DatabasePath + "." + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".bak";
            db.Backup(path);
            return path;
        }

        public TableQuery<T> Table<T>()
        {
            return new TableQuery<T>(this, Quote(GetMapping(typeof(T)).TableName));
        }

        /// <summary>The row whose primary key is pk, or null.</summary>
        public T Find<T>(object pk)
        {
            var map = GetMapping(typeof(T));
            return Query<T>($"select * from {Quote(map.TableName)} where {Quote(PrimaryKey(map).Name)} = ?", pk).FirstOrDefault();
        }

        /// <summary>
        /// The first row the predicate holds for, or null. A predicate made of "property == value" terms
        /// joined by && is run as SQL; any other is tested on every row.
        /// </summary>
        public T Find<T>(Expression<Func<T, bool>> predicate)
        {
            var map = GetMapping(typeof(T));
            var terms = new List<string>();
            var args = new List<object>();
            if (Where(predicate.Body, map, terms, args))
                return Query<T>($"select * from {Quote(map.TableName)} where {string.Join(" and ", terms)} limit 1", args.ToArray()).FirstOrDefault();
            return Table<T>().FirstOrDefault(predicate.Compile());
        }

        /// <summary>Runs the query and fills a T from each row, matching result columns to mapped column names.</summary>
        public List<T> Query<T>(string query, params object[] args)
        {
            var map = GetMapping(typeof(T));
            var list = new List<T>();
            var rc = raw.sqlite3_prepare_v2(db.Handle, query, out sqlite3_stmt stmt);
            Check(rc, raw.SQLITE_OK);
            using (stmt)
            {
                for (int i = 0; args != null && i < args.Length; i++)
                    Bind(stmt, i + 1, Store(args[i]));
                var columns = Enumerable.Range(0, raw.sqlite3_column_count(stmt))
                    .Select(i => map.Find(raw.sqlite3_column_name(stmt, i).utf8_to_string())).ToArray();
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    var obj = Activator.CreateInstance(typeof(T), true);
                    for (int i = 0; i < columns.Length; i++)
                        columns[i]?.Property.SetValue(obj, Read(stmt, i, columns[i].Property.PropertyType));
                    list.Add((T)obj);
                }
                Check(rc, raw.SQLITE_DONE);
            }
            return list;
        }

        public int Insert(object obj, Type objType)
        {
            return Insert(obj, objType, false);
        }

        /// <summary>Inserts the row, replacing the row that has the same primary key or unique index values.</summary>
        public int InsertOrReplace(object obj, Type objType = null)
        {
            return Insert(obj, objType, true);
        }

        public int InsertAll(IEnumerable objects, Type objType, bool runInTransaction = true)
        {
            return Each(objects, runInTransaction, o => Insert(o, objType, false));
        }

        public int InsertOrReplaceAll(IEnumerable objects, Type objType = null)
        {
            return Each(objects, true, o => Insert(o, objType, true));
        }

        /// <summary>Writes every column of the row that has the object's primary key.</summary>
        public int Update(object obj)
        {
            // A null obj throws here, where SQLite.Net's Update returns 0.
            var map = GetMapping(obj.GetType());
            var pk = PrimaryKey(map);
            var columns = map.Columns.Where(c => c != pk).ToList();
            var args = columns.Append(pk).Select(c => Store(c.Property.GetValue(obj))).ToArray();
            return db.Execute($"update {Quote(map.TableName)} set {string.Join(", ", columns.Select(c => Quote(c.Name) + " = ?"))} where {Quote(pk.Name)} = ?", args);
        }

        public int UpdateAll(IEnumerable objects, bool runInTransaction = true)
        {
            return Each(objects, runInTransaction, Update);
        }

        /// <summary>Deletes the row with the object's primary key; in a table without one, the rows equal to the object.</summary>
        public int Delete(object obj)
        {
            var map = GetMapping(obj.GetType());
            // SQLite.Net's Delete throws NotSupportedException when the table has no primary key,
            // where this one matches the row on every column.
            var keys = map.PK != null ? new List<Column> { map.PK } : map.Columns;
            var args = keys.Select(c => Store(c.Property.GetValue(obj))).ToArray();
            return db.Execute($"delete from {Quote(map.TableName)} where {string.Join(" and ", keys.Select(c => Quote(c.Name) + " is ?"))}", args);
        }

        public int Delete<T>(object primaryKey)
        {
            var map = GetMapping(typeof(T));
            return db.Execute($"delete from {Quote(map.TableName)} where {Quote(PrimaryKey(map).Name)} = ?", Store(primaryKey));
        }

        public int DeleteAll<T>()
        {
            return db.Execute("delete from " + Quote(GetMapping(typeof(T)).TableName));
        }

        private int Insert(object obj, Type objType, bool orReplace)
        {
            // A null obj throws here, from GetType or from the property reads, where SQLite.Net's
            // Insert returns 0.
            var map = GetMapping(objType ?? obj.GetType());
            var columns = map.Columns.Where(c => orReplace || !c.IsAutoInc).ToList();
            var args = columns.Select(c => Store(c.Property.GetValue(obj))).ToArray();
            var count = db.Execute($"insert {(orReplace ? "or replace " : "")}into {Quote(map.TableName)} ({string.Join(", ", columns.Select(c => Quote(c.Name)))}) values ({string.Join(", ", columns.Select(c => "?"))})", args);
            if (map.PK != null && map.PK.IsAutoInc && !orReplace)
                map.PK.Property.SetValue(obj, Convert.ChangeType(raw.sqlite3_last_insert_rowid(db.Handle), map.PK.Property.PropertyType, CultureInfo.InvariantCulture));
            return count;
        }

        private int Each(IEnumerable objects, bool runInTransaction, Func<object, int> write)
        {
            int count = 0;
            Action all = () => { foreach (var obj in objects) count += write(obj); };
            if (runInTransaction)
                db.RunInTransaction(all);
            else
                all();
            return count;
        }

        private static Column PrimaryKey(TableMapping map)
        {
            return map.PK ?? throw new NotSupportedException(map.TableName + " has no primary key");
        }

        /// <summary>Collects "column is ?" terms from a predicate of "property == value" terms joined by &&.</summary>
        private static bool Where(Expression e, TableMapping map, List<string> terms, List<object> args)
        {
            if (e.NodeType == ExpressionType.AndAlso)
                return Where(((BinaryExpression)e).Left, map, terms, args) && Where(((BinaryExpression)e).Right, map, terms, args);
            if (e.NodeType != ExpressionType.Equal)
                return false;
            var equal = (BinaryExpression)e;
            var column = ColumnOf(equal.Left, map);
            var value = equal.Right;
            if (column == null)
            {
                column = ColumnOf(equal.Right, map);
                value = equal.Left;
            }
            if (column == null || !IsValue(value))
                return false;
            terms.Add(Quote(column.Name) + " is ?");
            args.Add(Expression.Lambda(value).Compile().DynamicInvoke());
            return true;
        }

        private static Expression Strip(Expression e)
        {
            return e.NodeType == ExpressionType.Convert ? ((UnaryExpression)e).Operand : e;
        }

        private static Column ColumnOf(Expression e, TableMapping map)
        {
            return Strip(e) is MemberExpression m && m.Expression is ParameterExpression
                ? map.Columns.FirstOrDefault(c => c.Property.Name == m.Member.Name) : null;
        }

        private static bool IsValue(Expression e)
        {
            e = Strip(e);
            return e is ConstantExpression || e is MemberExpression m && (m.Expression == null || IsValue(m.Expression));
        }

        private void Check(int rc, int expected)
        {
            if (rc != expected)
                throw global::SQLite.SQLiteException.New((global::SQLite.SQLite3.Result)rc, raw.sqlite3_errmsg(db.Handle).utf8_to_string());
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static bool IsInteger(Type t)
        {
            var code = Type.GetTypeCode(t);
            return code >= TypeCode.SByte && code <= TypeCode.UInt64;
        }

        private string Declaration(Column column)
        {
            var t = Nullable.GetUnderlyingType(column.Property.PropertyType) ?? column.Property.PropertyType;
            string type;
            if (t == typeof(string))
                type = "varchar";
            else if (t == typeof(byte[]))
                type = "blob";
            else if (t == typeof(double) || t == typeof(float) || t == typeof(decimal))
                type = "float";
            else if (t == typeof(DateTime))
                type = db.StoreDateTimeAsTicks ? "bigint" : "datetime";
            else if (t == typeof(bool) || IsInteger(t))
                type = "integer";
            else if (serializer != null && serializer.CanSerialize(t))
                type = "blob";
            else
                throw new NotSupportedException("No column type for " + t);

            var declaration = Quote(column.Name) + " " + type;
            if (column.IsPK)
                declaration += " primary key";
            if (column.IsAutoInc)
                declaration += " autoincrement";
            if (column.NotNull)
                declaration += " not null";
            if (column.Default != null)
                declaration += " default " + Literal(Store(column.Default.UsePropertyValue
                    ? column.Property.GetValue(Activator.CreateInstance(column.Property.ReflectedType, true))
                    : column.Default.Value));
            return declaration;
        }

        /// <summary>An attribute's default as an SQL literal (CREATE TABLE takes no parameters).</summary>
        private static string Literal(object stored)
        {
            switch (stored)
            {
                case long l:
                    return l.ToString(CultureInfo.InvariantCulture);
                case double d when !double.IsNaN(d):
                    return d.ToString("R", CultureInfo.InvariantCulture);
                case string s:
                    return "'" + s.Replace("'", "''") + "'";
                case byte[] b:
                    return "X'" + Convert.ToHexString(b) + "'";
                default:
                    return "null";
            }
        }

        /// <summary>A property value or argument as SQLite stores it: null, long, double, string or byte[].</summary>
        private object Store(object value)
        {
            if (value == null || value is string || value is byte[])
                return value;
            var t = value.GetType();
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean:
                    return (bool)value ? 1L : 0L;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case TypeCode.DateTime:
                    var date = (DateTime)value;
                    return db.StoreDateTimeAsTicks ? date.Ticks : (object)date.ToString(db.DateTimeStringFormat, CultureInfo.InvariantCulture);
            }
            if (IsInteger(t))
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (serializer != null && serializer.CanSerialize(t))
                return serializer.Serialize(value);
            throw new NotSupportedException("Cannot store " + t);
        }

        private static void Bind(sqlite3_stmt stmt, int index, object stored)
        {
            switch (stored)
            {
                case null:
                    raw.sqlite3_bind_null(stmt, index);
                    break;
                case long l:
                    raw.sqlite3_bind_int64(stmt, index, l);
                    break;
                case double d:
                    raw.sqlite3_bind_double(stmt, index, d);
                    break;
                case string s:
                    raw.sqlite3_bind_text(stmt, index, s);
                    break;
                case byte[] b:
                    raw.sqlite3_bind_blob(stmt, index, b);
                    break;
            }
        }

        /// <summary>
        /// Reads column i as the property type. SQLite keeps a NaN as NULL, so NULL reads back as NaN
        /// into a double or float, and as the type's default into other value types.
        /// </summary>
        private object Read(sqlite3_stmt stmt, int i, Type type)
        {
            var columnType = raw.sqlite3_column_type(stmt, i);
            if (columnType == raw.SQLITE_NULL)
            {
                if (type == typeof(double))
                    return double.NaN;
                if (type == typeof(float))
                    return float.NaN;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string))
                return raw.sqlite3_column_text(stmt, i).utf8_to_string();
            if (t == typeof(byte[]))
                return raw.sqlite3_column_blob(stmt, i).ToArray();
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean:
                    return raw.sqlite3_column_int64(stmt, i) != 0;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return Convert.ChangeType(raw.sqlite3_column_double(stmt, i), t, CultureInfo.InvariantCulture);
                case TypeCode.DateTime:
                    return columnType == raw.SQLITE_INTEGER
                        ? new DateTime(raw.sqlite3_column_int64(stmt, i))
                        : DateTime.Parse(raw.sqlite3_column_text(stmt, i).utf8_to_string(), CultureInfo.InvariantCulture);
            }
            if (t.IsEnum)
                return Enum.ToObject(t, raw.sqlite3_column_int64(stmt, i));
            if (IsInteger(t))
                return Convert.ChangeType(raw.sqlite3_column_int64(stmt, i), t, CultureInfo.InvariantCulture);
            if (serializer != null && serializer.CanSerialize(t))
                return serializer.Deserialize(raw.sqlite3_column_blob(stmt, i).ToArray(), t);
            throw new NotSupportedException("Cannot read " + t);
        }

        private TableMapping GetMapping(Type type)
        {
            lock (mappings)
            {
                if (!mappings.TryGetValue(type, out var map))
                {
                    var table = type.GetCustomAttribute<TableAttribute>(true);
                    // Properties marked with SQLite.Net's Ignore attribute are not skipped, so
                    // they become columns too, unlike SQLite.Net, which leaves them out of the
                    // mapping.
                    map = new TableMapping
                    {
                        TableName = string.IsNullOrEmpty(table?.Name) ? type.Name : table.Name,
                        Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                            .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                            .Select(p => new Column
                            {
                                Property = p,
                                Name = p.GetCustomAttribute<ColumnAttribute>(true)?.Name ?? p.Name,
                                IsPK = p.IsDefined(typeof(PrimaryKeyAttribute), true),
                                IsAutoInc = p.IsDefined(typeof(AutoIncrementAttribute), true),
                                NotNull = p.IsDefined(typeof(NotNullAttribute), true),
                                Default = p.GetCustomAttribute<DefaultAttribute>(true),
                                Indices = p.GetCustomAttributes<IndexedAttribute>(true).ToArray()
                            }).ToList()
                    };
                    map.PK = map.Columns.FirstOrDefault(c => c.IsPK);
                    mappings[type] = map;
                }
                return map;
            }
        }

        private class TableMapping
        {
            public string TableName;
            public List<Column> Columns;
            public Column PK;

            public Column Find(string name)
            {
                return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        private class Column
        {
            public PropertyInfo Property;
            public string Name;
            public bool IsPK;
            public bool IsAutoInc;
            public bool NotNull;
            public DefaultAttribute Default;
            public IndexedAttribute[] Indices;
        }
    }

    /// <summary>All rows of a table, read when enumerated; Count asks the database.</summary>
    public class TableQuery<T> : IEnumerable<T>
    {
        private readonly SQLiteConnection connection;
        private readonly string table;

        internal TableQuery(SQLiteConnection connection, string table)
        {
            this.connection = connection;
            this.table = table;
        }

        public int Count()
        {
            return connection.ExecuteScalar<int>("select count(*) from " + table);
        }

        /// <summary>
        /// Enumeration reads every row. With no Where, OrderBy or Take of its own, LINQ calls on
        /// this query bind to Enumerable and filter in memory, unlike SQLite.Net's TableQuery,
        /// which builds them into SQL.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return connection.Query<T>("select * from " + table).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
