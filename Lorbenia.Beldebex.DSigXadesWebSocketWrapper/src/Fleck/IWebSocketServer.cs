/*
 * A disposable server whose Start takes a callback applied to each connection.
 */
using System;

namespace Lorbenia.Beldebex.Fleck
{
    internal interface IWebSocketServer: IDisposable
    {
        void Start(Action<IWebSocketConnection> config);
    }
}
