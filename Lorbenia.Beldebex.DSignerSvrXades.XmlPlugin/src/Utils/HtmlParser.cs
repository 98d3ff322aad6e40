using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins.Utils
{
    /// <summary>
    /// Jednoduchy HTML parser: postupne vyhladava otvaracie tagy daneho mena v texte.
    /// </summary>
    class HtmlParser
    {
        private static readonly Regex attributeRegex = new Regex(@"([^\s=/>""']+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?");

        private string html;
        private int pos;

        public HtmlParser(string html)
        {
            this.html = html ?? "";
        }

        /// <summary>
        /// Najde dalsi otvaraci tag s danym menom (bez ohladu na velkost pismen). Koncove tagy a komentare
        /// preskoci, hodnoty atributov v uvodzovkach prekroci.
        /// </summary>
        public bool ParseNext(string name, out HtmlTag tag)
        {
            tag = null;
            while ((pos = html.IndexOf('<', pos)) >= 0)
            {
                pos++;
                if (string.CompareOrdinal(html, pos, "!--", 0, 3) == 0)
                {
                    int end = html.IndexOf("-->", pos, StringComparison.Ordinal);
                    pos = end < 0 ? html.Length : end + 3;
                    continue;
                }

                int nameStart = pos;
                while (pos < html.Length && (char.IsLetterOrDigit(html[pos]) || html[pos] == ':' || html[pos] == '-'))
                {
                    pos++;
                }
                string tagName = html.Substring(nameStart, pos - nameStart);

                // koniec tagu, hodnoty v uvodzovkach sa preskakuju
                int attrStart = pos;
                for (char quote = '\0'; pos < html.Length; pos++)
                {
                    char c = html[pos];
                    if (quote != '\0') { if (c == quote) quote = '\0'; }
                    else if (c == '"' || c == '\'') quote = c;
                    else if (c == '>') break;
                }

                if (tagName.Length > 0 && string.Equals(tagName, name, StringComparison.OrdinalIgnoreCase))
                {
                    string attrs = html.Substring(attrStart, pos - attrStart).TrimEnd();
                    tag = new HtmlTag();
                    tag.Name = tagName;
                    tag.TrailingSlash = attrs.EndsWith("/");
                    tag.Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (Match m in attributeRegex.Matches(attrs.TrimEnd('/')))
                    {
                        tag.Attributes[m.Groups[1].Value] = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
                    }
                    return true;
                }
            }

            pos = html.Length;
            return false;
        }

        /// <summary>
        /// True when the text has an event handler attribute (on...=) or a javascript: link in a tag.
        /// </summary>
        public static bool HasActiveContent(string html)
        {
            return Regex.IsMatch(html, @"<[a-zA-Z][^>]*\son[a-zA-Z]+\s*=", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(html, @"<[a-zA-Z][^>]*=\s*[""']?\s*javascript\s*:", RegexOptions.IgnoreCase);
        }
    }
}
