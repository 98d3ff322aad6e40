/*
 * A frame's mask bit: On (1) means the payload is masked.
 */
namespace Lorbenia.Beldebex.WebSocketSharp
{
  internal enum Mask : byte
  {
    Off = 0,
    On = 1
  }
}
