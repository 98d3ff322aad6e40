using System;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.DViewerCore.Utils;

// Detail panels of the tree nodes that ucMain shows (one class per node kind).
namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// Datove podpisy (xzepds:DataSignatures).
    /// </summary>
    internal class ucSignatures : ucDetailPanel
    {
        /// <summary>
        /// The values come from the root attributes of the DataSignatures copy. ucMain passes ""
        /// for missing attributes.
        /// </summary>
        public ucSignatures(Descriptor desc, string headerText) : base(headerText)
        {
            AddRow("lblId", desc.ID);
            AddRow("lblUri", desc.Uri);
            AddRow("lblDescription", desc.Description);
        }
    }

    /// <summary>
    /// Dokument v rezime "nedoveryhodny" (DocumentUnauthorized).
    /// </summary>
    internal class ucDocUnauthorized : ucDetailPanel
    {
        /// <summary>
        /// Same three fields as ucSignatures, read from the DocumentUnauthorized root.
        /// </summary>
        public ucDocUnauthorized(Descriptor desc, string headerText) : base(headerText)
        {
            AddRow("lblId", desc.ID);
            AddRow("lblUri", desc.Uri);
            AddRow("lblDescription", desc.Description);
        }
    }

    /// <summary>
    /// Priecinok datovych objektov s ich poctom.
    /// </summary>
    internal class ucDataObjects : ucDetailPanel
    {
        public ucDataObjects(int count, string headerText) : base(headerText)
        {
            // The count is shown as a plain decimal string.
            AddRow("lblObjectsNum", count.ToString());
        }
    }

    /// <summary>
    /// Objekty obalky s ich poctom.
    /// </summary>
    internal class ucObjects : ucDetailPanel
    {
        public ucObjects(int count, string headerText) : base(headerText)
        {
            AddRow("lblObjectsNum", count.ToString());
        }
    }

    /// <summary>
    /// Casova peciatka (RFC 3161).
    /// </summary>
    internal class ucTimeStamp : ucDetailPanel
    {
        /// <summary>
        /// token must not be null. Generation time is shown in local time, and the serial number in
        /// lower-case hexadecimal without a prefix, so serial 255 shows as "ff".
        /// </summary>
        public ucTimeStamp(string id, TimeStampToken token, string headerText) : base(headerText)
        {
            AddRow("lblId", id);
            AddRow("lblGenTime", token.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"));
            AddRow("lblSerialNumber", token.TimeStampInfo.SerialNumber.ToString(16));
            AddRow("lblPolicy", token.TimeStampInfo.Policy);
            // This is the dotted OID of the imprint hash, not an algorithm name.
            AddRow("lblHashAlgorithm", token.TimeStampInfo.MessageImprintAlgOid);
            // The raw imprint digest is shown Base64-encoded.
            AddRow("lblMessageImprint", Convert.ToBase64String(token.TimeStampInfo.GetMessageImprintDigest()));
        }
    }

    /// <summary>
    /// Referencia na certifikat (xades:Cert v CompleteCertificateRefs).
    /// </summary>
    internal class ucCertificateRef : ucDetailPanel
    {
        /// <summary>
        /// The parameter order (digest first) differs from the row order (issuer first). Callers
        /// must pass by position as declared.
        /// </summary>
        public ucCertificateRef(string digestMethod, string digestValue, string issuerName, string serialNumber, string headerText) : base(headerText)
        {
            AddRow("lblIssuer", issuerName);
            AddRow("lblSerialNumber", serialNumber);
            AddRow("lblDigestMethod", digestMethod);
            AddRow("lblDigestValue", digestValue);
        }
    }

    /// <summary>
    /// Zapuzdreny obsah CMS podpisu.
    /// </summary>
    internal class ucEncapContent : ucDetailPanel
    {
        public ucEncapContent(byte[] content, string headerText) : base(headerText)
        {
            // Only the size is shown, formatted by DocUtility.RoundFileSize with argument 1.
            // content must not be null.
            AddRow("lblSize", DocUtility.RoundFileSize(content.Length, 1));
        }
    }

    /// <summary>
    /// Podpisova politika kontajnera ZIP-F.
    /// </summary>
    internal class ucSignaturePolicy : ucDetailPanel
    {
        public ucSignaturePolicy(byte[] policy, string headerText) : base(headerText)
        {
            // Same size-only display as ucEncapContent. policy must not be null.
            AddRow("lblSize", DocUtility.RoundFileSize(policy.Length, 1));
        }
    }

    /// <summary>
    /// Kontajner sprav.
    /// </summary>
    internal class ucMessageContainer : ucDetailPanel
    {
        public ucMessageContainer(MessageContainerDesc desc, string headerText) : base(headerText)
        {
            AddRow("lblMessageId", desc.MessageId);
            AddRow("lblSenderId", desc.SenderId);
            AddRow("lblRecipientId", desc.RecipientId);
            AddRow("lblMessageType", desc.MessageType);
            AddRow("lblMessageSubject", desc.MessageSubject);
            AddRow("lblSenderBusinessReference", desc.SenderBusinessReference);
            AddRow("lblRecipientBusinessReference", desc.RecipientBusinessReference);
            // ObjectNum is the number of mc:Object children counted by ucMain.
            AddRow("lblObjectNum", desc.ObjectNum.ToString());
        }
    }

    /// <summary>
    /// Objekt kontajnera sprav.
    /// </summary>
    internal class ucMessageContainerObject : ucDetailPanel
    {
        public ucMessageContainerObject(MessageContainerObjectDesc desc, string headerText) : base(headerText)
        {
            AddRow("lblId", desc.Id);
            AddRow("lblName", desc.Name);
            AddRow("lblDescription", desc.Description);
            AddRow("lblClass", desc.Class);
            // Only true gives the Yes text. Both null and false show No.
            AddRow("lblIsSigned", LanguageReader.GetString(desc.IsSigned == true ? "UIControls.ucMessageContainerObject.Code.Yes" : "UIControls.ucMessageContainerObject.Code.No"));
            AddRow("lblMimeType", desc.MimeType);
            AddRow("lblEncoding", desc.Encoding);
            // desc.Data must already be decoded, because its length is read here.
            AddRow("lblSize", DocUtility.RoundFileSize(desc.Data.Length, 1));
        }
    }

    /// <summary>
    /// Hlavicka spravy SKTalk.
    /// </summary>
    internal class ucSKTalkMessage : ucDetailPanel
    {
        public ucSKTalkMessage(SkTalkMessageDesc desc, string headerText) : base(headerText)
        {
            AddRow("lblClass", desc.Class);
            AddRow("lblPospID", desc.PospID);
            AddRow("lblPospVersion", desc.PospVersion);
            AddRow("lblMessageID", desc.MessageID);
            AddRow("lblCorrelationID", desc.CorrelationID);
            AddRow("lblReferenceID", desc.ReferenceID);
            AddRow("lblBusinessID", desc.BusinessID);
            AddRow("lblEnvelopeVersion", desc.EnvelopeVersion);
        }
    }
}

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Xades
{
    /// <summary>
    /// Datova obalka: its signed documents and signatures, shown like a CMS envelope.
    /// </summary>
    internal class ucEnvelope : Cades.ucSignedData
    {
        /// <summary>
        /// Adds nothing to ucSignedData. dataObjects is null when the envelope's signatures
        /// disagree or no signature was read.
        /// </summary>
        public ucEnvelope(DataObjectInfoList dataObjects, System.Collections.Generic.List<SignatureInfo> signatureInfos, string headerText)
            : base(dataObjects, signatureInfos, headerText)
        {
        }
    }
}
