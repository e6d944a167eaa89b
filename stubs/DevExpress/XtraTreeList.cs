// Stand-in for DevExpress.XtraTreeList (+ .Nodes, .Columns, .Data): holds only the
// members this project calls. A TreeList is a TreeView whose nodes carry the values of their
// data record: bound (DataSource with KeyFieldName/ParentFieldName), virtual (the
// VirtualTreeGet* events) or filled by AppendNode. Each node shows its first visible column, after
// the images of its visible picture and colour columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        internal object Record;
        internal object[] Values;
        internal bool ChildrenLoaded = true;

        public TreeListNode() { Nodes = new TreeListNodes(base.Nodes); }

        public new TreeListNodes Nodes { get; private set; }
        public TreeListNode ParentNode { get { return Parent as TreeListNode; } }
        public TreeList TreeList { get { return TreeView as TreeList; } }
        public int Id { get; internal set; }
        public bool HasChildren { get { return base.Nodes.Count > 0 || !ChildrenLoaded; } }

        public bool Expanded
        {
            get { return IsExpanded; }
            set { if (value) Expand(); else Collapse(); }
        }

        public bool Selected { get { return IsSelected; } }

        /// <summary>
        /// Only Checked and Unchecked exist in this stub: setting Indeterminate unchecks the node,
        /// and the getter never returns Indeterminate, while DevExpress nodes keep an Indeterminate
        /// state.
        /// </summary>
        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value == CheckState.Checked; }
        }

        public object GetValue(object column)
        {
            TreeList tree = TreeList;
            TreeListColumn col = column as TreeListColumn;
            if (col == null && tree != null)
                col = column is int ? tree.Columns[(int)column] : tree.Columns.ColumnByFieldName(Convert.ToString(column));
            if (tree != null && col != null) return tree.GetNodeValue(this, col);
            return column is string ? TreeList.ValueOf(Record, (string)column) : null;
        }

        public void SetValue(object column, object value)
        {
            TreeList tree = TreeList;
            TreeListColumn col = column as TreeListColumn ?? (tree == null ? null : tree.Columns.ColumnByFieldName(Convert.ToString(column)));
            if (col == null) return;
            if (Values != null && col.AbsoluteIndex >= 0 && col.AbsoluteIndex < Values.Length) Values[col.AbsoluteIndex] = value;
            else if (Record != null)
            {
                PropertyDescriptor p = TypeDescriptor.GetProperties(Record).Find(col.FieldName, true);
                if (p != null && !p.IsReadOnly) p.SetValue(Record, value);
            }
            if (tree != null) tree.UpdateNodeText(this);
        }

        public object this[object column]
        {
            get { return GetValue(column); }
            set { SetValue(column, value); }
        }

        public void ExpandAll() { base.ExpandAll(); }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeNodeCollection nodes;
        internal TreeListNodes(TreeNodeCollection nodes) { this.nodes = nodes; }

        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return (TreeListNode)nodes[index]; } }
        public TreeListNode FirstNode { get { return nodes.Count > 0 ? (TreeListNode)nodes[0] : null; } }
        public TreeListNode LastNode { get { return nodes.Count > 0 ? (TreeListNode)nodes[nodes.Count - 1] : null; } }
        public void Add(TreeListNode node) { nodes.Add(node); }
        public void Remove(TreeListNode node) { nodes.Remove(node); }
        public void Clear() { nodes.Clear(); }
        public int IndexOf(TreeListNode node) { return nodes.IndexOf(node); }
        public IEnumerator<TreeListNode> GetEnumerator() { return nodes.Cast<TreeListNode>().ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>
    /// These options are only stored in this stub and change no behaviour, unlike DevExpress, where
    /// AllowSort, AllowMove and AllowSize govern sorting, moving and resizing the column from its
    /// header.
    /// </summary>
    public class TreeListOptionsColumn
    {
        public TreeListOptionsColumn() { AllowEdit = true; AllowFocus = true; AllowMove = true; AllowSort = true; AllowSize = true; ShowInCustomizationForm = true; }
        public bool AllowEdit { get; set; }
        public bool AllowFocus { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowSort { get; set; }
        public bool AllowSize { get; set; }
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; }
        public bool AllowMoveToCustomizationForm { get; set; } = true;
    }

    public class TreeListColumn : Component
    {
        private bool visible;
        private int visibleIndex = -1;

        public TreeListColumn()
        {
            OptionsColumn = new TreeListOptionsColumn();
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
            Format = new FormatInfo();
            Caption = "";
            FieldName = "";
            Width = 75;
        }

        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        /// <summary>
        /// Width, MinWidth, SortIndex and SortOrder are only stored; this stub shows no column grid
        /// and keeps nodes in record order, while DevExpress sizes its columns by these widths and
        /// sorts nodes by the sort settings.
        /// </summary>
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public int SortIndex { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public Data.UnboundColumnType UnboundType { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public FormatInfo Format { get; private set; }
        public object Tag { get; set; }
        public TreeList TreeList { get; internal set; }
        public int AbsoluteIndex { get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value && visibleIndex < 0 && TreeList != null) visibleIndex = TreeList.Columns.Count(c => c.visible && c != this);
                if (!value) visibleIndex = -1;
            }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; visible = value >= 0; }
        }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> items = new List<TreeListColumn>();
        private readonly TreeList tree;
        internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }

        public int Count { get { return items.Count; } }
        public TreeListColumn this[int index] { get { return index >= 0 && index < items.Count ? items[index] : null; } }
        public TreeListColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }
        public void Add(TreeListColumn column) { column.TreeList = tree; items.Add(column); }
        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public void Remove(TreeListColumn column) { items.Remove(column); }
        public void Clear() { items.Clear(); }
        public int IndexOf(TreeListColumn column) { return items.IndexOf(column); }
        public TreeListColumn ColumnByFieldName(string fieldName) { return items.FirstOrDefault(c => c.FieldName == fieldName); }
        public TreeListColumn ColumnByName(string name) { return items.FirstOrDefault(c => c.Name == name); }
        public IEnumerator<TreeListColumn> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum LineStyle { None, Percent50, Solid, Dark, Light, Wide, Large }
    public enum HitInfoType { None, Cell, Button, Column, ColumnPanel, Empty, StateImage, SelectImage, RowIndicator, Row }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; private set; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node, int imageIndex) : base(node) { NodeImageIndex = imageIndex; }
        public int NodeImageIndex { get; set; }
    }
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; set; }
    }
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node)
        {
            Column = column; Appearance = appearance;
        }
        public TreeListColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public Graphics Graphics { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public AppearanceObject Appearance { get; internal set; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class CustomDrawNodeIndentEventArgs : EventArgs
    {
        public TreeListNode Node { get; internal set; }
        public Graphics Graphics { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeIndentEventHandler(object sender, CustomDrawNodeIndentEventArgs e);

    public class AfterDragNodeEventArgs : NodeEventArgs
    {
        public AfterDragNodeEventArgs(TreeListNode node, TreeListNode oldParent) : base(node) { OldParent = oldParent; }
        public TreeListNode OldParent { get; private set; }
    }
    public delegate void AfterDragNodeEventHandler(object sender, AfterDragNodeEventArgs e);

    public class CalcNodeDragImageIndexEventArgs : NodeEventArgs
    {
        public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point pt, DragEventArgs dragArgs) : base(node) { PtClient = pt; DragArgs = dragArgs; }
        public Point PtClient { get; private set; }
        public DragEventArgs DragArgs { get; private set; }
        public int ImageIndex { get; set; }
    }
    public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);

    public class VirtualTreeGetChildNodesInfo : EventArgs
    {
        public VirtualTreeGetChildNodesInfo(object node) { Node = node; }
        public object Node { get; private set; }
        public IList Children { get; set; }
    }
    public delegate void VirtualTreeGetChildNodesEventHandler(object sender, VirtualTreeGetChildNodesInfo e);

    public class VirtualTreeGetCellValueInfo : EventArgs
    {
        public VirtualTreeGetCellValueInfo(object node, TreeListColumn column) { Node = node; Column = column; }
        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object CellData { get; set; }
    }
    public delegate void VirtualTreeGetCellValueEventHandler(object sender, VirtualTreeGetCellValueInfo e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; }
        public Point MousePoint { get; internal set; }
    }

    /// <summary>
    /// This stub only stores these flags and its drawing never reads them; for example,
    /// ShowCheckBoxes shows no check boxes here, while DevExpress shows a check box on each node
    /// when it is set.
    /// </summary>
    public class TreeListOptionsView
    {
        public TreeListOptionsView() { ShowButtons = true; ShowColumns = true; ShowHorzLines = true; ShowVertLines = true; ShowIndicator = true; ShowRoot = true; ShowFocusedFrame = true; }
        public bool ShowButtons { get; set; }
        public bool ShowCheckBoxes { get; set; }
        public bool ShowColumns { get; set; }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowRoot { get; set; }
        public bool ShowVertLines { get; set; }
    }

    public class TreeListOptionsBehavior
    {
        public TreeListOptionsBehavior() { Editable = true; KeepSelectedOnClick = true; }
        public bool Editable { get; set; }
        public bool DragNodes { get; set; }
        public bool ImmediateEditor { get; set; }
        public bool KeepSelectedOnClick { get; set; }
        public bool PopulateServiceColumns { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public TreeListOptionsSelection() { EnableAppearanceFocusedCell = true; }
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool EnableAppearanceFocusedRow { get; set; }
        /// <summary>
        /// MultiSelect is only stored; the underlying TreeView selects a single node, whereas
        /// DevExpress lets several nodes be selected when this is set.
        /// </summary>
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public class TreeListAppearanceCollection
    {
        public TreeListAppearanceCollection()
        {
            FocusedCell = new AppearanceObject(); FocusedRow = new AppearanceObject(); Row = new AppearanceObject();
            SelectedRow = new AppearanceObject(); HideSelectionRow = new AppearanceObject(); Empty = new AppearanceObject();
        }
        public AppearanceObject FocusedCell { get; private set; }
        public AppearanceObject FocusedRow { get; private set; }
        public AppearanceObject Row { get; private set; }
        public AppearanceObject SelectedRow { get; private set; }
        public AppearanceObject HideSelectionRow { get; private set; }
        public AppearanceObject Empty { get; private set; }
    }

    public class TreeList : TreeView, ISupportInitialize
    {
        private object dataSource;
        private int lastId;
        private TreeListNode focused;
        private TreeListNode kept;
        private int unboundLoad;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            RepositoryItems = new List<RepositoryItem>();
            OptionsView = new TreeListOptionsView();
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsSelection = new TreeListOptionsSelection();
            Appearance = new TreeListAppearanceCollection();
            Nodes = new TreeListNodes(base.Nodes);
            HideSelection = false;
        }

        public TreeListColumnCollection Columns { get; private set; }
        public new TreeListNodes Nodes { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListAppearanceCollection Appearance { get; private set; }
        /// <summary>
        /// TreeLineStyle, BorderStyle and SelectImageList are only stored in this stub; DevExpress
        /// draws its tree lines and border by them and takes node select images from
        /// SelectImageList.
        /// </summary>
        public LineStyle TreeLineStyle { get; set; }
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public object RootValue { get; set; }
        public object SelectImageList { get; set; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public new event NodeEventHandler AfterExpand;
        public new event NodeEventHandler AfterCollapse;
        public event NodeEventHandler AfterCheckNode;
        public event GetStateImageEventHandler GetStateImage;
        public event GetStateImageEventHandler GetSelectImage;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        /// <summary>
        /// NodeCellStyle, CustomDrawNodeCell, CustomDrawNodeIndent and GetSelectImage are never
        /// raised in this stub, while DevExpress raises them as it paints nodes and their images.
        /// </summary>
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeIndentEventHandler CustomDrawNodeIndent;
        public event AfterDragNodeEventHandler AfterDragNode;
        public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex;
        public event VirtualTreeGetChildNodesEventHandler VirtualTreeGetChildNodes;
        public event VirtualTreeGetCellValueEventHandler VirtualTreeGetCellValue;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Without its window (a closed dialog's tree) Mono's TreeView gives the node selected before
        /// the window was made, so the node focused last is kept for that time.
        /// </summary>
        public TreeListNode FocusedNode
        {
            get { return IsHandleCreated ? SelectedNode as TreeListNode : kept; }
            set { kept = value; SelectedNode = value; }
        }

        /// <summary>
        /// The getter always gives the first visible column and the setter ignores its value,
        /// unlike DevExpress, where setting FocusedColumn moves the focus to that column.
        /// </summary>
        public TreeListColumn FocusedColumn
        {
            get { return VisibleColumns.FirstOrDefault(); }
            set { }
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            TreeListNode old = focused;
            focused = kept = e.Node as TreeListNode;
            if (old != focused && FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(old, focused));
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            TreeListNode node = e.Node as TreeListNode;
            if (node != null && !node.ChildrenLoaded) LoadVirtualChildren(node);
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (AfterExpand != null) AfterExpand(this, new NodeEventArgs(e.Node as TreeListNode));
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (AfterCollapse != null) AfterCollapse(this, new NodeEventArgs(e.Node as TreeListNode));
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (AfterCheckNode != null) AfterCheckNode(this, new NodeEventArgs(e.Node as TreeListNode));
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (OptionsBehavior.DragNodes && e.Item is TreeListNode) DoDragDrop(e.Item, DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (OptionsBehavior.DragNodes && e.Data.GetDataPresent(typeof(TreeListNode))) e.Effect = DragDropEffects.Move;
            TreeListNode target = CalcHitInfo(PointToClient(new Point(e.X, e.Y))).Node;
            if (CalcNodeDragImageIndex != null) CalcNodeDragImageIndex(this, new CalcNodeDragImageIndexEventArgs(target, PointToClient(new Point(e.X, e.Y)), e));
        }

        /// <summary>Moves a dragged node under the node it is dropped on (or to the root).</summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (!OptionsBehavior.DragNodes) return;
            TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
            if (node == null || node.TreeView != this) return;
            TreeListNode target = CalcHitInfo(PointToClient(new Point(e.X, e.Y))).Node;
            for (TreeListNode t = target; t != null; t = t.ParentNode) if (t == node) return;
            TreeListNode oldParent = node.ParentNode;
            node.Remove();
            if (target == null) base.Nodes.Add(node); else target.Nodes.Add(node);
            if (node.Record != null && !string.IsNullOrEmpty(ParentFieldName))
            {
                PropertyDescriptor p = TypeDescriptor.GetProperties(node.Record).Find(ParentFieldName, true);
                if (p != null && !p.IsReadOnly) p.SetValue(node.Record, target == null ? RootValue : ValueOf(target.Record, KeyFieldName));
            }
            if (AfterDragNode != null) AfterDragNode(this, new AfterDragNodeEventArgs(node, oldParent));
        }

        public List<TreeListColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); }
        }

        /// <summary>A bound list that tells of its changes (an added, removed or changed record) shows them at once.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                IBindingList old = dataSource as IBindingList;
                if (old != null) old.ListChanged -= OnListChanged;
                dataSource = value;
                IBindingList list = value as IBindingList;
                if (list != null) list.ListChanged += OnListChanged;
                RefreshDataSource();
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) { RefreshDataSource(); }

        internal static object ValueOf(object record, string field)
        {
            if (record == null || string.IsNullOrEmpty(field)) return null;
            PropertyDescriptor p = TypeDescriptor.GetProperties(record).Find(field, true);
            object v = p == null ? null : p.GetValue(record);
            return v is DBNull ? null : v;
        }

        /// <summary>The data record behind a node (bound or virtual), or null.</summary>
        public object GetDataRecordByNode(TreeListNode node) { return node == null ? null : node.Record; }

        public TreeListNode FindNodeByKeyID(object keyID)
        {
            return AllNodes().FirstOrDefault(n => Equals(ValueOf(n.Record, KeyFieldName), keyID) || (n.Record == null && Equals(n.GetValue(KeyFieldName), keyID)));
        }

        public TreeListNode FindNodeByFieldValue(string fieldName, object cellValue)
        {
            return AllNodes().FirstOrDefault(n => Equals(n.GetValue(fieldName), cellValue));
        }

        public TreeListNode FindNodeByID(int nodeID) { return AllNodes().FirstOrDefault(n => n.Id == nodeID); }

        internal IEnumerable<TreeListNode> AllNodes()
        {
            var stack = new Stack<TreeListNode>(Nodes.Reverse());
            while (stack.Count > 0)
            {
                TreeListNode n = stack.Pop();
                yield return n;
                foreach (TreeListNode c in n.Nodes.Reverse()) stack.Push(c);
            }
        }

        /// <summary>
        /// Expands every node, loading the children of virtual nodes first, as the control does.
        /// (The TreeView's ExpandAll keeps the selection; expanding node by node before the
        /// handle exists loses it under Mono once the window closes.)
        /// </summary>
        public new void ExpandAll()
        {
            var pending = new Stack<TreeListNode>(Nodes);
            while (pending.Count > 0)
            {
                TreeListNode n = pending.Pop();
                if (!n.ChildrenLoaded) LoadVirtualChildren(n);
                foreach (TreeListNode c in n.Nodes) pending.Push(c);
            }
            base.ExpandAll();
        }

        public new void CollapseAll() { base.CollapseAll(); }

        public void BeginUnboundLoad() { unboundLoad++; BeginUpdate(); }
        public void EndUnboundLoad() { if (unboundLoad > 0) { unboundLoad--; EndUpdate(); } }
        public void ClearNodes() { base.Nodes.Clear(); }

        /// <summary>Adds a node with the given column values under parentNode (null: at the root).</summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNode node = new TreeListNode { Id = lastId++, Values = nodeData as object[], Record = nodeData is object[] ? null : nodeData };
            if (parentNode == null) base.Nodes.Add(node); else parentNode.Nodes.Add(node);
            UpdateNodeText(node);
            return node;
        }

        public TreeListNode AppendNode(object nodeData, int parentNodeId) { return AppendNode(nodeData, FindNodeByID(parentNodeId)); }

        public void DeleteNode(TreeListNode node) { if (node != null) node.Remove(); }

        /// <summary>Builds the nodes anew from the data source, keeping the focused record (and, of a bound tree, the expanded ones).</summary>
        public void RefreshDataSource()
        {
            object focusedRecord = FocusedNode == null ? null : FocusedNode.Record;
            var expanded = new HashSet<object>(AllNodes().Where(n => n.IsExpanded && n.Record != null).Select(RecordKey));
            BeginUpdate();
            try
            {
                base.Nodes.Clear();
                lastId = 0;
                if (VirtualTreeGetChildNodes != null && dataSource != null)
                {
                    var info = new VirtualTreeGetChildNodesInfo(dataSource);
                    VirtualTreeGetChildNodes(this, info);
                    if (info.Children != null) foreach (object child in info.Children) AddVirtualNode(base.Nodes, child);
                }
                else
                {
                    IEnumerable rows = dataSource is IListSource ? ((IListSource)dataSource).GetList() : dataSource as IEnumerable;
                    if (rows != null) Build(rows.Cast<object>().ToList(), expanded);
                }
            }
            finally { EndUpdate(); }
            if (focusedRecord != null) FocusedNode = AllNodes().FirstOrDefault(n => Equals(n.Record, focusedRecord));
        }

        /// <summary>A record's key value (the record itself where it has none).</summary>
        private object RecordKey(TreeListNode node) { return ValueOf(node.Record, KeyFieldName) ?? node.Record; }

        private void Build(List<object> records, HashSet<object> expanded)
        {
            var byKey = new Dictionary<object, TreeListNode>();
            var nodes = new List<TreeListNode>();
            foreach (object record in records)
            {
                TreeListNode node = new TreeListNode { Id = lastId++, Record = record };
                // Still without children and outside the tree, the node takes the state without expand
                // events and without making the tree's window (Mono's Expand of a node in the tree does).
                if (expanded.Contains(RecordKey(node))) node.Expand();
                nodes.Add(node);
                object key = ValueOf(record, KeyFieldName);
                if (key != null && !byKey.ContainsKey(key)) byKey.Add(key, node);
            }
            foreach (TreeListNode node in nodes)
            {
                object parentKey = ValueOf(node.Record, ParentFieldName);
                TreeListNode parent;
                if (parentKey != null && !Equals(parentKey, RootValue) && byKey.TryGetValue(parentKey, out parent) && parent != node)
                    parent.Nodes.Add(node);
                else
                    base.Nodes.Add(node);
            }
            foreach (TreeListNode node in nodes) UpdateNodeText(node);
        }

        private void AddVirtualNode(TreeNodeCollection into, object record)
        {
            TreeListNode node = new TreeListNode { Id = lastId++, Record = record, ChildrenLoaded = false };
            into.Add(node);
            node.Nodes.Add(new TreeListNode());
            UpdateNodeText(node);
        }

        private void LoadVirtualChildren(TreeListNode node)
        {
            node.ChildrenLoaded = true;
            node.Nodes.Clear();
            if (VirtualTreeGetChildNodes == null) return;
            var info = new VirtualTreeGetChildNodesInfo(node.Record);
            VirtualTreeGetChildNodes(this, info);
            if (info.Children != null) foreach (object child in info.Children) AddVirtualNode(((TreeNode)node).Nodes, child);
        }

        /// <summary>The node's value in a column: its own values, the virtual tree's or the record's.</summary>
        internal object GetNodeValue(TreeListNode node, TreeListColumn column)
        {
            // The placeholder under an unexpanded virtual node stands for no record and has no value.
            if (node.Record == null && node.Values == null) return null;
            if (node.Values != null)
            {
                int i = column.AbsoluteIndex;
                return i >= 0 && i < node.Values.Length ? node.Values[i] : null;
            }
            if (VirtualTreeGetCellValue != null)
            {
                var info = new VirtualTreeGetCellValueInfo(node.Record, column);
                VirtualTreeGetCellValue(this, info);
                return info.CellData;
            }
            return ValueOf(node.Record, column.FieldName);
        }

        /// <summary>The text shown for a node: the display value of the first visible column.</summary>
        internal void UpdateNodeText(TreeListNode node)
        {
            if (node.Record == null && node.Values == null) return;
            // Only this one column's value becomes the node's text; the other visible columns are
            // not shown, whereas DevExpress shows each visible column as its own cell.
            TreeListColumn column = VisibleColumns.FirstOrDefault() ?? Columns.FirstOrDefault();
            if (column == null) return;
            var e = new GetNodeDisplayValueEventArgs(node, column, GetNodeValue(node, column));
            if (GetNodeDisplayValue != null) GetNodeDisplayValue(this, e);
            node.Text = Convert.ToString(e.Value);
            // The visible picture and colour columns show before the text: a picture's image, a colour's swatch.
            TreeListColumn[] pictures = VisibleColumns.Where(c => c.ColumnEdit is RepositoryItemPictureEdit || c.ColumnEdit is RepositoryItemColorEdit).ToArray();
            if (pictures.Length > 0)
            {
                if (ImageList == null) ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(18 * pictures.Length, 16) };
                Bitmap image = new Bitmap(ImageList.ImageSize.Width, 16);
                using (Graphics g = Graphics.FromImage(image))
                    for (int i = 0; i < pictures.Length; i++)
                    {
                        object value = GetNodeValue(node, pictures[i]);
                        if (value is Image) g.DrawImage((Image)value, new Rectangle(18 * i, 0, 16, 16));
                        if (value is Color) using (Brush brush = new SolidBrush((Color)value)) g.FillRectangle(brush, 18 * i + 2, 2, 12, 12);
                    }
                ImageList.Images.RemoveByKey(node.Id.ToString());
                ImageList.Images.Add(node.Id.ToString(), image);
                node.ImageKey = node.SelectedImageKey = node.Id.ToString();
            }
            if (GetStateImage != null)
            {
                var s = new GetStateImageEventArgs(node, -1);
                GetStateImage(this, s);
                if (s.NodeImageIndex >= 0 && ImageList == null && StateImageList != null)
                {
                    node.ImageIndex = s.NodeImageIndex;
                    node.SelectedImageIndex = s.NodeImageIndex;
                }
            }
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeViewHitTestInfo hit = HitTest(pt);
            var info = new TreeListHitInfo { MousePoint = pt, Node = hit.Node as TreeListNode };
            switch (hit.Location)
            {
                case TreeViewHitTestLocations.Label:
                case TreeViewHitTestLocations.RightOfLabel:
                    // Column is always the first visible column here, whatever the point, unlike
                    // DevExpress, which reports the column actually under the point.
                    info.HitInfoType = HitInfoType.Cell; info.Column = VisibleColumns.FirstOrDefault(); break;
                case TreeViewHitTestLocations.PlusMinus: info.HitInfoType = HitInfoType.Button; break;
                case TreeViewHitTestLocations.Image: info.HitInfoType = HitInfoType.SelectImage; break;
                case TreeViewHitTestLocations.StateImage: info.HitInfoType = HitInfoType.StateImage; break;
                default: info.HitInfoType = info.Node != null ? HitInfoType.Row : HitInfoType.Empty; break;
            }
            return info;
        }

        /// <summary>
        /// All three do nothing in this stub; in DevExpress, PostEditor saves the active cell
        /// editor's value, CloseEditor closes that editor, and BestFitColumns resizes the columns
        /// to fit their content.
        /// </summary>
        public void PostEditor() { }
        public void CloseEditor() { }
        public void BestFitColumns() { }
    }
}
