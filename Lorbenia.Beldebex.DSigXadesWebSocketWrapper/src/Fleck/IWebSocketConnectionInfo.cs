/*
 * Read-only details of one WebSocket connection: origin, host, path, client address and port,
 * cookies, headers, requested and negotiated subprotocols, and an identifying Guid.
 */
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.Fleck
{
    internal interface IWebSocketConnectionInfo
    {
        String SubProtocol { get; }
        String Origin { get; }
        String Host { get; }
        String Path { get; }
        String ClientIpAddress { get; }
        Int32 ClientPort { get; }
        IDictionary<String, String> Cookies { get; }
        IDictionary<String, String> Headers { get; }
        System.Guid Id { get; }
        String NegotiatedSubProtocol { get; }
    }
}
