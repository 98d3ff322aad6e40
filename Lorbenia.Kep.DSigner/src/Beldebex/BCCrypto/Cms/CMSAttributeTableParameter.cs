using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	/// <summary>
	/// Keys of the parameters passed to a CmsAttributeTableGenerator.
	/// </summary>
	internal enum CmsAttributeTableParameter
	{
		/// <summary>
		/// These values are used as keys of the parameters dictionary, so they must stay unique and
		/// stable.
		/// </summary>
		ContentType = 0,

		Digest = 1,

		/// <summary>
		/// A signature point for a time stamp.
		/// </summary>
		Signature = 2,

		/// <summary>
		/// The digest algorithm identifier.
		/// </summary>
		DigestAlgorithmIdentifier = 3
	}
}
