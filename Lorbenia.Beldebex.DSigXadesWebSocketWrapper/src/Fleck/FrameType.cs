/*
 * Frame opcodes, with the numeric values the WebSocket protocol assigns.
 */
namespace Lorbenia.Beldebex.Fleck
{
    internal enum FrameType : byte
    {
        Continuation = 0x00,
        Text = 0x01,
        Binary = 0x02,
        Close = 0x08,
        Ping = 0x09,
        Pong = 0x0a
    }
}
