/*
 * Shows a signer's name, issuer, description, status and date from a SignedItemInfo, with captions
 * localized once during construction.
 */
using Lorbenia.Beldebex.AuthorizationInfo;
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for SignerInfoPanel.xaml
    /// </summary>
    internal sealed partial class SignerInfoPanel : UserControl, ICaptioned
    {
        private string _name = string.Empty;
        SignedItemInfo _info;

        internal SignerInfoPanel(SignedItemInfo info, string name)
        {
            InitializeComponent();

            SetText();

            _info = info;
            _name = name;

            // Description is read as a property, while the other four values come from getter
            // methods.
            NameText.Text = info.GetName();
            IssuerText.Text = info.GetIssuer();
            DescriptionText.Text = info.Description;
            StatusText.Text = info.GetStatus();
            DateText.Text = info.GetDate();
        }

        public string GetTag()
        {
            return _name;
        }

        /// <summary>
        /// Sets controls label text according to application language.
        /// </summary>
        private void SetText()
        {
            // Each caption key is fetched from StringTable by its numeric id and then looked up in
            // Localizer.
            NameCaption.Text = Localizer.GetProperty(StringTable.Get(1964080542));
            IssuerCaption.Text = Localizer.GetProperty(StringTable.Get(1964080715));
            DescriptionCaption.Text = Localizer.GetProperty(StringTable.Get(1964080743));
            DateCaption.Text = Localizer.GetProperty(StringTable.Get(1964080683));
            StatusCaption.Text = Localizer.GetProperty(StringTable.Get(1964080848));
        }
    }
}
