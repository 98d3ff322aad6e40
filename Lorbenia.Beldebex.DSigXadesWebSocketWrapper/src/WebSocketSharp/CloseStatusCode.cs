namespace Lorbenia.Beldebex.WebSocketSharp
{
  /// <summary>
  /// Sent on the wire as a 16-bit big-endian number, so only values up to 65535 fit. 1004, 1005,
  /// 1006 and 1015 must never be placed in a Close frame. They only describe local conditions.
  /// </summary>
  public enum CloseStatusCode : ushort
  {
    /// <summary>
    /// Equivalent to close status 1000. Indicates normal close.
    /// </summary>
    Normal = 1000,
    /// <summary>
    /// Equivalent to close status 1001. Indicates that an endpoint is "going away".
    /// </summary>
    Away = 1001,
    /// <summary>
    /// Equivalent to close status 1002. Indicates that an endpoint
    /// terminated the connection due to a protocol error.
    /// </summary>
    ProtocolError = 1002,
    /// <summary>
    /// Equivalent to close status 1003. Indicates that an endpoint terminated the connection
    /// because it has received a type of data that it cannot accept.
    /// </summary>
    UnsupportedData = 1003,
    /// <summary>
    /// Equivalent to close status 1004. Still undefined, a reserved value.
    /// </summary>
    Undefined = 1004,
    /// <summary>
    /// Equivalent to close status 1005 (NoStatus). Indicates that no close status code was
    /// actually present.
    /// </summary>
    NoStatus = 1005,
    /// <summary>
    /// Equivalent to close status 1006 (Abnormal). Indicates abnormal close.
    /// </summary>
    Abnormal = 1006,
    /// <summary>
    /// Equivalent to close status 1007. Indicates that an endpoint terminated the connection
    /// because it has received inconsistent data.
    /// </summary>
    InvalidData = 1007,
    /// <summary>
    /// Equivalent to close status 1008. Indicates that an endpoint terminated the connection
    /// because it has received message that violates its policy.
    /// </summary>
    PolicyViolation = 1008,
    /// <summary>
    /// Equivalent to close status 1009. Indicates that an endpoint terminated the connection
    /// because it has received a huge message that exceeds its processing capacity.
    /// </summary>
    TooBig = 1009,
    /// <summary>
    /// Equivalent to close status 1010 (MandatoryExtension). Indicates that a client terminated
    /// the connection because it has expected that the connected server would negotiate
    /// one or more extensions.
    /// </summary>
    MandatoryExtension = 1010,
    /// <summary>
    /// Equivalent to close status 1011. Indicates that a server terminated the connection
    /// because it has encountered an unexpected condition preventing it from fulfilling
    /// the request from the client.
    /// </summary>
    ServerError = 1011,
    /// <summary>
    /// Equivalent to close status 1015 (TlsHandshakeFailure). Indicates that the TLS handshake
    /// failed for some reasons.
    /// </summary>
    TlsHandshakeFailure = 1015
  }
}
