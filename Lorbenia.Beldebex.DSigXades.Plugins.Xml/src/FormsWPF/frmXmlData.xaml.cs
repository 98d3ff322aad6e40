/*
 * Shows a read-only window with signature parameters, an XML text and a description. The
 * constructor sets localized captions, applies the wrap checkbox state to the XML box, and fills
 * the fields. The XML passes through ReplaceEOL first, so encoded line endings show as real line
 * breaks.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    public partial class frmXmlData : Window
    {
        public frmXmlData(string sigParams, string xml, string xmlDescription)
        {
            InitializeComponent();
            SetCaptions();

            // Called with null arguments, which it ignores, so wrapping follows the checkbox's
            // initial state.
            chkWrapXML_Click(null, null);
            SigParamsBox.Text = sigParams;
            XmlTextBox.Text = ReplaceEOL(xml);
            DescriptionLabel.Content = xmlDescription;

            AutomationProperties.SetHelpText(this, xmlDescription);
        }

        private void chkWrapXML_Click(object sender, RoutedEventArgs e)
        {
            if (WrapCheck.IsChecked == true)
            {
                XmlTextBox.TextWrapping = TextWrapping.Wrap;
            }
            else if (WrapCheck.IsChecked == false)
            {
                XmlTextBox.TextWrapping = TextWrapping.NoWrap;
            }
        }

        private void SetCaptions()
        {
            CloseButton.Content = LabelFormatter.Translate("frmXmlData.btnClose");
            CloseButton.ToolTip = LabelFormatter.Translate("frmXmlData.btnClose_ToolTip");
            SigParamsTab.Header = LabelFormatter.Translate("frmXmlData.tabSigParams");
            XmlTab.Header = LabelFormatter.Translate("frmXmlData.tabXML");
            WrapCheck.Content = LabelFormatter.Translate("frmXmlData.chkWrapXML");
            TitleText.Text = LabelFormatter.Translate("frmXmlData.lblXmlData");
            Title = LabelFormatter.Translate("frmXmlData.lblXmlData");
        }

        /// <summary>
        /// The order of the replacements matters: the two carriage-return forms are first rewritten
        /// to "&amp;#10;", so the last pass turns all three into Environment.NewLine. For example,
        /// "a&amp;#xD;b" becomes "a&amp;#10;b" and then "a", a newline, and "b". Only these exact
        /// spellings are matched. Calling Replace needs a non-null xml.
        /// </summary>
        private string ReplaceEOL(string xml)
        {
            xml = xml.Replace("&#013;", "&#10;");
            xml = xml.Replace("&#xD;", "&#10;");
            xml = xml.Replace("&#10;", Environment.NewLine);

            return xml;
        }
    }
}
