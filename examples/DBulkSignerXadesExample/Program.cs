// Does what a host of DBulkSignerXades (021) does: has the signer configured on first use (its dialog: the
// first slot of the SoftHSM library and the first certificate on it), adds a text file as an object made by the
// TXT plug-in, signs it as XAdES beldeBex v2.0 under the given signature policy and prints the result code
// and the signature's size. The example answers the signer's dialogs as the user would, with the PIN given.
// usage: DBulkSignerXadesExample.exe <PIN> <signature policy identifier> <text file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lorbenia.Beldebex.DBulkSignerXades;
using Lorbenia.Beldebex.DSignerSvrXades.Plugins;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // each dialog is answered once, after the tick (a dialog opened inside a tick would get no ticks)
        var answered = new HashSet<object>();
        bool failed = false;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                var certs = f.Controls["lstCerts"] as ListBox;
                if (f.GetType().Name == "frmUserPIN" && answered.Add(f))
                {
                    f.Controls.OfType<TextBox>().Single().Text = args[0];
                    f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                }
                else if (certs != null && failed) // the configuration dialog after a message: given up
                    f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.Cancel));
                else if (certs != null && answered.Add(f)) // the configuration dialog: load the certificates
                    f.BeginInvoke((Action)((Button)f.Controls["btnLoad"]).PerformClick);
                else if (certs != null && certs.Items.Count > 0 && answered.Add(certs))
                {
                    certs.SelectedIndex = 0;
                    f.BeginInvoke((Action)f.AcceptButton.PerformClick);
                }
                else if (certs == null && answered.Add(f)) // a message (wrong PIN, library not loaded): printed, cancelled
                {
                    Console.WriteLine("dialog: " + f.Text);
                    failed = true;
                    f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.Cancel));
                }
            }
        };
        timer.Start();

        var signer = new DBulkSignerXades();
        if (signer.NeedsConfiguration)
            signer.Configure();
        Console.WriteLine("configured: " + !signer.NeedsConfiguration);
        string error;
        object txt = new TxtPlugin().CreateObject("doc1", Path.GetFileName(args[2]), File.ReadAllText(args[2]), "http://www.example.org/txt", out error);
        Console.WriteLine("AddObject: " + signer.AddObject(txt) + (txt == null ? " " + error : ""));
        int code = signer.Sign20("Sig1", "http://www.w3.org/2001/04/xmlenc#sha256", args[1], "Env1", "http://www.example.org/env", "Example");
        Console.WriteLine("Sign20: " + code + " " + (code == 0 ? signer.GetSignerIdentification() : signer.GetLastErrorMessage() + " " + signer.GetErrorDescription()));
        if (code == 0)
            Console.WriteLine("signed XAdES in its envelope: " + Encoding.UTF8.GetByteCount(signer.GetSignedXmlWithEnvelope()) + " bytes");
        return code;
    }
}
