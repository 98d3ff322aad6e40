/*
 * Builds a text filter over an entity type. Each Add call appends one condition, naming a member
 * picked by a lambda together with its value. Query wraps all the conditions with the type name
 * through resource templates. Conditions build up in one StringBuilder, so the order of Add calls
 * sets the order of the conditions.
 */
using System;
using System.Linq.Expressions;
using System.Text;

namespace Lorbenia.Beldebex.DViewerCore.Cache.Utility
{
    class Filter<T> : IFilter<T> where T : class, new()
    {
        private readonly StringBuilder _Query;

        public Filter()
        {
            _Query = new StringBuilder();
            EntityName = typeof(T).Name;
        }

        public void Add(Expression<Func<T, object>> memberExpression, object memberValue)
        {
            // A separator goes in only between conditions, so the first Add adds none.
            if (_Query.ToString() != string.Empty)
            {
                _Query.Append(StringResources.ResolveString(1964101699));
            }

            // Null values use a fixed resource text. Other values are turned into strings with
            // each single quote doubled, so O'Hara becomes O''Hara.
            _Query.Append(string.Format(StringResources.ResolveString(1964101727), NameOf(memberExpression), memberValue == null ? StringResources.ResolveString(1964168299) : string.Format(StringResources.ResolveString(1964105424), memberValue.ToString().Replace("'", "''"))));
        }

        public string EntityName { get; private set; }

        public string Query
        {
            // With no conditions the joining text is left out as well, and the template gets only
            // the entity name.
            get { return string.Format(StringResources.ResolveString(1964101740), EntityName, _Query.ToString() == string.Empty ? string.Empty : StringResources.ResolveString(1964101633), _Query.ToString()); }
        }

        private string NameOf(Expression<Func<T, object>> exp)
        {
            var body = exp.Body as MemberExpression;
            // Value-type members such as an int Id are boxed to object, so the body is a Convert
            // node that wraps the member access.
            if (body == null)
            {
                body = ((UnaryExpression)exp.Body).Operand as MemberExpression;
            }
            return body.Member.Name;
        }
    }
}
