/*
 * Builds a scrollable one-column list that describes a signed envelope: a heading with one
 * icon-and-text row per signed document, or one fixed row for encapsulated data, then a separator,
 * then a heading with one row per signature. Each constructor runs InitializeComponent first and
 * then calls the insert helpers in a fixed order. Every helper appends to tblLPMain by putting
 * each new control into the current last row and then raising RowCount, so rows appear on screen
 * in call order and the last row is left empty for the next insert. HeaderText returns the header
 * string given to the constructor.
 */
namespace Lorbenia.Beldebex.DViewerCore.UIControls.Cades
{
    /// <summary>
    /// Združuje komponenty na zobrazenie podpisov a podpísaných objektov z CMS obálky
    /// </summary>
    internal class ucSignedData : System.Windows.Forms.UserControl, IControl
    {
        //Required designer variable.
        private System.ComponentModel.IContainer components = null;

        #region Constructor and desctructor

        /// <summary>
        /// Vytvorenie note pre údaje o CMS obálke
        /// </summary>
        /// <param name="dataObjects">Podpísané dokumenty</param>
        /// <param name="signatureInfos">informácie o podpisoch</param>
        /// <param name="headerText">Nazov pre text pod menu ikonou (pre rychly pristup)</param>
        public ucSignedData(Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfoList dataObjects, System.Collections.Generic.List<Lorbenia.Beldebex.DViewerCore.Utils.SignatureInfo> signatureInfos, string headerText)
        {
            // Must come before the insert helpers, which read and grow the tblLPMain table created
            // here.
            InitializeComponent();

            // Stored before the inserts and never changed afterwards, so HeaderText returns this
            // value for the control's lifetime.
            this.headerText = headerText;
            // The table starts with RowCount 1, so the heading lands in row 0; with two documents
            // they fill rows 1 and 2 and RowCount becomes 4.
            insertSignedDocuments(dataObjects);
            // Continuing that example, the separator takes row 3, the signature heading row 4, and
            // a single signature row 5, leaving RowCount at 7.
            insertSeparator();
            // Called last so the signatures always sit below the separator.
            insertSignatures(signatureInfos);
        }

        /// <summary>
        /// Vytvorenie note pre údaje o MIME obálke
        /// </summary>
        /// <param name="hasEnvelopedData">ci obaluje nejaky objekt alebo len podpisu</param>
        /// <param name="signatureInfos">informácie o podpisoch</param>
        /// <param name="headerText">Nazov pre text pod menu ikonou (pre rychly pristup)</param>
        public ucSignedData(System.Collections.Generic.List<Lorbenia.Beldebex.DViewerCore.Utils.SignatureInfo> signatureInfos, bool hasEnvelopedData, string headerText)
        {
            // Same setup as the other constructor; only the block above the separator differs.
            InitializeComponent();

            this.headerText = headerText;
            // When false there is no upper block, so the separator goes straight into row 0 and
            // the signature heading into row 1.
            if (hasEnvelopedData)
                insertEnvelopedData();
            insertSeparator();
            insertSignatures(signatureInfos);
        }

        /// <summary>
        /// Dekonštruktor. 
        /// Slúži na vyčistenie zdrojov, ktoré sa používajú. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose also disposes every child control, including the labels, pictures and
            // panels the insert helpers add at run time. components stays null because
            // InitializeComponent never assigns it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private data members for UCs

        //Name for user control header
        private string headerText = "";

        #endregion

        #region Public methods

