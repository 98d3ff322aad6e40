/*
 * Shows the five string fields of a RegistrationDesc as caption and value label pairs. The
 * constructor lays out the controls, then sets localized captions, then copies the field values
 * into the value labels.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    public partial class ucRegistration : UserControl, IControl
    {
        /// <summary>
        /// Stored at construction; the labels copy its strings once, so later changes to the object
        /// are not shown.
        /// </summary>
        RegistrationDesc objectDesc;

        private string headerText = "";
        public string HeaderText
        {
            get { return headerText; }
        }

        public ucRegistration(RegistrationDesc objDesc, string headerText)
        {
            InitializeComponent();
            setText();

            objectDesc = objDesc;
            this.headerText = headerText;

            // A null objDesc throws here, after the layout and captions are already set up.
            lblIdText.Text = objDesc.ID;
            lblUriText.Text = objDesc.Uri;
            lblDescriptionText.Text = objDesc.Description;
            lblBusinessIdentifierText.Text = objDesc.BusinessIdentifier;
            lblExternalIdentifierText.Text = objDesc.ExternalIdentifier;
        }
        /// <summary>
        /// Caption keys follow the pattern UIControls.ucRegistration.&lt;label name&gt;.Text, one
        /// key per caption label.
        /// </summary>
        private void setText()
        {
            this.lblId.Text = LanguageReader.GetString("UIControls.ucRegistration.lblId.Text");
            this.lblUri.Text = LanguageReader.GetString("UIControls.ucRegistration.lblUri.Text");
            this.lblDescription.Text = LanguageReader.GetString("UIControls.ucRegistration.lblDescription.Text");
            this.lblExternalIdentifier.Text = LanguageReader.GetString("UIControls.ucRegistration.lblExternalIdentifier.Text");
            this.lblBusinessIdentifier.Text = LanguageReader.GetString("UIControls.ucRegistration.lblBusinessIdentifier.Text");
        }

    }
}
