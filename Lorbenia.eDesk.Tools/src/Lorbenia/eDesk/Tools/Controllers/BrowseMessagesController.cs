/*
 * Loads lists of message metadata from a repository into the shared model, reads one message's
 * header XML file into a MessageDetail, and passes that detail's container XML to a COM viewer.
 * The model holds three things: the query criteria, the loaded list in Data, and the selected
 * message in CurrentMessage. ShowMessageInDViewer rejects a detail whose MessageContainer is
 * empty, and LoadMessageDetail is the method here that fills that field. Each method catches
 * exceptions inside its body and runs the optional callback only when its work succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Lorbenia.eDesk.MVC.Inf;
using Lorbenia.eDesk.Tools.Controls;
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Inf;
using Lorbenia.eDesk.Tools.Models;
using Lorbenia.eDesk.Tools.Views;
using Lorbenia.eDeskReader.Shared.Logging;

namespace Lorbenia.eDesk.Tools.Controllers
{
    public class BrowseMessagesController : BaseController<IList<BrowseMessageMetadataItem>>, IBrowseMessagesController
    {
        #region Private fields

        private readonly IMetadataRepository _repository;

        /// <summary>
        /// Casts the base Model on every access, so it relies on the base holding a
        /// BrowseMessagesModel.
        /// </summary>
        private BrowseMessagesModel _model => (BrowseMessagesModel) Model;

        #endregion

        public BrowseMessagesController(BrowseMessagesView view, IMetadataRepository repository) : base(view)
        {
            _repository = repository;
        }

        public IList<BrowseMessageMetadataItem> LoadMetadatas(String currentConfig, MethodInvoker methodInvoker = null)
        {
            try
            {
                // Only Recipient is overwritten before each query; the rest of Criteria keeps
                // whatever it held from earlier calls.
                _model.Criteria.Recipient = currentConfig;
                Model.Data = _repository.ListMessageMetadata(_model.Criteria);
                methodInvoker?.Invoke();
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
                CenteredMessageBox.Show($"Nastala chyba:\n{ex.Message}", @"Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // After a failure, Data still holds the previous list, which is returned, and the
            // callback is skipped.
            return Model.Data;
        }

        public MessageDetail LoadMessageDetail(BrowseMessageMetadataItem metadata, MethodInvoker methodInvoker = null)
        {
            if (metadata == null)
            {
                throw new ArgumentNullException(nameof(metadata));
            }

            // Cleared first, so a missing header file or a failed parse cannot return the
            // previously loaded message.
            _model.CurrentMessage = null;
            try
            {
                if (File.Exists(metadata.HeaderPath))
                {
                    // The path is turned into an absolute file URI; a relative path throws
                    // UriFormatException, which is caught below.
                    using (XmlReader xmlReader = XmlReader.Create(
                        new Uri(metadata.HeaderPath, UriKind.Absolute).AbsoluteUri))
                    {
                        xmlReader.ReadToDescendant("Body");
                        _model.CurrentMessage = new MessageDetail
                        {
                            MessageMetadata = metadata,
                            Body = WebUtility.HtmlDecode(xmlReader.ReadString())
                        };
                        // If anything fails from here on, CurrentMessage already holds metadata
                        // and Body, so a detail with a null container is returned.
                        xmlReader.ReadToFollowing("SkTalk");
                        // SkTalk's text is escaped XML; it is decoded and parsed as a second
                        // document, and the whole MessageContainer element is kept.
                        using (StringReader stringReader =
                            new StringReader(WebUtility.HtmlDecode(xmlReader.ReadString())))
                        using (XmlReader xmlReader1 = XmlReader.Create(stringReader))
                        {
                            xmlReader1.ReadToDescendant("MessageContainer");
                            _model.CurrentMessage.MessageContainer = xmlReader1.ReadOuterXml();
                        }
                    }
                }

                // Also runs when the header file does not exist, in which case the result is null.
                methodInvoker?.Invoke();
            }
            catch (Exception ex)
            {
                WriteToTraceLog.Exception(ex);
            }

            return _model.CurrentMessage;
        }

        public void ShowMessageInDViewer(MessageDetail messageDetail, MethodInvoker methodInvoker = null)
        {
            if (messageDetail == null)
            {
                throw new ArgumentNullException(nameof(messageDetail));
            }

            if (String.IsNullOrEmpty(messageDetail.MessageContainer))
            {
                throw new ArgumentException("messageDetail.MessageContainer cannot be null or empty.");
            }

            try
            {
                // With throwOnError true, an unregistered ProgID throws here instead of returning
                // null.
                Type type = Type.GetTypeFromProgID("DViewer.DViewerAX", true);
                Object obj = Activator.CreateInstance(type);
                Object[] args = {messageDetail.MessageContainer, true, true};
                type.InvokeMember("Show", BindingFlags.InvokeMethod, null, obj, args);
                methodInvoker?.Invoke();
            }
            catch (Exception)
            {
            }
        }
    }
}
