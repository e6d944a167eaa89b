/*
 * Shows a directory tree in a DevExpress TreeList in virtual mode, where each node object is a
 * full directory path string. InitData resets the loadRoot flag and sets the start directory, then
 * rebinds the tree. The tree then asks VirtualTreeGetChildNodes for children and
 * VirtualTreeGetCellValue for the Name and Path of each path string. ProposedPath must be set
 * before InitData, because InitData uses it once to pick the focused node. SelectedFolderPath
 * later reads the Path cell of whichever node has focus.
 */
using System;
using System.Drawing;
using BLL.Trace;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace EmailModule.EmailDB.UserControls
{
    public class imapFolderBrowser : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTreeList.TreeList tlImapFolders;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colPath;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Start directory for the top level. The empty string means the top level lists the
        /// machine's logical drives instead of subfolders.
        /// </summary>
        private string rootDirectory = "";
        private string proposedPath = "";
        /// <summary>
        /// False until the first child request has been answered with the top-level entries.
        /// InitData sets it back to false so the next rebuild starts again from rootDirectory.
        /// </summary>
        private bool loadRoot;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(imapFolderBrowser));
            this.tlImapFolders = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colPath = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tlImapFolders)).BeginInit();
            this.SuspendLayout();
            // 
            // tlImapFolders
            // 
            this.tlImapFolders.Appearance.FocusedCell.BackColor = System.Drawing.Color.Gainsboro;
            this.tlImapFolders.Appearance.FocusedCell.Options.UseBackColor = true;
            this.tlImapFolders.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName,
            this.colPath});
            this.tlImapFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlImapFolders.Location = new System.Drawing.Point(0, 0);
            this.tlImapFolders.Name = "tlImapFolders";
            this.tlImapFolders.OptionsBehavior.Editable = false;
            this.tlImapFolders.OptionsMenu.EnableColumnMenu = false;
            this.tlImapFolders.OptionsMenu.EnableFooterMenu = false;
            this.tlImapFolders.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.tlImapFolders.OptionsView.ShowColumns = false;
            this.tlImapFolders.OptionsView.ShowHorzLines = false;
            this.tlImapFolders.OptionsView.ShowIndicator = false;
            this.tlImapFolders.OptionsView.ShowVertLines = false;
            this.tlImapFolders.Size = new System.Drawing.Size(280, 332);
            this.tlImapFolders.StateImageList = this.imageList1;
            this.tlImapFolders.TabIndex = 0;
            this.tlImapFolders.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.tlImapFolders_CustomDrawNodeCell);
            this.tlImapFolders.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.tlImapFolders_GetStateImage);
            this.tlImapFolders.VirtualTreeGetChildNodes += new DevExpress.XtraTreeList.VirtualTreeGetChildNodesEventHandler(this.tlImapFolders_VirtualTreeGetChildNodes);
            this.tlImapFolders.VirtualTreeGetCellValue += new DevExpress.XtraTreeList.VirtualTreeGetCellValueEventHandler(this.tlImapFolders_VirtualTreeGetCellValue);
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 300;
            // 
            // colPath
            // 
            this.colPath.Caption = "Path";
            this.colPath.FieldName = "Path";
            this.colPath.Name = "colPath";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "FOLDER_16_hot.png");
            // 
            // imapFolderBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlImapFolders);
            this.Name = "imapFolderBrowser";
            this.Size = new System.Drawing.Size(280, 332);
            ((System.ComponentModel.ISupportInitialize)(this.tlImapFolders)).EndInit();
            this.ResumeLayout(false);
        }

        public imapFolderBrowser()
        {
            this.InitializeComponent();
        }

        internal void InitData(string path)
        {
            // Must be reset before the DataSource assignment below, since that rebinding issues
            // the first child request, which is answered from rootDirectory.
            this.loadRoot = false;
            this.rootDirectory = path;

            // A fresh placeholder object makes the virtual tree rebuild from scratch and request
            // the root level through VirtualTreeGetChildNodes.
            this.tlImapFolders.DataSource = new object();
            // Expanding every node requests the children of every folder below the root. With an
            // empty rootDirectory this walks every accessible folder on every drive.
            this.tlImapFolders.ExpandAll();

            // The search is on the Path column, which holds DirectoryInfo.FullName. ProposedPath
            // must therefore be in that full form to be found.
            TreeListNode node = this.tlImapFolders.FindNodeByFieldValue("Path", proposedPath);
            this.tlImapFolders.SetFocusedNode(node);
        }

        /// <summary>
        /// Every node shows image 0, the only folder icon in imageList1.
        /// </summary>
        private void tlImapFolders_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            e.NodeImageIndex = 0;
        }

        /// <summary>
        /// Runs for each cell shown or queried. For the node "C:\Mail\Inbox", Name becomes "Inbox"
        /// and Path becomes "C:\Mail\Inbox". If DirectoryInfo rejects the string, the error is
        /// logged and the cell shows an empty string.
        /// </summary>
        private void tlImapFolders_VirtualTreeGetCellValue(object sender, VirtualTreeGetCellValueInfo e)
        {
            try
            {
                var item = new System.IO.DirectoryInfo((string)e.Node);

                if (e.Column == this.colName)
                    e.CellData = item.Name;

                if (e.Column == this.colPath)
                    e.CellData = item.FullName;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::ImapFolderBrowser::tlImapFolders_VirtualTreeGetCellValue::EX: " + ex, Tracer.MessageTypes.Error);
                e.CellData = "";
            }
        }

        private void tlImapFolders_VirtualTreeGetChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
        {
            try
            {
                // The first request after InitData is for the top level, so the node object is
                // ignored and rootDirectory decides the entries.
                if (!this.loadRoot)
                {
                    string[] rootDirs;

                    if (rootDirectory == "")
                        rootDirs = System.IO.Directory.GetLogicalDrives();
                    else
                        rootDirs = System.IO.Directory.GetDirectories(this.rootDirectory);

                    e.Children = rootDirs;
                    this.loadRoot = true;
                    // The subfolder lookup below is for non-root nodes only.
                    return;
                }

                // An unreadable folder, such as one denied by access rights or a drive that is not
                // ready, gets an empty child list, so only that branch stays empty.
                try
                {
                    string nodePath = (string)e.Node;
                    if (System.IO.Directory.Exists(nodePath))
                    {
                        string[] subfolders = System.IO.Directory.GetDirectories(nodePath);
                        e.Children = subfolders;
                    }
                    else
                    {
                        // Paths that no longer exist become leaf nodes instead of failing.
                        e.Children = new object[0];
                    }
                }
                catch
                {
                    // child folders not accessible folder, maybe removable?
                    e.Children = new object[0];
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::ImapFolderBrowser::tlImapFolders_VirtualTreeGetChildNodes::EX: " + ex, Tracer.MessageTypes.Error);
            }
        }

        public string ProposedPath
        {
            get { return proposedPath; }
            set { proposedPath = value; }
        }

        /// <summary>
        /// Property to get the selected folder path as string
        /// </summary>
        public string SelectedFolderPath
        {
            get
            {
                if (this.tlImapFolders.FocusedNode != null)
                {
                    return this.tlImapFolders.FocusedNode.GetValue("Path").ToString();
                }
                else
                {
                    // With nothing focused, the start directory is returned, which is the empty
                    // string when the drives were listed.
                    return this.rootDirectory;
                }
            }
        }

        private void tlImapFolders_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            TreeListColumn col = e.Column;
            TreeListColumn colName = this.colPath;
        }
        #endregion
    }
}
