using Lorbenia.Beldebex.DSigner.Cache;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Lorbenia.Beldebex.DSigner.Tests
{
    /// <summary>
    /// CacheManager keeps its database under the user's local application data folder; the tests
    /// point that folder (XDG_DATA_HOME under Mono) at a fresh directory before first use.
    /// </summary>
    public class CacheTests
    {
        /// <summary>
        /// xUnit builds an instance per test, so this runs before any test reaches CacheManager.
        /// Each run gets an empty cache, which the default values asserted below depend on.
        /// </summary>
        static CacheTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dsigner-cache-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }

        [Fact]
        public void CacheIsCreatedWithItsVersionAndRebuiltWhenDeleted()
        {
            // Proves the connection string was built after the variable was redirected.
            Assert.StartsWith("Data Source=" + Environment.GetEnvironmentVariable("XDG_DATA_HOME"), CacheManager.ConnectionString);
            Assert.Equal("1.0.0.3", CacheManager.GetDbInfo()[DbInfo.Properties.CacheVersion]);
            // Deleting the cache and reading again recreates it with the same version.
            Assert.True(CacheManager.DeleteCache());
            Assert.Equal("1.0.0.3", CacheManager.GetDbInfo()[DbInfo.Properties.CacheVersion]);
        }

        [Fact]
        public void WindowSizeAndWarningFlagAreRemembered()
        {
            // A size that was never stored reads as (-2, -2).
            CacheManager.GetLastWindowSize(out int width, out int height);
            Assert.Equal((-2, -2), (width, height));
            Assert.True(CacheManager.GetWarningVisibility());

            // The second call overwrites the first; only the latest size is kept.
            CacheManager.SetLastWindowSize(800, 600);
            CacheManager.SetLastWindowSize(1024, 768);
            CacheManager.SetWarningVisibility(false);

            CacheManager.GetLastWindowSize(out width, out height);
            Assert.Equal((1024, 768), (width, height));
            Assert.False(CacheManager.GetWarningVisibility());
        }

        [Fact]
        public void CertificatesCrlsAndOcspAnswersAreStoredAndCleaned()
        {
            var ca = Pki.Net(Pki.Ca);
            SigningCertificate sc = CacheManager.InsertSigningCertificate(new SigningCertificate(Pki.Net(Pki.Ee)));
            Assert.True(sc.SigningCertificateId > 0);

            // no issuer linked yet: it is found by Issuer and AuthorityKeyID
            Assert.Null(CacheManager.GetIssuerCertificate(sc));
            long icId = CacheManager.InsertIssuerCertificate(new IssuerCertificate { DataB64 = Convert.ToBase64String(ca.RawData), Subject = Convert.ToBase64String(ca.SubjectName.RawData), SubjectKeyID = Core.GetSubjectKeyID(ca) });
            // The issuer is matched through Issuer and AuthorityKeyID. The link set on the next
            // line is not needed for this lookup.
            Assert.Equal(icId, CacheManager.GetIssuerCertificate(sc).IssuerCertificateId);

            sc.IssuerCert = icId;
            sc.CertStatus = (long)CertStatus.REVOKED;
            sc.RevocationDate = DateTime.UtcNow.AddDays(-1);
            sc.NextUpdate = DateTime.UtcNow.AddHours(1);
            sc.LastOCSPResponse = CacheManager.InsertOCSPResponse(new OCSPResponse { DataB64 = "MAA=", NextUpdate = sc.NextUpdate });
            CacheManager.UpdateSigningCertificate(sc);

            SigningCertificate read = CacheManager.GetSigningCertificate(sc.Issuer, sc.SerialNumber);
            // LastCRL stays -1 when no CRL has been linked.
            Assert.Equal((icId, (long)CertStatus.REVOKED, sc.LastOCSPResponse, -1L), (read.IssuerCert, read.CertStatus, read.LastOCSPResponse, read.LastCRL));
            Assert.True(read.LastOCSPResponse > 0);
            // Compared within 1 ms rather than exactly.
            Assert.Equal(sc.NextUpdate, read.NextUpdate, TimeSpan.FromMilliseconds(1));
            Assert.Equal(ca.RawData, Convert.FromBase64String(CacheManager.GetIssuerCertificate(read).DataB64));
            // An unknown serial gives null, not an exception.
            Assert.Null(CacheManager.GetSigningCertificate(sc.Issuer, "00"));

            // one CRL per distribution point; expired ones go with CleanCache
            CacheManager.ReplaceCRL(new CRL { httpc_url = Pki.CrlUrl, httpc_content = "AQ==", NextUpdate = DateTime.UtcNow.AddHours(-1) });
            // A second CRL for the same URL takes the place of the first, so one row per URL
            // remains.
            long crlId = CacheManager.ReplaceCRL(new CRL { httpc_url = Pki.CrlUrl, httpc_content = "Ag==", httpc_etag = "\"2\"", NextUpdate = DateTime.UtcNow.AddDays(1) });
            CacheManager.ReplaceCRL(new CRL { httpc_url = "http://127.0.0.1:1/old.crl", NextUpdate = DateTime.UtcNow.AddHours(-1) });
            // This removes the CRL at the other URL, whose NextUpdate is already past.
            CacheManager.CleanCache(DateTime.UtcNow);

            CRL crl = CacheManager.GetCRL(Pki.CrlUrl);
            // The surviving row is the second one, etag included.
            Assert.Equal((crlId, "Ag==", "\"2\""), (crl.CrlId, crl.httpc_content, crl.httpc_etag));
            Assert.Null(CacheManager.GetCRL("http://127.0.0.1:1/old.crl"));
        }

        [Fact]
        public void AtMostThreeSigningCertificatesAreRemembered()
        {
            // Local time is used here, unlike the UTC times in the other tests.
            DateTime now = DateTime.Now;
            StoredSigningCertificate Stored(string thumbprint, string subject, int minutesAgo, int validDays) => new StoredSigningCertificate
            {
                Sha1Thumbprint = thumbprint, SubjectName = subject, IssuerName = "Test CA", NotAfter = now.AddDays(validDays),
                LastUsed = now.AddMinutes(-minutesAgo), CryptoServiceLocator = "store", CertificateType = "QC", DataB64 = "MAA="
            };

            // An empty list reads as null, not as an empty sequence.
            Assert.Null(CacheManager.GetStoredSigningCertificates());
            CacheManager.StoreSigningCertificate(Stored("A", "Cc", 30, 10));
            CacheManager.StoreSigningCertificate(Stored("B", "Aa", 20, 10));
            CacheManager.StoreSigningCertificate(Stored("C", "Bb", 10, 10));
            CacheManager.StoreSigningCertificate(Stored("A", "Cc", 0, 10));  // used again: updated, not added
            CacheManager.StoreSigningCertificate(Stored("D", "Dd", 5, -1));  // B, the least recently used, makes room

            // The order follows SubjectName (C "Bb", A "Cc", D "Dd"), not LastUsed.
            Assert.Equal(new[] { "C", "A", "D" }, CacheManager.GetStoredSigningCertificates().Select(x => x.Sha1Thumbprint));
            // D expired a day before now and is the only one removed here.
            CacheManager.CleanInvalidStoredSigningCertificates(now);
            CacheManager.RemoveStoredSigningCertificate(CacheManager.GetStoredSigningCertificates().First(x => x.Sha1Thumbprint == "C"));

            StoredSigningCertificate left = CacheManager.GetStoredSigningCertificates().Single();
            Assert.Equal(("A", "store", "QC"), (left.Sha1Thumbprint, left.CryptoServiceLocator, left.CertificateType));
            // LastUsed comes from the later store of A (0 minutes ago).
            Assert.Equal(now, left.LastUsed, TimeSpan.FromMilliseconds(1));
        }
    }
}
