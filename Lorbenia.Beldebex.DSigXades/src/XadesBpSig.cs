using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.FormsBp;
using Lorbenia.Beldebex.DSigXades.Utils;

using Microsoft.Win32;

namespace Lorbenia.Beldebex.DSigXades
{
	/// <summary>
	/// Main COM class.
	/// </summary>
	[Guid("37835D5C-819B-4CD8-841D-426CCF537FCD")]
	[ProgId("DSig.XadesBpSig")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class XadesBpSig : IObjectSafety, IXadesBpSig
	{
		/// <summary>
		/// Slovak language is set (SK).
		/// </summary>
		public const string LANG_SK = "SK";
		/// <summary>
		/// English language is set (EN).
		/// </summary>
		public const string LANG_EN = "EN";

		/// <summary>
		/// Calls must come in order on one instance: AddObject, Sign, a timestamp request, then
		/// CreateXAdESBeldebexBpT. The instance keeps the form between calls.
		/// </summary>
		private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(XadesBpSig).FullName);

		private static string ext10Ns = "http://www.lorbenia.sk/ep/products/dsigner/parameters/extensions/v1.0";

		private List<string> objectNames = new List<string>();
		private List<object> objects = new List<object>();
		private List<PluginHostBp> plugins;
		private string errorMessage = "";
		/// <summary>
		/// -1 means no nonce was requested. Only a positive value is compared against the response.
		/// </summary>
		private long nonce = -1;
		private TimeStampTokenInfo tokenInfo;

		private byte[] signatureWithASiCEnvelope;
		private byte[] signatureAndTimeStampWithASiCEnvelope;

		/// <summary>
		/// -1 marks a dimension as not set by SetWindowSize.
		/// </summary>
		private int width = -1;
		private int height = -1;

		private FormsBp.frmMain frm;

		private bool ocspCheck;
		private bool crlCheck;
		private string ocspCertIDhashAlgorithm;

		/// <summary>
		/// Stays false until SetRevocationChecking is called and is passed to the form on every
		/// Sign.
		/// </summary>
		private bool revocationCheckingFromApi;
		private bool languageFromApi;
		private string defaultFilterID;

		/// <summary>
		/// Main construtor for the call from the own COM component.
		/// </summary>
		public XadesBpSig()
		{
			// Failures here are stored in errorMessage rather than thrown, because COM creation
			// would otherwise fail. Plugins may then stay null, which AddObject reports as -3.
			try
			{
				LOG.Info("----- D.Signer/XAdES .NET started -----");

				LanguageReader.SupportedLanguages lang;
				LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out lang);
				LanguageReader.SetLanguage(lang);

				languageFromApi = false;

                Commons.Localization.LanguageReader.SupportedLanguages lang_B;
                // The plugin localisation is parsed from the name of the language chosen above, so
                // both readers use the same language while their enum names match.
                Commons.Localization.LanguageReader.ParseLanguage(lang.ToString(), out lang_B);
                Commons.Localization.LanguageReader.SetLanguage(lang_B);

				this.ocspCheck = ConfigReader.OcspCheck;
				this.crlCheck = ConfigReader.CrlCheck;

				this.revocationCheckingFromApi = false;

				plugins = Tools.LoadBpPlugins();
			}
			catch (Exception ex)
			{
				this.errorMessage = "XadesBpSig.XadesBpSig 10: " + ex.ToString();
			}
		}

