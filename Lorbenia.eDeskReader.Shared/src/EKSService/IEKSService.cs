#pragma warning disable 1591

namespace Lorbenia.eDeskReader.Shared.EKSService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.gov.sk/edesk/eksService/1", ConfigurationName="EKSService.IEKSService")]
    public interface IEKSService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageEDeskFaultFault" +
            "", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.Message GetMessage(long idMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.Message> GetMessageAsync(long idMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageId", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageIdEDeskFaultFa" +
            "ult", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.Message GetMessageByMessageId(string messageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageId", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessageByMessageIdResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.Message> GetMessageByMessageIdAsync(string messageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageEDeskFaultFault" +
            "", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.Message GetNewMessage();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.Message> GetNewMessageAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCount", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCountResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCountEDeskFaul" +
            "tFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        int GetNewMessageCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCount", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetNewMessageCountResponse")]
        System.Threading.Tasks.Task<int> GetNewMessageCountAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessages", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesEDeskFaultFault" +
            "", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.ArrayResultOfMessage3PnOaN_Pm GetMessages(int idFolder, int count, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessages", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.ArrayResultOfMessage3PnOaN_Pm> GetMessagesAsync(int idFolder, int count, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilter", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilterEDeskFau" +
            "ltFault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.ArrayResultOfMessage3PnOaN_Pm GetMessagesByFilter(Lorbenia.eDeskReader.Shared.EKSService.Filter filter, int count, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilter", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagesByFilterResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.ArrayResultOfMessage3PnOaN_Pm> GetMessagesByFilterAsync(Lorbenia.eDeskReader.Shared.EKSService.Filter filter, int count, int startIndex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePart", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePartEDeskFaultF" +
            "ault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.MessagePart GetMessagePart(long idMessage, string partId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePart", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetMessagePartResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.MessagePart> GetMessagePartAsync(long idMessage, string partId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessageEDeskFaultF" +
            "ault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        bool DeleteMessage(long idMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/DeleteMessageResponse")]
        System.Threading.Tasks.Task<bool> DeleteMessageAsync(long idMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessageEDeskFaultFaul" +
            "t", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        void MoveMessage(long idMessage, int idFolderTarget);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessage", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/MoveMessageResponse")]
        System.Threading.Tasks.Task MoveMessageAsync(long idMessage, int idFolderTarget);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFolders", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFoldersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFoldersEDeskFaultFaul" +
            "t", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.ArrayResultOfFolder3PnOaN_Pm GetFolders();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFolders", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/GetFoldersResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.ArrayResultOfFolder3PnOaN_Pm> GetFoldersAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolder", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Lorbenia.eDeskReader.Shared.EKSService.EDeskFault), Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolderEDeskFaultF" +
            "ault", Name="EDeskFault", Namespace="http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
        Lorbenia.eDeskReader.Shared.EKSService.Folder CreateFolder(int idFolderParent, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolder", ReplyAction="http://schemas.gov.sk/edesk/eksService/1/IEKSService/CreateFolderResponse")]
        System.Threading.Tasks.Task<Lorbenia.eDeskReader.Shared.EKSService.Folder> CreateFolderAsync(int idFolderParent, string name);
    }
}

#pragma warning restore 1591
