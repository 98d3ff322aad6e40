using System;
using System.Collections.Generic;
using BrendanGrant.Helpers.FileAssociation;
using Lorbenia.Beldebex.DViewerCore.Utils;

/// <summary>
/// The kind of a data object's content, as the WPF viewer picks its view by it. The views name
/// the kinds in three ways; each name set has the same values.
/// </summary>
internal enum MimeCategory
{
    Unknown,
    TEXT,
    IMAGE,
    TIFF,
    PDF,
    /// <summary>XML.</summary>
    BELDEBEX_XML_TEXT,
    /// <summary>An XML data container (XDC).</summary>
    BELDEBEX_XML_TEXT_AUG,
    /// <summary>Another XML media type (…+xml).</summary>
    BELDEBEX_XML_BINARY,

    Text = TEXT,
    Image = IMAGE,
    Tiff = TIFF,
    Pdf = PDF,
    Xml = BELDEBEX_XML_TEXT,
    XmlDataContainer = BELDEBEX_XML_TEXT_AUG,
    beldebexXML = BELDEBEX_XML_TEXT,
    beldebexXdcChunk = BELDEBEX_XML_TEXT_AUG,
    almostBeldebexXML = BELDEBEX_XML_BINARY
}

/// <summary>
/// Tells the kind of content from its MIME type.
/// </summary>
internal static class MimeClassifier
{
    public static MimeCategory Parse(string mimeType)
    {
        string type = ContentTypeNormalizer.BaseType(mimeType);
        if (type == null)
        {
            return MimeCategory.Unknown;
        }
        if (type == "text/plain")
        {
            return MimeCategory.TEXT;
        }
        if (type == "image/tiff")
        {
            return MimeCategory.TIFF;
        }
        if (type.StartsWith("image/"))
        {
            return MimeCategory.IMAGE;
        }
        if (type == "application/pdf")
        {
            return MimeCategory.PDF;
        }
        if (type.Contains("xmldatacontainer"))
        {
            return MimeCategory.BELDEBEX_XML_TEXT_AUG;
        }
        if (type == "application/xml" || type == "text/xml")
        {
            return MimeCategory.BELDEBEX_XML_TEXT;
        }
        if (type.EndsWith("+xml"))
        {
            return MimeCategory.BELDEBEX_XML_BINARY;
        }
        return MimeCategory.Unknown;
    }

    public static MimeCategory GetBeldebexDataType(string mimeType)
    {
        return Parse(mimeType);
    }
}

/// <summary>
/// MIME types and file extensions of the viewer's table (Utils/MimeTypes, mimetypes.xml).
/// </summary>
internal static class ContentTypeNormalizer
{
    /// <summary>
    /// The type in lower case without parameters ("text/html; charset=utf-8" gives "text/html");
    /// null for a blank one.
    /// </summary>
    internal static string BaseType(string mimeType)
    {
        if (string.IsNullOrWhiteSpace(mimeType))
        {
            return null;
        }
        return mimeType.Split(';')[0].Trim().ToLower();
    }

    /// <summary>
    /// The type without parameters when the table knows it, else null.
    /// </summary>
    public static string Normalize(string mimeType)
    {
        return MimeTypes.GetExtension(mimeType) == null ? null : BaseType(mimeType);
    }

    /// <summary>
    /// As Normalize, for a type given URL-escaped (application%2Fpdf).
    /// </summary>
    public static string Unescape(string mimeType)
    {
        return mimeType == null ? null : Normalize(Uri.UnescapeDataString(mimeType));
    }

    /// <summary>
    /// The extension (with its dot) of a MIME type, or null.
    /// </summary>
    public static string GetExtension(string mimeType)
    {
        return MimeTypes.GetExtension(mimeType);
    }

    /// <summary>
    /// The MIME type of an extension, or null.
    /// </summary>
    public static string RegExtension2MimeType(string extension)
    {
        return MimeTypes.GetMimeType(extension);
    }

    /// <summary>
    /// A content type given as an http(s) address (a form's namespace instead of a MIME type):
    /// the address; null for a MIME type.
    /// </summary>
    public static string GetPrefix(string mimeType)
    {
        Uri uri;
        return mimeType != null && Uri.TryCreate(mimeType.Trim(), UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) ? uri.AbsoluteUri : null;
    }
}

/// <summary>
/// ContentTypeNormalizer under another name.
/// </summary>
internal static class TextNormalizer
{
    public static string Normalize(string mimeType)
    {
        return ContentTypeNormalizer.Normalize(mimeType);
    }

    public static string GetExtension(string mimeType)
    {
        return ContentTypeNormalizer.GetExtension(mimeType);
    }
}

/// <summary>
/// The text that closes a content-type address appended to an attachment name.
/// </summary>
internal static class HttpHost
{
    public const string MAP_POSTFIX = ")";
}

/// <summary>
/// The extensions the local visualization catalog files its stylesheets under.
/// </summary>
internal static class FileExtensions
{
    public const string HTML = "html";
    public const string TXT = "txt";
}

internal static class MIMETypeExtensions
{
    public const string PDFMIMEType = "application/pdf";
}

/// <summary>
/// Whether the system has an application registered for a file extension.
/// </summary>
internal sealed class FileExtensionChecker
{
    private readonly string extension;

    public FileExtensionChecker(string extension)
    {
        this.extension = extension;
    }

    public bool IsValidExtension()
    {
        return new FileAssociationInfo(extension).Exists;
    }
}

/// <summary>
/// Finds the occurrences of a text in a buffer, one after the other, ignoring case.
/// </summary>
internal sealed class TextScanner
{
    private readonly string buffer;
    private int position;

    public TextScanner(string buffer)
    {
        this.buffer = buffer ?? string.Empty;
    }

    /// <summary>
    /// The next occurrence of the text after the previous one; false when there is none (or the
    /// text is empty).
    /// </summary>
    public bool FindNext(string text, out ScanResult result)
    {
        int index = string.IsNullOrEmpty(text) ? -1 : buffer.IndexOf(text, position, StringComparison.OrdinalIgnoreCase);
        if (index < 0)
        {
            result = null;
            return false;
        }
        result = new ScanResult(index, text.Length);
        position = index + text.Length;
        return true;
    }
}

internal sealed class ScanResult
{
    public ScanResult(int index, int length)
    {
        Index = index;
        Length = length;
    }

    public int Index { get; }

    public int Length { get; }
}
