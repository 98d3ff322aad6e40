using Lorbenia.eDeskReader.Shared.Dol;

namespace Lorbenia.eDeskReader.Shared.Managers.Inf
{
    /// <summary>
    /// Contract for storing and reading back message metadata; a message's metadata is looked up by
    /// the same long id used for the message.
    /// </summary>
    public interface IMetadataManager
    {
        /// <summary>
        /// Uloží metadáta správy
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        bool SaveMessageMetadata(MessageMetadata dataObject);
        
        /// <summary>
        /// Vráti metadáta správy podľa jej id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        MessageMetadata GetById(long id);
    }
}
