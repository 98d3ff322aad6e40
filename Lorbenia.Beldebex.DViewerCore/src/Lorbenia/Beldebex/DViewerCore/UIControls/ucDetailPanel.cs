using System.Windows.Forms;
using Lorbenia.Beldebex.DViewerCore.Utils;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// Detail uzla stromu ako tabulka "popis: hodnota"; the detail controls below fill it. Each
    /// label text comes from the language file under "UIControls.&lt;control&gt;.&lt;label&gt;.Text".
    /// </summary>
    internal class ucDetailPanel : UserControl, IControl
    {
        private readonly TableLayoutPanel tblLPMain = new TableLayoutPanel();
        private readonly string headerText;

        protected ucDetailPanel(string headerText)
        {
            this.headerText = headerText;
            tblLPMain.Dock = DockStyle.Fill;
            tblLPMain.AutoScroll = true;
            tblLPMain.ColumnCount = 2;
            tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblLPMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblLPMain.Padding = new Padding(0, 5, 0, 0);
            Controls.Add(tblLPMain);
        }

        public string HeaderText
        {
            get { return headerText; }
        }

        /// <summary>
        /// Adds one row: the text of key "UIControls.&lt;control name&gt;.&lt;label&gt;.Text" and the value.
        /// </summary>
        protected Label AddRow(string label, string value)
        {
            Label caption = new Label() { AutoSize = true, Anchor = AnchorStyles.Top | AnchorStyles.Right, Margin = new Padding(3), Name = label };
            caption.Text = LanguageReader.GetString("UIControls." + GetType().Name + "." + label + ".Text");
            Label text = new Label() { AutoSize = true, Margin = new Padding(3), Name = label + "Text", Text = value ?? "" };
            tblLPMain.RowCount += 1;
            tblLPMain.Controls.Add(caption, 0, tblLPMain.RowCount - 1);
            tblLPMain.Controls.Add(text, 1, tblLPMain.RowCount - 1);
            return text;
        }
    }
}
