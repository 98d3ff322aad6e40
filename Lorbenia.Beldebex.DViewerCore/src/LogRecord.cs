/*
 * Collects logging, XML, size-formatting and catalog helpers. LogWriter appends lines to
 * time-named files and falls back to the Windows event log. SizeFormatter strips a leading marker
 * before parsing XML, tests whether bytes are an accepted document, formats byte counts and
 * rebuilds a node as a standalone document for canonicalization. ArchiveItem pairs a file name and
 * content with a date read from the name. SignatureVerifier picks entries from an XML catalog on
 * disk.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Xml;
using Lorbenia.Beldebex.DViewerCore.Utils;

/// <summary>
/// Plain holder with no validation. Unset strings are null, the timestamp is default(DateTime) and
/// the size is 0.
/// </summary>
internal sealed class LogRecord
{
	private string name;
	private string path;
	private DateTime timestamp;
	private string author;
	private string description;
	private string category;
	private string version;
	private int size;

	public LogRecord()
	{
        
    }
    public string GetName()
    {
        return name;
    }
    public void SetName(string e)
    {
        name = e;
    }
    public string GetPath()
    {
        return path;
    }
    public void SetPath(string e)
    {
        path = e;
    }
    public DateTime GetTimestamp()
    {
        return timestamp;
    }
    public void SetTimestamp(DateTime e)
    {
        timestamp = e;
    }
    public string GetAuthor()
    {
        return author;
    }
    public void SetAuthor(string e)
    {
        author = e;
    }
    public string GetDescription()
    {
        return description;
    }
    public void SetDescription(string e)
    {
        description = e;
    }
    public string GetCategory()
    {
        return category;
    }
    public void SetCategory(string e)
    {
        category = e;
    }
    public string GetVersion()
    {
        return version;
    }
    public void SetVersion(string e)
    {
        version = e;
    }
    public int GetSize()
    {
        return size;
    }
    public void SetSize(int e)
    {
        size = e;
    }
}
internal sealed class LogWriter
{
	private bool enabled;
	private bool initialized;
	private string directory;

	public LogWriter()
	{
        directory = string.Empty;
	}

    /// <summary>
    /// Sets initialized to false first, so a failure logged from the catch also reaches the event
    /// log. It becomes true only after the directory is created and the permission demand has run.
    /// A failure is logged but neither stops initialization nor clears enabled.
    /// </summary>
    public void Initialize(string dir, bool enable)
    {
        initialized = false;
        directory = dir;
        enabled = enable;

        if (enabled)
        {
            try
            {
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                FileIOPermission dp = new FileIOPermission(
                    FileIOPermissionAccess.Read | FileIOPermissionAccess.Write | FileIOPermissionAccess.Append, directory);
                dp.Demand();
            }
            catch (Exception t)
            {
                WriteLog(string.Empty, StringResources.frz(1964106700) + t.ToString());
            }
        }

        initialized = true;
    }
    /// <summary>
    /// Until Initialize completes, each message also goes to the event log, and with logging
    /// disabled that is the only output. The file name comes from the current time in the
    /// frz(1964106725) format, so entries whose times format alike share a file.
    /// </summary>
    public void WriteLog(string kaynak, string mesaj)
    {
        if (!initialized)
            WriteEventLog(kaynak, mesaj);

        if (!enabled)
            return;

        DateTime now = DateTime.Now;
        string path = string.Empty;

        try
        {
            path = StringResources.frz(1964106734) + now.ToString(StringResources.frz(1964106725)) + StringResources.frz(1964106736);
            AppendToFile(kaynak, mesaj, path, now);
        }
        catch (IOException)
        {
            // After an IOException, up to ten alternate names with suffix 0 to 9 are tried and the
            // first success stops the loop. If the name with suffix 9 also fails, the message goes
            // to the event log. For example, if the primary name and suffix 0 fail, the line lands
            // in the file with suffix 1.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    path = StringResources.frz(1964106734) + now.ToString(StringResources.frz(1964106725)) + StringResources.frz(1964106637) + i.ToString();
                    AppendToFile(kaynak, mesaj, path, now);
                    break;
                }
                catch
                {
                    if (i == 9)
                    {
                        WriteEventLog(kaynak, mesaj);
                    }
                }
            }
        }
        catch (Exception t)
        {
            // Any failure other than IOException sends the message to the event log with the
            // exception text appended.
            WriteEventLog(kaynak, mesaj + StringResources.frz(1964106651) + t.ToString());
        }
    }
    /// <summary>
    /// The path is relative to directory, joined with the frz(1964169277) separator. An existing
    /// file is appended to and a missing one is created, then one formatted line with time, source
    /// and message is written and the writer closed.
    /// </summary>
    private void AppendToFile(string kaynak, string mesaj, string path, DateTime time)
    {
        TextWriter tw;
        if (!File.Exists(directory + StringResources.frz(1964169277) + path))
            tw = File.CreateText(directory + StringResources.frz(1964169277) + path);
        else
            tw = File.AppendText(directory + StringResources.frz(1964169277) + path);

        tw.WriteLine(string.Format(StringResources.frz(1964106646), time.ToString(StringResources.frz(1964106681)), kaynak, mesaj));
        tw.Close();
    }
    /// <summary>
    /// Writes an Error entry under the frz(1964106843) source. Any failure is swallowed, so this
    /// fallback never throws.
    /// </summary>
    private void WriteEventLog(string kaynak, string mesaj)
    {
        try
        {
            EventLogEntryType eventLogEntryType = EventLogEntryType.Error;
            EventLog appLog = new EventLog { Source = StringResources.frz(1964106843) };
            appLog.WriteEntry(Environment.NewLine + StringResources.frz(1964106857) + kaynak + Environment.NewLine
                              + mesaj, eventLogEntryType);
        }
        catch
        {
            // ignored
        }
    }
}
internal static partial class SizeFormatter
{
	/// <summary>
	/// Byte counts for each unit, each 1024 times the previous: kiloByte = 1024, megaByte =
	/// 1,048,576, up to exaByte = 2^60. The static fields initialize in declaration order, so each
	/// shift sees the value above it.
	/// </summary>
	private static long byteUnit = 1L;
	private static long kiloByte = byteUnit << 10;
	private static long megaByte = kiloByte << 10;
	private static long gigaByte = megaByte << 10;
	private static long teraByte = gigaByte << 10;
	private static long petaByte = teraByte << 10;
	private static long exaByte = petaByte << 10;

    /// <summary>
    /// If a '&lt;' sits at index 1 or 2, the characters before it are dropped, so "ab&lt;x/&gt;"
    /// becomes "&lt;x/&gt;". After that, four characters are cut repeatedly while the text starts
    /// with the frz(1964109617) string.
    /// </summary>
    public static string TrimLeadingMarker(string data)
    {
        int position = data.IndexOf('<');

        if (position > 0 && position < 3)
        {
            data = data.Substring(position, data.Length - position);
        }

        while (data.StartsWith(StringResources.frz(1964109617)) && data.Length > 0)
        {
            data = data.Substring(4);
        }

        return data;
    }
    /// <summary>
    /// Works on the Base64 form, where four characters encode three bytes, so each four-character
    /// cut removes exactly three leading bytes and leaves valid Base64.
    /// </summary>
    public static byte[] TrimLeadingMarkerBytes(byte[] data)
    {
        string stringData = Convert.ToBase64String(data);
        while (stringData.StartsWith(StringResources.frz(1964109617)) && stringData.Length > 0)
        {
            stringData = stringData.Substring(4);
        }

        return Convert.FromBase64String(stringData);
    }
    /// <summary>
    /// The marker is stripped first, whitespace is preserved and XmlResolver is null, so Load
    /// fetches no external resources. Malformed input throws XmlException.
    /// </summary>
    public static XmlDocument ParseXmlBytes(byte[] xmlData)
    {
        XmlDocument doc = new XmlDocument();
        XmlTextReader xmlReader = new XmlTextReader(new MemoryStream(TrimLeadingMarkerBytes(xmlData)), new NameTable());
        xmlReader.Normalization = true;
        xmlReader.XmlResolver = null;
        doc.PreserveWhitespace = true;
        doc.Load(xmlReader);
        return doc;
    }
    public static XmlDocument ParseXmlString(string xmlData)
    {
        XmlDocument doc = new XmlDocument();
        XmlTextReader xmlReader = new XmlTextReader(new StringReader(TrimLeadingMarker(xmlData)), new NameTable());
        xmlReader.Normalization = true;
        xmlReader.XmlResolver = null;
        doc.PreserveWhitespace = true;
        doc.Load(xmlReader);
        return doc;
    }
    public static XmlNamespaceManager CreateNamespaceManager(XmlDocument xmlDoc)
    {
        XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
        ns.AddNamespace(StringResources.frz(1964109774), StringResources.frz(1964100119));
        ns.AddNamespace(StringResources.frz(1964109765), StringResources.frz(1964100302));
        ns.AddNamespace(StringResources.frz(1964109777), StringResources.frz(1964109793));
        ns.AddNamespace(StringResources.frz(1964109721), AsicFactory.SharedStringOne);
        ns.AddNamespace(StringResources.frz(1964109718), AsicFactory.SharedStringFour);
        return ns;
    }
    /// <summary>
    /// The uri argument only selects a branch: the value bound to prefix is the one chosen below,
    /// and the first matching branch wins. Several branches test the prefix alone and accept any
    /// uri. The existing binding is removed and then added again.
    /// </summary>
    public static void ApplyNamespaceMapping(XmlNamespaceManager ns, string prefix, string uri)
    {
        string version = string.Empty;

        if (prefix == StringResources.frz(1964109735) && uri == StringResources.frz(1964109756))
        {
            version = StringResources.frz(1964105801);
        }
        else if (prefix == StringResources.frz(1964109735) && uri == StringResources.frz(1964105739))
        {
            version = StringResources.frz(1964105728);
        }
        else if (prefix == StringResources.frz(1964109735) && uri == StringResources.frz(1964105922))
        {
            version = StringResources.frz(1964105951);
        }
        else if (prefix == StringResources.frz(1964109735) && uri == StringResources.frz(1964105881))
        {
            version = StringResources.frz(1964100269);
        }
        else if (prefix == StringResources.frz(1964105876) && uri == StringResources.frz(1964109756))
        {
            version = StringResources.frz(1964105895);
        }
        else if (prefix == StringResources.frz(1964105876) && uri == StringResources.frz(1964105739))
        {
            version = StringResources.frz(1964106097);
        }
        else if (prefix == StringResources.frz(1964105876) && uri == StringResources.frz(1964105922))
        {
            version = StringResources.frz(1964106179);
        }
        else if (prefix == StringResources.frz(1964106141))
        {
            version = StringResources.frz(1964106146);
        }
        else if (prefix == StringResources.frz(1964106322) && uri == StringResources.frz(1964109756))
        {
            version = StringResources.frz(1964106343);
        }
        else if (prefix == StringResources.frz(1964106263))
        {
            version = StringResources.frz(1964106286);
        }
        else if (prefix == StringResources.frz(1964106448))
        {
            version = StringResources.frz(1964106479);
        }
        else if (prefix == StringResources.frz(1964106384))
        {
            version = StringResources.frz(1964106403);
        }

        ns.RemoveNamespace(prefix, version);
        ns.AddNamespace(prefix, version);
    }
    /// <summary>
    /// Returns true when the root namespace starts with the frz(1964106479) string. It also returns
    /// true when the root is in SignatureDocument.NamespaceV1 or V2 and the content extracted from
    /// it has such a root. A nonzero ParseBase64 result is thrown and, like any parse error, caught
    /// as false.
    /// </summary>
    public static bool IsAcceptedXmlDocument(byte[] data)
    {
        try
        {
            XmlDocument doc = ParseXmlBytes(data);
            if (doc.DocumentElement.NamespaceURI.StartsWith(StringResources.frz(1964106479)))
            {
                return true;
            }

            if (doc.DocumentElement.NamespaceURI.StartsWith(SignatureDocument.NamespaceV1) ||
                doc.DocumentElement.NamespaceURI.StartsWith(SignatureDocument.NamespaceV2))
            {
                SignatureDocument signatureDocument = new SignatureDocument();
                if (signatureDocument.ParseBase64(Convert.ToBase64String(data)) != 0)
                {
                    throw new Exception(signatureDocument.GetError());
                }
                if (ParseXmlString(signatureDocument.GetContent()).DocumentElement.NamespaceURI.StartsWith(StringResources.frz(1964106479)))
                {
                    return true;
                }
            }

            return false;
        }
        catch { return false; }
    }
    /// <summary>
    /// After trimming, the length must be a multiple of four and the frz(1964106561) pattern must
    /// match before decoding is tried. For example, "abc" fails on length. Null input or a decode
    /// error returns false through the catch.
    /// </summary>
    public static bool IsBase64String(string base64String)
    {
        try
        {
            base64String = base64String.Trim();
            if (((base64String.Length % 4) == 0) &&
                Regex.IsMatch(base64String, StringResources.frz(1964106561), RegexOptions.None))
            {
                Convert.FromBase64String(base64String);
                return true;
            }
            return false;
        }
        catch { return false; }
    }
    /// <summary>
    /// Negative amounts count as 0. The largest unit not above amount is chosen: 1536 is at least
    /// kiloByte but below megaByte, so it becomes 1536 / 1024 = 1.5 with two decimal digits, while
    /// 999 stays in bytes with zero digits.
    /// </summary>
    public static string FormatByteSize(long amount)
    {
        if (amount < 0)
        {
            amount = 0;
        }
        if (amount >= exaByte)
        {
            return FormatSize(amount, exaByte, 2, StringResources.frz(1964106595));
        }
        if (amount >= petaByte)
        {
            return FormatSize(amount, petaByte, 2, StringResources.frz(1964106618));
        }
        if (amount >= teraByte)
        {
            return FormatSize(amount, teraByte, 2, StringResources.frz(1964106609));
        }
        if (amount >= gigaByte)
        {
            return FormatSize(amount, gigaByte, 2, StringResources.frz(1964106504));
        }
        if (amount >= megaByte)
        {
            return FormatSize(amount, megaByte, 2, StringResources.frz(1964106503));
        }
        if (amount >= kiloByte)
        {
            return FormatSize(amount, kiloByte, 2, StringResources.frz(1964106526));
        }
        return FormatSize(amount, byteUnit, 0, StringResources.frz(1964169513));
    }
    /// <summary>
    /// The division is done in double, and the decimal separator and digit count come from the
    /// NumberFormatInfo passed to the frz(1964106517) format.
    /// </summary>
    private static string FormatSize(long amount, long div, int digit, string label)
    {
        return string.Format(new NumberFormatInfo { NumberDecimalSeparator = StringResources.frz(1964169482), NumberDecimalDigits = digit }, StringResources.frz(1964106517),
            (double)amount / div, label);
    }

    /// <summary>
    /// Copies node into a new document as its root and appends to that root the ancestor attributes
    /// whose names start with the frz(1964106533) string, so the result stands alone.
    /// </summary>
    internal static XmlDocument ExtractNodeDocument(XmlNode node)
    {
        XmlNode tempNode = node;

        Hashtable isInclusive = new Hashtable();
        XmlTextReader t = new XmlTextReader(
            tempNode.OuterXml, XmlNodeType.Element, null) { Normalization = true };
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.PreserveWhitespace = true;
        xmlDocument.Load(t);

        // First pass: each ancestor's key (that string alone when the ancestor has no prefix,
        // otherwise frz(1964106545) plus the prefix) maps to its namespace URI. The nearest
        // ancestor is recorded first and later ones with the same key are skipped.
        while (tempNode.ParentNode != null && tempNode.ParentNode.NodeType != XmlNodeType.Document)
        {
            tempNode = tempNode.ParentNode;

            string key;
            if (tempNode.Prefix.Length == 0)
                key = StringResources.frz(1964106533);
            else
                key = StringResources.frz(1964106545) + tempNode.Prefix;

            if (!isInclusive.Contains(key))
                isInclusive.Add(key, tempNode.NamespaceURI);
        }

        XmlParserContext context = new XmlParserContext(null, null,
            null, XmlSpace.Preserve);
        t = new XmlTextReader(xmlDocument.DocumentElement.OuterXml,
            XmlNodeType.Element, context);
        // Reads the copy from a string snapshot. A key is appended to the root only if the
        // element's namespace is non-empty, matches the recorded URI for that key and is not
        // already the value of a root attribute. Because that check reads the live root, each URI
        // is appended at most once.
        while (t.Read())
        {
            if (t.NodeType == XmlNodeType.Element)
            {
                bool isRealInclusiveAttribute = true;
                for (int i = 0; i < xmlDocument.DocumentElement.Attributes.Count && isRealInclusiveAttribute; i++)
                {
                    if (xmlDocument.DocumentElement.Attributes[i].Value == t.NamespaceURI)
                        isRealInclusiveAttribute = false;
                }

                if (isRealInclusiveAttribute && t.NamespaceURI.Length != 0)
                {
                    string key;
                    if (t.Prefix.Length == 0)
                        key = StringResources.frz(1964106533);
                    else
                        key = StringResources.frz(1964106545) + t.Prefix;

                    if (isInclusive.Contains(key) && (string)isInclusive[key] == t.NamespaceURI)
                    {
                        XmlAttribute newNode = xmlDocument.CreateAttribute(key);
                        newNode.Value = t.NamespaceURI;
                        xmlDocument.DocumentElement.Attributes.Append(newNode);
                    }
                }
            }
        }

        t.Close();
        tempNode = xmlDocument.DocumentElement;

        // Names already on the root are remembered so the second walk doesn't override them.
        Hashtable ht = new Hashtable();
        if (tempNode.Attributes != null)
        {
            foreach (XmlAttribute attribute in tempNode.Attributes)
            {
                if (attribute.Name.StartsWith(StringResources.frz(1964106533)))
                {
                    if (!ht.Contains(attribute.Name))
                        ht.Add(attribute.Name, attribute.Value);
                }
            }
        }

        isInclusive.Clear();
        tempNode = node;

        // Second pass: climbs through every ancestor, with the nearest value winning, and appends
        // each collected attribute to the root.
        while (tempNode.ParentNode != null)
        {
            tempNode = tempNode.ParentNode;

            if (tempNode.Attributes != null)
            {
                foreach (XmlAttribute attribute in tempNode.Attributes)
                {
                    if (attribute.Name.StartsWith(StringResources.frz(1964106533)) && !ht.Contains(attribute.Name) &&
                        !isInclusive.Contains(attribute.Name))
                        isInclusive.Add(attribute.Name, attribute.Value);
                }
            }
        }

        IEnumerator xEnum = isInclusive.Keys.GetEnumerator();
        while (xEnum.MoveNext())
        {
            string attributeName = (string)xEnum.Current;
            XmlAttribute attribute = xmlDocument.CreateAttribute(attributeName);
            attribute.Value = (string)isInclusive[attributeName];
            xmlDocument.DocumentElement.Attributes.Append(attribute);
        }

        return xmlDocument;
    }

    /// <summary>
    /// Applies inclusive canonicalization without comments to the whole document and returns the
    /// transform's output stream.
    /// </summary>
    internal static Stream CanonicalizeToStream(XmlDocument doc)
    {
        System.Security.Cryptography.Xml.XmlDsigC14NTransform dsigC14NTransform
            = new System.Security.Cryptography.Xml.XmlDsigC14NTransform(false);
        dsigC14NTransform.LoadInput(doc);
        return (Stream)dsigC14NTransform.GetOutput();
    }
}
internal sealed class ArchiveItem
{
	private string fileName;
	private byte[] content;
	private DateTime? parsedDate;

	/// <summary>
	/// The regex reads from the bare file name, and the match is parsed with the frz(1964170550)
	/// format under the current culture. When nothing matches or parsing fails, parsedDate stays
	/// null. Content is stored as given.
	/// </summary>
	public ArchiveItem(string name, byte[] data)
	{
        fileName = name;
        content = data;
        Regex r = new Regex(StringResources.frz(1964106764));
        parsedDate = null;
        DateTime dt;

        string t = r.Match(Path.GetFileName(name)).Value;
        if (DateTime.TryParseExact(t, StringResources.frz(1964170550), null, 
            System.Globalization.DateTimeStyles.None, out dt))
        {
            parsedDate = dt;
        }
    }

    public string GetFileName()
    {
        return fileName;
    }
    public byte[] GetContent()
    {
        return content;
    }
    public DateTime? GetParsedDate()
    {
        return parsedDate;
    }
    public void SetContent(byte[] e)
    {
        content = e;
    }
}
internal sealed class SignatureVerifier
{
	private XmlDocument catalog;
	private string selectedFile;
	private XmlNamespaceManager namespaceManager;

	/// <summary>
	/// A missing catalog file is ignored, leaving an empty document and no namespace manager, while
	/// other errors propagate. EnsureNamespace may rewrite the file on disk.
	/// </summary>
	public SignatureVerifier()
	{
        try
        {
            catalog = new XmlDocument();
            catalog.Load(Path.Combine(AppDirectories.GetVisualizationsPath(), StringResources.frz(1964106970)));
            catalog = EnsureNamespace(catalog, Path.Combine(AppDirectories.GetVisualizationsPath(), StringResources.frz(1964106970)), StringResources.frz(1964106977));
            namespaceManager = new XmlNamespaceManager(catalog.NameTable);
            namespaceManager.AddNamespace(StringResources.frz(1964106929), StringResources.frz(1964106977));
        }
        catch (FileNotFoundException)
        {
            // ignored
        }
    }
    /// <summary>
    /// selectedFile is set only by CompareVersion returning 1. Before that it is null and
    /// Path.Combine throws ArgumentNullException.
    /// </summary>
    public string GetCatalogPath()
    {
        return Path.Combine(AppDirectories.GetVisualizationsPath(), selectedFile);
    }
    /// <summary>
    /// Returns 1 and stores the file name when an entry matches. Otherwise the version part of
    /// machcode is compared with the catalog's for the same base name: 2 when newer, 3 when older,
    /// and 0 when equal or when the catalog version converts to 0. For example, "abc.5.xml" against
    /// a catalog "abc.3.xml" gives 2.
    /// </summary>
    public int CompareVersion(string machcode, string channel, string cert)
    {
        XmlNodeList entries = catalog.SelectNodes(StringResources.frz(1964107087) + machcode +
            StringResources.frz(1964107117) + channel + StringResources.frz(1964107010) + cert +
            StringResources.frz(1964107040), namespaceManager);

        XmlNode bestMatch = null;
        if (entries.Count > 0)
        {
            long smallestAge = long.MaxValue;
            foreach (XmlNode entry in entries)
            {
                // Chooses the latest date not after now, and future dates give negative ages that
                // are skipped. An unparsable date leaves t at DateTime.MinValue, so that entry
                // wins only if no other past date exists.
                DateTime.TryParse(entry.Attributes[StringResources.frz(1964107071)].Value, out DateTime t);
                DateTime now = DateTime.UtcNow;
                long age = now.Ticks - t.Ticks;

                if (age >= 0 && smallestAge > age)
                {
                    bestMatch = entry;
                    smallestAge = age;
                }
            }
        }

        if (bestMatch != null)
        {
            selectedFile = bestMatch.Attributes[StringResources.frz(1964107212)].Value;
            return 1;
        }

        int catalogVersion = Convert.ToInt32(FindCatalogVersion(GetBaseName(machcode)));
        if (catalogVersion != 0)
        {
            if (Convert.ToInt32(GetVersionPart(machcode)) > catalogVersion)
            {
                return 2;
            }

            if (Convert.ToInt32(GetVersionPart(machcode)) < catalogVersion)
            {
                return 3;
            }
        }

        return 0;
    }
    public int CountEntries()
    {
        try
        {
            return catalog.SelectNodes(StringResources.frz(1964107225), namespaceManager).Count;
        }
        catch { return -1; }
    }
    /// <summary>
    /// Splits the name without its final extension and takes the second part, so "abc.5.xml" gives
    /// "5". With no dot the frz(1964148270) default is returned.
    /// </summary>
    private string GetVersionPart(string data)
    {
        string tempName = Path.GetFileNameWithoutExtension(data);
        string[] tempParams = tempName.Split(new char[] { '.' });

        return tempParams.Length > 1 ? tempParams[1] : StringResources.frz(1964148270);
    }
    /// <summary>
    /// Takes the first dot-separated part, so "abc.5.xml" gives "abc".
    /// </summary>
    private string GetBaseName(string data)
    {
        string returnValue = data;

        string tempName = Path.GetFileNameWithoutExtension(returnValue);
        returnValue = tempName.Split(new char[] { '.' })[0];

        return returnValue;
    }
    /// <summary>
    /// Scans every entry, and when several share the base name the last one in document order sets
    /// the version.
    /// </summary>
    private string FindCatalogVersion(string filename1)
    {
        string filename2 = string.Empty;
        string version = StringResources.frz(1964148270);

        foreach (XmlNode t in catalog.SelectNodes(StringResources.frz(1964107225), namespaceManager))
        {
            filename2 = t.Attributes[StringResources.frz(1964034537)].Value.ToString();
            if (filename1 == GetBaseName(filename2))
                version = GetVersionPart(filename2);
        }

        return version;
    }
    /// <summary>
    /// A root already in uri is returned unchanged, and one in another namespace throws. Otherwise
    /// uri is set as the frz(1964106533) attribute, saved to path and reloaded, because setting an
    /// attribute does not change the NamespaceURI of elements already in the DOM.
    /// </summary>
    private XmlDocument EnsureNamespace(XmlDocument doc, string path, string uri)
    {
        if (!string.IsNullOrWhiteSpace(doc.DocumentElement.NamespaceURI))
        {
            if (!Equals(uri, doc.DocumentElement.NamespaceURI))
            {
                throw new Exception(StringResources.frz(1964107239) + doc.DocumentElement.NamespaceURI);
            }
            return doc;
        }

        doc.DocumentElement.SetAttribute(StringResources.frz(1964106533), uri);
        doc.Save(path);

        doc = new XmlDocument();
        doc.Load(path);

        return doc;
    }
}
