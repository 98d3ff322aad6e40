/*
 * Read-only signature settings: a FormatPodpisu profile, a DigitalnyOdtlacok digest, a policy
 * string, and an ID, URI and description for each of two groups, DataEnvelope and DataSignatures.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface ISignatureProperties
    {
        FormatPodpisu SignatureProfile { get; }
        DigitalnyOdtlacok DigestAlg { get; }
        string SigPolicy { get; }

        string DataEnvelopeID { get; }
        string DataEnvelopeUri { get; }
        string DataEnvelopeDescription { get; }

        string DataSignaturesID { get; }
        string DataSignaturesUri { get; }
        string DataSignaturesDescription { get; }
    }
}
