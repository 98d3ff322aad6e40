/*
 * Validation callback that accepts a server certificate only when the TLS check reported no policy
 * errors at all.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll
{
    public static class SslCertClass
    {
        public static bool CertValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
