using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Lorbenia.Kep.DSigner.Error;
using Xunit;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Tests
{
    // The child process: "mono Tests.exe Job arg..." runs Jobs.Job(arg...) with this folder as Application.StartupPath.
    public static class Jobs
    {
        /// <summary>
        /// The modal WinForms dialogs in the child process need an STA thread.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                // Arguments stay strings, so a job may take only string parameters, matching in
                // number. Invoke wraps a job's exception, hence InnerException below.
                typeof(Jobs).GetMethod(args[0]).Invoke(null, args.Skip(1).ToArray());
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e.InnerException ?? e).ToString());
                return 1;
            }
        }

        public static void Configure(string slotId) => Answering(() => new Pkcs11BulkSignerExt().Configure(), "123456", slotId);

        // Initialize with the PIN typed into frmUserPIN (or the dialog cancelled), then sign a SHA-256 DigestInfo.
        public static void Sign(string pin, string code)
        {
            var signer = new Pkcs11BulkSignerExt();
            var ex = Record.Exception(() => Answering(signer.Initialize, pin));
            // Any code other than "0" means Initialize must fail with a SignerException carrying
            // that code, and nothing is signed.
            if (code != "0")
            {
                Assert.Equal(int.Parse(code), Assert.IsType<SignerException>(ex).GetCode());
                return;
            }
            Assert.Null(ex);
            byte[] certificate = signer.GetSelectedSigningCertificate();
            byte[] hash = SHA256.Create().ComputeHash(new byte[] { 1, 2, 3 });
            // 19-byte prefix + 32-byte SHA-256 hash = 51 bytes.
            byte[] digestInfo = new byte[] { 0x30, 0x31, 0x30, 0x0d, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20 }.Concat(hash).ToArray();
            signer.SignHash(certificate, digestInfo, out byte[] signature);
            Assert.True(new X509Certificate2(certificate).GetRSAPublicKey().VerifyHash(hash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        // A WinForms timer answers each modal dialog: frmUserPIN gets the PIN (or Cancel), frmEnumCerts
        // is walked through slot, loading and the first certificate.
        static void Answering(Action action, string pin, string slotId = null)
        {
            // Each PIN dialog and each slot choice is answered once, although the timer keeps
            // firing while the dialog stays open.
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies OpenForms, because a click can close a form during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        if (f.GetType().Name == "frmUserPIN" && answered.Add(f))
                        {
                            f.Controls.OfType<TextBox>().Single().Text = pin;
                            // BeginInvoke runs the click after this Tick handler returns, not
                            // inside it. A PIN of "cancel" presses Cancel instead of OK.
                            f.BeginInvoke((Action)(pin == "cancel" ? f.CancelButton : f.AcceptButton).PerformClick);
                        }
                        else if (f.GetType().Name == "frmEnumCerts")
                        {
                            var certs = (ListBox)f.Controls["lstCerts"];
                            var slots = (ComboBox)f.Controls["cmbSlot"];
                            // Once certificates are listed, take the first and accept. Before
                            // that, choose the slot once and load it.
                            if (certs.Items.Count > 0)
                            {
                                certs.SelectedIndex = 0;
                                f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                            }
                            else if (answered.Add(f))
                            {
                                // Single throws unless exactly one entry starts with "#<slotId>:".
                                slots.SelectedItem = slots.Items.Cast<object>().Single(i => i.ToString().StartsWith("#" + slotId + ":"));
                                f.BeginInvoke((Action)((Button)f.Controls["btnLoad"]).PerformClick);
                            }
                        }
                    }
                };
                // action() blocks in the modal dialog's loop, which also dispatches the Ticks, so
                // the timer must already be running.
                timer.Start();
                action();
            }
        }
    }
}
