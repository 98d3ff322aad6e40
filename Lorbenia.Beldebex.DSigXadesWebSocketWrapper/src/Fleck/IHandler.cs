/*
 * Protocol handler contract: builds handshake bytes, consumes received bytes, and frames text,
 * binary, ping, pong and close messages into bytes.
 */
using System.Collections.Generic;

namespace Lorbenia.Beldebex.Fleck
{
    internal interface IHandler
    {
        byte[] CreateHandshake(string subProtocol = null);
        void Receive(IEnumerable<byte> data);
        byte[] FrameText(string text);
        byte[] FrameBinary(byte[] bytes);
        byte[] FramePing(byte[] bytes);
        byte[] FramePong(byte[] bytes);
        byte[] FrameClose(int code);
    }
}
