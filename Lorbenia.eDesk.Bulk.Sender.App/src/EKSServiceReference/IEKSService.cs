/*
 * Defines the client-side service contract for a message-box service: reading messages by numeric
 * or string id, paging through a folder or a filter, reading one message part, deleting and moving
 * messages, and listing or creating folders. Every operation has a blocking form and a
 * Task-returning form with identical Action and ReplyAction values, so both forms send the same
 * SOAP request and expect the same reply. A caller can therefore use either form for any
 * operation. Only the blocking forms declare the EDeskFault fault contract.
 */
namespace Lorbenia.eDesk.Bulk.Sender.App.EKSServiceReference {
    
    
    /// <summary>
    /// ConfigurationName is the string an endpoint's contract attribute in the application
    /// configuration must match for System.ServiceModel to bind that endpoint to this interface.
    /// Renaming the interface does not change it, but editing this value breaks the match.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.gov.sk/edesk/eksService/1", ConfigurationName="EKSServiceReference.IEKSService")]
    public interface IEKSService {
        
        /// <summary>
        /// Each Action is the contract namespace, then the interface name, then the operation name,
        /// and each ReplyAction adds a Response suffix. The fault Name and Namespace must equal
        /// what the service puts on its fault detail. Otherwise that detail cannot be read back as
        /// an EDeskFault.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Message GetMessage(long idMessage);
        
        /// <summary>
        /// Sharing the blocking form's Action and ReplyAction makes this Task variant the same wire
        /// operation rather than a second one. The returned task completes when the reply arrives,
        /// or ends in an exception when the call fails.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageResponse")]
        System.Threading.Tasks.Task<Message> GetMessageAsync(long idMessage);
        
        /// <summary>
        /// Same lookup as GetMessage, but keyed by a string identifier instead of the long one. The
        /// two ids are separate parameters of separate operations and are not converted into each
        /// other here.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageId", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageIdResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageIdEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Message GetMessageByMessageId(string messageId);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageId", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageIdResponse")]
        System.Threading.Tasks.Task<Message> GetMessageByMessageIdAsync(string messageId);
        
        /// <summary>
        /// Takes no arguments, so which message comes back is decided entirely by the service, not
        /// by anything the caller passes.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Message GetNewMessage();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageResponse")]
        System.Threading.Tasks.Task<Message> GetNewMessageAsync();
        
        /// <summary>
        /// Returns only a number, so a caller can check for new messages without transferring any
        /// message content.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCount", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCountResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCountEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        int GetNewMessageCount();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCount", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCountResponse")]
        System.Threading.Tasks.Task<int> GetNewMessageCountAsync();
        
        /// <summary>
        /// The folder id, count and start index are sent as given. Any limits on them or the
        /// handling of out-of-range values are up to the service. The result comes back wrapped in
        /// an array-result type rather than as a bare array.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessages", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        ArrayResultOfMessage3PnOaN_Pm GetMessages(int idFolder, int count, int startIndex);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessages", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesResponse")]
        System.Threading.Tasks.Task<ArrayResultOfMessage3PnOaN_Pm> GetMessagesAsync(int idFolder, int count, int startIndex);
        
        /// <summary>
        /// Works like GetMessages, with a Filter object taking the place of the folder id. Count
        /// and startIndex page through the filtered result in the same way.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilter", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilterResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilterEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        ArrayResultOfMessage3PnOaN_Pm GetMessagesByFilter(Filter filter, int count, int startIndex);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilter", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilterResponse")]
        System.Threading.Tasks.Task<ArrayResultOfMessage3PnOaN_Pm> GetMessagesByFilterAsync(Filter filter, int count, int startIndex);
        
        /// <summary>
        /// Addresses a single part by the message's long id plus a string part id. Both must be
        /// supplied together.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePart", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePartResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePartEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        MessagePart GetMessagePart(long idMessage, string partId);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePart", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePartResponse")]
        System.Threading.Tasks.Task<MessagePart> GetMessagePartAsync(long idMessage, string partId);
        
        /// <summary>
        /// Reports the outcome as a bool in the reply. Failures declared by the service arrive as
        /// an EDeskFault rather than as false.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessageResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessageEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        bool DeleteMessage(long idMessage);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessageResponse")]
        System.Threading.Tasks.Task<bool> DeleteMessageAsync(long idMessage);
        
        /// <summary>
        /// Although it returns nothing, this is still request-reply and not one-way, because it has
        /// a ReplyAction and is not marked IsOneWay. The caller therefore waits for the service's
        /// answer and receives an EDeskFault if the move fails.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessageResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessageEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        void MoveMessage(long idMessage, int idFolderTarget);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessageResponse")]
        System.Threading.Tasks.Task MoveMessageAsync(long idMessage, int idFolderTarget);
        
        /// <summary>
        /// Takes no arguments and returns all folders the service reports, in the same array-result
        /// wrapper style as GetMessages.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFolders", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFoldersResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFoldersEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        ArrayResultOfFolder3PnOaN_Pm GetFolders();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFolders", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFoldersResponse")]
        System.Threading.Tasks.Task<ArrayResultOfFolder3PnOaN_Pm> GetFoldersAsync();
        
        /// <summary>
        /// The new folder is placed under idFolderParent. The reply carries the created Folder, so
        /// its id can be read without a second GetFolders call.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolder", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolderResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolderEDeskFaultFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Folder CreateFolder(int idFolderParent, string name);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolder", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolderResponse")]
        System.Threading.Tasks.Task<Folder> CreateFolderAsync(int idFolderParent, string name);
    }
}
