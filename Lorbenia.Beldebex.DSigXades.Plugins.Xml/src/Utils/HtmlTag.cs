using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXades.Plugins.Utils
{
	/// <summary>
	/// Struktura pre drzanie tagov pre HTML parser.
	/// </summary>
	internal class HtmlTag
	{
        /// <summary>
        /// Getter pre meno tagu.
        /// </summary>
		public string Name;

        /// <summary>
        /// Getter pre atributy tagu.
        /// </summary>
        public Dictionary<string, string> Attributes;

        /// <summary>
        /// Getter pre pripadny koncovy backslash v tagu.
        /// </summary>
        public bool TrailingSlash;
	}
}
