/*
 * Builds a WPF viewer control for a signed object from its MIME category, and assembles the
 * candidate XSLT visualizations used for the XML categories. CreateVisualizer classifies the MIME
 * type and tries a viewer for that type. For the XML categories it first picks one entry with
 * SelectBestVisualization from the list the item supplies. Any failure, or a category with no
 * case, ends in a FileOpenView. BuildVisualizations finds where the stylesheet comes from: the
 * parsed signature document, the authorized object's validation data, or the root namespace of an
 * unauthorized object. It then fills the list from the cache service and, if that yields nothing,
 * from local HTML and TXT cache files, marking entries whose stylesheet digest verifies as signed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.WPF.Models;
using ViewerControls;

namespace Lorbenia.Beldebex.DViewerCore.WPF.Visualizers
{
    internal sealed partial class Tools
    {
        /// <summary>
        /// Shared by all the static methods; each branch logs the object id and the outcome here.
        /// </summary>
        private static readonly ILogger _Logger = LoggerFactory.GetLogger(typeof(Tools).FullName);

        /// <summary>
        /// Never returns null. Either a type-specific viewer that reported success is returned, or
        /// every failure path replaces it with a FileOpenView built from the raw bytes.
        /// </summary>
        public static System.Windows.Controls.UserControl CreateVisualizer(SignedObjectItem e)
        {
            System.Windows.Controls.UserControl control = null;
            // Categories with no case below leave ok false, so they go straight to the file
            // fallback.
            MimeCategory type = MimeClassifier.Parse(e.MimeType);
            _Logger.Info("Identify visualization for ObjectId: " + e.ObjectId + ", MimeType: " + e.MimeType + ", Type: " + type.ToString());

            // Starts false so that a missing case, a null visualization or a viewer that rejects
            // its input all reach the same fallback.
            bool ok = false;
            switch (type)
            {
                case MimeCategory.TEXT:
                    control = new TextViewer();
                    // The bytes are always decoded as UTF-8, whatever charset the MIME type may
                    // declare.
                    ok = ((TextViewer)control).SetText(System.Text.Encoding.UTF8.GetString(e.Data));
                    if (!ok)
                    {
                        _Logger.Error("SignedId: " + e.ObjectId + ", Cannot Convert to Html: " + ((TextViewer)control).GetError());
                    }
                    break;
                case MimeCategory.IMAGE:
                    control = new ImageViewer();
                    ok = ((ImageViewer)control).LoadImage(e.Data);
                    if (!ok)
                    {
                        _Logger.Error("SignedId: " + e.ObjectId + ", Cannot Convert to Html: " + ((ImageViewer)control).GetErrorMessage());
                    }
                    break;
                case MimeCategory.PDF:
                    control = new PdfViewerControl();
                    ok = ((PdfViewerControl)control).OpenDocument(e.Data, null);
                    if (!ok)
                    {
                        _Logger.Error("SignedId: " + e.ObjectId + ", Cannot Convert to Pdf: " + ((PdfViewerControl)control).GetErrorMessage());
                    }
                    break;
                case MimeCategory.BELDEBEX_XML_TEXT:
                case MimeCategory.BELDEBEX_XML_TEXT_AUG:
                case MimeCategory.BELDEBEX_XML_BINARY:
                    // The three XML categories share one path. If the selection returns null, no
                    // control is built here and the fallback below handles the item.
                    VisualizationResult vInfo = SelectBestVisualization(e.GetVisualizers());
                    if (vInfo != null)
                    {
                        // Both transform controls take the document as text, paired with the
                        // stylesheet held in Content.
                        string data = System.Text.Encoding.UTF8.GetString(e.Data);
                        // OutputFormat has only TXT and HTML, so for a selected entry exactly one
                        // of these two controls is created.
                        if (vInfo.Format == VisualizationResult.OutputFormat.TXT)
                        {
                            control = new XmlTransformView();
                            ok = ((XmlTransformView)control).TryTransform(data, vInfo.Content);
                            if (!ok)
                            {
                                _Logger.Error("SignedId: " + e.ObjectId + ", DType: " + vInfo.Format.ToString() + ", Cannot Convert to Xml: " + ((XmlTransformView)control).GetErrorMessage());
                            }
                        }
                        else if (vInfo.Format == VisualizationResult.OutputFormat.HTML)
                        {
                            control = new XslPreviewControl();
                            ok = ((XslPreviewControl)control).ValidateXmlPair(data, vInfo.Content);
                            if (!ok)
                            {
                                _Logger.Error("SignedId: " + e.ObjectId + ", DType: " + vInfo.Format.ToString() + ", Cannot Convert to HTML: " + ((XslPreviewControl)control).GetLastError());
                            }
                        }
                    }
                    break;
            }

            // A control created above whose load failed is discarded here and replaced, so the
            // caller gets one working view.
            if (!ok)
            {
                string mType = e.MimeType;
                // Binary XML content is handed to the file view with the PDF MIME type instead of
                // the declared one, so it opens as a PDF.
                if (type == MimeCategory.BELDEBEX_XML_BINARY)
                {
                    mType = MIMETypeExtensions.PDFMIMEType;
                }

                control = new FileOpenView();
                ((FileOpenView)control).LoadFile(e.Data, e.ObjectId, mType);
            }

            return control;
        }

        internal sealed partial class VisualizationResult
        {
            /// <summary>
            /// Chooses the control in CreateVisualizer: TXT goes to XmlTransformView, HTML goes to
            /// XslPreviewControl.
            /// </summary>
            public enum OutputFormat
            {
                TXT,
                HTML,
            }

            /// <summary>
            /// For verified stylesheets this comes from the source's declared type; otherwise from
            /// cache metadata, the stylesheet's output method or the local file extension.
            /// </summary>
            public OutputFormat Format;
            /// <summary>
            /// Compared case-insensitively with "sign" during selection. Entries from local files
            /// and from non-enveloped signature documents set it to an empty string.
            /// </summary>
            public string Destination;
            /// <summary>
            /// Stylesheet text paired with the document data when the viewer is built.
            /// </summary>
            public string Content;
            /// <summary>
            /// True when the stylesheet's digest verified, and always true for the single entry
            /// taken from a non-enveloped signature document.
            /// </summary>
            public bool IsSigned;
        }

        /// <summary>
        /// Returns null for a null or empty list. A single entry is returned as is. Otherwise
        /// signed entries win, then HTML entries, then the first entry. Example: [TXT unsigned
        /// "sign", HTML unsigned "view"] has no signed entry, so the HTML "view" entry is chosen
        /// even though the TXT one targets "sign".
        /// </summary>
        public static VisualizationResult SelectBestVisualization(List<VisualizationResult> vInfos)
        {
            VisualizationResult retVInfo = null;
            if (vInfos == null || vInfos.Count == 0)
            {
                _Logger.Info("DInfo is NULL");
                return retVInfo;
            }

            // A lone entry is returned without looking at IsSigned or Format.
            if (vInfos.Count == 1)
            {
                _Logger.Info("DInfo.Count==1");
                retVInfo = vInfos.First();
            }
            else if (vInfos.Count > 1)
            {
                // Signing takes priority over format: a signed TXT entry beats any unsigned HTML
                // entry.
                if (vInfos.Exists(m => (m.IsSigned == true)))
                {
                    _Logger.Info("vInfos.Exists(m => (m.ValidXslt == true))");
                    List<VisualizationResult> newInfos = vInfos.Where(m => (m.IsSigned == true)).ToList();
                    // With exactly one signed entry its Destination is not checked. With several,
                    // the first one whose Destination is "sign" is preferred.
                    if (newInfos.Count > 1)
                    {
                        if (newInfos.Exists(m => (m.Destination.ToLower() == "sign")))
                        {
                            retVInfo = newInfos.Where(m => (m.Destination.ToLower() == "sign")).First();
                            _Logger.Info("Έγγραφο προς Υπογραφή.");
                        }
                        else
                        {
                            retVInfo = newInfos.First();
                            _Logger.Info("newInfos.Count>1");
                        }
                    }
                    else
                    {
                        retVInfo = newInfos.First();
                        _Logger.Info("newInfos.Count==1");
                    }
                }


                //Αν είναι Html και Text προβάλλεται το HTML
                //Αν δεν έχει εντοπίστει καμία υπογραφή ή view/sign προβάλετε το HTML
                if(retVInfo == null)
                {
                    //Είναι HTML ?
                    if (vInfos.Exists(m => (m.Format == VisualizationResult.OutputFormat.HTML)))
                    {
                        // Reached only when no entry is signed. Among HTML entries the first
                        // "sign" destination is preferred, otherwise the first HTML entry.
                        List<VisualizationResult> newInfos_Html = vInfos.Where(m => (m.Format == VisualizationResult.OutputFormat.HTML)).ToList();
                        if (newInfos_Html.Exists(m => (m.Destination.ToLower() == "sign")))
                        {
                            retVInfo = newInfos_Html.Where(m => (m.Destination.ToLower() == "sign")).First();
                            _Logger.Info("Το Έγγραφο είναι Html.");
                        }
                        else
                        {
                            retVInfo = newInfos_Html.First();
                            _Logger.Info("newInfos_Html.Count>0");
                        }
                    }
                }

                //Αν δεν έχει εντοπθιστεί κάποιου τύπου
                if (retVInfo == null)
                {
                    // Only all-TXT, all-unsigned lists get here, so the order of the input list
                    // decides.
                    retVInfo = vInfos.First();
                    _Logger.Info("De INFO");
                }
            }

            return retVInfo;
        }

        /// <summary>
        /// Returns null for non-XML categories, unsupported object types and unauthorized objects
        /// that cannot be matched. Returns a one-entry list at once for a non-enveloped signature
        /// document. Otherwise returns a list that may be empty when neither the cache service nor
        /// the local files give a usable stylesheet.
        /// </summary>
        public static List<VisualizationResult> BuildVisualizations(IDataObject obj)
        {
            // The fully qualified name reaches the namespace-level Tools class; inside this class
            // a bare Tools would resolve to this nested-namespace class.
            MimeCategory type = MimeClassifier.Parse(Lorbenia.Beldebex.DViewerCore.Tools.ResolveMimeType(obj));
            if (!(type == MimeCategory.BELDEBEX_XML_TEXT
                || type == MimeCategory.BELDEBEX_XML_BINARY
                || type == MimeCategory.BELDEBEX_XML_TEXT_AUG))
            {
                return null;
            }

            SignatureDocument beldebexUiInfo = null;

            // Byte data is preferred; when it is null, the string data is encoded as UTF-8. The
            // Base64 text is used for parsing and is repeated in every error log below.
            string DataObject_B64 = Convert.ToBase64String(obj.GetByteData() == null ? System.Text.Encoding.UTF8.GetBytes(obj.GetStringData()) : obj.GetByteData());

            try
            {
                _Logger.Info("Fetching DataObject ObjectId: " + obj.GetObjectId());
                beldebexUiInfo = new SignatureDocument();

                // A non-zero result means the data is not in a parsable format. beldebexUiInfo is then
                // cleared, so the object-type branches below decide instead.
                if (beldebexUiInfo.ParseBase64(DataObject_B64) != 0)
                {
                    _Logger.Error("Fetching Info DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                        + "Unknown data format:" + DataObject_B64);
                    beldebexUiInfo = null;
                }
            }
            catch (Exception exp)
            {
                // An exception while creating or parsing is treated like a non-zero parse result:
                // the object-type branches decide instead.
                beldebexUiInfo = null;

                _Logger.Error("Fetching Info DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                    + "Got exception, when init: " + exp.ToString() + Environment.NewLine
                    + "Unknown data format:" + DataObject_B64);
            }

            List<VisualizationResult> retValue = new List<VisualizationResult>();

            // Reference URI that becomes the urlPrefix for the local cache lookup. It stays null
            // for unauthorized objects, so their local lookups return an empty path.
            string offXslURI = null;

            // Source stylesheet URI: the key for the cache service query and the relation argument
            // for local lookups.
            string srcXslURI = null;
            // Stays null for unauthorized objects, so none of their stylesheets can be marked
            // signed.
            DigestInfo srcXslVerify = null;

            // Assigned in every branch that continues past the dispatch. It is the format given to
            // entries whose stylesheet verifies.
            VisualizationResult.OutputFormat tmpDType;

            // A parsed signature document takes precedence over the object type, even when the
            // object is also an AuthorizedObject.
            if (beldebexUiInfo != null)
            {
                // Enveloped documents supply the URIs and digest data for the later lookups.
                // Non-enveloped ones carry their stylesheet inline and return one signed entry,
                // skipping cache and local lookups.
                if (beldebexUiInfo.IsEnveloped())
                {
                    _Logger.Info("Voi Fetching DataObject ObjectId: " + obj.GetObjectId());
                    tmpDType = VisualizationResult.ParseFormat(beldebexUiInfo.GetSignatureType());
                    offXslURI = beldebexUiInfo.GetReferenceData();

                    srcXslURI = beldebexUiInfo.GetSignatureData();
                    srcXslVerify = new DigestInfo(beldebexUiInfo.GetSignatureAlgorithm(), beldebexUiInfo.GetSignatureMethod(), beldebexUiInfo.GetSignatureUri());
                }
                else
                {
                    _Logger.Info("Ne Fetching DataObject ObjectId: " + obj.GetObjectId());
                    retValue.Add(new VisualizationResult()
                    {
                        Format = VisualizationResult.ParseFormat(beldebexUiInfo.GetSignatureType()),
                        Destination = string.Empty,
                        Content = beldebexUiInfo.GetSignatureXml(),
                        IsSigned = true
                    });

                    return retValue;
                }
            }
            else if (obj is AuthorizedObject && ((AuthorizedObject)obj).GetValidationData() != null)
            {
                // Authorized path: the XSD reference URI serves as the local prefix, the XSL
                // reference URI as the source, and the XSD transform algorithm, digest algorithm
                // and digest value build the verifier.
                _Logger.Info("Fetching DataObject ObjectId: " + obj.GetObjectId());
                tmpDType = VisualizationResult.ParseFormat(((AuthorizedObject)obj).GetValidationData().GetXslTransformType());
                offXslURI = ((AuthorizedObject)obj).GetValidationData().GetXsdReferenceURI();

                srcXslURI = ((AuthorizedObject)obj).GetValidationData().GetXslReferenceURI();
                srcXslVerify = new DigestInfo(
                    ((AuthorizedObject)obj).GetValidationData().GetXsdTransformAlg(),
                    ((AuthorizedObject)obj).GetValidationData().GetXsdDigestAlg(),
                    ((AuthorizedObject)obj).GetValidationData().GetXsdDigestValue());
            }
            else if (obj is UnauthorizedObject)
            {
                // Unauthorized objects are always treated as HTML and carry no digest, so only the
                // root namespace can give a source URI.
                tmpDType = VisualizationResult.OutputFormat.HTML;

                // Same byte-or-string choice as for the Base64 text above, so the XML parsed here
                // matches what was logged.
                byte[] data = obj.GetByteData() == null ? System.Text.Encoding.UTF8.GetBytes(obj.GetStringData()) : obj.GetByteData();

                string myNameSpace = null;

                // Namespaces that must match exactly; a namespace ending in 'rich' only matches
                // that listed entry.
                string[] knownNameSpace = new string[]{
                                "http://richfaces.org/a4j",
                                "http://richfaces.org/rich",
                                "http://java.sun.com/jsf/core",
                                "http://java.sun.com/jsf/html" };

                XmlDocument doc = new XmlDocument();
                try
                {
                    // Malformed XML ends the method with null rather than an empty list.
                    doc.Load(new MemoryStream(data));
                }
                catch (XmlException exp)
                {
                    _Logger.Error("Not supported UnauthorizedObject for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                        + "Got exception, when init: " + exp.ToString() + Environment.NewLine
                        + "Unknown data format:" + DataObject_B64);
                    return null;
                }

                // A root element without a namespace gives an empty string, which matches neither
                // test below, so the method returns null further on.
                myNameSpace = doc.DocumentElement.NamespaceURI;
                if (myNameSpace != null)
                {
                    // Exact match: a trailing slash is ensured, then "create_xsl_document" is
                    // appended. A namespace ending in 'html' becomes that text plus
                    // '/create_xsl_document'.
                    if (knownNameSpace.Any(ns => myNameSpace.Equals(ns)))
                    {
                        if (!myNameSpace.EndsWith("/"))
                        {
                            myNameSpace = myNameSpace + "/";
                        }

                        srcXslURI = myNameSpace + "create_xsl_document";
                    }
                    else if (myNameSpace.StartsWith("http://primefaces.org/ui"))
                    {
                        // Prefix match: only the matched prefix is swapped for the fourth known
                        // namespace, so a suffix such as '/mobile' survives and yields that
                        // namespace plus '/mobile/create_xsl_document'.
                        myNameSpace = myNameSpace.Replace("http://primefaces.org/ui", "http://java.sun.com/jsf/html");

                        if (!myNameSpace.EndsWith("/"))
                        {
                            myNameSpace = myNameSpace + "/";
                        }

                        srcXslURI = myNameSpace + "create_xsl_document";
                    }
                }

                // No recognised namespace means there is no source URI to look up, so the object
                // is reported unsupported.
                if (srcXslURI == null)
                {
                    _Logger.Error("Not supported UnauthorizedObject for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                        + "Unknown data format:" + DataObject_B64);
                    return null;
                }
            }
            else
            {
                // Objects that are neither authorized with validation data nor unauthorized get
                // null, not an empty list.
                _Logger.Error("Not supported data type. Expecting AuthorizedObject or UnauthorizedObject!! DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                    + "Unknown data format:" + DataObject_B64);
                return null;
            }

            //Να γεμίσουμε την λιστα μας
            if (!string.IsNullOrWhiteSpace(Cache.CacheManager.VisualizationInfoClientUrl))
            {
                // This lookup runs only when a cache service URL is configured; otherwise the
                // local files below are the only source.
                _Logger.Info("Fetching Visualizations from: " + srcXslURI);
                //Check if exists in Default Cache Server
                List<Cache.Models.Visualization> vList = null;

                string o_info;
                // Any non-blank o_info is treated as failure even if a list came back, and all
                // returned entries are then ignored.
                vList = Cache.CacheManager.GetVisualizations(srcXslURI, out o_info);

                if (vList != null && string.IsNullOrWhiteSpace(o_info))
                {
                    foreach (var vInfo in vList)
                    {
                        // Entries without stylesheet data are skipped silently and add nothing to
                        // the result.
                        if (!string.IsNullOrWhiteSpace(vInfo.XsltDataB64))
                        {
                            // Each entry has its own try block, so bad Base64, a stylesheet that
                            // will not load or an unknown output method skips only that entry.
                            try
                            {
                                _Logger.Info("Found Visualization for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                                    + "Cache Visualization Id=" + vInfo.VisualizationId.ToString());
                                // This single string is used for format detection, digest
                                // verification and the stored Content, so all three see the same
                                // text.
                                string xslt = SizeFormatter.ConvertXsltToLine(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(vInfo.XsltDataB64)));

                                VisualizationResult.OutputFormat vDType;
                                // Precedence: destination type "txt"/"html", then description
                                // "text", then description "html"/"html_video", then the
                                // stylesheet's own output method, all compared lowercase. Example:
                                // type "PDF" with description "Text" gives TXT.
                                if (!string.IsNullOrWhiteSpace(vInfo.MediaDestinationType) && vInfo.MediaDestinationType.ToLower() == "txt")
                                {
                                    vDType = VisualizationResult.OutputFormat.TXT;
                                    _Logger.Info("Determine type via Cache EXT: TXT");
                                }
                                else if (!string.IsNullOrWhiteSpace(vInfo.MediaDestinationType) && vInfo.MediaDestinationType.ToLower() == "html")
                                {
                                    vDType = VisualizationResult.OutputFormat.HTML;
                                    _Logger.Info("Determine type via Cache EXT: HTML");
                                }
                                else  if (!string.IsNullOrWhiteSpace(vInfo.MediaDestinationTypeDescription)
                                        && vInfo.MediaDestinationTypeDescription.ToLower() == "text")
                                {
                                    vDType = VisualizationResult.OutputFormat.TXT;
                                    _Logger.Info("Determine type via Cache Description: TXT");
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(vInfo.MediaDestinationTypeDescription)
                                        && (vInfo.MediaDestinationTypeDescription.ToLower() == "html"
                                                || vInfo.MediaDestinationTypeDescription.ToLower() == "html_video"))
                                    {
                                        vDType = VisualizationResult.OutputFormat.HTML;
                                        _Logger.Info("Determine type via Cache Description: HTML");
                                    }
                                    else
                                    {
                                        // The stylesheet is read as an element fragment with a
                                        // null resolver, so loading it does not fetch external
                                        // resources. Output methods other than Text or Html throw,
                                        // and the catch below skips the entry.
                                        using (System.Xml.XmlTextReader xTextR = new System.Xml.XmlTextReader(xslt, System.Xml.XmlNodeType.Element, null))
                                        {
                                            xTextR.Normalization = true;
                                            xTextR.XmlResolver = null;
                                            XslCompiledTransform xTRanSFORM = new System.Xml.Xsl.XslCompiledTransform();
                                            xTRanSFORM.Load(xTextR);

                                            if (xTRanSFORM.OutputSettings.OutputMethod == System.Xml.XmlOutputMethod.Text)
                                            {
                                                vDType = VisualizationResult.OutputFormat.TXT;
                                                _Logger.Info("Determine type via Xsl EXT: TXT");
                                            }
                                            else if (xTRanSFORM.OutputSettings.OutputMethod == System.Xml.XmlOutputMethod.Html)
                                            {
                                                vDType = VisualizationResult.OutputFormat.HTML;
                                                _Logger.Info("Determine type via Xsl EXT: HTML");
                                            }
                                            else
                                            {
                                                throw new Exception("Xsl Τransformation Failed: Unknown OutputMethod=" + xTRanSFORM.OutputSettings.OutputMethod.ToString());
                                            }
                                        }
                                    }
                                }

                                // Only a result of true counts; false and null both leave the
                                // entry unsigned.
                                bool verifiedXsl = false;
                                if (srcXslVerify != null)
                                {
                                    bool? verified = srcXslVerify.VerifyXsltValue(xslt);

                                    if (verified == true)
                                    {
                                        verifiedXsl = true;
                                        _Logger.Info("Xslt Verified!");
                                    }
                                }


                                // A verified stylesheet takes the source's declared format
                                // (tmpDType) in place of the detected one, and only verified
                                // entries are flagged as signed.
                                retValue.Add(new VisualizationResult()
                                {
                                    Format = verifiedXsl ? tmpDType : vDType,
                                    Destination = vInfo.MediaDestination,
                                    Content = xslt,
                                    IsSigned = verifiedXsl
                                });
                            }
                            catch (Exception p)
                            {
                                _Logger.Error("Failed to fetch Visualization from Cache-Manager for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                                    + "Got exception, when init: " + p.ToString() + Environment.NewLine
                                    + "Visualization Data:" + DataObject_B64 + Environment.NewLine
                                    + "With Entry: " + vInfo.ToString());
                            }
                        }
                    }
                }
            }

            //BELDEBEX Visualizer
            if (retValue.Count == 0)
            {
                // Reached when the cache service is not configured, fails, or yields no usable
                // entry. The HTML file is checked first, then the TXT file, so up to two entries
                // can be added.
                _Logger.Info("Using Local Visualizers for offURI=" + offXslURI + ", srcURI=" + srcXslURI);

                //Check if exists in Local Cache
                string ext = FileExtensions.HTML;
                // An empty result means no lookup was possible; a non-empty one is still checked
                // with File.Exists before reading.
                string fName = CachePathSolver(offXslURI, ext, srcXslURI);
                if (!string.IsNullOrWhiteSpace(fName))
                {
                    if (File.Exists(fName))
                    {
                        try
                        {
                            _Logger.Info("Local Visualization Found for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                                        + "path=" + fName);
                            string temp = System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(fName));

                            bool verifiedXsl = false;
                            if (srcXslVerify != null)
                            {
                                bool? verified = srcXslVerify.VerifyXsltValue(temp);

                                if (verified == true)
                                {
                                    verifiedXsl = true;
                                    _Logger.Info("Xslt Verified!");
                                }
                            }

                            retValue.Add(new VisualizationResult()
                            {
                                Format = verifiedXsl ? tmpDType : VisualizationResult.ParseFormat(ext),
                                Destination = string.Empty,
                                Content = temp,
                                IsSigned = verifiedXsl
                            });
                        }
                        catch { }
                    }
                }

                // The same probe repeated for the TXT file. A match here is appended after any
                // HTML entry, which matters when selection falls back to list order.
                ext = FileExtensions.TXT;
                fName = CachePathSolver(offXslURI, ext, srcXslURI);
                if (!string.IsNullOrWhiteSpace(fName))
                {
                    if (File.Exists(fName))
                    {
                        try
                        {
                            _Logger.Info("Local Visualization Found for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                                        + "path=" + fName);
                            string temp = System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(fName));

                            bool verifiedXsl = false;
                            if (srcXslVerify != null)
                            {
                                bool? verified = srcXslVerify.VerifyXsltValue(temp);

                                if (verified == true)
                                {
                                    verifiedXsl = true;
                                    _Logger.Info("Xslt Verified!");
                                }
                            }

                            retValue.Add(new VisualizationResult()
                            {
                                Format = verifiedXsl ? tmpDType : VisualizationResult.ParseFormat(ext),
                                Destination = string.Empty,
                                Content = temp,
                                IsSigned = verifiedXsl
                            });
                        }
                        catch { }
                    }
                }

                // Nothing was found anywhere. The error code of a fresh SignatureVerifier is
                // logged, and the empty list is still returned to the caller.
                if (retValue.Count == 0)
                {
                    SignatureVerifier cWork = new SignatureVerifier();
                    int zErr = cWork.GetLastError();

                    _Logger.Error("Failed to fetch Visualization for DataObject ObjectId: " + obj.GetObjectId() + Environment.NewLine
                    + "XslOffURI=" + offXslURI + Environment.NewLine
                    + "XslSrcURI=" + srcXslURI + Environment.NewLine
                    + "Exception Beldebex WorkManager=" + zErr.ToString());
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns an empty string when urlPrefix is blank or the lookup result is zero or
        /// negative. A result of 1 returns the path from the parameterless GetCachePath. Any other
        /// positive result is returned as its decimal text, so 3 gives "3". hasToBeRelatedTo is
        /// passed through unchecked.
        /// </summary>
        private static string CachePathSolver(string urlPrefix, string ext, string hasToBeRelatedTo)
        {
            SignatureVerifier XmlWork = new SignatureVerifier();
            if (!string.IsNullOrWhiteSpace(urlPrefix))
            {
                int newErr = XmlWork.GetCachePath(urlPrefix, ext, hasToBeRelatedTo);

                if (newErr == 1)
                {
                    return XmlWork.GetCachePath();
                }
                else if (newErr > 0)
                {
                    return newErr.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the part of the value before the first semicolon.
        /// </summary>
        /// <param name="val">Value.</param>
        private static string FetchString(string val)
        {
            // The test is > 0, so a value that starts with a semicolon, or has none (-1), is
            // returned whole. Example: "text/xml; charset=utf-8" gives "text/xml".
            int indx = val.IndexOf(';');
            if (indx > 0)
            {
                return val.Substring(0, indx);
            }
            else
            {
                return val;
            }
        }

        internal sealed partial class DigestInfo
        {
            /// <summary>
            /// The three values are stored as given, with no checks. In BuildVisualizations they
            /// come from the signature document's algorithm, method and URI, or from the validation
            /// data's XSD transform algorithm, digest algorithm and digest value.
            /// </summary>
            private string transformAlgorithm;
            private string digestAlgorithm;
            private string digestValue;

            public DigestInfo(string transformAlgorithm, string digestAlgorithm, string digestValue)
            {
                this.transformAlgorithm = transformAlgorithm;
                this.digestAlgorithm = digestAlgorithm;
                this.digestValue = digestValue;
            }
        }
    }
}
