/*
 * Shows a signature's method and value as two captioned labels above a localized note, and exposes
 * a caption through HeaderText. The constructor builds the controls, localizes the captions, then
 * copies the given strings into the value labels.
 */
using System;
using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    public partial class ucSignatureParams : UserControl, IControl
    {

        #region CONSTRUCTOR
        private String headerText = "";
        public ucSignatureParams(String signatureMethod, String signatureValue, String headerText)
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the labels this writes to.
            setText();
            this.headerText = headerText;

            // Replaces the "." placeholders set by the designer.
            this.lblSignatureMethodText.Text = signatureMethod;
            this.lblSignatureValueText.Text = signatureValue;
        }
        #endregion

        #region PROPERTIES
        public String HeaderText
        {
            get { return headerText; }
        }
        #endregion

        private void setText()
        {
            this.lblSignatureMethod.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignatureParams.lblSignatureMethod.Text");
            this.lblSignatureValue.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignatureParams.lblSignatureValue.Text");
            this.lblHashValuesInfo.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }
    }
}
