/*
 * Shows a digest algorithm name and five counts, and hides the nonce row when its length is zero.
 * After construction, SetInvocationTarget supplies a callback, a title and data. Without data the
 * content grid and action area are hidden; with data, the button hands the title and data to the
 * callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for ResultCountPanel.xaml
    /// </summary>
    internal sealed partial class ResultCountPanel : UserControl, ICaptioned
    {
        /// <summary>
        /// Null until SetInvocationTarget runs; the button handler invokes it without checking, so
        /// that call must come first.
        /// </summary>
        private Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback _timestampDataCallback = null;

        string _title;

        /// <summary>
        /// When this is null, SetInvocationTarget hides the grid and the action area.
        /// </summary>
        byte[] _data;

        private string _name = string.Empty;

        public ResultCountPanel(string digestAlg, int hashedmessageLength, int genTimeFraction, int nonceLength, int extensionCount, int version, string name)
        {
            InitializeComponent();

            SetText();

            _name = name;

            TitleValue.Text = digestAlg;
            FirstCountValue.Text = hashedmessageLength.ToString();
            SecondCountValue.Text = genTimeFraction.ToString();
            ThirdCountValue.Text = nonceLength.ToString();
            FourthCountValue.Text = extensionCount.ToString();
            FifthCountValue.Text = version.ToString();

            // Only a zero nonce length hides that row; any other value, negatives included, is
            // shown as its number.
            if (nonceLength == 0)
            {
                ThirdCountCaption.Visibility = Visibility.Collapsed;
                ThirdCountValue.Visibility = Visibility.Collapsed;
            }
        }

        internal void SetInvocationTarget(Lorbenia.Beldebex.DViewerCore.WPF.ucMain.DataCallback timestampDataCallback, string title
            , byte[] data)
        {
            this._timestampDataCallback = timestampDataCallback;
            this._title = title;
            this._data = data;

            // Only null hides these parts; an empty array leaves both visible with its button
            // active.
            if(this._data == null)
            {
                ContentGrid.Visibility = Visibility.Collapsed;
                ActionPanel.Visibility = Visibility.Collapsed;
            }
        }

        public string GetTag()
        {
            return _name;
        }

        private void CdForTsDataIn_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the stored title and data unchanged to the callback given in
            // SetInvocationTarget.
            this._timestampDataCallback(this._title, this._data);
        }

        private void SetText()
        {
            TitleCaption.Text = Localizer.GetProperty("ucMain.TimestampDetails.cntDataTitle.DigestAlgorithm");
            FirstCountCaption.Text = Localizer.GetProperty("ucMain.TimestampDetails.cntDataTitle.HashLength");
            SecondCountCaption.Text = Localizer.GetProperty("ucMain.TimestampDetails.cntDataTitle.GenTime");
            ThirdCountCaption.Text = Localizer.GetProperty("ucMain.TimestampDetails.cntDataTitle.NonceLength");
            FourthCountCaption.Text = Localizer.GetProperty("ucMain.TimestampDetails.cntDataTitle.ExtensionCount");
            FifthCountCaption.Text = Localizer.GetProperty("ucMain.TimestampDetails.cntDataTitle.Version");

            FootnoteText.Text = Localizer.GetProperty("ucMain.TimestampDetails.lblCdForTsDataIn");
            ActionButton.Content = Localizer.GetProperty("ucMain.TimestampDetails.cdForTsDataIn");
        }
    }
}
