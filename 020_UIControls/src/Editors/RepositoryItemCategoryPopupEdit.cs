/*
 * Defines a DevExpress popup-container editor whose dropdown shows a tree of categories, each with
 * a picture and a checkbox column, and whose closed text lists the categories of a folder item
 * found by Guid. A static constructor registers the editor, view info and painter classes with the
 * DevExpress editor registry under one name. OnLoaded first creates the popup container, then
 * CreateControls builds the tree list, and only then does LoadCategories bind the categories
 * chosen by UseContactCats. Before each popup opens, the focused grid row becomes the current
 * FolderItem and the tree is fully expanded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;

namespace UIControls.Editors
{
    /// <summary>
    /// Repository item for the category popup editor.
    /// </summary>
    [DevExpress.XtraEditors.Registrator.UserRepositoryItem("RegisterCategoryPopupEdit")]
    public partial class RepositoryItemCategoryPopupEdit : DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit
    {
        #region constants
        /// <summary>
        /// Name of the control. Used as unique id
        /// </summary>
        public const string CategoryPopupEditName = "CategoryPopupEdit";

        #endregion
        #region constructor

        /// <summary>
        /// static constructor, registers the control
        /// </summary>
        static RepositoryItemCategoryPopupEdit()
        {
            // Runs once for the type before first use, so the editor name is already in the
            // registry when a designer or grid looks it up.
            RegisterCategoryPopupEdit();
        }

        public RepositoryItemCategoryPopupEdit()
        {
            // Each popup request refreshes FolderItem from the grid, so the tree belongs to the
            // row the user is on.
            this.QueryPopUp += new System.ComponentModel.CancelEventHandler(RepositoryItemCategoryPopupEdit_QueryPopUp);
        }

        void RepositoryItemCategoryPopupEdit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Expects the editor to sit directly inside a GridControl whose focused view is a
                // GridView; with any other host a cast or null access throws, the catch below logs
                // it, and the popup still opens because e.Cancel is left unset.
                DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)((DevExpress.XtraGrid.GridControl)((Control)sender).Parent).FocusedView;
                // The as cast gives null when the focused row is not a FolderItem, and FolderItem
                // is then cleared to null.
                FolderItem focusedRow = view.GetRow(view.FocusedRowHandle) as FolderItem;
                this.FolderItem = focusedRow;
                // Expands every node so nested categories are visible without clicking.
                treeList.ExpandAll();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
            }


        }
        #endregion

        #region static register method
        public static void RegisterCategoryPopupEdit()
        {
            // Stays null if the bitmap resource is missing or unreadable; the empty catch swallows
            // that and registration goes ahead without an image.
            System.Drawing.Image img = null;
            try
            {
                img = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
            }
            catch { }
            // Links CategoryPopupEditName to the editor, repository item, view info and painter
            // types, so DevExpress can create all of them from the one name.
            DevExpress.XtraEditors.Registrator.EditorRegistrationInfo.Default.Editors.Add(
                new DevExpress.XtraEditors.Registrator.EditorClassInfo(RepositoryItemCategoryPopupEdit.CategoryPopupEditName,
                    typeof(CategoryPopupEdit),
                    typeof(RepositoryItemCategoryPopupEdit),
                    typeof(CategoryPopupEditViewInfo),
                    new CategoryPopupEditPainter(),
                    true,
                    img));
        }
        #endregion
        #region overrides
        /// <summary>
        /// Name of the edit control
        /// </summary>
        public override string EditorTypeName
        {
            get
            {
                // Must equal the name registered in RegisterCategoryPopupEdit, or the registry
                // cannot resolve this item to its editor classes.
                return CategoryPopupEditName;
            }
        }

        /// <summary>
        /// Copies the settings of another repository item
        /// </summary>
        /// <param name="item"></param>
        public override void Assign(RepositoryItem item)
        {
            // BeginUpdate and EndUpdate group the copied settings into one change, and finally
            // makes sure EndUpdate runs even if copying throws.
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemCategoryPopupEdit source = item as RepositoryItemCategoryPopupEdit;
                // A source of another repository item type passes on only the base settings.
                if (source == null) return;
                // Sets the field rather than the property, so no separate notification fires
                // inside the update block; FolderItem is not copied.
                this.useContactCats = source.UseContactCats;

            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// OnLoaded event override
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // The container must exist before CreateControls, which sizes it and adds the tree to
            // it.
            this.Properties.PopupControl = new PopupContainerControl();
            this.CreateControls();
            // Must run after CreateControls because it sets the tree's data source and images;
            // useContactCats is read here, so the bound set follows the value held at load time.
            LoadCategories();
        }

        /// <summary>
        /// Returns DisplayText for passed value
        /// </summary>
        /// <param name="format"></param>
        /// <param name="editValue"></param>
        /// <returns></returns>
        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            // Only a Guid value is looked up; null and every other type fall back to the base
            // text.
            if (editValue == null) return base.GetDisplayText(format, editValue);
            if (!(editValue is Guid)) return base.GetDisplayText(format, editValue);
            Guid oid = (Guid)editValue;
            BLL.FolderItem i = BLL.App.Instance.GetFolderItemById(oid);

            // An id with no matching folder item also falls back to the base text.
            if (i == null) return base.GetDisplayText(format, editValue);

            // Passes the category names through the format, so any format on the column still
            // applies.
            return format.GetDisplayText(i.CategoryNamesCSV2);
        }
        #endregion



        #region public props
        public BLL.FolderItem FolderItem
        {
            get { return this.folderItem; }
            set
            {
                // Reference comparison: assigning the same instance again raises no notification.
                if (this.folderItem == value) return;
                this.folderItem = value;
                this.OnPropertiesChanged();
            }
        }

        public bool UseContactCats
        {
            get { return this.useContactCats; }
            set
            {
                // The setter does not call LoadCategories, so the tree keeps whatever categories
                // were bound during OnLoaded.
                if (this.useContactCats == value) return;
                this.useContactCats = value;
                this.OnPropertiesChanged();
            }
        }
        #endregion
        #region treeview creation
        private void CreateControls()
        {
            this.treeList = new DevExpress.XtraTreeList.TreeList();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();


            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.repositoryItemCheckEdit1_MouseUp);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.FieldName = "Name";
            this.treeListColumn1.Name = "treeListColumn1";
            // The name column is read-only; only the checkbox column can be edited.
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 1;
            this.treeListColumn1.Width = 80;

            // 
            // treeListColumn2
            // 
            this.treeListColumn2.ColumnEdit = this.repositoryItemCheckEdit1;
            this.treeListColumn2.FieldName = "Assigned";
            this.treeListColumn2.Name = "treeListColumn2";
            // Unbound Boolean, so the value shown in this column comes from
            // treeList_GetNodeDisplayValue rather than from the bound Category records.
            this.treeListColumn2.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 2;
            this.treeListColumn2.OptionsColumn.AllowSort = false;
            this.treeListColumn2.Width = 20;
            // 
            // treeListCategories
            // 
            this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            // OID and ParentOid build the hierarchy: a Category whose ParentOid equals another's
            // OID is shown as its child.
            this.treeList.KeyFieldName = "OID";
            this.treeList.Name = "treeListCategories";
            this.treeList.OptionsView.ShowHorzLines = false;
            this.treeList.OptionsView.ShowIndicator = false;
            this.treeList.OptionsView.ShowVertLines = false;
            this.treeList.ParentFieldName = "ParentOid";
            this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            // Both handlers are attached here, before LoadCategories binds data, so the first
            // drawing already has images and values.
            this.treeList.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.treeList_GetStateImage);
            this.treeList.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.treeList_GetNodeDisplayValue);
            this.treeList.Dock = DockStyle.Fill;
            // The popup is 300 by 300 pixels, and the tree docked with Fill takes the whole area.
            this.Properties.PopupControl.Width = 300;
            this.Properties.PopupControl.Height = 300;
            this.Properties.PopupControl.Controls.Add(this.treeList);
        }

        private void treeList_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == "Assigned")
                {
                    // With no FolderItem, as before any popup has opened, every checkbox is shown
                    // as indeterminate.
                    if (this.FolderItem == null) e.Value = CheckState.Indeterminate;
                    else
                    {
                        throw new Exception("Not implemented");
                    }
                }
                else if (e.Column.FieldName == "Name")
                {
                    // Reads the name from the Category record behind the node; any exception here
                    // is caught and logged below.
                    Category cat = this.treeList.GetDataRecordByNode(e.Node) as Category;
                    e.Value = cat.Name;
                }


            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error, "Error while displaying categories in ContactView.");
            }
        }

        private void repositoryItemCheckEdit1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Goes from checkbox coordinates to screen coordinates and then to tree client
                // coordinates, the space CalcHitInfo works in.
                Point screenPoint = ((DevExpress.XtraEditors.CheckEdit)sender).PointToScreen(e.Location);
                Point pointInTree = treeList.PointToClient(screenPoint);
                this.treeList.CalcHitInfo(pointInTree);

                throw new Exception("Not Impl.");
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error, "Error while retrieving category in ContactView.");
            }
        }

        /// <summary>
        /// Binds the categories of the chosen kind (contact or appointment categories) to the
        /// tree, with their pictures as state images.
        /// </summary>
        private void LoadCategories()
        {
            // Returns early in the designer, so the App singleton is not reached at design time.
            if (this.DesignMode) return;
            this.allCategories = App.Instance.GetCategories(this.useContactCats);
            // Also fills categoryIndices through the out parameter; treeList_GetStateImage reads
            // it with a category's OID string as key and an index into this image list as value.
            this.treeList.StateImageList = App.Instance.GetCategoryImages(out this.categoryIndices, this.useContactCats);
            // Binds a new List copied from the sequence, so the tree works on a fixed list rather
            // than the enumerable itself.
            this.treeList.DataSource = new List<Category>(this.allCategories);
        }

        /// <summary>
        /// Shows a category's picture; categories without one have no entry in categoryIndices
        /// and show none.
        /// </summary>
        private void treeList_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            Category cat = this.treeList.GetDataRecordByNode(e.Node) as Category;
            int index;
            // -1 means no image and is used for a null record, a map that is not loaded, or an OID
            // missing from the map; an OID stored with value 3 shows image 3.
            e.NodeImageIndex = (cat != null && this.categoryIndices != null && this.categoryIndices.TryGetValue(cat.OID.ToString(), out index)) ? index : -1;
        }
        #endregion
        #region private stuff

        #region private fields
        /// <summary>
        /// The grid row's item, set before each popup; null until the first popup or after a
        /// non-FolderItem row.
        /// </summary>
        private FolderItem folderItem;
        private bool useContactCats;
        private IEnumerable<Category> allCategories;
        /// <summary>
        /// Maps a category OID string to its state image index; null until LoadCategories runs.
        /// </summary>
        private Dictionary<string, int> categoryIndices;
        #endregion
        #region designer fields
        /// <summary>
        /// Null until OnLoaded calls CreateControls; a popup request before that throws on
        /// ExpandAll, and the QueryPopUp handler logs the exception.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList;

        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        #endregion
        #endregion
    }
}
