/*
 * Holds a fixed list of four DrawingML namespace URIs from the Office Open XML schemas, shared by
 * all callers as one static list.
 */
using System.Collections.Generic;

namespace Lorbenia.eGOV.DBulkSignerClient.eForm
{
    public static class EmbeddedURI
    {
        public static readonly List<string> URIs = new List<string>
        {
            "http://schemas.openxmlformats.org/drawingml/2006/chartDrawing",
            "http://schemas.openxmlformats.org/drawingml/2006/diagram",
            "http://schemas.openxmlformats.org/drawingml/2006/lockedCanvas",
            "http://schemas.openxmlformats.org/drawingml/2006/main"
        };
    }
}
