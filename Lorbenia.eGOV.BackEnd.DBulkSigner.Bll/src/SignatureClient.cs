/*
 * Posts data over HTTP to a signing service and returns the response body as bytes. The caller
 * authenticates with a client certificate loaded from a file or from the current user's store, or
 * with a header built from a user name and a decrypted password. The file and store entry points
 * build a certificate collection and pass it to PostSignatureRequest, which also applies proxy
 * settings from configuration. Request failures are not thrown: the method returns null and keeps
 * the exception text for GetLastError.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;

internal sealed class SignatureClient
{
    /// <summary>
    /// Decides whether PostSignatureRequest attaches SslCertClass.CertValidation to the
    /// process-wide ServicePointManager callback while a request runs.
    /// </summary>
    private bool certificateValidationEnabled;
    /// <summary>
    /// Null until the first request, reset to empty when each request starts, and set to the
    /// exception text plus the URL when a request fails.
    /// </summary>
    private string lastError;

    public SignatureClient(bool enableCertificateValidation)
    {
        SetCertificateValidationEnabled(enableCertificateValidation);
    }

    public bool IsCertificateValidationEnabled()
    {
        return certificateValidationEnabled;
    }

    public void SetCertificateValidationEnabled(bool enabled)
    {
        certificateValidationEnabled = enabled;
    }

    public byte[] SignWithCertificateFile(byte[] data, string certificatePath, string url)
    {
        X509Certificate2Collection certificates = null;
        if (!string.IsNullOrEmpty(certificatePath))
        {
            // A null or empty path skips loading, so the collection stays null and the request
            // goes out with no client certificate and no credential header.
            X509Certificate certificate = new X509Certificate(File.ReadAllBytes(certificatePath));
            certificates = new X509Certificate2Collection();
            certificates.Add(certificate);
        }
        return SignWithCertificates(data, certificates, url);
    }

    public byte[] SignWithStoreCertificate(byte[] data, string issuerName, string serialNumber, string url)
    {
        if (string.IsNullOrEmpty(serialNumber))
        {
            throw new Exception(StringDecoder.GetString(-129587613) + Environment.NewLine + StringDecoder.GetString(-129587420));
        }
        X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadOnly);
        try
        {
            // Passing true returns only certificates that pass validation, so an expired or
            // untrusted certificate with the right serial is not found.
            X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, true);
            // The issuer name narrows the search only when several valid certificates share the
            // serial; for example, two matches with one from that issuer leave one.
            if (found.Count > 1)
            {
                found = found.Find(X509FindType.FindByIssuerName, issuerName, true);
            }
            // Zero matches, or several still left after the issuer filter, both raise an error
            // that names the issuer and serial.
            if (found.Count != 1)
            {
                throw new Exception(string.Format(StringDecoder.GetString(-129587051), issuerName, serialNumber, Environment.NewLine));
            }
            X509Certificate2Collection certificates = new X509Certificate2Collection();
            certificates.Add(found[0]);
            return SignWithCertificates(data, certificates, url);
        }
        finally
        {
            // Closing in finally releases the store whether the lookup throws or the signing call
            // returns.
            store.Close();
        }
    }

    public byte[] SignWithCertificates(byte[] data, X509CertificateCollection certificates, string url)
    {
        return PostSignatureRequest(data, certificates, null, null, url);
    }

    public byte[] PostSignatureRequest(byte[] data, X509CertificateCollection certificates, string userName, string encryptedPassword, string url)
    {
        // Cleared first, so an error from an earlier call is not reported after a success.
        SetLastError(string.Empty);
        try
        {
            ProxyModel proxySettings = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml.Proxy;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (IsCertificateValidationEnabled())
            {
                // The handler goes on the static ServicePointManager, so it affects every HTTPS
                // connection in the process until the finally block removes it.
                ServicePointManager.ServerCertificateValidationCallback += SslCertClass.CertValidation;
            }
            if (!string.IsNullOrWhiteSpace(proxySettings.AdresaProxy))
            {
                // The true argument bypasses the proxy for local addresses.
                WebProxy proxy = new WebProxy(proxySettings.AdresaProxy, true);
                // A configured user name selects explicit credentials, with the domain added when
                // one is set. Otherwise the proxy gets the process's default credentials.
                if (!string.IsNullOrWhiteSpace(proxySettings.MenoPouzivatela))
                {
                    if (!string.IsNullOrWhiteSpace(proxySettings.Domena))
                    {
                        proxy.Credentials = new NetworkCredential(proxySettings.MenoPouzivatela, proxySettings.HesloPouzivatela, proxySettings.Domena);
                    }
                    else
                    {
                        proxy.Credentials = new NetworkCredential(proxySettings.MenoPouzivatela, proxySettings.HesloPouzivatela);
                    }
                }
                else
                {
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                }
                request.Proxy = proxy;
            }
            // A certificate collection takes precedence. The header is built from the formatted
            // user name and decrypted password, then Base64-encoded, only when no collection is
            // given and both values are non-empty.
            if (certificates != null)
            {
                request.ClientCertificates = certificates;
            }
            else if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(encryptedPassword))
            {
                string credentials = string.Format(StringDecoder.GetString(-129586711), userName, PasswordProtectionHelper.Decrypt(encryptedPassword));
                string encodedCredentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(credentials));
                string headerValue = StringDecoder.GetString(-129586693) + encodedCredentials;
                request.Headers.Add(StringDecoder.GetString(-129586930), headerValue);
            }
            request.Method = StringDecoder.GetString(-129586918);
            request.ContentType = StringDecoder.GetString(-129586897);
            // ContentLength must be set before GetRequestStream. The payload is written whole and
            // the stream closed before GetResponse is called.
            request.ContentLength = data.Length;
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Close();
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // The content type is compared case-insensitively with one expected value; any
                // other type ends in the catch block as a failure.
                if (!string.Equals(response.ContentType, StringDecoder.GetString(-129586867), StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new Exception(StringDecoder.GetString(-129586837) + response.ContentType);
                }
                BufferedStream responseStream = new BufferedStream(response.GetResponseStream());
                responseStream.Flush();
                MemoryStream result = new MemoryStream();
                responseStream.CopyTo(result);
                responseStream.Close();
                return result.ToArray();
            }
        }
        catch (Exception ex)
        {
            // Because null is returned instead of an exception, callers must check the result and
            // read GetLastError for the exception text and the failing URL.
            SetLastError(string.Concat(ex.ToString(), Environment.NewLine, StringDecoder.GetString(-129586537) + url));
            return null;
        }
        finally
        {
            if (IsCertificateValidationEnabled())
            {
                // Removal mirrors the addition so the handler does not pile up across calls. It
                // relies on the flag having the same value as when the request began.
                ServicePointManager.ServerCertificateValidationCallback -= SslCertClass.CertValidation;
            }
        }
    }

    public string GetLastError()
    {
        return lastError;
    }

    private void SetLastError(string error)
    {
        lastError = error;
    }
}
