/*
 * Pairs a Key with display text, and ToString returns Value, so list controls show that text.
 */
namespace Lorbenia.Beldebex.DBulkSignerXades.Forms
{
    class ComboboxItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public override string ToString()
        {
            return Value;
        }
    }
}
