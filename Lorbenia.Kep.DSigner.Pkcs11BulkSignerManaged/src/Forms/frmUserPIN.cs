using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Kep.DSigner.Pkcs11BulkSignerManaged.Forms
{
  /// <summary>
  /// Asks for the PIN of the given type. PIN holds the entered value as typed; Pkcs11BulkSigner
  /// protects it itself.
  /// </summary>
  class frmUserPIN : Form
  {
    Label lblPIN = new Label() { AutoSize = true, Location = new Point(12, 15) };
    TextBox txtPIN = new TextBox() { Bounds = new Rectangle(12, 35, 236, 20), UseSystemPasswordChar = true };
    Button btnOK = new Button() { Text = "OK", Bounds = new Rectangle(92, 68, 75, 23) };
    Button btnCancel = new Button() { Text = "Zrušiť", Bounds = new Rectangle(173, 68, 75, 23), DialogResult = DialogResult.Cancel };
    int minLength;
    string pin;

    public frmUserPIN(string providerName, string pinType)
    {
      this.Text = providerName;
      lblPIN.Text = "Zadajte " + pinType + ":";
      this.ClientSize = new Size(260, 103);
      this.Controls.AddRange(new Control[] { lblPIN, txtPIN, btnOK, btnCancel });
      this.AcceptButton = btnOK;
      this.CancelButton = btnCancel;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.TopMost = true;
      // With the default MinLength of 0, even an empty entry enables OK.
      txtPIN.TextChanged += (s, e) => btnOK.Enabled = txtPIN.TextLength >= minLength;
      // The value is copied before the box is cleared. After Cancel, PIN stays null.
      btnOK.Click += (s, e) => { pin = txtPIN.Text; txtPIN.Clear(); this.DialogResult = DialogResult.OK; };
    }

    public int MinLength
    {
      get { return minLength; }
      // Checked again here because text may already be present when the limit is set.
      set { minLength = value; btnOK.Enabled = txtPIN.TextLength >= minLength; }
    }

    public int MaxLength
    {
      get { return txtPIN.MaxLength; }
      set { txtPIN.MaxLength = value; }
    }

    public string PIN
    {
      get { return pin; }
    }
  }
}
