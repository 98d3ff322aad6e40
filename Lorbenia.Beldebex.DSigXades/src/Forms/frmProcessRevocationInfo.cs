/*
 * Checks whether one signing certificate has been revoked, first over OCSP and, if OCSP is
 * disabled or gives no verdict, against a CRL, then writes the result and cache ids into the
 * SigningCertificate record. On Load the issuer certificate comes from the cache or is downloaded,
 * because both checks need it. The OCSP request is sent asynchronously, and its callbacks either
 * finish the check or hand over to the CRL step. The CRL step makes a conditional download, so a
 * cached CRL is reused when the server answers 304. Callbacks and a worker task do the network
 * work, so UI updates go through Invoke helpers, and the flags ocspWebRequestIsBusy,
 * crlCheckProcessed and processingPaused coordinate the steps. Each finished path removes the
 * closing-confirmation handler and sets DialogResult to close the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lorbenia.Commons.Configuration;
using Lorbenia.Beldebex.DSigXades.Cache.Models;
using Lorbenia.Beldebex.DSigXades.Utils;

namespace Lorbenia.Beldebex.DSigXades.Forms
{
    internal class frmProcessRevocationInfo : Form
    {
        private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(frmProcessRevocationInfo).FullName);
        /// <summary>
        /// Path of the download in progress. The issuer step and the CRL step use this one field in
        /// turn, and each completion handler reads and deletes the file it names.
        /// </summary>
        private string _tempFile;
        private WebClientDSX _webClientIssuer;
        private WebClientDSX _webClientCrl;
        private HttpWebRequest ocspWebRequest;
        private CredentialsRequestor cr;
        /// <summary>
        /// Set just before an OCSP request is created and cleared when it fails or its response
        /// arrives. While it is true, callers leave any CRL fallback to OnOcspRequestCompleted, and
        /// FormClosing aborts the request.
        /// </summary>
        private bool ocspWebRequestIsBusy;
        /// <summary>
        /// Raised by FormClosing while the confirmation question is open, and polled by processCrl
        /// so a CRL download does not start while the user decides.
        /// </summary>
        private bool processingPaused = false;

        private DateTime _startedAt;

        /// <summary>
        /// Time at which OCSP and CRL validation judge the certificate's status; null means the
        /// current local time.
        /// </summary>
        private DateTime? udst;
        private X509Certificate2 certificate;
        private X509Certificate2 issuerCertificate;

        private bool connectionError;
        /// <summary>
        /// Read by the caller after the dialog closes. The validators update the record by ref, and
        /// the handlers set the IssuerCert, LastOCSPResponse and LastCRL cache ids on it, with -1
        /// in whichever of the last two was not used.
        /// </summary>
        internal SigningCertificate OutputSc { get { return this.sc; } }
        public bool ConnectionError { get { return this.connectionError; } }
        public string ErrorMessage { get { return this.errorMessage; } }
        private SigningCertificate sc;
        private bool ocspCheck;
        private bool crlCheck;
        private Core.DigestAlgs ocspCertIDhashAlgorithm;
        /// <summary>
        /// Set on entry to processCrl, so the checks that follow processOcsp do not start a second
        /// CRL run when OCSP was disabled or already fell back to CRL.
        /// </summary>
        private bool crlCheckProcessed;
        /// <summary>
        /// The URI is the cache key for the downloaded CRL. cacheCrl is the entry already cached
        /// for it, whose stored content serves a 304 answer.
        /// </summary>
        private string crlDistPointUri;
        private CRL cacheCrl;
        /// <summary>
        /// Each valid, revoked or unknown result sleeps this long, so its label stays visible
        /// before the next step or the close.
        /// </summary>
        internal static int SHOW_RESULT_TIME = 500; // Miliseconds to show result of revocation checking.

        private string errorMessage;

        private System.ComponentModel.IContainer components = null;
        private ProgressBar progressBar;
        private Label labelInformation;
        private Button btnCancel;

        /// <summary>
        /// Only stores the inputs; no network work starts until Load. ocspCheck and crlCheck enable
        /// each method, and ocspCertIDhashAlgorithm selects the hash used for the certificate ID in
        /// the OCSP request.
        /// </summary>
        public frmProcessRevocationInfo(DateTime? udst, X509Certificate2 certificate, SigningCertificate sc, bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDhashAlgorithm)
        {
            InitializeComponent();
            try
            {
                // OR-ing adds TLS 1.0, 1.1 and 1.2 to the process-wide protocol set without
                // dropping protocols already enabled. A runtime that rejects one of them throws
                // NotSupportedException, which is ignored, so the check goes on with the existing
                // setting.
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (NotSupportedException)
            {
                // no action
            }

            setText();
            
            this.udst = udst;
            this.certificate = certificate;
            this.sc = sc;
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
        }

        /// <summary>
        /// Runs when the dialog is shown. Either the cached path starts OCSP on a worker task, or
        /// the issuer download starts and its completion handler continues the chain. Any failure
        /// here records errorMessage and closes the dialog with OK.
        /// </summary>
        private void frmProcessRevocationInfo_Load(object sender, EventArgs e)
        {
            try
            {
                cr = new CredentialsRequestor(this);
                NetworkSettings.RequestCredentials = cr.RequestCredentials;
                // A cache hit skips the download entirely and makes the cached id this record's
                // IssuerCert.
                IssuerCertificate ic = CacheManager.GetIssuerCertificate(sc);
                
                if (ic == null)
                {
                    // must fetch issuer cert
                    List<string> issuerCertUrls = Core.GetIssuerCertificateUrls(certificate);
                    if (issuerCertUrls == null || issuerCertUrls.Count == 0)
                    {
                        throw new Exception("Certificate does not contain URI to issuer certificate.");
                    }

                    downloadIssuerCert(issuerCertUrls);
                }
                else
                {
                    sc.IssuerCert = ic.IssuerCertificateId;
                    X509Certificate2Collection x509Col = new X509Certificate2Collection();
                    // Data64 holds the whole downloaded file as cached by
                    // OnDownloadIssuerCertCompleted. For a PKCS#7 bundle the import can yield
                    // several certificates, and the issuer is selected among them.
                    byte[] icData = Convert.FromBase64String(ic.Data64);
                    x509Col.Import(icData);
                    // A file holding a single certificate (count 1) is used directly. With more
                    // than one, the issuer is picked from the bundle. An empty import would fail
                    // on x509Col[0] and land in the catch below.
                    issuerCertificate = x509Col.Count > 1 ? Core.GetIssuerCertificateFromP7C(icData, certificate) : x509Col[0];
                    if (issuerCertificate == null)
                    {
                        throw new Exception("Unable to retrieve issuer certificate.");
                    }

                    // OCSP runs on a thread-pool task so that the synchronous request write in
                    // processOcsp does not block the dialog. UI updates from there go through the
                    // Safe helpers.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            processOcsp();
                            // CRL runs here only if the status is still 3, no CRL run has
                            // happened, and no OCSP request is in flight. An in-flight request
                            // makes OnOcspRequestCompleted responsible for any fallback.
                            if (sc.CertStatus == 3 && !crlCheckProcessed && !ocspWebRequestIsBusy)
                            {
                                // when ocsp not used or response is unknown, verify crl
                                processCrl();
                            }
                        }
                        catch (Exception ex)
                        {
                            errorMessage = "frmProcessRevocationInfo_Load: Unexpected exception: " + ex.ToString();
                            LOG.Error("frmProcessRevocationInfo_Load: Unexpected exception.", ex);
                            // Setting DialogResult closes a modal form, which raises FormClosing.
                            // Removing the handler first closes the finished check without the
                            // confirmation question.
                            this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                            this.DialogResult = DialogResult.OK;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                errorMessage = "frmProcessRevocationInfo_Load: Unexpected exception: " + ex.ToString();
                LOG.Error("frmProcessRevocationInfo_Load: Unexpected exception.", ex);
                this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Starts an asynchronous download from the first http or https URL, skipping other
        /// schemes, and stops the loop once one download has started. The file keeps the URL's file
        /// name so the completion handler can pick a parser by extension: for example, a URL ending
        /// in ca.p7c is read as a PKCS#7 bundle.
        /// </summary>
        private void downloadIssuerCert(List<string> issuerCertUrls)
        {
            if (issuerCertUrls == null)
            {
                return;
            }

            LOG.Info("Issuer certificate download started...");
            SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepDownloadingIsserCert"));
            SetCancelButtonEnabled(true);

            MethodInvoker mProxy;
            foreach (string iu in issuerCertUrls)
            {
                mProxy = null;
                if (issuerCertificate != null)
                {
                    break;
                }

                Uri uri = new Uri(iu);
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    LOG.Info(String.Format("Downloading issuer certificate from '{0}'...", iu));
                    _webClientIssuer = new WebClientDSX();
                    _webClientIssuer.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                    if (NetworkSettings.Proxy != null)
                    {
                        // The proxy is looked up per URI and assigned through Invoke, so the
                        // assignment runs on the UI thread.
                        mProxy = delegate { _webClientIssuer.Proxy = NetworkSettings.Proxy.GetWebProxyInstance(uri.AbsoluteUri); };
                        this.Invoke(mProxy);
                    }

                    _tempFile = Path.Combine(getTempDir(), Path.GetFileName(uri.AbsoluteUri));
                    _webClientIssuer.DownloadProgressChanged += OnDownloadProgressChanged;
                    _webClientIssuer.DownloadFileCompleted += OnDownloadIssuerCertCompleted;
                    _webClientIssuer.DownloadFileAsync(uri.AbsoluteUri, _tempFile, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Like the other Safe helpers, off the UI thread it re-invokes itself on the control's
        /// thread through the synchronous Invoke, so the caller waits until the control is updated;
        /// on the UI thread it sets the value directly.
        /// </summary>
        private void SetProgressBarValueSafe(int value)
        {
            if (progressBar.InvokeRequired)
            {
                SafeCallDelegateInt d = new SafeCallDelegateInt(SetProgressBarValueSafe);
                progressBar.Invoke(d, new object[] { value });
            }
            else
            {
                progressBar.Value = value;
            }
        }

        private void SetLabelInformationTextSafe(string value)
        {
            if (labelInformation.InvokeRequired)
            {
                SafeCallDelegateString d = new SafeCallDelegateString(SetLabelInformationTextSafe);
                labelInformation.Invoke(d, new object[] { value });
            }
            else
            {
                labelInformation.Text = value;
            }
        }

        /// <summary>
        /// Close raises FormClosing, so a close requested this way still asks the user to confirm.
        /// </summary>
        private void FormCloseSafe()
        {
            if (this.InvokeRequired)
            {
                SafeCallDelegateVoid d = new SafeCallDelegateVoid(FormCloseSafe);
                this.Invoke(d);
            }
            else
            {
                this.Close();
            }
        }

        private void SetCancelButtonEnabled(bool value)
        {
            if (btnCancel.InvokeRequired)
            {
                SafeCallDelegateBool d = new SafeCallDelegateBool(SetCancelButtonEnabled);
                btnCancel.Invoke(d, new object[] { value });
            }
            else
            {
                btnCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Signatures matching the Safe helpers, passed to Control.Invoke.
        /// </summary>
        private delegate void SafeCallDelegateBool(bool value);

        private delegate void SafeCallDelegateInt(int value);

        private delegate void SafeCallDelegateString(string value);

        private delegate void SafeCallDelegateVoid();

        /// <summary>
        /// Shared by the issuer and CRL downloads: the first progress event stamps _startedAt, and
        /// every event copies the percentage to the bar.
        /// </summary>
        void OnDownloadProgressChanged(object sender, FileDownloadProgressChangedEventArgs e)
        {
            if (_startedAt == default(DateTime))
            {
                _startedAt = DateTime.Now;
            }

            SetProgressBarValueSafe(e.ProgressPercentage);
        }

        void OnDownloadIssuerCertCompleted(object sender, FileDownloadCompletedEventArgs asyncCompletedEventArgs)
        {
            // A download cancelled from FormClosing ends here without closing anything; the
            // outcome is left to the user's answer there.
            if (asyncCompletedEventArgs.Cancelled)
            {
                return;
            }

            try
            {
                if (asyncCompletedEventArgs.ErrorMessage != null)
                {
                    // Rethrowing sends a WebException to the catch below that flags a connection
                    // error; other errors go to the general catch.
                    throw asyncCompletedEventArgs.ErrorMessage;
                }

                SetCancelButtonEnabled(false);
                byte[] issuerCertBytes = File.ReadAllBytes(_tempFile);
                LOG.Info(String.Format("Issuer certificate downloaded ({0}).", BytesToString(issuerCertBytes.LongLength)));

                string fileExt = Path.GetExtension(_tempFile).ToLower();
                // The parser follows the file extension; for example, 'issuer.crt' is imported and
                // its first certificate taken, while a bundle extension needs the issuer selected
                // against the subject certificate.
                switch (fileExt)
                {
                    case ".p7c":
                    case ".p7b":
                        issuerCertificate = Core.GetIssuerCertificateFromP7C(issuerCertBytes, certificate);
                        break;
                    case ".cer":
                    case ".der":
                    case ".crt":
                        X509Certificate2Collection x509Col1 = new X509Certificate2Collection();
                        x509Col1.Import(issuerCertBytes);
                        issuerCertificate = x509Col1[0];
                        break;
                    // An unknown extension tries the bundle reader, then a plain import. Each
                    // failure is swallowed, so only a null result after both counts as an error.
                    default:
                        // try p7c
                        try
                        {
                            issuerCertificate = Core.GetIssuerCertificateFromP7C(issuerCertBytes, certificate);
                        }
                        catch
                        {
                            // no action
                        }
                        // try cer on fail
                        if (issuerCertificate == null)
                        {
                            try
                            {
                                X509Certificate2Collection x509Col = new X509Certificate2Collection();
                                x509Col.Import(issuerCertBytes);
                                issuerCertificate = x509Col[0];
                            }
                            catch
                            {
                                // no action
                            }
                        }
                        break;
                }

                if (issuerCertificate == null)
                {
                    throw new Exception("Unable to retrieve issuer certificate.");
                }
                else
                {
                    // store in cache
                    IssuerCertificate ic = new IssuerCertificate();
                    // The whole downloaded file is cached rather than only the chosen certificate,
                    // which is why Load may get several certificates back when it imports a cached
                    // entry.
                    ic.Data64 = Convert.ToBase64String(File.ReadAllBytes(_tempFile));
                    // The subject is stored as base64 of its raw DER name, next to the subject key
                    // id, and the id returned by the insert becomes this record's IssuerCert.
                    ic.Subject = Convert.ToBase64String(issuerCertificate.SubjectName.RawData);
                    ic.SubjectKeyID = Core.GetSubjectKeyID(issuerCertificate);

                    sc.IssuerCert = CacheManager.InsertIssuerCertificate(ic);

                    // file no longer needed
                    if (File.Exists(_tempFile))
                        File.Delete(_tempFile);
                }

                // Same continuation as the cached path in Load, but it runs on whatever thread
                // raised this completion event.
                processOcsp();
                if (sc.CertStatus == 3 && !crlCheckProcessed && !ocspWebRequestIsBusy)
                {
                    // when ocsp not used or response is unknown, verify crl
                    processCrl();
                }
            }
            catch (WebException exception)
            {
                LOG.Error("OnDownloadIssuerCertCompleted: Connection error.", exception);
                this.errorMessage = "OnDownloadIssuerCertCompleted: Connection error." + Environment.NewLine + exception.ToString();
                this.connectionError = true;
                // Removing the handler lets this close skip the confirmation question.
                this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                LOG.Error("OnDownloadIssuerCertCompleted: unexpected exception.", exception);
                this.errorMessage = "OnDownloadCrlCompleted: Unexpected exception." + Environment.NewLine + exception.ToString();
                _webClientIssuer = null;
                // If an issuer was found, the failure came later, during caching or OCSP, so the
                // CRL step is still tried. Without an issuer nothing can be validated, so the
                // dialog closes with OK.
                if (issuerCertificate != null && !crlCheckProcessed)
                {
                    // when ocsp not used or response is unknown, verify crl
                    processCrl();
                }
                else
                {
                    this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        // OCSP
        private void processOcsp()
        {
            // With OCSP enabled, the early returns below do not call processCrl; whether CRL runs
            // then depends on the caller's CertStatus and busy checks.
            if (ocspCheck)
            {
                LOG.Info("OCSP request process started...");
                SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepRequestingOcsp"));
                SetProgressBarValueSafe(0);
                List<string> ocspResponderUrls = Core.GetOcspResponderUrls(certificate);
                if (ocspResponderUrls == null)
                {
                    LOG.Error("Certificate does not contain any correct OCSP responder URI.");
                    return;
                }

                // The request identifies the certificate by hashes that need the issuer
                // certificate, so this can only run after the issuer is known.
                byte[] ocspRequest = Core.GetOcspRequest(ocspCertIDhashAlgorithm, certificate, issuerCertificate);
                if (ocspRequest == null)
                {
                    LOG.Error("Unable to generate OCSP request.");
                    return;
                }

                SetProgressBarValueSafe(25);
                SetCancelButtonEnabled(true);

                MethodInvoker mProxy;
                // Each URI is decoded first, and non-HTTP schemes are skipped. The first request
                // that is sent successfully ends the loop, and a failed send moves on to the next
                // URI.
                foreach (string on in ocspResponderUrls)
                {
                    mProxy = null;
                    Uri uri = new Uri(Core.UriDecode(on));
                    if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                    {
                        LOG.Warn(String.Format("Unsupported OCSP responder URI: '{0}'. Trying next URI...", on));
                        continue;
                    }

                    LOG.Info(String.Format("Sending OCSP request to '{0}'...", on));
                    try
                    {
                        ocspWebRequest = (HttpWebRequest)WebRequest.Create(uri);
                        // Set before any step that can throw, so the catches below must clear it
                        // for the caller's fallback check to run CRL.
                        ocspWebRequestIsBusy = true;
                        if (NetworkSettings.Proxy != null)
                        {
                            mProxy = delegate { ocspWebRequest.Proxy = NetworkSettings.Proxy.GetWebProxyInstance(uri.AbsoluteUri); };
                            this.Invoke(mProxy);
                        }
                        SetProgressBarValueSafe(50);
                        ocspWebRequest.Method = @"POST";
                        ocspWebRequest.ContentType = @"application/ocsp-request";
                        ocspWebRequest.ContentLength = ocspRequest.Length;
                        ocspWebRequest.Accept = @"application/ocsp-response";
                        // Writing the body is synchronous; only the response is awaited
                        // asynchronously through OnOcspRequestCompleted.
                        Stream stm = ocspWebRequest.GetRequestStream();
                        stm.Write(ocspRequest, 0, ocspRequest.Length);
                        stm.Close();

                        // begin connection
                        ocspWebRequest.BeginGetResponse(new AsyncCallback(OnOcspRequestCompleted), ocspWebRequest);
                        break;
                    }
                    catch (WebException exception)
                    {
                        // A connection error is recorded and the loop tries the next URI. If every
                        // URI fails, the flag ends false and the caller may fall back to CRL.
                        LOG.Error("processOcsp: Connection error.", exception);
                        this.errorMessage = "processOcsp: Connection error." + Environment.NewLine + exception.ToString();
                        this.connectionError = true;
                        ocspWebRequestIsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        LOG.Error("processOcsp: Unexpected exception.", ex);
                        this.errorMessage = "processOcsp: Unexpected exception." + Environment.NewLine + ex.ToString();
                        ocspWebRequestIsBusy = false;
                    }
                }
            }
            else
            {
                LOG.Info("OCSP check is not allowed.");
                // With OCSP disabled, CRL is the only check, and processCrl sets crlCheckProcessed
                // so the caller does not run it again.
                processCrl();
            }
        }

        /// <summary>
        /// Runs on the callback thread when the OCSP response or an error arrives. It finishes the
        /// check for a valid or revoked status and otherwise passes on to processCrl.
        /// </summary>
        void OnOcspRequestCompleted(IAsyncResult result)
        {
            HttpWebResponse httpResponse;
            try
            {
                httpResponse = (HttpWebResponse)ocspWebRequest.EndGetResponse(result);
            }
            catch (WebException exception)
            {
                ocspWebRequestIsBusy = false;
                // RequestCanceled comes from Abort in FormClosing after the user confirmed
                // cancelling, so nothing more is done.
                if (exception.Status == WebExceptionStatus.RequestCanceled)
                {
                    return;
                }
                LOG.Error("OnOcspRequestCompleted: Connection error.", exception);
                this.errorMessage = "OnOcspRequestCompleted: Connection error." + Environment.NewLine + exception.ToString();
                this.connectionError = true;
                processCrl();
                return;
            }
            if (result.IsCompleted == true)
            {
                ocspWebRequestIsBusy = false;

                // proveri kontetnt type je li application/ocsp-response
                if (httpResponse.ContentType != "application/ocsp-response")
                {
                    LOG.Warn(String.Format("OCSP response is not 'application/ocsp-response'. Proceeds against CRL..."));
                    processCrl();
                    return;
                }

                SetCancelButtonEnabled(false);
                SetProgressBarValueSafe(100);
                SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepCheckingOcsp"));

                Stream responseStream = httpResponse.GetResponseStream();
                MemoryStream ms = new MemoryStream();
                responseStream.CopyTo(ms);
                responseStream.Close();

                byte[] ocspResponse = ms.ToArray();
                LOG.Info("Received OCSP response: " + Convert.ToBase64String(ocspResponse));

                // Checks the response for the certificate at udst (or now). ConfigReader's period
                // bounds how old the response's thisUpdate may be. On success sc is updated,
                // including NextUpdate.
                if (Core.ValidateAgainstOcsp((this.udst.HasValue ? this.udst.Value : DateTime.Now), certificate, issuerCertificate, ocspResponse, ConfigReader.ThisUpdateStillAcceptablePeriod, ref sc))
                {
                    SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepValidOcsp"));
                    // Blocks the callback thread so the result stays on screen before the dialog
                    // closes.
                    Thread.Sleep(SHOW_RESULT_TIME);

                    // add to db
                    OCSPResponse ocspResp = new OCSPResponse();
                    // The raw response is cached with the NextUpdate taken from sc, so the cached
                    // entry carries the response's validity.
                    ocspResp.Data = Convert.ToBase64String(ocspResponse);
                    ocspResp.NextUpdate = sc.NextUpdate;
                    long ocspId = CacheManager.InsertOCSPResponse(ocspResp);

                    sc.LastOCSPResponse = ocspId;
                    // -1 marks that this record's status rests on OCSP, not on a CRL.
                    sc.LastCRL = -1;

                    this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                    this.DialogResult = DialogResult.OK;
                }
                else if (sc.CertStatus == 2)
                {
                    SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepRevokedOcsp"));
                    Thread.Sleep(SHOW_RESULT_TIME);

                    // add to db
                    OCSPResponse ocspResp = new OCSPResponse();
                    ocspResp.Data = Convert.ToBase64String(ocspResponse);
                    ocspResp.NextUpdate = sc.NextUpdate;
                    long ocspId = CacheManager.InsertOCSPResponse(ocspResp);

                    sc.LastOCSPResponse = ocspId;
                    sc.LastCRL = -1;

                    this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Neither valid nor revoked (the unknown case), so the CRL decides.
                    LOG.Info("Unable to evaluate certificate status against OCSP. Proceeds against CRL...");
                    SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepUnknownOcsp"));
                    processCrl();
                }
            }
        }

        // CRL
        private void processCrl()
        {
            // Set before any check, so a later call from the Load task or the issuer handler sees
            // the CRL step as already taken.
            crlCheckProcessed = true;
            if (!crlCheck)
            {
                LOG.Info("CRL check is not allowed.");
                this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                this.DialogResult = DialogResult.OK;
                return;
            }

            // Waits in 100 ms steps while the close confirmation is open. FormClosing clears the
            // flag in its finally block whatever the answer is.
            while (processingPaused)
            {
                Thread.Sleep(100);
            }

            LOG.Info("CRL process started...");

            SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepDownloadingCrl"));
            SetProgressBarValueSafe(0);
            // CRL check start
            string cacheEx = "";
            List<string> uris = Core.GetCrlDistPointLocationUrls(certificate, out cacheEx);

            // A non-empty message from reading the distribution points ends the check with OK and
            // no download.
            if (!string.IsNullOrWhiteSpace(cacheEx))
            {
                this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                this.DialogResult = DialogResult.OK;
                return;
            }
            
            if (uris != null)
            {
                SetCancelButtonEnabled(true);
                MethodInvoker mProxy;
                foreach (string uriString in uris)
                {
                    mProxy = null;
                    // Assigned before the scheme check, so it always ends as the URI actually
                    // downloaded when a download starts.
                    crlDistPointUri = uriString;
                    Uri uri = new Uri(crlDistPointUri);
                    if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                    {
                        continue;
                    }
                                        
                    cacheCrl = CacheManager.GetCRL(crlDistPointUri);

                    LOG.Info(String.Format("Downloading CRL from '{0}'...", uriString));
                    _webClientCrl = new WebClientDSX();
                    // NoCacheNoStore bypasses the .NET request cache, so freshness is decided only
                    // by the conditional headers below.
                    _webClientCrl.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                    if (NetworkSettings.Proxy != null)
                    {
                        mProxy = delegate { _webClientCrl.Proxy = NetworkSettings.Proxy.GetWebProxyInstance(uri.AbsoluteUri); };
                        this.Invoke(mProxy);
                    }

                    DateTime httpcLastModified;
                    // Conditional headers are sent only if a cached CRL has a Last-Modified value
                    // that parses in the RFC 1123 form 'ddd, dd MMM yyyy HH:mm:ss GMT'. That lets
                    // the server answer 304 instead of resending the CRL.
                    if (cacheCrl != null &&
                        cacheCrl.httpc_last_modified != null &&
                        DateTime.TryParseExact(
                            cacheCrl.httpc_last_modified,
                            CultureInfo.CurrentCulture.DateTimeFormat.RFC1123Pattern,
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.AdjustToUniversal,
                            out httpcLastModified))
                    {
                        _webClientCrl.IfModifiedSince = httpcLastModified;
                        _webClientCrl.Headers.Add(HttpRequestHeader.IfNoneMatch, cacheCrl.httpc_etag);
                    }

                    // A GUID name keeps this file apart from the issuer download's temp file.
                    _tempFile = Path.Combine(getTempDir(), Guid.NewGuid().ToString() + ".tmp");
                    _webClientCrl.DownloadProgressChanged += OnDownloadProgressChanged;
                    _webClientCrl.DownloadFileCompleted += OnDownloadCrlCompleted;
                    _webClientCrl.DownloadFileAsync(uri.AbsoluteUri, _tempFile, null);
                    break;
                }
            }

            // No http or https distribution point (or none at all) means no download was started,
            // so the dialog closes now with OK.
            if (_webClientCrl == null)
            {
                this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Runs when the CRL download ends. It takes the CRL bytes from the new file or, on a 304,
        /// from the cache, validates the certificate, and stores new CRLs in the cache. Its finally
        /// block always closes the dialog.
        /// </summary>
        void OnDownloadCrlCompleted(object sender, FileDownloadCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Cancelled)
            {
                return;
            }

            try
            {
                byte[] crl512 = null;
                bool isHttpc = false;

                if (asyncCompletedEventArgs.ErrorMessage != null)
                {
                    // Only a 304 Not Modified answer counts as a hit in
                    // the HTTP cache. The CRL bytes then come from the stored httpc_content
                    // instead of a temp file. Any other error is rethrown.
                    WebException webEx = asyncCompletedEventArgs.ErrorMessage as WebException;
                    HttpWebResponse webResp = webEx != null ? webEx.Response as HttpWebResponse : null;
                    // The status code is read from the response when one is attached; the message
                    // text check catches a 304 reported without it.
                    if ((webResp != null && webResp.StatusCode == HttpStatusCode.NotModified) ||
                        asyncCompletedEventArgs.ErrorMessage.Message.Contains("(304) Not Modified"))
                    {
                        // crl found in http cache
                        isHttpc = true;
                        crl512 = Convert.FromBase64String(cacheCrl.httpc_content);
                        LOG.Info(
                            string.Format("CRL retrieved from HTTP cache ({0}).",
                            BytesToString(crl512.LongLength)));
                    }
                    else
                    {
                        throw asyncCompletedEventArgs.ErrorMessage;
                    }
                }

                SetProgressBarValueSafe(100);
                SetCancelButtonEnabled(false);
                SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepCheckingCrl"));

                // Only a newly downloaded CRL is read from the temp file. A failed delete is only
                // logged and does not stop validation.
                if (!isHttpc)
                {
                    // http cached CRL is not in _tempFile
                    // so get it only when CRL is new
                    crl512 = System.IO.File.ReadAllBytes(_tempFile);
                    LOG.Info(string.Format("CRL downloaded ({0}).", BytesToString(crl512.LongLength)));

                    try
                    {
                        if (File.Exists(_tempFile))
                        {
                            File.Delete(_tempFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        LOG.Warn(string.Format("Unable to delete temporary file '{0}'.", _tempFile), ex);
                    }


                }

                CRL crlData;
                // crlData comes back from the validator and is only cached when the CRL was new. A
                // 304 reuses the cached entry's id instead.
                if (Core.ValidateAgainstCrl((this.udst.HasValue ? this.udst.Value : DateTime.Now), certificate, issuerCertificate, crl512, out crlData, ref sc))
                {
                    SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepValidCrl"));
                    Thread.Sleep(SHOW_RESULT_TIME);

                    // store in cache
                    if (!isHttpc)
                    {
                        // new crl
                        crlData.httpc_url = crlDistPointUri;
                        // The server's Last-Modified and ETag are kept with the CRL so the next
                        // run can send them as conditional headers. ReplaceCRL's returned id
                        // becomes LastCRL.
                        crlData.httpc_last_modified = _webClientCrl.ResponseHeaders[HttpResponseHeader.LastModified];
                        crlData.httpc_etag = _webClientCrl.ResponseHeaders[HttpResponseHeader.ETag];
                        long crlId = CacheManager.ReplaceCRL(crlData);

                        sc.LastOCSPResponse = -1;
                        sc.LastCRL = crlId;
                    }
                    else
                    {
                        // With a 304 the cached CRL is reused unchanged, so the record points at
                        // its existing id.
                        sc.LastOCSPResponse = -1;
                        sc.LastCRL = cacheCrl.CrlId;
                    }
                }
                else if (sc.CertStatus == 2)
                {
                    SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepRevokedCrl"));
                    Thread.Sleep(SHOW_RESULT_TIME);
                    if (!isHttpc)
                    {
                        // store in cache
                        crlData.httpc_url = crlDistPointUri;
                        crlData.httpc_last_modified = _webClientCrl.ResponseHeaders[HttpResponseHeader.LastModified];
                        crlData.httpc_etag = _webClientCrl.ResponseHeaders[HttpResponseHeader.ETag];
                        long crlId = CacheManager.ReplaceCRL(crlData);

                        sc.LastOCSPResponse = -1;
                        sc.LastCRL = crlId;
                    }
                    else
                    {
                        sc.LastOCSPResponse = -1;
                        sc.LastCRL = cacheCrl.CrlId;
                    }
                }
                else
                {
                    // Unknown status changes neither the cache nor the record's OCSP and CRL ids.
                    SetLabelInformationTextSafe(LanguageReader.GetString("frmProcessRevocationInfo.Code.StepUnknownCrl"));
                    Thread.Sleep(SHOW_RESULT_TIME);
                }
            }
            catch (WebException exception)
            {
                LOG.Error("OnDownloadCrlCompleted: Connection error.", exception);
                this.errorMessage = "OnDownloadCrlCompleted: Connection error." + Environment.NewLine + exception.ToString();
                this.connectionError = true;
            }
            catch (Exception exception)
            {
                LOG.Error("OnDownloadCrlCompleted: Unexpected exception.", exception);
                this.errorMessage = "OnDownloadCrlCompleted: Unexpected exception." + Environment.NewLine + exception.ToString();
            }
            finally
            {
                // Every path through this handler closes the dialog. The result is Cancel only
                // when no CRL client exists, and OK otherwise, errors included.
                this.FormClosing -= new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
                this.DialogResult = _webClientCrl == null ? DialogResult.Cancel : DialogResult.OK;
            }
        }

        // Returns the human-readable file size for an arbitrary, 64-bit file size 
        // The default format is "0.### XB", e.g. "4.2 KB" or "1.434 GB"
        private static string BytesToString(Int64 byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            // Zero is handled first because Log(0) is undefined, and it returns "0B" with no
            // space.
            if (byteCount == 0)
                return "0" + suf[0];
            long bytes = Math.Abs(byteCount);
            // Example: 1536 bytes gives log base 1024 ≈ 1.06, so place 1; 1536 / 1024 = 1.5 after
            // rounding to one decimal, giving "1.5 KB". The sign removed by Math.Abs is put back
            // on the number.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);
            return (Math.Sign(byteCount) * num).ToString(CultureInfo.InvariantCulture) + " " + suf[place];
        }

        /// <summary>
        /// Runs for a user close (button or window) while the check is in progress. Completion
        /// paths remove this handler before closing, so it does not run for them. Work is paused
        /// while the user is asked to confirm cancelling the check.
        /// </summary>
        private void frmProcessRevocationInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            processingPaused = true;
            try
            {
                WebClientDSX wcBusy = null;
                // Each busy download is cancelled, and the last one found is remembered for
                // ResumeAsync if the user declines. Its completion handler returns early on
                // Cancelled.
                if (_webClientIssuer != null && _webClientIssuer.IsBusy)
                {
                    wcBusy = _webClientIssuer;
                    wcBusy.CancelAsync();
                }

                if (_webClientCrl != null && _webClientCrl.IsBusy)
                {
                    wcBusy = _webClientCrl;
                    wcBusy.CancelAsync();
                }

                frmMessageQuestion messForm = new frmMessageQuestion(
                    LanguageReader.GetString("frmProcessRevocationInfo.Code.ConfirmQuestionTitle"),
                    LanguageReader.GetString("frmProcessRevocationInfo.Code.ConfirmQuestionText"),
                    LanguageReader.GetString("frmProcessRevocationInfo.Code.ConfirmQuestionDescription"),
                    LanguageReader.GetString("frmProcessRevocationInfo.Code.ConfirmQuestionYes"),
                    LanguageReader.GetString("frmProcessRevocationInfo.Code.ConfirmQuestionNo"),
                    null);

                messForm.Owner = this;

                // Declining calls ResumeAsync on the cancelled download and keeps the dialog open,
                // unless a result already set DialogResult to OK meanwhile, in which case the
                // close goes ahead.
                if (messForm.ShowDialog() == DialogResult.No)
                {
                    if (wcBusy != null)
                    {
                        wcBusy.ResumeAsync();
                    }
                    if (this.DialogResult != DialogResult.OK)
                        e.Cancel = true;

                    return;
                }

                // Aborting makes OnOcspRequestCompleted see RequestCanceled and return without a
                // fallback.
                if (ocspWebRequestIsBusy)
                {
                    ocspWebRequest.Abort();
                }

                // Confirmed cancellation reports Cancel to the caller.
                this.DialogResult = DialogResult.Cancel;
            }
            finally
            {
                processingPaused = false;
            }
        }

        /// <summary>
        /// Returns a fixed tmp subfolder under the user's local application data folder, creating
        /// it on first use so downloads can be written there.
        /// </summary>
        private static string getTempDir()
        {
            string tmpDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Lorbenia", "DSigner .NET", "tmp");

            if (!Directory.Exists(tmpDir))
            {
                Directory.CreateDirectory(tmpDir);
            }

            return tmpDir;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Routed through FormCloseSafe, so the click takes the same confirmation path as
            // closing the window.
            FormCloseSafe();
        }
        private void setText()
        {
            // Replaces the designer's default captions with localized strings; called from the
            // constructor right after the controls exist.
            this.Text = LanguageReader.GetString("frmProcessRevocationInfo.Text");
            this.btnCancel.Text = LanguageReader.GetString("frmProcessRevocationInfo.btnCancel.Text");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size, top-most dialog and subscribes Load and FormClosing. That
        /// FormClosing subscription is the one the completion paths remove before closing.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmProcessRevocationInfo));
            this.progressBar = new ProgressBar();
            this.labelInformation = new Label();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(13, 45);
            this.progressBar.Margin = new Padding(4);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(387, 26);
            this.progressBar.TabIndex = 1;
            // 
            // labelInformation
            // 
            this.labelInformation.AutoSize = true;
            this.labelInformation.Font = new Font("Segoe UI", 9F);
            this.labelInformation.Location = new Point(13, 16);
            this.labelInformation.Margin = new Padding(4, 0, 4, 0);
            this.labelInformation.Name = "labelInformation";
            this.labelInformation.Size = new Size(99, 15);
            this.labelInformation.TabIndex = 2;
            this.labelInformation.Text = "Sťahovanie CRL...";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(289, 90);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(111, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Zrušiť kontrolu";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // frmProcessRevocationInfo
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(413, 128);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.labelInformation);
            this.Controls.Add(this.progressBar);
            this.Font = new Font("Segoe UI", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 2, 4, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProcessRevocationInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Kontrola platnosti certifikátu";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.frmProcessRevocationInfo_FormClosing);
            this.Load += new EventHandler(this.frmProcessRevocationInfo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
