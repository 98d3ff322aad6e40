// Test helper: a SoftHSM2 token in a folder of its own, holding an RSA key and a self-signed
// certificate made here, both under the same CKA_ID. SOFTHSM2_CONF is process-wide, so a test
// assembly makes one token and shares it (e.g. an xunit collection fixture).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;

namespace Lorbenia.Tests
{
    public sealed class SoftHsmToken
    {
        public string ModulePath { get; } = FindModule();
        public string Label { get; }
        public string SoPin { get; } = "87654321";
        public string Pin { get; } = "123456";
        public ulong SlotId { get; }
        public string SerialNumber { get; }
        public byte[] KeyId { get; }
        public X509Certificate2 Certificate { get; }

        public SoftHsmToken(string folder, string label = "LorbeniaTest", bool alwaysAuthenticate = false)
        {
            Label = label;
            string tokens = Path.Combine(folder, "tokens"), conf = Path.Combine(folder, "softhsm2.conf");
            Directory.CreateDirectory(tokens);
            File.WriteAllText(conf, "directories.tokendir = " + tokens + "\nobjectstore.backend = file\nlog.level = ERROR\n");
            // Set in this process too, so the module loaded below reads this folder's
            // configuration.
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", conf);
            var psi = new ProcessStartInfo("softhsm2-util", $"--init-token --free --label \"{label}\" --so-pin {SoPin} --pin {Pin}")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["SOFTHSM2_CONF"] = conf;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("softhsm2-util: " + output);
            }

            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                RSAParameters k = rsa.ExportParameters(true);
                using (var sha1 = SHA1.Create())
                    KeyId = sha1.ComputeHash(k.Modulus);
                // The same name is issuer and subject, which makes the certificate self-signed,
                // and is also stored as CKA_SUBJECT.
                byte[] name = Der(0x30, Der(0x31, Der(0x30, Hex("0603550403"), Der(0x0C, Encoding.UTF8.GetBytes(label)))));
                byte[] sha256Rsa = Der(0x30, Hex("06092A864886F70D01010B0500"));
                byte[] serial = Guid.NewGuid().ToByteArray().Take(8).ToArray();
                // Clears the top two bits and sets bit 6, so the 8-byte INTEGER is positive and
                // needs no leading zero: 0xF3 becomes 0x73, 0x05 becomes 0x45.
                serial[0] = (byte)(serial[0] & 0x3F | 0x40);
                // Field order is fixed by X.509: version, serial, signature algorithm, issuer,
                // validity, subject, public key, extensions. The algorithm must match the outer
                // one below.
                byte[] tbs = Der(0x30, Hex("A003020102"), Der(0x02, serial), sha256Rsa, name,
                    Der(0x30, Time(DateTime.UtcNow.AddDays(-1)), Time(DateTime.UtcNow.AddYears(1))), name,
                    Der(0x30, Der(0x30, Hex("06092A864886F70D0101010500")), Der(0x03, new byte[] { 0 }, Der(0x30, Int(k.Modulus), Int(k.Exponent)))),
                    // keyUsage (critical): digitalSignature, nonRepudiation
                    Der(0xA3, Der(0x30, Der(0x30, Hex("0603551D0F0101FF"), Der(0x04, Hex("030206C0"))))));
                byte[] signature = rsa.SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                Certificate = new X509Certificate2(Der(0x30, tbs, sha256Rsa, Der(0x03, new byte[] { 0 }, signature)));

                var factories = new Pkcs11InteropFactories();
                var a = factories.ObjectAttributeFactory;
                using (IPkcs11Library library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, ModulePath, AppType.MultiThreaded))
                {
                    // The slot is looked up by label because --free leaves the slot choice to
                    // SoftHSM; First throws if no token carries the label.
                    ISlot slot = library.GetSlotList(SlotsType.WithTokenPresent).First(s => s.GetTokenInfo().Label == label);
                    SlotId = slot.SlotId;
                    SerialNumber = slot.GetTokenInfo().SerialNumber;
                    using (ISession session = slot.OpenSession(SessionType.ReadWrite))
                    {
                        session.Login(CKU.CKU_USER, Pin);
                        session.CreateObject(new List<IObjectAttribute> {
                            a.Create(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY), a.Create(CKA.CKA_KEY_TYPE, CKK.CKK_RSA),
                            a.Create(CKA.CKA_TOKEN, true), a.Create(CKA.CKA_PRIVATE, true), a.Create(CKA.CKA_SIGN, true),
                            a.Create(CKA.CKA_ALWAYS_AUTHENTICATE, alwaysAuthenticate), a.Create(CKA.CKA_ID, KeyId), a.Create(CKA.CKA_LABEL, label),
                            a.Create(CKA.CKA_MODULUS, k.Modulus), a.Create(CKA.CKA_PUBLIC_EXPONENT, k.Exponent),
                            a.Create(CKA.CKA_PRIVATE_EXPONENT, k.D), a.Create(CKA.CKA_PRIME_1, k.P), a.Create(CKA.CKA_PRIME_2, k.Q),
                            a.Create(CKA.CKA_EXPONENT_1, k.DP), a.Create(CKA.CKA_EXPONENT_2, k.DQ), a.Create(CKA.CKA_COEFFICIENT, k.InverseQ) });
                        session.CreateObject(new List<IObjectAttribute> {
                            a.Create(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE), a.Create(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509),
                            a.Create(CKA.CKA_TOKEN, true), a.Create(CKA.CKA_ID, KeyId), a.Create(CKA.CKA_LABEL, label),
                            a.Create(CKA.CKA_SUBJECT, name), a.Create(CKA.CKA_VALUE, Certificate.RawData) });
                        session.Logout();
                    }
                }
            }
        }

        public static string FindModule()
        {
            var dirs = new List<string> { "/usr/lib", "/usr/local/lib" };
            // Adds one level of subfolders under each root; ToArray copies the list first so
            // AddRange does not change what is being enumerated.
            dirs.AddRange(dirs.ToArray().Where(Directory.Exists).SelectMany(Directory.GetDirectories));
            return dirs.Select(d => Path.Combine(d, "softhsm", "libsofthsm2.so")).FirstOrDefault(File.Exists)
                ?? throw new FileNotFoundException("libsofthsm2.so not found; install softhsm2");
        }

        static byte[] Der(byte tag, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            // Short form below 128 bytes, 0x81 plus one byte below 256, else 0x82 plus two bytes:
            // a 300-byte body gets 82 01 2C.
            byte[] length = body.Length < 0x80 ? new[] { (byte)body.Length }
                : body.Length < 0x100 ? new byte[] { 0x81, (byte)body.Length }
                : new byte[] { 0x82, (byte)(body.Length >> 8), (byte)body.Length };
            return new[] { tag }.Concat(length).Concat(body).ToArray();
        }

        /// <summary>
        /// A zero byte goes in front when the top bit is set, so the unsigned modulus or exponent
        /// is not read as negative.
        /// </summary>
        static byte[] Int(byte[] unsigned) => Der(0x02, unsigned[0] >= 0x80 ? new byte[] { 0 }.Concat(unsigned).ToArray() : unsigned);

        /// <summary>
        /// UTCTime with a two-digit year; invariant culture keeps the digits fixed.
        /// </summary>
        static byte[] Time(DateTime utc) => Der(0x17, Encoding.ASCII.GetBytes(utc.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture) + "Z"));

        static byte[] Hex(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
    }
}
