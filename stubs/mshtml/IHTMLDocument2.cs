// Stand-in for mshtml.IHTMLDocument2 (the HTML document of the IE WebBrowser control): only the member the viewer calls.
// Nothing here implements it, so a cast of a browser document to it gives null outside the real interop assembly.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        /// <summary>
        /// Runs a document command (for example printing) on the current selection or document.
        /// </summary>
        bool execCommand(string cmdID, bool showUI, object value);
    }
}
