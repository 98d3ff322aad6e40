/*
 * Adds one category name to entries created from the marked class or method; it can be repeated.
 */
namespace Lorbenia.Logging
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class LogEntryCategoryAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
