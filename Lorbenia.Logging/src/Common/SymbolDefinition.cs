/*
 * Holds one symbol entry: its numeric Value, the characters DecodeSymbols lists for it, and the
 * single EncodeSymbol character.
 */
namespace Lorbenia.Logging.Common
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Naming is ok here")]
    internal class SymbolDefinition
    {
        public int Value { get; set; }

        public IEnumerable<char> DecodeSymbols { get; set; }

        public char EncodeSymbol { get; set; }
    }
}
