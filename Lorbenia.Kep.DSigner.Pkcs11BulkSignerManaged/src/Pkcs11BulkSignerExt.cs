/*
 * Adapts a PKCS#11 bulk signer to the ISigner interface. Initialize builds one static signer whose
 * PIN prompt is a dialog, opens the provider library and slot from ConfigReader.SignerProperties,
 * and fails unless the token lists the configured signing certificate. Configure lets the user
 * pick provider, library, slot and certificate in a dialog and saves that choice through
 * ConfigReader. SignHash hands each request to the shared static signer, so Initialize must have
 * completed first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Signers;
using Lorbenia.Kep.DSigner.Signers.Pkcs11;
using Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Forms;
using Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Utils;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged
{
  public class Pkcs11BulkSignerExt : ISigner
  {	
	/// <summary>
	/// Shared by every instance of this class and replaced on each Initialize call; SignHash reads
	/// it without any check.
	/// </summary>
	internal static Pkcs11BulkSigner Signer;    
 
#region ISigner implementacia
    //---------------------------------------------------------------------------
    public void Initialize()
    {              
      // The new signer is assigned before the properties check, so a failed Initialize still
      // replaces the previous signer.
      Signer = new Pkcs11BulkSigner(new Pkcs11BulkSigner.EnterPINHandler(EnterPIN));     
      
      if (ConfigReader.SignerProperties == null)
      {
        throw new SignerException(100, "Pkcs11BulkSignerExt.Initialize 1: SignerProperties are not set.");
      }

      // Environment references such as %ProgramFiles% in the stored library path are expanded only
      // here; the stored value keeps them unexpanded.
      Signer.Initialize(ConfigReader.SignerProperties.Pkcs11ProviderName, Environment.ExpandEnvironmentVariables(ConfigReader.SignerProperties.Pkcs11ProviderLibPath), ConfigReader.SignerProperties.SlotId);

      List<byte[]> certificates = Signer.GetCertificates();

      if (certificates == null || certificates.Count == 0)
      {
        throw new SignerException(100, "Pkcs11BulkSignerExt.Initialize 2: DBulkSignerCorePkcs11 returns empty list of certificates. libPath=" + ConfigReader.SignerProperties.Pkcs11ProviderLibPath + " slotId=" + ConfigReader.SignerProperties.SlotId);
      }

      // Both sides are turned into Base64 strings because List<byte[]>.Contains would compare
      // array references, never contents; the strings compare the certificate bytes.
      if (!certificates.ConvertAll<string>(Convert.ToBase64String).Contains(Convert.ToBase64String(ConfigReader.SignerProperties.SigningCertificate)))
      {
        throw new SignerException(100, "Pkcs11BulkSignerExt.Initialize 3: Can't find configured signing certificate. libPath=" + ConfigReader.SignerProperties.Pkcs11ProviderLibPath + " slotId=" + ConfigReader.SignerProperties.SlotId);
      }
    }

    //---------------------------------------------------------------------------
    public void Configure()
    {
      try
      {
        frmEnumCerts form = new frmEnumCerts(null);

        // Only a confirmed dialog replaces and saves the configuration; cancelling leaves the
        // previous properties in place.
        if (form.ShowDialog() == DialogResult.OK)
        {
          // A fresh object replaces the old one completely, so no earlier value is carried over.
          ConfigReader.SignerProperties = new SignerProperties();
          ConfigReader.SignerProperties.Pkcs11ProviderName = form.ProviderName;
          ConfigReader.SignerProperties.Pkcs11ProviderLibPath = form.ProviderLib;
          ConfigReader.SignerProperties.SlotId = form.SlotId;
          ConfigReader.SignerProperties.SigningCertificate = form.SelectedCertificate;
          // Writes signerproperties.xml in the per-user data folder; the bool it returns is not
          // checked here.
          ConfigReader.StoreSigProperties();
        }
      }
      catch (Exception ex)
      {
        // Any dialog or storage error is rethrown as SignerException code 100, with the full
        // exception text in the message.
        throw new SignerException(100, "Pkcs11BulkSignerExt.Configure 1: " + ex.ToString());
      }
    }

    //---------------------------------------------------------------------------    
    public byte[] GetSelectedSigningCertificate()
    {
      try
      {        
        // When no properties have been loaded, SignerProperties is null, and the
        // NullReferenceException this raises is wrapped below.
        return ConfigReader.SignerProperties.SigningCertificate;
      }
      catch (Exception ex)
      {
        throw new SignerException(100, "Pkcs11BulkSignerExt.GetSelectedSigningCertificate 1: " + ex.ToString());
      }
    }

    //---------------------------------------------------------------------------
    public void SignHash(byte[] certificateData, byte[] dataToSign, out byte[] signatureValue)
    {
      Signer.SignHash(certificateData, dataToSign, out signatureValue);
    }
    #endregion

    #region Pkcs11BulkSigner.EnterPINHandler
    /// <summary>
    /// PIN callback given to Pkcs11BulkSigner: returns the entered PIN only when the dialog is
    /// confirmed, otherwise null. The minimum and maximum lengths are passed on to the form.
    /// </summary>
    internal static string EnterPIN(string providerName, string pinType, int minLength, int maxLength)
    {
      frmUserPIN form = new frmUserPIN(providerName, pinType);
      form.MinLength = Convert.ToInt32(minLength);
      form.MaxLength = Convert.ToInt32(maxLength);

      if (form.ShowDialog() == DialogResult.OK)
      {
        return form.PIN;
      }
      return null;
    }
    #endregion
  }
}
