/*
 * Shows one item's type, description, size and salt in four labelled fields and keeps its hash as
 * a note. The constructor localizes the captions first, then fills the values, and GetNote later
 * returns the hash passed in.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for AcineCasesSettingsCtrl.xaml
    /// </summary>
    internal sealed partial class ItemInfoView : UserControl, IDocumentView
    {
        private string _note = string.Empty;

        public ItemInfoView(string type, string desc, int size, string salt, string hash)
        {
            InitializeComponent();
            LocalizeUI();

            _note = hash;
            FirstValue.Text = type;
            SecondValue.Text = desc;
            // Size is shown as a raw byte count with no unit scaling, e.g. 2048 gives "2048
            // bytes".
            ThirdValue.Text = string.Format("{0} bytes", size);
            FourthValue.Text = salt;
        }

        public string GetNote()
        {
            return _note;
        }

        #region Localize
        void LocalizeUI()
        {
            this.FirstLabel.Text = Localizer.GetString("typeCaption");
            this.SecondLabel.Text = Localizer.GetString("descriptionCaption");
            this.FourthLabel.Text = Localizer.GetString("saltCaption");
            this.ThirdLabel.Text = Localizer.GetString("sizeCaption");
            this.FooterText.Text = Localizer.GetString("previewCaption");
        }
        #endregion
    }
}
