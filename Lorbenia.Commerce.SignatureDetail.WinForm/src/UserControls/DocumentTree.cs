/*
 * Shows a list of documents as leaves under one root row in a DevExpress tree, reports the
 * document a user clicks to registered observers, and saves the clicked document to a chosen
 * folder from a right-click menu. CreateTree stores the list, renames repeated IDs and appends one
 * leaf per document, with a label and icon picked from its MIME type. Each row keeps its document
 * ID in a hidden second column. A cell click reads that ID back, finds the document in the stored
 * list, keeps it as the current selection and passes it to every observer. The save item writes
 * that current selection, so the saved document is the last one clicked, not necessarily the
 * focused node.
 */
using DevExpress.XtraTreeList.Nodes;
using Lorbenia.Commerce.SignatureDetail.BOC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Lorbenia.Commerce.SignatureDetail.WinForm.UserControls
{
    public partial class DocumentTree : UserControl, ISubject
    {
        /// <summary>
        /// Index 0 is the row CreateParentNode appends. Both constructors and ClearTree create it,
        /// so it exists whenever CreateTree runs, and every document row hangs from it.
        /// </summary>
        public TreeListNode RootNode { get { return this.treeList.Nodes[0]; } }

        /// <summary>
        /// The list last passed to CreateTree, held by reference and searched by ID on each cell
        /// click. While it is null or empty, clicks are ignored.
        /// </summary>
        private List<Document> _signedDocuments;

        /// <summary>
        /// Set by each cell click, and null when the clicked ID matches no document. SaveDocument
        /// writes this document.
        /// </summary>
        private Document _selectedDocument;

        /// <summary>
        /// Default caption of the root row; the second constructor replaces it.
        /// </summary>
        private string _parentNodeText = "Elektronická správa";

        /// <summary>
        /// Stored in a popup item's Tag so OnMenuItemClick can tell which action was chosen.
        /// </summary>
        private enum NodeMenuItemID
        {
            Save = 1
        }

        public DocumentTree()
        {
            InitializeComponent();

            this.treeList.BeginUnboundLoad();
            this.CreateParentNode();
            this.treeList.EndUnboundLoad();
            // The designer marks this column visible, so it is hidden after InitializeComponent
            // runs. Rows still carry the ID as their second value, which treeList_MouseDown reads
            // back.
            this.id.Visible = false;
        }

        public DocumentTree(string parentNodeText)
        {
            // Assigned before InitializeComponent and CreateParentNode so the root row is created
            // with this caption instead of the default.
            this._parentNodeText = parentNodeText;

            InitializeComponent();

            this.treeList.BeginUnboundLoad();
            this.CreateParentNode();
            this.treeList.EndUnboundLoad();
            this.id.Visible = false;
        }

        /// <summary>
        /// Appends under the existing root and keeps any leaves already there, so call ClearTree
        /// first to replace the contents.
        /// </summary>
        public void CreateTree(List<Document> signedDocuments, Document focusedDoc = null)
        {
            int i = 0;
            var ids = new HashSet<string>();
            this._signedDocuments = signedDocuments;
            this.treeList.BeginUnboundLoad();
            foreach (Document document in signedDocuments)
            {
                i++;
                // i is the 1-based position in the list and becomes the suffix of a repeated ID.
                // The rename changes the Document object itself: IDs "a", "b", "a" become "a",
                // "b", "a_3".
                if (!ids.Add(document.ID))
                {
                    document.ID = $"{document.ID}_{i}";
                    ids.Add(document.ID);
                }

                // This only moves tree focus to the matching node. _selectedDocument and the
                // observers are not updated until a click.
                this.CreateDocumentNode(document, this.RootNode, document.ID == focusedDoc?.ID);
            }
            // Expands the root so its leaves are shown.
            this.treeList.ExpandAll();
            this.treeList.EndUnboundLoad();
        }

        public void ClearTree()
        {
            // Removes every row, including the root, then recreates the root so RootNode stays
            // valid. The stored list and the selection are kept.
            this.treeList.ClearNodes();
            this.CreateParentNode();
        }

        #region Observer pattern

        private List<IObserver> _observers = new List<IObserver>();

        /// <summary>
        /// Duplicates are allowed, so an observer attached twice gets each update twice. Detach
        /// removes one occurrence.
        /// </summary>
        public void Attach(IObserver observer)
        {
            this._observers.Add(observer);
        }

        public void Detach(IObserver observer)
        {
            this._observers.Remove(observer);
        }

        public void Notify(object signedDoc)
        {
            // Observers run in attach order. An observer that calls Attach or Detach from Update
            // changes the list during the loop, and the enumeration throws.
            foreach (IObserver observer in this._observers)
            {
                observer.Update(signedDoc);
            }
        }

        /// <summary>
        /// The MIME type is lowercased and matched by substring, and the first match wins, so
        /// branch order matters. For example, "text/xml" is shown as XML, and "zepx" is tested
        /// before "beldebex". A blank or whitespace description falls back to the type label. An
        /// unmatched type always shows "Nepodporovaný dokument", even when a description exists.
        /// Image indexes follow the designer image list: 0 pdf, 2 xml, 3 txt, 4 edit-delete, 5 PNG,
        /// 6 generic document.
        /// </summary>
        private TreeListNode CreateDocumentNode(Document doc, TreeListNode parent, bool selected = false)
        {
            string nodeText = doc.Description;
            int imageIndex = 4;

            // doc.MimeType must not be null. Substring matching means Office Open XML types, whose
            // names contain "openxmlformats", match here and get the XML label and icon.
            if (doc.MimeType.ToLower().Contains("xml"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "XML Dokument" : nodeText;
                imageIndex = 2;
            }
            else if (doc.MimeType.ToLower().Contains("pdf"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "PDF Dokument" : nodeText;
                imageIndex = 0;
            }
            else if (doc.MimeType.ToLower().Contains("text"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "TXT Dokument" : nodeText;
                imageIndex = 3;
            }
            else if (doc.MimeType.ToLower().Contains("png"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "PNG Dokument" : nodeText;
                imageIndex = 5;
            }
            else if (doc.MimeType.ToLower().Contains("xdc"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "XDC Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("eform"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "EFORM Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("xadeszep"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "XADESZEP Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("zepx"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "ZEPX Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("beldebex"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "BELDEBEX Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("xadeszepds"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "XADESZEPDS Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("asics"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "ASICS Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("asice"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "ASICE Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("form"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "FORM Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("doc"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "DOC Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("rtf"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "RTF Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("jpeg"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "JPEG Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("jpg"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "JPG Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("tiff"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "TIFF Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("tif"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "TIF Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("xls"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "XLS Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("docx"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "DOCX Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("xslx"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "XSLX Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("odt"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "ODT Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("ods"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "ODS Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("gif"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "GIF Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("csv"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "CSV Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("zip"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "ZIP Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("gz"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "GZ Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("tar"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "TAR Dokument" : nodeText;
                imageIndex = 6;
            }
            else if (doc.MimeType.ToLower().Contains("tgz"))
            {
                nodeText = string.IsNullOrEmpty(nodeText) || string.IsNullOrWhiteSpace(nodeText) ? "TGZ Dokument" : nodeText;
                imageIndex = 6;
            }
            else
            {
                nodeText = "Nepodporovaný dokument";
                imageIndex = 4;
            }

            // The values follow the column order. The label fills documents, and the ID fills the
            // hidden id column that the click handler reads.
            var groupNode = this.treeList.AppendNode(new object[] { nodeText, doc.ID }, parent);
            groupNode.StateImageIndex = imageIndex;
            if (selected)
            {
                this.treeList.FocusedNode = groupNode;
            }
            // Marks the row as a leaf, so no expand button is drawn.
            groupNode.HasChildren = false;
            if (groupNode.HasChildren) groupNode.Tag = true;
            return groupNode;
        }

        #endregion

        #region Node clicked

        /// <summary>
        /// Runs for any mouse button, so a right click on a document cell also updates the
        /// selection before the save menu opens.
        /// </summary>
        private void treeList_MouseDown(object sender, MouseEventArgs e)
        {
            if (this._signedDocuments == null || this._signedDocuments.Count == 0) { return; }

            DevExpress.XtraTreeList.TreeListHitInfo hi = this.treeList.CalcHitInfo(e.Location);

            // Only hits on a cell count. Other hit types, such as empty space, change nothing.
            if (hi.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell)
            {
                // The root row was created with one value, so its id cell is null and a click on
                // it stops here.
                if (hi.Node[this.id] == null) return;

                // Compares against IDs as renamed by CreateTree. SingleOrDefault gives null when
                // nothing matches, and that null is passed to observers. It throws if more than
                // one document has the ID.
                this._selectedDocument = this._signedDocuments.SingleOrDefault(d => d.ID == hi.Node[this.id].ToString());
                this.Notify(this._selectedDocument);
            }

        }

        #endregion

        #region Popup menu

        /// <summary>
        /// Appends the root row with only a caption and image 1. HasChildren gives it an expand
        /// button even before any documents are added.
        /// </summary>
        private void CreateParentNode()
        {
            var rootNode = this.treeList.AppendNode(new object[] { _parentNodeText }, null);
            rootNode.HasChildren = true;
            rootNode.StateImageIndex = 1;
            if (rootNode.HasChildren) rootNode.Tag = true;
        }

        /// <summary>
        /// Only the node context menu gets the item, and a Save item is added each time that menu
        /// is about to show. The menu is suppressed when the first selected node is at level 0, the
        /// root.
        /// </summary>
        private void treeList_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            if (e.Menu is DevExpress.XtraTreeList.Menu.TreeListNodeMenu)
            {
                this.AddItem(e.Menu, NodeMenuItemID.Save, true);
                e.Allow = this.treeList.Selection[0].Level == 0 ? false : true;
            }
        }
        /// <summary>
        /// The caption is the same whatever id is passed. id goes into Tag for OnMenuItemClick, and
        /// enabled sets the item state.
        /// </summary>
        void AddItem(DevExpress.XtraTreeList.Menu.TreeListMenu menu, NodeMenuItemID id, bool enabled)
        {
            DevExpress.Utils.Menu.DXMenuItem item = new DevExpress.Utils.Menu.DXMenuItem("Uložiť zobrazený dokument");
            item.Tag = id;
            item.Enabled = enabled;
            item.Click += OnMenuItemClick;
            menu.Items.Add(item);
        }

        void OnMenuItemClick(object sender, System.EventArgs e)
        {
            // Casts the Tag set in AddItem back to NodeMenuItemID.
            if ((NodeMenuItemID)(sender as DevExpress.Utils.Menu.DXMenuItem).Tag == NodeMenuItemID.Save)
            {
                this.SaveDocument(e);
            }
        }

        /// <summary>
        /// Asks for a folder and writes _selectedDocument there. Cancelling, or a blank path, does
        /// nothing. Any exception in the try block, including one from a null selection, ends in
        /// one error box and stops the success box.
        /// </summary>
        private void SaveDocument(EventArgs e)
        {
            bool success = true;
            string fileName = null;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog() { Description = "Zvoľte adresár pre uloženie zobrazeného dokumentu" })
            {
                if (dialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                {
                    try
                    {
                        // Matching here is case-sensitive and has four branches, unlike the tree
                        // labels. A type "application/PDF" is labeled PDF in the tree but reaches
                        // the unsupported branch here.
                        if (this._selectedDocument.MimeType.Contains("xml"))
                        {
                            // Replace removes ".xml" anywhere in the ID before one is appended:
                            // "a.xml" gives "a.xml", and a renamed "a.xml_2" gives "a_2.xml".
                            fileName = this._selectedDocument.ID.Replace(".xml",string.Empty) + ".xml";
                            // Text Data is preferred and is written in File.WriteAllText's default
                            // UTF-8. Otherwise ByteData is written as it is.
                            if (this._selectedDocument.Data != null)
                            {
                                File.WriteAllText(GetTargetPath(dialog.SelectedPath, fileName), this._selectedDocument.Data);
                            }
                            else
                            {
                                File.WriteAllBytes(GetTargetPath(dialog.SelectedPath, fileName), this._selectedDocument.ByteData);
                            }
                        }
                        else if (this._selectedDocument.MimeType.Contains("pdf"))
                        {
                            fileName = this._selectedDocument.ID.Replace(".pdf", string.Empty) + ".pdf";
                            // For PDF the order is reversed: ByteData first, else Data is decoded
                            // from Base64, which throws FormatException on text that is not
                            // Base64.
                            if (this._selectedDocument.ByteData == null)
                            {
                                File.WriteAllBytes(GetTargetPath(dialog.SelectedPath, fileName), Convert.FromBase64String(this._selectedDocument.Data));
                            }
                            else
                            {
                                File.WriteAllBytes(GetTargetPath(dialog.SelectedPath, fileName), this._selectedDocument.ByteData);
                            }
                        }
                        else if (this._selectedDocument.MimeType.Contains("text"))
                        {
                            // The extension is always appended, so an ID "notes.txt" is saved as
                            // "notes.txt.txt".
                            fileName = this._selectedDocument.ID + ".txt";
                            if (this._selectedDocument.Data != null)
                            {
                                File.WriteAllText(GetTargetPath(dialog.SelectedPath, fileName), this._selectedDocument.Data);
                            }
                            else
                            {
                                File.WriteAllBytes(GetTargetPath(dialog.SelectedPath, fileName), this._selectedDocument.ByteData);
                            }
                        }
                        else if (this._selectedDocument.MimeType.Contains("png"))
                        {
                            // PNG is written from ByteData only.
                            fileName = this._selectedDocument.ID + ".png";
                                File.WriteAllBytes(GetTargetPath(dialog.SelectedPath, fileName), this._selectedDocument.ByteData);
                        }
                        else
                        {
                            // Thrown so the catch block reports the unsupported type like any
                            // other failure.
                            throw new Exception("Nepodporovaný typ dokumentu");
                        }
                    }
                    catch(Exception ex)
                    {
                        success = false;
                        MessageBox.Show($"Chyba pri ukladaní: {ex.Message}","Chyba",MessageBoxButtons.OK,MessageBoxIcon.Error);   
                    }

                    // The success box names the file built above and appears only when nothing
                    // threw.
                    if (success)
                    {
                        MessageBox.Show($"Dokument {fileName} bol uložený", "Uloženie dokumentu", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }


        }

        /// <summary>
        /// Resolves fileName inside folder and throws unless the result stays within it. With
        /// folder C:\Out, "x.xml" gives C:\Out\x.xml, while "..\x.xml" resolves to C:\x.xml and is
        /// rejected. A rooted fileName replaces the folder in Path.Combine and fails the same
        /// check.
        /// </summary>
        private static string GetTargetPath(string folder, string fileName)
        {
            string basePath = Path.GetFullPath(folder);
            // The trailing separator keeps a sibling folder such as C:\Out2 from passing the check
            // for C:\Out. The comparison ignores case.
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Neplatný názov súboru");
            }
            return fullPath;
        }


        #endregion


    }
}
