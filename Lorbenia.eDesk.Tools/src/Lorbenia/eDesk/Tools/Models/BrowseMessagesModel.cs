using System.Collections.Generic;
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Dol;

namespace Lorbenia.eDesk.Tools.Models
{
    /// <summary>
    /// Nájdené správy (Data), kritériá hľadania a práve načítaná správa.
    /// </summary>
    public class BrowseMessagesModel : BaseModel<IList<BrowseMessageMetadataItem>>
    {
        public BrowseMessagesCriteria Criteria { get; } = new BrowseMessagesCriteria();

        public MessageDetail CurrentMessage { get; set; }
    }
}
