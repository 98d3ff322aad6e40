using System;

namespace Lorbenia.Beldebex.WebSocketSharp.Net
{
  /// <summary>
  /// Provides the HTTP header types.
  /// </summary>
  [Flags]
  internal enum HttpHeaderType
  {
    /// <summary>
    /// Indicates that the header is unspecified.
    /// </summary>
    Unspecified = 0,
    /// <summary>
    /// Indicates that the header is for a request.
    /// </summary>
    Request = 1,
    /// <summary>
    /// Indicates that the header is for a response.
    /// </summary>
    Response = 1 << 1,
    /// <summary>
    /// Indicates that the value of the header must be treated carefully.
    /// </summary>
    Restricted = 1 << 2,
    /// <summary>
    /// Indicates that the header can have multiple values.
    /// </summary>
    MultiValue = 1 << 3,
    /// <summary>
    /// Indicates that the header can have multiple values in a request.
    /// </summary>
    MultiValueInRequest = 1 << 4,
    /// <summary>
    /// Indicates that the header can have multiple values in a response.
    /// </summary>
    MultiValueInResponse = 1 << 5
  }
}
