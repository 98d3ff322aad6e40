using System.Collections.Generic;
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Dol.Settings;

namespace Lorbenia.eDeskReader.Shared.Managers.Inf
{
    /// <summary>
    /// Saves one message to several target folders; the eDesk it belongs to comes from
    /// CurrentEDeskConfiguration, which has to be set before SaveMessage is called.
    /// </summary>
    public interface ISaveMessageManager
    {
        /// <summary>
        /// Uchováva informácie o vybratom eDesku
        /// </summary>
        SingleEDeskConfiguration CurrentEDeskConfiguration { get; set; }
        
        /// <summary>
        /// Uloží správu v rôznych formátoch do daných bunriek/priečinkov
        /// </summary>
        /// <param name="messageRequest"></param>
        /// <param name="folders"></param>
        /// <returns></returns>
        SaveMessageResponse SaveMessage(SaveMessageRequest messageRequest, List<Folder> folders);
    }
}
