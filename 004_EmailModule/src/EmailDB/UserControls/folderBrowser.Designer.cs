using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
namespace EmailModule.EmailDB.UserControls
{
    public class folderBrowser : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colPath;
        private System.Windows.Forms.ImageList imageList1;
        private string rootDirectory = "";
        private string proposedPath = "";
        private bool isImap = false;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(folderBrowser));
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colPath = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeList1.Appearance.FocusedCell.BackColor = System.Drawing.Color.Gainsboro;
            this.treeList1.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName,
            this.colPath});
            this.treeList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList1.Location = new System.Drawing.Point(0, 0);
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.Editable = false;
            this.treeList1.OptionsMenu.EnableColumnMenu = false;
            this.treeList1.OptionsMenu.EnableFooterMenu = false;
            this.treeList1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.treeList1.OptionsView.ShowColumns = false;
            this.treeList1.OptionsView.ShowHorzLines = false;
            this.treeList1.OptionsView.ShowIndicator = false;
            this.treeList1.OptionsView.ShowVertLines = false;
            this.treeList1.Size = new System.Drawing.Size(350, 450);
            this.treeList1.StateImageList = this.imageList1;
            this.treeList1.TabIndex = 0;
            this.treeList1.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.treeList_GetStateImage);
            this.treeList1.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.treeList_GetNodeDisplayValue);
            this.treeList1.VirtualTreeGetChildNodes += new DevExpress.XtraTreeList.VirtualTreeGetChildNodesEventHandler(this.treeList_VirtualTreeGetChildNodes);
            this.treeList1.VirtualTreeGetCellValue += new DevExpress.XtraTreeList.VirtualTreeGetCellValueEventHandler(this.treeList_VirtualTreeGetCellValue);
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 92;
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
            // folderBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList1);
            this.Name = "folderBrowser";
            this.Size = new System.Drawing.Size(350, 450);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);
        }

        public folderBrowser()
        {
            this.InitializeComponent();
        }

        public string ProposedPath
        {
            get { return proposedPath; }
            set { proposedPath = value; }
        }


        internal void InitData(string path)
        {
            this.loadRoot = false;
            this.rootDirectory = path;

            this.treeList1.DataSource = new object();
            this.treeList1.ExpandAll();

            TreeListNode node = this.treeList1.FindNodeByFieldValue("Name", proposedPath);
            this.treeList1.SetFocusedNode(node);
        }

        /// <summary>
        /// Property to get the selected folder path as string
        /// </summary>
        public string SelectedFolderPath
        {
            get
            {
                if (this.treeList1.FocusedNode != null)
                {
                    return this.treeList1.FocusedNode.GetValue("Path").ToString();
                }
                else
                {
                    return this.rootDirectory;
                }
            }
        }

        /// <summary>
        /// Mini method to init the begin data (clearing the treelist)
        /// </summary>
        private void InitData()
        {
            this.treeList1.DataSource = new object();
        }/// <summary>
        /// Handling retrieving valus from DirectoryInfo object and showing it
        /// </summary>
        /// <param name="sender">
        /// Sender
        /// </param>
        /// <param name="e">
        /// e
        /// </param>
        private void treeList_VirtualTreeGetCellValue(object sender, VirtualTreeGetCellValueInfo e)
        {

            var item = new System.IO.DirectoryInfo((string)e.Node);

            if (e.Column == this.colName)
                e.CellData = item.Name;

            if (e.Column == this.colPath)
                e.CellData = item.FullName;
        }

        /// <summary>
        /// Handling retrieving child data for root directories and for each directory from the previously one
        /// </summary>
        /// <param name="sender">
        /// Sender
        /// </param>
        /// <param name="e">
        /// E
        /// </param>
        private void treeList_VirtualTreeGetChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
        {
            if (!this.loadRoot)
            {
                string[] rootDirs;

                if (rootDirectory == "")
                    rootDirs = System.IO.Directory.GetLogicalDrives();
                else
                    rootDirs = System.IO.Directory.GetDirectories(this.rootDirectory);

                e.Children = rootDirs;
                this.loadRoot = true;
                return;
            }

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
                    e.Children = new object[0];
                }
            }
            catch
            {
                // child folders not probably accessible folder, may be removable?
                e.Children = new object[0];
            }



        }

        private void treeList_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            e.NodeImageIndex = 0;
        }

        private void treeList_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            if (!isImap && e.Column.FieldName == "Name")
            {
                e.Value = getValueToDisplay(e.Node);
            }
        }

        private object getValueToDisplay(TreeListNode node)
        {
            string val = (string)node.GetValue("Name");
            if (val == "localfolders")
            {
                return Res.Strings.FOL_LOCALFOLDERS;
            }
            else if (val == "archive")
            {
                return Res.Strings.FOL_ARCHIVE;
            }
            else if (val == "draft")
            {
                return Res.Strings.FOL_CONCEPT;
            }
            else if (val == "inbox")
            {
                return Res.Strings.FOL_INBOX;
            }
            else if (val == "outbox")
            {
                return Res.Strings.FOL_OUTBOX;
            }
            else if (val == "sent")
            {
                return Res.Strings.FOL_SENT;
            }
            else if (val == "trash")
            {
                return Res.Strings.FOL_TRASH;
            }

            return (string)node.GetValue("Name");
        }


        #endregion
    }
}
