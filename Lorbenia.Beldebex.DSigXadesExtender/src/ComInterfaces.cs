using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    /// <summary>
    /// COM rozhranie triedy Extender (dátové zarážky, neautorizované dokumenty, registrácie).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExtender
    {
        string ErrorMessage { get; }
        string DataSignatures { get; }
        string DocumentUnauthorized { get; }
        string Registration { get; }
        string RegistrationBase64 { get; }

        string GetVersion();
        int GetDocumentCount();
        int MoveToDocument(int index);
        int GetDocumentType();
        void Initialize();
        string OpenFile(string title, string filter, int readBinary, int type);

        int CreateNewDataSignatures(string inDataEnvelope, string inURI, string inID, string inDescription, string dataSignaturesVersion);
        int CreateNewDataSignatures(string inDataEnvelope, string inURI, string inID, string inDescription);
        int AddDataEnvelopeToExistingDataSignatures(string inDataSignatures, string inDataEnvelope);
        int InsertDataSignatures(string inDataSignatures);
        DataSignaturesInfo GetDataSignaturesInfo(string inDataSignatures);
        string GetDataSignaturesInfo(string inDataSignatures, int type);
        int VerifyDataSignatures(string inDataSignatures);

        int CreateNewDocumentUnauthorized(string inURI, string inID, string inDescription, string objectData,
            string inObjectID, string inObjectMimeType, string inObjectEncoding, string inObjectIdentifier);
        DocumentUnauthorizedInfo GetDocumentUnauthorizedInfo(string inDocumentUnauthorized);
        string GetDocumentUnauthorizedInfo(string inDocumentUnauthorized, int type);

        int CreateNewRegistration(string inURI, string inID, string inDescription, string inExternalIdentifier, string inBusinessIdentifier);
        RegistrationInfo GetRegistrationInfo(string inRegistration);
        string GetRegistrationInfo(string inRegistration, int type);

        DataEnvelopeInfo GetDataEnvelopeInfo(string inDataEnvelope);
        string GetDataEnvelopeInfo(string inDataEnvelope, int type);
    }

    /// <summary>
    /// COM rozhranie triedy MessageContainer (kontajner správy).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMessageContainer
    {
        string ErrorMessage { get; }

        void Initialize(string messageId, string senderId, string recipientId, string messageType,
            string messageSubject, string senderBusinessReference, string recipientBusinessReference);
        void Initialize(string mc);
        bool IsInitialized();
        int AddXMLObject(string id, string name, string description, string classAttr, int isSigned, string mimeType, string objectData);
        int AddBase64Object(string id, string name, string description, string classAttr, int isSigned, string mimeType, string objectDataBase64);
        string GetMessageContainer();
        MessageContainerInfo GetMessageContainerInfo();
        string GetMessageContainerInfo(int type);
        int GetObjectCount();
        ObjectInfo GetObjectInfo(int i);
        string GetObjectInfo(int i, int type);
        string GetObjectData(int i);
        string GetVersion();
    }

    /// <summary>
    /// Rozhranie IObjectSafety (bezpečné pre skriptovanie a pre neznáme dáta).
    /// </summary>
    [ComImport]
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
    }

    /// <summary>
    /// Príznaky IObjectSafety.
    /// </summary>
    public enum CONSTANTS
    {
        INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
        INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002
    }
}
