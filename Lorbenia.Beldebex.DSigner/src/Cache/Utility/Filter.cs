using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;

namespace Lorbenia.Beldebex.DSigner.Cache.Utility
{
    /// <summary>
    /// Builds a select for the table named after T, with one equality clause per Add call. Values
    /// go to the command as parameters (@p0, @p1, ...); a null value matches NULL.
    /// </summary>
    public class Filter<T> where T : class, new()
    {
        private readonly StringBuilder _Query;
        private readonly Dictionary<string, object> _Parameters;

        public Filter()
        {
            _Query = new StringBuilder();
            _Parameters = new Dictionary<string, object>();
            EntityName = typeof(T).Name;
        }

        public void Add(Expression<Func<T, object>> memberExpression, object memberValue)
        {
            if (_Query.Length > 0)
            {
                _Query.Append(" AND ");
            }

            if (memberValue == null)
            {
                _Query.Append(NameOf(memberExpression) + " IS NULL");
            }
            else
            {
                string parameterName = "@p" + _Parameters.Count;
                _Query.Append(NameOf(memberExpression) + " = " + parameterName);
                _Parameters.Add(parameterName, memberValue);
            }
        }

        public string EntityName { get; private set; }

        public string Query
        {
            get { return "SELECT * FROM " + EntityName + (_Query.Length == 0 ? string.Empty : " WHERE " + _Query.ToString()); }
        }

        public IDictionary<string, object> Parameters
        {
            get { return _Parameters; }
        }

        private string NameOf(Expression<Func<T, object>> exp)
        {
            var body = exp.Body as MemberExpression;
            // A value-type member in an object lambda is wrapped in a Convert node.
            if (body == null)
            {
                body = ((UnaryExpression)exp.Body).Operand as MemberExpression;
            }
            return body.Member.Name;
        }
    }
}
