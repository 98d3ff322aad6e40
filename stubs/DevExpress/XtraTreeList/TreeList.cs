// Stand-in for DevExpress.XtraTreeList (DevExpress WinForms, not served): the tree list with unbound
// nodes and columns, its hit test and its node menu, over a plain WinForms TreeView. A node shows
// the value of its first column; the other column values are kept for the caller. A right click
// on a node raises PopupMenuShowing and shows the items the handler adds as a context menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum TreeListViewStyle
    {
        Default,
        TreeList,
        TreeView
    }

    public enum HitInfoType
    {
        None,
        Cell
    }

    public class TreeList : TreeView, ISupportInitialize
    {
        public TreeList()
        {
            HideSelection = false;
        }

        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListViewStyle ViewStyle { get; set; }

        /// <summary>The node images, shown through the tree's image list.</summary>
        public new ImageList StateImageList
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public new TreeListNodes Nodes
        {
            get { return new TreeListNodes(base.Nodes); }
        }

        public TreeListNode FocusedNode
        {
            get { return SelectedNode as TreeListNode; }
            set { SelectedNode = value; }
        }

        public List<TreeListNode> Selection
        {
            // A new list holding at most the focused node; adding to it selects nothing, unlike
            // DevExpress's Selection.
            get { return FocusedNode == null ? new List<TreeListNode>() : new List<TreeListNode> { FocusedNode }; }
        }

        public void BeginInit() { }

        public void EndInit() { }

        public void BeginUnboundLoad()
        {
            BeginUpdate();
        }

        public void EndUnboundLoad()
        {
            EndUpdate();
        }

        public void ClearNodes()
        {
            base.Nodes.Clear();
        }

        /// <summary>Adds a node with the column values (an object[]) under the parent, or at the top for null.</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode((object[])nodeData);
            (parentNode == null ? base.Nodes : parentNode.Nodes).Add(node);
            return node;
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeViewHitTestInfo hit = HitTest(pt);
            // A hit on the expand button or indent gives None here; DevExpress reports those parts
            // by name.
            bool cell = hit.Node != null && (hit.Location == TreeViewHitTestLocations.Label || hit.Location == TreeViewHitTestLocations.Image
                || hit.Location == TreeViewHitTestLocations.StateImage || hit.Location == TreeViewHitTestLocations.RightOfLabel);
            return new TreeListHitInfo(cell ? HitInfoType.Cell : HitInfoType.None, hit.Node as TreeListNode);
        }

        /// <summary>A click with any button focuses the node under the mouse.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            TreeNode node = GetNodeAt(e.Location);
            if (node != null)
            {
                SelectedNode = node;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Raised only on a right click while a node is focused; DevExpress also raises it for
            // column and footer menus.
            if (e.Button != MouseButtons.Right || FocusedNode == null || PopupMenuShowing == null)
            {
                return;
            }
            PopupMenuShowingEventArgs args = new PopupMenuShowingEventArgs(new TreeListNodeMenu(this), e.Location);
            PopupMenuShowing(this, args);
            if (!args.Allow || args.Menu.Items.Count == 0)
            {
                return;
            }
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in args.Menu.Items)
            {
                DXMenuItem menuItem = item;
                ToolStripItem stripItem = strip.Items.Add(menuItem.Caption);
                stripItem.Enabled = menuItem.Enabled;
                stripItem.Click += (sender, ev) => menuItem.PerformClick();
            }
            strip.Show(this, e.Location);
        }
    }

    public class TreeListNodes
    {
        private readonly TreeNodeCollection nodes;

        internal TreeListNodes(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return (TreeListNode)nodes[index]; }
        }
    }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType hitInfoType, TreeListNode node)
        {
            HitInfoType = hitInfoType;
            Node = node;
        }

        public HitInfoType HitInfoType { get; }
        public TreeListNode Node { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListMenu menu, Point point)
        {
            Menu = menu;
            Point = point;
        }

        public TreeListMenu Menu { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowExpandCollapseItems { get; set; } = true;
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        private readonly object[] values;

        internal TreeListNode(object[] values)
        {
            this.values = values ?? new object[0];
            Text = this.values.Length > 0 ? Convert.ToString(this.values[0]) : string.Empty;
        }

        /// <summary>The node's value in the column, or null where the node has none.</summary>
        public object this[object columnID]
        {
            get
            {
                // A field name or an index throws InvalidCastException here, where DevExpress also
                // accepts those.
                int index = ((TreeListColumn)columnID).AbsoluteIndex;
                return index >= 0 && index < values.Length ? values[index] : null;
            }
        }

        /// <summary>Shown through the tree's image list.</summary>
        public new int StateImageIndex
        {
            get { return ImageIndex; }
            set { ImageIndex = value; SelectedImageIndex = value; }
        }

        public bool HasChildren { get; set; }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string FieldName { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int AbsoluteIndex { get; internal set; } = -1;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnEditForm OptionsEditForm { get; } = new OptionsColumnEditForm();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        /// <summary>
        /// Only AddRange sets AbsoluteIndex; a column added with Add stays at -1 and reads null on
        /// every node, unlike DevExpress.
        /// </summary>
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                column.AbsoluteIndex = Count;
                Add(column);
            }
        }
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
        public DefaultBoolean Printable { get; set; } = DefaultBoolean.Default;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
    }

    public class OptionsColumnEditForm
    {
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool ShowEmptyDateFilter { get; set; } = true;
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    public class TreeListMenu
    {
        public TreeListMenu(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; }
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }

    public class TreeListNodeMenu : TreeListMenu
    {
        public TreeListNodeMenu(TreeList treeList) : base(treeList) { }
    }
}
