/*
 * Abstract base for writer sections; subclasses override Type to supply their own default writer
 * type name.
 */
namespace Lorbenia.Logging.Configuration
{
    using System;
    using System.Configuration;

    using Common;

    public abstract class LoggingSection : ConfigurationSection
    {
        [ConfigurationProperty("type")]
        public virtual string Type
        {
            get { return (string)this["type"]; }
        }
    }
}
