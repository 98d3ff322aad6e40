using System;
using System.Windows.Forms;

using Lorbenia.Beldebex.DSignerCorePkcs11.Utils;

namespace Lorbenia.Beldebex.DSignerCorePkcs11.Forms
{
	/// <summary>
	/// Asks for the PIN of the given type. PIN holds the entered value DPAPI-protected (machine
	/// store, entropy "DBulkSignerCorePkcs11"), as DBulkSignerCorePkcs11 decrypts it.
	/// </summary>
	partial class frmUserPIN : Form
	{
		int minLength;
		string pin;

		public frmUserPIN(string providerName, string pinType)
		{
			InitializeComponent();
			this.Text = providerName;
			lblPIN.Text = "Zadajte " + pinType + ":";
		}

		public int MinLength
		{
			get { return minLength; }
			set
			{
				minLength = value;
				txtPIN_TextChanged(this, EventArgs.Empty);
			}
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

		void txtPIN_TextChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = txtPIN.TextLength >= minLength;
		}

		void btnOK_Click(object sender, EventArgs e)
		{
			pin = new DataProtector(DataProtector.Store.USE_MACHINE_STORE).Encrypt(txtPIN.Text, "DBulkSignerCorePkcs11");
			txtPIN.Clear();
			this.DialogResult = DialogResult.OK;
		}
	}
}
