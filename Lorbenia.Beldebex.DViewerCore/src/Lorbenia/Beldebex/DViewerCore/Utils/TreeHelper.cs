using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.X509.Store;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
}
