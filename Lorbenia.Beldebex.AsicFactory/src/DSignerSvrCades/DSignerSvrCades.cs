using System.Collections.Generic;
using Lorbenia.Beldebex.AsicFactory;
using Lorbenia.Beldebex.AsicFactory.Utils;

namespace Lorbenia.Beldebex.DSignerSvrCades
{
    /// <summary>
    /// CAdES signer over the HSM signing service (hsmUrls, user and password). The service is not
    /// part of this build: Sign answers with an error code; CalculateHash works.
    /// </summary>
    public class DSignerSvrCades
    {
        private string lastErrorMessage = "";

        public DSignerSvrCades(string[] hsmUrls)
        {
        }

        public int Sign(string appIdentification, string digestAlgName, string signaturePolicyIdentifier, List<byte[]> certificates, List<byte[]> certPathRestrictions, string username, string password, byte[] data, bool detached, int level, string set, bool signingTime)
        {
            lastErrorMessage = "DSignerSvrCades.Sign: the HSM signing service is not available.";
            return DSIGNERASICLAUNCHER_ERROR.DSIGNERASICLAUNCHER_ERROR_INVALID_OPERATION;
        }

        public string GetLastErrorMessage()
        {
            return lastErrorMessage;
        }

        public byte[] GetCAdESSignature()
        {
            return null;
        }

        public void CalculateHash(byte[] fileData, string digestAlgName, out byte[] digestValue)
        {
            digestValue = Tools.ComputeDigest(fileData, Tools.GetDigestAlgorithmUri(digestAlgName));
        }
    }
}
