using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Lorbenia.Tests;
using Xunit;

namespace Lorbenia.Beldebex.DSignerCorePkcs11.Tests
{
    /// <summary>
    /// Class fixture: both tokens are made once for every test in the class. They share one new
    /// temp folder, so each run starts from empty SoftHSM storage.
    /// </summary>
    public sealed class Tokens
    {
        // Two tokens in one SoftHSM folder: the second key needs a context-specific login.
        public readonly SoftHsmToken Plain, AlwaysAuth;

        public Tokens()
        {
            // The GUID keeps repeated or parallel runs from sharing token storage.
            string folder = Path.Combine(Path.GetTempPath(), "dsignercorepkcs11-" + Guid.NewGuid().ToString("N"));
            Plain = new SoftHsmToken(folder);
            AlwaysAuth = new SoftHsmToken(folder, "AlwaysAuth", alwaysAuthenticate: true);
        }
    }

    public class DBulkSignerCorePkcs11Tests : IClassFixture<Tokens>
    {
        readonly Tokens tokens;

        public DBulkSignerCorePkcs11Tests(Tokens tokens)
        {
            this.tokens = tokens;
        }

        // Runs action while a WinForms timer on this thread answers each dialog in turn: the PIN
        // dialog gets the next answer typed and OK clicked (null: Cancel), a message box gets the
        // next answer as its DialogResult.
        static T Answering<T>(Func<T> action, params string[] answers)
        {
            // Answers are used in the order the dialogs appear, one answer per dialog.
            var queue = new Queue<string>(answers);
            // Each modal form is answered only once. Otherwise a later tick could feed the same
            // dialog the next answer while it is still closing.
            var answered = new HashSet<Form>();
            // The WinForms timer ticks on this thread, so it fires only while the action pumps
            // messages, that is while a modal dialog is open.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToList())
                    {
                        string answer = queue.Count > 0 ? queue.Dequeue() : null;
                        // Only the PIN dialog is recognised by its type name. Any other modal form
                        // is treated as a message box, and its answer is parsed as a DialogResult
                        // name such as "Yes".
                        if (f.GetType().Name != "frmUserPIN")
                            f.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), answer);
                        else if (answer == null)
                            f.CancelButton.PerformClick();
                        else
                        {
                            // Single() assumes the PIN dialog has exactly one text box.
                            f.Controls.OfType<TextBox>().Single().Text = answer;
                            f.AcceptButton.PerformClick();
                        }
                    }
                };
                timer.Start();
                return action();
            }
        }

        [Fact]
        public void GetSlots_ListsTokenSlot()
        {
            Dictionary<ulong, string> slots = DBulkSignerCorePkcs11.GetSlots(tokens.Plain.ModulePath);
            // A slot's description starts with "#", its ID and ": ".
            Assert.StartsWith("#" + tokens.Plain.SlotId + ": ", slots[tokens.Plain.SlotId]);
        }

        [Fact]
        public void GetCertificates_ReadsTokenCertificateAfterPin()
        {
            var core = new DBulkSignerCorePkcs11();
            try
            {
                Assert.Equal(0, core.Initialize("SoftHSM", tokens.Plain.ModulePath, tokens.Plain.SlotId));
                List<byte[]> certs = null;
                // Reading the certificates needs a login, so exactly one PIN answer is supplied.
                Assert.Equal(0, Answering(() => core.GetCertificates(out certs), tokens.Plain.Pin));
                Assert.Contains(certs, c => c.SequenceEqual(tokens.Plain.Certificate.RawData));
            }
            finally
            {
                core.Dispose();
            }
        }

        /// <summary>DigestInfo for SHA-256 before the hash, as the caller prepares it for CKM_RSA_PKCS.</summary>
        private static readonly byte[] Sha256DigestInfoPrefix = new byte[] { 0x30, 0x31, 0x30, 0x0D, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20 };

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SignHash_SignatureVerifiesWithCertificate(bool alwaysAuthenticate)
        {
            SoftHsmToken token = alwaysAuthenticate ? tokens.AlwaysAuth : tokens.Plain;
            byte[] hash = SHA256.Create().ComputeHash(new byte[] { 1, 2, 3 });
            byte[] digestInfo = Sha256DigestInfoPrefix.Concat(hash).ToArray();
            var core = new DBulkSignerCorePkcs11();
            try
            {
                core.Initialize("SoftHSM", token.ModulePath, token.SlotId);
                byte[] signature = null;
                // a key that always authenticates asks for the PIN a second time, context-specific
                Assert.Equal(0, Answering(() => core.SignHash(token.Certificate.GetPublicKey(), digestInfo, out signature), token.Pin, token.Pin));
                // The check uses .NET PKCS#1 verification over the bare hash, so the token must
                // pad and sign the DigestInfo exactly as given.
                Assert.True(((RSA)token.Certificate.PublicKey.Key).VerifyHash(hash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1), core.ErrorMessage);
                // the PINs entered are cached for the next signature
                Assert.Equal(0, Answering(() => core.SignHash(token.Certificate.GetPublicKey(), digestInfo, out signature)));
            }
            finally
            {
                core.Dispose();
            }
        }

        [Fact]
        public void SignHash_WorksAfterAKeyThatIsNotOnTheToken()
        {
            byte[] digestInfo = Sha256DigestInfoPrefix.Concat(new byte[32]).ToArray();
            var core = new DBulkSignerCorePkcs11();
            try
            {
                core.Initialize("SoftHSM", tokens.Plain.ModulePath, tokens.Plain.SlotId);
                byte[] signature = null;
                // the other token's key is not on this one
                Assert.Equal(107, Answering(() => core.SignHash(tokens.AlwaysAuth.Certificate.GetPublicKey(), digestInfo, out signature), tokens.Plain.Pin));
                // The failed lookup must leave the session usable: this signature succeeds without
                // any dialog.
                Assert.Equal(0, core.SignHash(tokens.Plain.Certificate.GetPublicKey(), digestInfo, out signature));
            }
            finally
            {
                core.Dispose();
            }
        }

        /// <summary>
        /// ulong.MaxValue is a slot no token has, giving 125. A cancelled PIN gives 100. A wrong
        /// PIN answered "No" gives 100 with the PKCS#11 code. "Yes" with a further PIN gives 0 and
        /// an empty message.
        /// </summary>
        [Theory]
        [InlineData(false, 125, "slot is not found")]
        [InlineData(true, 100, "PIN input has been interrupted")]
        [InlineData(true, 100, "CKR_PIN_INCORRECT", "0000", "No")]
        [InlineData(true, 0, "", "0000", "Yes", "123456")]
        public void GetCertificates_ErrorPaths(bool rightSlot, int expected, string message, params string[] answers)
        {
            var core = new DBulkSignerCorePkcs11();
            try
            {
                core.Initialize("SoftHSM", tokens.Plain.ModulePath, rightSlot ? tokens.Plain.SlotId : ulong.MaxValue);
                Assert.Equal(expected, Answering(() => core.GetCertificates(out List<byte[]> certs), answers));
                Assert.Contains(message, core.ErrorMessage);
            }
            finally
            {
                core.Dispose();
            }
        }
    }
}
