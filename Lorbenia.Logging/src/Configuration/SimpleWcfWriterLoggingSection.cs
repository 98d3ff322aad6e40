/*
 * Writer section whose type defaults to the SimpleWcfWriter type name; endpoint holds the client
 * endpoint configuration name that SimpleWcfWriter passes to its Client.
 */
namespace Lorbenia.Logging.Configuration
{
    using System.Configuration;

    public class SimpleWcfWriterLoggingSection : LoggingSection
    {
        [ConfigurationProperty("type", DefaultValue = "Lorbenia.Logging.Writers.SimpleWcfWriter")]
        public override string Type
        {
            get { return (string)this["type"]; }
        }

        [ConfigurationProperty("endpoint")]
        public string Endpoint
        {
            get { return (string)this["endpoint"]; }
        }
    }
}
