using System;
using Lorbenia.Kep.DSigner.Digest;

namespace Lorbenia.Kep.DSigner.Xades.Utils
{
    /// <summary>
    /// Pomocne funkcie pre XAdES
    /// </summary>
    internal class Tools
    {
        /// <summary>
        /// URI of the RSA signature algorithm (the signers of this library sign with RSA) for the
        /// digest algorithm; unknown algorithms return "".
        /// </summary>
        public static string GetSignatureAlgUri(DigestAlgs digestAlg)
        {
            string result = "";
            switch (digestAlg)
            {
            case DigestAlgs.SHA1:
                result = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
                break;
            case DigestAlgs.SHA256:
                result = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                break;
            case DigestAlgs.SHA384:
                result = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384";
                break;
            case DigestAlgs.SHA512:
                result = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512";
                break;
            case DigestAlgs.SHA3_256:
                result = "urn:oid:2.16.840.1.101.3.4.3.14";
                break;
            case DigestAlgs.SHA3_384:
                result = "urn:oid:2.16.840.1.101.3.4.3.15";
                break;
            case DigestAlgs.SHA3_512:
                result = "urn:oid:2.16.840.1.101.3.4.3.16";
                break;
            }
            return result;
        }
    }
}
