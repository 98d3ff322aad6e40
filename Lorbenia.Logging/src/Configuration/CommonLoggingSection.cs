/*
 * Configuration section exposing the shared "application" attribute, whose declared DefaultValue
 * is null.
 */
namespace Lorbenia.Logging.Configuration
{
    using System.Configuration;
    using System.Diagnostics.CodeAnalysis;

    public class CommonLoggingSection : ConfigurationSection, ICommonLoggingSection
    {
        [ConfigurationProperty("application", DefaultValue = null)]
        public virtual string Application
        {
            get
            {
                return (string)this["application"];
            }
        }
    }
}
