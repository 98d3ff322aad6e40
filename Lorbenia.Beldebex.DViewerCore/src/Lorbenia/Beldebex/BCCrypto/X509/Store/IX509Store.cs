#if !NETCF_2_0

using System.Collections;

namespace Lorbenia.Beldebex.BCCrypto.X509.Store
{
    /// <remarks>
    /// In .Net framework, retrieving supplementary data items is done using the
    /// Microsoft.X509.Store.IX509Store collection of classes. This system differs enough from
    /// our current infrastructure that we'll just go with retrieving things using
    /// overloads that allow extra information.
    /// </remarks>
    internal interface IX509Store
    {
        ICollection GetMatches(IX509Selector selector);
    }
}
#endif
