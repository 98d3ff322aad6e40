using Lorbenia.Beldebex.AsicFactory;
using Lorbenia.Beldebex.DSigXadesExtender;
using Lorbenia.Commerce.SignatureDetail.BOC;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Signature = Lorbenia.Commerce.SignatureDetail.BOC.Signature;

namespace Lorbenia.Commerce.SignatureDetail
{
    /// <summary>
    /// Reads the signed documents and their signatures from a signed file: an XAdES ZEP data
    /// envelope or data signatures (through Extender), an ASiC container (through AsicFactory) or
    /// a message container whose objects are such files or unsigned documents. Signing times and
    /// time stamps are read from the XAdES signature itself.
    /// </summary>
    public class Tools
    {
        private const string DsNs = "http://www.w3.org/2000/09/xmldsig#";
        private const string XadesNs = "http://uri.etsi.org/01903/v1.3.2#";

        private readonly byte[] _content;

        public Tools(string xml) : this(Encoding.UTF8.GetBytes(xml))
        {
        }

        public Tools(byte[] content)
        {
            _content = content;
        }

        /// <summary>
        /// A file that is neither a signed XAdES ZEP document nor an ASiC container, or that holds
        /// no signed document, is described by an error.
        /// </summary>
        public SignatureDescription GetDocumentSignatureDetail()
        {
            SignatureDescription description = new SignatureDescription();
            try
            {
                if (_content.Length > 1 && _content[0] == 'P' && _content[1] == 'K')
                {
                    ReadAsic(description);
                }
                else
                {
                    ReadXades(description);
                }
            }
            catch (Exception e)
            {
                description.Errors.Add(e.Message);
            }
            if (description.Errors.Count == 0 && description.SignedDocuments.Count == 0)
            {
                description.Errors.Add("Dokument neobsahuje podpísané dokumenty.");
            }
            return description;
        }

        /// <summary>
        /// Writes the document to a new temporary file with its name (or ID) and returns the path.
        /// </summary>
        public static string SaveContentToTemp(Document document)
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = System.IO.Path.Combine(folder, System.IO.Path.GetFileName(document.ID ?? "document"));
            File.WriteAllBytes(path, document.ByteData ?? Encoding.UTF8.GetBytes(document.Data ?? string.Empty));
            return path;
        }

        private void ReadXades(SignatureDescription description)
        {
            string xml = Encoding.UTF8.GetString(_content).TrimStart('\uFEFF');
            XmlDocument xDoc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            xDoc.LoadXml(xml);
            if (ReadMessageContainer(description, xml))
            {
                return;
            }

            Extender extender = new Extender();
            List<Lorbenia.Beldebex.DSigXadesExtender.SignatureInfo> signatures;
            if (xDoc.DocumentElement.LocalName == "DataEnvelope")
            {
                DataEnvelopeInfo envelope = extender.GetDataEnvelopeInfo(xml);
                signatures = envelope?.SignatureInfo == null ? null : new List<Lorbenia.Beldebex.DSigXadesExtender.SignatureInfo> { envelope.SignatureInfo };
            }
            else
            {
                signatures = extender.GetDataSignaturesInfo(xml)?.SignatureInfoList;
            }
            if (signatures == null)
            {
                throw new Exception(extender.ErrorMessage);
            }

            foreach (var info in signatures)
            {
                Signature signature = CreateSignature(info.SignatureId, info.SignatureVersion, info.X509CertificateDataBase64, FindSignature(xDoc, info.SignatureId));
                foreach (var signedObject in info.SignedObjectInfoList)
                {
                    bool base64 = signedObject.Encoding.EndsWith("base64");
                    AddDocument(description, signature, signedObject.ObjectId, signedObject.Description, signedObject.MimeType, signedObject.ObjectIdentifier,
                        base64 ? null : signedObject.Data, base64 ? Convert.FromBase64String(signedObject.Data) : Encoding.UTF8.GetBytes(signedObject.Data));
                }
            }
        }

        /// <summary>
        /// The signed documents of each signed object of the container, and each other object as a
        /// document without signatures; false when the XML is no message container.
        /// </summary>
        private static bool ReadMessageContainer(SignatureDescription description, string xml)
        {
            MessageContainer container = new MessageContainer();
            container.Initialize(xml);
            if (!container.IsInitialized())
            {
                return false;
            }
            for (int i = 0; i < container.GetObjectCount(); i++)
            {
                ObjectInfo info = container.GetObjectInfo(i);
                string data = container.GetObjectData(i);
                bool base64 = info.Encoding == "Base64";
                byte[] byteData = base64 ? Convert.FromBase64String(data) : Encoding.UTF8.GetBytes(data);
                SignatureDescription signedObject = new Tools(byteData).GetDocumentSignatureDetail();
                if (signedObject.Errors.Count == 0)
                {
                    description.SignedDocuments.AddRange(signedObject.SignedDocuments);
                }
                else
                {
                    description.SignedDocuments.Add(new Document { ID = info.Id, Description = info.Name ?? info.Description, MimeType = info.MimeType, Data = base64 ? null : data, ByteData = byteData });
                }
            }
            return true;
        }

