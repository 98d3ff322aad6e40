/// <summary>
/// Holds one signed-content record and moves it between a serialized XML form and separate fields:
/// the content XML with its id and type, a reference part and a signature part. ParseString and
/// ParseBase64 load text or base64-encoded bytes and accept only a root element in one of two
/// namespaces. They then hand the document to ReadDocument, which fills the fields for one of two
/// layouts and records which one in the enveloped flag. BuildXml goes the other way and writes the
/// fields back in the layout that flag selects. Each parse starts from Clear, so a failed parse
/// leaves empty fields and a message in error.
/// </summary>
internal sealed class SignatureDocument {
    private string content;
    private string contentId;
    private string contentType;
    private string referenceXml;
    private string referenceData;
    private string referenceAlgorithm;
    private string referenceMethod;
    private string referenceUri;
    private string signatureXml;
    private string signatureData;
    private string signatureAlgorithm;
    private string signatureMethod;
    private string signatureUri;
    private string signatureType;
    private string signatureName;
    private string signatureFormat;
    private bool enveloped;
    private string namespaceUri;
    private string error;
    /// <summary>
    /// Starts with every string field empty and enveloped false, so getters return empty strings
    /// instead of null; namespaceUri, which Clear does not touch, stays null here.
    /// </summary>
    public SignatureDocument() {
        Clear();
    }
    /// <summary>
    /// Takes each value as given with no checks. error is left null, unlike the parameterless
    /// constructor, and BuildXml later requires namespaceUri to equal one of the two known
    /// namespace values.
    /// </summary>
    internal SignatureDocument(string content, string contentId, string contentType, string referenceXml, string referenceData, string referenceAlgorithm, string referenceMethod, string referenceUri, string signatureXml, string signatureData, string signatureAlgorithm, string signatureMethod, string signatureUri, string signatureType, string signatureName, string signatureFormat, bool enveloped, string namespaceUri) {
        this.content = content;
        this.contentId = contentId;
        this.contentType = contentType;
        this.referenceXml = referenceXml;
        this.referenceData = referenceData;
        this.referenceAlgorithm = referenceAlgorithm;
        this.referenceMethod = referenceMethod;
        this.referenceUri = referenceUri;
        this.signatureXml = signatureXml;
        this.signatureData = signatureData;
        this.signatureAlgorithm = signatureAlgorithm;
        this.signatureMethod = signatureMethod;
        this.signatureUri = signatureUri;
        this.signatureType = signatureType;
        this.signatureName = signatureName;
        this.signatureFormat = signatureFormat;
        this.enveloped = enveloped;
        this.namespaceUri = namespaceUri;
    }
    /// <summary>
    /// Both accepted root namespaces are read once when the type loads; the parse methods and
    /// BuildXml compare against them with ordinal string equality.
    /// </summary>
    public static readonly string NamespaceV1 = StringResources.GetString(1964083551);
    public static readonly string NamespaceV2 = StringResources.GetString(1964083487);
    /// <summary>
    /// The value MatchesExpectedName compares names against.
    /// </summary>
    public static readonly string ReferenceName = StringResources.GetString(1964083679);
    /// <summary>
    /// Parses XML text and returns 0 on success, -2 for null or empty input, and -3 when the root
    /// namespace matches neither known value. It returns -1 for any exception, including malformed
    /// XML or a required node that ReadDocument dereferences while it is missing. GetError gives
    /// the message for every non-zero result.
    /// </summary>
    public int ParseString(string xml) {
        try {
            // Resetting first keeps values from an earlier parse from mixing with this one.
            Clear();
            if (string.IsNullOrEmpty(xml)) {
                Clear();
                error = StringResources.GetString(1964083614);
                return -2;
            }
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(xml), new System.Xml.NameTable());
            // DTDs are refused, so a document carrying a DOCTYPE makes Load throw and takes the -1
            // path.
            reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            reader.Normalization = true;
            // Whitespace is kept so the InnerXml that ReadDocument stores, and BuildXml writes
            // back, keeps its original spacing.
            document.PreserveWhitespace = true;
            document.Load(reader);
            // Only the root element's namespace decides acceptance; the matching constant is
            // stored because ReadDocument binds its XPath prefix to namespaceUri.
            if (document.DocumentElement.NamespaceURI == NamespaceV1) {
                namespaceUri = NamespaceV1;
            } else if (document.DocumentElement.NamespaceURI == NamespaceV2) {
                namespaceUri = NamespaceV2;
            } else {
                Clear();
                error = StringResources.GetString(1964083778) + document.DocumentElement.NamespaceURI + StringResources.GetString(1964103986);
                return -3;
            }
            ReadDocument(document);
            return 0;
        } catch (System.Exception ex) {
            Clear();
            error = StringResources.GetString(1964083717) + ex.ToString();
            return -1;
        }
    }
    /// <summary>
    /// Same flow and return codes as ParseString, but the input is base64 text. The decoded bytes
    /// reach the reader as a stream, so the XML declaration or a byte order mark decides their text
    /// encoding. Invalid base64 throws inside the try and returns -1.
    /// </summary>
    public int ParseBase64(string data) {
        try {
            Clear();
            if (string.IsNullOrEmpty(data)) {
                Clear();
                error = StringResources.GetString(1964083907);
                return -2;
            }
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.MemoryStream(System.Convert.FromBase64String(data)), new System.Xml.NameTable());
            reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            reader.Normalization = true;
            document.PreserveWhitespace = true;
            document.Load(reader);
            if (document.DocumentElement.NamespaceURI == NamespaceV1) {
                namespaceUri = NamespaceV1;
            } else if (document.DocumentElement.NamespaceURI == NamespaceV2) {
                namespaceUri = NamespaceV2;
            } else {
                Clear();
                error = StringResources.GetString(1964083851) + document.DocumentElement.NamespaceURI + StringResources.GetString(1964103986);
                return -3;
            }
            ReadDocument(document);
            return 0;
        } catch (System.Exception ex) {
            Clear();
            error = StringResources.GetString(1964084045) + ex.ToString();
            return -1;
        }
    }
    /// <summary>
    /// Empty after a successful parse. It is set by any non-zero parse result and by BuildXml's
    /// early return for an unknown namespace.
    /// </summary>
    public string GetError() {
        return error;
    }
    public string GetContent() {
        return content;
    }
    public string GetContentId() {
        return contentId;
    }
    public string GetContentType() {
        return contentType;
    }
    public string GetReferenceXml() {
        return referenceXml;
    }
    public string GetReferenceData() {
        return referenceData;
    }
    public string GetReferenceAlgorithm() {
        return referenceAlgorithm;
    }
    public string GetReferenceMethod() {
        return referenceMethod;
    }
    public string GetReferenceUri() {
        return referenceUri;
    }
    public string GetSignatureXml() {
        return signatureXml;
    }
    public string GetSignatureData() {
        return signatureData;
    }
    public string GetSignatureAlgorithm() {
        return signatureAlgorithm;
    }
    public string GetSignatureMethod() {
        return signatureMethod;
    }
    public string GetSignatureUri() {
        return signatureUri;
    }
    public string GetSignatureType() {
        return signatureType;
    }
    public string GetSignatureName() {
        return signatureName;
    }
    public string GetSignatureFormat() {
        return signatureFormat;
    }
    /// <summary>
    /// True only when the last parse matched the second layout ReadDocument tests, the one kept as
    /// text plus attributes. It is false for the inner-XML layout and also when neither layout
    /// matched.
    /// </summary>
    public bool IsEnveloped() {
        return enveloped;
    }
    public string GetNamespaceUri() {
        return namespaceUri;
    }
    /// <summary>
    /// Serializes the fields into a UTF-8 XML document. The root carries namespaceUri and holds a
    /// content element followed by a reference-and-signature part. The enveloped flag chooses
    /// between reparsing the stored inner XML and writing the stored text and attributes directly.
    /// Returns the text from its first '&lt;', or an empty string with error set when namespaceUri
    /// is unknown. Nothing here catches, so malformed content, or malformed referenceXml or
    /// signatureXml when not enveloped, throws to the caller.
    /// </summary>
    internal string BuildXml() {
        System.Xml.XmlTextWriter writer;
        // Reading with XmlNodeType.Element parses content as a fragment, so stored InnerXml
        // without a declaration loads; XmlDocument still allows only one top-level element.
        System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(content, System.Xml.XmlNodeType.Element, null);
        reader.Normalization = true;
        System.Xml.XmlDocument contentDocument = new System.Xml.XmlDocument();
        contentDocument.Load(reader);
        reader.Close();
        // addNamespace stays true unless the content root already declares the namespace attribute
        // that fits its prefix. The unprefixed name is looked for when the root has no prefix, and
        // a fixed string plus the prefix otherwise.
        bool addNamespace = true;
        string prefix = contentDocument.DocumentElement.Prefix;
        if (prefix == string.Empty) {
            foreach (System.Xml.XmlAttribute attribute in contentDocument.DocumentElement.Attributes) {
                if (attribute.Name == StringResources.GetString(1964106533)) {
                    addNamespace = false;
                    break;
                }
            }
        } else {
            foreach (System.Xml.XmlAttribute attribute in contentDocument.DocumentElement.Attributes) {
                if (attribute.Name == StringResources.GetString(1964106545) + prefix) {
                    addNamespace = false;
                    break;
                }
            }
        }
        System.IO.MemoryStream stream;
        System.Xml.XmlDocument referenceDocument, signatureDocument;
        // The appended attribute reuses the name from the unprefixed check, gets no value, and
        // becomes part of the content copy written below.
        if (addNamespace) {
            System.Xml.XmlAttribute namespaceAttribute = contentDocument.CreateAttribute(StringResources.GetString(1964106533));
            contentDocument.DocumentElement.Attributes.Append(namespaceAttribute);
        }
        // This check runs after content is parsed, so bad content throws before an unknown
        // namespace can be reported.
        if (namespaceUri != NamespaceV1 && namespaceUri != NamespaceV2) {
            error = StringResources.GetString(1964083978) + namespaceUri + StringResources.GetString(1964103986);
            return string.Empty;
        }
        {
            // The writer targets a MemoryStream in UTF-8; the bytes are read only after
            // writer.Close, which flushes buffered output into the stream.
            stream = new System.IO.MemoryStream();
            writer = new System.Xml.XmlTextWriter(stream, System.Text.Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement(StringResources.GetString(1964084164));
            writer.WriteAttributeString(StringResources.GetString(1964084193), namespaceUri);
            writer.WriteStartElement(StringResources.GetString(1964084209));
            // Optional id and type are omitted when empty. ReadDocument turns missing ones into
            // empty strings, so a parse-then-build round trip keeps them absent.
            if (!string.IsNullOrEmpty(contentId)) {
                writer.WriteAttributeString(StringResources.GetString(1964084103), contentId);
            }
            if (!string.IsNullOrEmpty(contentType)) {
                writer.WriteAttributeString(StringResources.GetString(1964122581), contentType);
            }
            writer.WriteAttributeString(StringResources.GetString(1964084118), StringResources.GetString(1964084132));
            // WriteRaw inserts the reserialized content without escaping; WriteDocument supplies
            // it without an XML declaration, so it can sit inside this element.
            writer.WriteRaw(WriteDocument(contentDocument));
            writer.WriteEndElement();
            // The reference and signature readers are created in both layouts but only read when
            // not enveloped. In the enveloped layout ReadDocument leaves referenceXml and
            // signatureXml empty, and the readers are just closed.
            reader = new System.Xml.XmlTextReader(referenceXml, System.Xml.XmlNodeType.Element, null);
            reader.Normalization = true;
            {
                referenceDocument = new System.Xml.XmlDocument();
                if (!enveloped) {
                    referenceDocument.Load(reader);
                }
                reader.Close();
                reader = new System.Xml.XmlTextReader(signatureXml, System.Xml.XmlNodeType.Element, null);
                reader.Normalization = true;
                {
                    signatureDocument = new System.Xml.XmlDocument();
                    if (!enveloped) {
                        signatureDocument.Load(reader);
                    }
                    reader.Close();
                    // Inner-XML layout: the stored reference and signature fragments are reparsed
                    // and reserialized. signatureType is always written, while the name and format
                    // attributes appear only when they have a value.
                    if (!enveloped) {
                        writer.WriteStartElement(StringResources.GetString(1964084319));
                        writer.WriteStartElement(StringResources.GetString(1964084345));
                        writer.WriteRaw(WriteDocument(referenceDocument));
                        writer.WriteEndElement();
                        writer.WriteStartElement(StringResources.GetString(1964084231));
                        writer.WriteAttributeString(StringResources.GetString(1964084118), StringResources.GetString(1964084286));
                        writer.WriteAttributeString(StringResources.GetString(1964084443), signatureType);
                        if (!string.IsNullOrEmpty(signatureName)) {
                            writer.WriteAttributeString(StringResources.GetString(1964084477), signatureName);
                        }
                        if (!string.IsNullOrEmpty(signatureFormat)) {
                            writer.WriteAttributeString(StringResources.GetString(1964084366), signatureFormat);
                        }
                        writer.WriteRaw(WriteDocument(signatureDocument));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    } else {
                        writer.WriteStartElement(StringResources.GetString(1964084374));
                        writer.WriteStartElement(StringResources.GetString(1964084406));
                        // In the second namespace the algorithm attribute is always written, even
                        // when empty. In the first it appears only with a value, so a document
                        // parsed without it is rebuilt without it.
                        if (namespaceUri == NamespaceV2 || !string.IsNullOrEmpty(referenceAlgorithm)) {
                            writer.WriteAttributeString(StringResources.GetString(1964084563), referenceAlgorithm);
                        }
                        // The method is written with a fixed prefix in front. ReadDocument stores
                        // the attribute as read, so the prefix is added only when it is missing.
                        writer.WriteAttributeString(StringResources.GetString(1964084602), PrefixMethod(referenceMethod));
                        writer.WriteAttributeString(StringResources.GetString(1964084504), referenceUri);
                        // referenceData goes in through WriteRaw, without escaping, as the
                        // element's literal content.
                        writer.WriteRaw(referenceData);
                        writer.WriteEndElement();
                        writer.WriteStartElement(StringResources.GetString(1964084526));
                        // Same namespace rule as the reference algorithm above.
                        if (namespaceUri == NamespaceV2 || !string.IsNullOrEmpty(signatureAlgorithm)) {
                            writer.WriteAttributeString(StringResources.GetString(1964084563), signatureAlgorithm);
                        }
                        writer.WriteAttributeString(StringResources.GetString(1964084602), PrefixMethod(signatureMethod));
                        writer.WriteAttributeString(StringResources.GetString(1964084504), signatureUri);
                        writer.WriteAttributeString(StringResources.GetString(1964084118), StringResources.GetString(1964084286));
                        writer.WriteAttributeString(StringResources.GetString(1964084443), signatureType);
                        if (!string.IsNullOrEmpty(signatureName)) {
                            writer.WriteAttributeString(StringResources.GetString(1964084477), signatureName);
                        }
                        if (!string.IsNullOrEmpty(signatureFormat)) {
                            writer.WriteAttributeString(StringResources.GetString(1964084366), signatureFormat);
                        }
                        // signatureData, like referenceData, is written raw as the element's
                        // content.
                        writer.WriteRaw(signatureData);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    // Closes the root element; WriteEndDocument and Close then flush everything
                    // into stream before it is decoded.
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                    // The UTF-8 writer emits a byte order mark, which UTF8.GetString turns into a
                    // leading U+FEFF character. TrimToFirstElement drops it, so the result starts
                    // with the XML declaration.
                    return TrimToFirstElement(System.Text.Encoding.UTF8.GetString(stream.ToArray()));
                }
            }
        }
    }
    /// <summary>
    /// Compares a name with ReferenceName. An exact match returns true at once. Otherwise each side
    /// is lower-cased and, only if it contains a fixed marker (found case-insensitively), cut at
    /// the marker, trimmed, and stripped of trailing ';', ',', '.' and ':'. Example: a name "ABC; "
    /// followed by the marker reduces to "abc; ", then to "abc;" after Trim, then to "abc", and
    /// matches a ReferenceName that reduces to "abc". Without the marker only case differs. Null
    /// returns false.
    /// </summary>
    internal static bool MatchesExpectedName(string name) {
        if (name == null) {
            return false;
        }
        if (ReferenceName == name) {
            return true;
        }
        int index = ReferenceName.IndexOf(StringResources.GetString(1964084676), System.StringComparison.OrdinalIgnoreCase);
        string expected = ReferenceName.ToLower();
        if (index != -1) {
            expected = expected.Remove(index, expected.Length - index).Trim().TrimEnd(new char[]{';', ',', '.', ':'});
        }
        index = name.IndexOf(StringResources.GetString(1964084676), System.StringComparison.OrdinalIgnoreCase);
        string actual = name.ToLower();
        if (index != -1) {
            actual = actual.Remove(index, actual.Length - index).Trim().TrimEnd(new char[]{';', ',', '.', ':'});
        }
        return expected == actual;
    }
    /// <summary>
    /// Fills the fields from a loaded document using XPath with a prefix bound to namespaceUri, so
    /// the caller must set namespaceUri first. It always reads content and its optional id and
    /// type, then tests two selectors. A hit on the first reads the inner-XML layout and returns
    /// with enveloped false. Otherwise a hit on the second reads the text-and-attribute layout with
    /// enveloped true. When neither matches, only the content fields change. Absent required nodes
    /// or attributes throw NullReferenceException, which the parse methods turn into -1.
    /// </summary>
    private void ReadDocument(System.Xml.XmlDocument document) {
        System.Xml.XmlNode signatureNode;
        System.Xml.XmlNamespaceManager namespaces = new System.Xml.XmlNamespaceManager(document.NameTable);
        namespaces.AddNamespace(StringResources.GetString(1964084694), namespaceUri);
        System.Xml.XmlNode signatureXmlNode;
        // The content node itself is required; only its id and type fall back to empty when
        // missing.
        System.Xml.XmlNode contentNode = document.SelectSingleNode(StringResources.GetString(1964084716), namespaces);
        content = contentNode.InnerXml;
        contentId = contentNode.Attributes[StringResources.GetString(1964084103)] == null ? string.Empty : contentNode.Attributes[StringResources.GetString(1964084103)].Value;
        contentType = contentNode.Attributes[StringResources.GetString(1964122581)] == null ? string.Empty : contentNode.Attributes[StringResources.GetString(1964122581)].Value;
        System.Xml.XmlNode referenceNode;
        if (document.SelectSingleNode(StringResources.GetString(1964084613), namespaces) != null) {
            enveloped = false;
            // Inner-XML layout: the data fields are set empty, and the algorithm, method and URI
            // fields keep their empty values from Clear.
            System.Xml.XmlNode referenceXmlNode = document.SelectSingleNode(StringResources.GetString(1964084810), namespaces);
            referenceXml = referenceXmlNode.InnerXml;
            referenceData = string.Empty;
            signatureXmlNode = document.SelectSingleNode(StringResources.GetString(1964084739), namespaces);
            signatureXml = signatureXmlNode.InnerXml;
            // signatureType is required here, while name and format default to empty.
            signatureType = signatureXmlNode.Attributes[StringResources.GetString(1964084443)].Value;
            signatureName = signatureXmlNode.Attributes[StringResources.GetString(1964084477)] == null ? string.Empty : signatureXmlNode.Attributes[StringResources.GetString(1964084477)].Value;
            signatureFormat = signatureXmlNode.Attributes[StringResources.GetString(1964084366)] == null ? string.Empty : signatureXmlNode.Attributes[StringResources.GetString(1964084366)].Value;
            signatureData = string.Empty;
            return;
        }
        if (document.SelectSingleNode(StringResources.GetString(1964084949), namespaces) != null) {
            enveloped = true;
            referenceNode = document.SelectSingleNode(StringResources.GetString(1964084888), namespaces);
            // InnerText keeps only text and drops any child markup; BuildXml writes this text back
            // with WriteRaw.
            referenceData = referenceNode.InnerText;
            referenceAlgorithm = referenceNode.Attributes[StringResources.GetString(1964084563)] == null ? string.Empty : referenceNode.Attributes[StringResources.GetString(1964084563)].Value;
            // Method and URI are required on both reference and signature nodes. Only the
            // algorithm attribute is optional, which matches BuildXml writing it conditionally in
            // the first namespace.
            referenceMethod = referenceNode.Attributes[StringResources.GetString(1964084602)].Value;
            referenceUri = referenceNode.Attributes[StringResources.GetString(1964084504)].Value;
            referenceXml = string.Empty;
            signatureNode = document.SelectSingleNode(StringResources.GetString(1964085078), namespaces);
            signatureData = signatureNode.InnerText;
            signatureAlgorithm = signatureNode.Attributes[StringResources.GetString(1964084563)] == null ? string.Empty : signatureNode.Attributes[StringResources.GetString(1964084563)].Value;
            signatureMethod = signatureNode.Attributes[StringResources.GetString(1964084602)].Value;
            signatureUri = signatureNode.Attributes[StringResources.GetString(1964084504)].Value;
            signatureType = signatureNode.Attributes[StringResources.GetString(1964084443)].Value;
            signatureName = signatureNode.Attributes[StringResources.GetString(1964084477)] == null ? string.Empty : signatureNode.Attributes[StringResources.GetString(1964084477)].Value;
            signatureFormat = signatureNode.Attributes[StringResources.GetString(1964084366)] == null ? string.Empty : signatureNode.Attributes[StringResources.GetString(1964084366)].Value;
            signatureXml = string.Empty;
        }
    }
    /// <summary>
    /// Serializes a document without an XML declaration so its text can be embedded with WriteRaw.
    /// ConformanceLevel.Auto accepts fragment-shaped output, and Entitize writes new-line
    /// characters a reader would normalize as character references. The default UTF-8 settings
    /// prepend a byte order mark, which TrimToFirstElement removes.
    /// </summary>
    private string WriteDocument(System.Xml.XmlDocument document) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
        settings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
        settings.NewLineHandling = System.Xml.NewLineHandling.Entitize;
        settings.OmitXmlDeclaration = true;
        System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, settings);
        document.WriteTo(writer);
        writer.Close();
        return TrimToFirstElement(System.Text.Encoding.UTF8.GetString(stream.ToArray()));
    }
    /// <summary>
    /// Returns method unchanged when it already starts, ordinally, with the fixed prefix, and
    /// otherwise the prefix plus method. For a value "x" the result is the prefix followed by "x",
    /// and a second call on that result returns it unchanged. A null method yields the prefix
    /// alone, since concatenation treats null as empty.
    /// </summary>
    private static string PrefixMethod(string method) {
        string prefix = StringResources.GetString(1964084495);
        if (method != null && method.StartsWith(prefix, System.StringComparison.Ordinal)) {
            return method;
        }
        return prefix + method;
    }
    private string TrimToFirstElement(string xml) {
        int index = xml.IndexOf('<');
        if (index > 0) {
            xml = xml.Substring(index, xml.Length - index);
        }
        return xml;
    }
    /// <summary>
    /// Resets every field except namespaceUri to empty or false. The parse methods call it at the
    /// start and on each failure, so after a failed parse the getters return empty strings while
    /// namespaceUri keeps its earlier value.
    /// </summary>
    private void Clear() {
        content = string.Empty;
        contentId = string.Empty;
        contentType = string.Empty;
        referenceXml = string.Empty;
        referenceData = string.Empty;
        referenceAlgorithm = string.Empty;
        referenceMethod = string.Empty;
        referenceUri = string.Empty;
        signatureXml = string.Empty;
        signatureData = string.Empty;
        signatureAlgorithm = string.Empty;
        signatureMethod = string.Empty;
        signatureUri = string.Empty;
        signatureType = string.Empty;
        signatureName = string.Empty;
        signatureFormat = string.Empty;
        enveloped = false;
        error = string.Empty;
    }
}
