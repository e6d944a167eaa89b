/*
 * Provides a popup editor for FolderItem values in a grid, together with its painter, view info
 * and repository item. The painter draws a folder image of the row's FolderItem into the cell. The
 * display text turns a Guid edit value into a comma-separated list of folder names. The repository
 * item builds the popup when it is loaded: it creates the container, builds a two-column folder
 * tree into it, and then binds folders that have create rights. Before each popup it stores the
 * focused grid row's FolderItem. It gives each folder owner a colour, which paints that owner's
 * indents in the tree.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

using BLL;
using BLL.Trace;

namespace UIControls.Editors {
    /// <summary>
    /// Summary description for FolderPopupEdit.
    /// </summary>
    public class FolderPopupEdit : PopupContainerEdit {
        /// <summary>
        /// Runs the repository item's registration once, before this editor class is first used.
        /// </summary>
        static FolderPopupEdit() {
            RepositoryItemFolderPopupEdit.RegisterFolderPopupEdit();
        }

        /// <summary>
        /// Content serialization makes the designer write out the nested settings; the "as" cast
        /// gives null for settings of another type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemFolderPopupEdit Properties {
            get { return base.Properties as RepositoryItemFolderPopupEdit; }
        }

        /// <summary>
        /// Matches the name under which RegisterFolderPopupEdit adds the editor.
        /// </summary>
        public override string EditorTypeName { get { return "FolderPopupEdit"; } }
    }

    public class FolderPopupEditPainter : ButtonEditPainter {
        protected override void DrawContent(ControlGraphicsInfoArgs info) {
            base.DrawContent(info);

            // The bounds are filled only in the Normal and Hot states; in other states the base
            // drawing is left as it is.
            if (info.ViewInfo.State == DevExpress.Utils.Drawing.ObjectState.Normal || info.ViewInfo.State == DevExpress.Utils.Drawing.ObjectState.Hot)
                info.ViewInfo.PaintAppearance.FillRectangle(info.Cache, info.Bounds);

            FolderPopupEditViewInfo vi = (FolderPopupEditViewInfo)info.ViewInfo;
            // Only a cell drawn inside a grid has a GridCellInfo in Tag; a standalone editor stops
            // here.
            if (vi.Tag == null || !(vi.Tag is DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)) return;

            int rowhandle = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)vi.Tag).RowHandle;
            // The column's GridView maps the row handle to its bound object; rows that are not
            // FolderItem give null and nothing more is drawn.
            FolderItem fi = ((DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)vi.Tag).ColumnInfo.Column.View).GetRow(rowhandle) as FolderItem;
            if (fi == null) return;         

            // The image is sized to the cell bounds, so the unscaled draw at the top-left corner
            // fills the cell exactly.
            Image folderImage = fi.GetFolderImagesAndTexts(info.Bounds.Width, info.Bounds.Height,
                info.ViewInfo.Appearance.Font, info.ViewInfo.PaintAppearance.BackColor);

            info.Graphics.DrawImageUnscaled(folderImage, info.Bounds.Location);
        }
    }

    /// <summary>
    /// Contains calculated metrics for a FolderPopupEdit object.
    /// </summary>
    public class FolderPopupEditViewInfo : PopupContainerEditViewInfo {
        // Fields.
        private RepositoryItemFolderPopupEdit repositoryItem = null;

        // Constructor.
        public FolderPopupEditViewInfo(RepositoryItem item) : base(item) { }

        // Properties.
        public RepositoryItemFolderPopupEdit RepositoryItem {
            // The cast runs once and is kept; an Item of another type throws InvalidCastException.
            get {
                if (repositoryItem == null)
                    repositoryItem = (RepositoryItemFolderPopupEdit)this.Item;
                return repositoryItem;
            }
        }
    }

    [UserRepositoryItem("RegisterFolderPopupEdit")]
    public partial class RepositoryItemFolderPopupEdit : RepositoryItemPopupContainerEdit {
        // Fields.
        public const string FolderPopupEditName = "FolderPopupEdit";
        /// <summary>
        /// The FolderItem of the grid row that was focused when the popup last opened; changing it
        /// raises OnPropertiesChanged.
        /// </summary>
        private FolderItem folderItem;
        IEnumerable<Folder> folders;
        /// <summary>
        /// Maps each owner id, as a string, to its indent colour; the Folders setter rebuilds it
        /// every time it is assigned.
        /// </summary>
        Dictionary<string, Color> ownerIdColors;
        /// <summary>
        /// Stays null until OnLoaded calls CreateControls, so code that uses it must check for
        /// null.
        /// </summary>
        TreeList treeList;

        private TreeListColumn nameCol = new TreeListColumn();
        private TreeListColumn checkCol = new TreeListColumn();
        private RepositoryItemCheckEdit checkEdit = new RepositoryItemCheckEdit();

        private int oneIndentWidth = -1;

        public RepositoryItemFolderPopupEdit() {
            // Each popup first reads the focused grid row, so the tree works on the FolderItem
            // being edited.
            this.QueryPopUp += new System.ComponentModel.CancelEventHandler(RepositoryItemFolderPopupEdit_QueryPopUp);
        }

        void RepositoryItemFolderPopupEdit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The casts assume the editor sits directly in a GridControl; any failure is only
            // traced, the popup still opens and the previous FolderItem is kept.
            try
            {
                FolderPopupEdit folderPopupEdit = (FolderPopupEdit)sender;
                GridControl gridControl = (GridControl)folderPopupEdit.Parent;

                GridView view = (GridView)gridControl.FocusedView;
                // A focused row that is not a FolderItem gives null, which clears FolderItem.
                FolderItem fi = view.GetRow(view.FocusedRowHandle) as FolderItem;

                this.FolderItem = fi;
            }
            catch(Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }

        }

        static RepositoryItemFolderPopupEdit() {
            RegisterFolderPopupEdit();
        }
        public static void RegisterFolderPopupEdit() {
            // Loads the toolbox bitmap from an embedded resource; if loading fails, img stays null
            // and the editor is registered without an image.
            Image img = null;
            try { img = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp")); }
            catch { }
            // Binds the editor name to the editor, repository item and view info types, with one
            // painter instance shared by every editor of this kind.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(FolderPopupEditName,
                typeof(FolderPopupEdit), typeof(RepositoryItemFolderPopupEdit), typeof(FolderPopupEditViewInfo), new FolderPopupEditPainter(), true, img));
        }

        // Properties.
        public override string EditorTypeName { get { return FolderPopupEditName; } }


        public override void Assign(RepositoryItem item) {
            // BeginUpdate and EndUpdate group the change notifications raised while the base
            // copies the settings; the finally block ends the update even if Assign throws.
            BeginUpdate();
            try {
                base.Assign(item);
            } finally {
                EndUpdate();
            }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // The container must exist first, because CreateControls sizes it and adds the tree to
            // it.
            this.Properties.PopupControl = new PopupContainerControl();
            this.CreateControls();

            // This runs after the tree exists, so the Folders setter also binds it.
            this.LoadFolders();
        }

        /// <summary>
        /// Only a Guid that resolves to a known FolderItem gets special text; null, other types and
        /// unknown ids fall back to the base text. For example, an item in folders A and B shows
        /// "A, B".
        /// </summary>
        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            if (editValue == null)
                return base.GetDisplayText(format, editValue);

            if (!(editValue is Guid))
                return base.GetDisplayText(format, editValue);

            FolderItem fi = App.Instance.GetFolderItemById((Guid)editValue);
            if (fi == null)
                return base.GetDisplayText(format, editValue);

            return format.GetDisplayText(fi.GetFolderNamesCSV(", "));
        }

        public FolderItem FolderItem
        {
            get { return folderItem; }
            set
            {
                // Assigning the same reference does nothing, so no extra change notification is
                // raised.
                if (this.folderItem == value) return;
                this.folderItem = value;
                this.OnPropertiesChanged();
            }
        }


        /// <summary>
        /// The folders shown in the popup tree. Each owner gets one of the standard agenda colours,
        /// which marks the indent of that owner's folders.
        /// </summary>
        public IEnumerable<Folder> Folders
        {
            get { return folders; }
            set
            {
                folders = value;
                // Owners get colours in the order they are first seen: with three User.Colors,
                // owners 1 to 4 get entries 0, 1, 2 and then 0 again, because Count is taken
                // before each Add.
                ownerIdColors = new Dictionary<string, Color>();
                if (folders != null)
                    foreach (Folder folder in folders)
                        if (!ownerIdColors.ContainsKey(folder.DesiredOwnerId.ToString()))
                            ownerIdColors.Add(folder.DesiredOwnerId.ToString(), User.Colors[ownerIdColors.Count % User.Colors.Count]);
                // The folders are copied into a List before binding; before CreateControls only
                // the colour map is filled.
                if (treeList != null)
                    treeList.DataSource = (folders == null) ? null : new List<Folder>(folders);
            }
        }

        public void LoadFolders()
        {
            // In the designer nothing is loaded from App.Instance.
            if (this.DesignMode) return;
            this.Folders = App.Instance.GetTaskFoldersWithCreateRight();
        }

        private void CreateControls()
        {
            this.treeList = new TreeList();

            nameCol.Caption = UIControls.Resources.Strings.FOLDER;
            // The name column binds to ResourceDisplayName and cannot be edited; its value is also
            // set in tree_GetNodeDisplayValue.
            nameCol.FieldName = "ResourceDisplayName";
            nameCol.Visible = true;
            nameCol.VisibleIndex = 0;
            nameCol.Width = 200;
            nameCol.OptionsColumn.AllowEdit = false;

            checkCol.Caption = UIControls.Resources.Strings.ATTENDANCE;
            checkCol.Visible = true;
            checkCol.VisibleIndex = 1;
            checkCol.ColumnEdit = checkEdit;
            // The check column is unbound, so tree_GetNodeDisplayValue supplies each of its
            // values.
            checkCol.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            checkCol.Width = 10;

            treeList.Columns.AddRange(new TreeListColumn[] { nameCol, checkCol });

            this.treeList.OptionsView.ShowIndicator = false;
            this.treeList.OptionsView.ShowHorzLines = false;
            this.treeList.OptionsView.ShowVertLines = false;
            this.treeList.TreeLineStyle = LineStyle.Solid;
            this.treeList.Name = "treeListRepositoryFolders1";
            // OID and ParentOid of each Folder let the tree nest folders under their parents.
            this.treeList.KeyFieldName = "OID";
            this.treeList.ParentFieldName = "ParentOid";
            // The check editor must be in the tree's repository before the check column can use
            // it.
            this.treeList.RepositoryItems.AddRange(new RepositoryItem[] { checkEdit });
            this.treeList.CustomDrawNodeIndent += tree_CustomDrawNodeIndent;
            this.treeList.CustomDrawNodeCell += tree_CustomDrawNodeCell;
            this.treeList.GetNodeDisplayValue += tree_GetNodeDisplayValue;

            // The handler is attached to the shared repository item, so it applies to every check
            // editor the tree creates.
            checkEdit.MouseUp += new MouseEventHandler(checkEdit_MouseUp);

            this.treeList.Dock = DockStyle.Fill;

            this.Properties.PopupControl.Width = 300;
            this.Properties.PopupControl.Height = 300;

            this.Properties.PopupControl.Controls.Add(this.treeList);
        }

        void checkEdit_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Converts the click from the check editor's coordinates to screen coordinates and
                // then to the tree's, to find the node that was hit.
                CheckEdit check = (CheckEdit)sender;
                Point p = check.PointToScreen(e.Location);
                Point treePoint = this.treeList.PointToClient(p);
                TreeListHitInfo info = this.treeList.CalcHitInfo(treePoint);

                throw new Exception("Not Impl.");
           }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error while retrieving folder in ContactView.");
            }
        }

        void tree_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            try
            {
                if (e.Column == checkCol)
                {
                    // With no FolderItem, every check box shows the indeterminate state.
                    if (this.FolderItem == null)
                        e.Value = CheckState.Indeterminate;
                    else
                        throw new Exception("Not Impl.");
                }
                else if (e.Column == nameCol)
                {
                    // Nodes whose record is not a Folder keep their default value.
                    Folder folder = this.treeList.GetDataRecordByNode(e.Node) as Folder;
                    if (folder == null) return;

                    e.Value = folder.ResourceDisplayName;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error while displaying categories in ContactView.");
            }
        }

        /// <summary>
        /// Fills the indent of a folder with its owner's colour.
        /// </summary>
        void tree_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e)
        {
            // If there is no Folder, no colour map or no colour for the owner, the method returns
            // without setting Handled, and the tree draws the indent itself.
            Folder folder = this.treeList.GetDataRecordByNode(e.Node) as Folder;
            Color color;
            if (folder == null || ownerIdColors == null || !ownerIdColors.TryGetValue(folder.DesiredOwnerId.ToString(), out color)) return;

            using (SolidBrush brush = new SolidBrush(color))
                e.Graphics.FillRectangle(brush, e.Bounds);
            // Setting Handled stops the default indent drawing over the fill.
            e.Handled = true;
        }

        void tree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            try
            {
                if (e.Column == checkCol)
                {
                    Folder folder = this.treeList.GetDataRecordByNode(e.Node) as Folder;
                    if (folder == null) return;

                    // The check cell background gets the folder's own colour; this is separate
                    // from the owner colour used for the indent.
                    SolidBrush brush = new SolidBrush(folder.Color);
                    e.Graphics.FillRectangle(brush, e.Bounds);
                    brush.Dispose();
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error while displaying categories in ContactView.");
            }

        }

    }
}
