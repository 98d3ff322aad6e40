using System.Collections;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;

namespace Lorbenia.Beldebex.DViewerCore
{
    /// <summary>
    /// BouncyCastle calls made in the form of an earlier BouncyCastle version.
    /// </summary>
    internal static class BcExtensions
    {
        /// <summary>
        /// The values of the given attribute of a name, e.g. its common names (X509Name.GetValueList).
        /// </summary>
        public static ArrayList GetValues(this X509Name name, DerObjectIdentifier oid)
        {
            return new ArrayList(name.GetValueList(oid));
        }
    }
}
