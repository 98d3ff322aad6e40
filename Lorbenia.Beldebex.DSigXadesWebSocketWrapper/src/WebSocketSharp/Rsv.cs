/*
 * The value of a frame's reserved bit: On is 1, Off is 0.
 */
namespace Lorbenia.Beldebex.WebSocketSharp
{
  internal enum Rsv : byte
  {
    Off = 0,
    On = 1
  }
}
