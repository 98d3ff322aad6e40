/*
 * Contract for listing message metadata for a configuration, loading one message's detail and
 * showing it; each call takes an optional Windows Forms MethodInvoker.
 */
using Lorbenia.eDesk.Tools.Dol;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorbenia.eDesk.Tools.Inf
{
    public interface IBrowseMessagesController
    {
        IList<BrowseMessageMetadataItem> LoadMetadatas(string currConfig, MethodInvoker methodInvoker = null);

        MessageDetail LoadMessageDetail(BrowseMessageMetadataItem metada, MethodInvoker methodInvoker = null);

        void ShowMessageInDViewer(MessageDetail messageDetail, MethodInvoker methodInvoker = null);
    }
}
