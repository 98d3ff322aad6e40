/*
 * Writer section whose type attribute defaults to the SimpleDbWriter type name when omitted, plus
 * a connectionString attribute read as given.
 */
namespace Lorbenia.Logging.Configuration
{
    using System;
    using System.Configuration;

    public class SimpleDbWriterLoggingSection : LoggingSection
    {
        [ConfigurationProperty("type", DefaultValue = "Lorbenia.Logging.Writers.SimpleDbWriter")]
        public override string Type
        {
            get { return (string)this["type"]; }
        }

        [ConfigurationProperty("connectionString")]
        public string ConnectionString
        {
            get { return (string)this["connectionString"]; }
        }
    }
}
