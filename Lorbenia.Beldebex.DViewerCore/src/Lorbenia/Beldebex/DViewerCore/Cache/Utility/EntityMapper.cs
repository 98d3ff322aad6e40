/*
 * Turns the rows of an SQLite reader into objects. Map reads the reader to its end and builds one
 * new T per row. It fills each property marked with DbColumnAttribute from the column that has the
 * property's name. Properties without the attribute stay at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;

namespace Lorbenia.Beldebex.DViewerCore.Cache.Utility
{
    class EntityMapper
    {
        public EntityMapper()
        {
        }

        public IList<T> Map<T>(SQLiteDataReader reader) where T : class, new()
        {
            IList<T> lstRetorno = new List<T>();

            while (reader.Read())
            {
                T OjbRetorno = new T();

                // Each row repeats this reflection scan over T's properties.
                foreach (var propriedadeObject in OjbRetorno.GetType().GetProperties().
                    Where(p => p.GetCustomAttributes(true).FirstOrDefault(x => x.GetType() == typeof(DbColumnAttribute)) != null).ToList())
                {
                    try
                    {
                        var att = Attribute.GetCustomAttribute(propriedadeObject, typeof(DbColumnAttribute));

                        if (att != null)
                        {
                            // SetValue needs the column value to match the property type exactly.
                            // With Convert set, ChangeType first turns, for example, a long 5 into
                            // an int 5 for an int property.
                            if (((DbColumnAttribute)att).Convert)
                            {
                                // DBNull leaves the property at its default, such as null for a
                                // string or 0 for an int, instead of failing.
                                if (reader[propriedadeObject.Name] != DBNull.Value)
                                {
                                    propriedadeObject.SetValue(OjbRetorno, Convert.ChangeType(reader[propriedadeObject.Name], propriedadeObject.PropertyType), null);
                                }
                                // continue skips the raw assignment below, so a converted value is
                                // not assigned a second time.
                                continue;
                            }
                            if (reader[propriedadeObject.Name] != DBNull.Value)
                            {
                                propriedadeObject.SetValue(OjbRetorno, reader[propriedadeObject.Name], null);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                lstRetorno.Add(OjbRetorno);
            }

            return lstRetorno;
        }
    }
}
