using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.Ocsp;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Citanie odpovede OCSP ulozenej v podpise alebo kontajneri.
    /// </summary>
    internal static class Ocsp
    {
        /// <summary>
        /// The BasicOCSPResponse of the data, given either as a whole OCSPResponse or as a bare
        /// BasicOCSPResponse.
        /// </summary>
        public static BasicOcspResponse GetBasicOcspResponse(byte[] ocspData)
        {
            Asn1Sequence seq = Asn1Sequence.GetInstance(Asn1Object.FromByteArray(ocspData));
            // OCSPResponse ::= SEQUENCE { responseStatus ENUMERATED, responseBytes [0] EXPLICIT ... }
            if (seq[0] is DerEnumerated)
            {
                ResponseBytes rb = OcspResponse.GetInstance(seq).ResponseBytes;
                return BasicOcspResponse.GetInstance(Asn1Object.FromByteArray(rb.Response.GetOctets()));
            }
            return BasicOcspResponse.GetInstance(seq);
        }
    }
}
