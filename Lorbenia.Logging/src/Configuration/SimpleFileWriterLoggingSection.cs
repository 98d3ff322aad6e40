/*
 * Writer section for the file writer: type defaults to the SimpleFileWriter type name, and path,
 * flavor and application are read from attributes.
 */
namespace Lorbenia.Logging.Configuration
{
    using System;
    using System.Configuration;

    public class SimpleFileWriterLoggingSection : LoggingSection
    {
        [ConfigurationProperty("type", DefaultValue = "Lorbenia.Logging.Writers.SimpleFileWriter")]
        public override string Type
        {
            get { return (string)this["type"]; }
        }

        [ConfigurationProperty("path")]
        public string Path
        {
            get { return (string)this["path"]; }
        }

        [ConfigurationProperty("flavor")]
        public string Flavor
        {
            get { return (string)this["flavor"]; }
            // Flavor and Application also have setters that write into the section's property
            // collection, while Type and Path are read-only here.
            set { this["flavor"] = value; }
        }

        [ConfigurationProperty("application")]
        public string Application
        {
            get { return (string)this["application"]; }
            set { this["application"] = value; }
        }
    }
}
