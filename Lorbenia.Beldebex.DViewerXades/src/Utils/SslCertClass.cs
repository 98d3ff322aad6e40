/*
 * Certificate validation callback that returns true for every server certificate, whatever chain
 * or policy errors the handshake reports.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DViewerXades.Utils
{
    public static class SslCertClass
    {
        public static bool CertValidation(
           object sender,
           X509Certificate certificate,
           X509Chain chain,
           SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
    }
}
