/*
 * Carries one HTML tag as HtmlParser.ParseNext reports it: name, attributes by name,
 * trailing-slash flag.
 */
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins.Utils
{
    class HtmlTag
    {
        public string Name { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
        public bool TrailingSlash { get; set; }
    }
}
