namespace Lorbenia.Logging.Common
{
    using System.Text;

    /// <summary>
    /// Crockford's base 32: 0-9 and the letters without I, L, O and U, most significant symbol
    /// first; the optional check symbol is the value modulo 37 from the same table extended by
    /// *~$=U.
    /// </summary>
    public static class CrockfordBase32Encoding
    {
        private const string EncodeSymbols = "0123456789ABCDEFGHJKMNPQRSTVWXYZ*~$=U";

        public static string Encode(ulong input, bool includeCheckSymbol)
        {
            var result = new StringBuilder();
            var value = input;
            do
            {
                result.Insert(0, EncodeSymbols[(int)(value % 32)]);
                value /= 32;
            }
            while (value > 0);

            if (includeCheckSymbol)
            {
                result.Append(EncodeSymbols[(int)(input % 37)]);
            }

            return result.ToString();
        }
    }
}
