namespace Lorbenia.Beldebex.WebSocketSharp
{
  /// <summary>
  /// Specifies the logging level.
  /// </summary>
  public enum LogLevel
  {
    /// <summary>
    /// Specifies the 'trace' level.
    /// </summary>
    Trace,
    /// <summary>
    /// Specifies the 'debug' level.
    /// </summary>
    Debug,
    /// <summary>
    /// Specifies the 'info' level.
    /// </summary>
    Info,
    /// <summary>
    /// Specifies the 'warn' level.
    /// </summary>
    Warn,
    /// <summary>
    /// Specifies the 'error' level.
    /// </summary>
    Error,
    /// <summary>
    /// Specifies the 'fatal' level.
    /// </summary>
    Fatal
  }
}
