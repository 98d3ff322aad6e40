namespace Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects
{
    partial class ucXdcData
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblXmlSize = new System.Windows.Forms.Label();
            this.tblLPMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblHashValuesInfo = new System.Windows.Forms.Label();
            this.lblXmlSizeText = new System.Windows.Forms.Label();
            this.lblObjectId = new System.Windows.Forms.Label();
            this.lblIdentifier = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblDigestValue = new System.Windows.Forms.Label();
            this.lblDigestMethod = new System.Windows.Forms.Label();
            this.lblMimeType = new System.Windows.Forms.Label();
            this.lblObjectIdText = new System.Windows.Forms.Label();
            this.lblIdentifierText = new System.Windows.Forms.Label();
            this.lblDescriptionText = new System.Windows.Forms.Label();
            this.lblMimeTypeText = new System.Windows.Forms.Label();
            this.lblDigestMethodText = new System.Windows.Forms.Label();
            this.lblDigestValueText = new System.Windows.Forms.Label();
            this.lblXdcIdentifier = new System.Windows.Forms.Label();
            this.lblXdcVersion = new System.Windows.Forms.Label();
            this.lblXdcContentType = new System.Windows.Forms.Label();
            this.lblUsedSchemas = new System.Windows.Forms.Label();
            this.lblXdcIdentifierText = new System.Windows.Forms.Label();
            this.lblXdcVersionText = new System.Windows.Forms.Label();
            this.lblXdcContentTypeText = new System.Windows.Forms.Label();
            this.lblUsedSchemasText = new System.Windows.Forms.Label();
            this.lblMediaDestinationTypeDescription = new System.Windows.Forms.Label();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.lblTargetEnvironment = new System.Windows.Forms.Label();
            this.lblMediaDestinationTypeDescriptionText = new System.Windows.Forms.Label();
            this.lblLanguageText = new System.Windows.Forms.Label();
            this.lblTargetEnvironmentText = new System.Windows.Forms.Label();
            this.lblNamespaceUri = new System.Windows.Forms.Label();
            this.lblNamespaceUriText = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOpen = new SplitButton();
            this.separator1 = new Separator();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.bWFoForm = new System.ComponentModel.BackgroundWorker();
            this.cmsAvailableVisualizationTypes = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiHtml = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTxt = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiXhtml = new System.Windows.Forms.ToolStripMenuItem();
            this.tblLPMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.cmsAvailableVisualizationTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(411, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Uložiť";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblXmlSize
            // 
            this.lblXmlSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblXmlSize.AutoSize = true;
            this.lblXmlSize.Location = new System.Drawing.Point(7, 122);
            this.lblXmlSize.Margin = new System.Windows.Forms.Padding(3);
            this.lblXmlSize.Name = "lblXmlSize";
            this.lblXmlSize.Size = new System.Drawing.Size(104, 13);
            this.lblXmlSize.TabIndex = 2;
            this.lblXmlSize.Text = "Veľkosť dokumentu:";
            // 
            // tblLPMain
            // 
            this.tblLPMain.AutoScroll = true;
            this.tblLPMain.ColumnCount = 2;
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 114F));
            this.tblLPMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.Controls.Add(this.lblHashValuesInfo, 0, 18);
            this.tblLPMain.Controls.Add(this.lblXmlSizeText, 1, 6);
            this.tblLPMain.Controls.Add(this.lblObjectId, 0, 0);
            this.tblLPMain.Controls.Add(this.lblXmlSize, 0, 6);
            this.tblLPMain.Controls.Add(this.lblIdentifier, 0, 1);
            this.tblLPMain.Controls.Add(this.lblDescription, 0, 2);
            this.tblLPMain.Controls.Add(this.lblDigestValue, 0, 5);
            this.tblLPMain.Controls.Add(this.lblDigestMethod, 0, 4);
            this.tblLPMain.Controls.Add(this.lblMimeType, 0, 3);
            this.tblLPMain.Controls.Add(this.lblObjectIdText, 1, 0);
            this.tblLPMain.Controls.Add(this.lblIdentifierText, 1, 1);
            this.tblLPMain.Controls.Add(this.lblDescriptionText, 1, 2);
            this.tblLPMain.Controls.Add(this.lblMimeTypeText, 1, 3);
            this.tblLPMain.Controls.Add(this.lblDigestMethodText, 1, 4);
            this.tblLPMain.Controls.Add(this.lblDigestValueText, 1, 5);
            this.tblLPMain.Controls.Add(this.lblXdcIdentifier, 0, 7);
            this.tblLPMain.Controls.Add(this.lblXdcVersion, 0, 8);
            this.tblLPMain.Controls.Add(this.lblXdcContentType, 0, 9);
            this.tblLPMain.Controls.Add(this.lblUsedSchemas, 0, 10);
            this.tblLPMain.Controls.Add(this.lblXdcIdentifierText, 1, 7);
            this.tblLPMain.Controls.Add(this.lblXdcVersionText, 1, 8);
            this.tblLPMain.Controls.Add(this.lblXdcContentTypeText, 1, 9);
            this.tblLPMain.Controls.Add(this.lblUsedSchemasText, 1, 10);
            this.tblLPMain.Controls.Add(this.lblMediaDestinationTypeDescription, 0, 12);
            this.tblLPMain.Controls.Add(this.lblLanguage, 0, 13);
            this.tblLPMain.Controls.Add(this.lblTargetEnvironment, 0, 14);
            this.tblLPMain.Controls.Add(this.lblMediaDestinationTypeDescriptionText, 1, 12);
            this.tblLPMain.Controls.Add(this.lblLanguageText, 1, 13);
            this.tblLPMain.Controls.Add(this.lblTargetEnvironmentText, 1, 14);
            this.tblLPMain.Controls.Add(this.lblNamespaceUri, 0, 15);
            this.tblLPMain.Controls.Add(this.lblNamespaceUriText, 1, 15);
            this.tblLPMain.Controls.Add(this.panel1, 0, 17);
            this.tblLPMain.Controls.Add(this.separator1, 0, 16);
            this.tblLPMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLPMain.Location = new System.Drawing.Point(0, 0);
            this.tblLPMain.Name = "tblLPMain";
            this.tblLPMain.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLPMain.RowCount = 19;
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLPMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLPMain.Size = new System.Drawing.Size(495, 389);
            this.tblLPMain.TabIndex = 3;
            // 
            // lblHashValuesInfo
            // 
            this.tblLPMain.SetColumnSpan(this.lblHashValuesInfo, 2);
            this.lblHashValuesInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHashValuesInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblHashValuesInfo.Location = new System.Drawing.Point(3, 332);
            this.lblHashValuesInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lblHashValuesInfo.Name = "lblHashValuesInfo";
            this.lblHashValuesInfo.Size = new System.Drawing.Size(489, 54);
            this.lblHashValuesInfo.TabIndex = 16;
            this.lblHashValuesInfo.Text = "Uvedené hodnoty položiek sú získané zo zobrazeného súboru dátovej štruktúry s elek" +
                "tronickým podpisom a nie sú vypočítavané, ani nie je kontrolovaná ich správnosť." +
                "";
            this.lblHashValuesInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblXmlSizeText
            // 
            this.lblXmlSizeText.AutoSize = true;
            this.lblXmlSizeText.Location = new System.Drawing.Point(117, 122);
            this.lblXmlSizeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblXmlSizeText.Name = "lblXmlSizeText";
            this.lblXmlSizeText.Size = new System.Drawing.Size(10, 13);
            this.lblXmlSizeText.TabIndex = 12;
            this.lblXmlSizeText.Text = ".";
            // 
            // lblObjectId
            // 
            this.lblObjectId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblObjectId.AutoSize = true;
            this.lblObjectId.Location = new System.Drawing.Point(41, 8);
            this.lblObjectId.Margin = new System.Windows.Forms.Padding(3);
            this.lblObjectId.Name = "lblObjectId";
            this.lblObjectId.Size = new System.Drawing.Size(70, 13);
            this.lblObjectId.TabIndex = 0;
            this.lblObjectId.Text = "ID v podpise:";
            // 
            // lblIdentifier
            // 
            this.lblIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIdentifier.AutoSize = true;
            this.lblIdentifier.Location = new System.Drawing.Point(46, 27);
            this.lblIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblIdentifier.Name = "lblIdentifier";
            this.lblIdentifier.Size = new System.Drawing.Size(65, 13);
            this.lblIdentifier.TabIndex = 1;
            this.lblIdentifier.Text = "Identifikátor:";
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(75, 46);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(36, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Popis:";
            // 
            // lblDigestValue
            // 
            this.lblDigestValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDigestValue.AutoSize = true;
            this.lblDigestValue.Location = new System.Drawing.Point(16, 103);
            this.lblDigestValue.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestValue.Name = "lblDigestValue";
            this.lblDigestValue.Size = new System.Drawing.Size(95, 13);
            this.lblDigestValue.TabIndex = 3;
            this.lblDigestValue.Text = "Hodnota odtlačku:";
            // 
            // lblDigestMethod
            // 
            this.lblDigestMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDigestMethod.AutoSize = true;
            this.lblDigestMethod.Location = new System.Drawing.Point(9, 84);
            this.lblDigestMethod.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestMethod.Name = "lblDigestMethod";
            this.lblDigestMethod.Size = new System.Drawing.Size(102, 13);
            this.lblDigestMethod.TabIndex = 4;
            this.lblDigestMethod.Text = "Algoritmus odtlačku:";
            // 
            // lblMimeType
            // 
            this.lblMimeType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMimeType.AutoSize = true;
            this.lblMimeType.Location = new System.Drawing.Point(56, 65);
            this.lblMimeType.Margin = new System.Windows.Forms.Padding(3);
            this.lblMimeType.Name = "lblMimeType";
            this.lblMimeType.Size = new System.Drawing.Size(55, 13);
            this.lblMimeType.TabIndex = 5;
            this.lblMimeType.Text = "Mimetype:";
            // 
            // lblObjectIdText
            // 
            this.lblObjectIdText.AutoSize = true;
            this.lblObjectIdText.Location = new System.Drawing.Point(117, 8);
            this.lblObjectIdText.Margin = new System.Windows.Forms.Padding(3);
            this.lblObjectIdText.Name = "lblObjectIdText";
            this.lblObjectIdText.Size = new System.Drawing.Size(10, 13);
            this.lblObjectIdText.TabIndex = 6;
            this.lblObjectIdText.Text = ".";
            this.lblObjectIdText.UseMnemonic = false;
            // 
            // lblIdentifierText
            // 
            this.lblIdentifierText.AutoSize = true;
            this.lblIdentifierText.Location = new System.Drawing.Point(117, 27);
            this.lblIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblIdentifierText.Name = "lblIdentifierText";
            this.lblIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblIdentifierText.TabIndex = 7;
            this.lblIdentifierText.Text = ".";
            // 
            // lblDescriptionText
            // 
            this.lblDescriptionText.AutoSize = true;
            this.lblDescriptionText.Location = new System.Drawing.Point(117, 46);
            this.lblDescriptionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescriptionText.Name = "lblDescriptionText";
            this.lblDescriptionText.Size = new System.Drawing.Size(10, 13);
            this.lblDescriptionText.TabIndex = 8;
            this.lblDescriptionText.Text = ".";
            this.lblDescriptionText.UseMnemonic = false;
            // 
            // lblMimeTypeText
            // 
            this.lblMimeTypeText.AutoSize = true;
            this.lblMimeTypeText.Location = new System.Drawing.Point(117, 65);
            this.lblMimeTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblMimeTypeText.Name = "lblMimeTypeText";
            this.lblMimeTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblMimeTypeText.TabIndex = 9;
            this.lblMimeTypeText.Text = ".";
            // 
            // lblDigestMethodText
            // 
            this.lblDigestMethodText.AutoSize = true;
            this.lblDigestMethodText.Location = new System.Drawing.Point(117, 84);
            this.lblDigestMethodText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestMethodText.Name = "lblDigestMethodText";
            this.lblDigestMethodText.Size = new System.Drawing.Size(10, 13);
            this.lblDigestMethodText.TabIndex = 10;
            this.lblDigestMethodText.Text = ".";
            // 
            // lblDigestValueText
            // 
            this.lblDigestValueText.AutoSize = true;
            this.lblDigestValueText.Location = new System.Drawing.Point(117, 103);
            this.lblDigestValueText.Margin = new System.Windows.Forms.Padding(3);
            this.lblDigestValueText.Name = "lblDigestValueText";
            this.lblDigestValueText.Size = new System.Drawing.Size(10, 13);
            this.lblDigestValueText.TabIndex = 11;
            this.lblDigestValueText.Text = ".";
            // 
            // lblXdcIdentifier
            // 
            this.lblXdcIdentifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblXdcIdentifier.AutoSize = true;
            this.lblXdcIdentifier.Location = new System.Drawing.Point(21, 141);
            this.lblXdcIdentifier.Margin = new System.Windows.Forms.Padding(3);
            this.lblXdcIdentifier.Name = "lblXdcIdentifier";
            this.lblXdcIdentifier.Size = new System.Drawing.Size(90, 13);
            this.lblXdcIdentifier.TabIndex = 2;
            this.lblXdcIdentifier.Text = "Identifikátor XDC:";
            // 
            // lblXdcVersion
            // 
            this.lblXdcVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblXdcVersion.AutoSize = true;
            this.lblXdcVersion.Location = new System.Drawing.Point(47, 160);
            this.lblXdcVersion.Margin = new System.Windows.Forms.Padding(3);
            this.lblXdcVersion.Name = "lblXdcVersion";
            this.lblXdcVersion.Size = new System.Drawing.Size(64, 13);
            this.lblXdcVersion.TabIndex = 2;
            this.lblXdcVersion.Text = "Verzia XDC:";
            // 
            // lblXdcContentType
            // 
            this.lblXdcContentType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblXdcContentType.AutoSize = true;
            this.lblXdcContentType.Location = new System.Drawing.Point(45, 179);
            this.lblXdcContentType.Margin = new System.Windows.Forms.Padding(3);
            this.lblXdcContentType.Name = "lblXdcContentType";
            this.lblXdcContentType.Size = new System.Drawing.Size(66, 13);
            this.lblXdcContentType.TabIndex = 2;
            this.lblXdcContentType.Text = "Typ obsahu:";
            // 
            // lblUsedSchemas
            // 
            this.lblUsedSchemas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUsedSchemas.AutoSize = true;
            this.lblUsedSchemas.Location = new System.Drawing.Point(30, 198);
            this.lblUsedSchemas.Margin = new System.Windows.Forms.Padding(3);
            this.lblUsedSchemas.Name = "lblUsedSchemas";
            this.lblUsedSchemas.Size = new System.Drawing.Size(81, 13);
            this.lblUsedSchemas.TabIndex = 2;
            this.lblUsedSchemas.Text = "Použitie schém:";
            // 
            // lblXdcIdentifierText
            // 
            this.lblXdcIdentifierText.AutoSize = true;
            this.lblXdcIdentifierText.Location = new System.Drawing.Point(117, 141);
            this.lblXdcIdentifierText.Margin = new System.Windows.Forms.Padding(3);
            this.lblXdcIdentifierText.Name = "lblXdcIdentifierText";
            this.lblXdcIdentifierText.Size = new System.Drawing.Size(10, 13);
            this.lblXdcIdentifierText.TabIndex = 12;
            this.lblXdcIdentifierText.Text = ".";
            // 
            // lblXdcVersionText
            // 
            this.lblXdcVersionText.AutoSize = true;
            this.lblXdcVersionText.Location = new System.Drawing.Point(117, 160);
            this.lblXdcVersionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblXdcVersionText.Name = "lblXdcVersionText";
            this.lblXdcVersionText.Size = new System.Drawing.Size(10, 13);
            this.lblXdcVersionText.TabIndex = 12;
            this.lblXdcVersionText.Text = ".";
            // 
            // lblXdcContentTypeText
            // 
            this.lblXdcContentTypeText.AutoSize = true;
            this.lblXdcContentTypeText.Location = new System.Drawing.Point(117, 179);
            this.lblXdcContentTypeText.Margin = new System.Windows.Forms.Padding(3);
            this.lblXdcContentTypeText.Name = "lblXdcContentTypeText";
            this.lblXdcContentTypeText.Size = new System.Drawing.Size(10, 13);
            this.lblXdcContentTypeText.TabIndex = 12;
            this.lblXdcContentTypeText.Text = ".";
            // 
            // lblUsedSchemasText
            // 
            this.lblUsedSchemasText.AutoSize = true;
            this.lblUsedSchemasText.Location = new System.Drawing.Point(117, 198);
            this.lblUsedSchemasText.Margin = new System.Windows.Forms.Padding(3);
            this.lblUsedSchemasText.Name = "lblUsedSchemasText";
            this.lblUsedSchemasText.Size = new System.Drawing.Size(10, 13);
            this.lblUsedSchemasText.TabIndex = 12;
            this.lblUsedSchemasText.Text = ".";
            // 
            // lblMediaDestinationTypeDescription
            // 
            this.lblMediaDestinationTypeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMediaDestinationTypeDescription.AutoSize = true;
            this.lblMediaDestinationTypeDescription.Location = new System.Drawing.Point(26, 217);
            this.lblMediaDestinationTypeDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lblMediaDestinationTypeDescription.Name = "lblMediaDestinationTypeDescription";
            this.lblMediaDestinationTypeDescription.Size = new System.Drawing.Size(85, 13);
            this.lblMediaDestinationTypeDescription.TabIndex = 2;
            this.lblMediaDestinationTypeDescription.Text = "Typ vizualizacie:";
            // 
            // lblLanguage
            // 
            this.lblLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(74, 236);
            this.lblLanguage.Margin = new System.Windows.Forms.Padding(3);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(37, 13);
            this.lblLanguage.TabIndex = 2;
            this.lblLanguage.Text = "Jazyk:";
            // 
            // lblTargetEnvironment
            // 
            this.lblTargetEnvironment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTargetEnvironment.AutoSize = true;
            this.lblTargetEnvironment.Location = new System.Drawing.Point(15, 255);
            this.lblTargetEnvironment.Margin = new System.Windows.Forms.Padding(3);
            this.lblTargetEnvironment.Name = "lblTargetEnvironment";
            this.lblTargetEnvironment.Size = new System.Drawing.Size(96, 13);
            this.lblTargetEnvironment.TabIndex = 2;
            this.lblTargetEnvironment.Text = "Cieľové prostredie:";
            // 
            // lblMediaDestinationTypeDescriptionText
            // 
            this.lblMediaDestinationTypeDescriptionText.AutoSize = true;
            this.lblMediaDestinationTypeDescriptionText.Location = new System.Drawing.Point(117, 217);
            this.lblMediaDestinationTypeDescriptionText.Margin = new System.Windows.Forms.Padding(3);
            this.lblMediaDestinationTypeDescriptionText.Name = "lblMediaDestinationTypeDescriptionText";
            this.lblMediaDestinationTypeDescriptionText.Size = new System.Drawing.Size(10, 13);
            this.lblMediaDestinationTypeDescriptionText.TabIndex = 12;
            this.lblMediaDestinationTypeDescriptionText.Text = ".";
            // 
            // lblLanguageText
            // 
            this.lblLanguageText.AutoSize = true;
            this.lblLanguageText.Location = new System.Drawing.Point(117, 236);
            this.lblLanguageText.Margin = new System.Windows.Forms.Padding(3);
            this.lblLanguageText.Name = "lblLanguageText";
            this.lblLanguageText.Size = new System.Drawing.Size(10, 13);
            this.lblLanguageText.TabIndex = 12;
            this.lblLanguageText.Text = ".";
            // 
            // lblTargetEnvironmentText
            // 
            this.lblTargetEnvironmentText.AutoSize = true;
            this.lblTargetEnvironmentText.Location = new System.Drawing.Point(117, 255);
            this.lblTargetEnvironmentText.Margin = new System.Windows.Forms.Padding(3);
            this.lblTargetEnvironmentText.Name = "lblTargetEnvironmentText";
            this.lblTargetEnvironmentText.Size = new System.Drawing.Size(10, 13);
            this.lblTargetEnvironmentText.TabIndex = 12;
            this.lblTargetEnvironmentText.Text = ".";
            // 
            // lblNamespaceUri
            // 
            this.lblNamespaceUri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNamespaceUri.AutoSize = true;
            this.lblNamespaceUri.Location = new System.Drawing.Point(22, 274);
            this.lblNamespaceUri.Margin = new System.Windows.Forms.Padding(3);
            this.lblNamespaceUri.Name = "lblNamespaceUri";
            this.lblNamespaceUri.Size = new System.Drawing.Size(89, 13);
            this.lblNamespaceUri.TabIndex = 2;
            this.lblNamespaceUri.Text = "Namespace URI:";
            // 
            // lblNamespaceUriText
            // 
            this.lblNamespaceUriText.AutoSize = true;
            this.lblNamespaceUriText.Location = new System.Drawing.Point(117, 274);
            this.lblNamespaceUriText.Margin = new System.Windows.Forms.Padding(3);
            this.lblNamespaceUriText.Name = "lblNamespaceUriText";
            this.lblNamespaceUriText.Size = new System.Drawing.Size(10, 13);
            this.lblNamespaceUriText.TabIndex = 12;
            this.lblNamespaceUriText.Text = ".";
            // 
            // panel1
            // 
            this.tblLPMain.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.btnOpen);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 298);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(489, 28);
            this.panel1.TabIndex = 13;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.AutoSize = true;
            this.btnOpen.Location = new System.Drawing.Point(330, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 7;
            this.btnOpen.Text = "Zobraziť";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // separator1
            // 
            this.tblLPMain.SetColumnSpan(this.separator1, 2);
            this.separator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separator1.Location = new System.Drawing.Point(3, 290);
            this.separator1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(489, 2);
            this.separator1.TabIndex = 15;
            // 
            // bWFoForm
            // 
            this.bWFoForm.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bWFoForm_DoWork);
            this.bWFoForm.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bWFoForm_RunWorkerCompleted);
            // 
            // cmsAvailableVisualizationTypes
            // 
            this.cmsAvailableVisualizationTypes.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHtml,
            this.tsmiXhtml,
            this.tsmiTxt,
            this.tsmiFo});
            this.cmsAvailableVisualizationTypes.Name = "cmsAvailableVisualizationTypes";
            this.cmsAvailableVisualizationTypes.Size = new System.Drawing.Size(153, 114);
            // 
            // tsmiHtml
            // 
            this.tsmiHtml.Name = "tsmiHtml";
            this.tsmiHtml.Size = new System.Drawing.Size(152, 22);
            this.tsmiHtml.Text = "HTML";
            this.tsmiHtml.Click += new System.EventHandler(this.tsmiHtml_Click);
            // 
            // tsmiTxt
            // 
            this.tsmiTxt.Name = "tsmiTxt";
            this.tsmiTxt.Size = new System.Drawing.Size(152, 22);
            this.tsmiTxt.Text = "TXT";
            this.tsmiTxt.Click += new System.EventHandler(this.tsmiTxt_Click);
            // 
            // tsmiFo
            // 
            this.tsmiFo.Name = "tsmiFo";
            this.tsmiFo.Size = new System.Drawing.Size(152, 22);
            this.tsmiFo.Text = "FO";
            this.tsmiFo.Click += new System.EventHandler(this.tsmiFo_Click);
            // 
            // tsmiXhtml
            // 
            this.tsmiXhtml.Name = "tsmiXhtml";
            this.tsmiXhtml.Size = new System.Drawing.Size(152, 22);
            this.tsmiXhtml.Text = "XHTML";
            this.tsmiXhtml.Click += new System.EventHandler(this.tsmiXhtml_Click);
            // 
            // ucXdcData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLPMain);
            this.Name = "ucXdcData";
            this.Size = new System.Drawing.Size(495, 389);
            this.tblLPMain.ResumeLayout(false);
            this.tblLPMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.cmsAvailableVisualizationTypes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblXmlSize;
        private System.Windows.Forms.TableLayoutPanel tblLPMain;
        private System.Windows.Forms.Label lblObjectId;
        private System.Windows.Forms.Label lblIdentifier;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblDigestValue;
        private System.Windows.Forms.Label lblDigestMethod;
        private System.Windows.Forms.Label lblMimeType;
        private System.Windows.Forms.Label lblObjectIdText;
        private System.Windows.Forms.Label lblIdentifierText;
        private System.Windows.Forms.Label lblDescriptionText;
        private System.Windows.Forms.Label lblMimeTypeText;
        private System.Windows.Forms.Label lblDigestMethodText;
        private System.Windows.Forms.Label lblDigestValueText;
        private SplitButton btnOpen;
        private System.Windows.Forms.Label lblXmlSizeText;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.BackgroundWorker bWFoForm;
        private System.Windows.Forms.Label lblXdcIdentifier;
        private System.Windows.Forms.Label lblXdcVersion;
        private System.Windows.Forms.Label lblXdcContentType;
        private System.Windows.Forms.Label lblUsedSchemas;
        private System.Windows.Forms.Label lblXdcIdentifierText;
        private System.Windows.Forms.Label lblXdcVersionText;
        private System.Windows.Forms.Label lblXdcContentTypeText;
        private System.Windows.Forms.Label lblUsedSchemasText;
        private System.Windows.Forms.Label lblMediaDestinationTypeDescription;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.Label lblTargetEnvironment;
        private System.Windows.Forms.Label lblMediaDestinationTypeDescriptionText;
        private System.Windows.Forms.Label lblLanguageText;
        private System.Windows.Forms.Label lblTargetEnvironmentText;
        private System.Windows.Forms.Label lblNamespaceUri;
        private System.Windows.Forms.Label lblNamespaceUriText;
        private System.Windows.Forms.Panel panel1;
        private Separator separator1;
        private System.Windows.Forms.Label lblHashValuesInfo;
        private System.Windows.Forms.ContextMenuStrip cmsAvailableVisualizationTypes;
        private System.Windows.Forms.ToolStripMenuItem tsmiHtml;
        private System.Windows.Forms.ToolStripMenuItem tsmiTxt;
        private System.Windows.Forms.ToolStripMenuItem tsmiFo;
        private System.Windows.Forms.ToolStripMenuItem tsmiXhtml;
    }
}
