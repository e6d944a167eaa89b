namespace EmailModule.EmailDB.Views
{
	public partial class TreeView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView
	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeView));
			this.splitContainerTreeAndList = new DevExpress.XtraEditors.SplitContainerControl();
			this.treeListFolders = new DevExpress.XtraTreeList.TreeList();
			this.FolderName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.FolderID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.treeIcons = new System.Windows.Forms.ImageList();
			this.buttonEditSearch = new DevExpress.XtraEditors.ButtonEdit();
			this.splitContainerListAndContent = new DevExpress.XtraEditors.SplitContainerControl();
			this.popupControlSearchoptions = new DevExpress.XtraBars.PopupControlContainer();
			this.lblFilterOptions = new DevExpress.XtraEditors.LabelControl();
			this.chkSearchOptionsBody = new DevExpress.XtraEditors.CheckEdit();
			this.chkSearchOptionsSender = new DevExpress.XtraEditors.CheckEdit();
			this.chkSearchOptionsReceiver = new DevExpress.XtraEditors.CheckEdit();
			this.chkSearchOptionsSubject = new DevExpress.XtraEditors.CheckEdit();
			this.gridControlMails = new DevExpress.XtraGrid.GridControl();
			this.gridViewHorz = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.HasAttachment = new DevExpress.XtraGrid.Columns.GridColumn();
			this.Status = new DevExpress.XtraGrid.Columns.GridColumn();
			this.Address = new DevExpress.XtraGrid.Columns.GridColumn();
			this.Subject = new DevExpress.XtraGrid.Columns.GridColumn();
			this.Date = new DevExpress.XtraGrid.Columns.GridColumn();
			this.MailSize = new DevExpress.XtraGrid.Columns.GridColumn();
			this.DateGrouping = new DevExpress.XtraGrid.Columns.GridColumn();
			this.Category = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridViewVert = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.HasAttachmentVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.StatusVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.AddressVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.SubjectVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.DateVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.MailSizeVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.DateGroupVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.CategoryVert = new DevExpress.XtraGrid.Columns.GridColumn();
			this.mailView = new EmailModule.EmailDB.Views.MailView();
			this.MailHandler = new System.ComponentModel.BackgroundWorker();
			this.sfdSaveMail = new System.Windows.Forms.SaveFileDialog();
			this.fbdSaveMails = new System.Windows.Forms.FolderBrowserDialog();
			this.ImapWorker = new System.ComponentModel.BackgroundWorker();
			this.MailFetcher = new System.ComponentModel.BackgroundWorker();
			this.timerSearch = new System.Windows.Forms.Timer();
			this.ImapMessageSaver = new System.ComponentModel.BackgroundWorker();
			this.treeListColumnTreeSort = new DevExpress.XtraTreeList.Columns.TreeListColumn();

			((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeAndList)).BeginInit();
			this.splitContainerTreeAndList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeListFolders)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditSearch.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerListAndContent)).BeginInit();
			this.splitContainerListAndContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupControlSearchoptions)).BeginInit();
			this.popupControlSearchoptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsBody.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSender.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsReceiver.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSubject.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlMails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewHorz)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewVert)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainerTreeAndList
			// 
			resources.ApplyResources(this.splitContainerTreeAndList, "splitContainerTreeAndList");
			this.splitContainerTreeAndList.Name = "splitContainerTreeAndList";
			// 
			// splitContainerTreeAndList.Panel1
			// 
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
			this.treeListFolders.GetNodeDisplayValue += new DevExpress.XtraTreeList.GetNodeDisplayValueEventHandler(this.treeListFolders_GetNodeDisplayValue);
			this.treeListFolders.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListFolders_NodeCollapsedOrExpanded);
			this.treeListFolders.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListFolders_NodeCollapsedOrExpanded);
			this.treeListFolders.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeListFolders_FocusedNodeChanged);
			this.treeListFolders.CalcNodeDragImageIndex += new DevExpress.XtraTreeList.CalcNodeDragImageIndexEventHandler(this.treeListFolders_CalcNodeDragImageIndex);
			this.treeListFolders.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeListFolders_DragDrop);
			this.treeListFolders.DragOver += new System.Windows.Forms.DragEventHandler(this.treeListFolders_DragOver);
			this.treeListFolders.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeListFolders_MouseUp);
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
			this.splitContainerListAndContent.Horizontal = false;
			this.splitContainerListAndContent.Name = "splitContainerListAndContent";
			// 
			// splitContainerListAndContent.Panel1
			// 
			this.splitContainerListAndContent.Panel1.Controls.Add(this.popupControlSearchoptions);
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
			// popupControlSearchoptions
			// 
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
			// gridControlMails
			// 
			resources.ApplyResources(this.gridControlMails, "gridControlMails");
			this.gridControlMails.MainView = this.gridViewHorz;
			this.gridControlMails.Name = "gridControlMails";
			this.gridControlMails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewHorz,
            this.gridViewVert});
			this.gridControlMails.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gridControl_ProcessGridKey);
			this.gridControlMails.DoubleClick += new System.EventHandler(this.gridControl_DoubleClick);
			// 
			// gridViewHorz
			// 
			this.gridViewHorz.Appearance.FocusedRow.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewHorz.Appearance.FocusedRow.Options.UseFont = true;
			this.gridViewHorz.Appearance.GroupRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewHorz.Appearance.GroupRow.Options.UseFont = true;
			this.gridViewHorz.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewHorz.Appearance.HeaderPanel.Options.UseFont = true;
			this.gridViewHorz.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewHorz.Appearance.Row.Options.UseFont = true;
			this.gridViewHorz.Appearance.SelectedRow.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewHorz.Appearance.SelectedRow.Options.UseFont = true;
			this.gridViewHorz.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridViewHorz.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.HasAttachment,
            this.Status,
            this.Address,
            this.Subject,
            this.Date,
            this.MailSize,
            this.DateGrouping,
            this.Category});
			this.gridViewHorz.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridViewHorz.GridControl = this.gridControlMails;
			this.gridViewHorz.GroupRowHeight = 40;
			this.gridViewHorz.Name = "gridViewHorz";
			this.gridViewHorz.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewHorz.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridViewHorz.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridViewHorz.OptionsBehavior.AutoExpandAllGroups = true;
			this.gridViewHorz.OptionsBehavior.Editable = false;
			this.gridViewHorz.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewHorz.OptionsCustomization.AllowFilter = false;
			this.gridViewHorz.OptionsCustomization.AllowGroup = false;
			this.gridViewHorz.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewHorz.OptionsLayout.StoreDataSettings = false;
			this.gridViewHorz.OptionsMenu.EnableColumnMenu = false;
			this.gridViewHorz.OptionsMenu.EnableFooterMenu = false;
			this.gridViewHorz.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewHorz.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
			this.gridViewHorz.OptionsMenu.ShowGroupSortSummaryItems = false;
			this.gridViewHorz.OptionsMenu.ShowGroupSummaryEditorItem = true;
			this.gridViewHorz.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewHorz.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridViewHorz.OptionsSelection.MultiSelect = true;
			this.gridViewHorz.OptionsView.GroupDrawMode = DevExpress.XtraGrid.Views.Grid.GroupDrawMode.Office2003;
			this.gridViewHorz.OptionsView.ShowGroupPanel = false;
			this.gridViewHorz.OptionsView.ShowIndicator = false;
			this.gridViewHorz.OptionsView.ShowVertLines = false;
			this.gridViewHorz.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.Date, DevExpress.Data.ColumnSortOrder.Descending)});
			this.gridViewHorz.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gridView_RowClick);
			this.gridViewHorz.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
			this.gridViewHorz.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawGroupRow);
			this.gridViewHorz.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
			this.gridViewHorz.TopRowChanged += new System.EventHandler(this.gridView_TopRowChanged);
			this.gridViewHorz.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			this.gridViewHorz.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
			this.gridViewHorz.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
			// 
			// HasAttachment
			// 
			this.HasAttachment.AppearanceHeader.ForeColor = System.Drawing.Color.Transparent;
			this.HasAttachment.AppearanceHeader.Options.UseForeColor = true;
			resources.ApplyResources(this.HasAttachment, "HasAttachment");
			this.HasAttachment.FieldName = "HASATTACHMENT";
			this.HasAttachment.MaxWidth = 25;
			this.HasAttachment.MinWidth = 25;
			this.HasAttachment.Name = "HasAttachment";
			this.HasAttachment.OptionsColumn.AllowMove = false;
			this.HasAttachment.OptionsColumn.AllowShowHide = false;
			this.HasAttachment.OptionsColumn.AllowSize = false;
			this.HasAttachment.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.HasAttachment.OptionsColumn.ShowCaption = false;
			this.HasAttachment.OptionsFilter.AllowFilter = false;
			// 
			// Status
			// 
			this.Status.AppearanceHeader.ForeColor = System.Drawing.Color.Transparent;
			this.Status.AppearanceHeader.Options.UseForeColor = true;
			resources.ApplyResources(this.Status, "Status");
			this.Status.FieldName = "STATUSVAL";
			this.Status.MaxWidth = 25;
			this.Status.MinWidth = 25;
			this.Status.Name = "Status";
			this.Status.OptionsColumn.AllowMove = false;
			this.Status.OptionsColumn.AllowShowHide = false;
			this.Status.OptionsColumn.AllowSize = false;
			this.Status.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.Status.OptionsColumn.ShowCaption = false;
			this.Status.OptionsFilter.AllowFilter = false;
			// 
			// Address
			// 
			resources.ApplyResources(this.Address, "Address");
			this.Address.FieldName = "ADDRESS";
			this.Address.Name = "Address";
			this.Address.OptionsColumn.AllowEdit = false;
			this.Address.OptionsColumn.AllowIncrementalSearch = false;
			this.Address.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.Address.OptionsFilter.AllowFilter = false;
			this.Address.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			// 
			// Subject
			// 
			resources.ApplyResources(this.Subject, "Subject");
			this.Subject.FieldName = "SUBJECT";
			this.Subject.Name = "Subject";
			this.Subject.OptionsColumn.AllowIncrementalSearch = false;
			this.Subject.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.Subject.OptionsFilter.AllowFilter = false;
			// 
			// Date
			// 
			resources.ApplyResources(this.Date, "Date");
			this.Date.DisplayFormat.FormatString = "g";
			this.Date.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.Date.FieldName = "RECEIVED";
			this.Date.Name = "Date";
			this.Date.OptionsColumn.AllowIncrementalSearch = false;
			this.Date.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.Date.OptionsFilter.AllowFilter = false;
			// 
			// MailSize
			// 
			resources.ApplyResources(this.MailSize, "MailSize");
			this.MailSize.FieldName = "FILESIZE";
			this.MailSize.MinWidth = 50;
			this.MailSize.Name = "MailSize";
			this.MailSize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			// 
			// DateGrouping
			// 
			resources.ApplyResources(this.DateGrouping, "DateGrouping");
			this.DateGrouping.FieldName = "DATEGROUPING";
			this.DateGrouping.Name = "DateGrouping";
			this.DateGrouping.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// Category
			// 
			this.Category.AppearanceHeader.ForeColor = System.Drawing.Color.Transparent;
			this.Category.AppearanceHeader.Options.UseForeColor = true;
			resources.ApplyResources(this.Category, "Category");
			this.Category.FieldName = "CATEGORYVAL";
			this.Category.MaxWidth = 25;
			this.Category.MinWidth = 25;
			this.Category.Name = "Category";
			this.Category.OptionsColumn.AllowMove = false;
			this.Category.OptionsColumn.AllowShowHide = false;
			this.Category.OptionsColumn.AllowSize = false;
			this.Category.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.Category.OptionsColumn.ShowCaption = false;
			// 
			// gridViewVert
			// 
			this.gridViewVert.Appearance.FocusedRow.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.gridViewVert.Appearance.FocusedRow.Options.UseFont = true;
			this.gridViewVert.Appearance.GroupRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridViewVert.Appearance.GroupRow.Options.UseFont = true;
			this.gridViewVert.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.gridViewVert.Appearance.HeaderPanel.Options.UseFont = true;
			this.gridViewVert.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
			this.gridViewVert.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridViewVert.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.gridViewVert.Appearance.Row.Options.UseFont = true;
			this.gridViewVert.Appearance.SelectedRow.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.gridViewVert.Appearance.SelectedRow.Options.UseFont = true;
			this.gridViewVert.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridViewVert.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.HasAttachmentVert,
            this.StatusVert,
            this.AddressVert,
            this.SubjectVert,
            this.DateVert,
            this.MailSizeVert,
            this.DateGroupVert,
            this.CategoryVert});
			this.gridViewVert.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridViewVert.GridControl = this.gridControlMails;
			this.gridViewVert.GroupRowHeight = 40;
			this.gridViewVert.Name = "gridViewVert";
			this.gridViewVert.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridViewVert.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridViewVert.OptionsBehavior.AllowIncrementalSearch = true;
			this.gridViewVert.OptionsBehavior.AutoExpandAllGroups = true;
			this.gridViewVert.OptionsBehavior.Editable = false;
			this.gridViewVert.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewVert.OptionsCustomization.AllowFilter = false;
			this.gridViewVert.OptionsCustomization.AllowGroup = false;
			this.gridViewVert.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewVert.OptionsLayout.StoreDataSettings = false;
			this.gridViewVert.OptionsMenu.EnableColumnMenu = false;
			this.gridViewVert.OptionsMenu.EnableFooterMenu = false;
			this.gridViewVert.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewVert.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
			this.gridViewVert.OptionsMenu.ShowGroupSortSummaryItems = false;
			this.gridViewVert.OptionsMenu.ShowGroupSummaryEditorItem = true;
			this.gridViewVert.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridViewVert.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridViewVert.OptionsSelection.MultiSelect = true;
			this.gridViewVert.OptionsView.GroupDrawMode = DevExpress.XtraGrid.Views.Grid.GroupDrawMode.Office2003;
			this.gridViewVert.OptionsView.ShowGroupPanel = false;
			this.gridViewVert.OptionsView.ShowHorzLines = false;
			this.gridViewVert.OptionsView.ShowIndicator = false;
			this.gridViewVert.OptionsView.ShowPreview = true;
			this.gridViewVert.OptionsView.ShowVertLines = false;
			this.gridViewVert.PreviewFieldName = "SUBJECT";
			this.gridViewVert.PreviewIndent = 52;
			this.gridViewVert.PreviewLineCount = 1;
			this.gridViewVert.RowHeight = 20;
			this.gridViewVert.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gridView_RowClick);
			this.gridViewVert.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
			this.gridViewVert.CustomDrawRowPreview += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawRowPreview);
			this.gridViewVert.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawGroupRow);
			this.gridViewVert.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
			this.gridViewVert.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			this.gridViewVert.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
			this.gridViewVert.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseMove);
			// 
			// HasAttachmentVert
			// 
			this.HasAttachmentVert.AppearanceHeader.ForeColor = System.Drawing.Color.Transparent;
			this.HasAttachmentVert.AppearanceHeader.Options.UseForeColor = true;
			resources.ApplyResources(this.HasAttachmentVert, "HasAttachmentVert");
			this.HasAttachmentVert.FieldName = "HASATTACHMENT";
			this.HasAttachmentVert.MaxWidth = 25;
			this.HasAttachmentVert.MinWidth = 25;
			this.HasAttachmentVert.Name = "HasAttachmentVert";
			this.HasAttachmentVert.OptionsColumn.AllowMove = false;
			this.HasAttachmentVert.OptionsColumn.AllowSize = false;
			this.HasAttachmentVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.HasAttachmentVert.OptionsColumn.FixedWidth = true;
			this.HasAttachmentVert.OptionsColumn.ShowCaption = false;
			this.HasAttachmentVert.OptionsFilter.AllowFilter = false;
			// 
			// StatusVert
			// 
			this.StatusVert.AppearanceHeader.ForeColor = System.Drawing.Color.Transparent;
			this.StatusVert.AppearanceHeader.Options.UseForeColor = true;
			resources.ApplyResources(this.StatusVert, "StatusVert");
			this.StatusVert.FieldName = "STATUSVAL";
			this.StatusVert.MaxWidth = 25;
			this.StatusVert.MinWidth = 25;
			this.StatusVert.Name = "StatusVert";
			this.StatusVert.OptionsColumn.AllowMove = false;
			this.StatusVert.OptionsColumn.AllowSize = false;
			this.StatusVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.StatusVert.OptionsColumn.FixedWidth = true;
			this.StatusVert.OptionsColumn.ShowCaption = false;
			this.StatusVert.OptionsFilter.AllowFilter = false;
			// 
			// AddressVert
			// 
			resources.ApplyResources(this.AddressVert, "AddressVert");
			this.AddressVert.FieldName = "ADDRESS";
			this.AddressVert.Name = "AddressVert";
			this.AddressVert.OptionsColumn.AllowEdit = false;
			this.AddressVert.OptionsColumn.AllowIncrementalSearch = false;
			this.AddressVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.AddressVert.OptionsFilter.AllowFilter = false;
			this.AddressVert.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			// 
			// SubjectVert
			// 
			resources.ApplyResources(this.SubjectVert, "SubjectVert");
			this.SubjectVert.FieldName = "SUBJECT";
			this.SubjectVert.Name = "SubjectVert";
			this.SubjectVert.OptionsColumn.AllowIncrementalSearch = false;
			this.SubjectVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.SubjectVert.OptionsFilter.AllowFilter = false;
			// 
			// DateVert
			// 
			resources.ApplyResources(this.DateVert, "DateVert");
			this.DateVert.DisplayFormat.FormatString = "g";
			this.DateVert.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.DateVert.FieldName = "RECEIVED";
			this.DateVert.Name = "DateVert";
			this.DateVert.OptionsColumn.AllowIncrementalSearch = false;
			this.DateVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.DateVert.OptionsFilter.AllowFilter = false;
			// 
			// MailSizeVert
			// 
			resources.ApplyResources(this.MailSizeVert, "MailSizeVert");
			this.MailSizeVert.FieldName = "FILESIZE";
			this.MailSizeVert.MinWidth = 50;
			this.MailSizeVert.Name = "MailSizeVert";
			this.MailSizeVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			// 
			// DateGroupVert
			// 
			resources.ApplyResources(this.DateGroupVert, "DateGroupVert");
			this.DateGroupVert.FieldName = "DATEGROUPING";
			this.DateGroupVert.Name = "DateGroupVert";
			this.DateGroupVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// CategoryVert
			// 
			this.CategoryVert.AppearanceHeader.ForeColor = System.Drawing.Color.Transparent;
			this.CategoryVert.AppearanceHeader.Options.UseForeColor = true;
			resources.ApplyResources(this.CategoryVert, "CategoryVert");
			this.CategoryVert.FieldName = "CATEGORYVAL";
			this.CategoryVert.MaxWidth = 25;
			this.CategoryVert.MinWidth = 25;
			this.CategoryVert.Name = "CategoryVert";
			this.CategoryVert.OptionsColumn.AllowMove = false;
			this.CategoryVert.OptionsColumn.AllowShowHide = false;
			this.CategoryVert.OptionsColumn.AllowSize = false;
			this.CategoryVert.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.CategoryVert.OptionsColumn.ShowCaption = false;
			// 
			// mailView
			// 
			this.mailView.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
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
			// ($this)
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerTreeAndList);
			this.Name = "TreeView";

			((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeAndList)).EndInit();
			this.splitContainerTreeAndList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeListFolders)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditSearch.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerListAndContent)).EndInit();
			this.splitContainerListAndContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.popupControlSearchoptions)).EndInit();
			this.popupControlSearchoptions.ResumeLayout(false);
			this.popupControlSearchoptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsBody.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSender.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsReceiver.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSubject.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControlMails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewHorz)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewVert)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
