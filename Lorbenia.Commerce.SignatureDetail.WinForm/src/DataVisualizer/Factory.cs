/*
 * Maps a MIME type to an IDataVisualizer by case-insensitive substring match; only the XML
 * visualizer receives the custom XSLT.
 */
using System;
using System.Linq;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.DataVisualizer
{
    public static class Factory
    {
        public static IDataVisualizer CreateVisualizer(string mimeType, string customXSLT)
        {
            // The first match wins, so "text/xml" gets the XML visualizer. Unmatched types such as
            // "image/jpeg" return null, and a null mimeType throws.
            if (mimeType.ToLower().Contains("xml"))
                return new XMLVisualizer(customXSLT);
            else if (mimeType.ToLower().Contains("pdf"))
                return new PDFVisualizer();
            else if (mimeType.ToLower().Contains("text"))
                return new TXTVisualizer();
            else if (mimeType.ToLower().Contains("png"))
                return new PNGVisualizer();
            else if (mimeType.ToLower().Contains("tiff") || mimeType.ToLower().Contains("tif"))
                return new OtherTypesVisualizer();
            else
                return null;
        }
    }
}
