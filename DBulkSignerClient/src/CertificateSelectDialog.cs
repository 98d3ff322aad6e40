using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

/// <summary>
/// Choice of a certificate of the user's personal store (the time-stamp server's client certificate):
/// its subject, issuer and serial number are read back after OK.
/// </summary>
public sealed class CertificateSelectDialog : Form
{
    private readonly ListBox listCertificates = new ListBox { Dock = DockStyle.Fill, Name = "listCertificates" };

    /// <param name="withPrivateKeyOnly">true lists only the certificates with a private key</param>
    public CertificateSelectDialog(bool withPrivateKeyOnly)
    {
        Button ok = new Button { Text = "OK", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.OK };
        Button cancel = new Button { Text = "Zrušiť", Dock = DockStyle.Right, Width = 120, DialogResult = DialogResult.Cancel };
        Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
        buttons.Controls.Add(ok);
        buttons.Controls.Add(cancel);
        Controls.Add(listCertificates);
        Controls.Add(buttons);
        AcceptButton = ok;
        CancelButton = cancel;
        ClientSize = new Size(560, 260);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Výber certifikátu";

        X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
        try
        {
            listCertificates.DisplayMember = "Subject";
            listCertificates.Items.AddRange(store.Certificates.Cast<X509Certificate2>().Where(c => !withPrivateKeyOnly || c.HasPrivateKey).ToArray());
        }
        finally
        {
            store.Close();
        }
        ok.Click += (s, e) => { if (Selected == null) DialogResult = DialogResult.None; };
    }

    private X509Certificate2 Selected
    {
        get { return listCertificates.SelectedItem as X509Certificate2; }
    }

    /// <summary>Subject of the chosen certificate.</summary>
    public string GetSubject()
    {
        return Selected?.Subject;
    }

    /// <summary>Issuer of the chosen certificate.</summary>
    public string GetIssuer()
    {
        return Selected?.Issuer;
    }

    /// <summary>Serial number of the chosen certificate (hexadecimal).</summary>
    public string GetSerialNumber()
    {
        return Selected?.SerialNumber;
    }
}
