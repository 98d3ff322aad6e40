/*
 * A window with a signature tree beside two hidden detail controls. The list-taking constructor
 * fills the tree and then registers both controls on it through Attach.
 */
using Lorbenia.Commerce.SignatureDetail.BOC;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.Windows
{
    public partial class SignatureDetailWindow : Form
    {
        public SignatureDetailWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor skips both steps and leaves the tree unfilled.
        /// </summary>
        public SignatureDetailWindow(List<Document> docs)
        {
            InitializeComponent();
            this.signatureTree.CreateTree(docs);
            this.signatureTree.Attach(this.signatureDetailCtrl);
            this.signatureTree.Attach(this.timeStampDetailCtrl);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
    }
}
