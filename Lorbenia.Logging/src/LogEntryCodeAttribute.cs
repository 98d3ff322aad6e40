/*
 * Overrides Code parts for a class or method; on a method, SkipFrame decides whether that frame is
 * passed over.
 */
namespace Lorbenia.Logging
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class LogEntryCodeAttribute : Attribute
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
        public bool SkipFrame { get; set; }
    }
}
