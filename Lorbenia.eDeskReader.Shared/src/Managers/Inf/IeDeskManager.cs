using System;
using System.Collections.Generic;
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Dol.Settings;

namespace Lorbenia.eDeskReader.Shared.Managers.Inf
{
    /// <summary>
    /// Works on the single eDesk held in CurrentEDeskConfiguration; switching eDesk means replacing
    /// that property.
    /// </summary>
    public interface IeDeskManager
    {
        /// <summary>
        /// Uchováva informácie o vybratom eDesku
        /// </summary>
        SingleEDeskConfiguration CurrentEDeskConfiguration { get; set; }

        /// <summary>
        /// Riadi komunikáciu s eDeskom a má na starosti získavanie správ, priečinkov a potvrdení doručenia
        /// </summary>
        List<Folder> ListFolders();
        /// <summary>
        /// Paged listing driven by the request, where the folder and range are taken from
        /// GetMessagesRequest.
        /// </summary>
        List<MessageHeader> ListMessagesHeaders(GetMessagesRequest request);
        /// <summary>
        /// Lists every header in the folder, with no paging limit.
        /// </summary>
        List<MessageHeader> ListAllMessagesHeaders(int idFolder);
        /// <summary>
        /// Only headers dated from the given moment onward.
        /// </summary>
        List<MessageHeader> ListMessagesHeadersByFilter(int idFolder, DateTime from);
        Message GetMessage(long idMessage);
        bool DeleteMessage(long idMessage);

        /// <summary>
        /// Odsuhlasí doručenku
        /// </summary>
        /// <returns></returns>
        int AuthorizeDeliveryNotification(Message message);
    }
}
