/*
 * Lists the stored licenses in a grid and lets the user add, activate, delete or transfer them.
 * All license work goes through four delegates supplied by the caller. The form itself only turns
 * results into rows and refreshes. RefreshLicenseGrid rebuilds every row from the validate
 * delegate and then resyncs the action buttons to the current selection. Add, activate and delete
 * refresh the grid afterwards; transfer does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lorbenia.Commons.UI;
using Lorbenia.Licensing.Client.Helpers;
using Lorbenia.Licensing.Client.Dol;

namespace Lorbenia.Licensing.Client.WPF
{
  /// <summary>
  /// Interaction logic for MultiLicenseStatusForm.xaml
  /// </summary>
  public partial class MultiLicenseStatusForm: Window
  {
    /// <summary>
    /// One grid row. ActivationKey holds the shortened key shown to the user, and
    /// ActivationKeyValue holds the full key that the action buttons pass to the delegates.
    /// </summary>
    public class LicenseInfo
    {
      private string activationKey;
      private string validity;
      private string licenseStatus;
      private string version;
      private string activationKeyValue;

      public LicenseInfo(string activationKey, string validity, string licenseStatus, string version, string activationKeyValue)
      {
        this.ActivationKey = activationKey;
        this.Validity = validity;
        this.LicenseStatus = licenseStatus;
        this.Version = version;
        this.ActivationKeyValue = activationKeyValue;
      }

      public string ActivationKey
      {
        get { return activationKey; }
        set { activationKey = value; }
      }
      public string Validity
      {
        get { return validity; }
        set { validity = value; }
      }
      public string LicenseStatus
      {
        get { return licenseStatus; }
        set { licenseStatus = value; }
      }
      public string Version
      {
        get { return version; }
        set { version = value; }
      }
      public string ActivationKeyValue
      {
        get { return activationKeyValue; }
        set { activationKeyValue = value; }
      }
    }

    public delegate bool ActivateLicense(string activationKey = null, string instructions = null);
    private ActivateLicense activateLicense;
    public delegate bool ValidateLicense(out List<LicenseParameters> licenses, string activationKey = null);
    private ValidateLicense validateLicense;
    public delegate bool DeleteLicense(string activationKey);
    private DeleteLicense deleteLicense;
    public delegate void TransferLicense(string activationKey);
    private TransferLicense transferLicense;
    private ProductDefinition productDef;

    /// <summary>
    /// The delegates must be stored before RefreshLicenseGrid runs, because the refresh calls the
    /// validate delegate at once.
    /// </summary>
    public MultiLicenseStatusForm(ValidateLicense validateLicenseMethod, ActivateLicense activateLicenseMethod, DeleteLicense deleteLicenseMethod, TransferLicense transferLicenseMethod, ProductDefinition productDef)
    {
      InitializeComponent();
      Theme.SetTheme(this, ConfigurationHelper.Theme);
      SetTranslations();

      this.activateLicense = activateLicenseMethod;
      this.validateLicense = validateLicenseMethod;
      this.deleteLicense = deleteLicenseMethod;
      this.transferLicense = transferLicenseMethod;
      this.productDef = productDef;

      // Without product versions the version column is hidden and the window is narrowed by 100
      // units to drop its space.
      if (productDef.HasNoProductVersions())
      {
        VersionColumn.Visibility = Visibility.Hidden;
        this.Width = this.Width - 100;
      }

      this.RefreshLicenseGrid();          
    }

    private void RefreshLicenseGrid()
    {
      LicensesGrid.SelectedItem = null;
      // Clearing the selection first leaves no row selected, so the button resync at the end
      // disables every action.
      LicensesGrid.Items.Clear();

      string validity, status;

      List<LicenseParameters> licenses;
      // When the delegate returns false, no rows are added and the grid stays empty.
      if (this.validateLicense(out licenses))
      {
        foreach (LicenseParameters lp in licenses)
        {
          try
          {
            // Only licenses whose Status equals the perpetual Ok code show the translated
            // unlimited text. Every other status shows the expiry date.
            if (lp.Status != (int)PerpetualStatusCode.Ok)
              validity = lp.ExpiryDate.ToString();
            else            
              validity = Localizer.Translate("licensesLabelValidityInf");
            
            if (lp.IsValid())
              status = Localizer.Translate("licensesLabelStatusOk");
            else
              status = Localizer.Translate("licensesLabelStatusBad");
            // The version name comes from the highest value in Features. Any exception while
            // building a row, such as from Max, drops only that license, and the loop goes on with
            // the rest.
            LicensesGrid.Items.Add(new LicenseInfo(GetLastPartOfActivationKey(lp.ActivationKey), validity, status, this.productDef.GetProductVersionName(lp.Features.Max()), lp.ActivationKey));          
          }
          catch { }
        }
      }

      // Called directly with null arguments to reset the three action buttons to the state of the
      // now empty selection.
      licensesGridView_SelectedCellsChanged(null, null);
    }
    
    private void buttonAdd_Click(object sender, RoutedEventArgs e)
    {
      // Both delegate parameters are left at null, which starts a new activation. The grid is
      // rebuilt only if the delegate reports success.
      if (this.activateLicense())
        RefreshLicenseGrid();
    }

    private void buttonDelete_Click(object sender, RoutedEventArgs e)
    {
      if (LicensesGrid.SelectedItem == null)
        return;

      string activationKey = (LicensesGrid.SelectedItem as LicenseInfo).ActivationKeyValue;
      this.deleteLicense(activationKey);
      // Refreshes whatever the delete delegate returns, so the grid always reflects the stored
      // state.
      RefreshLicenseGrid();
    }

    private void buttonDetails_Click(object sender, RoutedEventArgs e)
    {
      if (LicensesGrid.SelectedItem == null)
        return;

      string activationKey = (LicensesGrid.SelectedItem as LicenseInfo).ActivationKeyValue;
      // Passing the selected full key runs activation for that existing license instead of a new
      // one.
      if (this.activateLicense(activationKey))
          RefreshLicenseGrid();
    }

    private void buttonTransfer_Click(object sender, RoutedEventArgs e)
    {
      if (LicensesGrid.SelectedItem == null)
        return;

      string activationKey = (LicensesGrid.SelectedItem as LicenseInfo).ActivationKeyValue;
      // No refresh follows, so the grid keeps its rows until another action rebuilds it.
      this.transferLicense(activationKey);
    }

    private static string GetLastPartOfActivationKey(string activationKey)
    {
      // For a key of six or more characters this keeps the last six after an ellipsis:
      // "ABCDEFGHIJ" becomes "...EFGHIJ".
      if (string.IsNullOrWhiteSpace(activationKey) || activationKey.Length < 6)
        return "titleFormLicenses";
      else
        return "..." + activationKey.Substring(activationKey.Length - 6);      
    }

    #region Traduccion

    private void SetTranslations()
    {
      HeaderText.Text = Localizer.Translate("titleFormLicenses");
      ActivationKeyColumn.Header = Localizer.Translate("titleColumnLicenseNumber");
      ValidityColumn.Header = Localizer.Translate("titleColumnValidity");
      StatusColumn.Header = Localizer.Translate("titleColumnStatus");
      AddLicenseButton.Content = Localizer.Translate("btnAdd");
      DeleteButton.Content = Localizer.Translate("btnDelete");
      ActivateSelectedButton.Content = Localizer.Translate("constantGenericDetails");
      CloseButton.Content = Localizer.Translate("btnTransfer");
      this.Title = Localizer.Translate("titleFormLicenses");
    }

    #endregion

    /// <summary>
    /// Transfer, delete and activate-selected all need a row, so they are enabled together only
    /// while one is selected.
    /// </summary>
    private void licensesGridView_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
    {
      if (LicensesGrid.SelectedItem == null)
      {
        TransferButton.IsEnabled = false;
        DeleteButton.IsEnabled = false;
        ActivateSelectedButton.IsEnabled = false;
      }
      else
      {
        TransferButton.IsEnabled = true;
        DeleteButton.IsEnabled = true;
        ActivateSelectedButton.IsEnabled = true;
      }
    }
  }
}
