/// <summary>
/// Reads XML signatures from either one XML string or a package held in a byte array. Each
/// signature node becomes a SignatureEntry with its id, chosen signing certificate, outer XML,
/// signed references, signing time and property list. The constructors run Load once, and Load
/// catches every failure, leaving loaded false and the message in error, so callers should check
/// IsLoaded before using entries. For packages, ReadSignatureFiles extracts the matching entries
/// and each one is parsed with one shared namespace manager. Certificates are chosen by hashing
/// each embedded certificate with the algorithm CreateDigest picks and comparing the result with
/// the digests in reference nodes.
/// </summary>
internal sealed class XmlSignatureReader {
    private bool loaded;
    protected System.Xml.XmlDocument Document;
    /// <summary>
    /// Used by every XPath query below with one fixed prefix. For packages it is built from the
    /// first file's name table and reused for the rest.
    /// </summary>
    protected System.Xml.XmlNamespaceManager NamespaceManager;
    protected System.IO.MemoryStream DocumentStream;
    /// <summary>
    /// Stays null if loading fails before it is assigned, or when both xml and data are null;
    /// GetEntryCount reads Count from it directly.
    /// </summary>
    private System.Collections.Generic.List<XmlSignatureReader.SignatureEntry> entries;
    private string error;
    public XmlSignatureReader(string xml) {
        Load(xml, null);
    }
    public XmlSignatureReader(string xml, string name) {
        Load(xml, null);
    }
    public XmlSignatureReader(byte[] data) {
        Load(null, data);
    }
    public XmlSignatureReader(byte[] data, string name) {
        Load(null, data);
    }
    internal bool IsLoaded() {
        return loaded;
    }
    internal System.Collections.Generic.List<XmlSignatureReader.SignatureEntry> GetEntries() {
        return entries;
    }
    public string GetError() {
        return error;
    }
    public int GetEntryCount() {
        return entries.Count;
    }
    /// <summary>
    /// Uses xml when it is non-null and data otherwise. For text, one selector picks the signature
    /// nodes. For package bytes, each extracted file is tried with one selector and, when that
    /// finds none, with a second. Any exception is caught, whether from XML parsing, reading the
    /// archive or a missing certificate. For packages, entries may then still hold signatures from
    /// files parsed before the failing one.
    /// </summary>
    private void Load(string xml, byte[] data) {
        // Once a load has succeeded, further calls do nothing.
        if (loaded) {
            return;
        }
        try {
            System.Xml.XmlNodeList nodes = null;
            if (xml != null) {
                Document = SizeFormatter.LoadXml(xml);
                NamespaceManager = SizeFormatter.CreateNamespaceManager(Document);
                SizeFormatter.AddNamespace(NamespaceManager, StringResources.GetString(1964109735), StringResources.GetString(1964105881));
                nodes = Document.SelectNodes(StringResources.GetString(1964086000), NamespaceManager);
                if (nodes == null) {
                    throw new System.Exception(StringResources.GetString(1964085948));
                }
                entries = ParseSignatures(nodes);
            } else if (data != null) {
                DocumentStream = new System.IO.MemoryStream(data);
                entries = new System.Collections.Generic.List<XmlSignatureReader.SignatureEntry>();
                System.Xml.XmlDocument document;
                foreach (System.Collections.Generic.KeyValuePair<string, string> file in ReadSignatureFiles(DocumentStream)) {
                    document = SizeFormatter.LoadXml(file.Value);
                    if (NamespaceManager == null) {
                        NamespaceManager = SizeFormatter.CreateNamespaceManager(document);
                        SizeFormatter.AddNamespace(NamespaceManager, StringResources.GetString(1964109735), StringResources.GetString(1964105881));
                    }
                    nodes = document.SelectNodes(StringResources.GetString(1964086081), NamespaceManager);
                    // The fallback selector runs only when the first returned an empty list;
                    // ParseSignatures treats a null list as having no signatures.
                    if (nodes != null && nodes.Count == 0) {
                        nodes = document.SelectNodes(StringResources.GetString(1964086100), NamespaceManager);
                    }
                    // Runs once per extracted file and adds to entries each time.
                    entries.AddRange(ParseSignatures(nodes));
                }
            }
            // Reached only when nothing threw; if both inputs are null it is still set, with
            // entries left null.
            loaded = true;
        } catch (System.Exception ex) {
            error = StringResources.GetString(1964086143) + ex.ToString();
            loaded = false;
        }
    }
    /// <summary>
    /// Builds one entry per node, in document order, and stores the certificate bytes as base64
    /// text. An exception from any helper, such as no certificate match, abandons the whole list.
    /// </summary>
    private System.Collections.Generic.List<XmlSignatureReader.SignatureEntry> ParseSignatures(System.Xml.XmlNodeList signatures) {
        System.Collections.Generic.List<XmlSignatureReader.SignatureEntry> result = new System.Collections.Generic.List<XmlSignatureReader.SignatureEntry>();
        if (signatures != null) {
            foreach (System.Xml.XmlNode signature in signatures) {
                XmlSignatureReader.SignatureEntry entry = new XmlSignatureReader.SignatureEntry(GetAttributeValue(signature, StringResources.GetString(1964088955)), System.Convert.ToBase64String(GetSigningCertificate(signature)), signature.OuterXml, GetReferences(signature), GetSigningTime(signature), GetProperties(signature));
                result.Add(entry);
            }
        }
        return result;
    }
    /// <summary>
    /// Opens the stream as a package and collects the UTF-8 text of each entry whose name starts
    /// with either of two prefixes, contains a fixed marker and ends with a fixed suffix. The text
    /// is keyed by entry name, and Dictionary.Add throws on a repeated name, which Load turns into
    /// a failed load.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> ReadSignatureFiles(System.IO.MemoryStream stream) {
        PackageArchive archive;
        System.IO.MemoryStream output;
        System.Collections.Generic.Dictionary<string, string> files = new System.Collections.Generic.Dictionary<string, string>();
        archive = PackageArchive.Open(stream, System.IO.FileAccess.Read);
        string content;
        foreach (PackageArchive.ZipEntry entry in archive.GetEntries()) {
            if (entry.FileName.StartsWith(StringResources.GetString(1964086028)) || entry.FileName.StartsWith(StringResources.GetString(1964086034))) {
                if (entry.FileName.Contains(StringResources.GetString(1964086050)) && entry.FileName.EndsWith(StringResources.GetString(1964109510))) {
                    output = new System.IO.MemoryStream();
                    archive.Extract(entry, output);
                    // MemoryStream.ToArray still returns the written bytes after Close.
                    output.Close();
                    content = System.Text.Encoding.UTF8.GetString(output.ToArray());
                    files.Add(entry.FileName, content);
                }
            }
        }
        archive.Close();
        return files;
    }
    /// <summary>
    /// Returns an empty string rather than null when node is null or lacks the attribute, so
    /// lookups chained from SelectSingleNode need no null check.
    /// </summary>
    internal string GetAttributeValue(System.Xml.XmlNode node, string name) {
        string value = string.Empty;
        if (node != null && node.Attributes.GetNamedItem(name) != null) {
            value = node.Attributes.GetNamedItem(name).Value;
        }
        return value;
    }
    /// <summary>
    /// Chooses the signer's certificate bytes from those embedded in the signature. It throws when
    /// there are no certificates, or no references of either kind. The branches below then pick by
    /// reference and certificate counts, and each one throws when it ends without a result.
    /// </summary>
    private byte[] GetSigningCertificate(System.Xml.XmlNode signature) {
        System.Xml.XmlNodeList certificates = signature.SelectNodes(StringResources.GetString(1964086065), NamespaceManager);
        if (certificates.Count == 0) {
            throw new System.Exception(StringResources.GetString(1964086246));
        }
        System.Xml.XmlNodeList certificateRefs = signature.SelectNodes(StringResources.GetString(1964086182), NamespaceManager);
        System.Xml.XmlNodeList otherRefs = signature.SelectNodes(StringResources.GetString(1964086479), NamespaceManager);
        if (certificateRefs.Count == 0 && otherRefs.Count == 0) {
            throw new System.Exception(StringResources.GetString(1964086614));
        }
        int matchCount;
        byte[] candidate;
        // Exactly one reference of the first kind must match a certificate.
        if (certificateRefs.Count == 1) {
            byte[] single = FindCertificate(certificates, certificateRefs[0]);
            if (single != null) {
                return single;
            }
            throw new System.Exception(StringResources.GetString(1964086563));
        }
        // With none of the first kind, only the first reference of the other kind is used.
        if (certificateRefs.Count == 0 && otherRefs.Count > 0) {
            byte[] other = FindCertificate(certificates, otherRefs[0]);
            if (other != null) {
                return other;
            }
            throw new System.Exception(StringResources.GetString(1964086563));
        }
        byte[] match;
        // With several references and a single certificate, the first reference that resolves to
        // non-empty bytes wins.
        if (certificates.Count == 1) {
            foreach (System.Xml.XmlNode certificateRef in certificateRefs) {
                byte[] found = FindCertificate(certificates, certificateRef);
                if (found != null && found.Length != 0) {
                    return found;
                }
            }
            throw new System.Exception(StringResources.GetString(1964086563));
        }
        {
            {
                // With several of each, exactly one reference must resolve to a certificate that
                // passes IsSigningCertificate. Two references that both resolve to the same
                // qualifying certificate give matchCount 2 and throw.
                match = null;
                matchCount = 0;
                foreach (System.Xml.XmlNode certificateRef in certificateRefs) {
                    candidate = FindCertificate(certificates, certificateRef);
                    if (candidate != null && IsSigningCertificate(candidate)) {
                        match = candidate;
                        matchCount++;
                    }
                }
                if (matchCount == 1) {
                    return match;
                }
                throw new System.Exception(StringResources.GetString(1964086563));
            }
        }
    }
    /// <summary>
    /// Parses the DER bytes and accepts the certificate when key-usage bit 0 or 1 is set, bit 5 is
    /// clear, and GetBasicConstraints returns -1.
    /// </summary>
    private bool IsSigningCertificate(byte[] data) {
        CertificateInfo certificate = new CertificateInfo(CertificateSource.GetInstance(Asn1Value.FromByteArray(data)));
        if (certificate.GetKeyUsage()[0] || certificate.GetKeyUsage()[1]) {
            if (!certificate.GetKeyUsage()[5] && certificate.GetBasicConstraints() == -1) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Reads the digest algorithm and expected digest from the reference node. It then hashes each
    /// embedded certificate's decoded bytes and returns the first whose base64 hash equals the
    /// expected value, or null when none does. Both sides pass through NormalizeBase64, so
    /// whitespace inside the base64 text does not prevent a match.
    /// </summary>
    private byte[] FindCertificate(System.Xml.XmlNodeList certificates, System.Xml.XmlNode certificateRef) {
        CipherTransform digest;
        byte[] data;
        byte[] result = null;
        string algorithm = GetAttributeValue(certificateRef.SelectSingleNode(StringResources.GetString(1964086769), NamespaceManager), StringResources.GetString(1964109880));
        digest = CreateDigest(algorithm);
        // A null digest ends the whole load, with a message naming the algorithm.
        if (digest == null) {
            throw new System.Exception(StringResources.GetString(1964086681) + algorithm + StringResources.GetString(1964103986));
        }
        byte[] hash;
        System.Xml.XmlNode digestNode = certificateRef.SelectSingleNode(StringResources.GetString(1964086858), NamespaceManager);
        string expected = NormalizeBase64(digestNode.InnerText.Trim());
        foreach (System.Xml.XmlNode certificate in certificates) {
            data = System.Convert.FromBase64String(NormalizeBase64(certificate.InnerText.Trim()));
            digest.BlockUpdate(data, 0, data.Length);
            hash = new byte[digest.GetDigestSize()];
            digest.DoFinal(hash, 0);
            if (System.Convert.ToBase64String(hash) == expected) {
                result = data;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Maps a digest algorithm identifier, by exact string comparison, to one of eight OIDs: SHA-1,
    /// SHA-256, SHA-384, SHA-512, SHA-512/256 and three SHA3 sizes. Anything else, including null,
    /// passes an empty OID to DigestFactory.GetDigest.
    /// </summary>
    private CipherTransform CreateDigest(string algorithm) {
        string oid = string.Empty;
        if (algorithm != null) {
            if (algorithm == StringResources.GetString(1964089130)) {
                oid = DigestOids.IdSha1.GetId();
            } else if (algorithm == StringResources.GetString(1964089331)) {
                oid = OidCatalog.IdSha256.GetId();
            } else if (algorithm == StringResources.GetString(1964085385)) {
                oid = OidCatalog.IdSha384.GetId();
            } else if (algorithm == StringResources.GetString(1964089261)) {
                oid = OidCatalog.IdSha512.GetId();
            } else if (algorithm == StringResources.GetString(1964085587)) {
                oid = OidCatalog.IdSha512_256.GetId();
            } else if (algorithm == StringResources.GetString(1964085537)) {
                oid = OidCatalog.IdSha3_256.GetId();
            } else if (algorithm == StringResources.GetString(1964085739)) {
                oid = OidCatalog.IdSha3_384.GetId();
            } else if (algorithm == StringResources.GetString(1964085661)) {
                oid = OidCatalog.IdSha3_512.GetId();
            }
        }
        return DigestFactory.GetDigest(oid);
    }
    /// <summary>
    /// Collects the signature's references, skipping those whose type attribute equals one fixed
    /// value and those whose URI points at either of two property elements. A URI counts as
    /// pointing at one when it equals a fixed prefix plus that element's id. If either element is
    /// absent its id is empty, so a reference whose URI is only the prefix is skipped too. Each
    /// kept reference gets its transforms, digest method, normalized digest value and optional
    /// format details.
    /// </summary>
    private System.Collections.Generic.List<XmlSignatureReader.SignedReference> GetReferences(System.Xml.XmlNode signature) {
        System.Xml.XmlNodeList formats;
        string uri;
        System.Collections.Generic.List<XmlSignatureReader.SignedReference> references;
        string referenceId, objectIdentifier, description, mimeType, encoding;
        string signedPropertiesId = GetAttributeValue(signature.SelectSingleNode(StringResources.GetString(1964086867), NamespaceManager), StringResources.GetString(1964088955));
        string otherPropertiesId = GetAttributeValue(signature.SelectSingleNode(StringResources.GetString(1964086887), NamespaceManager), StringResources.GetString(1964088955));
        references = new System.Collections.Generic.List<XmlSignatureReader.SignedReference>();
        foreach (System.Xml.XmlNode reference in signature.SelectNodes(StringResources.GetString(1964086791), NamespaceManager)) {
            if (!(GetAttributeValue(reference, StringResources.GetString(1964086822)) == StringResources.GetString(1964086835))) {
                referenceId = GetAttributeValue(reference, StringResources.GetString(1964088955));
                // The decoded URI is used both for the comparison below and in the stored
                // reference.
                uri = Lorbenia.Beldebex.DViewerCore.Tools.UriDecode(GetAttributeValue(reference, StringResources.GetString(1964042761)));
                System.Collections.Generic.List<string> transforms = GetTransforms(reference);
                string digestMethod = GetAttributeValue(reference.SelectSingleNode(StringResources.GetString(1964109846), NamespaceManager), StringResources.GetString(1964109880));
                // A missing digest value node yields an empty string, and NormalizeBase64 keeps
                // that empty.
                string digestValue = NormalizeBase64(GetInnerText(reference.SelectSingleNode(StringResources.GetString(1964110024), NamespaceManager)));
                if (!(uri == StringResources.GetString(1964168483) + signedPropertiesId) && !(uri == StringResources.GetString(1964168483) + otherPropertiesId)) {
                    // The format selector is built around this reference's id.
                    formats = signature.SelectNodes(StringResources.GetString(1964087010) + referenceId + StringResources.GetString(1964087153), NamespaceManager);
                    objectIdentifier = null;
                    description = null;
                    mimeType = null;
                    encoding = null;
                    // With zero or several matching format nodes, the four details stay null
                    // rather than empty.
                    if (formats.Count == 1) {
                        objectIdentifier = GetInnerText(formats[0].SelectSingleNode(StringResources.GetString(1964087048), NamespaceManager));
                        description = GetInnerText(formats[0].SelectSingleNode(StringResources.GetString(1964087096), NamespaceManager));
                        mimeType = GetInnerText(formats[0].SelectSingleNode(StringResources.GetString(1964087238), NamespaceManager));
                        encoding = GetInnerText(formats[0].SelectSingleNode(StringResources.GetString(1964087279), NamespaceManager));
                    }
                    _ = reference.SelectSingleNode(StringResources.GetString(1964110024), NamespaceManager).InnerText;
                    references.Add(new XmlSignatureReader.SignedReference(uri, transforms, digestMethod, digestValue, objectIdentifier, mimeType, description, encoding, referenceId));
                }
            }
        }
        return references;
    }
    /// <summary>
    /// Returns the stored text as is, with no date parsing, or an empty string when the node is
    /// absent.
    /// </summary>
    private string GetSigningTime(System.Xml.XmlNode signature) {
        System.Xml.XmlNode node = signature.SelectSingleNode(StringResources.GetString(1964087280), NamespaceManager);
        if (node != null) {
            return node.InnerText;
        }
        return string.Empty;
    }
    /// <summary>
    /// Each matched property must have both child nodes; a missing one throws
    /// NullReferenceException and fails the load.
    /// </summary>
    private System.Collections.Generic.List<NameValuePair> GetProperties(System.Xml.XmlNode signature) {
        System.Collections.Generic.List<NameValuePair> properties = new System.Collections.Generic.List<NameValuePair>();
        foreach (System.Xml.XmlNode property in signature.SelectNodes(StringResources.GetString(1964083291), NamespaceManager)) {
            properties.Add(new NameValuePair(property.SelectSingleNode(StringResources.GetString(1964083257), NamespaceManager).InnerText, property.SelectSingleNode(StringResources.GetString(1964083394), NamespaceManager).InnerText));
        }
        return properties;
    }
    private string GetInnerText(System.Xml.XmlNode node) {
        if (node != null) {
            return node.InnerText;
        }
        return string.Empty;
    }
    /// <summary>
    /// Keeps one algorithm string per transform in document order; a transform without the
    /// attribute contributes an empty string.
    /// </summary>
    private System.Collections.Generic.List<string> GetTransforms(System.Xml.XmlNode reference) {
        System.Collections.Generic.List<string> transforms = new System.Collections.Generic.List<string>();
        foreach (System.Xml.XmlNode transform in reference.SelectNodes(StringResources.GetString(1964083432), NamespaceManager)) {
            transforms.Add(GetAttributeValue(transform, StringResources.GetString(1964109880)));
        }
        return transforms;
    }
    /// <summary>
    /// Round-trips the text through bytes, so whitespace or line breaks inside it vanish and two
    /// encodings of the same bytes compare equal as strings. Invalid input is rethrown with the
    /// offending value and the original message. Example: "QUJD\nRA==" becomes "QUJDRA==".
    /// </summary>
    private string NormalizeBase64(string value) {
        try {
            return System.Convert.ToBase64String(System.Convert.FromBase64String(value));
        } catch (System.Exception ex) {
            throw new System.Exception(string.Format(StringResources.GetString(1964083343), value, ex.Message));
        }
    }
    /// <summary>
    /// Holds one kept reference as passed to the constructor; of its values, only Description can
    /// be read from outside.
    /// </summary>
    internal sealed class SignedReference {
        private string uri;
        private System.Collections.Generic.List<string> transforms;
        private string digestMethod;
        private string digestValue;
        private string objectIdentifier;
        private string mimeType;
        private string description;
        private string encoding;
        private string referenceId;
        public SignedReference(string uri, System.Collections.Generic.List<string> transforms, string digestMethod, string digestValue, string objectIdentifier, string mimeType, string description, string encoding, string referenceId) {
            this.uri = uri;
            this.transforms = transforms;
            this.digestMethod = digestMethod;
            this.digestValue = digestValue;
            this.objectIdentifier = objectIdentifier;
            this.mimeType = mimeType;
            this.description = description;
            this.encoding = encoding;
            this.referenceId = referenceId;
        }
        public string Description {
            get {
                return description;
            }
        }
    }
    /// <summary>
    /// Holds one parsed signature. certificate is the base64 form of the chosen certificate bytes,
    /// and the lists are kept as passed.
    /// </summary>
    internal sealed class SignatureEntry {
        private string id;
        private string certificate;
        private System.Collections.Generic.List<XmlSignatureReader.SignedReference> references;
        private string xml;
        private string signingTime;
        private System.Collections.Generic.List<NameValuePair> properties;
        public SignatureEntry(string id, string certificate, string xml, System.Collections.Generic.List<XmlSignatureReader.SignedReference> references, string signingTime, System.Collections.Generic.List<NameValuePair> properties) {
            this.id = id;
            this.certificate = certificate;
            this.references = references;
            this.xml = xml;
            this.signingTime = signingTime;
            this.properties = properties;
        }
    }
}
