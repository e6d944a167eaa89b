namespace EmailModule.EmailDB.Views
{
    using BLL;
    using System;
    using System.Windows.Forms;

    public partial class StyledTreeView : UserControl, IEmailModuleView
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyledTreeView));
            this.splitContainerTreeAndList = new DevExpress.XtraEditors.SplitContainerControl();
            this.popupControlSearchoptions = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.lblFilterOptions = new DevExpress.XtraEditors.LabelControl();
            this.chkSearchOptionsBody = new DevExpress.XtraEditors.CheckEdit();
            this.chkSearchOptionsSender = new DevExpress.XtraEditors.CheckEdit();
            this.chkSearchOptionsReceiver = new DevExpress.XtraEditors.CheckEdit();
            this.chkSearchOptionsSubject = new DevExpress.XtraEditors.CheckEdit();
            this.treeListFolders = new DevExpress.XtraTreeList.TreeList();
            this.FolderName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.FolderID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.treeIcons = new System.Windows.Forms.ImageList(this.components);
            this.buttonEditSearch = new DevExpress.XtraEditors.ButtonEdit();
            this.splitContainerListAndContent = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlMails = new DevExpress.XtraGrid.GridControl();
            this.gridViewMails = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDummy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mailView = new EmailModule.EmailDB.Views.MailView();
            this.MailHandler = new System.ComponentModel.BackgroundWorker();
            this.ImapWorker = new System.ComponentModel.BackgroundWorker();
            this.MailFetcher = new System.ComponentModel.BackgroundWorker();
            this.sfdSaveMail = new System.Windows.Forms.SaveFileDialog();
            this.fbdSaveMails = new System.Windows.Forms.FolderBrowserDialog();
            this.timerSearch = new System.Windows.Forms.Timer(this.components);
            this.ImapMessageSaver = new System.ComponentModel.BackgroundWorker();
            this.treeListColumnTreeSort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeAndList)).BeginInit();
            this.splitContainerTreeAndList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlSearchoptions)).BeginInit();
            this.popupControlSearchoptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSender.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsReceiver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSearch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerListAndContent)).BeginInit();
            this.splitContainerListAndContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlMails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMails)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerTreeAndList
            // 
            resources.ApplyResources(this.splitContainerTreeAndList, "splitContainerTreeAndList");
            this.splitContainerTreeAndList.Name = "splitContainerTreeAndList";
            // 
            // splitContainerTreeAndList.Panel1
            // 
            this.splitContainerTreeAndList.Panel1.Controls.Add(this.popupControlSearchoptions);
            this.splitContainerTreeAndList.Panel1.Controls.Add(this.treeListFolders);
            this.splitContainerTreeAndList.Panel1.Controls.Add(this.buttonEditSearch);
            this.splitContainerTreeAndList.Panel1.MinSize = 100;
            resources.ApplyResources(this.splitContainerTreeAndList.Panel1, "splitContainerTreeAndList.Panel1");
            // 
            // splitContainerTreeAndList.Panel2
            // 
            this.splitContainerTreeAndList.Panel2.Controls.Add(this.splitContainerListAndContent);
            resources.ApplyResources(this.splitContainerTreeAndList.Panel2, "splitContainerTreeAndList.Panel2");
            this.splitContainerTreeAndList.SplitterPosition = 300;
            this.splitContainerTreeAndList.SplitterPositionChanged += new System.EventHandler(this.splitContainerTreeAndList_SplitterPositionChanged);
            // 
            // popupControlSearchoptions
            // 
            this.popupControlSearchoptions.Appearance.BorderColor = System.Drawing.Color.Gray;
            this.popupControlSearchoptions.Appearance.Options.UseBorderColor = true;
            this.popupControlSearchoptions.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.popupControlSearchoptions.Controls.Add(this.lblFilterOptions);
            this.popupControlSearchoptions.Controls.Add(this.chkSearchOptionsBody);
            this.popupControlSearchoptions.Controls.Add(this.chkSearchOptionsSender);
            this.popupControlSearchoptions.Controls.Add(this.chkSearchOptionsReceiver);
            this.popupControlSearchoptions.Controls.Add(this.chkSearchOptionsSubject);
            resources.ApplyResources(this.popupControlSearchoptions, "popupControlSearchoptions");
            this.popupControlSearchoptions.Name = "popupControlSearchoptions";
            // 
            // lblFilterOptions
            // 
            this.lblFilterOptions.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblFilterOptions.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblFilterOptions, "lblFilterOptions");
            this.lblFilterOptions.Name = "lblFilterOptions";
            // 
            // chkSearchOptionsBody
            // 
            resources.ApplyResources(this.chkSearchOptionsBody, "chkSearchOptionsBody");
            this.chkSearchOptionsBody.Name = "chkSearchOptionsBody";
            this.chkSearchOptionsBody.Properties.Caption = resources.GetString("chkSearchOptionsBody.Properties.Caption");
            this.chkSearchOptionsBody.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // chkSearchOptionsSender
            // 
            resources.ApplyResources(this.chkSearchOptionsSender, "chkSearchOptionsSender");
            this.chkSearchOptionsSender.Name = "chkSearchOptionsSender";
            this.chkSearchOptionsSender.Properties.Caption = resources.GetString("chkSearchOptionsSender.Properties.Caption");
            this.chkSearchOptionsSender.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // chkSearchOptionsReceiver
            // 
            resources.ApplyResources(this.chkSearchOptionsReceiver, "chkSearchOptionsReceiver");
            this.chkSearchOptionsReceiver.Name = "chkSearchOptionsReceiver";
            this.chkSearchOptionsReceiver.Properties.Caption = resources.GetString("chkSearchOptionsReceiver.Properties.Caption");
            this.chkSearchOptionsReceiver.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // chkSearchOptionsSubject
            // 
            resources.ApplyResources(this.chkSearchOptionsSubject, "chkSearchOptionsSubject");
            this.chkSearchOptionsSubject.Name = "chkSearchOptionsSubject";
            this.chkSearchOptionsSubject.Properties.Caption = resources.GetString("chkSearchOptionsSubject.Properties.Caption");
            this.chkSearchOptionsSubject.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // treeListFolders
            // 
            this.treeListFolders.AllowDrop = true;
            resources.ApplyResources(this.treeListFolders, "treeListFolders");
            this.treeListFolders.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.FolderName,
            this.FolderID,
            this.treeListColumnTreeSort});
            this.treeListFolders.KeyFieldName = "FolderID";
            this.treeListFolders.Name = "treeListFolders";
            this.treeListFolders.OptionsBehavior.Editable = false;
            this.treeListFolders.OptionsBehavior.KeepSelectedOnClick = false;
            this.treeListFolders.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListFolders.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeListFolders.OptionsView.ShowColumns = false;
            this.treeListFolders.OptionsView.ShowHorzLines = false;
            this.treeListFolders.OptionsView.ShowIndicator = false;
            this.treeListFolders.OptionsView.ShowRoot = false;
            this.treeListFolders.OptionsView.ShowVertLines = false;
            this.treeListFolders.ParentFieldName = "ParentFolderID";
            this.treeListFolders.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1});
            this.treeListFolders.StateImageList = this.treeIcons;
            this.treeListFolders.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.treeListFolders.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.treeListFolders_GetStateImage);
            this.treeListFolders.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeListFolders_NodeCellStyle);
            this.treeListFolders.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListFolders_AfterCollapsedOrExpanded);
            this.treeListFolders.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListFolders_AfterCollapsedOrExpanded);
            this.treeListFolders.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeListFolders_FocusedNodeChanged);
            this.treeListFolders.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeListFolders_DragDrop);
            this.treeListFolders.DragOver += new System.Windows.Forms.DragEventHandler(this.treeListFolders_DragOver);
            this.treeListFolders.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeListFolders_MouseUp);
            this.treeListFolders.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.treeListFolders_GetNodeDisplayValue);
            // 
            // FolderName
            // 
            resources.ApplyResources(this.FolderName, "FolderName");
            this.FolderName.FieldName = "DisplayName";
            this.FolderName.Name = "FolderName";
            this.FolderName.OptionsColumn.AllowEdit = false;
            this.FolderName.OptionsColumn.AllowMove = false;
            this.FolderName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.FolderName.OptionsColumn.AllowSize = false;
            this.FolderName.OptionsColumn.AllowSort = false;
            this.FolderName.OptionsColumn.ReadOnly = true;
            this.FolderName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // FolderID
            // 
            resources.ApplyResources(this.FolderID, "FolderID");
            this.FolderID.FieldName = "FolderID";
            this.FolderID.Name = "FolderID";
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // treeIcons
            // 
            this.treeIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.treeIcons, "treeIcons");
            this.treeIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonEditSearch
            // 
            resources.ApplyResources(this.buttonEditSearch, "buttonEditSearch");
            this.buttonEditSearch.Name = "buttonEditSearch";
            this.buttonEditSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditSearch.Properties.Buttons"))))});
            this.buttonEditSearch.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSearch_ButtonClick);
            this.buttonEditSearch.EditValueChanged += new System.EventHandler(this.buttonEditSearch_EditValueChanged);
            // 
            // splitContainerListAndContent
            // 
            resources.ApplyResources(this.splitContainerListAndContent, "splitContainerListAndContent");
            this.splitContainerListAndContent.Name = "splitContainerListAndContent";
            // 
            // splitContainerListAndContent.Panel1
            // 
            this.splitContainerListAndContent.Panel1.Controls.Add(this.gridControlMails);
            this.splitContainerListAndContent.Panel1.MinSize = 150;
            resources.ApplyResources(this.splitContainerListAndContent.Panel1, "splitContainerListAndContent.Panel1");
            // 
            // splitContainerListAndContent.Panel2
            // 
            this.splitContainerListAndContent.Panel2.Controls.Add(this.mailView);
            resources.ApplyResources(this.splitContainerListAndContent.Panel2, "splitContainerListAndContent.Panel2");
            this.splitContainerListAndContent.SplitterPosition = 400;
            this.splitContainerListAndContent.SplitterPositionChanged += new System.EventHandler(this.splitContainerListAndContent_SplitterPositionChanged);
            // 
            // gridControlMails
            // 
            resources.ApplyResources(this.gridControlMails, "gridControlMails");
            this.gridControlMails.MainView = this.gridViewMails;
            this.gridControlMails.Name = "gridControlMails";
            this.gridControlMails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMails});
            this.gridControlMails.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gridControl_ProcessGridKey);
            this.gridControlMails.DoubleClick += new System.EventHandler(this.gridControl_DoubleClick);
            // 
            // gridViewMails
            // 
            this.gridViewMails.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(34, 34, 34);
            this.gridViewMails.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.gridViewMails.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewMails.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewMails.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(34, 34, 34);
            this.gridViewMails.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
            this.gridViewMails.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewMails.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewMails.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDummy,
            this.gridColumn1});
            this.gridViewMails.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewMails.GridControl = this.gridControlMails;
            this.gridViewMails.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gridViewMails.Name = "gridViewMails";
            this.gridViewMails.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewMails.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
            this.gridViewMails.OptionsBehavior.Editable = false;
            this.gridViewMails.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewMails.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewMails.OptionsCustomization.AllowFilter = false;
            this.gridViewMails.OptionsCustomization.AllowGroup = false;
            this.gridViewMails.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewMails.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewMails.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewMails.OptionsSelection.MultiSelect = true;
            this.gridViewMails.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewMails.OptionsView.ShowColumnHeaders = false;
            this.gridViewMails.OptionsView.ShowDetailButtons = false;
            this.gridViewMails.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewMails.OptionsView.ShowGroupedColumns = true;
            this.gridViewMails.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewMails.OptionsView.ShowGroupPanel = false;
            this.gridViewMails.OptionsView.ShowHorzLines = false;
            this.gridViewMails.OptionsView.ShowIndicator = false;
            this.gridViewMails.OptionsView.ShowPreview = true;
            this.gridViewMails.OptionsView.ShowVertLines = false;
            this.gridViewMails.PreviewFieldName = "SUBJECT";
            this.gridViewMails.RowHeight = 23;
            this.gridViewMails.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn1, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridViewMails.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gridViewMails_RowClick);
            this.gridViewMails.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewMails_CustomDrawCell);
            this.gridViewMails.CustomDrawRowPreview += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewMails_CustomDrawRowPreview);
            this.gridViewMails.TopRowChanged += new System.EventHandler(this.gridViewMails_TopRowChanged);
            this.gridViewMails.MeasurePreviewHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridViewMails_MeasurePreviewHeight);
            this.gridViewMails.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewMails_FocusedRowChanged);
            this.gridViewMails.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.gridViewMails.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
            this.gridViewMails.DataSourceChanged += new System.EventHandler(this.gridViewMails_DataSourceChanged);
            // 
            // colDummy
            // 
            resources.ApplyResources(this.colDummy, "colDummy");
            this.colDummy.Name = "colDummy";
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "RECEIVED";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // mailView
            // 
            this.mailView.Appearance.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.mailView.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.mailView, "mailView");
            this.mailView.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
            this.mailView.Name = "mailView";
            // 
            // MailHandler
            // 
            this.MailHandler.WorkerSupportsCancellation = true;
            this.MailHandler.DoWork += new System.ComponentModel.DoWorkEventHandler(this.MailHandler_DoWork);
            this.MailHandler.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.MailHandler_RunWorkerCompleted);
            // 
            // ImapWorker
            // 
            this.ImapWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ImapWorker_DoWork);
            this.ImapWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ImapWorker_RunWorkerCompleted);
            // 
            // MailFetcher
            // 
            this.MailFetcher.WorkerReportsProgress = true;
            this.MailFetcher.DoWork += new System.ComponentModel.DoWorkEventHandler(this.MailFetcher_DoWork);
            this.MailFetcher.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.MailFetcher_ProgressChanged);
            this.MailFetcher.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.MailFetcher_RunWorkerCompleted);
            // 
            // timerSearch
            // 
            this.timerSearch.Interval = 500;
            this.timerSearch.Tick += new System.EventHandler(this.timerSearch_Tick);
            // 
            // ImapMessageSaver
            // 
            this.ImapMessageSaver.WorkerSupportsCancellation = true;
            this.ImapMessageSaver.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ImapMessageSaver_DoWork);
            // 
            // treeListColumnTreeSort
            // 
            resources.ApplyResources(this.treeListColumnTreeSort, "treeListColumnTreeSort");
            this.treeListColumnTreeSort.FieldName = "TreeSort";
            this.treeListColumnTreeSort.Name = "treeListColumnTreeSort";
            // 
            // StyledTreeView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerTreeAndList);
            this.Name = "StyledTreeView";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeAndList)).EndInit();
            this.splitContainerTreeAndList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlSearchoptions)).EndInit();
            this.popupControlSearchoptions.ResumeLayout(false);
            this.popupControlSearchoptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSender.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsReceiver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSearch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerListAndContent)).EndInit();
            this.splitContainerListAndContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlMails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMails)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Describes one message by its message ID, folder name, account, e-mail ID and file name,
        /// passed around as a single object.
        /// </summary>
        private class ImapMessageSaverItem
        {
            public int EmailId { get; set; }

            public int FolderId { get; set; }

            public string MessageId { get; set; }

            public string Filename { get; set; }

            public string FolderName { get; set; }

            public MailAccount Account { get; set; }

			/// <summary>
			/// FolderId is not taken by this constructor, so it stays 0 until a caller assigns it.
			/// </summary>
			public ImapMessageSaverItem(string messageId, string filename, string foldername, MailAccount account, int emailId)
			{
				MessageId = messageId;
				Filename = filename;
				FolderName = foldername;
				Account = account;
				EmailId = emailId;
			}
        }
    }
}
