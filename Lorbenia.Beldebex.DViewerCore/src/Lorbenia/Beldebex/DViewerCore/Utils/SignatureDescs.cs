using System;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Druh podpisu XAdES. The members are declared in ascending level (ZEP profiles, then the
    /// baseline levels), since ucMain compares them with &gt;=.
    /// </summary>
    public enum XadesType
    {
        Unknown = 0,
        XadesBeldebexEpes = 1,
        XadesBeldebexT = 2,
        XadesBeldebexX1 = 3,
        XadesBeldebexA = 4,
        XadesBPLevelB = 5,
        XadesBPLevelT = 6,
        XadesBPLevelLT = 7,
        XadesBPLevelLTA = 8
    }

    /// <summary>
    /// Produkt, ktory vytvoril podpis (xzep:ProductInfo).
    /// </summary>
    public class ProductInfo
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }

        public string GetProductName()
        {
            return ProductName;
        }

        public string GetProductVersion()
        {
            return ProductVersion;
        }
    }

    /// <summary>
    /// Podpisova politika podpisu (xades:SignaturePolicyIdentifier).
    /// </summary>
    public class SignaturePolicyInfo
    {
        public string Identifier { get; set; }
        public string DigestMethod { get; set; }
        public string DigestValue { get; set; }
    }

    /// <summary>
    /// Podpisany objekt ASiC kontajnera, ktory pokryva jeden podpis alebo casova peciatka.
    /// </summary>
    public class SignedObjectInfo
    {
        public string ObjectPathName { get; set; }
        public string ObjectIdentifier { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Null when the container does not name the type.
        /// </summary>
        public string MimeType { get; set; }
        public string DataB64 { get; set; }
        public string Encoding { get; set; }
    }

    /// <summary>
    /// Hlavicka kontajnera sprav (mc:MessageContainer).
    /// </summary>
    public class MessageContainerDesc
    {
        public string MessageId { get; set; }
        public string SenderId { get; set; }
        public string RecipientId { get; set; }
        public string MessageType { get; set; }
        public string MessageSubject { get; set; }
        public string SenderBusinessReference { get; set; }
        public string RecipientBusinessReference { get; set; }
        public int ObjectNum { get; set; }
    }

    /// <summary>
    /// Jeden objekt kontajnera sprav (mc:Object).
    /// </summary>
    public class MessageContainerObjectDesc
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Class { get; set; }
        public bool? IsSigned { get; set; }
        public string MimeType { get; set; }
        public string Encoding { get; set; }
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Hlavicka spravy SKTalk.
    /// </summary>
    public class SkTalkMessageDesc
    {
        public string Class { get; set; }
        public string PospID { get; set; }
        public string PospVersion { get; set; }
        public string MessageID { get; set; }
        public string CorrelationID { get; set; }
        public string ReferenceID { get; set; }
        public string BusinessID { get; set; }
        public string EnvelopeVersion { get; set; }
    }
}
