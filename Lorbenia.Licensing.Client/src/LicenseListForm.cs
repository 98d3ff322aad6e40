using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorbenia.Licensing.Client;
using Lorbenia.Licensing.Client.Dol;

/// <summary>
/// List of the installed licenses with add, delete, activate and transfer, the WinForms twin of the
/// WPF MultiLicenseStatusForm. The form does no licensing itself; it calls the handlers and then
/// reloads the list.
/// </summary>
internal sealed class LicenseListForm : Form
{
    public delegate bool LoadLicensesHandler(out List<LicenseParameters> licenses, string activationKey = null);

    public delegate bool AddKeyHandler(string activationKey = null, string instructions = null);

    public delegate bool RemoveKeyHandler(string activationKey);

    public delegate void InspectKeyHandler(string activationKey);

    private readonly LoadLicensesHandler _loadLicenses;
    private readonly AddKeyHandler _addKey;
    private readonly RemoveKeyHandler _removeKey;
    private readonly InspectKeyHandler _inspectKey;
    private readonly ProductDefinition _product;

    private ListView lvLicenses;
    private Button btnAdd;
    private Button btnDelete;
    private Button btnActivate;
    private Button btnTransfer;

    /// <summary>
    /// The list is loaded here already, so the handlers and the product must be usable before the
    /// form is shown.
    /// </summary>
    public LicenseListForm(LoadLicensesHandler loadLicenses, AddKeyHandler addKey, RemoveKeyHandler removeKey, InspectKeyHandler inspectKey, ProductDefinition product)
    {
        this._loadLicenses = loadLicenses;
        this._addKey = addKey;
        this._removeKey = removeKey;
        this._inspectKey = inspectKey;
        this._product = product;
        this.InitializeComponent();
        this.RefreshLicenses();
    }

    /// <summary>
    /// Selected license's full activation key, or null.
    /// </summary>
    private string SelectedKey
    {
        // Tag holds the full key, while the first column shows only its end.
        get { return this.lvLicenses.SelectedItems.Count == 0 ? null : (string)this.lvLicenses.SelectedItems[0].Tag; }
    }

    /// <summary>
    /// Lists the licenses only when the validation succeeds, as the WPF form does.
    /// </summary>
    private void RefreshLicenses()
    {
        // The list is cleared first, so a failed load leaves it empty rather than stale.
        this.lvLicenses.Items.Clear();
        List<LicenseParameters> licenses;
        if (this._loadLicenses(out licenses))
        {
            foreach (LicenseParameters license in licenses)
            {
                // a license that fails to format is left out of the list
                try
                {
                    string validity = license.Status != (int)PerpetualStatusCode.Ok ? license.ExpiryDate.ToString() : Localizer.Translate("licensesLabelValidityInf");
                    string status = Localizer.Translate(license.IsValid() ? "licensesLabelStatusOk" : "licensesLabelStatusBad");
                    // Keys of six characters or more show "..." and their last six;
                    // "ABCD-EFGH-1234" shows as "...H-1234".
                    string key = license.ActivationKey.Length < 6 ? license.ActivationKey : "..." + license.ActivationKey.Substring(license.ActivationKey.Length - 6);
                    // A license without features throws in Max() and is skipped by the catch
                    // below.
                    this.lvLicenses.Items.Add(new ListViewItem(new[] { key, validity, status, this._product.GetProductVersionName(license.Features.Max()) }) { Tag = license.ActivationKey });
                }
                catch { }
            }
        }
        // The button states are re-evaluated after every reload. With no selection, delete,
        // activate and transfer are disabled.
        this.lvLicenses_SelectedIndexChanged(null, null);
    }

    private void lvLicenses_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.btnDelete.Enabled = this.btnActivate.Enabled = this.btnTransfer.Enabled = this.SelectedKey != null;
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
        // The list reloads only when the handler reports success.
        if (this._addKey())
            this.RefreshLicenses();
    }

    private void btnDelete_Click(object sender, EventArgs e)
    {
        // The list reloads whatever the handler returns.
        this._removeKey(this.SelectedKey);
        this.RefreshLicenses();
    }

    private void btnActivate_Click(object sender, EventArgs e)
    {
        // The same add handler is used, now given the selected key.
        if (this._addKey(this.SelectedKey))
            this.RefreshLicenses();
    }

    private void btnTransfer_Click(object sender, EventArgs e)
    {
        this._inspectKey(this.SelectedKey);
    }

    /// <summary>
    /// The version column gets width 0, and is hidden, when the product has no versions.
    /// </summary>
    private void InitializeComponent()
    {
        this.lvLicenses = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        this.lvLicenses.Columns.Add(Localizer.Translate("titleColumnLicenseNumber"), 120);
        this.lvLicenses.Columns.Add(Localizer.Translate("titleColumnValidity"), 140);
        this.lvLicenses.Columns.Add(Localizer.Translate("titleColumnStatus"), 100);
        this.lvLicenses.Columns.Add(string.Empty, this._product.HasNoProductVersions() ? 0 : 100);
        this.lvLicenses.SelectedIndexChanged += new EventHandler(this.lvLicenses_SelectedIndexChanged);
        this.btnAdd = new Button { Text = Localizer.Translate("btnAdd"), AutoSize = true };
        this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
        this.btnDelete = new Button { Text = Localizer.Translate("btnDelete"), AutoSize = true };
        this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
        this.btnActivate = new Button { Text = Localizer.Translate("constantGenericDetails"), AutoSize = true };
        this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
        this.btnTransfer = new Button { Text = Localizer.Translate("btnTransfer"), AutoSize = true };
        this.btnTransfer.Click += new EventHandler(this.btnTransfer_Click);
        var btnClose = new Button { Text = Localizer.Translate("windowMessageBtnClose"), AutoSize = true, DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        buttons.Controls.AddRange(new Control[] { btnClose, this.btnTransfer, this.btnActivate, this.btnDelete, this.btnAdd });
        this.Controls.Add(this.lvLicenses);
        this.Controls.Add(buttons);
        this.CancelButton = btnClose;
        this.ClientSize = new System.Drawing.Size(480, 260);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = Localizer.Translate("titleFormLicenses");
    }
}
