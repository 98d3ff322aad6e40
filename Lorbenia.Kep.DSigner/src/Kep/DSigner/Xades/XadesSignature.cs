/*
 * Builds an enveloped XAdES-EPES signature over added data objects and wraps it in a DataEnvelope
 * element. The Add methods let a format plugin build each object and record its id. A Sign method
 * then picks the envelope namespace version, checks inputs against the selected policy and gathers
 * each plugin's XML fragments. It signs the canonical SignedInfo digest through the configured
 * ISigner and stores the envelope string. A time stamp request is then built from the canonical
 * SignatureValue element, and the returned token is checked against the same bytes before it is
 * appended. All steps share instance fields, so calls must follow this order.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using System.Reflection;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Tsp;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Pdf;
using Lorbenia.Kep.DSigner.Signers;
using Lorbenia.Kep.DSigner.Xades.Plugins;
using Lorbenia.Kep.DSigner.Xades.Plugins.Pdf;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;
using Lorbenia.Kep.DSigner.Xades.Plugins.Png;
using Lorbenia.Kep.DSigner.Xades.Plugins.Txt;
using Lorbenia.Kep.DSigner.Xades.Utils;
using System.Security.Cryptography.Xml;

namespace Lorbenia.Kep.DSigner.Xades
{
	/// <summary>
	/// Hlavna trieda pre digitalne podpisanie dokumentov v XAdES EPES formate. 
	/// Triedu XadesSignature je mozne pouzit ako pre single dokumenty, tak taktiez pre 
	/// vela dokumentov naraz.
	/// </summary>
	public class XadesSignature
	{
		/// <summary>
		/// Digest algorithm parsed in testInputParamaters from the requested or policy-default URI.
		/// Every digest, the signature method URI and the plugins' references are derived from it.
		/// </summary>
		private DigestAlgs digestAlg;
		private string requestId = "";
		private string signatureId = "";
		private string digestAlgUri = "";
		private string signatureAlgUri = "";
		private X509Certificate certificate;
		private string signedXmlWithEnvelope = "";
		private string signedXmlWithEnvelopeAndTimeStamp = "";
		private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
		private string xadesNS = "http://uri.etsi.org/01903/v1.3.2#";
		/// <summary>
		/// Set by Sign, Sign11 or Sign20 to one of the EnvelopeNamespaces constants before signing
		/// starts. It is bound to the xzep prefix in every fragment, decides which checks and
		/// reference forms apply, and is written out as SignatureVersion.
		/// </summary>
		private string envelopeNS = "";

		/// <summary>
		/// Optional attributes of the DataEnvelope element. Blank values are left out of the
		/// output, and Sign clears all three, so version 1.0 envelopes never carry them.
		/// </summary>
		private string dataEnvelopeURI = "";
		private string dataEnvelopeId = "";
		private string dataEnvelopeDesc = "";
		/// <summary>
		/// Caller's choice from SetSigningTimeProcessing. It only decides the outcome for version
		/// 1.1 envelopes whose policy does not require a signing time, and Sign overwrites it with
		/// true.
		/// </summary>
		private bool includeSigningTime;
		/// <summary>
		/// Effective decision whether xades:SigningTime is written, computed anew in
		/// testInputParamaters for each signing run.
		/// </summary>
		private bool signingTime;

		/// <summary>
		/// Parallel lists: objects holds the plugin-created data objects in insertion order, and
		/// objectIds holds their ids at the same positions. Both persist across Sign calls until
		/// Initialize clears them.
		/// </summary>
		private ArrayList objects = new ArrayList();
		private ArrayList objectIds = new ArrayList();
		/// <summary>
		/// Fragments returned by the plugins during processData, in object order: ds:Object
		/// elements for the envelope, manifests for an extra ds:Object inside the Signature,
		/// references for SignedInfo, and data object formats for SignedProperties.
		/// </summary>
		StringCollection dsObjets = new StringCollection();
		StringCollection dsManifests = new StringCollection();
		StringCollection xadesDof = new StringCollection();
		StringCollection dsReferences = new StringCollection();

		/// <summary>
		/// Maps logical names such as SignatureId, KeyInfo or SignedProperties to the Id values
		/// derived from signatureId, plus each object id mapped to itself. It is rebuilt by
		/// testInputParamaters and read by every create method.
		/// </summary>
		private Hashtable idsHT;

		private DateTime signStart = DateTime.MinValue;
		private DateTime signatureCreatedAt = DateTime.MinValue;
		private DateTime signingTimeUtc = DateTime.MinValue;
		private TimeSpan timeOnHsm = TimeSpan.FromMilliseconds(0);

		private string signatureValue = "";

		private ISigner signer;
		private ArrayList plugins;
		/// <summary>
		/// Parsed time stamp token from addSignatureTimestamp. It is cleared at the start of each
		/// createXAdESBeldebexT call and again on a nonce mismatch; the getters below return empty
		/// values while it is null.
		/// </summary>
		private TimeStampTokenInfo tokenInfo;
		/// <summary>
		/// Nonce sent with the last time stamp request. createXAdESBeldebexT compares it with the
		/// token's nonce only when it is positive, so the default overload's -1 turns the
		/// comparison off.
		/// </summary>
		private long nonce;

		/// <summary>
		/// Namespace URIs for the three envelope versions. Besides naming the xzep prefix, the
		/// chosen one decides whether envelope Id and URI are validated (not for 1.0), whether
		/// signing time follows the policy (1.1 only), and whether the KeyInfo reference carries a
		/// Type attribute (1.0 and 1.1).
		/// </summary>
		internal class EnvelopeNamespaces
		{
			internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
			internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
			internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
		}

		/// <summary>
		/// Konstructor
		/// </summary>
		public XadesSignature()
		{
			// Configuration is initialized before plugins are loaded. The plugin list stays fixed
			// for the lifetime of the instance and serves both to route objects and to list
			// product versions in the signature.
			ConfigReader.Initialize();
			plugins = loadPlugins();
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~XadesSignature()
		{
		}

		/// <summary>
		/// metoda pre zadanie Signera, ktorym sa profil podpisu realizuje
		/// </summary>
		public void SetSigner(ISigner signer)
		{
			this.signer = signer;
		}

		/// <summary>
		/// Only affects version 1.1 envelopes whose policy does not force a signing time. Sign
		/// resets the flag to true, while Sign11 uses whatever value was set here.
		/// </summary>
		public void SetSigningTimeProcessing(bool includeSigningTime)
		{
			this.includeSigningTime = includeSigningTime;
		}

		#region Sign functions

		/// <summary>
		/// Runs one signing pass in a fixed order. Validation must come first because it loads the
		/// policy, certificate, digestAlg and id table that processData and buildXades read.
		/// checkIds then runs on the finished envelope, so Id clashes coming from plugin fragments
		/// are caught as well.
		/// </summary>
		private void signData(byte[] certificate, string digestAlgUri, string signaturePolicyIdentifier)
		{
			requestId = Guid.NewGuid().ToString();
			testInputParamaters(certificate, signaturePolicyIdentifier, ref digestAlgUri);
			// The field is set from digestAlg, which testInputParamaters parsed from the argument
			// or the policy default. It becomes the DigestMethod of the signing certificate digest
			// in SignedProperties.
			this.digestAlgUri = DigestHelper.GetDigestAlgUri(digestAlg);
			processData();
			buildXades();
			checkIds(signedXmlWithEnvelope);
		}
		/// <summary>
		/// Funkcia vytvori profil XAdES EPES v obalke bez informacii o planovanom zaradeni datoveho 
		/// objektu do archivu (bez atributov Id, URI a Description obalky)
		/// </summary>
		/// <param name="signatureId">ID profilu XAdES EPES (regex: ^([a-zA-Z_][a-zA-Z0-9.\-_]*)$)</param>
		/// <param name="digestAlgUri">URI digest algoritmu (je mozne zadat null alebo empty, vtedy sa pouzije default z policy)</param>
		/// <param name="signaturePolicyIdentifier">identifikator policy podla zadania v ASiC</param>
		/// <param name="certificate">byte[] - podpisovaci certifikat</param>
		public void Sign(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, byte[] certificate)
		{
			// Version 1.0 run: signing time is forced on, and envelope attributes are cleared so
			// values from an earlier Sign11 or Sign20 call do not carry over. DSignerException
			// passes through unchanged; any other exception becomes UNKNOWN_ERROR with its full
			// text.
			try
			{
				signStart = DateTime.Now;
				includeSigningTime = true;
				this.envelopeNS = EnvelopeNamespaces.EnvelopeNS10;
				if (signer == null)
				{
					throw new SignatureException(
						ErrorCode.SIGNER_NOT_SET,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNER_NOT_SET),
						"XadesSignature.Sign 1: Signer is not configured.");
				}
				dataEnvelopeURI = "";
				dataEnvelopeId = "";
				dataEnvelopeDesc = "";
				this.signatureId = signatureId;
				// Cleared before signing so that GetSignatureTimeStampRequest refuses to run if
				// this pass throws before the signer returns.
				signatureValue = "";
				signatureCreatedAt = DateTime.MinValue;
				signData(certificate, digestAlgUri, signaturePolicyIdentifier);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.Sign 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Version 1.1 run with optional envelope Id, URI and Description, which are validated only
		/// when not blank. Signing time follows the policy or, if the policy does not require it,
		/// the value from SetSigningTimeProcessing.
		/// </summary>
		public void Sign11(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, byte[] certificate, string dataEnvelopeId, string dataEnvelopeURI, string dataEnvelopeDescr)
		{
			signStart = DateTime.Now;
			this.envelopeNS = EnvelopeNamespaces.EnvelopeNS11;
			try
			{
				this.dataEnvelopeId = dataEnvelopeId;
				this.dataEnvelopeURI = dataEnvelopeURI;
				this.dataEnvelopeDesc = dataEnvelopeDescr;
				this.signatureId = signatureId;
				signatureValue = "";
				signatureCreatedAt = DateTime.MinValue;
				signData(certificate, digestAlgUri, signaturePolicyIdentifier);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.Sign 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Version 2.0 run with the same inputs as Sign11. Signing time is always written, and the
		/// KeyInfo reference in SignedInfo has no Type attribute.
		/// </summary>
		public void Sign20(string signatureId, string digestAlgUri, string signaturePolicyIdentifier, byte[] certificate, string dataEnvelopeId, string dataEnvelopeURI, string dataEnvelopeDescr)
		{
			signStart = DateTime.Now;
			this.envelopeNS = EnvelopeNamespaces.EnvelopeNS20;
			try
			{
				this.dataEnvelopeId = dataEnvelopeId;
				this.dataEnvelopeURI = dataEnvelopeURI;
				this.dataEnvelopeDesc = dataEnvelopeDescr;
				this.signatureId = signatureId;
				signatureValue = "";
				signatureCreatedAt = DateTime.MinValue;
				signData(certificate, digestAlgUri, signaturePolicyIdentifier);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.Sign 10: " + ex.ToString());
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Incializuje list pre pridavanie novych datovych objektov, ktore sa budu podpisovat
		/// </summary>
		public void Initialize()
		{
			// Clears both parallel lists together so ids and objects stay aligned. The fragment
			// collections are rebuilt by processData on each run anyway.
			objectIds.Clear();
			objects.Clear();
		}

		/// <summary>
		/// Pridanie XML dokumentu do zoznamu datovych objektov, ktore sa zapisu do obalku. Vstupom je XML dokument a XSD dokument.
		/// </summary>
		/// <param name="objectId">Jednoznacny identifikator datoveho objektu. Musi zacinat pismenom a povolene znaky su a-z,A-Z,_.-</param>
		/// <param name="objectDescription">moze obsahovat lubovolny string s popisom XML objektu</param>
		/// <param name="sourceXml">vstupny XML dokument</param>
		/// <param name="sourceXsd">xsd dokument pre sourceXml</param>
		/// <param name="sourceXsl">xsl dokument - xslt transformacna sablona pre zmenu source XML na vystupny XML</param>
		public void AddXmlObject(string objectId, string objectDescription, string sourceXml, string sourceXsd,
			string namespaceUri, string xsdReference, string sourceXsl, string xslReference)
		{
			try
			{
				// The plugin builds the object. addObject then routes it by its runtime type and
				// rejects an id already used, comparing case-insensitively.
				XmlPlugin xmlPlugin = new XmlPlugin();
				object xmlObject = xmlPlugin.CreateObject(
					objectId,
					objectDescription,
					sourceXml,
					sourceXsd,
					namespaceUri,
					xsdReference,
					sourceXsl,
					xslReference);
				addObject(xmlObject);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.AddXmlObject 10: " + ex.ToString());
			}
		}

		public void AddXmlObject2(string objectId, string objectDescription, string sourceXml, string sourceXsd,
			string namespaceUri, string xsdReference, string sourceXsl, string xslReference, string transformType)
		{
			try
			{
				XmlPlugin xmlPlugin = new XmlPlugin();
				// Same path as AddXmlObject, with the transform type passed through to
				// CreateObject2.
				object xmlObject = xmlPlugin.CreateObject2(
					objectId,
					objectDescription,
					sourceXml,
					sourceXsd,
					namespaceUri,
					xsdReference,
					sourceXsl,
					xslReference,
					transformType);
				addObject(xmlObject);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.AddXmlObject2 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Pridanie PDF dokumentu do zoznamu datovych objektov, ktore sa budu podpisovat. 
		/// </summary>
		/// <param name="objectId">Jednoznacny identifikator datoveho objektu. Musi zacinat pismenom a povolene znaky su a-z,A-Z,_.-</param>
		/// <param name="objectDescription">Modze obsahovat lubovolny string s popisom PDF objektu.</param>
		/// <param name="sourcePdfBase64">Vstupny PDF dokument v Base64</param>
		/// <param name="objectFormatIdentifier">Ak zadate parameter, je pouzity v DataObjectFormat/ObjectIdentifier/Identifier a nachadza sa v profile XAdES EPES. Povolene formaty su uri alebo oid reference na jednoduchy objektovy formaty. Ak do parametra nebude nic zadane, nebude pouzita hodnota z config suboru</param> 
		/// <param name="reqLevel">Moze byt Level_A, Level_1A (potrebuje PDFNet), Level_2A(potrebuje PDFNet), Level_3A(potrebuje PDFNet)</param>
		/// <param name="convert">False - test PDF dokumentu pre pozadovany conformance level - ak je vsetko OK nepouziva PDFNet pre spracovanie dokumentu. True - pokusi sa spracovat PDF dokument pouzitim PDFNet.</param>
		public void AddPdfObject(string objectId, string objectDescription,
			string sourcePdfBase64, string password, string objectFormatIdentifier,
			RequiredConformanceLevel reqLevel, bool convert)
		{
			try
			{
				PdfPlugin pdfPlugin = new PdfPlugin();
				object pdfObject = pdfPlugin.CreateObject(objectId, objectDescription, sourcePdfBase64,
					password, objectFormatIdentifier, reqLevel, convert);
				addObject(pdfObject);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.AddPdfObject 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Pridanie PNG obrazka do zoznamu datovych objektov, ktore sa zapisu do obalku
		/// </summary>
		/// <param name="objectId">Jednoznacny identifikator datoveho objektu. Musi zacinat pismenom a povolene znaky su a-z,A-Z,_.-</param>
		/// <param name="objectDescription">Moze obsahovat lubovolny string s popisom PNG objektu.</param>
		/// <param name="objectFormatIdentifier">Ak zadate parameter, je pouzity v DataObjectFormat/ObjectIdentifier/Identifier a nachadza sa v profile XAdES EPES. Povolene formaty su uri alebo oid reference na jednoduchy objektovy formaty. Ak do parametra nebude nic zadane, nebude pouzita hodnota z config suboru</param> 
		///<param name="sourcePngBase64">base64-encoded PNG content</param>			
		public void AddPngObject(string objectId,
			string objectDescription,
			string sourcePngBase64,
			string objectFormatIdentifier)
		{
			try
			{
				PngPlugin pngPlugin = new PngPlugin();
				object pngObject = pngPlugin.CreateObject(
									objectId,
									objectDescription,
									sourcePngBase64,
									objectFormatIdentifier);
				addObject(pngObject);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.AddPngObject 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Pridanie TXT subor do zoznamu objektov, ktore sa zapisu do obalku
		/// </summary>
		/// <param name="objectId">Jednoznacny identifikator datoveho objektu. Musi zacinat pismenom a povolene znaky su a-z,A-Z,_.-</param>
		/// <param name="objectDescription">Moze obsahovat lubovolny string s popisom TXT objektu.</param>
		/// <param name="sourceTxt">Text v UTF-8</param>
		/// <param name="objectFormatIdentifier">Ak zadate parameter, je pouzity v DataObjectFormat/ObjectIdentifier/Identifier a nachadza sa v profile XAdES EPES. Povolene formaty su uri alebo oid reference na jednoduchy objektovy formaty. Ak do parametra nebude nic zadane, nebude pouzita hodnota z config suboru</param> 
		public void AddTxtObject(string objectId,
			string objectDescription,
			string sourceTxt,
			string objectFormatIdentifier)
		{
			try
			{
				TxtPlugin txtPlugin = new TxtPlugin();
				object txtObject = txtPlugin.CreateObject(
									objectId,
									objectDescription,
									sourceTxt,
									objectFormatIdentifier);
				addObject(txtObject);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.AddTxtObject 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Vyzdvihnutie XAdES EPES profilu v XML forme vratane obalky.
		/// </summary>
		public string GetSignedXmlWithEnvelope()
		{
			return signedXmlWithEnvelope;
		}

		/// <summary>
		/// Vrati datum a cas vytvorenia podpisu v UTC
		/// </summary>
		/// <returns>datum a cas vytvorenia podpisu v UTC</returns>
		public DateTime GetSigningTimeUtc()
		{
			try
			{
				// signingTimeUtc holds DateTime.Now from the last run that wrote a signing time,
				// so the conversion shifts local time to UTC. Before any such run it is MinValue.
				return signingTimeUtc.ToUniversalTime();
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Vrati identifikaciu podpisovatelu
		/// </summary>
		/// <returns>identifikacia signera - Certifikat.Subject</returns>
		public string GetSignerIdentification()
		{
			try
			{
				// Before any certificate has been loaded, the null dereference is caught and an
				// empty string is returned.
				return certificate.Subject;
			}
			catch
			{
				return "";
			}
		}
		#endregion

		#region TSA methods
		/// <summary>
		/// Vytvori timestamp poziadavku pre jeden podpis zadany pomocou volania funkcie sign
		/// </summary>
		/// <param name="reqPolicy">TSA policy id</param>
		/// <param name="digestAlgUri">uri digest algoritmu</param>
		/// <returns>Timestamp request</returns>
		public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri)
		{
			// Default request: nonce -1, certificate requested, no extensions. With a non-positive
			// nonce, the later nonce comparison in createXAdESBeldebexT is skipped.
			return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, -1, true, null);
		}

		public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
		{
			return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensions);
		}

		public byte[] GetSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, Extension[] extensions)
		{
			try
			{
				// Each Extension becomes an Extension element inside an Extensions element in the
				// Ext10Ns namespace, and a null ExtnValue gives an empty ExtnValue element. A null
				// array passes null, so no extensions are sent.
				string extensionsXml = null;
				if (extensions != null)
				{
					extensionsXml = "<Extensions xmlns=\"" + Extension.Ext10Ns + "\">";
					foreach (Extension extension in extensions)
					{
						extensionsXml += "<Extension>";
						extensionsXml += "<ExtnID>" + extension.ExtnID + "</ExtnID>";
						extensionsXml += "<Critical>" + extension.Critical.ToString() + "</Critical>";
						extensionsXml += "<ExtnValue>" + extension.ExtnValue?.ToString() + "</ExtnValue>";
						extensionsXml += "</Extension>";
					}
					extensionsXml += "</Extensions>";
				}
				return getSignatureTimeStampRequest(reqPolicy, digestAlgUri, nonce, certReq, extensionsXml);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.GetSignatureTimeStampRequest 2: " + ex.ToString());
			}
		}

		private byte[] getSignatureTimeStampRequest(string reqPolicy, string digestAlgUri, long nonce, bool certReq, string extensions)
		{
			try
			{
				// signatureValue is set only after the signer returns in buildXades and is reset
				// at the start of each Sign call, so a request is refused for a signature that was
				// never produced or whose run failed.
				if (string.IsNullOrEmpty(signatureValue))
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.getSignatureTimeStampRequest 1: Unable to create TS request before succesfully Sign operation.");
				}

				// Falls back to the default digest of the no-policy configuration, not the signing
				// policy's default.
				if (string.IsNullOrWhiteSpace(digestAlgUri))
				{
					digestAlgUri = ConfigReader.NoSigPolicy.SPDefaultDigestAlg;
				}

				// Stored before the request is built so that createXAdESBeldebexT can compare it
				// with the response.
				this.nonce = nonce;
				string tsRequestXml;
				// The imprint input is the canonical SignatureValue element from
				// getSignatureTimeStampOctetStream. addSignatureTimestamp recomputes the same
				// bytes to check the response, so that method must give identical output both
				// times.
				DigestAlgs algorithm = DigestHelper.ParseDigestAlgName(digestAlgUri);
				byte[] tsRequest = TspHelper.CreateTimeStampRequest(
					getSignatureTimeStampOctetStream(),
					reqPolicy,
					algorithm,
					nonce,
					certReq,
					extensions == null ? null : XmlHelper.RemoveBOM(extensions),
					out tsRequestXml);
				// A null request means the helper failed, and its out text becomes the error
				// detail.
				if (tsRequest == null)
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.getSignatureTimeStampRequest 4: " + tsRequestXml);
				}
				return tsRequest;
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.getSignatureTimeStampRequest 10: " + ex.ToString());
			}
		}

		public void CreateXAdESBeldebexT(byte[] tsResponse, byte[] tsCert)
		{
			createXAdESBeldebexT(tsResponse, tsCert);
		}

		private void createXAdESBeldebexT(byte[] tsResponse, byte[] tsCert)
		{
			try
			{
				// Both results are cleared before any check, so results from an earlier call are
				// not returned after this one fails.
				signedXmlWithEnvelopeAndTimeStamp = null;
				tokenInfo = null;

				if (tsResponse == null || tsResponse.Length == 0)
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.createXAdESBeldebexT 1: tsResponse is null or empty");
				}
				if (signedXmlWithEnvelope == null)
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.createXAdESBeldebexT 2: EPES signature was not sucessfully signed.");
				}

				// Parses and validates the token and checks its imprint against this signature. On
				// success it builds the stamped envelope and leaves tokenInfo set.
				addSignatureTimestamp(tsResponse, tsCert);

				// Runs after the stamped envelope is built, so a mismatch discards both the
				// document and the token again. Example: a request sent with nonce 42 and a token
				// carrying 41 gives TS_PROCESSING_ERROR, while a request made with nonce -1 or 0
				// is never compared.
				if (nonce > 0 && tokenInfo.Nonce != nonce)
				{
					signedXmlWithEnvelopeAndTimeStamp = null;
					tokenInfo = null;
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.createXAdESBeldebexT 3: nonce from tsRequest is not match with nonce from tsResponse.");
				}
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_ERROR),
					"XadesSignature.createXAdESBeldebexT 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Funkcia v XML forme vrati podpis XAdES T s obalkou a casovou peciatkou
		/// </summary>
		public string GetSignedXmlWithEnvelopeAndTimeStamp()
		{
			return signedXmlWithEnvelopeAndTimeStamp;
		}

		/// <summary>
		/// Vrati pole bajtov kompletnej timestamp tokenu
		/// </summary>
		/// <returns>Timestamp token</returns>
		public byte[] GetSignatureTimeStampToken()
		{
			if (tokenInfo == null)
			{
				return null;
			}
			return tokenInfo.TsToken;
		}

		/// <summary>
		/// Vrati Base64 zakodovany TSA certifikat
		/// </summary>
		/// <returns>Base64-encoded TSA certifikat</returns>
		public string GetSignatureTimeStampCert()
		{
			if (tokenInfo == null || tokenInfo.TsCertificate == null || tokenInfo.TsCertificate.Length == 0)
			{
				return "";
			}
			return Convert.ToBase64String(tokenInfo.TsCertificate);
		}

		/// <summary>
		/// Vrati datum a cas vytvorenia timestamp v UTC
		/// </summary>
		/// <returns>Timestamp cas v UTC</returns>
		public DateTime GetSignatureTimeStampTimeUtc()
		{
			if (tokenInfo == null)
			{
				return DateTime.MinValue;
			}
			return tokenInfo.TsTime;
		}

		/// <summary>
		/// Vrati TSA cislo policy
		/// </summary>
		/// <returns>TSA policy object id</returns>
		public string GetTSAIdentification()
		{
			if (tokenInfo == null)
			{
				return "";
			}
			return tokenInfo.TsaIdentification;
		}

		#endregion

		#region Main helper methods

		private static ArrayList loadPlugins()
		{
			// One host per supported object type. getPluginByObjectType takes the first host with
			// a matching TypeName, and createSignatureProperties lists product versions in this
			// order.
			return new ArrayList
			{
				new PluginHost(new XmlMain()),
				new PluginHost(new PdfMain()),
				new PluginHost(new PngMain()),
				new PluginHost(new TxtMain())
			};
		}

		private int addObject(object obj)
		{
			bool objAdded = false;
			string objId = "";
			if (obj == null)
			{
				throw new SignatureException(
					ErrorCode.OBJECT_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
					"XadesSignature.addObject 10: Null object.");
			}
			foreach (PluginHost ph in plugins)
			{
				// Routing compares the object's full runtime type name with each host's TypeName.
				// An object of any other type ends in UNKNOWN_OBJECT_TYPE.
				if (ph.TypeName == obj.GetType().ToString())
				{
					objAdded = true;
					objId = ph.GetObjectId(obj);
					// Ids are compared case-insensitively: adding "Doc1" after "doc1" throws
					// OBJECT_ID_DUPLICITY, and nothing is stored.
					foreach (string id in objectIds)
					{
						if (id.ToLower() == objId.ToLower())
						{
							throw new SignatureException(
								ErrorCode.OBJECT_ID_DUPLICITY,
								ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ID_DUPLICITY),
								"XadesSignature.AddObject 1: Duplicated objectId: " + ph.GetObjectId(obj));
						}
					}
				}
			}
			// Both lists are appended together, only after every check has passed, which keeps
			// them aligned.
			if (objAdded)
			{
				objectIds.Add(objId);
				objects.Add(obj);
				return 0;
			}
			else
			{
				throw new SignatureException(
					ErrorCode.UNKNOWN_OBJECT_TYPE,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_OBJECT_TYPE),
					"XadesSignature.AddObject 10: Unknown object type: " + obj.GetType().ToString());
			}
		}

		/// <summary>
		/// reportovanie zlyhania alebo uspesneho podpisania suboru
		/// </summary>
		/// <param name="errorCode">0 - sign ok, 1 - sign error</param>
		private void logSign(int errorCode)
		{
			string message = Environment.NewLine;
			if (errorCode == 0)
			{
				message = "Result: sign document OK" + Environment.NewLine;
			}
			else
			{
				message = "Result: sign document ERROR" + Environment.NewLine;
			}
			message += "RequestId: " + requestId + Environment.NewLine;
			if (signatureValue.CompareTo("") != 0)
			{
				message += "Signature value: " + signatureValue + Environment.NewLine;
			}
			if (signatureCreatedAt != DateTime.MinValue)
			{
				message += "Signature created at: " + signatureCreatedAt.ToString() + Environment.NewLine;
			}
			message += "Signature policy: " + ConfigReader.SPIdentifier + Environment.NewLine;
			if (certificate != null)
			{
				message += "Certificate issuer: " + certificate.Issuer + Environment.NewLine +
					"Certificate serial number: " + CertHelper.GetSerialNumberDec(certificate.GetRawCertData()) + Environment.NewLine +
					"Certificate subject: " + certificate.Subject + Environment.NewLine;
			}
			message +=
				"Signature creation time: " + (DateTime.Now - signStart).TotalMilliseconds.ToString() + "ms" + Environment.NewLine;
			log(message);
		}

		/// <summary>
		/// Treats null and zero-length arrays alike.
		/// </summary>
		private bool isArrayNullOrEmpty(Array arr)
		{
			if (arr == null)
			{
				return true;
			}
			if (arr.Length == 0)
			{
				return true;
			}
			return false;
		}

		private void log(string message)
		{
		}

		#endregion

		#region Process data methods

		/// <summary>
		/// Validates everything a signing run depends on and loads the state later steps read: the
		/// active policy, signingTime and signingTimeUtc, the certificate, digestAlg and the id
		/// table. The policy must be set first, because its default digest, validity window and
		/// algorithm constraints are read afterwards. digestAlgUri is passed by reference, so the
		/// default and the normalized URI flow back to the caller.
		/// </summary>
		private void testInputParamaters(
			byte[] cert,
			string signaturePolicyIdentifier,
			ref string digestAlgUri)
		{
			//Validacia parametrov - epes politika
			if (string.IsNullOrWhiteSpace(signaturePolicyIdentifier))
			{
				throw new SignatureException(
					ErrorCode.SIGPOLICY_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR),
					"XadesSignature.testInputParameters 9.5: - incorrect input parameter: signaturePolicyIdentifier");
			}
			//nastavenie signature policy
			if (!ConfigReader.SetSignaturePolicy(signaturePolicyIdentifier))
			{
				throw new SignatureException(
					ErrorCode.SIGPOLICY_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR),
					"XadesSignature.testInputParameters 9.6: - this.configReader.SetSignaturePolicy()=false, signaturePolicyIdentifier: "
						+ signaturePolicyIdentifier);
			}
			// An empty argument takes the policy's default digest. If that default is empty too,
			// the run stops with DEFDIGESTALG_EMPTY.
			if (string.IsNullOrWhiteSpace(digestAlgUri))
			{
				digestAlgUri = ConfigReader.SPDefaultDigestAlg;
				if (string.IsNullOrWhiteSpace(digestAlgUri))
				{
					throw new SignatureException(
						ErrorCode.DEFDIGESTALG_EMPTY,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.DEFDIGESTALG_EMPTY),
						"XadesSignature.testInputParameters 9.8: - DefaultDigestAlg is not defined");
				}
			}

			//Ovedij ci neplati [XAdESZEP-18]; pouzije sa https://www.w3.org/TR/xmldsig-core/#sec-SigningTime
			//  preto sa ignoruje SigningTime zo SP pre verziu 1.0 a akceptuje sa ako sa true/false sa zada cez includeSigningTime
			if (this.envelopeNS == EnvelopeNamespaces.EnvelopeNS11 && ConfigReader.SPSigningTime)
				this.signingTime = true;
			else if (this.envelopeNS == EnvelopeNamespaces.EnvelopeNS11 && !ConfigReader.SPSigningTime )
				this.signingTime = this.includeSigningTime;
			else
				this.signingTime = true;

			// For 1.1 envelopes, signingTime is forced on when the policy demands it and otherwise
			// follows includeSigningTime; for 1.0 and 2.0 it is always on. When on, the local time
			// is captured here, before the remaining checks.
			if (this.signingTime)
				this.signingTimeUtc = DateTime.Now;

			//Test datumu a casu vs epes politika
			DateTime zulu = DateTime.Now;
			// The policy window here and the certificate validity below are both checked against
			// local time. Outside either range, signing stops before any plugin runs.
			if (zulu > ConfigReader.SPNotAfter || zulu < ConfigReader.SPNotBefore)
			{
				throw new SignatureException(
					ErrorCode.SIGPOLICY_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGPOLICY_ERROR),
					"XadesSignature.testInputParameters 9.7: - policy is not valid for current DateTime: "+
					zulu.ToString() +
					"\nthis.configReader.SPNotAfter: " +
					ConfigReader.SPNotAfter.ToString() +
					"\nthis.configReader.SPNotBefore: " +
					ConfigReader.SPNotBefore.ToString());
			}

			if (isArrayNullOrEmpty(cert))
				throw new SignatureException(
					ErrorCode.PARAM_CERT_EMPTY,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_CERT_EMPTY),
					"XadesSignature.testInputParameters 9: - incorrect input parameter: Certificate");
			// loadCertificate sets the certificate field used by every later build step.
			// testCertificate then rejects it outside its validity period.
			loadCertificate(cert);
			testCertificate();

			// Signing requires at least one object added since the last Initialize.
			if (objects == null)
			{
				throw new SignatureException(
					ErrorCode.NOTHING_TO_SIGN,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN),
					"XadesSignature.testInputParameters 110: nothing to sign.");
			}
			if (objects.Count == 0)
			{
				throw new SignatureException(
					ErrorCode.NOTHING_TO_SIGN,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.NOTHING_TO_SIGN),
					"XadesSignature.testInputParameters 10: nothing to sign.");
			}

			if (string.IsNullOrWhiteSpace(signatureId))
			{
				throw new SignatureException(
					ErrorCode.SIGNATURE_ID_EMPTY,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNATURE_ID_EMPTY),
					"XadesSignature.testInputParameters 11: signatureId cannot be empty.");
			}
			// A letter or underscore first, then letters, digits, dot, hyphen or underscore:
			// "Sig-1.a" passes, while "1Sig" and "Sig 1" fail. Since no markup character can pass,
			// the id is later concatenated into XML unescaped.
			Regex idRegEx = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
			if (!idRegEx.IsMatch(signatureId))
			{
				throw new SignatureException(
					ErrorCode.SIGNATURE_ID_INCORRECT,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNATURE_ID_INCORRECT),
					"XadesSignature.testInputParameters 12: signatureId=" + signatureId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
			}
			// The signature id must differ, case-insensitively, from every object id.
			foreach (string id in objectIds)
			{
				if (id.ToLower() == signatureId.ToLower())
				{
					throw new SignatureException(
						ErrorCode.SIGNATURE_ID_DUPLICITY,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNATURE_ID_DUPLICITY),
						"XadesSignature.testInputParameters 13: signatureId is not unique for objectId's. signatureId: " + signatureId);
				}
			}
			if (string.IsNullOrWhiteSpace(digestAlgUri))
			{
				throw new SignatureException(
					ErrorCode.PARAM_DIGEST_EMPTY,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_DIGEST_EMPTY),
					"XadesSignature.testInputParameters 14: Null digestAlgUri: " + digestAlgUri);
			}
			// Parsing and then re-deriving the URI normalizes the value. The normalized URI flows
			// back through the ref parameter and is the one checked against the policy.
			digestAlg = DigestHelper.ParseDigestAlgName(digestAlgUri);
			digestAlgUri = DigestHelper.GetDigestAlgUri(digestAlg);
			if (!ConfigReader.CheckAlgorithmConstraints(digestAlgUri))
			{
				throw new SignatureException(
					ErrorCode.DIGESTALG_SIGPOLICY_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.DIGESTALG_SIGPOLICY_ERROR),
					"XadesSignature.testInputParameters 11: Invalid digest algorithm (" + digestAlgUri + ") for specified signature policy.");
			}
			// The signature algorithm URI is derived from the digest algorithm alone. The policy
			// checks it together with the key length read from the certificate bytes.
			string sigUri = Tools.GetSignatureAlgUri(digestAlg);
			int signatureKeyLenght = CertHelper.GetAlgorithmKeyLength(cert);
			if (!ConfigReader.CheckAlgorithmConstraints(sigUri, signatureKeyLenght))
			{
				throw new SignatureException(
					ErrorCode.SIGALG_SIGPOLICY_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGALG_SIGPOLICY_ERROR),
					"XadesSignature.testInputParameters 12: Invalid signature algorithm (" + sigUri + ") or key length (" + signatureKeyLenght + ") for specified signature policy.");
			}

			//ID pre XAdES-BELDEBEX1.1 nie je povinne
			if (this.envelopeNS != EnvelopeNamespaces.EnvelopeNS10 && !string.IsNullOrWhiteSpace(dataEnvelopeId))
			{
				// Applies only to 1.1 and 2.0, and only when an id is given. The envelope id
				// follows the same pattern as signatureId and must differ, case-insensitively,
				// from all object ids and from signatureId.
				Regex dIdRegEx = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
				if (!dIdRegEx.IsMatch(dataEnvelopeId))
				{
					throw new SignatureException(
						ErrorCode.ENVELOPE_ID_INCORRECT,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.ENVELOPE_ID_INCORRECT),
						"XadesSignature.testInputParameters 15: envelopeId=" + dataEnvelopeId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
				}
				foreach (string id in objectIds)
				{
					if (id.ToLower() == dataEnvelopeId.ToLower() || dataEnvelopeId.ToLower() == signatureId.ToLower())
					{
						throw new SignatureException(
							ErrorCode.ENVELOPE_ID_DUPLICITY,
							ErrorMessagesReader.GetErrorMessage(ErrorCode.ENVELOPE_ID_DUPLICITY),
							"XadesSignature.testInputParameters 16: envelopeId is not unique for objectId's. envelopeId: " + dataEnvelopeId);
					}
				}
			}

			//Uri pre XAdES-BELDEBEX1.1 nie je povinne
			if (this.envelopeNS != EnvelopeNamespaces.EnvelopeNS10 && !string.IsNullOrWhiteSpace(dataEnvelopeURI) && !uriValidation(dataEnvelopeURI))
			{
				throw new SignatureException(
					ErrorCode.ENVELOPE_URI_INCORRECT,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.ENVELOPE_URI_INCORRECT),
					"XadesSignature.testInputParameters 18: envelopeUri is not correct Uri. envelopeUri: " + dataEnvelopeURI);
			}

			//Check for duplicit ids
			idsHT = new Hashtable();
			// Derived Ids for the signature's own elements. For signatureId "Sig1": SignatureValue
			// gets "Sig1SignatureValue", KeyInfo gets "Sig1KeyInfo" and its reference
			// "ReferenceSig1KeyInfo", and SignedProperties and SignatureProperties follow the same
			// scheme.
			idsHT.Add("SignatureId", signatureId);
			idsHT.Add("SignatureValue", signatureId + "SignatureValue");
			idsHT.Add("KeyInfo", signatureId + "KeyInfo");
			idsHT.Add("ReferenceKeyInfo", "Reference" + signatureId + "KeyInfo");
			idsHT.Add("SignedProperties", signatureId + "SignedProperties");
			idsHT.Add("ReferenceSignedProperties", "Reference" + signatureId + "SignedProperties");
			idsHT.Add("SignatureProperties", signatureId + "SignatureProperties");
			idsHT.Add("ReferenceSignatureProperties", "Reference" + signatureId + "SignatureProperties");
			// Object ids are checked against every value already present, including the derived
			// ones, and this comparison is case-sensitive. An object id "Sig1KeyInfo" is rejected
			// here, while "sig1keyinfo" is not.
			foreach (string objId in objectIds)
			{
				if (!idsHT.ContainsValue(objId))
				{
					idsHT.Add(objId, objId);
				}
				else
				{
					throw new SignatureException(
						ErrorCode.OBJECT_ID_DUPLICITY,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ID_DUPLICITY),
						"XadesSignature.testInputParameters: Ambiguous objectId: " + objId);
				}
			}

			//ID pre XAdES-BELDEBEX1.1 nie je povinne
			if (!string.IsNullOrWhiteSpace(dataEnvelopeId) && this.envelopeNS != EnvelopeNamespaces.EnvelopeNS10)
				if (!idsHT.ContainsValue(dataEnvelopeId))
				{
					// The envelope id joins the table only if no derived id or object id has the
					// same value.
					idsHT.Add("EnvelopeId", dataEnvelopeId);
				}
				else
				{
					throw new SignatureException(
						ErrorCode.ENVELOPE_ID_DUPLICITY,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.ENVELOPE_ID_DUPLICITY),
						"XadesSignature.testInputParameters: envelopeId is not unique. envelopeId: " + dataEnvelopeId);
				}
		}

		/// <summary>
		/// Final check over the finished envelope string: every Id attribute on an element in the
		/// envelope, ds or xades namespace must be unique, compared exactly. Elements of other
		/// namespaces, such as content inside plugin objects, are not inspected, while ds manifests
		/// and references from plugins are.
		/// </summary>
		private void checkIds(string signature)
		{
			Hashtable idsHT = new Hashtable();
			XmlTextReader xtr = new XmlTextReader(new StringReader(signature));
			while (xtr.Read())
			{
				if (xtr.NodeType == XmlNodeType.Element)
				{
					if (xtr.NamespaceURI == envelopeNS ||
						xtr.NamespaceURI == dsNS ||
						xtr.NamespaceURI == xadesNS)
					{
						string id = xtr.GetAttribute("Id");
						if (id != null)
						{
							if (idsHT.ContainsKey(id))
							{
								throw new SignatureException(
									ErrorCode.OBJECT_PROCESSING_ERROR,
									ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR),
									"XadesSignature.checkIds: not all ids are unique: " + id);
							}
							idsHT.Add(id, id);
						}
					}
				}
			}
		}

		/// <summary>
		/// new Uri accepts only absolute URIs, so "urn:a:b" passes while a relative path like
		/// "docs/a.xml" returns false. Callers pass only non-blank strings.
		/// </summary>
		private bool uriValidation(string sourceURI)
		{
			try
			{
				Uri url = new Uri(sourceURI);
				return true;
			}
			catch (UriFormatException)
			{
				return false;
			}
		}

		private void loadCertificate(byte[] cert)
		{
			try
			{
				certificate = new X509Certificate(cert);
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.CERT_INIT_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.CERT_INIT_ERROR),
					"DSignerSvrXML.loadCertificate 1: " + ex.ToString());
			}
		}

		private void testCertificate()
		{
			try
			{
				// Validity dates come from an X509Certificate2 built from the same raw bytes.
				// NotBefore and NotAfter are local times, which matches the comparison with
				// DateTime.Now.
				X509Certificate2 xc = new X509Certificate2(certificate.GetRawCertData());
				DateTime notBefore = xc.NotBefore;
				DateTime notAfter = xc.NotAfter;
				// The exception thrown here is caught by the handler below and re-raised with the
				// same code, with its text carried in the detail.
				if (notBefore > DateTime.Now ||
					notAfter < DateTime.Now)
				{
					throw new SignatureException(
						ErrorCode.PARAM_INVALID_CERT,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_INVALID_CERT),
						"XadesSignature.testCertificate 1: certificate is not valid");
				}
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.PARAM_INVALID_CERT,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.PARAM_INVALID_CERT),
					"XadesSignature.testCertificate 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Returns the first host whose TypeName equals the given full type name; ph is null when
		/// none matches.
		/// </summary>
		private bool getPluginByObjectType(string objTypeName, out PluginHost ph)
		{
			foreach (PluginHost tempPh in plugins)
			{
				if (tempPh.TypeName == objTypeName)
				{
					ph = tempPh;
					return true;
				}
			}
			ph = null;
			return false;
		}
		#endregion

		#region Build XAdES EPES and Envelope methods

		/// <summary>
		/// The three signed fragments are built first because SignedInfo embeds their digests. The
		/// same strings are later placed into the Signature unchanged, so altering them in between
		/// would break the references.
		/// </summary>
		private void buildXades()
		{
			try
			{
				string keyInfo = createKeyInfo();
				string signedProperties = createSignedProperties();
				string signatureProperies = createSignatureProperties();
				string signedInfo = createSignedInfo(signedProperties, keyInfo, signatureProperies);
				if (signedInfo == "")
				{
					throw new SignatureException(
						ErrorCode.OBJECT_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR),
						"XadesSignature.buildXades 0: SignedInfo is empty");
				}
				// The bytes to be signed are the canonical form of SignedInfo as a standalone
				// fragment. The digest of these bytes, prepared by DigestHelper, is what the
				// signer receives.
				Stream c14nStream = XmlHelper.Canonicalize(signedInfo);
				byte[] toBeSigned = new byte[c14nStream.Length];
				c14nStream.Read(toBeSigned, 0, toBeSigned.Length);
				c14nStream.Close();
				byte[] toBeSignedDigest = DigestHelper.PrepareDigest(DigestHelper.ComputeDigest(toBeSigned, digestAlg), digestAlg);
				certificate.GetPublicKey();
				byte[] sigBytes = null;
				// The signer gets the raw certificate and the prepared digest and returns raw
				// signature bytes. signatureValue keeps them as plain Base64 for the time stamp
				// check, while the XML gets the FormatBase64 form.
				signer.SignHash(certificate.GetRawCertData(), toBeSignedDigest, out sigBytes);
				signatureValue = Convert.ToBase64String(sigBytes);
				signatureCreatedAt = DateTime.Now;
				// Verification runs on the canonical bytes before the Signature and envelope are
				// assembled, so an exception here leaves signedXmlWithEnvelope unchanged.
				SignatureVerifier.VerifySign(certificate.GetRawCertData(), sigBytes, toBeSigned, digestAlg);
				string signature = createSignature(keyInfo, signedProperties, signedInfo, XmlHelper.FormatBase64(sigBytes), signatureProperies);

				signedXmlWithEnvelope = createEnvelope(signature);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.SIGNED_XML_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.SIGNED_XML_ERROR),
					"XadesSignature.buildXades 100: exception: " + ex.ToString());
			}
		}

		/// <summary>
		/// Asks each object's plugin, in insertion order, to prepare its XML with the chosen digest
		/// and the xzep namespace declaration, then appends its four fragment lists to the shared
		/// collections. The collections are cleared first so repeated Sign calls do not accumulate
		/// fragments. A plugin reporting failure stops the run with its own message.
		/// </summary>
		private void processData()
		{
			dsObjets.Clear();
			dsManifests.Clear();
			dsReferences.Clear();
			xadesDof.Clear();
			foreach (object obj in objects)
			{
				PluginHost ph = null;
				if (getPluginByObjectType(obj.GetType().ToString(), out ph))
				{
					if (ph.SetData(obj, digestAlg, string.Format("xmlns:xzep=\"{0}\"", envelopeNS)))
					{
						StringCollection stringCol = ph.GetDSObjects();
						foreach (string strOut in stringCol)
						{
							dsObjets.Add(strOut);
						}
						stringCol = ph.GetDSManifests();
						foreach (string strOut in stringCol)
						{
							dsManifests.Add(strOut);
						}
						stringCol = ph.GetDSRefernces();
						foreach (string strOut in stringCol)
						{
							dsReferences.Add(strOut);
						}
						stringCol = ph.GetXadesDataObjectFormats();
						foreach (string strOut in stringCol)
						{
							xadesDof.Add(strOut);
						}
						continue;
					}
					throw new SignatureException(
						ErrorCode.OBJECT_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_PROCESSING_ERROR),
						string.Format("XadesSignature.processData 5: SetData error for object: " + obj.GetType().ToString() + ", objectId: " + ph.GetObjectId(obj) + ". Description: " + ph.ErrorMessage));
				}
				throw new SignatureException(
					ErrorCode.UNKNOWN_OBJECT,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.UNKNOWN_OBJECT),
					"processData 10: Unknown object: " + obj.GetType().ToString());
			}
		}

		/// <summary>
		/// Written with XmlTextWriter, which escapes the Issuer and Subject text. The fragment
		/// declares ds and xzep itself so it can be canonicalized alone for its digest in
		/// createSignedInfo.
		/// </summary>
		private string createKeyInfo()
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			xtw.WriteStartElement("ds:KeyInfo");
			xtw.WriteAttributeString("Id", idsHT["KeyInfo"].ToString());
			xtw.WriteAttributeString("xmlns:ds", dsNS);
			xtw.WriteAttributeString("xmlns:xzep", envelopeNS);

			xtw.WriteStartElement("ds:X509Data");
			{
				// The certificate bytes use the FormatBase64 layout, and CertHelper renders the
				// serial number in decimal.
				xtw.WriteElementString("ds:X509Certificate", XmlHelper.FormatBase64(certificate.GetRawCertData()));
				xtw.WriteStartElement("ds:X509IssuerSerial");
				{
					xtw.WriteElementString("ds:X509IssuerName", certificate.Issuer);
					xtw.WriteElementString("ds:X509SerialNumber", CertHelper.GetSerialNumberDec(certificate.GetRawCertData()));
				}
				xtw.WriteEndElement();
				xtw.WriteElementString("ds:X509SubjectName", certificate.Subject);
			}
			xtw.WriteEndElement();
			xtw.WriteEndElement();
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// References come in a fixed order: SignedProperties, each data reference from the
		/// plugins, SignatureProperties, then KeyInfo. The first, third and fourth are digests of
		/// the canonicalized strings passed in, so those exact strings must later go into the
		/// Signature.
		/// </summary>
		private string createSignedInfo(string signedProperties, string keyInfo, string signatureProperies)
		{
			string signedInfo = "<ds:SignedInfo xmlns:ds=\"" + dsNS + "\" xmlns:xzep=\"" + envelopeNS + "\">";
			signedInfo += ("<ds:CanonicalizationMethod Algorithm=\"" + XmlHelper.C14NAlgUri + "\" />");
			// Derived from digestAlg the same way testInputParamaters did when it checked the
			// signature algorithm against the policy.
			signatureAlgUri = Tools.GetSignatureAlgUri(digestAlg);
			signedInfo += ("<ds:SignatureMethod Algorithm=\"" + signatureAlgUri + "\" />");

			/*Reference 'SignedProperties'*/
			signedInfo += ("<ds:Reference Id=\"" + idsHT["ReferenceSignedProperties"]?.ToString() + "\" Type=\"http://uri.etsi.org/01903#SignedProperties\" URI=\"#" + idsHT["SignedProperties"]?.ToString() + "\">");
			signedInfo += ("<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>");
			signedInfo += ("<ds:DigestMethod Algorithm=\"" + DigestHelper.GetDigestAlgUri(digestAlg) + "\" />" +
				"<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(signedProperties), digestAlg)) + "</ds:DigestValue>");
			signedInfo += ("</ds:Reference>");

			/*Reference for DataObjects*/
			foreach (string str in dsReferences)
			{
				signedInfo += str;
			}

			// Referencing SignatureProperties puts the version and product information under the
			// signature.
			signedInfo += ("<ds:Reference Id=\"" + idsHT["ReferenceSignatureProperties"]?.ToString() + "\" Type=\"http://www.w3.org/2000/09/xmldsig#SignatureProperties\" URI=\"#" + idsHT["SignatureProperties"]?.ToString() + "\">");
			signedInfo += ("<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>");
			signedInfo += ("<ds:DigestMethod Algorithm=\"" + DigestHelper.GetDigestAlgUri(digestAlg) + "\" />" +
				"<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(signatureProperies), digestAlg)) + "</ds:DigestValue>");
			signedInfo += ("</ds:Reference>");

			/*Reference 'KeyInfo'*/
			if (envelopeNS == EnvelopeNamespaces.EnvelopeNS10 || envelopeNS == EnvelopeNamespaces.EnvelopeNS11)
			{
				// envelopeNS is always one of the three constants here, so exactly one branch
				// opens the KeyInfo Reference. Only 2.0 omits the Type attribute.
				signedInfo += ("<ds:Reference Id=\"" + idsHT["ReferenceKeyInfo"]?.ToString() + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + idsHT["KeyInfo"]?.ToString() + "\">");
			}
			else if (envelopeNS == EnvelopeNamespaces.EnvelopeNS20)
			{
				signedInfo += ("<ds:Reference Id=\"" + idsHT["ReferenceKeyInfo"]?.ToString() + "\" URI=\"#" + idsHT["KeyInfo"]?.ToString() + "\">");
			}
			signedInfo += ("<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>");
			signedInfo += ("<ds:DigestMethod Algorithm=\"" + DigestHelper.GetDigestAlgUri(digestAlg) + "\" />" +
				 "<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(keyInfo), digestAlg)) + "</ds:DigestValue>");
			signedInfo += ("</ds:Reference>");
			signedInfo += ("</ds:SignedInfo>");
			return signedInfo;
		}

		/// <summary>
		/// QualifyingProperties points back at the Signature through a Target of "#" plus
		/// signatureId. extendEPES2T later appends UnsignedProperties to this element.
		/// </summary>
		private string createQualifyingPropertiesObject(string signedProperties)
		{
			string qProperties = "<ds:Object>";
			qProperties += ("<xades:QualifyingProperties xmlns:xades=\"" + xadesNS + "\" Target=\"#" + signatureId + "\">");
			qProperties += signedProperties;
			qProperties += ("</xades:QualifyingProperties>");
			qProperties += ("</ds:Object>");
			return qProperties;
		}

		/// <summary>
		/// Built as a string with its own ds, xades and xzep declarations so it can be
		/// canonicalized alone. It holds the optional signing time, the signing certificate digest
		/// with issuer and serial, the policy identifier and hash, then the plugins' data object
		/// formats in object order.
		/// </summary>
		private string createSignedProperties()
		{
			string signedProperties = "<xades:SignedProperties Id=\"" + idsHT["SignedProperties"]?.ToString() + "\" xmlns:ds=\"" + dsNS + "\" xmlns:xades=\"" + xadesNS + "\" xmlns:xzep=\"" + envelopeNS + "\">";
			signedProperties += ("<xades:SignedSignatureProperties>");
			if (this.signingTime == true)
			{
				// The custom format writes local time with its offset and no fraction, for example
				// 14:05:09+01:00 after the date part.
				signedProperties += ("<xades:SigningTime>" + signingTimeUtc.ToString("yyyy'-'MM'-'ddTHH':'mm':'sszzz") + "</xades:SigningTime>");
			}
			signedProperties += ("<xades:SigningCertificate><xades:Cert>");
			signedProperties += ("<xades:CertDigest>");
			signedProperties += ("<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\"/>");
			// The certificate digest uses the same algorithm as the signature and is computed over
			// the raw certificate bytes.
			signedProperties += ("<ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(certificate.GetRawCertData(), digestAlg))
				+ "</ds:DigestValue>");
			signedProperties += ("</xades:CertDigest>");
			signedProperties += ("<xades:IssuerSerial>");
			// Issuer is escaped because this fragment is built by concatenation. signatureId and
			// the derived Ids need no escaping, since the id pattern admits no markup characters.
			signedProperties += ("<ds:X509IssuerName>" + System.Security.SecurityElement.Escape(certificate.Issuer) + "</ds:X509IssuerName>");
			signedProperties += ("<ds:X509SerialNumber>" + CertHelper.GetSerialNumberDec(certificate.GetRawCertData()) + "</ds:X509SerialNumber>");
			signedProperties += ("</xades:IssuerSerial>");
			signedProperties += ("</xades:Cert></xades:SigningCertificate>");
			signedProperties += ("<xades:SignaturePolicyIdentifier><xades:SignaturePolicyId>");
			signedProperties += ("<xades:SigPolicyId><xades:Identifier>" + ConfigReader.SPIdentifier + "</xades:Identifier></xades:SigPolicyId>");
			string digestAlgURI = null;
			// ConfigReader returns the policy hash for the requested digest URI and reports,
			// through the out parameter, the algorithm that hash belongs to. That returned URI is
			// what gets written as DigestMethod.
			string digestValue = ConfigReader.GetSPDigestValue(DigestHelper.GetDigestAlgUri(digestAlg), out digestAlgURI);
			signedProperties += ("<xades:SigPolicyHash><ds:DigestMethod Algorithm=\"" + digestAlgURI + "\" />" +
				"<ds:DigestValue>" + XmlHelper.FormatBase64(digestValue) + "</ds:DigestValue></xades:SigPolicyHash>");
			signedProperties += ("</xades:SignaturePolicyId></xades:SignaturePolicyIdentifier>");
			signedProperties += ("</xades:SignedSignatureProperties><xades:SignedDataObjectProperties>");
			foreach (string str in xadesDof)
			{
				signedProperties += str;
			}
			signedProperties += ("</xades:SignedDataObjectProperties></xades:SignedProperties>");
			return signedProperties;
		}

		/// <summary>
		/// Two SignatureProperty elements target the signature. One states the envelope namespace
		/// as SignatureVersion; the other lists this class with its assembly version, then one
		/// entry per plugin, four in all with loadPlugins as shown.
		/// </summary>
		private string createSignatureProperties()
		{
			string props = "";
			props = "<ds:SignatureProperties Id=\"" + idsHT["SignatureProperties"]?.ToString() + "\" xmlns:ds=\"" + dsNS + "\" xmlns:xzep=\"" + envelopeNS + "\">";
			props += ("<ds:SignatureProperty Target=\"#" + signatureId + "\">");
			props += ("<xzep:SignatureVersion>" + envelopeNS + "</xzep:SignatureVersion>");
			props += ("</ds:SignatureProperty>");

			props += ("<ds:SignatureProperty Target=\"#" + signatureId + "\">");
			props += ("<xzep:ProductInfos>");
			props += ("<xzep:ProductInfo>");
			props += ("<xzep:ProductName>" + typeof(XadesSignature).FullName + "</xzep:ProductName>");
			props += ("<xzep:ProductVersion>" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</xzep:ProductVersion>");
			props += ("</xzep:ProductInfo>");
			foreach (PluginHost ph in plugins)
			{
				props += ("<xzep:ProductInfo>");
				props += ("<xzep:ProductName>" + ph.TypeName + "</xzep:ProductName>");
				props += ("<xzep:ProductVersion>" + ph.PluginVersion + "</xzep:ProductVersion>");
				props += ("</xzep:ProductInfo>");
			}
			props += ("</xzep:ProductInfos>");
			props += ("</ds:SignatureProperty>");
			props += ("</ds:SignatureProperties>");
			return props;
		}

		/// <summary>
		/// Elements come in this order: SignedInfo, SignatureValue, KeyInfo, the
		/// QualifyingProperties object, the SignatureProperties object and, only if some plugin
		/// supplied manifests, one more object holding all of them. The signatureValue parameter is
		/// the formatted Base64 text and hides the field of the same name.
		/// </summary>
		private string createSignature(string keyInfo, string signedProps, string signedInfo, string signatureValue, string signatureProperies)
		{
			string signature = "<ds:Signature Id=\"" + signatureId + "\" xmlns:ds=\"" + dsNS + "\">";
			signature += signedInfo;
			signature += ("<ds:SignatureValue Id=\"" + idsHT["SignatureValue"]?.ToString() + "\">" + signatureValue + "</ds:SignatureValue>");
			signature += keyInfo;
			signature += createQualifyingPropertiesObject(signedProps);
			signature += ("<ds:Object>" + signatureProperies + "</ds:Object>");
			if (dsManifests.Count > 0)
			{
				signature += ("<ds:Object>");
				foreach (string strM in dsManifests)
				{
					signature += strM;
				}
				signature += ("</ds:Object>");
			}
			signature += ("</ds:Signature>");
			return signature;
		}

		/// <summary>
		/// DataEnvelope gets URI, Id and Description only when they are not blank, and the writer
		/// escapes these attribute values. Plugin objects and the signature are written raw and
		/// unchecked, so each must already be well-formed XML; the data objects precede the
		/// signature.
		/// </summary>
		private string createEnvelope(string signature)
		{

			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			xtw.WriteStartElement("xzep:DataEnvelope");
			xtw.WriteAttributeString("xmlns:xzep", envelopeNS);
			if (!string.IsNullOrWhiteSpace(dataEnvelopeURI))
			{
				xtw.WriteAttributeString("URI", dataEnvelopeURI);
			}
			if (!string.IsNullOrWhiteSpace(dataEnvelopeId))
			{
				xtw.WriteAttributeString("Id", dataEnvelopeId);
			}
			if (!string.IsNullOrWhiteSpace(dataEnvelopeDesc))
			{
				xtw.WriteAttributeString("Description", dataEnvelopeDesc);
			}
			foreach (string str in dsObjets)
			{
				xtw.WriteRaw(str);
			}
			xtw.WriteRaw(signature);
			xtw.WriteEndElement();
			xtw.Close();
			return sw.ToString();
		}
		#endregion

		#region Timestamp helper methods
		/// <summary>
		/// Parses the stored envelope and returns the canonical bytes of its SignatureValue
		/// element, made standalone by beforeCanonicalize. Both the time stamp request and the
		/// response check hash exactly these bytes. Returns null when the element is not found or
		/// canonicalization throws.
		/// </summary>
		private byte[] getSignatureTimeStampOctetStream()
		{
			// Normalization turns on attribute-value and end-of-line normalization while reading
			// the fragment.
			XmlTextReader xtr = new XmlTextReader(signedXmlWithEnvelope, System.Xml.XmlNodeType.Element, null);
			xtr.Normalization = true;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(xtr);
			xtr.Close();
			XmlNamespaceManager nsm = new XmlNamespaceManager(xmlDoc.NameTable);
			nsm.AddNamespace("xades", xadesNS);
			nsm.AddNamespace("ds", dsNS);
			nsm.AddNamespace("xzep", envelopeNS);
			// The path is absolute, so it only matches a Signature directly under the DataEnvelope
			// root.
			XmlNode sv = xmlDoc.SelectSingleNode("/xzep:DataEnvelope/ds:Signature/ds:SignatureValue", nsm);
			if (sv == null) { return null; }
			try
			{
				return ((MemoryStream)canonicalize(beforeCanonicalize(sv))).ToArray();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Copies the input element into its own document and declares on the copy the namespaces
		/// it had in scope inside the envelope, so inclusive canonicalization of the copy renders
		/// the inherited declarations too. For SignatureValue under ds:Signature under
		/// xzep:DataEnvelope, the copy ends up with xmlns:ds and xmlns:xzep.
		/// </summary>
		private XmlDocument beforeCanonicalize(XmlNode inputNode)
		{
			//chain of inherited and normalization of out-scope namespace
			Hashtable htPhase1 = new Hashtable();
			//default namespace
			Hashtable defNameSpace = new Hashtable();
			XmlNode temp = inputNode;
			string prefixTemp;
			// Whitespace is preserved in the copy because canonicalization keeps it, and any
			// change would alter the hashed bytes.
			XmlTextReader xtr = new XmlTextReader(temp.OuterXml, System.Xml.XmlNodeType.Element, null);
			xtr.Normalization = true;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = true;
			xmlDoc.Load(xtr);
			// First pass: for each ancestor, nearest first, its element prefix is recorded as an
			// xmlns key with its namespace, and a prefix seen nearer wins.
			while (temp.ParentNode != null && temp.ParentNode.NodeType != System.Xml.XmlNodeType.Document)
			{
				temp = temp.ParentNode;
				if (temp.Prefix.Length == 0) { prefixTemp = "xmlns"; }
				else { prefixTemp = "xmlns:" + temp.Prefix; }
				if (!htPhase1.Contains(prefixTemp))
				{
					htPhase1.Add(prefixTemp, temp.NamespaceURI);
				}
			}
			XmlParserContext xpc = new XmlParserContext(null, null, null, XmlSpace.Preserve);
			xtr = new XmlTextReader(xmlDoc.DocumentElement.OuterXml, System.Xml.XmlNodeType.Element, xpc);
			// Each element of the copy whose namespace is not yet a value on the copy's root, and
			// whose prefix maps to that same namespace among the ancestors, gets that declaration
			// added to the root.
			while (xtr.Read())
			{
				if (xtr.NodeType == XmlNodeType.Element)
				{
					bool nsFound = true;
					// The scan stops at the first root attribute whose value equals the element's
					// namespace.
					for (int i = 0; i < xmlDoc.DocumentElement.Attributes.Count && nsFound; i++)
					{
						if (xmlDoc.DocumentElement.Attributes[i].Value == xtr.NamespaceURI) { nsFound = false; }
					}
					if (nsFound && xtr.NamespaceURI.Length != 0)
					{
						if (xtr.Prefix.Length == 0) { prefixTemp = "xmlns"; }
						else { prefixTemp = "xmlns:" + xtr.Prefix; }
						if (htPhase1.Contains(prefixTemp) && ((string)htPhase1[prefixTemp]) == xtr.NamespaceURI)
						{
							XmlAttribute xa = xmlDoc.CreateAttribute(prefixTemp);
							xa.Value = xtr.NamespaceURI;
							xmlDoc.DocumentElement.Attributes.Append(xa);
						}
					}//if(nsFound)
				}//if(xtr.NodeType==XmlNodeType.Element)
			}//while(xtr.Read())
			xtr.Close();

			//2. replace NameSpace with inherited NameSpaces and remove xmlns attribute - replaced with itself
			temp = xmlDoc.DocumentElement;
			// Second pass: declarations already on the root are noted, then each xmlns attribute
			// found on an ancestor and not yet present is added, nearest ancestor first. Append
			// order does not matter, since canonicalization sorts namespace declarations.
			if (temp.Attributes != null)
			{
				foreach (XmlAttribute xa in temp.Attributes)
				{
					if (xa.Name.StartsWith("xmlns") && !defNameSpace.Contains(xa.Name))
					{
						defNameSpace.Add(xa.Name, xa.Value);
					}
				}
			}
			htPhase1.Clear();
			temp = inputNode;
			// The walk reaches the document node, whose Attributes is null and is skipped by the
			// check below.
			while (temp.ParentNode != null)
			{
				temp = temp.ParentNode;
				if (temp.Attributes != null)
				{
					foreach (XmlAttribute xa in temp.Attributes)
					{
						if (xa.Name.StartsWith("xmlns") && !defNameSpace.Contains(xa.Name) && !htPhase1.Contains(xa.Name))
						{
							htPhase1.Add(xa.Name, xa.Value);
						}
					}
				}
			}
			foreach (string key in htPhase1.Keys)
			{
				XmlAttribute xa = xmlDoc.CreateAttribute(key);
				xa.Value = (string)htPhase1[key];
				xmlDoc.DocumentElement.Attributes.Append(xa);
			}
			return xmlDoc;
		}

		/// <summary>
		/// Inclusive C14N without comments through XmlDsigC14NTransform. The caller reads the
		/// output as a MemoryStream.
		/// </summary>
		private Stream canonicalize(XmlDocument xml)
		{
			XmlDsigC14NTransform ct = new XmlDsigC14NTransform(false);
			ct.LoadInput(xml);
			return (Stream)ct.GetOutput();
		}

		/// <summary>
		/// funkcia prida atribut OtherTimeStamp atribut pre zadany token
		/// </summary>
		private void addSignatureTimestamp(byte[] tsToken, byte[] tsCert)
		{
			try
			{
				string errorMessage = "";
				if (string.IsNullOrWhiteSpace(signedXmlWithEnvelope))
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.addSignatureTimestamp 1: signature is null or empty");
				}
				// TspHelper parses the token, with the optional TSA certificate, into tokenInfo. A
				// null result carries the helper's error text.
				tokenInfo = TspHelper.GetTimeStampTokenInfo(tsToken, tsCert, out errorMessage);
				if (tokenInfo == null)
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.addSignatureTimestamp 2: " + errorMessage);
				}

				if (!TspHelper.ValidateTimeStampToken(tokenInfo.TsToken, out errorMessage))
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.addSignatureTimestamp 3: " + errorMessage);
				}

				// The imprint is recomputed over the same canonical SignatureValue bytes with the
				// algorithm named in the token, then compared as Base64 text. A token issued for
				// other data fails here.
				string signStampDigest = Convert.ToBase64String(DigestHelper.ComputeDigest(getSignatureTimeStampOctetStream(), tokenInfo.MessageImprintDigestAlg));
				string signStampHash = Convert.ToBase64String(tokenInfo.MessageImprint);
				if (signStampDigest != signStampHash)
				{
					throw new SignatureException(
						ErrorCode.TS_PROCESSING_ERROR,
						ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
						"XadesSignature.addSignatureTimestamp 6: different hash value='" + signStampDigest + "' != '" + signStampHash + "'.");
				}

				// The stamped envelope is built only after every check has passed.
				// signedXmlWithEnvelope itself stays unchanged.
				signedXmlWithEnvelopeAndTimeStamp = extendEPES2T(tokenInfo.TsToken);
			}
			catch (DSignerException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SignatureException(
					ErrorCode.TS_PROCESSING_ERROR,
					ErrorMessagesReader.GetErrorMessage(ErrorCode.TS_PROCESSING_ERROR),
					"XadesSignature.addSignatureTimestamp 10: " + ex.ToString());
			}
		}

		/// <summary>
		/// Reparses the unstamped envelope, appends UnsignedProperties under the first
		/// QualifyingProperties, and returns the whole envelope as text. Unsigned properties are
		/// not among the SignedInfo references, so adding them leaves every referenced digest
		/// unchanged.
		/// </summary>
		private string extendEPES2T(byte[] tsToken)
		{
			XmlTextReader xtr = new XmlTextReader(signedXmlWithEnvelope, System.Xml.XmlNodeType.Element, null);
			xtr.Normalization = true;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(xtr);
			xtr.Close();

			XmlNamespaceManager nsm = new XmlNamespaceManager(xmlDoc.NameTable);
			nsm.AddNamespace("xades", xadesNS);
			nsm.AddNamespace("ds", dsNS);
			nsm.AddNamespace("xzep", envelopeNS);
			XmlNode nQualifyingProperties = xmlDoc.SelectSingleNode("/.//xades:QualifyingProperties", nsm);
			// The new elements reuse the prefix already bound to the xades namespace on
			// QualifyingProperties, which createQualifyingPropertiesObject declares as "xades".
			string prefix = xmlDoc.SelectSingleNode(".//xades:QualifyingProperties", nsm).GetPrefixOfNamespace(xadesNS);
			XmlNode nUnsignedProperties = createUnsignedProperties(xmlDoc, prefix, tsToken);
			nQualifyingProperties.AppendChild(nUnsignedProperties);

			return xmlDoc.DocumentElement.OuterXml;
		}

		private XmlNode createUnsignedProperties(XmlDocument xmlDoc, string prefix, byte[] tsToken)
		{
			XmlElement up = xmlDoc.CreateElement(prefix, "UnsignedProperties", xadesNS);
			XmlElement usp = xmlDoc.CreateElement(prefix, "UnsignedSignatureProperties", xadesNS);
			XmlElement ts = xmlDoc.CreateElement(prefix, "SignatureTimeStamp", xadesNS);
			// The time stamp Id follows the derived-id scheme, for example
			// "Sig1SignatureTimeStamp" for signatureId "Sig1". The token is embedded as unwrapped
			// Base64.
			ts.SetAttribute("Id", this.signatureId + "SignatureTimeStamp");
			XmlElement et = xmlDoc.CreateElement(prefix, "EncapsulatedTimeStamp", xadesNS);
			XmlText xtETicket = xmlDoc.CreateTextNode(Convert.ToBase64String(tsToken));
			et.AppendChild(xtETicket);
			ts.AppendChild(et);
			usp.AppendChild(ts);
			up.AppendChild(usp);
			return up;
		}
		#endregion
	}
}
