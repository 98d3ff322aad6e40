/*
 * Builds a CMS attribute table from an untyped dictionary of parameters.
 */
using System.Collections;
using Lorbenia.Beldebex.BCCrypto.Asn1.Cms;

namespace Lorbenia.Beldebex.BCCrypto.Cms
{
	internal interface CmsAttributeTableGenerator
	{
		AttributeTable GetAttributes(IDictionary parameters);
	}
}
