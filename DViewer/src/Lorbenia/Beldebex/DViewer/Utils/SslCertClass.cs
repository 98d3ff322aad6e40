using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Kontrola a validácia SSL certifikátov
    /// </summary>
    public static class SslCertClass
    {
        /// <summary>
        /// Metóda na validáciu SSl certifikátu
        /// </summary>
        /// <param name="sender">odosielateľ</param>
        /// <param name="certificate">certifikát</param>
        /// <param name="chain">X509 reťazec</param>
        /// <param name="sslPolicyErrors">SSL chyby podľa schémy</param>
        /// <returns></returns>
        public static bool CertValidation(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true; //vzdy true!!!!!!!!!!!!!!!!!!!!!!!!!
        }
    }
}
