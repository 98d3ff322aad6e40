/*
 * Marks a class whose callers, not itself, are reported as Source.
 */
namespace Lorbenia.Logging
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class LogEntrySourceAttribute : Attribute
    {
    }
}
