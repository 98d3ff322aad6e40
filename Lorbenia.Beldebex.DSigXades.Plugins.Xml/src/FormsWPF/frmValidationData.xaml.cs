/*
 * Shows a read-only window with an object's info, XSD text, XSL text and a verification
 * description. The constructor first sets localized captions, then brings each text box's wrapping
 * in line with its checkbox, then fills the boxes and the description label. Each of the two wrap
 * handlers maps its checkbox state onto its own text box's TextWrapping.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    public partial class frmValidationData : Window
    {
        public frmValidationData(string objInfo, string xsd, string xsl, string verifDescription)
        {
            InitializeComponent();
            SetCaptions();

            // The click handlers are called directly with null arguments, which they never read,
            // so that wrapping matches each checkbox's initial state before any user click.
            chkWrapXSD_Click(null, null);
            chkWrapXSL_Click(null, null);
            ObjectInfoBox.Text = objInfo;
            XsdTextBox.Text = xsd;
            XslTextBox.Text = xsl;
            DescriptionLabel.Content = verifDescription;

            // The description also becomes the window's automation help text for assistive tools.
            AutomationProperties.SetHelpText(this, verifDescription);
        }

        private void chkWrapXSD_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; an indeterminate (null) state matches neither branch
            // and leaves wrapping unchanged.
            if (XsdWrapCheck.IsChecked == true)
            {
                XsdTextBox.TextWrapping = TextWrapping.Wrap;
            }
            else if (XsdWrapCheck.IsChecked == false)
            {
                XsdTextBox.TextWrapping = TextWrapping.NoWrap;
            }
        }

        private void chkWrapXSL_Click(object sender, RoutedEventArgs e)
        {
            if (XslWrapCheck.IsChecked == true)
            {
                XslTextBox.TextWrapping = TextWrapping.Wrap;
            }
            else if (XslWrapCheck.IsChecked == false)
            {
                XslTextBox.TextWrapping = TextWrapping.NoWrap;
            }
        }

        private void SetCaptions()
        {
            // Every caption is looked up through LabelFormatter.Translate by a form-prefixed key;
            // the title key is used again for the window Title.
            TitleText.Text = LabelFormatter.Translate("frmValidationData.lblDataInfo");

            ObjectTab.Header = LabelFormatter.Translate("frmValidationData.tabInfo");

            XsdTab.Header = LabelFormatter.Translate("frmValidationData.tabXSD");

            XsdWrapCheck.Content = LabelFormatter.Translate("frmValidationData.chkWrapInfo");

            XslTab.Header = LabelFormatter.Translate("frmValidationData.tabXSL");
            
            XslWrapCheck.Content = LabelFormatter.Translate("frmValidationData.chkWrapXSL");

            CloseButton.Content = LabelFormatter.Translate("frmValidationData.btnClose");

            CloseButton.ToolTip = LabelFormatter.Translate("frmValidationData.btnClose_ToolTip");

            Title = LabelFormatter.Translate("frmValidationData.lblDataInfo");
        }
    }
}
