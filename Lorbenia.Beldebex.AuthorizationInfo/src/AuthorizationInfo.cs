using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Lorbenia.Beldebex.AuthorizationInfo
{
    /// <summary>
    /// A signed document and what it holds: its kind (<see cref="GetDocumentStructureInfo"/>), its
    /// data objects and its signatures. Reads ASiC containers (zip), XML with XMLDSig/XAdES
    /// signatures (enveloped, xades_beldebex envelopes, data-signature containers), CMS (CAdES)
    /// signed data and PDF with PAdES signatures. An object that is an XML data container (XDC)
    /// is kept as text, any other object as bytes.
    /// </summary>
    public class AuthorizationInfo
    {
        private static readonly XNamespace Ds = "http://www.w3.org/2000/09/xmldsig#";
        private const string XdcMimeType = "application/vnd.gov.sk.xmldatacontainer+xml";

        private byte[] data;
        private bool analyzed;
        private DocumentObject structure = new DocumentObject(DocumentType.E_UnsupportedType);
        private DocumentObjectData documentData;
        private List<AuthorizedObject> allObjects = new List<AuthorizedObject>();
        private List<AuthorizedObject> authorizedObjects = new List<AuthorizedObject>();
        private List<UnauthorizedObject> unauthorizedObjects = new List<UnauthorizedObject>();
        private List<Authorization> authorizations = new List<Authorization>();
        private string errorMessage = string.Empty;
        private bool readSignatures;

        /// <summary>
        /// An empty instance; <see cref="Initialize"/> gives it its document.
        /// </summary>
        public AuthorizationInfo()
        {
        }

        /// <param name="base64Data">the signed document</param>
        /// <param name="fileName">its file name, if known</param>
        /// <param name="mimeType">its MIME type, if known</param>
        public AuthorizationInfo(string base64Data, string fileName, string mimeType)
        {
            // Invalid Base64 throws here, since this constructor catches nothing.
            data = Convert.FromBase64String(base64Data);
            documentData = new DocumentObjectData(base64Data, DocumentObjectData.DataEncoding.Base64);
            FileName = fileName;
            MimeType = mimeType;
        }

        public string FileName { get; private set; }

        public string MimeType { get; private set; }

        /// <summary>
        /// Reads the document: XML text, or Base64 of its bytes. Returns 0 when it was read,
        /// otherwise 1 with the cause in <see cref="GetErrorMessage"/>.
        /// </summary>
        public int Initialize(string document, string mimeType, string fileName)
        {
            FileName = fileName;
            MimeType = mimeType;
            try
            {
                // A leading BOM or whitespace must not hide the '<'. Anything else is taken as
                // Base64, and invalid Base64 throws FormatException, which the catch turns into 1.
                string text = (document ?? string.Empty).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
                if (text.StartsWith("<"))
                {
                    data = Encoding.UTF8.GetBytes(text);
                    documentData = new DocumentObjectData(document, DocumentObjectData.DataEncoding.Xml);
                }
                else
                {
                    data = Convert.FromBase64String(text);
                    documentData = new DocumentObjectData(document, DocumentObjectData.DataEncoding.Base64);
                }
                Analyze(true);
                return 0;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                // After any failure the kind reads as unsupported, whatever was set before the
                // throw.
                structure = new DocumentObject(DocumentType.E_UnsupportedType);
                return 1;
            }
        }

        public string GetErrorMessage()
        {
            return errorMessage;
        }

        public DocumentObject GetDocumentStructureInfo()
        {
            return structure;
        }

        /// <summary>
        /// The document as it was given (XML text or Base64).
        /// </summary>
        public DocumentObjectData GetDocumentObjectData(DocumentObject document)
        {
            return documentData;
        }

        /// <summary>
        /// The data objects. After <see cref="Initialize"/>: the objects a signature covers; for
        /// an instance made from Base64 data: every data object of the document.
        /// </summary>
        public List<AuthorizedObject> GetAuthorizedObjectInfo()
        {
            if (!analyzed)
            {
                Analyze(false);
                return allObjects;
            }
            return authorizedObjects;
        }

        public List<UnauthorizedObject> GetUnauthorizedObjectInfo()
        {
            return unauthorizedObjects;
        }

        public List<Authorization> GetAuthorizationInfo()
        {
            return authorizations;
        }

        public List<Authorization> GetAuthorizationInfoByAuthorizedObject(AuthorizedObject authorizedObject)
        {
            return authorizations.Where(a => a.GetAuthorizedObjects().Contains(authorizedObject)).ToList();
        }

        /// <summary>
        /// Reads the objects and, with withSignatures, the signatures of the document.
        /// </summary>
        private void Analyze(bool withSignatures)
        {
            // This is set before reading, so a later GetAuthorizedObjectInfo call never re-reads
            // the document, even if this read throws.
            analyzed = true;
            readSignatures = withSignatures;
            // The lists are replaced rather than cleared, so lists returned by earlier calls keep
            // their contents.
            allObjects = new List<AuthorizedObject>();
            authorizations = new List<Authorization>();

            CmsSignedData cms;
            string text;
            // The zip local file header ("PK" 3 4) is tested before the PDF, XML and CMS checks.
            // An ASiC container is a zip and must never reach the XML or CMS parsers.
            if (data.Length > 4 && data[0] == 'P' && data[1] == 'K' && data[2] == 3 && data[3] == 4)
            {
                ReadContainer();
            }
            else if (data.Length > 4 && Encoding.ASCII.GetString(data, 0, 4) == "%PDF")
            {
                ReadPdf();
            }
            else if ((text = AsXmlText(data)) != null)
            {
                ReadXml(XDocument.Parse(text));
            }
            else if (CmsSignedData.TryParse(data, out cms))
            {
                if (cms.Content != null)
                {
                    allObjects.Add(ToObject(cms.Content, FileName));
                }
                if (readSignatures)
                {
                    // Each signer covers the encapsulated content, or nothing when the content is
                    // detached.
                    authorizations.AddRange(cms.SignerInfos.Select(s => CmsAuthorization(s, allObjects, "CAdES")));
                }
                structure = new Cades(authorizations);
            }
            else
            {
                throw new FormatException("Unsupported document type.");
            }

            // what no signature covers is an unauthorized object
            authorizedObjects = new List<AuthorizedObject>();
            unauthorizedObjects = new List<UnauthorizedObject>();
            foreach (AuthorizedObject o in allObjects)
            {
                // An object covered by several signatures takes the thumbprint of the first one in
                // document order.
                Authorization first = authorizations.FirstOrDefault(a => a.GetAuthorizedObjects().Contains(o));
                if (first != null)
                {
                    o.Thumbprint = first.GetThumbprint();
                    authorizedObjects.Add(o);
                }
                else
                {
                    unauthorizedObjects.Add(new UnauthorizedObject
                    {
                        ObjectId = o.ObjectId, Description = o.Description, MimeType = o.MimeType, ByteData = o.ByteData,
                        StringData = o.StringData, XdcData = o.XdcData, DigestMethod = o.DigestMethod, DigestValue = o.DigestValue
                    });
                }
            }
        }

        private void ReadContainer()
        {
            var files = new Dictionary<string, byte[]>();
            using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                // Entries whose names end in "/" with zero length are directories and are skipped.
                foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Length > 0 || !e.FullName.EndsWith("/")))
                {
                    using (var stream = e.Open())
                    using (var bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        // A name that occurs twice keeps the last entry's bytes.
                        files[e.FullName] = bytes.ToArray();
                    }
                }
            }

            var byName = new Dictionary<string, AuthorizedObject>();
            foreach (var file in files)
            {
                // The mimetype file, everything under META-INF and empty files are never data
                // objects.
                if (file.Key == "mimetype" || file.Key.StartsWith("META-INF/", StringComparison.OrdinalIgnoreCase) || file.Value.Length == 0)
                {
                    continue;
                }
                AuthorizedObject o = ToObject(file.Value, file.Key);
                allObjects.Add(o);
                byName[file.Key] = o;
            }

            bool cades = false;
            foreach (var file in files.Where(f => readSignatures && f.Key.StartsWith("META-INF/", StringComparison.OrdinalIgnoreCase)))
            {
                string name = file.Key.Substring("META-INF/".Length);
                // Only META-INF files with "signature" in their name, in any case, are read as
                // signatures. Other META-INF files are ignored here.
                if (name.IndexOf("signature", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                if (name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    XDocument signatures = XDocument.Parse(AsXmlText(file.Value));
                    foreach (XElement signature in signatures.Descendants(Ds + "Signature"))
                    {
                        // Container references are percent-escaped, e.g. "a%20b.pdf" finds the
                        // entry "a b.pdf".
                        authorizations.Add(XmlAuthorization(signature, uri => Lookup(byName, Uri.UnescapeDataString(uri)), null));
                    }
                }
                else if (name.EndsWith(".p7s", StringComparison.OrdinalIgnoreCase))
                {
                    cades = true;
                    // Without an ASiC manifest naming this signature, the CAdES signature covers
                    // every data file.
                    List<AuthorizedObject> covered = ManifestObjects(files, file.Key, byName) ?? byName.Values.ToList();
                    var cms = new CmsSignedData(file.Value);
                    authorizations.AddRange(cms.SignerInfos.Select(s => CmsAuthorization(s, covered, "CAdES")));
                }
            }

            // The container type is the trimmed text of the mimetype entry, or "application/zip"
            // when there is none.
            string containerType = files.ContainsKey("mimetype") ? Encoding.ASCII.GetString(files["mimetype"]).Trim() : "application/zip";
            // A single .p7s makes the whole container CAdES, and that structure then lists the XML
            // signatures too.
            structure = cades ? (DocumentObject)new Cades(authorizations) : new DataSignatures(containerType);
        }

        /// <summary>
        /// The files an ASiC manifest lists for the given CAdES signature, or null without one.
        /// </summary>
        private static List<AuthorizedObject> ManifestObjects(Dictionary<string, byte[]> files, string signature, Dictionary<string, AuthorizedObject> byName)
        {
            foreach (var file in files.Where(f => f.Key.StartsWith("META-INF/ASiCManifest", StringComparison.OrdinalIgnoreCase)))
            {
                XElement manifest = XElement.Parse(AsXmlText(file.Value));
                XElement sigReference = manifest.Elements().FirstOrDefault(e => e.Name.LocalName == "SigReference");
                // SigReference URI must equal the full entry name, e.g. "META-INF/signature.p7s",
                // compared case-sensitively.
                if (sigReference != null && (string)sigReference.Attribute("URI") == signature)
                {
                    return manifest.Elements().Where(e => e.Name.LocalName == "DataObjectReference")
                        .Select(e => Lookup(byName, (string)e.Attribute("URI"))).Where(o => o != null).ToList();
                }
            }
            return null;
        }

        private static AuthorizedObject Lookup(Dictionary<string, AuthorizedObject> byName, string uri)
        {
            AuthorizedObject o;
            // A leading '/' is dropped, so "/doc.pdf" finds the entry "doc.pdf".
            return uri != null && byName.TryGetValue(uri.TrimStart('/'), out o) ? o : null;
        }

        private void ReadXml(XDocument document)
        {
            XElement root = document.Root;
            string ns = root.Name.NamespaceName;
            List<XElement> signatures = readSignatures ? document.Descendants(Ds + "Signature").ToList() : new List<XElement>();

            var byId = new Dictionary<string, AuthorizedObject>();
            AuthorizedObject whole = null;
            if (IsXdc(root))
            {
                allObjects.Add(XdcObject(root, FileName));
            }
            else
            {
                foreach (XElement o in document.Descendants(Ds + "Object").Where(IsDataObject))
                {
                    string id = (string)o.Attribute("Id");
                    XElement content = o.Elements().FirstOrDefault();
                    AuthorizedObject item;
                    if (content == null)
                    {
                        // A ds:Object without child elements holds Base64 text, and text that is
                        // not Base64 throws FormatException.
                        item = ToObject(Convert.FromBase64String(o.Value), id);
                    }
                    else
                    {
                        // The XML data container may sit anywhere inside the first element, not
                        // only at its top.
                        XElement xdc = content.DescendantsAndSelf().FirstOrDefault(IsXdc);
                        item = xdc != null ? XdcObject(xdc, id) : new AuthorizedObject { ByteData = Encoding.UTF8.GetBytes(content.ToString(SaveOptions.DisableFormatting)), ObjectId = id, MimeType = "application/xml" };
                    }
                    allObjects.Add(item);
                    // Objects without an Id are kept, but no reference can resolve to them.
                    if (id != null)
                    {
                        byId[id] = item;
                    }
                }

                // a document without ds:Object is itself the data
                if (allObjects.Count == 0)
                {
                    whole = new AuthorizedObject { ByteData = Encoding.UTF8.GetBytes(root.ToString(SaveOptions.DisableFormatting)), ObjectId = FileName, MimeType = "application/xml" };
                    allObjects.Add(whole);
                }
            }

            foreach (XElement signature in signatures)
            {
                authorizations.Add(XmlAuthorization(signature, uri =>
                {
                    AuthorizedObject o;
                    // An empty or absent URI signs the whole document, as in an enveloped
                    // signature.
                    if (string.IsNullOrEmpty(uri))
                    {
                        return whole;
                    }
                    // Only same-document "#id" references resolve here. Other URIs give null, and
                    // the reference is skipped.
                    return uri.StartsWith("#") && byId.TryGetValue(uri.Substring(1), out o) ? o : null;
                }, ns));
            }

            // The root namespace decides the kind by substring, so any version suffix after these
            // segments matches.
            if (ns.Contains("/xades_beldebex_data_signatures/"))
            {
                structure = new DataSignatures(ns);
            }
            else if (ns.Contains("/xades_beldebex/") || ns.Contains("/xades_zepbp/"))
            {
                structure = new DataEnvelope(ns);
            }
            else if (ns.Contains("/unauthorized/"))
            {
                structure = new UnauthorizedObject { ObjectId = FileName, ByteData = data, MimeType = "application/xml" };
            }
            else
            {
                structure = new DocumentObject(signatures.Count > 0 ? DocumentType.E_SignedXml : DocumentType.E_Xml);
            }
        }

        /// <summary>
        /// A ds:Object that holds data: not the signature's own properties (qualifying properties,
        /// signature properties, a manifest) and not the verification data of another object (its
        /// first element names the object in a DataTarget attribute).
        /// </summary>
        private static bool IsDataObject(XElement o)
        {
            XElement first = o.Elements().FirstOrDefault();
            if (first == null)
            {
                // A ds:Object with only text, such as Base64 content, counts as data.
                return true;
            }
            string name = first.Name.LocalName;
            return name != "QualifyingProperties" && name != "SignatureProperties" && name != "Manifest" && first.Attribute("DataTarget") == null;
        }

        /// <summary>
        /// One ds:Signature: its certificate, signing time, time stamps, policy and the objects its
        /// references point at (found through resolve).
        /// </summary>
        private static Authorization XmlAuthorization(XElement signature, Func<string, AuthorizedObject> resolve, string documentNamespace)
        {
            XElement qualifying = signature.Descendants().FirstOrDefault(e => e.Name.LocalName == "QualifyingProperties");
            var covered = new List<AuthorizedObject>();
            XElement signedInfo = signature.Element(Ds + "SignedInfo");
            foreach (XElement reference in signedInfo == null ? Enumerable.Empty<XElement>() : signedInfo.Elements(Ds + "Reference"))
            {
                string type = (string)reference.Attribute("Type") ?? string.Empty;
                // The reference to the XAdES SignedProperties covers signature properties, not
                // data.
                if (type.EndsWith("SignedProperties"))
                {
                    continue;
                }
                string uri = (string)reference.Attribute("URI");
                // xades_beldebex v1.0 and v1.1 sign a ds:Manifest, whose first reference names the object
                XElement manifest = uri != null && uri.StartsWith("#") ? signature.Descendants(Ds + "Manifest").FirstOrDefault(m => (string)m.Attribute("Id") == uri.Substring(1)) : null;
                XElement objectReference = manifest == null ? reference : manifest.Element(Ds + "Reference");
                AuthorizedObject o = objectReference == null ? null : resolve((string)objectReference.Attribute("URI"));
                if (o == null)
                {
                    continue;
                }
                // Digests come from the reference that names the object, the manifest's when there
                // is one. When several signatures cover one object, the last one read sets these.
                o.DigestMethod = (string)objectReference.Element(Ds + "DigestMethod")?.Attribute("Algorithm");
                o.DigestValue = (string)objectReference.Element(Ds + "DigestValue");
                string referenceId = (string)reference.Attribute("Id");
                // DataObjectFormat is matched through ObjectReference "#" + the Reference Id. A
                // Reference without an Id never gets a format.
                XElement format = qualifying?.Descendants().FirstOrDefault(e => e.Name.LocalName == "DataObjectFormat" && referenceId != null && (string)e.Attribute("ObjectReference") == "#" + referenceId);
                if (format != null)
                {
                    // An absent MimeType or Description keeps the value already on the object.
                    o.MimeType = Child(format, "MimeType") ?? o.MimeType;
                    o.Description = Child(format, "Description") ?? o.Description;
                    XElement identifier = format.Elements().FirstOrDefault(e => e.Name.LocalName == "ObjectIdentifier");
                    if (identifier != null)
                    {
                        o.ObjectIdentifier = Child(identifier, "Identifier");
                    }
                }
                covered.Add(o);
            }

            // The first certificate in KeyInfo is taken as the signer. Without one the signer is
            // null.
            XElement certificate = signature.Element(Ds + "KeyInfo")?.Descendants(Ds + "X509Certificate").FirstOrDefault();
            X509Certificate2 signer = certificate == null ? null : new X509Certificate2(Convert.FromBase64String(certificate.Value));

            DateTime signingTime = DateTime.MinValue;
            string time = qualifying == null ? null : Child(qualifying.Descendants().FirstOrDefault(e => e.Name.LocalName == "SignedSignatureProperties"), "SigningTime");
            if (time != null)
            {
                // The time is adjusted to UTC, e.g. 12:00:00+02:00 becomes 10:00:00. Without a
                // SigningTime it stays DateTime.MinValue.
                signingTime = DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal);
            }

            var timeStamps = new List<TimeStampInfo>();
            foreach (XElement stamp in qualifying == null ? Enumerable.Empty<XElement>() : qualifying.Descendants().Where(e => e.Name.LocalName == "SignatureTimeStamp" || e.Name.LocalName == "ArchiveTimeStamp"))
            {
                TimeStampInfo.TimeStampType type = stamp.Name.LocalName == "ArchiveTimeStamp" ? TimeStampInfo.TimeStampType.ArchiveTimeStamp : TimeStampInfo.TimeStampType.TimeStampToken;
                foreach (XElement token in stamp.Elements().Where(e => e.Name.LocalName == "EncapsulatedTimeStamp"))
                {
                    timeStamps.Add(new TimeStampInfo(Convert.FromBase64String(token.Value), type));
                }
            }

            var parameters = new SignatureParameters();
            XElement policy = qualifying?.Descendants().FirstOrDefault(e => e.Name.LocalName == "SignaturePolicyId");
            if (policy != null)
            {
                XElement policyId = policy.Elements().FirstOrDefault(e => e.Name.LocalName == "SigPolicyId");
                XElement hash = policy.Elements().FirstOrDefault(e => e.Name.LocalName == "SigPolicyHash");
                parameters.PolicyIdentifier = policyId == null ? string.Empty : Child(policyId, "Identifier") ?? string.Empty;
                parameters.PolicyDigestAlg = (string)hash?.Element(Ds + "DigestMethod")?.Attribute("Algorithm") ?? string.Empty;
                parameters.PolicyDigestValue = (string)hash?.Element(Ds + "DigestValue") ?? string.Empty;
            }

            // QualifyingProperties make it XAdES, and its namespace is given as the version.
            // Otherwise the document namespace is given, which is null for signatures in a
            // container.
            return new Authorization(signer, signingTime, timeStamps, covered, parameters, qualifying != null ? "XAdES" : "XMLDSig",
                qualifying != null ? qualifying.Name.NamespaceName : documentNamespace);
        }

        /// <summary>
        /// One CMS signer: certificate, signing time, signature and archive time stamps, policy.
        /// </summary>
        private static Authorization CmsAuthorization(CmsSignerInfo signer, List<AuthorizedObject> covered, string type)
        {
            return CmsAuthorization(signer, covered, type, new CadesSignatureParameters());
        }

        private static Authorization CmsAuthorization(CmsSignerInfo signer, List<AuthorizedObject> covered, string type, CadesSignatureParameters parameters)
        {
            DateTime signingTime = DateTime.MinValue;
            List<Der> time = signer.SignedAttribute(CmsSignedData.SigningTimeOid);
            if (time != null && time.Count > 0)
            {
                signingTime = time[0].Time();
            }

            var timeStamps = new List<TimeStampInfo>();
            foreach (Der token in signer.UnsignedAttribute(CmsSignedData.SignatureTimeStampOid) ?? new List<Der>())
            {
                timeStamps.Add(new TimeStampInfo(token.Encoded, TimeStampInfo.TimeStampType.TimeStampToken));
            }
            foreach (Der token in signer.UnsignedAttribute(CmsSignedData.ArchiveTimeStampOid) ?? new List<Der>())
            {
                timeStamps.Add(new TimeStampInfo(token.Encoded, TimeStampInfo.TimeStampType.ArchiveTimeStamp));
            }

            List<Der> policy = signer.SignedAttribute(CmsSignedData.SignaturePolicyOid);
            // Only a SEQUENCE (tag 0x30) is read as a policy identifier. Its first field is the
            // policy OID, and the optional second field is a sequence of an algorithm identifier
            // and the digest octets.
            if (policy != null && policy.Count > 0 && policy[0].Tag == 0x30)
            {
                List<Der> fields = policy[0].Children();
                parameters.PolicyIdentifier = fields[0].Oid();
                if (fields.Count > 1)
                {
                    List<Der> hash = fields[1].Children();
                    parameters.PolicyDigestAlg = hash[0].Children()[0].Oid();
                    parameters.PolicyDigestValue = Convert.ToBase64String(hash[1].Content);
                }
            }
            // Only a signature time stamp gives B-T. Archive time stamps alone leave B-B.
            parameters.ConformanceLevel = timeStamps.Any(t => t.GetTsType() == TimeStampInfo.TimeStampType.TimeStampToken) ? "B-T" : "B-B";
            parameters.Version = signer.Version;

            return new Authorization(signer.Certificate, signingTime, timeStamps, covered, parameters, type, signer.Version.ToString());
        }

        /// <summary>
        /// The PDF is one object, covered by every signature dictionary (/ByteRange, /Contents).
        /// </summary>
        private void ReadPdf()
        {
            var pdf = new AuthorizedObject { ByteData = data, ObjectId = FileName, MimeType = "application/pdf" };
            allObjects.Add(pdf);
            // ISO-8859-1 maps every byte to exactly one char, so offsets in this text equal byte
            // offsets in the file, and binary streams decode without error.
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(data);
            // When signatures are not read, this matches against an empty string and finds
            // nothing, so the PDF still yields its one object.
            foreach (Match m in readSignatures ? Regex.Matches(text, @"/Contents\s*<([0-9A-Fa-f\s]+)>") : Regex.Matches(string.Empty, "x"))
            {
                // the dictionary around the signature value
                int start = text.LastIndexOf("<<", m.Index, StringComparison.Ordinal);
                int end = text.IndexOf(">>", m.Index + m.Length, StringComparison.Ordinal);
                string dictionary = text.Substring(start < 0 ? 0 : start, (end < 0 ? text.Length : end) - (start < 0 ? 0 : start));
                // A /Contents hex string whose dictionary has no /ByteRange is not a signature
                // value and is skipped.
                if (!Regex.IsMatch(dictionary, @"/ByteRange"))
                {
                    continue;
                }
                // Whitespace inside the hex string is removed first. The length is halved with
                // integer division, so an odd trailing digit is dropped, e.g. 7 digits give 3
                // bytes.
                string hex = Regex.Replace(m.Groups[1].Value, @"\s", "");
                byte[] contents = new byte[hex.Length / 2];
                for (int i = 0; i < contents.Length; i++)
                {
                    contents[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                }
                // the value is padded with zeros after the CMS
                Der cmsElement = Der.Parse(contents);
                var cms = new CmsSignedData(cmsElement.Encoded);
                var parameters = new PadesSignatureParameters
                {
                    SignatureName = PdfName(dictionary, "SubFilter"),
                    Reason = PdfString(dictionary, "Reason"),
                    Location = PdfString(dictionary, "Location"),
                    ContactInfo = PdfString(dictionary, "ContactInfo"),
                    ProductInfo = PdfName(dictionary, "Name")
                };
                foreach (CmsSignerInfo signer in cms.SignerInfos)
                {
                    // Every signer in every signature dictionary covers the single PDF object.
                    authorizations.Add(CmsAuthorization(signer, allObjects, "PAdES", parameters));
                }
            }
            structure = new Pades(authorizations);
        }

        private static string PdfString(string dictionary, string key)
        {
            Match m = Regex.Match(dictionary, "/" + key + @"\s*\(((?:\\.|[^\\)])*)\)");
            // Backslash escapes keep the escaped character, e.g. \) becomes ).
            return m.Success ? Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1") : string.Empty;
        }

        private static string PdfName(string dictionary, string key)
        {
            Match m = Regex.Match(dictionary, "/" + key + @"\s*/([^\s/<>\[\]()]+)");
            // A value written as a string rather than a name is read through PdfString, and an
            // absent key gives an empty string.
            return m.Success ? m.Groups[1].Value : PdfString(dictionary, key);
        }

        private static string Child(XElement parent, string localName)
        {
            return (string)parent?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private static AuthorizedObject ToObject(byte[] bytes, string id)
        {
            string text = AsXmlText(bytes);
            if (text != null)
            {
                var root = XDocument.Parse(text).Root;
                if (IsXdc(root))
                {
                    return XdcObject(root, id);
                }
            }
            return new AuthorizedObject { ByteData = bytes, ObjectId = id, MimeType = text != null ? "application/xml" : GuessMimeType(bytes, id) };
        }

        private static string GuessMimeType(byte[] bytes, string id)
        {
            // The PDF header wins over the extension, and an unknown extension gives
            // application/octet-stream.
            if (bytes.Length > 4 && Encoding.ASCII.GetString(bytes, 0, 4) == "%PDF")
            {
                return "application/pdf";
            }
            switch (Path.GetExtension(id ?? string.Empty).ToLowerInvariant())
            {
                case ".txt":
                    return "text/plain";
                case ".png":
                    return "image/png";
                case ".pdf":
                    return "application/pdf";
                default:
                    return "application/octet-stream";
            }
        }

        private static AuthorizedObject XdcObject(XElement xdc, string id)
        {
            string xml = xdc.ToString(SaveOptions.DisableFormatting);
            return new AuthorizedObject { XdcData = xml, StringData = xml, ObjectId = id, MimeType = XdcMimeType };
        }

        private static bool IsXdc(XElement element)
        {
            // The local name is compared case-insensitively, and the namespace is ignored.
            return string.Equals(element.Name.LocalName, "XMLDataContainer", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The bytes as text when they hold XML (UTF-8, with or without a byte order mark).
        /// </summary>
        private static string AsXmlText(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            if (!text.StartsWith("<"))
                return null;
            try
            {
                XDocument.Parse(text);
                return text;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
