/*
 * Provides RFC 3161 time stamping for signed documents. RequestTimestamp hashes the data with the
 * configured digest and sends a request through an ITimestampRequester, using the chosen
 * authentication, then returns the encoded token. ValidateTimeStampToken checks a token's signed
 * attributes, its signature and its message imprint against the same data. InsertTimestampIntoXml
 * and ReplaceTimestampToken embed a token either into an XML signature's unsigned properties or
 * into one CMS signer's unsigned attributes, and two helpers extract serialized nodes from
 * SOAP-style XML text. All methods are static and share no state, and failures surface as
 * exceptions whose messages come from StringResources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Lorbenia.Commons.Cryptography;
// renamed BouncyCastle types: the names this file uses for them
using TimeStampRequestBuilder = Lorbenia.Beldebex.BCCrypto.Tsp.TimeStampRequestGenerator;
using TimeStampResponseInfo = Lorbenia.Beldebex.BCCrypto.Tsp.TimeStampResponse;
using LicenseRecord = Lorbenia.Beldebex.BCCrypto.Tsp.TimeStampToken;
using SignerInfo = Lorbenia.Beldebex.BCCrypto.Cms.SignerInformation;
using SignerInfoCollection = Lorbenia.Beldebex.BCCrypto.Cms.SignerInformationStore;
using ByteArrayStream = Lorbenia.Beldebex.BCCrypto.Cms.CmsSignedData;
using SignerData = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.SignerInfo;
using SignedAttribute = Lorbenia.Beldebex.BCCrypto.Asn1.Cms.Attribute;
using AttributeContainer = Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Set;
using AttributeSet = Lorbenia.Beldebex.BCCrypto.Asn1.DerSet;
using DerSequence = Lorbenia.Beldebex.BCCrypto.Asn1.DerSequence;
using Asn1Node = Lorbenia.Beldebex.BCCrypto.Asn1.Asn1Encodable;
using Asn1ObjectIdentifier = Lorbenia.Beldebex.BCCrypto.Asn1.DerObjectIdentifier;
using SigningCertificateV1 = Lorbenia.Beldebex.BCCrypto.Asn1.Ess.SigningCertificate;
using SigningCertificateV2 = Lorbenia.Beldebex.BCCrypto.Asn1.Ess.SigningCertificateV2;
using CipherTransform = Lorbenia.Beldebex.BCCrypto.Crypto.IDigest;
using DigestOids = Lorbenia.Beldebex.BCCrypto.Asn1.Oiw.OiwObjectIdentifiers;
using OidCatalog = Lorbenia.Beldebex.BCCrypto.Asn1.Nist.NistObjectIdentifiers;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Třída obsahuje metody pro práci s TimeStamps 
    /// </summary>
    public class TimestampService
    {
        /// <summary>
        /// TSA server settings
        /// </summary>
        public class TsaServer
        {
            public string TsaName;                          //Identifikační název

            public bool Default;
            public string DigestAlg;                        //Digest
            public string TsaPolicyId;                      //Policy OID
            /// <summary>
            /// Selects which group of the URI and credential fields below applies to a server
            /// entry.
            /// </summary>
            public enum AuthType                           //Typ autentizace
            {
                No = 0,
                Basic = 1,
                Cert = 2
            }
            public AuthType TsaAuthType;                    //Autentizace
            public string TsaAuthNoUri;                     //Autentizace: No
            public string TsaAuthCertUri;                   //Autentizace: Cert
            public string TsaAuthCertCryptoResourceLocator; //Autentizace: Cert
            public string TsaAuthBasicUri;                  //Autentizace: Basic
            public string TsaAuthBasicUserName;             //Autentizace: Basic
            public string TsaAuthBasicPassword;             //Autentizace: Basic
        }

        /// <summary>
        /// Metoda vrátí serializovaný uzel XML dokumentu, vyhledaný se zadaným jmenným prostorem
        /// </summary>
        internal static byte[] ExtractXmlNodeBytes(string soapXml, string actNameSpaceUri)
        {
            // Whitespace is stripped before parsing, and XmlResolver is set to null so that
            // external references in the text are not fetched while the document loads.
            XmlReader xr = new XmlTextReader(SizeFormatter.XmlClearWhiteSpace(soapXml), XmlNodeType.Document, null);
            ((XmlTextReader)xr).Normalization = true;
            ((XmlTextReader)xr).XmlResolver = null;
            XmlDocument soap = new XmlDocument();
            soap.Load(xr);
            ((XmlTextReader)xr).Close();

            XmlNamespaceManager xmlNsMgr = SizeFormatter.GetNamespaceManager(soap);
            // Binds a prefix from StringResources to the caller's namespace URI, so the XPath
            // query below matches the node only when it lives in that namespace.
            SizeFormatter.AddNamespace(xmlNsMgr, StringResources.GetString(1964109735), actNameSpaceUri);
            XmlNode TspReqXml = soap.SelectSingleNode(StringResources.GetString(1964087451), xmlNsMgr);
            // A missing node is reported as an exception rather than as an empty array.
            if (TspReqXml == null) { throw new Exception(StringResources.GetString(1964087619)); }
            // ToArray needs a MemoryStream, so the cast throws if ToStream returns anything else;
            // the catch rewraps that failure, or any serialization error, with a resource prefix
            // and the original message.
            try { return ((MemoryStream)SizeFormatter.ToStream(SizeFormatter.GetOuterXml(TspReqXml))).ToArray(); }
            catch (Exception ex) { throw new Exception(StringResources.GetString(1964087750) + ex.Message); }
        }
        /// <summary>
        /// Metoda vrátí serializovaný uzel XML dokumentu
        /// </summary>
        internal static byte[] ExtractDocumentBytes(string soapXml)
        {
            XmlNode TspReqXml;

            // Unlike ExtractXmlNodeBytes, parsing and the not-found case are also inside this try,
            // so the not-found message ends up nested inside the outer prefix.
            try
            {
                XmlReader xr = new XmlTextReader(SizeFormatter.XmlClearWhiteSpace(soapXml), XmlNodeType.Document, null);
                ((XmlTextReader)xr).Normalization = true;
                ((XmlTextReader)xr).XmlResolver = null;
                XmlDocument soap = new XmlDocument();
                soap.Load(xr);
                ((XmlTextReader)xr).Close();

                XmlNamespaceManager xmlNsMgr = SizeFormatter.GetNamespaceManager(soap);
                // The query uses only the namespaces the document itself declares; no caller
                // namespace is added.
                TspReqXml = soap.SelectSingleNode(StringResources.GetString(1964087729), xmlNsMgr);
                if (TspReqXml == null) { throw new Exception(StringResources.GetString(1964087934)); }
            }
            catch (Exception ex) { throw new Exception(StringResources.GetString(1964087947) + ex.Message); }

            try { return ((MemoryStream)SizeFormatter.ToStream(SizeFormatter.GetOuterXml(TspReqXml))).ToArray(); }
            catch (Exception ex) { throw new Exception(StringResources.GetString(1964087750) + ex.Message); }
        }
        /// <summary>
        /// Metoda, která získá časové razítko od TSA serveru
        /// </summary>
        internal static byte[] RequestTimestamp(ITimestampRequester trq, byte[] octets, Tsa.TsaServer tsa)
        {
            //Nastaveni
            byte[] tsrespdata = null;

            //Vytvoreni TSA requestu
            TimeStampRequestBuilder trqn = new TimeStampRequestBuilder();
            // Asks the TSA to embed its certificate in the token; ValidateTimeStampToken later
            // looks up the signer certificate among the token's own certificates and throws when
            // it is absent.
            trqn.SetCertReq(true);
            // A policy OID is sent only when one is configured; a blank value leaves the choice to
            // the TSA.
            if (!string.IsNullOrWhiteSpace(tsa.TsaPolicyId)) { trqn.SetReqPolicy(tsa.TsaPolicyId); }
            byte[] octetsHash;
            byte[] tsatrq;
            String octetsHashDigestOid;

            // Only the OID is needed here and the description output is discarded; an unknown
            // algorithm name throws before any network call is made.
            GetDigestAlgIdent(tsa.DigestAlg, out octetsHashDigestOid, out string _);
            octetsHash = TspComputeImprint(octets, octetsHashDigestOid);
            // The request carries the hash of octets, never octets themselves, together with the
            // OID of the digest that produced it.
            tsatrq = trqn.Generate(octetsHashDigestOid, octetsHash).GetEncoded();

            //Autentizace
            switch (tsa.TsaAuthType)
            {
                // If the auth type matches none of the cases, tsrespdata stays null and the check
                // after the switch throws with the requester's error message.
                case Tsa.TsaServer.AuthType.WithoutAuth:
                    tsrespdata = trq.GetTimestamp(tsatrq, null, null, null, tsa.TsaAuthNoUri);
                    break;
                case Tsa.TsaServer.AuthType.AuthWithPass:
                    // The stored password is passed through Aes.Decrypt only at the moment of the
                    // call.
                    tsrespdata = trq.GetTimestamp(tsatrq, null, tsa.TsaAuthBasicUserName, Aes.Decrypt(tsa.TsaAuthBasicPassword), tsa.TsaAuthBasicUri);
                    break;
                case Tsa.TsaServer.AuthType.AuthWithCert:
                    // Certificate authentication passes a crypto resource locator in place of a
                    // user name and password, using a shorter overload.
                    tsrespdata = trq.GetTimestamp(tsatrq, tsa.TsaAuthCertCryptoResourceLocator, tsa.TsaAuthCertUri);
                    break;
            }

            // A null response, whether from a failed request or an unmatched auth type, is turned
            // into an exception carrying trq.ErrorMessage.
            if (tsrespdata == null) { throw new Exception(StringResources.GetString(1964088170) + trq.ErrorMessage); }

            //Vytvoreni objektu s odpovedi od TSA
            TimeStampResponseInfo tsaTrg = new TimeStampResponseInfo(tsrespdata);
            if (tsaTrg == null || tsaTrg.GetTimeStampToken() == null) { throw new Exception(StringResources.GetString(1964088102)); }

            // Returns only the token's encoding, not the full TSA response; this is the form
            // ValidateTimeStampToken and both embedding methods take.
            return tsaTrg.GetTimeStampToken().GetEncoded();
        }
        /// <summary>
        /// Metoda, která ověřuje platnost časového razítka vzhledem k signovanému podkladu
        /// </summary>
        public static void ValidateTimeStampToken(byte[] tsToken, byte[] octets, Tsa.TsaServer tsa)
        {
            //Vytvoreni objektu casoveho razitka
            LicenseRecord timeStampToken = new LicenseRecord(AsnStreamFactory.Parse(tsToken));
            // Only the first signer of the token is examined.
            IEnumerator<SignerInfo> enumerateSigners = timeStampToken.ToSignedData().GetSignerInfos().GetSigners().GetEnumerator();
            enumerateSigners.Reset();
            enumerateSigners.MoveNext();
            SignerInfo firstSigner = enumerateSigners.Current;

            //Overeni typu obsahu
            if (firstSigner.GetSignedAttributes()[AttributeOids.ContentType] == null ||
                firstSigner.GetSignedAttributes()[AttributeOids.ContentType].GetAttrValues().Count() != 1 ||
                !((Asn1ObjectIdentifier)firstSigner.GetSignedAttributes()[AttributeOids.ContentType].GetAttrValues()[0]).IsEqual(firstSigner.GetContentType())
                || (AttributeOids.TstInfo != null && !firstSigner.GetContentType().IsEqual(AttributeOids.TstInfo)))
            {
                // Thrown when the content-type attribute is missing, has other than one value, or
                // differs from the signer's content type, or when that type is not the TSTInfo
                // OID; the last test applies only while AttributeOids.TstInfo is non-null.
                throw new Exception(StringResources.GetString(1964088194));
            }

            //Overeni pritomnosti hashe v Tsa signed datech
            if (firstSigner.GetSignedAttributes()[AttributeOids.MessageDigest] == null || firstSigner.GetSignedAttributes()[AttributeOids.MessageDigest].GetAttrValues().Count() != 1)
            {
                // The message-digest signed attribute must be present and hold exactly one value.
                throw new Exception(StringResources.GetString(1964088423));
            }

            //Overeni podpisoveho certifikatu
            Asn1Node signingCertificate = null;
            // The version 1 signing-certificate attribute is preferred; version 2 is read only
            // when version 1 is absent or does not hold exactly one value.
            if (firstSigner.GetSignedAttributes()[AttributeOids.SigningCertificate] != null && firstSigner.GetSignedAttributes()[AttributeOids.SigningCertificate].GetAttrValues().Count() == 1)
            {
                signingCertificate = SigningCertificateV1.GetInstance(firstSigner.GetSignedAttributes()[AttributeOids.SigningCertificate].GetAttrValues()[0].ToAsn1Object());
            }
            if (firstSigner.GetSignedAttributes()[AttributeOids.SigningCertificateV2] != null && firstSigner.GetSignedAttributes()[AttributeOids.SigningCertificateV2].GetAttrValues().Count() == 1 && signingCertificate == null)
            {
                signingCertificate = SigningCertificateV2.GetInstance(firstSigner.GetSignedAttributes()[AttributeOids.SigningCertificateV2].GetAttrValues()[0].ToAsn1Object());
            }
            // Neither attribute was usable, so there is nothing to bind the signer certificate to.
            if (signingCertificate == null) { throw new Exception(StringResources.GetString(1964088538)); }
            // Whichever form was found must list at least one certificate.
            if ((signingCertificate is SigningCertificateV1 && ((SigningCertificateV1)signingCertificate).GetCerts().Length < 1) ||
                (signingCertificate is SigningCertificateV2 && ((SigningCertificateV2)signingCertificate).GetCerts().Length < 1))
            {
                throw new Exception(StringResources.GetString(1964088538));
            }
            // The signer's certificate is the one the token carries (RequestTimestamp asks for it).
            // Validate checks it against the signing-certificate attribute and verifies the token's
            // signature with it; no trusted TSA list is configured, so the chain is not checked.
            IEnumerator tsaCertificates = timeStampToken.GetCertificates("Collection").GetMatches(timeStampToken.SignerID).GetEnumerator();
            // SignerID picks the signer's certificate out of the certificates carried inside the
            // token; when none matches, validation stops here.
            if (!tsaCertificates.MoveNext()) { throw new Exception("The time stamp token does not carry its signing certificate."); }
            timeStampToken.Validate((Lorbenia.Beldebex.BCCrypto.X509.X509Certificate)tsaCertificates.Current);

            //Overeni mistni hashe s hashem v Tsa signed datech
            String messageDigestHashDocB64 = Convert.ToBase64String(TspComputeImprint(octets, timeStampToken.GetTimeStampInfo().GetMessageImprintAlgorithm().GetAlgorithm().GetId()));
            String messageDigestHashB64 = Convert.ToBase64String(timeStampToken.GetTimeStampInfo().GetMessageImprintDigest());
            if (messageDigestHashDocB64 != messageDigestHashB64) { throw new Exception(StringResources.GetString(1964088661) + messageDigestHashDocB64 + StringResources.GetString(1964088604) + messageDigestHashB64 + StringResources.GetString(1964103986)); }
        }
        /// <summary>
        /// Metoda pro přidání timestamps do XmlDSig Unsigned properties
        /// </summary>
        internal static string InsertTimestampIntoXml(string actXAdESxml, string uptIndex, byte[] timeStamp)
        {
            // Namespace given to every element created below.
            string asn1EncodingNamespaceXml = StringResources.GetString(1964100302);

            actXAdESxml = SizeFormatter.XmlClearWhiteSpace(actXAdESxml);
            XmlDocument xmlXAdESxml = SizeFormatter.XmlParse(actXAdESxml);
            XmlNamespaceManager xmlNsMgrXAdES = SizeFormatter.GetNamespaceManager(xmlXAdESxml);
            // uptIndex is spliced into the XPath between two resource fragments to pick one
            // unsigned-properties node; when nothing matches, the exception quotes the index.
            XmlNode uptXml = xmlXAdESxml.SelectSingleNode(StringResources.GetString(1964088623) + uptIndex + StringResources.GetString(1964107040), xmlNsMgrXAdES);
            if (uptXml == null) { throw new Exception(StringResources.GetString(1964088628) + uptIndex + StringResources.GetString(1964088830)); }

            // Parent that receives a newly built container when none exists yet.
            XmlNode tviXml = uptXml.SelectSingleNode(StringResources.GetString(1964088709), xmlNsMgrXAdES);
            // Reuses the prefix an existing node already binds to the namespace, so the new
            // elements are written with that same prefix.
            string pfxASN = uptXml.SelectSingleNode(StringResources.GetString(1964088760), xmlNsMgrXAdES).GetPrefixOfNamespace(asn1EncodingNamespaceXml);
            XmlElement tstVDPropInstXml = xmlXAdESxml.CreateElement(pfxASN, StringResources.GetString(1964088924), asn1EncodingNamespaceXml);
            // Each call gives the new property a fresh GUID-based attribute value.
            tstVDPropInstXml.SetAttribute(StringResources.GetString(1964088955), string.Format(StringResources.GetString(1964088946), Guid.NewGuid().ToString()));

            XmlElement evXml = xmlXAdESxml.CreateElement(pfxASN, StringResources.GetString(1964088861), asn1EncodingNamespaceXml);
            // The token bytes are stored as Base64 text in the innermost element.
            XmlText evXmlText = xmlXAdESxml.CreateTextNode(Convert.ToBase64String(timeStamp));
            evXml.AppendChild(evXmlText);
            tstVDPropInstXml.AppendChild(evXml);

            // Insertion reuses as much of the existing structure as it finds. If the list element
            // exists, the new property is appended to it and the result is returned. Otherwise a
            // new list is built and attached to an existing container; failing that, a new
            // container holding the list is attached under tviXml.
            XmlNode encVDListXml = uptXml.SelectSingleNode(StringResources.GetString(1964088889), xmlNsMgrXAdES);
            if (encVDListXml == null)
            {
                encVDListXml = xmlXAdESxml.CreateElement(pfxASN, StringResources.GetString(1964088985), asn1EncodingNamespaceXml);
                encVDListXml.AppendChild(tstVDPropInstXml);
            }
            else
            {
                encVDListXml.AppendChild(tstVDPropInstXml);
                return xmlXAdESxml.DocumentElement.OuterXml;
            }

            XmlNode encVDListInstXml = uptXml.SelectSingleNode(StringResources.GetString(1964089023), xmlNsMgrXAdES);
            if (encVDListInstXml == null)
            {
                encVDListInstXml = xmlXAdESxml.CreateElement(pfxASN, StringResources.GetString(1964089209), asn1EncodingNamespaceXml);
                encVDListInstXml.AppendChild(encVDListXml);
            }
            else
            {
                encVDListInstXml.AppendChild(encVDListXml);
                return xmlXAdESxml.DocumentElement.OuterXml;
            }
            tviXml.AppendChild(encVDListInstXml);

            // Returns the document element's outer XML, so any XML declaration in the input is not
            // part of the result.
            return xmlXAdESxml.DocumentElement.OuterXml;
        }
        /// <summary>
        /// Metoda pro přidání timestamps do CADES UnsignedAttribute
        /// </summary>
        internal static byte[] ReplaceTimestampToken(byte[] psBoxSign, int signIndex, byte[] timeStamp)
        {
            //Nacteni podepsanych dat
            ByteArrayStream psSignedData = new ByteArrayStream(AsnStreamFactory.Parse(psBoxSign));
            SignerInfo actSigner = null;

            AttributeContainer unsignedAttributes;
            SignerData signerData;
            // The signer store is rebuilt in full because signed data is replaced as a whole
            // rather than edited in place.
            SignerInfoCollection infoStore = psSignedData.GetSignerInfos();
            List<SignerInfo> signInfosList = new List<SignerInfo>();
            IEnumerator signersEnum = infoStore.GetSigners().GetEnumerator();
            signersEnum.Reset();
            // Walks the signers in store order and copies each unchanged except the one at
            // signIndex. For example, three signers and signIndex 1 give [s0, s1 with the token,
            // s2]. An index outside 0..Count-1 leaves every signer as it was, and the data is
            // still re-encoded.
            for (int i = 0; i < infoStore.Count(); ++i)
            {
                signersEnum.MoveNext();
                actSigner = (SignerInfo)signersEnum.Current;
                if (i != signIndex) { signInfosList.Add(actSigner); continue; }

                unsignedAttributes = actSigner.GetSignerData().GetUnsignedAttributes();
                // A signer without unsigned attributes starts from an empty set.
                if (unsignedAttributes == null) { unsignedAttributes = new AttributeSet(); }
                // The token bytes are parsed back into ASN.1 and wrapped as a single-value
                // timestamp-token attribute.
                SignedAttribute attr = new SignedAttribute(AttributeOids.TimeStampToken, new AttributeSet((Asn1Node)Asn1Value.FromByteArray(timeStamp)));
                // Existing unsigned attributes are kept and the new one is added at the end, so
                // any earlier tokens remain.
                List<Asn1Node> ents = new List<Asn1Node>(unsignedAttributes.ToArray())
                {
                    attr
                };

                signerData = actSigner.GetSignerData();
                AttributeContainer newUnsignedAttributes = new AttributeSet(ents.ToArray());
                // A new signer is produced with the replaced unsigned attributes; its signed
                // attributes and signature value are carried over, since unsigned attributes lie
                // outside the signed content in CMS.
                signInfosList.Add(SignerInfo.ReplaceUnsignedAttributes(actSigner, new Lorbenia.Beldebex.BCCrypto.Asn1.Cms.AttributeTable(newUnsignedAttributes)));
            }

            psSignedData = ByteArrayStream.ReplaceSigners(psSignedData, new SignerInfoCollection(signInfosList));

            // Returns the encoding of the whole rebuilt signed-data structure.
            return psSignedData.ToAsn1Structure().GetEncoded();
        }
        /// <summary>
        /// GetDigestAlgIdent
        /// </summary>
        private static void GetDigestAlgIdent(String digestAlg, out String digestAlgOid, out String digestAlgDesc)
        {
            // The input is lowercased and then compared for exact equality with alias strings from
            // StringResources, so a null name throws, and an alias matches only if it is stored in
            // lowercase.
            string alg = digestAlg.ToLower();
            // Groups are tested in order and the first match wins; each group sets the OID from
            // the library's constant and a description taken from one of its own resource strings.
            if (IsOneOf(alg, 1964233821, 1964089088, 1964089116, 1964089130, 1964161582))
            {
                digestAlgDesc = StringResources.GetString(1964089130); digestAlgOid = DigestOids.IdSha1.GetId(); return;
            }
            if (IsOneOf(alg, 1964233829, 1964089285, 1964089331, 1964085343))
            {
                digestAlgDesc = StringResources.GetString(1964089331); digestAlgOid = OidCatalog.IdSha256.GetId(); return;
            }
            if (IsOneOf(alg, 1964233840, 1964089303, 1964085370, 1964085385))
            {
                digestAlgDesc = StringResources.GetString(1964085385); digestAlgOid = OidCatalog.IdSha384.GetId(); return;
            }
            if (IsOneOf(alg, 1964233731, 1964089313, 1964089261, 1964085253))
            {
                digestAlgDesc = StringResources.GetString(1964089261); digestAlgOid = OidCatalog.IdSha512.GetId(); return;
            }
            if (IsOneOf(alg, 1964085280, 1964085437, 1964085580, 1964085587))
            {
                digestAlgDesc = StringResources.GetString(1964085587); digestAlgOid = OidCatalog.IdSha512_256.GetId(); return;
            }
            if (IsOneOf(alg, 1964085443, 1964085622, 1964085537))
            {
                digestAlgDesc = StringResources.GetString(1964085537); digestAlgOid = OidCatalog.IdSha3_256.GetId(); return;
            }
            if (IsOneOf(alg, 1964085486, 1964085511, 1964085739))
            {
                digestAlgDesc = StringResources.GetString(1964085739); digestAlgOid = OidCatalog.IdSha3_384.GetId(); return;
            }
            if (IsOneOf(alg, 1964085520, 1964085661, 1964085831))
            {
                digestAlgDesc = StringResources.GetString(1964085661); digestAlgOid = OidCatalog.IdSha3_512.GetId(); return;
            }
            // Unrecognized names throw, and the message quotes the lowercased input.
            throw new Exception(StringResources.GetString(1964085857) + digestAlg.ToLower());
        }
        /// <summary>
        /// Zjisti, zda hodnota odpovida nekteremu z textu zadanych identifikatory
        /// </summary>
        private static bool IsOneOf(string value, params int[] stringIds)
        {
            // Linear scan using ordinal string equality; it returns false when no ids are given.
            foreach (int stringId in stringIds)
            {
                if (value == StringResources.GetString(stringId)) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Compute TspImprint
        /// </summary>
        private static byte[] TspComputeImprint(byte[] ts, string digestName)
        {
            // Resolves a digest engine from the OID string; the output buffer is sized by that
            // engine, for example 32 bytes for SHA-256 or 64 bytes for SHA-512.
            CipherTransform digest = DigestFactory.GetDigest(digestName);
            byte[] MessageSize = new byte[digest.GetDigestSize()];
            // The whole input is hashed in one update; an empty array still yields the digest of
            // empty input.
            digest.BlockUpdate(ts, 0, ts.Length);
            digest.DoFinal(MessageSize, 0);
            return MessageSize;
        }
    }
}
