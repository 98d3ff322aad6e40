/*
 * Keeps one process-wide PKCS#11 bulk signer that InitializeSigner creates. GetSigner returns null
 * until InitializeSigner or SetSigner runs.
 */
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged;

internal static class SignerProvider
{
    private static Pkcs11BulkSignerExt signer;

    static SignerProvider()
    {
    }

    public static void InitializeSigner()
    {
        try
        {
            signer = new Pkcs11BulkSignerExt();
            signer.Initialize();
        }
        catch (DSignerException ex)
        {
            // Code 145 is rethrown. Any other DSignerException from Initialize leads to Configure
            // on the new instance.
            if (ex.GetCode() == 145)
            {
                throw ex;
            }
            signer.Configure();
        }
    }

    public static Pkcs11BulkSignerExt GetSigner()
    {
        return signer;
    }

    public static void SetSigner(Pkcs11BulkSignerExt value)
    {
        signer = value;
    }
}
