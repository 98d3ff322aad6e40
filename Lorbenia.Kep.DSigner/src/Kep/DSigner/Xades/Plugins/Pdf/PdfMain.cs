/*
 * Turns a PdfObject into the XML fragments a XAdES signature needs. SetData casts the input and
 * calls processData. processData stores the digest algorithm and envelope namespace, clears the
 * four output collections and initializes PDFNet. It then runs parsePdf, which decodes, checks and
 * may convert the PDF, and createObjects, which builds the fragments from the result. Callers read
 * the output through the Get* methods, which return the shared collections, so they always reflect
 * the latest call. Failures are reported through ErrorMessage and a false return rather than
 * exceptions.
 */
using System;
using System.Text;
using System.IO;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Pdf;
using pdftron;
using pdftron.PDF;
using System.Xml;
using System.Collections.Specialized;
using System.Reflection;
using pdftron.PDF.PDFA;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Pdf
{
	internal class PdfMain : IPlugin
	{
		//constants
		private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
		/// <summary>
		/// The v1.1 verification namespace is chosen only for the EnvelopeNS20 envelope. Every
		/// other envelope gets v1.0.
		/// </summary>
		private string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_pdf/v1.0";
		private string verificationDataNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_pdf/v1.1";
		/// <summary>
		/// Used as the transform algorithm for the PDF bytes, and also as the Encoding value when
		/// the v1.1 verification namespace is in use.
		/// </summary>
		private string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
		private const string pdfVersion1_3 = "%PDF-1.3";
		private const string pdfVersion1_4 = "%PDF-1.4";
        // .. envelopeNS - envelope namespace is set by the caller

		//private variables
		private string errorMessage = "";
        /// <summary>
        /// Derived from digestAlg in processData and written into every DigestMethod element.
        /// </summary>
        private string digestAlgUri = "";
        private DigestAlgs digestAlg;
        /// <summary>
        /// Holds a whole namespace attribute, such as xmlns:x="uri", which is pasted into elements
        /// as it is. createObjects extracts the bare URI from it.
        /// </summary>
        private string envelopeNS = "";

		//parameters of IPlugin
		private StringCollection dsObjects = new StringCollection();
		/// <summary>
		/// Output lists that createObjects fills in pairs, data item first and verification item
		/// second. The getters return these same instances, so a later SetData clears lists that
		/// callers still hold.
		/// </summary>
		private StringCollection dsManifests = new StringCollection();
		private StringCollection xadesDataObjectFormats = new StringCollection();
		private StringCollection dsReferences = new StringCollection();

		//other private variables
		private PdfObject data;
		/// <summary>
		/// Decoded PDF bytes. When conversion is requested they are replaced by the converted
		/// document, so hashes cover the converted file.
		/// </summary>
		private byte[] pdfData;
        private string pdfDataBase64String = "";

        /// <summary>
        /// Only EnvelopeNS20 changes the output here. Any other value, including the v1.0 and v1.1
        /// URIs, takes the manifest-based path.
        /// </summary>
        internal class EnvelopeNamespaces
        {
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

		//methods
		public PdfMain() { }

		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
		}

		/// <summary>
		/// A non-PdfObject argument makes the cast throw InvalidCastException, which is caught and
		/// reported as "SetData 10". The error text is reset first so stale messages do not
		/// survive.
		/// </summary>
		public bool SetData(object data, DigestAlgs digestAlg, string envelopeNS)
		{
			errorMessage = "";
			try
			{
                if (processData((PdfObject)data, digestAlg, envelopeNS))
					return true;
				else
					return false;
			}
			catch (Exception e)
			{
				errorMessage = "PdfMain.SetData 10: " + e.ToString();
				return false;
			}
		}

		public string TypeName
		{
			get
			{
				// The full name of PdfObject, the only type the casts in this class accept.
				return typeof(PdfObject).FullName;
			}
		}

		public string PluginVersion
		{
			get
			{
				Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();

				return thisExe.GetName().Version.ToString();
			}
		}

		/// <summary>
		/// Unlike SetData, this cast is not guarded: a wrong type throws to the caller.
		/// </summary>
		public string GetObjectId(object data)
		{
			return ((PdfObject)data).ObjectId;
		}

		public string GetObjectDescription(object data)
		{
			return ((PdfObject)data).ObjectDescription;
		}

		public StringCollection GetDSObjects()
		{
			return dsObjects;
		}

		public StringCollection GetDSManifests()
		{
			return dsManifests;
		}

		public StringCollection GetXadesDataObjectFormats()
		{
			return xadesDataObjectFormats;
		}

		public StringCollection GetDSReferences()
		{
			return dsReferences;
		}

		/// <summary>
		/// The collections are cleared before PDFNet starts, so a failed initialization or parse
		/// leaves them empty rather than holding the previous result.
		/// </summary>
		internal bool processData(PdfObject data, DigestAlgs digestAlg, string envelopeNS)
		{
			this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
			this.digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);
			this.data = data;
			dsObjects.Clear();
			dsManifests.Clear();
			xadesDataObjectFormats.Clear();
			dsReferences.Clear();

			try
			{
                PDFNet.Initialize(PdfHelper.GetLK());
			}
			catch (Exception e)
			{
				errorMessage = "PdfMain.ProcessData 1: " + e.ToString();
				return false;
			}

			PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);		 //this function is not thread-safe

			try
			{
				// parsePdf must succeed first, because createObjects reads pdfData and
				// pdfDataBase64String, which parsePdf sets.
				if (!parsePdf())
					return false;
				else
				{
					createObjects();
				}
			}
			catch (Exception e)
			{
				errorMessage = "PdfMain.ProcessData 100: " + e.ToString();
				return false;
			}

			return true;
		}

		private void createObjects()
		{
			// A new GUID on each call makes the manifest Ids, and the v2.0 reference Ids, unique
			// across calls for the same objectId.
			string validate_guid = Guid.NewGuid().ToString();

			//short names of PDF-Context XML element
			string objObjName = String.Format("{0}", data.ObjectId);
			string objObjData = "";
			string objVerName = String.Format("{0}VerificationObject", data.ObjectId);
			string objVerData = "";
			string manObjName = String.Format("Manifest{0}_{1}", objObjName, validate_guid);
			string manObjData = "";
			string manVerName = String.Format("Manifest{0}_{1}", objVerName, validate_guid);
			string manVerData = "";
			string refFormatData = "";
			string refVerData = "";
			string refObjectManifestId = "";
			string refObjectManifestData = "";
			string refVerificationManifestId = "";
			string refVerificationManifestData = "";

			int nsStart = envelopeNS.IndexOf('=');
			string envelopeNsUri = envelopeNS.Substring(nsStart + 2, envelopeNS.Length - nsStart - 3);
			// The choice also sets the Encoding of the data object and of its DataObjectFormat:
			// the Base64 URI for v1.1, the literal "base64" for v1.0.
			string verificationDataNS = envelopeNsUri == EnvelopeNamespaces.EnvelopeNS20 ? verificationDataNS11 : verificationDataNS10;

			// For objectId "doc1" and GUID g, v2.0 produces "Referencedoc1_g", while the other
			// envelopes produce "ReferenceManifestdoc1_g". The verification object gets the same
			// pattern with "VerificationObject" appended to the id.
			if (envelopeNsUri == EnvelopeNamespaces.EnvelopeNS20)
			{
				refObjectManifestId = String.Format("Reference{0}_{1}", objObjName, validate_guid);
				refVerificationManifestId = String.Format("Reference{0}_{1}", objVerName, validate_guid);
			}
			else
			{
				refObjectManifestId = String.Format("Reference{0}", manObjName);
				refVerificationManifestId = String.Format("Reference{0}", manVerName);
			}

			// This name is written into PDFAConformanceLevel, so a verifier can learn which PDF/A
			// level was checked.
			string pdfRefName = PdfHelper.GetPdfNetConformanceLevelName(data.ReqLevel);

			//------------DataObject ---------------
			objObjData = "<ds:Object Encoding=\"" +
                (verificationDataNS == verificationDataNS11 ? b64AlgUri : "base64") + "\" Id=\"" + objObjName + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">" +
				XmlHelper.FormatBase64(pdfDataBase64String) + "</ds:Object>";

			//------------VerificationOnject ---------------
			objVerData = "<ds:Object Id=\"" + objVerName + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
			// DataTarget points at the Id of the data object, linking the verification record to
			// the PDF it describes.
			objVerData = objVerData + "<PDFVerificationData xmlns=\"" + verificationDataNS + "\" DataTarget=\"#" + objObjName + "\">";
			objVerData = objVerData + "<PDFAConformanceLevel>" + pdfRefName + "</PDFAConformanceLevel>";
			objVerData = objVerData + "</PDFVerificationData></ds:Object>";


			//------------Hash for Manifests ---------------
			string dataHash = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(pdfData, digestAlg));
			// The verification object is canonicalized before hashing, matching the C14N transform
			// declared for its reference.
			string verificationHash = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(objVerData), digestAlg));

			// Manifests are built only for envelopes other than v2.0. In v2.0 the references point
			// straight at the objects.
			if (envelopeNsUri != EnvelopeNamespaces.EnvelopeNS20)
			{
				//------------DataManifest ---------------
				manObjData = "<ds:Manifest Id=\"" + manObjName + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
				manObjData = manObjData + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" +
					objObjName + "\">";
				manObjData = manObjData + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
				manObjData = manObjData + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" +
					dataHash + "</ds:DigestValue></ds:Reference></ds:Manifest>";

				//------------VerificationManifest ---------------
				manVerData = "<ds:Manifest Id=\"" + manVerName + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
				manVerData = manVerData + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" +
					objVerName + "\">";
				manVerData = manVerData + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri +
					"\" /></ds:Transforms>";
				manVerData = manVerData + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" +
					verificationHash + "</ds:DigestValue></ds:Reference></ds:Manifest>";
			}

			//------------DataObjectFormat ---------------
			StringWriter strWr1 = new StringWriter();
			// XmlTextWriter escapes the description and identifier text, unlike the string
			// concatenation used for the other fragments. ObjectReference targets the reference
			// Id, not the object Id.
			XmlTextWriter writer1 = new XmlTextWriter(strWr1);
			writer1.WriteStartElement("xades:DataObjectFormat");
			writer1.WriteAttributeString("ObjectReference", "#" + refObjectManifestId);
			writer1.WriteElementString("xades:Description", data.ObjectDescription);
			writer1.WriteStartElement("xades:ObjectIdentifier");
			writer1.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
			writer1.WriteEndElement();
			writer1.WriteElementString("xades:MimeType", "application/pdf");
			writer1.WriteElementString("xades:Encoding",
				verificationDataNS == verificationDataNS11 ? b64AlgUri : "base64");
			writer1.WriteEndElement();
			writer1.Close();
			refFormatData = strWr1.ToString();

			//------------VerificationObjectFormat ---------------
			StringWriter strWr2 = new StringWriter();
			XmlTextWriter writer2 = new XmlTextWriter(strWr2);
			writer2.WriteStartElement("xades:DataObjectFormat");
			writer2.WriteAttributeString("ObjectReference", "#" + refVerificationManifestId);
			// The verification format gets a fixed text prefix, uses the verification namespace as
			// its identifier and has no Encoding element.
			writer2.WriteElementString("xades:Description", "Verifikacne data pre: " + data.ObjectDescription);
			writer2.WriteStartElement("xades:ObjectIdentifier");
			writer2.WriteElementString("xades:Identifier", verificationDataNS);
			writer2.WriteEndElement();
			writer2.WriteElementString("xades:MimeType", "application/xml");
			writer2.WriteEndElement();
			writer2.Close();
			refVerData = strWr2.ToString();

			//------------Ref to DataManifest ---------------
			if (envelopeNsUri != EnvelopeNamespaces.EnvelopeNS20)
			{
				// The signed reference digests the canonicalized manifest, which itself carries
				// dataHash, so the PDF is covered through two links.
				refObjectManifestData = "<ds:Reference Id=\"" + refObjectManifestId +
					"\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manObjName + "\">";
				refObjectManifestData = refObjectManifestData + "<ds:Transforms><ds:Transform Algorithm=\"" +
					XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
				refObjectManifestData = refObjectManifestData + "<ds:DigestMethod Algorithm=\"" +
					digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(
                    XmlHelper.Canonicalize(manObjData), digestAlg)) + "</ds:DigestValue></ds:Reference>";

				//------------Ref to VerificationManifest ---------------
				refVerificationManifestData = "<ds:Reference Id=\"" + refVerificationManifestId +
					"\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manVerName + "\">";
				refVerificationManifestData = refVerificationManifestData + "<ds:Transforms><ds:Transform Algorithm=\"" +
					XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
				refVerificationManifestData = refVerificationManifestData + "<ds:DigestMethod Algorithm=\"" +
					digestAlgUri + "\" /><ds:DigestValue>" +
					XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(manVerData), digestAlg)) +
					"</ds:DigestValue></ds:Reference>";
			}
			else
			{
				// In v2.0 the references reuse dataHash and verificationHash directly, because
				// there is no manifest in between.
				refObjectManifestData = "<ds:Reference Id=\"" + refObjectManifestId +
					"\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + objObjName + "\">";
				refObjectManifestData = refObjectManifestData + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
				refObjectManifestData = refObjectManifestData + "<ds:DigestMethod Algorithm=\"" +
					digestAlgUri + "\" /><ds:DigestValue>" + dataHash + "</ds:DigestValue></ds:Reference>";

				//------------Ref to VerificationManifest ---------------
				refVerificationManifestData = "<ds:Reference Id=\"" + refVerificationManifestId +
					"\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + objVerName + "\">";
				refVerificationManifestData = refVerificationManifestData + "<ds:Transforms><ds:Transform Algorithm=\"" +
					XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
				refVerificationManifestData = refVerificationManifestData + "<ds:DigestMethod Algorithm=\"" +
					digestAlgUri + "\" /><ds:DigestValue>" + verificationHash + "</ds:DigestValue></ds:Reference>";
			}


			// Adding in the same data-then-verification order in every list keeps index 0 and
			// index 1 matching across the collections.
			dsObjects.Add(objObjData);
			dsObjects.Add(objVerData);

			if (envelopeNsUri != EnvelopeNamespaces.EnvelopeNS20)
			{
				dsManifests.Add(manObjData);
				dsManifests.Add(manVerData);
			}

			xadesDataObjectFormats.Add(refFormatData);
			xadesDataObjectFormats.Add(refVerData);

			dsReferences.Add(refObjectManifestData);
			dsReferences.Add(refVerificationManifestData);
		}

		/// <summary>
		/// Two paths. With no required level, the original Base64 is kept and the header must be
		/// 1.3 or 1.4, and the method returns before the re-encoding at the end. Otherwise the
		/// password is applied, the PDF is optionally converted, the header must be exactly 1.4 and
		/// the result is checked for PDF/A compliance.
		/// </summary>
		private bool parsePdf()
		{
			try
			{
				pdfData = Convert.FromBase64String(data.SourcePdfBase64);

				if (data.ReqLevel == RequiredConformanceLevel.e_None)
				{
					pdfDataBase64String = data.SourcePdfBase64;
					PDFDoc doc1 = new PDFDoc(pdfData, pdfData.Length);
					if ((doc1.GetSDFDoc().GetHeader() != pdfVersion1_3) && (doc1.GetSDFDoc().GetHeader() != pdfVersion1_4))
					{
						errorMessage = "PdfMain.parsePdf 0.1: Invalid pdf version - " + doc1.GetSDFDoc().GetHeader();
						return false;
					}
					return true;
				}
				else
				{
					pdftron.PDF.PDFA.PDFACompliance.Conformance conformanceLevel = PdfHelper.GetPdfNetConformanceLevel(data.ReqLevel);
                    pdftron.PDF.PDFA.PDFACompliance pdfACompliance = null;
					PDFDoc doc = new PDFDoc(pdfData, pdfData.Length);

					// A blank password skips the security handler. A non-blank one that the
					// handler rejects stops parsing.
					if (!isStringNullOrEmpty(data.Password) && (!(doc.InitStdSecurityHandler(data.Password))))
					{
						//This means the standard security handler cant be inited - probably invalid Password
						errorMessage = "PdfMain.parsePdf 0.5: InitStdSecurityHandler with password failed.";
						return false;
					}

					if (data.Convert == true)
					{
						// Conversion replaces pdfData with the saved output, and the document is
						// reopened so the header check sees the converted file.
						pdfACompliance = new PDFACompliance(true, pdfData, data.Password, conformanceLevel, null, 0, false);

						pdfData = pdfACompliance.SaveAs(true);
                        pdfACompliance.Dispose();

                        doc = new PDFDoc(pdfData, pdfData.Length);
					}

                    //Check the pdf version
                    if (doc.GetSDFDoc().GetHeader() != pdfVersion1_4)
                    {
                        errorMessage = "PdfVisualizer.parsePdf 0.6: Invalid pdf version - " + doc.GetSDFDoc().GetHeader();
                        return false;
                    }

					// This second compliance object checks the current bytes, which are the
					// converted ones when conversion ran.
					pdfACompliance = new PDFACompliance(false, pdfData, data.Password, conformanceLevel, null, 0, false);

					int errorCount = pdfACompliance.GetErrorCount();

					if (errorCount != 0)
					{
						StringBuilder resultMessage = new StringBuilder();
						resultMessage.Append("Invalid pdf data according to PdfACompliance level " + conformanceLevel.ToString());
						resultMessage.Append(Environment.NewLine);

						// Each error adds a line such as " - e_PDFA<code>: <message>.", under a
						// heading that names the conformance level.
						for (int i = 0; i < errorCount; i++)
						{
							PDFACompliance.ErrorCode errorCode = pdfACompliance.GetError(i);

							resultMessage.AppendFormat(" - e_PDFA{0}: {1}.",
								 errorCode, PDFACompliance.GetPDFAErrorMessage(errorCode));

							resultMessage.Append(Environment.NewLine);
						}

						errorMessage = "PdfMain.parsePdf 1: " + resultMessage.ToString();
					}

					//important to dispose native C++ objects
					pdfACompliance.Dispose();

					// The return comes after Dispose, so the native compliance object is released
					// even when errors were found.
					if (errorCount != 0)
						return false;
				}
			}
			catch (Exception e)
			{
				errorMessage = "PdfMain.parsePdf 20: " + e.ToString();
				return false;
			}

			// Re-encodes from pdfData, so the embedded Base64 matches the possibly converted bytes
			// that were hashed.
			pdfDataBase64String = Convert.ToBase64String(pdfData);
			return true;
		}

		/// <summary>
		/// Null, empty and whitespace-only strings all count as empty.
		/// </summary>
		private bool isStringNullOrEmpty(string str)
		{
			if (str == null)
				return true;

			if (str.Trim().Length == 0)
				return true;

			return false;
		}
	}//class
}//namespace
