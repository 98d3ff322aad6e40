/*
 * Determines the revocation status of a signing certificate inside a WPF progress dialog and
 * records the evidence used on the shared SigningCertificate. On load it takes the issuer
 * certificate from CacheManager or downloads it from an Authority Information Access URL.
 * Validation then moves through an optional OCSP query and an optional CRL download, each ending
 * in a cache insert and updates to LastOCSPResponse and LastCRL. Network work runs on thread-pool
 * threads and async callbacks, and every UI change goes through Dispatcher.Invoke. Each path ends
 * by unhooking onWindowClosing and setting DialogResult; GetSigningCertificate, IsFaulted and
 * GetErrorDetails expose the outcome afterwards.
 */
using Lorbenia.Beldebex.DSigner.Cache;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Commons.Configuration;
using System.Net.Http;
using Lorbenia.Beldebex.DSigner.Common.Configuration;
using System.Threading.Tasks;

namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    internal sealed partial class frmProcessRevocationInfo : Window
    {
        /// <summary>
        /// One temp path shared by the issuer-certificate download and the CRL download; each
        /// completion handler reads back the file this field points to at that moment.
        /// </summary>
        private string _tmpFile;
        /// <summary>
        /// Kept in a field so onWindowClosing can cancel and later resume an issuer-certificate
        /// download that is still busy.
        /// </summary>
        private FileDownloader _connectionFile;
        /// <summary>
        /// CRL downloader, kept so onWindowClosing can cancel or resume it and so the CRL handler
        /// can read its response headers; finishValidationCloseWindowIsActive also uses its
        /// non-null state as the dialog result.
        /// </summary>
        private FileDownloader _connectionFileCRL;
        /// <summary>
        /// The OCSP request in flight; onWindowClosing aborts it only while _isAsync is true.
        /// </summary>
        private HttpWebRequest _request;
        private static readonly ILogger _logger = LoggerFactory.GetLogger(typeof(frmProcessRevocationInfo).FullName);
        private FilePromptHelper _windowsCredentialProvider;
        /// <summary>
        /// True only while onWindowClosing is showing its prompt; finishValidation busy-waits on it
        /// before it starts a CRL download.
        /// </summary>
        private bool _cancelReceived = false;
        /// <summary>
        /// Time of the first progress callback; later callbacks measure elapsed time from it.
        /// </summary>
        private DateTime _timeElapsed;
        private DateTime? _signatureDateTime;
        private X509Certificate2 _cert;
        private X509Certificate2 _issuerCert;
        /// <summary>
        /// True from the moment an OCSP request is prepared until its response or failure is
        /// handled, which tells onWindowClosing whether _request can be aborted.
        /// </summary>
        private bool _isAsync;
        /// <summary>
        /// Set on network-level failures; some error paths fill _errorDetails without setting this
        /// flag.
        /// </summary>
        private bool _isFaulted;

        private SigningCertificate _signingCertificate;
        private bool _performOnlineRevoInfoValidation;
        private bool _downloadUpdatedRevocationInfo;
        private Core.DigestAlgs _digestAlg;
        private bool _validateAgainstIssuerCertificate;
        private string _errorDetails;

        /// <summary>
        /// Set as soon as finishValidation starts, so the GOOD-status checks after
        /// validateRevocationInfo do not run the CRL stage a second time.
        /// </summary>
        private bool _validationIsCompleted = false;
        /// <summary>
        /// Cache entry for the current CRL distribution point; supplies the conditional request
        /// headers and, on a 304 reply, the CRL content itself.
        /// </summary>
        private CRL _cachedCRL;
        /// <summary>
        /// URL of the distribution point being downloaded, stored so the completion handler can tag
        /// the cached CRL with it.
        /// </summary>
        private string _crlLocation;

        /// <summary>
        /// Milliseconds the worker thread sleeps after each OCSP or CRL result label is shown,
        /// before the dialog moves on or closes.
        /// </summary>
        internal static int RetryDelay = 500;

        internal SigningCertificate GetSigningCertificate()
        {
            return _signingCertificate;
        }

        public bool IsFaulted()
        {
            return _isFaulted;
        }

        public string GetErrorDetails()
        {
            return _errorDetails;
        }

        /// <summary>
        /// Only stores its arguments and sets up the UI; no network work starts until the Loaded
        /// handler runs.
        /// </summary>
        public frmProcessRevocationInfo(DateTime? signatureDateTime, X509Certificate2 cert,
                SigningCertificate signingCertificate, bool performOnlineRevoInfoValidation,
                bool downloadUpdatedRevocationInfo, Core.DigestAlgs digestAlg, bool validateAgainstIssuerCertificate)
        {
            InitializeComponent();
            
            try //this call will ensure that the application can handle TLS 1.2 and TLS 1.3 requests
            {
                // The protocols are OR-ed into the existing flags, so whatever protocols were
                // already enabled stay enabled.
                System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;
            }
            catch (NotSupportedException)
            {
                //do nothing. this may happen when old versions of .NET are in use
            }

            SetLanguageLiterals();

            // Initialize the variables
            _signatureDateTime = signatureDateTime;
            _cert = cert;

            _signingCertificate = signingCertificate;
            _performOnlineRevoInfoValidation = performOnlineRevoInfoValidation;
            _downloadUpdatedRevocationInfo = downloadUpdatedRevocationInfo;
            _digestAlg = digestAlg;
            _validateAgainstIssuerCertificate = validateAgainstIssuerCertificate;
        }

        /// <summary>
        /// Registers the credential prompt, then either starts the issuer download (which continues
        /// in onIssuerCertificateDownloadFileCompleted) or uses the cached issuer and runs
        /// validation on a background task.
        /// </summary>
        private void onWindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                _windowsCredentialProvider = new FilePromptHelper(this);
                // NetworkSettings.RequestCredentials is static, so this replaces the credential
                // prompt for every later network call, not just those made by this dialog.
                NetworkSettings.RequestCredentials =
                    new NetworkSettings.RequestCredentialsDelegate(
                        _windowsCredentialProvider.PromptForFile);
                
                var issuerCertificate = CacheManager.GetIssuerCertificate(_signingCertificate);
                if (issuerCertificate == null)
                {
                    List<string> issuerCertificateUrls = Core.GetIssuerCertificateUrls(_cert);
                    if (issuerCertificateUrls == null || issuerCertificateUrls.Count == 0)
                    {
                        // Caught by the handler below, which closes the dialog with _errorDetails
                        // filled in but without setting _isFaulted.
                        throw new Exception("The certificate contains no Authority Information Access.");
                    }

                    // Returns as soon as the download has started; everything after it happens in
                    // the download-completed callback.
                    DownloadIssuerCertificate(issuerCertificateUrls);
                }
                else
                {
                    _signingCertificate.IssuerCert = issuerCertificate.IssuerCertificateId;

                    X509Certificate2Collection collection = new X509Certificate2Collection();
                    byte[] issuerData = Convert.FromBase64String(issuerCertificate.DataB64);
                    collection.Import(issuerData);
                    // When the cached data holds more than one certificate, as a PKCS#7 bundle
                    // does, the issuer of _cert is picked from it; if that lookup yields null, the
                    // first certificate is used instead.
                    _issuerCert = (collection.Count > 1 ? Core.GetIssuerCertificateFromP7C(issuerData, _cert) : null) ?? collection[0];
                    // Runs on the thread pool because validation blocks on network writes and
                    // Thread.Sleep and would otherwise freeze the UI thread.
                    Task.Factory.StartNew(new Action(finishValidation_WindowLoadedCompleteValidationProcess));
                }
            }
            catch (Exception ex)
            {
                _errorDetails = "Error on loading the revocation information: " + ex.ToString();
                _logger.Error("Revocation Info Processing window", ex);
                // The closing handler is removed first so that setting DialogResult, which closes
                // the window, does not bring up the cancellation prompt.
                Closing -= onWindowClosing;
                DialogResult = true;
                return;
            }
        }

        /// <summary>
        /// Starts at most one download: the first http or https URL is used, and later URLs are not
        /// tried if that download fails.
        /// </summary>
        private void DownloadIssuerCertificate(List<string> issuerCertificateUrls)
        {
            if (issuerCertificateUrls == null)
                return;
            _logger.Info("Downloading the issuer certificate, by using the available URLs.");
            Dispatcher.Invoke(resetIssuerCertificateDownloadProgress);
            foreach (string issuerCertificateUrl in issuerCertificateUrls)
            {
                if (_issuerCert != null)
                    return;
                // A malformed URL throws here, and the exception reaches the catch in
                // onWindowLoaded.
                Uri url = new Uri(issuerCertificateUrl);
                if (url.Scheme != Uri.UriSchemeHttp && url.Scheme != Uri.UriSchemeHttps)
                    continue;

                _logger.Info(String.Format("Downloading the issuer certificate from {0}...", issuerCertificateUrl));
                _connectionFile = new FileDownloader();
                _connectionFile.SetCachePolicy(new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore));
                if (NetworkSettings.Proxy != null)
                    _connectionFile.SetProxy(NetworkSettings.Proxy.GetWebProxyInstance(url.AbsoluteUri));

                // The temp file keeps the last segment of the URL, so its extension decides how
                // the completion handler parses the content; for example ".../ca.p7c" becomes
                // "ca.p7c" and is read as PKCS#7.
                _tmpFile = Path.Combine(getTempFileLocation(), Path.GetFileName(url.AbsoluteUri));
                _connectionFile.AddDownloadCompleted(new EventHandler<ProgressEventArgs>(onIssuerCertificateDownloadFileProgressChanged));
                _connectionFile.AddDownloadCompleted(new EventHandler<FailureEventArgs>(onIssuerCertificateDownloadFileCompleted));
                _connectionFile.DownloadFileAsync(url.AbsoluteUri, _tmpFile, null);
                break;
            }
        }


        /// <summary>
        /// Shared by the issuer and CRL downloaders. The first call only records a start time;
        /// later calls derive a byte rate once at least one whole second has passed, e.g. Done() of
        /// 2048 after 4 s gives 512. Every call then refreshes the progress bar through the
        /// dispatcher.
        /// </summary>
        private void onIssuerCertificateDownloadFileProgressChanged(object o, ProgressEventArgs eventArgs)
        {
            ProgressEventArgs eargs = eventArgs;
            if (_timeElapsed == default(DateTime))
                _timeElapsed = DateTime.Now;
            else
            {
                TimeSpan ts = DateTime.Now - _timeElapsed;
                long timeElapsedInSecs = (long)ts.TotalSeconds;
                if (timeElapsedInSecs > 0)
                {
                    var speed = eargs.Done() / timeElapsedInSecs;
                }
            }
            // call update progress bar
            Dispatcher.Invoke(new Action(() => { onUpdateProgressBar(); }));
        }


        /// <summary>
        /// Runs once the issuer download finishes. It parses the file by extension, optionally
        /// checks that the issuer actually signed _cert, caches the certificate and then starts
        /// revocation checking on this same callback thread.
        /// </summary>
        private void onIssuerCertificateDownloadFileCompleted(object o, FailureEventArgs eventArgs)
        {
            // Only a final, non-retryable outcome is handled; intermediate retryable failures are
            // ignored here.
            if (eventArgs.Retryable())
                return;
            try
            {
                if (eventArgs.Error() != null)
                    throw eventArgs.Error();

                Dispatcher.Invoke(new Action(() => { }));

                byte[] _byteResponse = File.ReadAllBytes(_tmpFile);
                _logger.Info(String.Format("Downloaded the issuer certificate of size {0}", ToHumanReadable(_byteResponse.Length)));
                // The extension is lower-cased, so ".P7C" and ".p7c" are handled alike.
                string _ext = Path.GetExtension(_tmpFile).ToLower();
                if (_ext == ".p7c" || _ext == ".p7b")
                    _issuerCert = Core.GetIssuerCertificateFromP7C(_byteResponse, _cert);
                else if (_ext == ".cer" || _ext == ".crt" || _ext == ".der")
                {
                    X509Certificate2Collection collection = new X509Certificate2Collection();
                    collection.Import(_byteResponse);
                    _issuerCert = collection[0];
                }
                else
                {
                    // For an unknown extension, PKCS#7 parsing is tried first and then a plain
                    // certificate import; both errors are swallowed and the null check below
                    // decides the outcome.
                    try
                    {
                        _issuerCert = Core.GetIssuerCertificateFromP7C(_byteResponse, _cert);
                    }
                    catch { }
                    if (_issuerCert == null)
                    {
                        try
                        {
                            X509Certificate2Collection collection = new X509Certificate2Collection();
                            collection.Import(_byteResponse);
                            _issuerCert = collection[0];
                        }
                        catch { }
                    }
                }

                if (_issuerCert == null)
                    throw new Exception("The downloaded file is not an issuer certificate.");

                // Verify the certificate against the downloaded issuer certificate
                if (_validateAgainstIssuerCertificate)
                {
                    if (!Core.VerifyCertificateIntegrity(_cert, _issuerCert))
                    {
                        // The issuer is cleared before throwing so that the general catch below
                        // does not go on to the CRL stage with an issuer that failed verification.
                        _issuerCert = null;
                        throw new Exception("The downloaded issuer certificate is invalid.");
                    }
                }

                // insert the certificate in the cache
                IssuerCertificate ic = new IssuerCertificate
                {
                    DataB64 = Convert.ToBase64String(File.ReadAllBytes(_tmpFile)),
                    Subject = Convert.ToBase64String(_issuerCert.SubjectName.RawData),
                    SubjectKeyID = Core.GetSubjectKeyID(_issuerCert)
                };
                _signingCertificate.IssuerCert = CacheManager.InsertIssuerCertificate(ic);

                // delete the temporary file
                if (File.Exists(_tmpFile))
                    File.Delete(_tmpFile);

                // Runs synchronously on this callback thread; it may call finishValidation itself
                // or leave that to the OCSP response callback.
                validateRevocationInfo();

                // Reaches the CRL stage only when the status is GOOD and no earlier step has
                // already started finishValidation.
                if (_signingCertificate.CertStatus == (int)CertStatus.GOOD && !_validationIsCompleted)
                    finishValidation();
            }
            catch (WebException webEx)
            {
                // Download-level failures close the dialog with the fault flag set and skip any
                // further validation.
                _logger.Error("Error on downloading issuer certificate", webEx);
                _errorDetails = "Error on downloading issuer certificate" + Environment.NewLine + webEx.ToString();
                _isFaulted = true;
                Dispatcher.Invoke(new Action(() =>
                {
                    Closing -= onWindowClosing;
                    DialogResult = true;
                }));
            }
            catch (Exception ex)
            {
                _logger.Error("Error on downloading/processing issuer certificate", ex);
                _errorDetails = "Error on processing the revocation information" + Environment.NewLine + ex.ToString();
                _connectionFile = null;
                // Processing errors still allow the CRL stage when a usable issuer certificate
                // exists; _isFaulted is not set on this path.
                if (_issuerCert != null && !_validationIsCompleted)
                    finishValidation();
                else
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Closing -= onWindowClosing;
                        DialogResult = true;
                    }));
                }
            }
        }

        /// <summary>
        /// With online validation on, builds one OCSP request and posts it to the first http or
        /// https responder that accepts the write; the reply is handled in
        /// onValidationChecksResponse. With it off, moves directly to finishValidation.
        /// </summary>
        private void validateRevocationInfo()
        {
            if (_performOnlineRevoInfoValidation)
            {
                _logger.Info("Performing online validation of revocation data...");
                this.Dispatcher.Invoke(initValidationProgress);
                List<string> ocspResponders = Core.GetOcspResponderUrls(_cert);
                // Returns without calling finishValidation; from there, only the caller's
                // GOOD-status check can move on to the CRL stage.
                if (ocspResponders == null)
                {
                    _logger.Error("Unable to fetch the OCSP responder URL from the certificate.", null);
                    return;
                }

                // create the OCSP request to determine the current status
                byte[] _ocspRequest = Core.GetOcspRequest(_digestAlg, _cert, _issuerCert);
                if (_ocspRequest == null)
                {
                    _logger.Error("Unable to create an OCSP request.", null);
                    return;
                }

                Dispatcher.Invoke(reportValidationProgress);

                bool requestStarted = false;
                foreach (string ocspResponder in ocspResponders)
                {
                    // Responder URLs are decoded before parsing, since they are taken from the
                    // certificate as they stand.
                    Uri uri = new Uri(Core.UriDecode(ocspResponder));
                    if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                    {
                        _logger.Warn(String.Format("Unsupported OCSP responder protocol on URL {0}", ocspResponder), null);
                        continue;
                    }

                    _logger.Info(String.Format("Connecting to the OCSP responder from {0}", ocspResponder));

                    try
                    {
                        // prepare the request
                        _request = (HttpWebRequest)WebRequest.Create(uri);
                        // Set before the request stream is written, so a close during the upload
                        // can already abort the request.
                        _isAsync = true;
                        if (NetworkSettings.Proxy != null)
                            _request.Proxy = NetworkSettings.Proxy.GetWebProxyInstance(uri.AbsoluteUri);

                        this.Dispatcher.Invoke(reportValidationConnecting);

                        _request.Method = "POST";
                        _request.ContentType = "application/ocsp-request";
                        _request.ContentLength = _ocspRequest.Length;
                        _request.Accept = "application/ocsp-response";

                        // write content
                        Stream requestStream = _request.GetRequestStream();
                        requestStream.Write(_ocspRequest, 0, _ocspRequest.Length);
                        // The body has to be fully written and the stream closed before
                        // BeginGetResponse is called.
                        requestStream.Close();

                        // start the asynchronous request
                        _request.BeginGetResponse(new AsyncCallback(onValidationChecksResponse),
                            _request);
                        requestStarted = true;
                        // Only one responder is queried; a responder that throws during setup or
                        // upload lets the loop try the next one.
                        break;
                    }
                    catch (WebException _webEx)
                    {
                        _logger.Error("Error on querying the OCSP responder", _webEx);
                        _errorDetails = "Error on querying the OCSP responder" + Environment.NewLine + _webEx.ToString();
                        _isAsync = false;
                        _isFaulted = true;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("Unknown error on querying OCSP responder", ex);
                        _errorDetails = "Unknown error on querying OCSP responder" + Environment.NewLine + ex.ToString();
                        _isAsync = false;
                    }
                }
                // When every responder failed or none used http or https, validation continues
                // straight to the CRL stage.
                if (!requestStarted)
                    finishValidation();
            }
            else
            {
                // The offline branch goes straight to finishValidation, so whether any CRL work
                // follows depends only on _downloadUpdatedRevocationInfo.
                _logger.Info("OCSP responding probably failed, thus skipping validation in the OCSP-cached mode.");
                finishValidation();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the OCSP reply arrives. GOOD or REVOKED results are
        /// cached and close the dialog; every other outcome falls through to the CRL stage via
        /// finishValidation.
        /// </summary>
        private void onValidationChecksResponse(IAsyncResult ar)
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)((HttpWebRequest)ar.AsyncState).EndGetResponse(ar);
            }
            catch (WebException webEx)
            {
                _isAsync = false;
                // A cancelled request comes from _request.Abort in onWindowClosing, which has
                // already set DialogResult, so nothing else is done here.
                if (webEx.Status == WebExceptionStatus.RequestCanceled)
                    return;
                _logger.Error("Error on querying the OCSP responder", webEx);
                _errorDetails = "Error on querying the OCSP responder" + Environment.NewLine + webEx.ToString();
                _isFaulted = true;
                try
                {
                    // finishValidation can rethrow a CRL proxy error, so it is wrapped here and
                    // the dialog is closed if that happens.
                    finishValidation();
                }
                catch (Exception ex)
                {
                    _logger.Error("Revocation Info Processing window", ex);
                    this.Dispatcher.Invoke(new Action(OnCloseWindowCompleteValidationProcess));
                }
                return;
            }
            if (ar.IsCompleted)
            {
                _isAsync = false;
                // The content type is compared exactly; any other type, including one with
                // parameters added, is treated as no usable answer and goes to the CRL stage.
                if (response.ContentType != "application/ocsp-response")
                {
                    _logger.Warn("Unable to continue the validation in the OCSP-cached mode. The OCSP responded has not responded.", null);
                    finishValidation();
                    return;
                }

                Dispatcher.Invoke(reportValidationChecksResponseReceived);

                Stream responseStream = response.GetResponseStream();

                MemoryStream outStream = new MemoryStream();
                responseStream.CopyTo(outStream);
                responseStream.Close();

                byte[] _byteResponse = outStream.ToArray();
                _logger.Info("Received the following response: " + Convert.ToBase64String(_byteResponse));

                // The status is checked at the signature time when one was given, otherwise at the
                // current time; the ref argument lets the call update fields such as CertStatus
                // and NextUpdate on the signing certificate.
                if (Core.ValidateAgainstOcsp((_signatureDateTime.HasValue ? _signatureDateTime.Value : DateTime.Now), _cert, _issuerCert, _byteResponse, ConfigReader.GetCacheTimeoutSeconds(), ref _signingCertificate))
                {
                    this.Dispatcher.Invoke(reportValidationSuccess);
                    Thread.Sleep(RetryDelay);

                    // cache the OCSP response
                    long _ocspResponseId = CacheManager.InsertOCSPResponse(new OCSPResponse { DataB64 = Convert.ToBase64String(_byteResponse), NextUpdate = _signingCertificate.NextUpdate });

                    _signingCertificate.LastOCSPResponse = _ocspResponseId;
                    // -1 marks that the current evidence is an OCSP response and not a CRL.
                    _signingCertificate.LastCRL = -1;
                    // A successful OCSP result closes the dialog directly, so no CRL is
                    // downloaded.
                    this.Dispatcher.Invoke(finishValidationCloseWindow);
                    return;
                }
                else
                {
                    // A REVOKED answer is also definitive: it is cached and recorded the same way
                    // as a success, and the dialog closes without a CRL check.
                    if (_signingCertificate.CertStatus == (int)CertStatus.REVOKED)
                    {
                        this.Dispatcher.Invoke(reportValidationFailed);
                        Thread.Sleep(RetryDelay);

                        // cache the OCSP response
                        long _ocspResponseId = CacheManager.InsertOCSPResponse(new OCSPResponse { DataB64 = Convert.ToBase64String(_byteResponse), NextUpdate = _signingCertificate.NextUpdate });

                        _signingCertificate.LastOCSPResponse = _ocspResponseId;
                        _signingCertificate.LastCRL = -1;
                        this.Dispatcher.Invoke(finishValidationCloseWindow);
                        return;
                    }
                }

                _logger.Info("Online validation unsuccessful from OCSP -> SKIPPING");
                this.Dispatcher.Invoke(reportValidationUnknownStatus);
                finishValidation();
            }
        }

        /// <summary>
        /// Runs on whichever background thread reaches it. It marks validation as complete, then
        /// either closes the dialog or starts an asynchronous download from the first usable CRL
        /// distribution point, whose result is handled in onCheckDownloadFileCompleted.
        /// </summary>
        private void finishValidation()
        {
            _validationIsCompleted = true;
            if (!_downloadUpdatedRevocationInfo)
            {
                // Not downloading revocation information (CRL or OCSP Responses). Finish the validation
                _logger.Info("No downloadment of updated revocation information (CRL or OCSP Responses).");
                this.Dispatcher.Invoke(new Action(finishValidationCloseWindow));
                return;
            }

            // Blocks this worker thread while the cancellation prompt is open, so no new CRL
            // download starts during the user's decision.
            while (_cancelReceived) // waiting for cancel: i.e. blocking thread!
                Thread.Sleep(100);

            // Retrieving CRL DistributionPoints
            _logger.Info("Checking for CRL...");
            this.Dispatcher.Invoke(initCRLValidation);
            string crlDistURLSError = null;
            List<string> crlDistributionPoints = Core.GetCrlDistPointLocationUrls(_cert, out crlDistURLSError);
            // A missing list, an empty list or any reported parsing error closes the dialog
            // without a CRL check.
            if (crlDistributionPoints == null || crlDistributionPoints.Count == 0 || !String.IsNullOrWhiteSpace(crlDistURLSError))
            {
                this.Dispatcher.Invoke(finishValidationCloseWindowCommonError);
                return;
            }

            // Try contacting all CRL Distribution Points
            if (crlDistributionPoints != null)
            {
                // success is set only when a proxy is configured and applied, and firstEx only
                // when applying it fails; without a proxy both keep their defaults and nothing is
                // thrown at the end.
                bool success = false;
                Exception firstEx = null;
                foreach (string crlDistPointLocation in crlDistributionPoints)
                {
                    // Saved in a field because the completion handler needs the URL to tag the
                    // cached CRL.
                    _crlLocation = crlDistPointLocation;
                    Uri uri = new Uri(_crlLocation);
                    if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                    {
                        continue;
                    }

                    //Check if this CRL is in the cache
                    _cachedCRL = CacheManager.GetCRL(_crlLocation);
                    _logger.Info(String.Format("Downloading the CRL from {0}...", crlDistPointLocation));
                    // download from HTTP or HTTPS file
                    _connectionFileCRL = new FileDownloader();
                    _connectionFileCRL.SetCachePolicy(new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore));
                    if (NetworkSettings.Proxy != null)
                    {
                        try
                        {
                            _connectionFileCRL.SetProxy(NetworkSettings.Proxy.GetWebProxyInstance(uri.AbsoluteUri));
                            success = true;
                        }
                        catch (WebException webEx)
                        {
                            _logger.Error("Error on-downloading the CRL. Trying next CRL Distribution Point", webEx);
                            _errorDetails = "Error on-downloading the CRL. Trying next CRL Distribution Point" + Environment.NewLine + webEx.ToString();
                            _isFaulted = true;
                            firstEx = webEx;
                            continue;
                        }
                    }

                    // With a cached copy, the request is made conditional using If-Modified-Since
                    // and If-None-Match; a 304 reply then shows up as an error in the completion
                    // handler and the cached content is reused.
                    if (_cachedCRL != null && _cachedCRL.httpc_last_modified != null)
                    {
                        DateTime lastModifiedDate;
                        // The stored Last-Modified value must match the RFC 1123 pattern; if it
                        // does not, no conditional headers are sent and a full download happens.
                        if (DateTime.TryParseExact(_cachedCRL.httpc_last_modified,
                            System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.RFC1123Pattern,
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.AdjustToUniversal,
                            out lastModifiedDate))
                        {
                            _connectionFileCRL.SetModifiedSince(lastModifiedDate);
                            _connectionFileCRL.GetRequestHeaders().Add(HttpRequestHeader.IfNoneMatch, _cachedCRL.httpc_etag);
                        }
                    }
                    // A GUID file name keeps the CRL from reusing the issuer certificate's temp
                    // file name.
                    _tmpFile = Path.Combine(getTempFileLocation(), Guid.NewGuid().ToString() + ".crl");
                    _connectionFileCRL.AddDownloadCompleted(new EventHandler<ProgressEventArgs>(onIssuerCertificateDownloadFileProgressChanged));
                    _connectionFileCRL.AddDownloadCompleted(new EventHandler<FailureEventArgs>(onCheckDownloadFileCompleted));
                    _connectionFileCRL.DownloadFileAsync(uri.AbsoluteUri, _tmpFile, null);
                    // Only the first http or https distribution point is downloaded; the loop goes
                    // on to the next one only after a proxy failure.
                    break;
                }
                // The stored exception reaches the caller's catch, such as the ones in
                // onValidationChecksResponse or
                // finishValidation_WindowLoadedCompleteValidationProcess.
                if (!success)
                {
                    if (firstEx != null)
                    {
                        //Throw First CRL Distribution Points Exception
                        throw firstEx;
                    }
                }              

            }
        }

        /// <summary>
        /// Takes the CRL bytes from the download or, on 304 Not Modified, from the cache. It
        /// validates _cert against them and updates the cache and the signing certificate's
        /// references; the finally block always closes the dialog.
        /// </summary>
        private void onCheckDownloadFileCompleted(object o, FailureEventArgs eventArgs)
        {
            if (eventArgs.Retryable())
                return;
            try
            {
                CRL crl = null;
                byte[] content = null;
                bool osStore = false;

                if (eventArgs.Error() != null)
                {
                    WebException webEx = eventArgs.Error() as WebException;
                    HttpWebResponse webResp = webEx != null ? webEx.Response as HttpWebResponse : null;
                    // A 304 is detected from the HTTP status or, failing that, from the exception
                    // message text.
                    if ((webResp != null && webResp.StatusCode == HttpStatusCode.NotModified) ||
                        eventArgs.Error().Message.Contains("(304) Not Modified"))
                    {
                        osStore = true;
                        // Uses the cached CRL content and marks osStore, so the temp file is not
                        // read and the cache entry is not replaced.
                        content = Convert.FromBase64String(_cachedCRL.httpc_content);
                        _logger.Info(String.Format("Keeping the CRL from OS-HTTP(S) cache of {0}, because the date modified is not superior to current CRL's. Thus not replacing in cache manager.", ToHumanReadable(content.Length)));
                    }
                    else
                        throw eventArgs.Error();
                }

                Dispatcher.Invoke(new Action(onUpdateProgressBar));
                if (!osStore)
                {
                    content = File.ReadAllBytes(_tmpFile);
                    _logger.Info(String.Format("Downloaded the CRL of size {0}", ToHumanReadable(content.Length)));

                    // delete temporary file
                    try
                    {
                        if (File.Exists(_tmpFile))
                            File.Delete(_tmpFile);
                    }
                    catch (Exception ioEx)
                    {
                        _logger.Warn(String.Format("Unable to delete temporary file: {0}. Needs to be deleted manually by the user!", _tmpFile), ioEx);
                    }
                }

                // validate the CRL
                if (Core.ValidateAgainstCrl((_signatureDateTime.HasValue ? _signatureDateTime.Value : DateTime.Now), _cert, _issuerCert, content, out crl, ref _signingCertificate))
                {
                    this.Dispatcher.Invoke(reportCheckCRLValidationSuccess);

                    Thread.Sleep(RetryDelay);

                    if (!osStore)
                    {
                        // The URL, Last-Modified and ETag are stored with the CRL so the next run
                        // can send a conditional request for it.
                        crl.httpc_url = _crlLocation;
                        crl.httpc_last_modified = _connectionFileCRL.GetResponseHeaders()[HttpResponseHeader.LastModified];
                        crl.httpc_etag = _connectionFileCRL.GetResponseHeaders()[HttpResponseHeader.ETag];

                        long _downloadedCRLId = CacheManager.ReplaceCRL(crl);
                        // -1 marks that the current evidence is a CRL and not an OCSP response.
                        _signingCertificate.LastOCSPResponse = -1;
                        _signingCertificate.LastCRL = _downloadedCRLId;
                    }
                    else
                    {
                        _signingCertificate.LastOCSPResponse = -1;
                        _signingCertificate.LastCRL = _cachedCRL.CrlId;
                    }

                }
                else
                {
                    // A REVOKED result is recorded the same way as a success; other failures only
                    // update the status label.
                    if (_signingCertificate.CertStatus == (int)CertStatus.REVOKED)
                    {
                        this.Dispatcher.Invoke(reportCheckCRLValidationFailed);

                        Thread.Sleep(RetryDelay);

                        if (!osStore)
                        {
                            crl.httpc_url = _crlLocation;
                            crl.httpc_last_modified = _connectionFileCRL.GetResponseHeaders()[HttpResponseHeader.LastModified];
                            crl.httpc_etag = _connectionFileCRL.GetResponseHeaders()[HttpResponseHeader.ETag];
                            long _downloadedCRLId = CacheManager.ReplaceCRL(crl);
                            _signingCertificate.LastOCSPResponse = -1;
                            _signingCertificate.LastCRL = _downloadedCRLId;
                        }
                        else
                        {
                            _signingCertificate.LastOCSPResponse = -1;
                            _signingCertificate.LastCRL = _cachedCRL.CrlId;
                        }
                    }
                    else
                    {
                        this.Dispatcher.Invoke(reportCheckCRLValidationFailedSKIP);
                        Thread.Sleep(RetryDelay);
                    }

                }

                // The finally block still runs after this return, so every path through the
                // handler closes the dialog.
                return;
            }
            catch (WebException webEx)
            {
                _logger.Error("Error processing the CRL", webEx);
                _errorDetails = "Error processing the CRL" + Environment.NewLine + webEx.ToString();
                // Only errors of type WebException set the fault flag; other errors just record
                // their details.
                _isFaulted = true;
            }
            catch (Exception ex)
            {
                _logger.Error("Error on processing the revocation information", ex);
                _errorDetails = "Error on processing the revocation information" + Environment.NewLine + ex.ToString();
            }
            finally
            {
                // finishValidationCloseWindowIsActive sets DialogResult to true whenever a CRL
                // downloader exists, as it does for any download that reached this handler.
                this.Dispatcher.Invoke(new Action(finishValidationCloseWindowIsActive));
            }
        }

        /// <summary>
        /// Scales a byte count by powers of 1024. For example, 1536 gives log1024 of about 1.06, so
        /// place is 1 and the value 1.5 is shown as "1.5 KB". Zero is handled separately because
        /// Log(0) is negative infinity, and the sign of a negative count is kept.
        /// </summary>
        private static string ToHumanReadable(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            if (byteCount == 0)
                return "0" + suf[0];
            long bytes = Math.Abs(byteCount);
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            return (Math.Sign(byteCount) * num).ToString(CultureInfo.InvariantCulture) + " " + suf[place];
        }

        /// <summary>
        /// Pauses running downloads and asks the user to confirm. "Yes" resumes the paused download
        /// and keeps the window open; any other answer aborts a pending OCSP request and closes
        /// with DialogResult false.
        /// </summary>
        private void onWindowClosing(object sender, CancelEventArgs e)
        {
            _cancelReceived = true;

            try
            {
                FileDownloader conn = null;
                // Both downloaders are checked; if both are busy, both are cancelled but only the
                // CRL one is remembered and later resumed.
                if (_connectionFile != null && _connectionFile.IsBusy())
                {
                    conn = _connectionFile;
                    conn.CancelAsync();
                }

                if (_connectionFileCRL != null && _connectionFileCRL.IsBusy())
                {
                    conn = _connectionFileCRL;
                    conn.CancelAsync();
                }

                if (new frmMessageYesNo(Tools.MessageType.Warning, LanguageReader.GetString(LanguageStrings.progressDialogTitle),
                    LanguageReader.GetString(LanguageStrings.warningDownloadCancellation), LanguageReader.GetString(LanguageStrings.buttonYes),
                    LanguageReader.GetString(LanguageStrings.buttonNo), LanguageReader.GetString(LanguageStrings.buttonCancel), null) { Owner = this }.ShowDialog() == true)
                {
                    if (conn != null)
                        conn.ResumeAsync();

                    // The window stays open unless a result of true has already been set.
                    if (DialogResult != true)
                        e.Cancel = true;
                }
                else
                {
                    if (_isAsync)
                        _request.Abort();

                    DialogResult = false;
                }
            }
            finally
            {
                // Clearing the flag in finally releases finishValidation's wait loop whatever the
                // user chose or if the prompt threw.
                _cancelReceived = false;
            }
        }

        /// <summary>
        /// Creates the temp directory under local application data when it does not exist yet, so
        /// callers can write into it directly.
        /// </summary>
        private static string getTempFileLocation()
        {
            string downloadTempDirectory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Lorbenia", "ZDSigner", "tmp");

            if (!Directory.Exists(downloadTempDirectory))
                Directory.CreateDirectory(downloadTempDirectory);
            return downloadTempDirectory;
        }

        private void onButtonCompleteValidationProcessClick(object sender, RoutedEventArgs e)
        {
            // Close still goes through onWindowClosing while it is attached, so the button brings
            // up the same confirmation prompt.
            this.Dispatcher.Invoke(new Action(Close));
        }

        private void SetLanguageLiterals()
        {
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(LanguageReader.GetCurrentIetfLanguageTag());
            this.Title = LanguageReader.GetString(LanguageStrings.executionProgress);
            CloseButton.Content = LanguageReader.GetString(LanguageStrings.buttonCloseValidation);
        }

        /// <summary>
        /// Background entry point for the cached-issuer path; it mirrors the end of
        /// onIssuerCertificateDownloadFileCompleted and closes the dialog on any exception.
        /// </summary>
        private void finishValidation_WindowLoadedCompleteValidationProcess()
        {
            try
            {
                validateRevocationInfo();

                if (_signingCertificate.CertStatus == (int)CertStatus.GOOD && !_validationIsCompleted)
                    finishValidation();
            }
            catch (Exception ex)
            {
                _errorDetails = "Error on validating the revocation information: " + ex.ToString();
                _logger.Error("Revocation Info Processing window", ex);
                this.Dispatcher.Invoke(new Action(OnCloseWindowCompleteValidationProcess));
            }
        }

        /// <summary>
        /// The closing handler is detached before DialogResult is set, so closing here skips the
        /// confirmation prompt.
        /// </summary>
        private void OnCloseWindowCompleteValidationProcess()
        {
            Closing -= onWindowClosing;
            DialogResult = true;
        }

        private void finishValidationCloseWindow()
        {
            Closing -= onWindowClosing;
            DialogResult = true;
        }

        private void resetIssuerCertificateDownloadProgress()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.connectingToURLForIssuerCert);
        }

        private void finishValidationCloseWindowCommonError()
        {
            Closing -= onWindowClosing;
            DialogResult = true;
        }

        private void initValidationProgress()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.initializingValidation);
            ProgressIndicator.Value = 0;
        }

        private void reportValidationProgress()
        {
            // OCSP progress goes 0 at init, 25 once the request is built, 50 while connecting and
            // 100 when the response arrives.
            ProgressIndicator.Value = 25;
        }

        private void reportValidationConnecting()
        {
            ProgressIndicator.Value = 50;
        }

        private void reportValidationChecksResponseReceived()
        {
            ProgressIndicator.Value = 100;
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.processingResponseFromOCSP);
        }

        private void reportValidationSuccess()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.onlineValidationSuccessfulFromOCSP);
        }

        /// <summary>
        /// Skips setting DialogResult when the window is no longer visible, for example after the
        /// cancellation prompt has already closed it.
        /// </summary>
        private void finishValidationCloseWindowIsActive()
        {
            Closing -= onWindowClosing;
            if (IsVisible)
                DialogResult = _connectionFileCRL != null;
        }

        private void reportValidationFailed()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.onlineValidationFailedFromOCSP);
        }

        private void reportValidationUnknownStatus()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.onlineValidationUnknownStatusFromOCSP);
        }

        private void initCRLValidation()
        {
            ProgressIndicator.Value = 0;
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.initializingDownloadOfCRL);
        }

        /// <summary>
        /// Called from progress and completion callbacks of both downloaders, yet it always shows
        /// the CRL processing label.
        /// </summary>
        private void onUpdateProgressBar()
        {
            ProgressIndicator.Value = 100;
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.processingResponseFromCRL);
        }

        private void reportCheckCRLValidationSuccess()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.onlineValidationSuccessfulFromCRL);
        }

        private void reportCheckCRLValidationFailed()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.onlineValidationFailedFromCRL);
        }

        private void reportCheckCRLValidationFailedSKIP()
        {
            StatusLabel.Content = LanguageReader.GetString(LanguageStrings.onlineValidationUnknownStatusFromCRL);
        }
    }
}
