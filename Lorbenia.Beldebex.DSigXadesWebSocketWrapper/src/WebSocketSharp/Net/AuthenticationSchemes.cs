using System;

namespace Lorbenia.Beldebex.WebSocketSharp.Net
{
  /// <summary>
  /// Contains the values of the HTTP authentication schemes.
  /// </summary>
  [Flags]
  public enum AuthenticationSchemes
  {
    /// <summary>
    /// Indicates that no authenticaion is allowed.
    /// </summary>
    None = 0,
    /// <summary>
    /// Indicates digest authentication.
    /// </summary>
    Digest = 1,
    /// <summary>
    /// Indicates basic authentication.
    /// </summary>
    Basic = 8,
    /// <summary>
    /// Indicates anonymous authentication.
    /// </summary>
    Anonymous = 0x8000
  }
}
