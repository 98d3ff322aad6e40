/*
 * Shows one signature's details. Entry i of the container's signature list supplies the type, time
 * and version. The parameter object supplies the name, policy, product, reason, location and
 * contact. A structure-detail callback is stored, and the action area is shown, only when one is
 * passed in.
 */
using Lorbenia.Beldebex.AuthorizationInfo;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for SignatureDetailsPanel.xaml
    /// </summary>
    internal sealed partial class SignatureDetailsPanel : System.Windows.Controls.UserControl, ICaptioned
    {
        private string _name = string.Empty;

        /// <summary>
        /// Assigned only when the constructor receives a non-null callback; otherwise it stays
        /// null.
        /// </summary>
        private CadesCallback _sigStructureDetailCallback;

        Pades _signInfo;
        int _i;

        /// <summary>
        /// Handler type for the structure-detail action, taking a Cades value and an index.
        /// </summary>
        public delegate void CadesCallback(Lorbenia.Beldebex.AuthorizationInfo.Cades signInfo, int i);

        internal SignatureDetailsPanel(PadesSignatureParameters signParams, Pades signInfo, int i,
            CadesCallback sigStructureDetailCallback, string name)
        {
            InitializeComponent();

            SetText();

            _signInfo = signInfo;
            _i = i;
            _name = name;

            // Index i picks the signature from the list that GetSignatures returns; the same index
            // is kept in _i.
            Authorization s = signInfo.GetSignatures()[i];

            SignatureType.Text = s.GetSignatureType();
            SignatureName.Text = signParams.GetSignatureName();

            var signTime = s.GetAuthorizationTime();
            // The time is converted to local time, then formatted as 24-hour hours, minutes and
            // seconds followed by year, month and day.
            AuthorizationTime.Text = signTime.ToLocalTime().ToString("HH:mm:ss yyyy-MM-dd");
            PolicyIdentifier.Text = signParams.GetSignaturePolicyIdentifier();
            PolicyDigestAlg.Text = signParams.GetSignaturePolicyDigestAlg();
            PolicyDigestValue.Text = signParams.GetSignaturePolicyDigestValue();
            SignatureVersion.Text = s.GetSignatureVersion();
            ProductInfo.Text = signParams.GetProductInfo();
            Reason.Text = signParams.GetReason();
            Location.Text = signParams.GetLocation();
            ContactInfo.Text = signParams.GetContactInfo();

            // A null callback collapses the action area, so its button cannot be reached without a
            // handler.
            if (sigStructureDetailCallback != null)
            {
                _sigStructureDetailCallback = sigStructureDetailCallback;
                ActionPanel.Visibility = Visibility.Visible;
            }
            else
            {
                ActionPanel.Visibility = Visibility.Collapsed;
            }
        }

        public string GetTag()
        {
            return _name;
        }

        private void AsicDetails_Click(object sender, RoutedEventArgs e)
        {
        }

        private void SetText()
        {
            SignatureTypeCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.SigType");
            SignatureNameCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.SigSubfilter");
            AuthorizationTimeCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.Time");
            PolicyIdentifierCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.Environment");
            PolicyDigestAlgCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.HashAlgorithm");
            PolicyDigestValueCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.ReferenceValue");
            SignatureVersionCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.Version");
            ProductInfoCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.ProductInfo");
            ReasonCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.Reason");
            LocationCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.Location");
            ContactInfoCaption.Text = Localizer.GetProperty("ucMain.SignatureDetails.cntSigTitle.ContactInfo");

            ActionButton.Content = Localizer.GetProperty("ucMain.SignatureDetails.asicDetailsB");
            EmptyStateText.Text = Localizer.GetProperty("ucMain.DataDetails.lblDetailsTitle");
        }
    }
}