        private void ReadAsic(SignatureDescription description)
        {
            AsicFactory asicFactory = new AsicFactory();
            asicFactory.Initialize(typeof(Tools).FullName, _content);
            AsicInfo info = asicFactory.IsInitialized() ? asicFactory.GetInfo() : null;
            if (info == null)
            {
                throw new Exception(asicFactory.ErrorMessage);
            }

            using (ZipArchive zip = new ZipArchive(new MemoryStream(_content)))
            {
                foreach (var signatureInfo in info.SignatureInfoList)
                {
                    XmlElement xmlSignature = null;
                    ZipArchiveEntry entry = zip.GetEntry(signatureInfo.SignaturePathName);
                    if (entry != null && signatureInfo.SignaturePathName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                    {
                        XmlDocument xDoc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                        using (Stream stream = entry.Open())
                        {
                            xDoc.Load(stream);
                        }
                        xmlSignature = FindSignature(xDoc, signatureInfo.SignatureId);
                    }
                    Signature signature = CreateSignature(signatureInfo.SignatureId ?? signatureInfo.SignaturePathName, signatureInfo.SignatureVersion,
                        signatureInfo.X509CertificateDataBase64, xmlSignature);
                    signature.SigningTime = signature.SigningTime ?? signatureInfo.Time;
                    foreach (var signedObject in signatureInfo.SignedObjectInfoList)
                    {
                        AddDocument(description, signature, signedObject.ObjectPathName, signedObject.Description, signedObject.MimeType, signedObject.ObjectIdentifier,
                            null, Convert.FromBase64String(signedObject.DataB64));
                    }
                }
            }
        }

        /// <summary>
        /// A document signed by several signatures is listed once, with each of them.
        /// </summary>
        private static void AddDocument(SignatureDescription description, Signature signature, string id, string text, string mimeType, string objectIdentifier, string data, byte[] byteData)
        {
            Document document = description.SignedDocuments.FirstOrDefault(d => d.ID == id);
            if (document == null)
            {
                document = new Document { ID = id, Description = text, MimeType = mimeType, ObjectIdentifier = objectIdentifier, Data = data, ByteData = byteData };
                description.SignedDocuments.Add(document);
            }
            document.Signatures.Add(signature);
        }

        private static XmlElement FindSignature(XmlDocument xDoc, string signatureId)
        {
            foreach (XmlElement element in xDoc.GetElementsByTagName("Signature", DsNs))
            {
                if (string.IsNullOrEmpty(signatureId) || element.GetAttribute("Id") == signatureId)
                {
                    return element;
                }
            }
            return null;
        }

        private static Signature CreateSignature(string id, string version, string certificateBase64, XmlElement xmlSignature)
        {
            Signature signature = new Signature
            {
                ID = id,
                Version = version,
                Certificate = string.IsNullOrEmpty(certificateBase64) ? null : new X509Certificate2(Convert.FromBase64String(certificateBase64))
            };
            if (xmlSignature == null)
            {
                return signature;
            }
            XmlNode signingTime = xmlSignature.GetElementsByTagName("SigningTime", XadesNs).Item(0);
            if (signingTime != null)
            {
                signature.SigningTime = XmlConvert.ToDateTime(signingTime.InnerText.Trim(), XmlDateTimeSerializationMode.Local);
            }
            foreach (XmlElement token in xmlSignature.GetElementsByTagName("EncapsulatedTimeStamp", XadesNs))
            {
                SignedCms cms = new SignedCms();
                cms.Decode(Convert.FromBase64String(token.InnerText));
                signature.TimeStamps.Add(new TimeStamp
                {
                    Type = token.ParentNode.LocalName,
                    Time = ReadGenTime(cms.ContentInfo.Content),
                    Certificate = cms.SignerInfos[0].Certificate
                });
            }
            return signature;
        }

        /// <summary>
        /// The genTime of a TSTInfo (RFC 3161): the first GeneralizedTime of its sequence.
        /// </summary>
        private static DateTime? ReadGenTime(byte[] tstInfo)
        {
            int pos = 0;
            // .NET Framework hands the content of a non-data type on still wrapped in its OCTET STRING.
            if (tstInfo[0] == 0x04)
            {
                ReadLength(tstInfo, ref pos);
            }
            ReadLength(tstInfo, ref pos);
            while (pos < tstInfo.Length)
            {
                byte tag = tstInfo[pos];
                int length = ReadLength(tstInfo, ref pos);
                if (tag == 0x18)
                {
                    return DateTime.ParseExact(Encoding.ASCII.GetString(tstInfo, pos, length), new[] { "yyyyMMddHHmmss'Z'", "yyyyMMddHHmmss.FFFFFFF'Z'" },
                        CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToLocalTime();
                }
                pos += length;
            }
            return null;
        }

        /// <summary>
        /// Reads the tag and length of a DER element at pos and leaves pos at its contents.
        /// </summary>
        private static int ReadLength(byte[] der, ref int pos)
        {
            pos++;
            int length = der[pos++];
            if (length > 0x80)
            {
                int count = length & 0x7F;
                for (length = 0; count > 0; count--)
                {
                    length = (length << 8) | der[pos++];
                }
            }
            return length;
        }
    }
}
