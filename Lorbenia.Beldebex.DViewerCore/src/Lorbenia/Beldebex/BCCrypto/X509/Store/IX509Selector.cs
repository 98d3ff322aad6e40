#if !NETCF_2_0

using System;

namespace Lorbenia.Beldebex.BCCrypto.X509.Store
{
    internal interface IX509Selector
        : ICloneable
    {
        bool Match(object obj);
    }
}
#endif
