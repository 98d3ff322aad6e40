/*
 * Contract returning message metadata items that match given browse criteria.
 */
using Lorbenia.eDesk.Tools.Dol;
using System.Collections.Generic;

namespace Lorbenia.eDesk.Tools.Inf
{
    public interface IMetadataRepository
    {
        IList<BrowseMessageMetadataItem> ListMessageMetadata(BrowseMessagesCriteria criteria);
    }
}
