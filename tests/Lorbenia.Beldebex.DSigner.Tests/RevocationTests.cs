using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.IsisMtt.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Asn1.Oiw;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.Asn1.IsisMtt;
using Lorbenia.Beldebex.BCCrypto.Crypto.Operators;
using Lorbenia.Beldebex.BCCrypto.Ocsp;
using Lorbenia.Beldebex.BCCrypto.Security;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.X509.Extension;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using System;
using System.Collections.Generic;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Tests
{
    public class RevocationTests
    {
        /// <summary>
        /// Fixed once so that generated answers and expected times share one reference point.
        /// </summary>
        private static readonly DateTime Now = DateTime.UtcNow;

        public enum Case { Good, Revoked, RevokedLater, Unknown, Expired, NoCertHash, WrongSigner }

        [Fact]
        public void OcspRequestIsAnsweredAndTheAnswerValidated()
        {
            CertificateID id = RequestedId();
            Assert.Equal(Pki.Ee.SerialNumber, id.SerialNumber);
            Assert.True(id.MatchesIssuer(Pki.Ca));

            SigningCertificate sc = new SigningCertificate(Pki.Net(Pki.Ee));
            // ThisUpdate is Now - 1 h and the period is 3600 s, so NextUpdate = min(Now + 1 h,
            // Now) = Now.
            Assert.True(Core.ValidateAgainstOcsp(DateTime.Now, Pki.Net(Pki.Ee), Pki.Net(Pki.Ca), Ocsp(id, Case.Good), 3600, ref sc));
            Assert.Equal((long)CertStatus.GOOD, sc.CertStatus);
            // cached until the earlier of NextUpdate and ThisUpdate + the acceptable period
            Assert.Equal(Now, sc.NextUpdate, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// A revocation dated in the future still counts as good. An expired answer, a missing
        /// CertHash or a response signed by Rogue each leave the status UNKNOWN.
        /// </summary>
        [Theory]
        [InlineData(Case.Revoked, false, CertStatus.REVOKED)]
        [InlineData(Case.RevokedLater, true, CertStatus.GOOD)]
        [InlineData(Case.Unknown, false, CertStatus.UNKNOWN)]
        [InlineData(Case.Expired, false, CertStatus.UNKNOWN)]
        [InlineData(Case.NoCertHash, false, CertStatus.UNKNOWN)]
        [InlineData(Case.WrongSigner, false, CertStatus.UNKNOWN)]
        public void OcspAnswerRules(Case answer, bool valid, CertStatus status)
        {
            CertificateID id = RequestedId();
            SigningCertificate sc = new SigningCertificate(Pki.Net(Pki.Ee));
            Assert.Equal(valid, Core.ValidateAgainstOcsp(DateTime.Now, Pki.Net(Pki.Ee), Pki.Net(Pki.Ca), Ocsp(id, answer), 3600, ref sc));
            Assert.Equal((long)status, sc.CertStatus);
            // RevocationDate is set only for a past revocation; otherwise it stays
            // DateTime.MinValue.
            Assert.Equal(answer == Case.Revoked ? Now.AddDays(-1) : DateTime.MinValue, sc.RevocationDate, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void CrlIsValidatedAndReturnedForTheCache()
        {
            SigningCertificate sc = new SigningCertificate(Pki.Net(Pki.Ee));
            Assert.True(Core.ValidateAgainstCrl(DateTime.Now, Pki.Net(Pki.Ee), Pki.Net(Pki.Ca), Crl(Case.Good), out CRL crl, ref sc));
            Assert.Equal((long)CertStatus.GOOD, sc.CertStatus);
            // The issuer is stored as Base64 of the DER-encoded name.
            Assert.Equal(Convert.ToBase64String(Pki.Net(Pki.Ee).IssuerName.RawData), crl.Issuer);
            Assert.Equal(Core.GetAuthorityKeyID(Pki.Net(Pki.Ee)), crl.AuthorityKeyID);
            Assert.Equal(Now.AddDays(1), crl.NextUpdate, TimeSpan.FromSeconds(1));
            Assert.Equal(Crl(Case.Good).Length, Convert.FromBase64String(crl.httpc_content).Length);
        }

        [Theory]
        [InlineData(Case.Revoked, false, CertStatus.REVOKED)]
        [InlineData(Case.RevokedLater, true, CertStatus.GOOD)]
        [InlineData(Case.Expired, false, CertStatus.UNKNOWN)]
        [InlineData(Case.WrongSigner, false, CertStatus.UNKNOWN)]
        public void CrlRules(Case list, bool valid, CertStatus status)
        {
            SigningCertificate sc = new SigningCertificate(Pki.Net(Pki.Ee));
            Assert.Equal(valid, Core.ValidateAgainstCrl(DateTime.Now, Pki.Net(Pki.Ee), Pki.Net(Pki.Ca), Crl(list), out CRL crl, ref sc));
            Assert.Equal((long)status, sc.CertStatus);
            // An expired CRL or one listing Ee is still returned for caching; only a badly signed
            // one is not.
            Assert.Equal(list == Case.WrongSigner, crl == null);
        }

        private static CertificateID RequestedId()
        {
            // The CertID from Core's own request, hashed with SHA-1, so the answer refers to the
            // same certificate.
            return new OcspReq(Core.GetOcspRequest(Core.DigestAlgs.SHA1, Pki.Net(Pki.Ee), Pki.Net(Pki.Ca))).GetRequestList()[0].GetCertID();
        }

        private static byte[] Ocsp(CertificateID id, Case answer)
        {
            bool rogue = answer == Case.WrongSigner;
            CertificateStatus status = answer == Case.Revoked ? new RevokedStatus(Now.AddDays(-1), CrlReason.KeyCompromise)
                : answer == Case.RevokedLater ? new RevokedStatus(Now.AddDays(1), CrlReason.KeyCompromise)
                : answer == Case.Unknown ? new UnknownStatus() : CertificateStatus.Good;
            DateTime thisUpdate = answer == Case.Expired ? Now.AddHours(-3) : Now.AddHours(-1);
            DateTime nextUpdate = answer == Case.Expired ? Now.AddHours(-2) : Now.AddHours(1);

            X509Extensions extensions = null;
            if (answer != Case.NoCertHash)
            {
                // CertHash is SHA-1 over Ee's DER encoding.
                CertHash certHash = new CertHash(new AlgorithmIdentifier(OiwObjectIdentifiers.IdSha1), DigestUtilities.CalculateDigest("SHA1", Pki.Ee.GetEncoded()));
                extensions = new X509Extensions(new Dictionary<DerObjectIdentifier, X509Extension> {
                    { IsisMttObjectIdentifiers.IdIsisMttATCertHash, new X509Extension(false, new DerOctetString(certHash)) } });
            }

            // The responder is identified by name. Rogue shares the CA's DN, so only the signature
            // tells them apart.
            BasicOcspRespGenerator generator = new BasicOcspRespGenerator(new RespID((rogue ? Pki.Rogue : Pki.Ca).SubjectDN));
            generator.AddResponse(id, status, thisUpdate, nextUpdate, extensions);
            BasicOcspResp basic = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", (rogue ? Pki.RogueKey : Pki.CaKey).Private), new[] { rogue ? Pki.Rogue : Pki.Ca }, Now);
            return new OCSPRespGenerator().Generate(OcspRespStatus.Successful, basic).GetEncoded();
        }

        private static byte[] Crl(Case list)
        {
            X509V2CrlGenerator generator = new X509V2CrlGenerator();
            generator.SetIssuerDN(new X509Name(Pki.CaDN));
            generator.SetThisUpdate(list == Case.Expired ? Now.AddDays(-2) : Now.AddHours(-1));
            generator.SetNextUpdate(list == Case.Expired ? Now.AddDays(-1) : Now.AddDays(1));
            // An unrelated entry with serial 1 + 10 = 11 keeps the list non-empty, so Ee must be
            // matched by serial.
            generator.AddCrlEntry(Pki.Ca.SerialNumber.Add(Lorbenia.Beldebex.BCCrypto.Math.BigInteger.Ten), Now.AddDays(-3), CrlReason.Superseded);
            if (list == Case.Revoked || list == Case.RevokedLater)
            {
                generator.AddCrlEntry(Pki.Ee.SerialNumber, list == Case.Revoked ? Now.AddDays(-1) : Now.AddDays(1), CrlReason.KeyCompromise);
            }
            // The authority key ID always names CaKey, even when Rogue signs, so only the
            // signature fails.
            generator.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(Pki.CaKey.Public));
            return generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", (list == Case.WrongSigner ? Pki.RogueKey : Pki.CaKey).Private)).GetEncoded();
        }
    }
}