        /// <summary>
        /// Nazov pre text pod menu ikonou (pre rychly pristup)
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Metoda na vklada nadpis a pod nekom aj zoznam objektov podpísaných CMS obálkou.
        /// </summary>
        /// <param name="signedDocuments"></param>
        private void insertSignedDocuments(Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfoList signedDocuments)
        {
            // The three locals are reused: each loop pass assigns fresh controls, and earlier ones
            // stay alive because tblLPMain already holds them.
            System.Windows.Forms.Label tbtDescription;
            System.Windows.Forms.PictureBox pbIcon = null;
            System.Windows.Forms.FlowLayoutPanel flpContainer = null;

            tbtDescription = new System.Windows.Forms.Label();
            tbtDescription.Padding = new System.Windows.Forms.Padding(6, 3, 3, 3);
            tbtDescription.AutoSize = true;
            // The heading text comes from a localized key, and the left padding of 6 sets it apart
            // from the item rows below it.
            tbtDescription.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Xades.ucEnvelope.Code.SignedDocumentList");

            tblLPMain.Controls.Add(tbtDescription);
            // Row RowCount - 1 is the empty last row; raising RowCount right after keeps the next
            // control from landing in the same cell.
            tblLPMain.SetCellPosition(tbtDescription, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
            tblLPMain.RowCount += 1;

            // A null list gives just the heading with no item rows, and an empty list gives the
            // same result through the loop.
            if (signedDocuments != null)
            {
                for (int i = 0; i < signedDocuments.Count; i++)
                {
                    pbIcon = new System.Windows.Forms.PictureBox();
                    pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
                    pbIcon.Dock = System.Windows.Forms.DockStyle.Left;
                    tbtDescription = new System.Windows.Forms.Label();
                    tbtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
                    tbtDescription.AutoSize = true;
                    tbtDescription.Text = signedDocuments[i].Description;
                    tbtDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    // The document's MimeType is converted to ObjectMimeType to pick an icon. Xml
                    // and Xdc share the xmldoc image, and Unknown or any value without its own
                    // case falls through to the unknow image.
                    switch (Lorbenia.Beldebex.DViewerCore.Utils.DataEnumConvert.GetEnumObjectMimeType(signedDocuments[i].MimeType))
                    {
                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Xml:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.xmldoc;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Pdf:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.pdf_file;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Form:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.FOfile1;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Txt:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.TextFile;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Rtf:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.RtfFile;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Html:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.HtmlFile;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Tiff:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.TiffFile;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Png:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.PngFile;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Xdc:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.xmldoc;
                            break;

                        case Lorbenia.Beldebex.DViewerCore.Utils.ObjectMimeType.Unknown:
                        default:
                            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.unknow;
                            break;

                    }

                    // The icon and then the label go into an auto-sizing flow panel, so each
                    // document takes one row and one table cell.
                    flpContainer = new System.Windows.Forms.FlowLayoutPanel();
                    flpContainer.Dock = System.Windows.Forms.DockStyle.Top;
                    flpContainer.AutoSize = true;
                    flpContainer.Controls.Add(pbIcon);
                    flpContainer.Controls.Add(tbtDescription);

                    tblLPMain.Controls.Add(flpContainer);
                    tblLPMain.SetCellPosition(flpContainer, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
                    // Each document adds exactly one row, so n documents raise RowCount by n after
                    // the heading's row.
                    tblLPMain.RowCount += 1;
                }
            }
        }

        /// <summary>
        /// metoda vkladajuce nadpis a pod nim aj ikonu a popis pre zapouzdrene objekty - v pripade, ze ide o mime obálku.
        /// </summary>
        private void insertEnvelopedData()
        {
            System.Windows.Forms.Label tbtDescription;
            System.Windows.Forms.PictureBox pbIcon = null;
            System.Windows.Forms.FlowLayoutPanel flpContainer = null;

            tbtDescription = new System.Windows.Forms.Label();
            tbtDescription.Padding = new System.Windows.Forms.Padding(6, 3, 3, 3);
            tbtDescription.AutoSize = true;
            // No caller data reaches this method, so it always produces the same two rows: this
            // localized heading and one fixed item row.
            tbtDescription.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignedData.Code.SignatureCount");

            tblLPMain.Controls.Add(tbtDescription);
            tblLPMain.SetCellPosition(tbtDescription, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
            tblLPMain.RowCount += 1;

            pbIcon = new System.Windows.Forms.PictureBox();
            pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pbIcon.Dock = System.Windows.Forms.DockStyle.Left;
            tbtDescription = new System.Windows.Forms.Label();
            tbtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            tbtDescription.AutoSize = true;
            // The item row has a localized label and the TextFile icon, whatever the envelope
            // actually contains.
            tbtDescription.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignedData.Code.EncapsulatedData");
            tbtDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.TextFile;

            flpContainer = new System.Windows.Forms.FlowLayoutPanel();
            flpContainer.Dock = System.Windows.Forms.DockStyle.Top;
            flpContainer.AutoSize = true;
            flpContainer.Controls.Add(pbIcon);
            flpContainer.Controls.Add(tbtDescription);

            tblLPMain.Controls.Add(flpContainer);
            tblLPMain.SetCellPosition(flpContainer, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
            tblLPMain.RowCount += 1;

        }

        /// <summary>
        /// Metoda vkladajuce separator, prazdny riadok (kvoli oddeleniu obalky a jej podpisov)
        /// </summary>
        private void insertSeparator()
        {
            // The Separator gets a row of its own and forms the empty line between the upper block
            // and the signature list.
            Separator separator;
            separator = new Separator();

            tblLPMain.Controls.Add(separator);
            tblLPMain.SetCellPosition(separator, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
            tblLPMain.RowCount += 1;
        }

        /// <summary>
        /// Metoda vkladajuce nadpis a pod nim aj zoznam s ikonami, datumami a popisom 
        /// jednotlivych podpisov v CMS obálke.
        /// </summary>
        /// <param name="signatureInfos"></param>
        private void insertSignatures(System.Collections.Generic.List<Lorbenia.Beldebex.DViewerCore.Utils.SignatureInfo> signatureInfos)
        {
            System.Windows.Forms.Label tbtDescription;
            System.Windows.Forms.PictureBox pbIcon = null;
            System.Windows.Forms.FlowLayoutPanel flpContainer = null;

            tbtDescription = new System.Windows.Forms.Label();
            tbtDescription.Padding = new System.Windows.Forms.Padding(6, 3, 3, 3);
            tbtDescription.AutoSize = true;
            tbtDescription.Text = Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.Cades.ucSignedData.Code.SignatureList");

            tblLPMain.Controls.Add(tbtDescription);
            tblLPMain.SetCellPosition(tbtDescription, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
            tblLPMain.RowCount += 1;

            // There is no null check here, so both constructors need a non-null list; an empty
            // list leaves only the heading.
            foreach (Lorbenia.Beldebex.DViewerCore.Utils.SignatureInfo item in signatureInfos)
            {
                pbIcon = new System.Windows.Forms.PictureBox();
                pbIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
                pbIcon.Dock = System.Windows.Forms.DockStyle.Left;
                // Every signature row uses the same dsicon32x32 image, and nothing in
                // SignatureInfo changes the icon.
                pbIcon.Image = Lorbenia.Beldebex.DViewerCore.Properties.Resources.dsicon32x32;
                tbtDescription = new System.Windows.Forms.Label();
                tbtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
                tbtDescription.AutoSize = true;
                // The text is "BELDEBEX ", the signer info, " - " and the signing time converted to the
                // machine's local zone, 24-hour and zero-padded. For example, 09:05:07 UTC in a
                // UTC+2 zone shows as 11:05:07. The ':' in the pattern is the culture's time
                // separator, not a literal.
                tbtDescription.Text = "BELDEBEX " + item.SigningCertInfo + " - " + item.SigningTimeUtc.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");
                tbtDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                // Wrapped the same way as the document rows, so icon and text share one table
                // cell.
                flpContainer = new System.Windows.Forms.FlowLayoutPanel();
                flpContainer.Dock = System.Windows.Forms.DockStyle.Top;
                flpContainer.AutoSize = true;
                flpContainer.Controls.Add(pbIcon);
                flpContainer.Controls.Add(tbtDescription);

                // Each signature adds one row at the current end of the table, after the heading
                // placed just above.
                tblLPMain.Controls.Add(flpContainer);
                tblLPMain.SetCellPosition(flpContainer, new System.Windows.Forms.TableLayoutPanelCellPosition(0, tblLPMain.RowCount - 1));
                tblLPMain.RowCount += 1;
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// A single-column table with RowCount 1 and one row style from InitializeComponent; every
        /// row after the first comes from the insert helpers.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tblLPMain;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 1;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 1;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(383, 190);
            this.tblLPMain.TabIndex = 0;
            // 
            // ucEnvelope
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucEnvelope";
            this.Size = new System.Drawing.Size(383, 190);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
