using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigner.Cache.Utility
{
    /// <summary>
    /// Table access for the model T: the table is named after T and has one column per property
    /// marked with DbColumn. Each call opens its own connection.
    /// </summary>
    public class BaseService<T> where T : class, new()
    {
        private readonly string _ConnectionString;

        public BaseService(string connectionString)
        {
            _ConnectionString = connectionString;
        }

        /// <summary>
        /// Only the bare type name is used, so two models named alike in different namespaces share
        /// a table.
        /// </summary>
        private string TableName
        {
            get { return typeof(T).Name; }
        }

        /// <summary>
        /// Creates an empty database file at databasePath.
        /// </summary>
        public bool InitDatabase(string databasePath)
        {
            // CreateFile replaces any file at that path with an empty one.
            SQLiteConnection.CreateFile(databasePath);
            return File.Exists(databasePath);
        }

        /// <summary>
        /// Creates one table per model type.
        /// </summary>
        public void CreateDatabase(Type[] types)
        {
            foreach (Type type in types)
            {
                List<string> columns = new List<string>();
                foreach (PropertyInfo property in EntityMapper.DbColumns(type))
                {
                    DbColumnAttribute column = (DbColumnAttribute)Attribute.GetCustomAttribute(property, typeof(DbColumnAttribute));
                    // UNIQUE is dropped on the primary key, which is unique already. SQLite allows
                    // AUTOINCREMENT only on an INTEGER PRIMARY KEY. For example, CrlId gives
                    // "CrlId INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL".
                    columns.Add(property.Name + " " + SqlType(property.PropertyType)
                        + (column.IsPrimary ? " PRIMARY KEY" : string.Empty)
                        + (column.IsIdentity ? " AUTOINCREMENT" : string.Empty)
                        + (column.IsNotNull ? " NOT NULL" : string.Empty)
                        + (column.IsUnique && !column.IsPrimary ? " UNIQUE" : string.Empty));
                }
                // There is no IF NOT EXISTS, so an existing table throws. Tables created earlier
                // in the loop stay, because no transaction spans the calls.
                Execute(string.Format("CREATE TABLE {0} ({1})", type.Name, string.Join(", ", columns)), null);
            }
        }

        /// <summary>
        /// Inserts the entity and returns its new row ID. The identity column is left to the
        /// database.
        /// </summary>
        public long Add(T entity)
        {
            return Insert("INSERT", entity);
        }

        /// <summary>
        /// Like Add, but a row that clashes on a unique column is replaced.
        /// </summary>
        public long Replace(T entity)
        {
            return Insert("INSERT OR REPLACE", entity);
        }

        public int Update(T entity)
        {
            PropertyInfo key = PrimaryKey();
            // Every other column is written, so properties left at their defaults overwrite stored
            // values.
            List<PropertyInfo> columns = EntityMapper.DbColumns(typeof(T)).Where(p => p != key).ToList();
            Dictionary<string, object> parameters = columns.ToDictionary(p => "@" + p.Name, p => p.GetValue(entity, null));
            parameters.Add("@" + key.Name, key.GetValue(entity, null));
            // Returns 0 when no row has the key; nothing is inserted then.
            return Execute(string.Format("UPDATE {0} SET {1} WHERE {2} = @{2}", TableName, string.Join(", ", columns.Select(p => p.Name + " = @" + p.Name)), key.Name), parameters);
        }

        /// <summary>
        /// Deletes the rows that match the where clause.
        /// </summary>
        public int Delete(string where)
        {
            // The clause is pasted in as is and takes no parameters. An empty clause leaves a bare
            // WHERE, and the statement fails.
            return Execute(string.Format("DELETE FROM {0} WHERE {1}", TableName, where), null);
        }

        public IList<T> GetAll()
        {
            return Query(string.Format("SELECT * FROM {0}", TableName), null);
        }

        /// <summary>
        /// Returns null when no row has the ID.
        /// </summary>
        public T GetById(long id)
        {
            // FirstOrDefault gives the null the summary promises.
            return Query(string.Format("SELECT * FROM {0} WHERE {1} = @id", TableName, PrimaryKey().Name), new Dictionary<string, object> { { "@id", id } }).FirstOrDefault();
        }

        public IList<T> Find(Filter<T> filter)
        {
            // The filter supplies the whole statement, and its columns are mapped onto T.
            return Query(filter.Query, filter.Parameters);
        }

        private long Insert(string verb, T entity)
        {
            PropertyInfo key = PrimaryKey();
            // An identity key is left to SQLite; a key without IsIdentity is inserted as given.
            List<PropertyInfo> columns = EntityMapper.DbColumns(typeof(T)).Where(p => !(p == key && IsIdentity(p))).ToList();
            Dictionary<string, object> parameters = columns.ToDictionary(p => "@" + p.Name, p => p.GetValue(entity, null));
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = Command(connection, string.Format("{0} INTO {1} ({2}) VALUES ({3}); SELECT last_insert_rowid();", verb, TableName, string.Join(", ", columns.Select(p => p.Name)), string.Join(", ", parameters.Keys)), parameters))
            {
                // last_insert_rowid runs on the same connection. After INSERT OR REPLACE it is the
                // new row's ID, and the replaced row's ID no longer exists.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        private IList<T> Query(string sql, IDictionary<string, object> parameters)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = Command(connection, sql, parameters))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                // The reader is disposed on return, so Map must read every row before then.
                return new EntityMapper().Map<T>(reader);
            }
        }

        private int Execute(string sql, IDictionary<string, object> parameters)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = Command(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// There is one connection per call, so successive calls are not atomic together.
        /// </summary>
        private SQLiteConnection Open()
        {
            SQLiteConnection connection = new SQLiteConnection(_ConnectionString);
            connection.Open();
            return connection;
        }

        private static SQLiteCommand Command(SQLiteConnection connection, string sql, IDictionary<string, object> parameters)
        {
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value);
                }
            }
            return command;
        }

        private static PropertyInfo PrimaryKey()
        {
            // First throws when T has no property marked IsPrimary.
            return EntityMapper.DbColumns(typeof(T)).First(p => ((DbColumnAttribute)Attribute.GetCustomAttribute(p, typeof(DbColumnAttribute))).IsPrimary);
        }

        private static bool IsIdentity(PropertyInfo property)
        {
            return ((DbColumnAttribute)Attribute.GetCustomAttribute(property, typeof(DbColumnAttribute))).IsIdentity;
        }

        private static string SqlType(Type type)
        {
            // int and long both map to SQLite's 64-bit INTEGER.
            if (type == typeof(long) || type == typeof(int))
            {
                return "INTEGER";
            }
            if (type == typeof(DateTime))
            {
                return "DATETIME";
            }
            if (type == typeof(byte[]))
            {
                return "BLOB";
            }
            // Any other type, string included, becomes TEXT.
            return "TEXT";
        }
    }
}
