using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>
/// SizeFormatter members under the names their callers use.
/// </summary>
internal static partial class SizeFormatter
{
    /// <summary>
    /// The text as a UTF-8 stream positioned at its start.
    /// </summary>
    public static Stream ToStream(string text)
    {
        return new MemoryStream(Encoding.UTF8.GetBytes(text));
    }

    // the byte-size text (FormatByteSize)

    public static string FormatSize(long amount)
    {
        return FormatByteSize(amount);
    }

    public static string FileSize2String(long amount)
    {
        return FormatByteSize(amount);
    }

    public static string ConvertToByteFileSize(long amount)
    {
        return FormatByteSize(amount);
    }

    // XML parsing (ParseXmlBytes, ParseXmlString) and namespaces (CreateNamespaceManager, ApplyNamespaceMapping)

    public static XmlDocument LoadXmlFromBytes(byte[] xmlData)
    {
        return ParseXmlBytes(xmlData);
    }

    public static XmlDocument LoadXmlFromString(string xmlData)
    {
        return ParseXmlString(xmlData);
    }

    public static XmlDocument XmlParse(string xmlData)
    {
        return ParseXmlString(xmlData);
    }

    public static XmlNamespaceManager GetNamespaceManager(XmlDocument xmlDoc)
    {
        return CreateNamespaceManager(xmlDoc);
    }

    public static void AddNamespace(XmlNamespaceManager ns, string prefix, string uri)
    {
        ApplyNamespaceMapping(ns, prefix, uri);
    }

    /// <summary>
    /// Merges adjacent text nodes of a parsed document before it is read.
    /// </summary>
    public static void PrepareDocument(XmlDocument document)
    {
        document.Normalize();
    }

    public static string GetOuterXml(XmlNode node)
    {
        return node.OuterXml;
    }

    /// <summary>
    /// The XML without the white space between its tags (indentation and line breaks).
    /// </summary>
    public static string XmlClearWhiteSpace(string xml)
    {
        return Regex.Replace(xml, @">\s+<", "><").Trim();
    }

    /// <summary>
    /// A stylesheet on one line: the white space between its tags removed.
    /// </summary>
    public static string ConvertXsltToLine(string xslt)
    {
        return XmlClearWhiteSpace(xslt);
    }
}

/// <summary>
/// SizeFormatter's XML parsing and size text under another name.
/// </summary>
internal static class XmlLoader
{
    public static XmlDocument LoadXmlFromBytes(byte[] xmlData)
    {
        return SizeFormatter.ParseXmlBytes(xmlData);
    }

    public static XmlDocument LoadXmlFromString(string xmlData)
    {
        return SizeFormatter.ParseXmlString(xmlData);
    }

    public static string FormatSize(long amount)
    {
        return SizeFormatter.FormatByteSize(amount);
    }
}

/// <summary>
/// The visualization catalog (SignatureVerifier) under the names the WPF viewer calls it by.
/// </summary>
internal static class SignatureVerifierNames
{
    /// <summary>
    /// Looks up the catalog entry of a stylesheet (CompareVersion): 1 when found, then
    /// GetCachePath() gives its file.
    /// </summary>
    public static int GetCachePath(this SignatureVerifier catalog, string machcode, string channel, string cert)
    {
        return catalog.CompareVersion(machcode, channel, cert);
    }

    public static string GetCachePath(this SignatureVerifier catalog)
    {
        return catalog.GetCatalogPath();
    }

    /// <summary>
    /// The number of catalog entries, -1 when the catalog cannot be read (CountEntries).
    /// </summary>
    public static int GetLastError(this SignatureVerifier catalog)
    {
        return catalog.CountEntries();
    }
}

/// <summary>
/// Folders the viewer reads its catalogs from.
/// </summary>
internal static class AppDirectories
{
    /// <summary>
    /// The visualization folder (Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath).
    /// </summary>
    public static string GetVisualizationsPath()
    {
        return Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath;
    }
}
