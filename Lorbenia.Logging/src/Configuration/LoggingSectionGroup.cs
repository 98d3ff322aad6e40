/*
 * Section group that looks up its traceLog, businessLog and common child sections by the name
 * constants and casts each to its expected type.
 */
namespace Lorbenia.Logging.Configuration
{
    using System.Configuration;

    public sealed class LoggingSectionGroup : ConfigurationSectionGroup
    {
        public const string TraceLogSectionName = "traceLog";
        public const string BusinessLogSectionName = "businessLog";
        public const string CommonSectionName = "common";

        public LoggingSection TraceLog
        {
            get
            {
                // A section registered under this name with another type makes the cast throw
                // InvalidCastException.
                return (LoggingSection)this.Sections.Get(TraceLogSectionName);
            }
        }

        public LoggingSection BusinessLog
        {
            get
            {
                return (LoggingSection)this.Sections.Get(BusinessLogSectionName);
            }
        }

        public ICommonLoggingSection Common
        {
            get
            {
                return (ICommonLoggingSection)this.Sections.Get(CommonSectionName);
            }
        }
    }
}