		/// <summary>
		/// Method starts the whole D.Signer/XAdES process.
		/// </summary>
		/// <param name="signatureId">Id element name of the resulting XML signature.</param>
		/// <param name="digestAlgUri">SignatureMethod is based on the URI set in digestAlgUri parameter related to XML signature.</param>
		/// <param name="signaturePolicyIdentifier">Method requires the EPES Signature Policy Identifier.
		/// Method will use configuration to load such signature policy relating with specified parameter.</param>
		/// <returns>0 if succeeded, negative number otherwise
		/// (see following list of return values or AdditionalInfo property - only valid if negative number is returned):
		/// -1 - Invalid Signature Policy Identifier or DefaultDigestAlg in configuration file if there is no Signature Policy Identifier specified.
		/// -2 - At least one object should be added to the signature (see method AddObject).
		/// -3 - Invalid SignatureId (see XML ID type definition).
		/// -4 - SignatureId contains invalid characters.
		/// Negative number indicating UNKNOWN ERROR.
		/// 1 - Signature was canceled.
		/// </returns>
		public int Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier)
		{
			try
			{
				// Results of a previous call are cleared first so a failed or cancelled run does
				// not expose old values.
				this.errorMessage = "";

				this.signatureWithASiCEnvelope = null;

				// With frm null, the timestamp methods refuse to run until this call succeeds.
				this.frm = null;

                this.signerIdentification = "";
                this.signingTimeUtc = DateTime.MinValue;

				Tools.ShowSplash();

				// When the configuration forbids the identifier in ASiC, the caller's identifier
				// is dropped. Signing then runs as if no policy had been given, including the
				// NoSigPolicy default digest below.
				if (!ConfigReader.PresentIdentifierInASiC)
				{
					signaturePolicyIdentifier = null;
				}

				if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
				{
					this.errorMessage = "XadesBpSig.Sign 1.1: Cannot find valid signature policy for signaturePolicyIdentifier: " + signaturePolicyIdentifier;
					Tools.CloseSplash();
					return -1;
				}

				// An empty digest is taken from the policy configuration, using NoSigPolicy when
				// there is no identifier (also after it was dropped above).
				if (string.IsNullOrEmpty(digestAlgUri))
				{
					if (string.IsNullOrEmpty(signaturePolicyIdentifier))
					{
						digestAlgUri = ConfigReader.NoSigPolicy.SignaturePolicyDefaultDigestAlg;
					}
					else
					{
						digestAlgUri = ConfigReader.SigPolicy.SignaturePolicyDefaultDigestAlg;
					}
					if (string.IsNullOrEmpty(digestAlgUri))
					{
						this.errorMessage = "XadesBpSig.Sign 1.2: Null or empty DefaultDigestAlg.";
						Tools.CloseSplash();
						return -1;
					}
				}

				if (string.IsNullOrEmpty(digestAlgUri))
				{
					this.errorMessage = "XadesBpSig.Sign 1.3: Null or empty digestAlgUri.";
					Tools.CloseSplash();
					return -1;
				}

				Core.DigestAlgs da;
				if (!Core.ParseDigestAlg(digestAlgUri, out da))
				{
					this.errorMessage = "XadesBpSig.Sign 1.3: Unknown digestAlgUri: " + digestAlgUri;
					Tools.CloseSplash();
					return -1;
				}

				// Policy checks use the canonical URI of the parsed algorithm, so an alias and the
				// full URI of the same algorithm hit the same constraint and digest-value entries.
				string digestAlgUriX = Core.GetDigestAlgUri(da);

				if (ConfigReader.SigPolicy != null)
				{
					if (!ConfigReader.SigPolicy.CheckAlgorithmConstraints(digestAlgUriX))
					{
						this.errorMessage = "XadesBpSig.Sign 1.4: Invalid digest algorithm (" + digestAlgUriX + ") for specified signature policy.";
						Tools.CloseSplash();
						return -1;
					}

					// The configuration must hold the policy digest value precomputed for this
					// exact algorithm. A policy that lists only some algorithms rejects the others
					// with -1.
					if (!ConfigReader.SigPolicy.SignaturePolicyDigestValues.ContainsKey(digestAlgUriX))
					{
						errorMessage = "XadesBpSig.Sign 1.5: Configuration does not contains signature policy digest value for algorithm (" + digestAlgUriX + ").";
						Tools.CloseSplash();
						return -1;
					}
				}

				Core.DigestAlgs ocspHashAlgorithm = ConfigReader.OcspCertIDhashAlgorithm;
				// The configured CertID hash is replaced only when SetRevocationChecking was
				// called with OCSP enabled. The string passed there is parsed here, at signing
				// time, so an invalid value surfaces as -1 from Sign, not from
				// SetRevocationChecking.
				if (this.ocspCheck && this.revocationCheckingFromApi)
				{
					if (!Core.ParseDigestAlg(this.ocspCertIDhashAlgorithm, out ocspHashAlgorithm))
					{
						this.errorMessage = "XadesBpSig.Sign 1.6: Unknown ocspCertIDhashAlgorithm: " + ocspCertIDhashAlgorithm;
						Tools.CloseSplash();
						return -1;
					}
				}

				if (objects.Count == 0)
				{
					this.errorMessage = "XadesBpSig.Sign 2: nothing to sign.";
					Tools.CloseSplash();
					return -2;
				}

				if (string.IsNullOrEmpty(signatureId) || signatureId.Trim() == "")
				{
					this.errorMessage = "XadesBpSig.Sign 3: signatureId cannot be empty.";
					Tools.CloseSplash();
					return -3;
				}

				// Allowed ids are ASCII: a letter or underscore, then letters, digits, '.', '-' or
				// '_'. For example "signature-1" passes, while "1sig" and "sig:1" return -4.
				var regex = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
				if (!regex.IsMatch(signatureId))
				{
					this.errorMessage = "XadesBpSig.Sign 4: signatureId=" + signatureId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$";
					Tools.CloseSplash();
					return -4;
				}

				Hashtable ids = computeIDs(signatureId);

				if (ids == null)
				{
					this.errorMessage = "XadesBpSig.Sign 8: can't construct ids hashtable.";
					Tools.CloseSplash();
					return -8;
				}

				this.frm = new frmMain(objects, plugins, da, true, ids, this.defaultFilterID, this.ocspCheck, this.crlCheck, ocspHashAlgorithm, this.revocationCheckingFromApi, this.languageFromApi);

				// -1 means "not set". Setting either dimension passes both on, the unset one as
				// -1.
				if (width != -1 || height != -1)
				{
					frm.SetWindowSize(width, height);
				}

				DialogResult rslt = frm.ShowDialog();

				if (rslt == DialogResult.OK)
				{
					signatureWithASiCEnvelope = frm.SignedXmlWithASiC;
					this.errorMessage = "";
					this.signingTimeUtc = frm.SigningTimeUtc;
					this.signerIdentification = frm.SignerIdentification;
					this.signingCertificateB64 = frm.SigningCertificateB64;
					return 0;
				}

				this.signatureWithASiCEnvelope = null;
				this.errorMessage = frm.ErrorMessage;
				// When the dialog is not OK, an empty form error message means the user cancelled
				// (1); any message means failure (-10). frm stays set, so the timestamp methods
				// still rely on SignedXmlWithASiC to tell whether signing succeeded.
				return (frm.ErrorMessage == "") ? 1 : -10;
			}
			finally
			{
				// Any call to Sign consumes the pending objects, whether it succeeds, fails a
				// check or is cancelled, so the caller must call AddObject again before retrying.
				// New lists are assigned instead of clearing the old ones, so the list already
				// handed to the form stays intact. Exceptions are not caught in Sign and reach the
				// COM caller.
				objectNames = new List<string>();
				objects = new List<object>();
			}
		}

		/// <summary>
		/// Method adds any object to the list of objFormats.
		/// See Plugin directory to determine what object types are supported in this release of D.Signer/XAdES.
		/// Or add your own D.Signer/XAdES plugin see documentation readme.
		/// </summary>
		/// <param name="obj">Any object that is enveloped or enveloping (See plugin discovery).
		/// If object is enveloping into Object element then the Id attribute should be already set in specified object.</param>
		/// <returns>0, if succeeded, negative number otherwise
		/// (see following list of return values or additional info property - only valid if negative number is returned):
		/// -1 - Object with the same identifier is already added.
		/// -2 - Object type is not supported (in the current release of D.Signer/XAdES).
		/// -3 - Plugins are not loaded (probably plugin folder is missing).
		/// -4 - Object is empty.
		/// Negative number indicating UNKNOWN ERROR.</returns>
		public int AddObject(object obj)
		{
			// Plugins are null when the constructor failed. In that case ErrorMessage still holds
			// the constructor's error and is not overwritten here.
			if (plugins == null)
			{
				return -3;
			}

			if (obj == null)
			{
				errorMessage = "XadesBpSig.AddObject 2: object cannot be null.";
				return -4;
			}

			bool found = false;

			string objName = "";

			errorMessage = "";

			foreach (PluginHostBp plugin in plugins)
			{
				// Plugins are matched by the exact full type name of the object. Every plugin is
				// checked, so if several plugins share a type name, the last one determines the
				// stored id.
				if (plugin.TypeName == obj.GetType().ToString())
				{
					found = true;

					objName = plugin.GetObjectId(obj);

					foreach (string name in objectNames)
					{
						// Ids are compared case-insensitively, so "Doc1" and "doc1" count as
						// duplicates.
						if (name.ToLower() == objName.ToLower())
						{
							errorMessage = "XadesBpSig.AddObject 1: Duplicated objectName: " + plugin.GetObjectId(obj);
							return -1;
						}
					}
				}
			}

			// The id and the object are added at the same index, keeping both lists parallel.
			if (found)
			{
				objectNames.Add(objName);

				objects.Add(obj);

				return 0;
			}

			errorMessage = "XadesBpSig.AddObject 10: Unknown object type: " + obj.GetType().ToString();

			return -2;
		}

        /// <summary>
        /// Returns a byte array containing binary data representing a TimeStampReq.
        /// </summary>
        /// <remarks>
        /// This method only can be called when Sign method is already called.
        /// </remarks>
        /// <param name="reqPolicy">Requested policy for the timestamp. Expected format is OID, e.g. 1.2.3.4</param>
        /// <param name="digestAlgUri">Based on the URI set in digestAlgUri parameter it creates messageImprint.</param>
        /// <returns>Generated byte array or null if some problem occurs.</returns>
        /// <example>
        /// JScript code example follows:
        /// <code>
        /// function XAdES_3_0_BES_TimeStamp_on_existing_BES_XadesT()
        /// {
        ///     /// sign signature (whole process for signing process starts from .Sign() method)
        ///     var signatureResult = xadesBpSig.Sign("signature", CONST_CORE_DIGESTALG_SHA256, "");
        ///     
        ///     var timeStampRequestData = xadesBpSig.GetSignatureTimeStampRequest("", CONST_CORE_DIGESTALG_SHA512);
        /// 
        ///     /// view timestamp request binary data in r format .tbs
        ///     viewer.setBytes(timeStampRequestData);
        /// }
        /// </code>
        /// </example>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
        {
            try
            {
                // -1 requests no nonce, and the certificate is always requested.
                return this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
            }
            catch (Exception ex)
            {
                errorMessage = "XadesBpSig.GetSignatureTimeStampRequest 1: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Returns a byte array containing binary data representing a TimeStampReq.
        /// </summary>
        /// <remarks>
        /// This method only can be called when Sign method is already called.
        /// </remarks>
        /// <param name="reqPolicy">Requested policy for the timestamp. Expected format is OID, e.g. 1.2.3.4</param>
        /// <param name="digestAlgUri">Based on the URI set in digestAlgUri parameter it creates messageImprint.</param>
        /// <param name="nonce">Generated nonce.</param>
        /// <param name="certReq">Attribute indicating whether the TSA must add a timestamp response (the signature part of the
        /// token) a certificate.</param>
        /// <param name="extensions">Strring containing XML fragment with extensions.</param>
        /// <returns>Generated byte array or null if some problem occurs.</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                return this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
            }
            catch (Exception ex)
            {
                errorMessage = "XadesBpSig.GetSignatureTimeStampRequest 3: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Returns a byte array containing binary data representing a TimeStampReq.
        /// </summary>
        /// <remarks>
        /// This method only can be called when Sign method is already called.
        /// </remarks>
        /// <param name="reqPolicy">Requested policy for the timestamp. Expected format is OID, e.g. 1.2.3.4.</param>
        /// <param name="digestAlgUri">Based on the URI set in digestAlgUri parameter it creates messageImprint.</param>
        /// <param name="nonce">Generated nonce.</param>
        /// <param name="certReq">Attribute indicating whether the TSA must add a timestamp response (the signature part of the
        /// token) a certificate.</param>
        /// <param name="extensions">Specified collection of extensions.</param>
        /// <returns>Generated byte array or null if some problem occurs.</returns>
        public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
        {
            try
            {
                string extensionsStr = null;
                // A null array sends no extensions. An empty array still produces an empty
                // Extensions element, which is passed on as a non-null fragment.
                if (extensions != null)
                {
                    extensionsStr = "<Extensions xmlns=\"" + Tsp.Ext10Ns + "\">";
                    foreach (var extension in extensions)
                    {
                        extensionsStr += "<Extension>";
                        extensionsStr += "<ExtnID>" + extension.ExtnID + "</ExtnID>";
                        extensionsStr += "<Critical>" + extension.Critical + "</Critical>";
                        extensionsStr += "<ExtnValue>" + extension.ExtnValue + "</ExtnValue>";
                        extensionsStr += "</Extension>";
                    }
                    extensionsStr += "</Extensions>";
                }

                return this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsStr);
            }
            catch (Exception ex)
            {
                errorMessage = "XadesBpSig.GetSignatureTimeStampRequest 2: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Returns a string containing BASE64 encoded binary data representing a TimeStampReq.
        /// </summary>
        /// <remarks>
        /// This method only can be called when Sign method is already called.
        /// </remarks>
        /// <param name="reqPolicy">Requested policy for the timestamp. If empty, configured TSA policy DefaultRequestPolicyID is used.</param>
        /// <param name="digestAlgUri">Based on the URI set in digestAlgUri parameter it creates messageImprint.</param>
        /// <returns>Generated BASE64 encoded binary data or null if some problem occurs.</returns>
        /// <example>
        /// VBScript code example follows:
        /// <code>
        /// misTSAurl = "&lt;TSA service URL&gt;"
        /// . . .
        /// XAdES_3_0_BES_TimeStamp_on_existing_BES_XadesT = XadesBpSig.Sign("signature", CONST_CORE_DIGESTALG_SHA256, "")
        /// . . .
        /// Dim timeStampRequestData
        /// Dim oXMLHTTP
        /// 
        /// timeStampRequestData = XadesBpSig.GetSignatureTimeStampRequestSync(misTSAurl, "", CONST_CORE_DIGESTALG_SHA512)
        /// . . .
        /// Set oXMLHTTP = CreateObject("MSXML2.XMLHTTP.3.0")
        /// oXMLHTTP.Open "POST", misTSAurl, False
        /// oXMLHTTP.setRequestHeader "Content-Type", "application/timestamp-query"
        /// oXMLHTTP.send timeStampRequestData
        /// 
        /// view TS response, store TS response to
        /// C:\Users\Username\AppData\Local\Temp\tmp7c9b4bcb-1e92-11e7-a10d-fc554779aacd.http-response.tbs
        /// viewer.setPath misTSAurl, "", "http-response",  CONST_CORE_DIGESTALG_SHA512, True
        /// . . .
        /// 
        /// results = XadesBpSig.CreateXAdESBeldebexT(oXMLHTTP.responseBody, "")
        /// 
        /// view signed signature, data will be stored to
        /// C:\Users\Username\AppData\Local\Temp\...xml
        /// viewer.setPath XadesBpSig.SignatureAndTimeStampWithASiCEnvelope, "payload", "xml", "", False
        /// . . .
        /// </code>
        /// </example>
        public string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri)
        {
            try
            {
                // On failure this returns an empty string, not null, with ErrorMessage set.
                byte[] req = this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
                if (req == null)
                {
                    return "";
                }
                else
                {
                    return System.Convert.ToBase64String(req);
                }
            }
            catch (Exception ex)
            {
                errorMessage = "XadesBpSig.GetSignatureTimeStampRequestBase64 1: " + ex.ToString();
                return "";
            }
        }

        /// <summary>
        /// Returns a string containing BASE64 encoded binary data representing a TimeStampReq.
        /// </summary>
        /// <remarks>
        /// This method only can be called when Sign method is already called.
        /// </remarks>
        /// <param name="reqPolicy">Requested policy for the timestamp. Expected format is OID, e.g. 1.2.3.4</param>
        /// <param name="digestAlgUri">Based on the URI set in digestAlgUri parameter it creates messageImprint</param>
        /// <param name="nonce">Generated nonce.</param>
        /// <param name="certReq">Attribute indicating whether the TSA must add a timestamp response (the signature part of the
        /// token) a certificate.</param>
        /// <param name="extensions">String containing XML fragment with extensions.</param>
        /// <returns>Generated BASE64 encoded binary data or null if some problem occurs.</returns>
        public string GetSignatureTimeStampRequestBase64(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            try
            {
                byte[] req = this.getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
                if (req == null)
                {
                    return "";
                }
                else
                {
                    return System.Convert.ToBase64String(req);
                }
            }
            catch (Exception ex)
            {
                errorMessage = "XadesBpSig.GetSignatureTimeStampRequestBase64 2: " + ex.ToString();
                return "";
            }
        }

        private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
        {
            // A request can only be built from the result of a successful Sign on this instance.
            if (this.frm == null || this.frm.SignedXmlWithASiC == null)
            {
                errorMessage = "XadesBpSig.getSignatureTimeStampRequest 1: Unable to create TS request before succesful Sign operation.";
                return null;
            }

            // This sets the global TSA policy that the next lines read, so it must run before the
            // default digest algorithm is taken from it.
            if (!ConfigReader.SetTsaPolicy(reqPolicy))
            {
                errorMessage = "XadesBpSig.getSignatureTimeStampRequest 2: Cannot find valid TSA policy for reqPolicy: " + (string.IsNullOrWhiteSpace(reqPolicy) ? "<empty>" : reqPolicy);
                return null;
            }

            // A blank digest falls back to the TSA policy default, which then goes through the
            // same alias table and constraint check.
            if (string.IsNullOrWhiteSpace(digestAlgUri))
            {
                digestAlgUri = ConfigReader.TsaPolicy.DefaultTimeStampDigestAlg;
            }

            // The nonce is stored before the request is built and reset to -1 if building fails.
            // createXAdESBeldebexBpT then compares the response against the nonce of the last
            // successful request only.
            this.nonce = nonce;

            Core.DigestAlgs da;
            // This alias table is local to timestamp requests and is matched case-insensitively.
            // For example "SHA-256", "sha256" and the xmlenc URI all give SHA256, and "sha" alone
            // means SHA-1. Anything else stops with null.
            switch (digestAlgUri.ToLower())
            {
                case "sha1":
                case "sha-1":
                case "sha":
                case "http://www.w3.org/2000/09/xmldsig#sha1":
                    da = Core.DigestAlgs.SHA1;
                    break;

                case "sha256":
                case "sha-256":
                case "http://www.w3.org/2001/04/xmlenc#sha256":
                    da = Core.DigestAlgs.SHA256;
                    break;

                case "sha384":
                case "sha-384":
                case "http://www.w3.org/2001/04/xmldsig-more#sha384":
                    da = Core.DigestAlgs.SHA384;
                    break;

                case "sha512":
                case "sha-512":
                case "http://www.w3.org/2001/04/xmlenc#sha512":
                    da = Core.DigestAlgs.SHA512;
                    break;

                default:
                    errorMessage = "XadesBpSig.getSignatureTimeStampRequest 3: Unknown digestAlgUri: " + digestAlgUri;
                    return null;
            }

            // The TSA policy lists allowed algorithms by canonical URI, so an alias is checked
            // through the URI it maps to.
            if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(da)))
            {
                errorMessage = "XadesBpSig.getSignatureTimeStampRequest 3: Specified parameter does not meet with the TSA policy requirements: " + Core.GetDigestAlgUri(da);
                return null;
            }

            string timeStampRequestErrMsg;
            // Extensions given as XML text have any byte order mark removed before use.
            byte[] req = Tsp.CreateTimeStampRequest(this.frm.GetSignatureTimeStampOctetStream(), reqPolicy, da, nonce, certReq,
                extensions == null ? null : Tools.RemoveBOM(extensions), out timeStampRequestErrMsg);
            if (req == null)
            {
                errorMessage = "XadesBpSig.getSignatureTimeStampRequest 2: " + timeStampRequestErrMsg;
                this.nonce = -1;
            }

            return req;
        }

		/// <summary>
		/// Method will create XAdES-Z-BP container that will contains the whole document structure in XML format
		/// put into ASiC XAdES-Z-BP signature format container so lastly XML is zipped.
		/// </summary>
		/// <param name="tsResponseB64">Time stamp response received from from timestamping authority service (stored in Base64 format).</param>
		/// <param name="tsCertB64">Time stamping certificate received from from timestamping authority service
		/// (only in case requcetCert is filled as true and certificate is not already included in time stamp response).</param>
		/// <returns>0, if succeeded, negative number otherwise
		/// (see following list of return values or AdditionalInfo property - only valid if negative number is returned):
		/// -1 - tsResponse is null or empty.
		/// -2 - Sign method was not sucessfully called before this method.
		/// -3 - Invalid nonce from TS request.
		/// -4 - Time stamp could not be added to the signature.
		/// Negative number indicating UNKNOWN ERROR.</returns>
		public int CreateXAdESBeldebexBpT(string tsResponseB64, string tsCertB64)
		{
			try
			{
				byte[] tsResponse = System.Convert.FromBase64String(tsResponseB64);
                // A blank certificate string is treated as no certificate.
                byte[] tsCert = string.IsNullOrWhiteSpace(tsCertB64) ? null : System.Convert.FromBase64String(tsCertB64);

                return this.createXAdESBeldebexBpT(tsResponse, tsCert);
			}
			catch
			{
                // Any decoding failure, whether of tsResponseB64 or of tsCertB64, ends up here and
                // is reported as -1 (null or empty response), even when the response itself was
                // valid Base64.
                return this.createXAdESBeldebexBpT(null, null);
			}
		}

        /// <summary>
		/// Method will create XAdES-Z-BP container that will contains the whole document structure in XML format
		/// put into ASiC XAdES-Z-BP signature format container so lastly XML is zipped.
		/// </summary>
		/// <param name="tsResponse">Time stamp response received from from timestamping authority service.</param>
		/// <param name="tsCert">Time stamping certificate received from from timestamping authority service
		/// (only in case requcetCert is filled as true and certificate is not already included in time stamp response).</param>
		/// <returns>0, if succeeded, negative number otherwise
		/// (see following list of return values or AdditionalInfo property - only valid if negative number is returned):
		/// -1 - tsResponse is null or empty.
		/// -2 - Sign method was not sucessfully called before this method.
		/// -3 - Invalid nonce from TS request.
		/// -4 - Time stamp could not be added to the signature.
		/// Negative number indicating UNKNOWN ERROR.</returns>
		public int CreateXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
		{
			return this.createXAdESBeldebexBpT(tsResponse, tsCert);
		}

		private int createXAdESBeldebexBpT(byte[] tsResponse, byte[] tsCert)
		{
			try
			{
				// Outputs are cleared first so any failure path leaves no stale container or
				// token.
				this.signatureAndTimeStampWithASiCEnvelope = null;
				this.errorMessage = "";
				this.tokenInfo = null;

                if (tsResponse == null || tsResponse.Length == 0)
				{
					errorMessage = "XadesBpSig.CreateXAdESBeldebexT 1: tsResponse is null or empty";
					return -1;
				}

				if (frm == null || frm.SignedXmlWithASiC == null)
				{
					errorMessage = "XadesBpSig.CreateXAdESBeldebexT 2: EPES signature was not sucessfully signed.";
					return -2;
				}

                bool sucessfullyAdded = frm.AddSignatureTimestamp(tsResponse, tsCert);
				if (sucessfullyAdded)
				{
					// The nonce is compared only when the last request used a positive nonce, so
					// -1 and 0 both skip the check. The check has to follow AddSignatureTimestamp
					// because the token info comes from the form. On a mismatch this object keeps
					// no container and no token info.
					if (this.nonce > 0 && frm.TsTokenInfo.Nonce != this.nonce)
					{
						errorMessage = "XadesBpSig.CreateXAdESBeldebexT 3: nonce from tsRequest is not match with nonce from tsResponse.";
						return -3;
					}

					this.signatureAndTimeStampWithASiCEnvelope = frm.SignatureAndTimeStampWithASiCEnvelope;
					this.errorMessage = "";
					this.tokenInfo = frm.TsTokenInfo;
					return 0;
				}

				this.signatureAndTimeStampWithASiCEnvelope = null;
				this.errorMessage = frm.ErrorMessage;
				this.tokenInfo = null;
				return -4;
			}
			catch (Exception ex)
			{
				this.errorMessage = "XadesBpSig.CreateXAdESBeldebexT 10: " + ex.ToString();
				return -10;
			}
		}

        /// <summary>
        /// Method returns information about D.Signer/XAdES version.
        /// </summary>
        /// <returns>If succeeded returns the following string in JSON format, otherwise null and AdditionalInfo property if filled.
        /// "{
        /// &quot;name&quot;:&quot;D.Signer/XAdES .NET&quot;,
        ///	&quot;version&quot;:&quot;...&quot;,
        ///	&quot;plugins&quot;:[{&quot;name&quot;:&quot;...&quot;,&quot;version&quot;:&quot;...&quot;},...]
        /// }"</returns>
        public string GetVersion()
        {
            try
            {
                string version = "{";
                version += "\"name\":\"D.Signer/XAdES .NET\",";
                version += "\"version\":\"" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\",";
                version += "\"plugins\":[";
                bool first = true;
                // If plugins failed to load, the exception is caught below and null is returned.
                foreach (PluginHostBp plugin in this.plugins)
                {
                    if (!first)
                    {
                        version += ",";
                    }
                    version += "{\"name\":\"" + plugin.TypeName + "\",\"version\":\"" + plugin.PluginVersion + "\"}";
                    first = false;
                }
                version += "]}";
                return version;
            }
            catch (Exception ex)
            {
                this.errorMessage = "XadesBpSig.GetVersion 10: " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Method allows to set the local configuration that is used for signature or signature and time stamp token computation.
        /// </summary>
        /// <param name="configsZipBase64">A base64 encoded string representing a zip archive (with .zip extension) containing any configurations.
        /// SignaturePolicies.xml, TsaPolicies.xml and CertificateFilter.xml can be contained in the zip file. XmlValidation.xml is not supported.
        /// Configurations should be without parent folder. If null or empty string, configuration is not changed.</param>
        /// <returns>0 if successes, negative number otherwise
        /// (see following list of return values or AdditionalInfo property - only valid if negative number is returned):
        /// -10 UNKNOWN ERROR.</returns>
        public int LoadConfiguration(string configsZipBase64)
        {
            try
            {
                string signaturePoliciesBackupData = null;
                string tsaPoliciesBackupData = null;
                string certificateFilterBackupData = null;

                // A blank argument leaves the configuration unchanged and reports success.
                if (string.IsNullOrWhiteSpace(configsZipBase64))
                {
                    return 0;
                }

                ZipStorer zipArchive = ZipStorer.Open(new MemoryStream(Convert.FromBase64String(configsZipBase64)), FileAccess.Read);
                List<ZipStorer.ZipFileEntry> fileEntries = zipArchive.ReadCentralDir();

                foreach (var fileEntry in fileEntries)
                {
                    MemoryStream mstream = new MemoryStream();
                    zipArchive.ExtractFile(fileEntry, mstream);
                    mstream.Position = 0;
                    mstream.Flush();

                    // Entry names are compared case-insensitively against the full path in the
                    // archive, so files inside a folder are not recognised. Unrecognised entries
                    // are ignored.
                    switch (fileEntry.FilenameInZip.ToLower())
                    {
                        case "signaturepolicies.xml":
                            // Content is decoded as UTF-8 and any byte order mark is stripped
                            // before parsing.
                            signaturePoliciesBackupData = Tools.RemoveBOM(Encoding.UTF8.GetString(mstream.ToArray()));
                            break;

                        case "tsapolicies.xml":
                            tsaPoliciesBackupData = Tools.RemoveBOM(Encoding.UTF8.GetString(mstream.ToArray()));
                            break;

                        case "certificatefilter.xml":
                            certificateFilterBackupData = Tools.RemoveBOM(Encoding.UTF8.GetString(mstream.ToArray()));
                            break;
                    }
                    mstream.Close();
                }
                zipArchive.Close();

                // An archive without any of the three files leaves the configuration unchanged and
                // still returns 0.
                if (signaturePoliciesBackupData == null && tsaPoliciesBackupData == null && certificateFilterBackupData == null)
                {
                    return 0;
                }

                ConfigReader.Initialize(null, signaturePoliciesBackupData, tsaPoliciesBackupData, certificateFilterBackupData);

                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = "XadesBpSig.LoadConfiguration 3: " + ex.ToString();
                return -10;
            }
        }

        /// <summary>
        /// Method sets language for D.Signer/XAdES. The specified language is also used as plugin language and all validation messages language, if such validation messages are returned.
        /// </summary>
        /// <param name="langCode">A language code for D.Signer/XAdES plugin (e.g.: "SK", "EN").</param>
        /// <returns>The language code or the current language used in D.Signer/XAdES and its plugin, if the specified language code does not meet with any existing one.</returns>
        public string SetLanguage(string langCode)
        {
            // D.Signer/XAdES
            LanguageReader.SupportedLanguages lang;
            // An unknown code falls back to the configured language. The returned code is the
            // language actually set.
            if (!LanguageReader.ParseLanguage(langCode, out lang))
            {
                LanguageReader.ParseLanguage(ConfigReader.CurrentLanguage, out lang);
            }
            LanguageReader.SetLanguage(lang);

            // Plugins
            Commons.Localization.LanguageReader.SupportedLanguages lang_B;
            Commons.Localization.LanguageReader.ParseLanguage(lang.ToString(), out lang_B);
            Commons.Localization.LanguageReader.SetLanguage(lang_B);

            // Tells the form on the next Sign that the language came from the API.
            languageFromApi = true;

            return lang.ToString();
        }

        /// <summary>
        /// Method sets default certificate filter.
        /// </summary>
        /// <param name="filterID">Filter ID to set as default.</param>
        public void SetCertificateFilter(string filterID)
        {
            // Used only on the next Sign. Null means no default filter is passed.
            this.defaultFilterID = filterID;
        }

        /// <summary>
        /// Method allows to set the main window size.
        /// </summary>
        /// <param name="width">Width of the window in pixels.</param>
        /// <param name="height">Height of the window in pixels.</param>
        public void SetWindowSize(int width, int height)
        {
            // Applied only on the next Sign. -1 keeps the form's own size.
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Method allows to set ocspCheck and crlCheck parameters on runtime to follow the certificate revocation checking policy.
        /// </summary>
        /// <param name="ocspCheck">If true, OCSP check is performed in runtime during certificate validation.</param>
        /// <param name="crlCheck">If true, CRL check is performed in runtime during signer's certificate validation (in case OCSP is not enabled or not available).</param>
        /// <param name="ocspCertIDhashAlgorithm"><para>When doing OCSP (ocspCheck parameter is true), it is identification of algorithms
        /// that should be used to compute CertId element of OCSPRequest element. It is possible use one of the following values:
        /// http://www.w3.org/2000/09/xmldsig#sha1 or  "SHA1" or  "sha1" or  "http://www.w3.org/2001/04/xmlenc#sha256" or  "SHA256" or
        /// "sha256" or  "http://www.w3.org/2001/04/xmldsig-more#sha384" or  "SHA384" or  "sha384" or  "http://www.w3.org/2001/04/xmlenc#sha512"
        /// or  "SHA512" or  "sha512".</para>
        /// <para>OCSP suport is implemented as follows:
        /// if OCSP service is localised in other way as Authority Information Access (AIA) element of certificate, OCSP
        /// service is detected by certificate. Only OCSP service with same <see cref="DigestAlgs"/> is used as service
        /// that is specified in <see cref="DigestAlgs"/> type. OCSP service is used ff OCSP call is not available, than CRL (if CRL support is enabled) is used to check revocation
        /// status of certificate. OCSP call has priority for CRL call. Optionaly, xades nonce in OCSP request signature computation can be implemented (now is not used).</param>
        public void SetRevocationChecking(bool ocspCheck, bool crlCheck, string ocspCertIDhashAlgorithm)
        {
            // These values stay in effect for the rest of the instance's lifetime and override the
            // configuration on each Sign.
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
            this.revocationCheckingFromApi = true;
        }

		/// <summary>
		/// Signed XML data with ASiC envelope and with all refereneces are available (XAdES_3_0_BES format).
		/// Tipically upload this data to Timestamping Authority Server.
		/// </summary>
		public byte[] SignatureWithASiCEnvelope
		{
			get { return signatureWithASiCEnvelope; }
		}

		/// <summary>
		/// Signed XML data with ASiC envelope and with all refereneces are available (XAdES_3_0_BES format).
		/// Tipically upload this data to Timestamping Authority Server.
		/// </summary>
		/// <returns>String containing BASE64 encoded signature result.</returns>
		public string SignatureWithASiCEnvelopeBase64
		{
			get
			{
				// A null or empty result gives an empty string instead of failing.
				if (signatureWithASiCEnvelope == null || signatureWithASiCEnvelope.Length == 0)
				{
					return "";
				}
				return System.Convert.ToBase64String(signatureWithASiCEnvelope);
			}
		}

        private DateTime signingTimeUtc = DateTime.MinValue;
        /// <summary>
        /// Boundary time from UTC time that represents signing time from Signature/SignedProperties/SigningTime element.
        /// </summary>
        public DateTime SigningTimeUtc
        {
            get { return signingTimeUtc; }
        }
        
        /// <summary>
        /// Boundary time from UTC time that represents signing time from Signature/SignedProperties/SigningTime element represented by string.
        /// </summary>
        public string SigningTimeUtcString
        {
            // The 'T' is literal. Before a successful Sign this gives "0001-01-01T00:00:00".
            get { return signingTimeUtc.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss"); }
        }

        private string signerIdentification = "";
        /// <summary>
        /// Sigining certificate information.
        /// </summary>
        public string SignerIdentification
        {
            get { return signerIdentification; }
        }

        private string signingCertificateB64 = "";
        /// <summary>
        /// Signing certificate.
        /// </summary>
        public string SigningCertificate
        {
            get { return signingCertificateB64; }
        }

		/// <summary>
		/// Signed XML data with time stamp, ASiC envelope and with all refereneces are available (XAdES_3_0_Z_BP format).
		/// For example store this data to file with .asics extension.
		/// </summary>
		public byte[] SignatureAndTimeStampWithASiCEnvelope
		{
			get { return signatureAndTimeStampWithASiCEnvelope; }
		}

		/// <summary>
		/// Signed XML data with time stamp, ASiC envelope and with all refereneces are available (XAdES_3_0_Z_BP format).
		/// For example store this data to file with .asics extension.
		/// </summary>
		/// <returns>String containing BASE64 encoded XAdES_3_0_Z_BP signature container.</returns>
		public string SignatureAndTimeStampWithASiCEnvelopeBase64
		{
			get
			{
				if (signatureAndTimeStampWithASiCEnvelope == null || signatureAndTimeStampWithASiCEnvelope.Length == 0)
				{
					return "";
				}
				return System.Convert.ToBase64String(signatureAndTimeStampWithASiCEnvelope);
			}
		}

		/// <summary>
		/// Signature time stamp token.
		/// </summary>
		public byte[] SignatureTimeStampToken
		{
			get
			{
				return tokenInfo == null ? null : tokenInfo.TsToken;
			}
		}

		/// <summary>
		/// Signature time stamp token (in Base64 format).
		/// </summary>
		public string SignatureTimeStampTokenBase64
		{
			get
			{
				return tokenInfo == null ? "" : System.Convert.ToBase64String(tokenInfo.TsToken);
			}
		}

		/// <summary>
		/// Signature time stamp certificate.
		/// </summary>
		public string SignatureTimeStampCert
		{
			get
			{
				return (tokenInfo == null || tokenInfo.TsCertificate == null || tokenInfo.TsCertificate.Length == 0) ? "" : System.Convert.ToBase64String(tokenInfo.TsCertificate);
			}
		}

		/// <summary>
		/// Time stamp time (actually from genTime attribute of TSTInfo element).
		/// </summary>
		public DateTime SignatureTimeStampTimeUtc
		{
			get
			{
				return tokenInfo == null ? DateTime.MinValue : tokenInfo.TsTime;
			}
		}

		/// <summary>
		/// Time stamp time (actually from genTime attribute of TSTInfo element), result formated to string in the following format:
		/// yyyy'-'MM'-'ddTHH':'mm':'ss
		/// </summary>
		public string SignatureTimeStampTimeUtcString
		{
			get
			{
				return tokenInfo == null ? "" : tokenInfo.TsTime.ToString("yyyy'-'MM'-'ddTHH':'mm':'ss");
			}
		}

		/// <summary>
		/// Identification of timestamping authority.
		/// </summary>
		public string TSAIdentification
		{
			get
			{
				return tokenInfo == null ? "" : tokenInfo.TsaIdentification;
			}
		}

		/// <summary>
		/// Contains additional information about error.
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		[ComRegisterFunction]
		public static void RegisterClass(string key)
		{
			// COM passes the full key path starting with the HKEY_CLASSES_ROOT root;
			// Registry.ClassesRoot needs the path relative to it.
			StringBuilder sb = new StringBuilder(key);

			// remove the 'HKCR\' portion
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			// open the 'CLSID\{guid}' subkey
			RegistryKey thisClass = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

			// create a new 'Control' subkey
			RegistryKey rk1 = thisClass.CreateSubKey("Control");

			// close this key
			rk1.Close();

			// open the 'InprocServer32' subkey
			RegistryKey rk2 = thisClass.OpenSubKey("InprocServer32", true);

			// set the 'CodeBase' value
			rk2.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);

			// close this key
			rk2.Close();

			// close the 'CLSID\{guid}' key
			thisClass.Close();
		}

		[ComUnregisterFunction]
		public static void UnregisterClass(string key)
		{
			StringBuilder sb = new StringBuilder(key);

			// remove the 'HKCR\' portion of the path
			sb.Replace(@"HKEY_CLASSES_ROOT\", "");

			// open the 'CLSID\{guid}' key
			RegistryKey thisClass = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true);

			// delete the 'Control' subkey
			thisClass.DeleteSubKey("Control", false);

			// open the 'InprocServer32' subkey
			RegistryKey rk2 = thisClass.OpenSubKey("InprocServer32", true);

			// delete the 'CodeBase' subkey
			thisClass.DeleteSubKey("CodeBase", false);

			// close the key
			thisClass.Close();
		}

		/// <summary>
		/// The same options are reported as supported and enabled for every interface; 0 is S_OK.
		/// </summary>
		public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			pdwSupportedOptions = 3;
			pdwEnabledOptions = 3;
			return 0;
			//retunrs NOERROR    
		}

		/// <summary>
		/// Requested option changes are ignored and success is always reported.
		/// </summary>
		public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
		{
			return 0;
			//retunrs NOERROR    
		}

		/// <summary>
		/// Every id is derived from the validated signatureId by a fixed prefix or suffix. For
		/// example "sig1" gives "sig1SignedProperties" and "Referencesig1KeyInfo". A prefix or
		/// suffix made of letters keeps the derived ids matching the same pattern.
		/// </summary>
		private Hashtable computeIDs(string signatureId)
		{
			Hashtable ht = new Hashtable
			{
				{ "signatureId", signatureId },
				{ "signatureIdSignatureProperties", signatureId + "SignatureProperties" },
				{ "signatureIdSignedProperties", signatureId + "SignedProperties" },
				{ "ReferencesignatureIdSignatureProperties", "Reference" + signatureId + "SignatureProperties" },
				{ "ReferencesignatureIdKeyInfo", "Reference" + signatureId + "KeyInfo" },
				{ "signatureIdKeyInfo", signatureId + "KeyInfo" },
				{ "ReferencesignatureIdSignedProperties", "Reference" + signatureId + "SignedProperties" },
			};

			return ht;
		}
	}
}
