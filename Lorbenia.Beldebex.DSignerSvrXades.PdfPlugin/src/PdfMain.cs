/*
 * Turns one PdfObject into the XML-DSig fragments a XAdES envelope needs: the PDF as a base64
 * ds:Object, a verification-data ds:Object, and matching ds:Manifest, xades:DataObjectFormat and
 * ds:Reference strings. SetData calls processData, which stores the inputs, clears the four result
 * collections, initializes PDFNet, then runs parsePdf and createObjects in that order. parsePdf
 * fills pdfData and pdfDataBase64String, and createObjects hashes and embeds those fields. The
 * envelope namespace decides the reference layout: v2.0 references the objects directly, and older
 * namespaces reference them through manifests. Callers read the results through the Get* methods
 * and the failure text through ErrorMessage.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;
using pdftron;

using pdftron.PDF;
using pdftron.PDF.PDFA;
using PDFACompliance = pdftron.PDF.PDFA.PDFACompliance;

using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using Core = Lorbenia.Beldebex.DSignerSvrXades.Core;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    [PluginDescription("DSignerSvrXades Pdf plugin.")]
    public class PdfMain : IPlugin
    {
        #region Constants
        
        /// <summary>
        /// Envelope namespace URIs compared with the URI extracted from the envelopeNS argument;
        /// only EnvelopeNS20 changes behaviour.
        /// </summary>
        internal class EnvelopeNamespaces
        {
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }
        
        string dsNS = "http://www.w3.org/2000/09/xmldsig#";

        /// <summary>
        /// Namespace of the PDFVerificationData element: v1.1 is used with the v2.0 envelope and
        /// v1.0 with every other envelope.
        /// </summary>
        string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_pdf/v1.0";
        string verificationDataNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_pdf/v1.1";

        /// <summary>
        /// Used both as the ds:Transform algorithm on PDF references and, under v1.1 verification
        /// data, as the Encoding value in place of the plain word "base64".
        /// </summary>
        string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";

        #endregion
        
        #region Instance members
        
        string digestAlgUri = "";
        string envelopeNS = "";
        string errorMessage = "";

        /// <summary>
        /// Result fragments filled by createObjects, main PDF entry first and verification entry
        /// second; dsManifests stays empty for the v2.0 envelope.
        /// </summary>
        StringCollection dsObjects = new StringCollection();
        StringCollection dsManifests = new StringCollection();
        StringCollection xadesDataObjectFormats = new StringCollection();
        StringCollection dsReferences = new StringCollection();
        
        /// <summary>
        /// Base64 of the bytes actually embedded, which are the converted bytes when PDF/A
        /// conversion ran; set by parsePdf and read by createObjects.
        /// </summary>
        string pdfDataBase64String = "";
        Core.DigestAlgs digestAlg;
                
        PdfObject data;
        /// <summary>
        /// Raw PDF bytes that are digested; parsePdf replaces them with the converted output when
        /// conversion is requested.
        /// </summary>
        byte[] pdfData;

        /// <summary>
        /// Exact header strings compared with the document header; e_None accepts either one and
        /// PDF/A levels accept only 1.4.
        /// </summary>
        const string pdfVersion1_3 = "%PDF-1.3";
        const string pdfVersion1_4 = "%PDF-1.4";

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }
        
        /// <summary>
        /// Any exception, including an InvalidCastException when data is not a PdfObject, is caught
        /// and reported as false with the message in ErrorMessage.
        /// </summary>
        public bool SetData(object data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            // Reset first so ErrorMessage only describes the current call.
            errorMessage = "";
            try
            {
                if (!processData((PdfObject)data, digestAlg, envelopeNS))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = "PdfMain.SetData 10: " + ex.ToString();
                return false;
            }
        }
        
        /// <summary>
        /// Full name of the only data type this plugin accepts, since SetData and the Get* helpers
        /// cast to PdfObject.
        /// </summary>
        public string TypeName
        {
            get
            {
                return typeof(PdfObject).FullName;
            }
        }
        
        public string PluginVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        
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
            return this.dsObjects;
        }
        
        public StringCollection GetDSManifests()
        {
            return this.dsManifests;
        }
        
        public StringCollection GetXadesDataObjectFormats()
        {
            return this.xadesDataObjectFormats;
        }
        
        public StringCollection GetDSReferences()
        {
            return this.dsReferences;
        }
        
        #endregion
        #region Internal and private members
        
        /// <summary>
        /// Returns false with errorMessage set when initialization or parsing fails; true means all
        /// four collections hold the new fragments.
        /// </summary>
        internal bool processData(PdfObject data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            this.data = data;

            // Cleared before any work, so a failed call leaves no fragments from an earlier call.
            this.dsObjects.Clear();
            this.dsManifests.Clear();
            this.xadesDataObjectFormats.Clear();
            this.dsReferences.Clear();

            try
            {
                // Initialization failures are reported separately from parsing failures.
                PDFNet.Initialize(PdfPlugin.GetLK());
            }
            catch (Exception ex)
            {
                errorMessage = "PdfMain.ProcessData 1: " + ex.ToString();
                return false;
            }
            PDFNet.SetColorManagement(PDFNet.CMSType.e_lcms);

            try
            {
                if (!parsePdf())
                {
                    return false;
                }

                createObjects();
            }
            catch (Exception ex)
            {
                errorMessage = "PdfMain.ProcessData 100: " + ex.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds every fragment as a string and adds them to the collections only at the end.
        /// Digests over manifests are taken after each manifest string is complete.
        /// </summary>
        void createObjects()
        {
            // The GUID suffix keeps manifest and reference ids unique per call, and it ties the
            // main and verification ids of the same call together.
            string mainManifestId = System.Guid.NewGuid().ToString();

            string mainObject = "";
            string strObjectId = string.Format("{0}", data.ObjectId);
            string strManifestId = "";

            string verificationObject = "";
            string verificationObjectId = string.Format("{0}VerificationObject", data.ObjectId);
            string verificationObjectManifestId = "";

            string manifestId = string.Format("Manifest{0}_{1}", strObjectId, mainManifestId);
            string manifest = "";

            string verificationManifestId = string.Format("Manifest{0}_{1}", verificationObjectId, mainManifestId);
            string verificationManifest = "";

            string mainObjRefXml = "";
            string mainObjFormatXml = "";
            string mainObjReferenceId = "";
            string verificationObjRefXml = "";
            string verificationObjFormatXml = "";
            string verificationObjReferenceId = "";

            // envelopeNS must have the form xmlns="uri". The URI is taken from two characters
            // after '=' up to the last character. For example, xmlns="abc" has '=' at index 5, so
            // Substring(7, 11-5-3) gives "abc".
            int endIndex = envelopeNS.IndexOf('=');
            string ns = envelopeNS.Substring(endIndex + 2, envelopeNS.Length - endIndex - 3);

            string verificationNS = ns == EnvelopeNamespaces.EnvelopeNS20 ? verificationDataNS11 : verificationDataNS10;

            // With v2.0 the reference ids derive from the object ids. Otherwise they derive from
            // the manifest ids, because those references point at manifests.
            if(ns == EnvelopeNamespaces.EnvelopeNS20)
            {
                mainObjReferenceId = string.Format("Reference{0}_{1}", strObjectId, mainManifestId);
                verificationObjReferenceId = string.Format("Reference{0}_{1}", verificationObjectId, mainManifestId);
            }
            else
            {
                mainObjReferenceId = string.Format("Reference{0}", manifestId);
                verificationObjReferenceId = string.Format("Reference{0}", verificationManifestId);
            }

            // desired conformance level
            string desVerLevel = "";
            // The text chosen here becomes the PDFAConformanceLevel element value; the switch
            // covers all three enum values.
            switch(data.ReqLevel)
            {
                case RequiredConformanceLevel.e_None:
                    desVerLevel = "No_PDF/A-1_Conformance";
                    break;
                case RequiredConformanceLevel.e_Level1A:
                    desVerLevel = "PDF/A-1_LevelAConformance";
                    break;
                case RequiredConformanceLevel.e_Level1B:
                    desVerLevel = "PDF/A-1_LevelBConformance";
                    break;
            }

            // The envelope namespace declaration is repeated on each fragment so each can be
            // canonicalized and digested on its own.
            mainObject = "<ds:Object " +
                "Encoding=\"" + (verificationNS == verificationDataNS11 ? b64AlgUri : "base64") + "\" " +
                "Id=\"" + strObjectId + "\" " +
                "xmlns:ds=\"" + dsNS + "\" " +
                envelopeNS +
                ">" +
                Core.FormatBase64(pdfDataBase64String) +
                "</ds:Object>";
            
            // DataTarget points back to the main object's id, which links the verification data to
            // the PDF it describes.
            verificationObject = "<ds:Object Id=\"" + verificationObjectId + "\" " +
                "xmlns:ds=\"" + dsNS + "\" " +
                envelopeNS + ">";
            verificationObject += "<PDFVerificationData " +
                "xmlns=\"" + verificationNS + "\" " +
                "DataTarget=\"#" + strObjectId + "\">";
            verificationObject += "<PDFAConformanceLevel>" + desVerLevel + "</PDFAConformanceLevel>";
            verificationObject += "</PDFVerificationData>";
            verificationObject += "</ds:Object>";

            // The digest is over the decoded PDF bytes rather than the base64 text, which matches
            // the base64 transform declared on references to the main object.
            string base64DigestValue = Core.FormatBase64(
                Core.ComputeDigest(pdfData, digestAlg));

            // Hashes the canonicalized verification object string, consistent with the C14N
            // transform declared on its references.
            string castorDigestValue = Core.ComputeDigest(
                Core.Canonicalize(verificationObject), digestAlg);

            // Pre-v2.0 layout: each object is hashed inside its own manifest, and the signed
            // references then hash the manifests.
            if (ns != EnvelopeNamespaces.EnvelopeNS20)
            {
                manifest = "<ds:Manifest " +
                    "Id=\"" + manifestId + "\" " +
                    "xmlns:ds=\"" + dsNS + "\" " +
                    envelopeNS + ">";
                // dokument
                manifest += "<ds:Reference " +
                    "Type=\"http://www.w3.org/2000/09/xmldsig#Object\" " +
                    "URI=\"#" + strObjectId + "\">";
                manifest += "<ds:Transforms>";
                manifest += "<ds:Transform Algorithm=\"" + b64AlgUri + "\" />";
                manifest += "</ds:Transforms>";
                manifest += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />";
                manifest += "<ds:DigestValue>" + base64DigestValue + "</ds:DigestValue></ds:Reference>";
                manifest += "</ds:Manifest>";

                // verifikacne data
                verificationManifest = "<ds:Manifest Id=\"" + verificationManifestId + "\" " +
                    "xmlns:ds=\"" + dsNS + "\" " +
                    envelopeNS + ">";
                verificationManifest += "<ds:Reference " +
                    "Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verificationObjectId + "\">";
                verificationManifest += "<ds:Transforms>";
                verificationManifest += "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
                verificationManifest += "</ds:Transforms>";
                verificationManifest += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />";
                verificationManifest += "<ds:DigestValue>" + castorDigestValue + "</ds:DigestValue></ds:Reference>";
                verificationManifest += "</ds:Manifest>";
            }

            // XmlTextWriter escapes the description and identifier text, unlike the
            // string-concatenated fragments.
            StringWriter objFormatStrWriter = new StringWriter();
            XmlTextWriter objFormatWriter = new XmlTextWriter(objFormatStrWriter);
            objFormatWriter.WriteStartElement("xades:DataObjectFormat");
            objFormatWriter.WriteAttributeString("ObjectReference", "#" + mainObjReferenceId);
            objFormatWriter.WriteElementString("xades:Description", data.ObjectDescription);
            objFormatWriter.WriteStartElement("xades:ObjectIdentifier");
            objFormatWriter.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
            objFormatWriter.WriteEndElement();
            objFormatWriter.WriteElementString("xades:MimeType", "application/pdf");
            // Uses the same encoding choice as the main ds:Object, so the format description
            // matches the object.
            objFormatWriter.WriteElementString("xades:Encoding", verificationNS == verificationDataNS11 ? b64AlgUri : "base64");
            objFormatWriter.WriteEndElement();
            objFormatWriter.Close();
            mainObjFormatXml = objFormatStrWriter.ToString();

            // Verification-data format: it has no Encoding element and uses the verification
            // namespace as its identifier.
            StringWriter verObjFormatStrWriter = new StringWriter();
            XmlTextWriter verObjFormatWriter = new XmlTextWriter(verObjFormatStrWriter);
            verObjFormatWriter.WriteStartElement("xades:DataObjectFormat");
            verObjFormatWriter.WriteAttributeString("ObjectReference", "#" + verificationObjReferenceId);
            verObjFormatWriter.WriteElementString("xades:Description", "Verifikacne data pre: " + data.ObjectDescription);
            verObjFormatWriter.WriteStartElement("xades:ObjectIdentifier");
            verObjFormatWriter.WriteElementString("xades:Identifier", verificationNS);
            verObjFormatWriter.WriteEndElement();
            verObjFormatWriter.WriteElementString("xades:MimeType", "application/xml");
            verObjFormatWriter.WriteEndElement();
            verObjFormatWriter.Close();
            verificationObjFormatXml = verObjFormatStrWriter.ToString();
            
            // Pre-v2.0 references point at manifests (Type ...#Manifest), so each digest is over a
            // canonicalized manifest built above.
            if (ns != EnvelopeNamespaces.EnvelopeNS20)
            {
                mainObjRefXml = "<ds:Reference " +
                    "Id=\"" + mainObjReferenceId + "\" " +
                    "Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" " +
                    "URI=\"#" + manifestId + "\">";
                mainObjRefXml += "<ds:Transforms>";
                mainObjRefXml += "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
                mainObjRefXml += "</ds:Transforms>";
                mainObjRefXml += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />";
                mainObjRefXml += "<ds:DigestValue>" + Core.ComputeDigest(
                    Core.Canonicalize(manifest), digestAlg) + "</ds:DigestValue></ds:Reference>";

                verificationObjRefXml = "<ds:Reference " +
                    "Id=\"" + verificationObjReferenceId + "\" " +
                    "Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + verificationManifestId + "\">";
                verificationObjRefXml += "<ds:Transforms>";
                verificationObjRefXml += "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
                verificationObjRefXml += "</ds:Transforms>";
                verificationObjRefXml += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />";
                verificationObjRefXml += "<ds:DigestValue>" + Core.ComputeDigest(
                    Core.Canonicalize(verificationManifest), digestAlg) + "</ds:DigestValue></ds:Reference>";
            }
            else
            {
                // v2.0 references point at the objects directly and reuse the digests computed for
                // the manifests' layout.
                mainObjRefXml = "<ds:Reference Id=\"" + mainObjReferenceId + "\" " +
                    "Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + strObjectId + "\">";
                mainObjRefXml += "<ds:Transforms>";
                mainObjRefXml += "<ds:Transform Algorithm=\"" + b64AlgUri + "\" />";
                mainObjRefXml += "</ds:Transforms>";
                mainObjRefXml += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />";
                mainObjRefXml += "<ds:DigestValue>" + base64DigestValue + "</ds:DigestValue></ds:Reference>";

                verificationObjRefXml = "<ds:Reference Id=\"" + verificationObjReferenceId + "\" " +
                    "Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verificationObjectId + "\">";
                verificationObjRefXml += "<ds:Transforms>";
                verificationObjRefXml += "<ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
                verificationObjRefXml += "</ds:Transforms>";
                verificationObjRefXml += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" />";
                verificationObjRefXml += "<ds:DigestValue>" + castorDigestValue + "</ds:DigestValue></ds:Reference>";
            }

            // Insertion order pairs entries across collections: index 0 is the PDF and index 1 is
            // its verification data.
            this.dsObjects.Add(mainObject);
            this.dsObjects.Add(verificationObject);

            if (ns != EnvelopeNamespaces.EnvelopeNS20)
            {
                this.dsManifests.Add(manifest);
                this.dsManifests.Add(verificationManifest);
            }

            this.xadesDataObjectFormats.Add(mainObjFormatXml);
            this.xadesDataObjectFormats.Add(verificationObjFormatXml);
            
            this.dsReferences.Add(mainObjRefXml);
            this.dsReferences.Add(verificationObjRefXml);
        }
        
        /// <summary>
        /// Decodes and checks the source PDF, and for PDF/A levels can also convert it. Returns
        /// false with errorMessage set on any rejection or exception.
        /// </summary>
        private bool parsePdf()
        {
            try
            {
                // Invalid base64 throws FormatException, which the catch turns into a false
                // result.
                pdfData = Convert.FromBase64String(data.SourcePdfBase64);

                // Without a PDF/A requirement the source is embedded unchanged. Only the header is
                // checked, and the method returns before the final base64 re-encoding.
                if (data.ReqLevel == RequiredConformanceLevel.e_None)
                {
                    pdfDataBase64String = data.SourcePdfBase64;

                    PDFDoc modp_doc = new PDFDoc(pdfData, pdfData.Length);
                    if (modp_doc.GetSDFDoc().GetHeader() != pdfVersion1_3
                        && modp_doc.GetSDFDoc().GetHeader() != pdfVersion1_4)
                    {
                        this.errorMessage = "PdfMain.parsePdf 0.1: Invalid pdf version - "
                            + modp_doc.GetSDFDoc().GetHeader();
                        return false;
                    }
                    return true;
                }
                else
                {
                    // The default is unused, because the switch sets a value for both PDF/A levels
                    // that reach this branch.
                    PDFACompliance.Conformance check_level = PDFACompliance.Conformance.e_Level1B;

                    switch (data.ReqLevel)
                    {
                        case RequiredConformanceLevel.e_Level1A:
                            check_level = PDFACompliance.Conformance.e_Level1A;
                            break;
                        case RequiredConformanceLevel.e_Level1B:
                            check_level = PDFACompliance.Conformance.e_Level1B;
                            break;
                    }

                    PDFACompliance pdfaComp = null;
                    PDFDoc modp_doc = new PDFDoc(pdfData, pdfData.Length);

                    // Whitespace-only passwords count as absent, so no security handler is set up
                    // for them.
                    if (!isStringNullOrEmpty(data.Password))
                    {
                        if (!modp_doc.InitStdSecurityHandler(data.Password))
                        {
                            this.errorMessage = "PdfMain.parsePdf 0.5: InitStdSecurityHandler with password failed.";
                            return false;
                        }
                    }

                    // Conversion runs before the version check, so the check and compliance test
                    // apply to the converted bytes.
                    if (data.Convert)
                    {
                        pdfaComp = new PDFACompliance(true,
                            pdfData, data.Password, check_level, null, 0, false);

                        // pdfData now holds the converted file, which later steps digest and
                        // embed.
                        pdfData = pdfaComp.SaveAs(true);

                        pdfaComp.Dispose();

                        // Reopened so the header check reads the converted document instead of the
                        // source.
                        modp_doc = new PDFDoc(pdfData, pdfData.Length);
                    }

                    // PDF/A levels require exactly "%PDF-1.4"; the 1.3 header accepted for e_None
                    // is rejected here.
                    if (modp_doc.GetSDFDoc().GetHeader() != pdfVersion1_4)
                    {
                        this.errorMessage = "PdfVisualizer.parsePdf 0.6: Invalid pdf version - "
                            + modp_doc.GetSDFDoc().GetHeader();
                        return false;
                    }

                    // Second compliance object in validation mode over the current bytes; any
                    // reported error rejects the document.
                    pdfaComp = new PDFACompliance(false,
                        pdfData, data.Password, check_level, null, 0, false);

                    int errCount = pdfaComp.GetErrorCount();
                    // Lists every error code and message on its own line so the caller sees all
                    // violations, not just the first.
                    if (errCount != 0)
                    {
                        StringBuilder strBld = new StringBuilder();
                        strBld.Append("Invalid pdf data according to PdfACompliance level " 
                            + check_level.ToString());
                        strBld.Append(Environment.NewLine);
                        for (int i = 0; i < errCount; i++)
                        {
                            PDFACompliance.ErrorCode code = pdfaComp.GetError(i);
                            strBld.AppendFormat(" - e_PDFA{0}: {1}.",
                                code, PDFACompliance.GetPDFAErrorMessage(code));
                            strBld.Append(Environment.NewLine);
                        }
                        errorMessage = "PdfMain.parsePdf 1: " + strBld.ToString();
                    }
                    // Disposed before the error check returns, so the object is released whether
                    // or not validation failed.
                    pdfaComp.Dispose();
                    if (errCount != 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.errorMessage = "PdfMain.parsePdf 20: " + ex.ToString();
                return false;
            }

            // Reached only on the PDF/A path; re-encodes pdfData because conversion may have
            // changed it.
            pdfDataBase64String = Convert.ToBase64String(pdfData);
            return true;
        }

        /// <summary>
        /// Unlike string.IsNullOrEmpty, this also treats whitespace-only strings as empty.
        /// </summary>
        private bool isStringNullOrEmpty(string str)
        {
            if (str == null)
            {
                return true;
            }
            if (str.Trim().Length == 0)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
