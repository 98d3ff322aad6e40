using System;
using System.Text.RegularExpressions;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// One hit of <see cref="PatternScanner"/>.
    /// </summary>
    internal class MatchResult
    {
        public int Index;

        public string Value;
    }

    /// <summary>
    /// Walks through a text and finds the next occurrence of a pattern (case ignored), starting
    /// where the previous hit ended.
    /// </summary>
    internal class PatternScanner
    {
        private readonly string text;
        private int pos;

        public PatternScanner(string text)
        {
            this.text = text ?? string.Empty;
        }

        /// <summary>
        /// Next match of the regular expression.
        /// </summary>
        public bool NextMatch(string pattern, out MatchResult result)
        {
            result = null;
            if (pos > text.Length)
                return false;

            Match m = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Match(text, pos);
            if (!m.Success)
            {
                pos = text.Length + 1;
                return false;
            }

            result = new MatchResult { Index = m.Index, Value = m.Value };
            pos = m.Index + Math.Max(m.Length, 1);
            return true;
        }

        /// <summary>
        /// Next occurrence of the plain text.
        /// </summary>
        public bool Find(string value, out MatchResult result)
        {
            result = null;
            int index = pos > text.Length ? -1 : text.IndexOf(value, pos, StringComparison.OrdinalIgnoreCase);
            if (index < 0)
            {
                pos = text.Length + 1;
                return false;
            }

            result = new MatchResult { Index = index, Value = text.Substring(index, value.Length) };
            pos = index + Math.Max(value.Length, 1);
            return true;
        }
    }
}
