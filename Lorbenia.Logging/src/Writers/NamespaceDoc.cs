namespace Lorbenia.Logging.Writers
{
    /// <summary>
    /// <p>The Lorbenia.Logging.Writers namespace contains types that are necessary 
    /// to customize standard log activity, i.e. <see cref="ILogWriter"/>.
    /// </p>
    /// </summary>
    class NamespaceDoc
    {
    }
}
