namespace Lorbenia.Beldebex.WebSocketSharp
{
  /// <summary>
  /// Indicates whether the binary data is sorted in big-endian or little-endian.
  /// </summary>
  public enum ByteOrder
  {
    /// <summary>
    /// Indicates little-endian.
    /// </summary>
    Little,
    /// <summary>
    /// Indicates big-endian.
    /// </summary>
    Big
  }
}
