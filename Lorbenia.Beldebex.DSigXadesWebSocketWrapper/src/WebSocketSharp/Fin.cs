/*
 * A frame's FIN bit: Final (1) marks a message's last fragment.
 */
namespace Lorbenia.Beldebex.WebSocketSharp
{
  internal enum Fin : byte
  {
    More = 0,
    Final = 1
  }
}
