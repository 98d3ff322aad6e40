/*
 * Shared enumerations and plain data carriers: content kinds, error codes, document kinds, tree
 * icon kinds, a signed file's metadata with its body, and a signer description with a signing
 * time. Nothing here holds logic; the types only carry values between other code.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Every member has an explicit value, and Unknown is zero, so a default-initialized field
    /// reads as Unknown.
    /// </summary>
    public enum ObjectMimeType
    {
        Unknown = 0,
        Xml = 1,
        Pdf = 2,
        Form = 3,
        Txt = 4,
        Rtf = 5,
        Html = 6,
        Tiff = 7,
        Png = 8,
        Xdc = 9,
        EForm = 10
    }

    /// <summary>
    /// Ok is zero, so an uninitialized MESError reads as success.
    /// </summary>
    public enum MESError
    {
        Ok = 0,
        BadInputXades = 1,
        ObjectDuplicity = 2,
        SignatureObjectDuplicity = 3,
        BadInputDataObject = 4,
        DataObjectIdMissing = 5,
        DataObjectXmlnsRootMissing = 6,
        BadMESDocument = 7,
        UnreferencedDataObjectFound = 8,
        InconsistentSignatureVersion = 9
    }

    public enum DocType
    {
        Unknown = 0,
        DataEnvelope = 1,
        DataSignature = 2,
        Registration = 3,
        Cades = 4,
        Eml = 5,
        ZipBeldebexF = 6,
        MessageContainer = 7,
        DeliveryReport = 8,
        Asic = 9,
        SkTalkMessage = 10
    }

    public enum TreeImageType
    {
        Xades = 0,
        Signature = 1,
        Certificate = 2,
        Pdf = 3,
        Xml = 4,
        Form = 5,
        TimeStamp = 6,
        Objects = 7,   // objects container
        Empty = 8,
        Folder = 9,
        Crl = 10,
        Policy = 11,
        Txt = 12,
        Rtf = 13,
        Html = 14,
        Image = 15,
        /// <summary>
        /// Values jump from 15 to 18; 16 and 17 have no name here, so casting those numbers yields
        /// an unnamed value.
        /// </summary>
        BeldebexF = 18,
        CAdES = 19,
        DocUnauthorized = 20,
        MsgCont = 21,
        MsgContObj = 22,
        UnknownFile = 23,
        SkTalkMessage = 24
    }

    /// <summary>
    /// A mutable value type with public fields: copies are independent except for Body, whose array
    /// is shared between copies. FileSize is stored apart from Body, and nothing here keeps the two
    /// in step.
    /// </summary>
    public struct SignedFileInfo
    {
        public string       FileName;
        public string       MediaType;
        public int          FileSize;
        public string       Encoding;
        public byte[]       Body;
    }
    internal struct      SignatureInfo
    {
        public string    SigningCertInfo;
        public DateTime  SigningTimeUtc;
    }
}
