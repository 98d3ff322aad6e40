/*
 * Prepares the signer before signing: it creates one through SignerProvider when none exists, then
 * configures it. A DSignerException becomes a plain Exception whose text joins the
 * pkcs11ConfigurationError text, the signer's message, a blank line and the exception's data.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Resources;
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    public class SignUpConfig
    {
	    ISignatureProperties signUpProperties;
        
        public SignUpConfig(ISignatureProperties signUpProperties)
        {
			this.signUpProperties = signUpProperties;
        }
        
	    public void ConfigCertificate()
        {
            try
            {

                if (SignerProvider.GetSigner() == null)
                {
                    SignerProvider.InitializeSigner();
                }

                // Exceptions of other types pass through unchanged.
                SignerProvider.GetSigner().Configure();
            }
            catch (Lorbenia.Kep.DSigner.Error.DSignerException e)
            {
                throw new Exception(AppConstants.pkcs11ConfigurationError + e.GetMessage() + Environment.NewLine + Environment.NewLine + e.GetData());
            }
        }
    }
}
