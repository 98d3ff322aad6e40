namespace Lorbenia.Beldebex.WebSocketSharp
{
  /// <summary>
  /// Indicates the method of the data compression used for the WebSocket connection.
  /// </summary>
  public enum CompressionMethod : byte
  {
    /// <summary>
    /// Indicates non compression.
    /// </summary>
    None,
    /// <summary>
    /// Indicates using DEFLATE.
    /// </summary>
    Deflate
  }
}
