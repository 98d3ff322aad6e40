#if !NETCF_2_0

using System;

namespace Lorbenia.Beldebex.BCCrypto.X509
{
    internal interface IX509Extension
	{
		Lorbenia.Beldebex.BCCrypto.Utilities.Collections.ISet GetCriticalExtensionOids();
		Lorbenia.Beldebex.BCCrypto.Utilities.Collections.ISet GetNonCriticalExtensionOids();

		/// <returns>An octet string object or null if the extension is not present.</returns>
		[Obsolete("Use version taking a DerObjectIdentifier instead")]
		Lorbenia.Beldebex.BCCrypto.Asn1.Asn1OctetString GetExtensionValue(string oid);

		/// <returns>An octet string object or null if the extension is not present.</returns>
		Lorbenia.Beldebex.BCCrypto.Asn1.Asn1OctetString GetExtensionValue(Lorbenia.Beldebex.BCCrypto.Asn1.DerObjectIdentifier oid);
    }
}
#endif
