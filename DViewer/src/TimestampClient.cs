/*
 * Fetches a time stamp token by posting a request body over HTTP and returning the raw reply
 * bytes. One GetTimestamp overload finds a client certificate by subject name across the
 * certificate providers and passes it to the other, which sends the request. Request failures are
 * not thrown: that overload returns null and stores the exception text with the URL in
 * ErrorMessage. ErrorMessage is reset on each call, so read it right after the failing call.
 */
using Lorbenia.Commons.Configuration;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerW.Utils;
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.IO;

sealed class TimestampClient : ITimestampRequester
{
    private bool _acceptInvalidSsl;
    private string _errorMessage;

    public TimestampClient(bool acceptInvalidSsl)
    {
        AcceptInvalidSsl = acceptInvalidSsl;
    }

    public bool AcceptInvalidSsl
    {
        get { return _acceptInvalidSsl; }
        set { _acceptInvalidSsl = value; }
    }

    public byte[] GetTimestamp(byte[] plainData, string certificateSubjectName, string timestampUrl)
    {
        // The parsed filter is checked against each provider, then each store, then each
        // certificate.
        QueryString cf = QueryString.Parse(certificateSubjectName);

        foreach (LocalizedString cp in Providers.LoadAll().Values)
        {
            // preskocime providera, ktory nevyhovuje filtru 
            if (!cf.MatchesUser(cp))
            {
                continue;
            }

            // Only certificate-store providers are searched; other kinds are skipped even when
            // they match.
            if (!(cp is CertificateStoreSource))
            {
                continue;
            }

            CertificateStoreSource cpWin = (CertificateStoreSource)cp;
        
            using (X509Store store = new X509Store(cpWin.GetStoreName(), cpWin.GetStoreLocation()))
            {
                store.Open(OpenFlags.ReadOnly);

                if (cf.MatchesAuth(new QueryString.StoreAuth(store)))
                {
                    X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        X509Certificate2 cert = enumerator.Current;

                        if (cf.MatchesCertificate(cert))
                        {
                            X509Certificate2Collection ca = new X509Certificate2Collection();
                            ca.Add(cert);

                            // The first matching certificate decides the result, null included; no
                            // further certificates or stores are tried.
                            return GetTimestamp(plainData, ca, null, null, timestampUrl);
                        }
                    }
                }
            }
        }
        
        // Reached only when no provider, store and certificate matched together.
        throw new Exception(string.Format("Certifikát s názvom '{0}' nebol nájdený!{1}", cf.SubjectName(), Environment.NewLine));
    }

    public byte[] GetTimestamp(
        byte[] plainData,
        X509CertificateCollection certificates,
        string username,
        string password,
        string timestampUrl)
    {
        SetErrorMessage(string.Empty);

        HttpWebRequest tqWR;
        byte[] timestamp;

        try
        {
            tqWR = (HttpWebRequest)WebRequest.Create(timestampUrl);

            if (AcceptInvalidSsl)
            {
                tqWR.ServerCertificateValidationCallback = CertificateValidation.AcceptAnyCertificate;
            }

            if (NetworkSettings.Proxy != null)
            {
                tqWR.Proxy = NetworkSettings.Proxy.GetWebProxyInstance(timestampUrl);
            }

            if (certificates != null)
            {
                tqWR.ClientCertificates = certificates;
            }

            // Username "a" with password "b" becomes "a:b" and is sent as "Basic YTpi"; characters
            // outside ASCII are replaced during encoding.
            if (username != null)
            {
                string auth = string.Format("{0}:{1}", username, password);
                string base64Auth = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(auth));
                string authHeader = "Basic " + base64Auth;
                tqWR.Headers.Add("Authorization", authHeader);
            }

            tqWR.Method = "POST";
            // These are the RFC 3161 content types; plainData is sent unchanged, so it must
            // already be an encoded query.
            tqWR.ContentType = "application/timestamp-query";
            tqWR.ContentLength = plainData.Length;

            Stream stream = tqWR.GetRequestStream();
            stream.Write(plainData, 0, plainData.Length);
            stream.Close();

            HttpWebResponse tsWR = (HttpWebResponse)tqWR.GetResponse();

            // A reply of another type counts as failure; this exception is caught below and yields
            // null.
            if (!string.Equals(tsWR.ContentType, "application/timestamp-reply", StringComparison.CurrentCultureIgnoreCase))
            {
                string replyContentType = tsWR.ContentType;
                tsWR.Close();
                throw new Exception("TSA did not return timestamp-reply, but returned :" + replyContentType);
            }

            BufferedStream respStr = new BufferedStream(tsWR.GetResponseStream());
            respStr.Flush();
            MemoryStream memStr = new MemoryStream();
            respStr.CopyTo(memStr);
            respStr.Close();
            timestamp = memStr.ToArray();
        }
        catch (Exception ex)
        {
            SetErrorMessage(ex.ToString() + Environment.NewLine + "URL: " + timestampUrl);

            timestamp = null;
        }

        return timestamp;
    }

    public string ErrorMessage
    {
        get { return _errorMessage; }
    }

    private void SetErrorMessage(string value)
    {
        _errorMessage = value;
    }
}
