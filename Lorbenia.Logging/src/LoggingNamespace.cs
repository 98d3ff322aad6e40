namespace Lorbenia.Logging
{
    /// <summary>
    /// XML and data contract namespace of the logging types; the same value as
    /// <see cref="Constants.Serialization.NamespaceUri"/>.
    /// </summary>
    public static class LoggingNamespace
    {
        public const string Namespace = Constants.Serialization.NamespaceUri;
    }
}
