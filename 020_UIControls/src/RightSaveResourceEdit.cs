/*
 * Provides a folder tree with a check column, and a popup editor that hosts it. Checked folders
 * are kept in a list. A click on a check box adds the folder to the list or removes it, sets the
 * box and raises FolderChecked. The popup passes that event on. The popup shows the checked
 * folders' names, joined by commas, as its text, and expands every node before it opens. The
 * Folders setter gives each owner a colour, which fills that owner's indents; the check cell is
 * filled with the folder's own colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using BLL.Trace;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace UIControls
{
    public partial class RightSaveResourceEdit : TreeList
    {
        /// <summary>
        /// Owner id string to indent colour; rebuilt by every Folders assignment.
        /// </summary>
        Dictionary<string, Color> ownerIdColors;
        private RepositoryItemCheckEdit checkEdit = new RepositoryItemCheckEdit();
        private TreeListColumn nameCol = new TreeListColumn();
        private TreeListColumn checkCol = new TreeListColumn();
        IEnumerable<Folder> folders;
        /// <summary>
        /// Raised after each toggle with the folder and its new state.
        /// </summary>
        public event EventHandler<FolderCheckEventArgs> FolderChecked;
        int oneIndentWidth = -1;
        /// <summary>
        /// Holds the checked folders themselves; List.Contains and Remove match them with Folder's
        /// Equals.
        /// </summary>
        List<Folder> checkedFolders = new List<Folder>();


        public RightSaveResourceEdit()
            : base()
        {
            nameCol.Caption = UIControls.Resources.Strings.FOLDER;
            nameCol.FieldName = "ResourceDisplayName";
            nameCol.Visible = true;
            nameCol.VisibleIndex = 0;
            nameCol.Width = 200;
            // The name column cannot be edited; only the check column reacts to clicks.
            nameCol.OptionsColumn.AllowEdit = false;

            checkCol.Caption = UIControls.Resources.Strings.ATTENDANCE;
            checkCol.Visible = true;
            checkCol.VisibleIndex = 1;
            checkCol.ColumnEdit = checkEdit;
            // The check column is unbound; tree_GetNodeDisplayValue gives each node's value from
            // checkedFolders.
            checkCol.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            checkCol.Width = 10;

            this.Columns.AddRange(new TreeListColumn[] { nameCol, checkCol });

            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowHorzLines = false;
            this.OptionsView.ShowVertLines = false;
            this.TreeLineStyle = LineStyle.Solid;
            // OID and ParentOid of each Folder build the tree's parent and child structure.
            this.KeyFieldName = "OID";
            this.ParentFieldName = "ParentOid";

            this.CustomDrawNodeIndent += tree_CustomDrawNodeIndent;
            this.CustomDrawNodeCell += tree_CustomDrawNodeCell;
            this.GetNodeDisplayValue += tree_GetNodeDisplayValue;

            // The handler is on the shared repository item, so every check editor the tree creates
            // uses it.
            checkEdit.MouseUp += new MouseEventHandler(checkEdit_MouseUp);
        }

        void checkEdit_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                CheckEdit check = (CheckEdit)sender;
                // Converts the click from the check editor's coordinates to screen coordinates and
                // then to the tree's, so the hit node can be found.
                Point p = check.PointToScreen(e.Location);
                Point treePoint = this.PointToClient(p);
                TreeListHitInfo info = this.CalcHitInfo(treePoint);

                Folder folder = this.GetDataRecordByNode(info.Node) as Folder;
                // A click whose node has no Folder record changes nothing and raises no event.
                if (folder == null) return;

                // Toggles the folder: if it is in the list it is removed and the event gets false;
                // otherwise it is added and the event gets true.
                if (checkedFolders.Contains(folder))
                {
                    checkedFolders.Remove(folder);
                    check.Checked = false;
                    if (this.FolderChecked != null) FolderChecked(this, new FolderCheckEventArgs(false, folder));
                }
                else
                {
                    checkedFolders.Add(folder);
                    check.Checked = true;
                    if (this.FolderChecked != null) FolderChecked(this, new FolderCheckEventArgs(true, folder));
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error while retrieving category in ContactView.");
            }
        }

        void tree_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            try
            {
                if (e.Column == checkCol)
                {
                    Folder folder = this.GetDataRecordByNode(e.Node) as Folder;
                    if (folder == null) return;

                    // The check box state is taken from list membership, so it follows
                    // checkedFolders whenever the tree asks for the value again.
                    e.Value = checkedFolders.Contains(folder);
                }
                else if (e.Column == nameCol)
                {
                    Folder folder = this.GetDataRecordByNode(e.Node) as Folder;
                    if (folder == null) return;

                    e.Value = folder.ResourceDisplayName;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error while displaying resources in resource editor.");
            }
        }
    
        void tree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Only the check column is painted here, with the folder's own colour; Handled is left
            // unset.
            if (e.Column == checkCol)
            {
                Folder folder = this.GetDataRecordByNode(e.Node) as Folder;
                if (folder == null) return;

                SolidBrush brush = new SolidBrush(folder.Color);
                e.Graphics.FillRectangle(brush, e.Bounds);
                brush.Dispose();                       
            }
        }

        public List<Folder> CheckedFolders
        {
            // Returns the live list, so a caller that changes it changes which folders are treated
            // as checked.
            get { return checkedFolders; }
        }


        /// <summary>
        /// The folders shown in the tree. Each owner gets one of the standard agenda colours,
        /// which marks the indent of that owner's folders.
        /// </summary>
        public IEnumerable<Folder> Folders
        {
            get { return folders; }
            set
            {
                folders = value;
                ownerIdColors = new Dictionary<string, Color>();
                if (folders != null)
                    foreach (Folder folder in folders)
                        if (!ownerIdColors.ContainsKey(folder.DesiredOwnerId.ToString()))
                            ownerIdColors.Add(folder.DesiredOwnerId.ToString(), User.Colors[ownerIdColors.Count % User.Colors.Count]);
                // Rebinds without expanding; the tree decides how the new nodes are expanded.
                UpdateDataSource(false);
            }
        }

        /// <summary>
        /// Binds the folders anew; expandAll opens every node again afterwards.
        /// </summary>
        private void UpdateDataSource(bool expandAll)
        {
            // ToList takes a snapshot, so later changes to the source are not seen until the tree
            // is rebound.
            this.DataSource = (folders == null) ? null : folders.ToList();
            if (expandAll) this.ExpandAll();
        }

        /// <summary>
        /// Fills the indent of a folder with its owner's colour.
        /// </summary>
        void tree_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e)
        {
            Folder folder = this.GetDataRecordByNode(e.Node) as Folder;
            Color color;
            // If there is no Folder or no owner colour, the method returns without Handled, and
            // the tree draws the indent itself.
            if (folder == null || ownerIdColors == null || !ownerIdColors.TryGetValue(folder.DesiredOwnerId.ToString(), out color)) return;

            using (SolidBrush brush = new SolidBrush(color))
                e.Graphics.FillRectangle(brush, e.Bounds);
            e.Handled = true;
        }


        internal void ExpandAllNodes()
        {
            this.ExpandAll();
        }

        /// <summary>
        /// Rebinds and expands all nodes, so the check values are read again from the current
        /// checkedFolders.
        /// </summary>
        public void UpdateCheckState()
        {
            this.UpdateDataSource(true);
        }
    }

    public class RightSavePopupResourceEdit : PopupContainerEdit
    {
        /// <summary>
        /// Each popup editor owns its own tree and container; the tree fills the container.
        /// </summary>
        RightSaveResourceEdit resourceEdit = new RightSaveResourceEdit();
        PopupContainerControl popupContainer = new PopupContainerControl();
        public event EventHandler<FolderCheckEventArgs> FolderChecked;

        public RightSavePopupResourceEdit()
            : base()
        {
            resourceEdit.FolderChecked += new EventHandler<FolderCheckEventArgs>(resourceEdit_FolderChecked);
            resourceEdit.Dock = DockStyle.Fill;
            this.QueryPopUp += new System.ComponentModel.CancelEventHandler(RightSavePopupResourceEdit_QueryPopUp);
            // The display text comes from the checked folders, not from the edit value.
            this.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(RightSavePopupResourceEdit_QueryDisplayText);

            popupContainer.Controls.Add(resourceEdit);
            popupContainer.Width = 300;
            popupContainer.Height = 300;

            this.Properties.PopupControl = popupContainer;
        }

        void resourceEdit_FolderChecked(object sender, FolderCheckEventArgs e)
        {
            // Passes on the tree's event with the tree as sender, not this editor.
            if (this.FolderChecked != null) this.FolderChecked(sender, e);
        }

       
        /// <summary>
        /// Reads and writes go straight to the hosted tree.
        /// </summary>
        public IEnumerable<Folder> Folders
        {
            get { return resourceEdit.Folders; }
            set { resourceEdit.Folders = value; }
        }


        public List<Folder> CheckedFolders
        {
            get { return resourceEdit.CheckedFolders; }
        }


        void RightSavePopupResourceEdit_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            // Each name is followed by ", ", and the last two characters are then removed. For
            // example, folders A and B give "A, B, " and then "A, B"; no checked folders give an
            // empty text.
            string text = "";
            foreach (Folder folder in resourceEdit.CheckedFolders)
                text += folder.ResourceDisplayName + ", ";
            
            if (text.Length > 2)
                text = text.Remove(text.Length - 2, 2);

            e.DisplayText = text;
        }

        void RightSavePopupResourceEdit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Expands every node before each popup, so all folders are visible.
            resourceEdit.ExpandAllNodes();
        }

       
    }

    public class FolderCheckEventArgs : EventArgs
    {
        /// <summary>
        /// The folder's state after the toggle: true once added to the checked list, false once
        /// removed.
        /// </summary>
        public bool Checked;
        public Folder Folder;

        public FolderCheckEventArgs(bool check, Folder folder)
        {
            this.Checked = check;
            this.Folder = folder;
        }
    }
}
