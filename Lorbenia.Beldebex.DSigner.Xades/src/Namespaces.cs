// The namespaces that IXadesSig.cs, IXadesBpSig.cs and XadesSig.cs import. None of their types is
// in the sources: Extension and the time-stamp classes stand in Lorbenia.Beldebex.DSigner.Xades,
// which every one of those files sees.
namespace Lorbenia.Beldebex.DSigner.Common.Conversions
{
}

namespace Lorbenia.Beldebex.DSigner.Xades.ASN1
{
}
