using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigner.Cache.Utility
{
    public class EntityMapper
    {
        /// <summary>
        /// Reads the reader to its end and makes one T per row from the columns named like the
        /// properties marked with DbColumn. DBNull leaves a property at its default.
        /// </summary>
        public IList<T> Map<T>(SQLiteDataReader reader) where T : class, new()
        {
            IList<T> result = new List<T>();

            while (reader.Read())
            {
                T entity = new T();

                foreach (PropertyInfo property in DbColumns(typeof(T)))
                {
                    object value = reader[property.Name];
                    if (value == DBNull.Value)
                    {
                        continue;
                    }
                    // The Convert flag runs the value through Convert.ChangeType to the property
                    // type, e.g. an Int64 column value into an int property.
                    if (((DbColumnAttribute)Attribute.GetCustomAttribute(property, typeof(DbColumnAttribute))).Convert)
                    {
                        value = Convert.ChangeType(value, property.PropertyType);
                    }
                    property.SetValue(entity, value, null);
                }

                result.Add(entity);
            }

            return result;
        }

        internal static List<PropertyInfo> DbColumns(Type type)
        {
            return type.GetProperties().Where(p => Attribute.GetCustomAttribute(p, typeof(DbColumnAttribute)) != null).ToList();
        }
    }
}
