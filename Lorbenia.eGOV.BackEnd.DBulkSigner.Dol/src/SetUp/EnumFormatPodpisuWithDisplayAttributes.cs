/*
 * Closes DictionaryFromEnum over FormatPodpisu and adds no behaviour of its own.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    public class EnumFormatPodpisuWithDisplayAttributes : DictionaryFromEnum<FormatPodpisu>
    {
        public EnumFormatPodpisuWithDisplayAttributes() : base()
        { }
    }
}
