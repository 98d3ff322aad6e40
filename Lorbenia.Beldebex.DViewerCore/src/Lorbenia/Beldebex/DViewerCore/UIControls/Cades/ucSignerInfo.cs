/*
 * Displays one CAdES signer's details as eight captioned values in a two-column table above a
 * localized note, and exposes a caption through HeaderText. The constructor creates the controls,
 * replaces the designer's built-in captions with strings from LanguageReader, then formats the
 * supplied values into the right-hand labels.
 */
using System;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.UIControls;
using Lorbenia.Beldebex.DViewerCore.Utils;
using static Lorbenia.Beldebex.DViewerCore.Utils.CAdESParser;

namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    internal partial class ucSignerInfo : UserControl, IControl
    {
        private String headerText = "";
        #region CONSTRUCTOR
        public ucSignerInfo(CadesBeldebexType zt, CadesBaselineProfileConfLevel confLevel, String signatureId, int version, String hashAlgorithmOid, String signatureAlgOid, DateTime? signingTime, String messageDigestB64, String signaturePolicyOid, String sigPolicyHashAlgorithm, String sigPolicyHashValue, String contentType,String signatureValueB64, String headerText)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the labels that call creates;
            // the values set below do not depend on it.
            setText();
            
            this.headerText = headerText;

            // Enum values print as their member names through ToString, so renaming an enum member
            // changes what the user sees.
            this.lblSignatureTypeText.Text = zt.ToString();
            this.lblSignatureConfomanceLevelText.Text = confLevel.ToString();
            this.lblSignatureIdText.Text = signatureId;
            // A null signing time leaves the field blank; otherwise the value is moved to the
            // machine's time zone (a Local-kind value is kept, Utc and Unspecified ones are
            // converted) and shown as two-digit day and month, four-digit year and a 24-hour clock
            // with seconds.
            this.lblSignatureDTText.Text = signingTime.HasValue ? signingTime.Value.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss") : "";
            this.lblSignaturePolicyIdentifierText.Text = signaturePolicyOid;
            this.lblSignaturePolicyDigestMethodText.Text = sigPolicyHashAlgorithm;
            this.lblSignaturePolicyDigestValueText.Text = sigPolicyHashValue;
            this.lblSignatureVersionText.Text = version.ToString();            
        }

        #endregion

        #region PROPERTIES
        public String HeaderText
        {
            get { return headerText; }
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Looks up each left-hand caption by a key built from the control and label names; the
        /// note uses the same key as ucSignatureParams, so both controls show identical text.
        /// </summary>
        private void setText()
        {
            this.lblSignatureId.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignatureId.Text");
            this.lblSignatureDT.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignatureDT.Text");
            this.lblSignaturePolicyDigestMethod.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignaturePolicyDigestMethod.Text");
            this.lblSignaturePolicyIdentifier.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignaturePolicyIdentifier.Text");
            this.lblSignaturePolicyDigestValue.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignaturePolicyDigestValue.Text");
            this.lblSignatureVersion.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignatureVersion.Text");
            this.lblSignatureType.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignatureType.Text");
            this.lblSignatureConfomanceLevel.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignerInfo.lblSignatureConfomanceLevel.Text");
            this.lblHashValuesInfo.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Code.HashValuesInfo");
        }        
        #endregion
    }
}
