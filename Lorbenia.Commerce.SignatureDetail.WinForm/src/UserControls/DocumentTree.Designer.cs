namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    partial class DocumentTree
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary> 
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentTree));
            this.treeList = new DevExpress.XtraTreeList.TreeList();
            this.documents = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.id = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList
            // 
            this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.treeList.Appearance.FocusedCell.BackColor2 = System.Drawing.Color.White;
            this.treeList.Appearance.FocusedCell.BorderColor = System.Drawing.Color.Black;
            this.treeList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeList.Appearance.FocusedCell.Options.UseBorderColor = true;
            this.treeList.Appearance.Row.BorderColor = System.Drawing.Color.Silver;
            this.treeList.Appearance.Row.Options.UseBorderColor = true;
            this.treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.Teal;
            this.treeList.Appearance.SelectedRow.BackColor2 = System.Drawing.Color.Teal;
            this.treeList.Appearance.SelectedRow.Options.UseBackColor = true;
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.documents,
            this.id});
            this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList.Location = new System.Drawing.Point(0, 0);
            this.treeList.Name = "treeList";
            this.treeList.OptionsBehavior.Editable = false;
            this.treeList.OptionsBehavior.ReadOnly = true;
            this.treeList.OptionsMenu.EnableColumnMenu = false;
            this.treeList.OptionsMenu.EnableFooterMenu = false;
            this.treeList.OptionsMenu.ShowAutoFilterRowItem = false;
            this.treeList.OptionsMenu.ShowExpandCollapseItems = false;
            this.treeList.Size = new System.Drawing.Size(240, 447);
            this.treeList.StateImageList = this.imageList;
            this.treeList.TabIndex = 0;
            this.treeList.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeList;
            this.treeList.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.treeList_PopupMenuShowing);
            this.treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseDown);
            // 
            // documents
            // 
            this.documents.FieldName = "documents";
            this.documents.Name = "documents";
            this.documents.OptionsColumn.AllowEdit = false;
            this.documents.OptionsColumn.AllowMove = false;
            this.documents.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.documents.OptionsColumn.AllowSize = false;
            this.documents.OptionsColumn.AllowSort = false;
            this.documents.OptionsColumn.ReadOnly = true;
            this.documents.Visible = true;
            this.documents.VisibleIndex = 0;
            // 
            // id
            // 
            this.id.FieldName = "id";
            this.id.Name = "id";
            this.id.OptionsColumn.AllowEdit = false;
            this.id.OptionsColumn.AllowFocus = false;
            this.id.OptionsColumn.AllowMove = false;
            this.id.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.id.OptionsColumn.AllowSize = false;
            this.id.OptionsColumn.AllowSort = false;
            this.id.OptionsColumn.FixedWidth = true;
            this.id.OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;
            this.id.OptionsColumn.ShowInCustomizationForm = false;
            this.id.OptionsColumn.ShowInExpressionEditor = false;
            this.id.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.id.OptionsFilter.AllowAutoFilter = false;
            this.id.OptionsFilter.AllowFilter = false;
            this.id.OptionsFilter.ShowEmptyDateFilter = false;
            this.id.Visible = true;
            this.id.VisibleIndex = 1;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "file-pdf.png");
            this.imageList.Images.SetKeyName(1, "Folder-Documents.png");
            this.imageList.Images.SetKeyName(2, "xml.png");
            this.imageList.Images.SetKeyName(3, "txt_ico.png");
            this.imageList.Images.SetKeyName(4, "edit-delete.png");
            this.imageList.Images.SetKeyName(5, "PNG-Image.png");
            this.imageList.Images.SetKeyName(6, "dokument.png");
            // 
            // DocumentTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList);
            this.Name = "DocumentTree";
            this.Size = new System.Drawing.Size(240, 447);
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn documents;
        private DevExpress.XtraTreeList.Columns.TreeListColumn id;
        private System.Windows.Forms.ImageList imageList;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
    }
}
