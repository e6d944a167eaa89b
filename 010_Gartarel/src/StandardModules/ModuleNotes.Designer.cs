namespace StandardModules
{
    partial class ModuleNotes
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleNotes));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlNotes = new DevExpress.XtraGrid.GridControl();
            this.gridViewNotes = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonEditSearch = new DevExpress.XtraEditors.ButtonEdit();
            this.labelFolders = new DevExpress.XtraEditors.LabelControl();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLastEdited = new DevExpress.XtraEditors.LabelControl();
            this.pictureEditCategory = new DevExpress.XtraEditors.PictureEdit();
            this.memoDescription = new DevExpress.XtraEditors.MemoEdit();
            this.lblCategories = new DevExpress.XtraEditors.LabelControl();
            this.lblDate = new DevExpress.XtraEditors.LabelControl();
            this.timerSearch = new System.Windows.Forms.Timer(this.components);
            this.gridColumnCreated = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSearch.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditCategory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoDescription.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Name = "splitContainerControl1";
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            this.splitContainerControl1.Panel1.Controls.Add(this.gridControlNotes);
            this.splitContainerControl1.Panel1.Controls.Add(this.buttonEditSearch);
            this.splitContainerControl1.Panel1.MinSize = 300;
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.Panel2.Controls.Add(this.labelFolders);
            this.splitContainerControl1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainerControl1.Panel2.Controls.Add(this.labelLastEdited);
            this.splitContainerControl1.Panel2.Controls.Add(this.pictureEditCategory);
            this.splitContainerControl1.Panel2.Controls.Add(this.memoDescription);
            this.splitContainerControl1.Panel2.Controls.Add(this.lblCategories);
            this.splitContainerControl1.Panel2.Controls.Add(this.lblDate);
            this.splitContainerControl1.SplitterPosition = 350;
            this.splitContainerControl1.SplitterPositionChanged += new System.EventHandler(this.splitContainerControl1_SplitterPositionChanged);
            // 
            // gridControlNotes
            // 
            resources.ApplyResources(this.gridControlNotes, "gridControlNotes");
            this.gridControlNotes.EmbeddedNavigator.AccessibleDescription = resources.GetString("gridControlNotes.EmbeddedNavigator.AccessibleDescription");
            this.gridControlNotes.EmbeddedNavigator.AccessibleName = resources.GetString("gridControlNotes.EmbeddedNavigator.AccessibleName");
            this.gridControlNotes.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("gridControlNotes.EmbeddedNavigator.AllowHtmlTextInToolTip")));
            this.gridControlNotes.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridControlNotes.EmbeddedNavigator.Anchor")));
            this.gridControlNotes.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gridControlNotes.EmbeddedNavigator.BackgroundImage")));
            this.gridControlNotes.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("gridControlNotes.EmbeddedNavigator.BackgroundImageLayout")));
            this.gridControlNotes.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridControlNotes.EmbeddedNavigator.ImeMode")));
            this.gridControlNotes.EmbeddedNavigator.MaximumSize = ((System.Drawing.Size)(resources.GetObject("gridControlNotes.EmbeddedNavigator.MaximumSize")));
            this.gridControlNotes.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gridControlNotes.EmbeddedNavigator.TextLocation")));
            this.gridControlNotes.EmbeddedNavigator.ToolTip = resources.GetString("gridControlNotes.EmbeddedNavigator.ToolTip");
            this.gridControlNotes.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gridControlNotes.EmbeddedNavigator.ToolTipIconType")));
            this.gridControlNotes.EmbeddedNavigator.ToolTipTitle = resources.GetString("gridControlNotes.EmbeddedNavigator.ToolTipTitle");
            this.gridControlNotes.MainView = this.gridViewNotes;
            this.gridControlNotes.Name = "gridControlNotes";
            this.gridControlNotes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewNotes});
            // 
            // gridViewNotes
            // 
            this.gridViewNotes.Appearance.Preview.ForeColor = System.Drawing.Color.Black;
            this.gridViewNotes.Appearance.Preview.Options.UseFont = true;
            this.gridViewNotes.Appearance.Preview.Options.UseForeColor = true;
            resources.ApplyResources(this.gridViewNotes, "gridViewNotes");
            this.gridViewNotes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumnCreated});
            this.gridViewNotes.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewNotes.GridControl = this.gridControlNotes;
            this.gridViewNotes.Name = "gridViewNotes";
            this.gridViewNotes.OptionsBehavior.Editable = false;
            this.gridViewNotes.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewNotes.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewNotes.OptionsCustomization.AllowFilter = false;
            this.gridViewNotes.OptionsCustomization.AllowGroup = false;
            this.gridViewNotes.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewNotes.OptionsCustomization.AllowSort = false;
            this.gridViewNotes.OptionsMenu.EnableColumnMenu = false;
            this.gridViewNotes.OptionsMenu.EnableFooterMenu = false;
            this.gridViewNotes.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewNotes.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewNotes.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewNotes.OptionsView.ShowColumnHeaders = false;
            this.gridViewNotes.OptionsView.ShowDetailButtons = false;
            this.gridViewNotes.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewNotes.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewNotes.OptionsView.ShowGroupPanel = false;
            this.gridViewNotes.OptionsView.ShowHorzLines = false;
            this.gridViewNotes.OptionsView.ShowIndicator = false;
            this.gridViewNotes.OptionsView.ShowPreview = true;
            this.gridViewNotes.OptionsView.ShowVertLines = false;
            this.gridViewNotes.PreviewFieldName = "Description";
            this.gridViewNotes.PreviewIndent = 5;
            this.gridViewNotes.RowHeight = 30;
            this.gridViewNotes.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnCreated, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridViewNotes.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gridViewNotes_RowClick);
            this.gridViewNotes.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewNotes_CustomDrawCell);
            this.gridViewNotes.CustomDrawRowPreview += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewNotes_CustomDrawRowPreview);
            this.gridViewNotes.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewNotes_FocusedRowChanged);
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceCell.Options.UseFont = true;
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.Name = "gridColumn1";
            // 
            // buttonEditSearch
            // 
            resources.ApplyResources(this.buttonEditSearch, "buttonEditSearch");
            this.buttonEditSearch.Name = "buttonEditSearch";
            this.buttonEditSearch.Properties.AccessibleDescription = resources.GetString("buttonEditSearch.Properties.AccessibleDescription");
            this.buttonEditSearch.Properties.AccessibleName = resources.GetString("buttonEditSearch.Properties.AccessibleName");
            this.buttonEditSearch.Properties.AutoHeight = ((bool)(resources.GetObject("buttonEditSearch.Properties.AutoHeight")));
            this.buttonEditSearch.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            serializableAppearanceObject1.BackColor = System.Drawing.Color.White;
            serializableAppearanceObject1.Options.UseBackColor = true;
            this.buttonEditSearch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditSearch.Properties.Buttons"))), resources.GetString("buttonEditSearch.Properties.Buttons1"), ((int)(resources.GetObject("buttonEditSearch.Properties.Buttons2"))), ((bool)(resources.GetObject("buttonEditSearch.Properties.Buttons3"))), ((bool)(resources.GetObject("buttonEditSearch.Properties.Buttons4"))), ((bool)(resources.GetObject("buttonEditSearch.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("buttonEditSearch.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("buttonEditSearch.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("buttonEditSearch.Properties.Buttons8"), resources.GetObject("buttonEditSearch.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("buttonEditSearch.Properties.Buttons10"))), ((bool)(resources.GetObject("buttonEditSearch.Properties.Buttons11"))))});
            this.buttonEditSearch.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.buttonEditSearch.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("buttonEditSearch.Properties.Mask.AutoComplete")));
            this.buttonEditSearch.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("buttonEditSearch.Properties.Mask.BeepOnError")));
            this.buttonEditSearch.Properties.Mask.EditMask = resources.GetString("buttonEditSearch.Properties.Mask.EditMask");
            this.buttonEditSearch.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("buttonEditSearch.Properties.Mask.IgnoreMaskBlank")));
            this.buttonEditSearch.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("buttonEditSearch.Properties.Mask.MaskType")));
            this.buttonEditSearch.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("buttonEditSearch.Properties.Mask.PlaceHolder")));
            this.buttonEditSearch.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("buttonEditSearch.Properties.Mask.SaveLiteral")));
            this.buttonEditSearch.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("buttonEditSearch.Properties.Mask.ShowPlaceHolders")));
            this.buttonEditSearch.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("buttonEditSearch.Properties.Mask.UseMaskAsDisplayFormat")));
            this.buttonEditSearch.Properties.NullValuePrompt = resources.GetString("buttonEditSearch.Properties.NullValuePrompt");
            this.buttonEditSearch.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditSearch_ButtonClick);
            this.buttonEditSearch.EditValueChanged += new System.EventHandler(this.buttonEditSearch_EditValueChanged);
            // 
            // labelFolders
            // 
            resources.ApplyResources(this.labelFolders, "labelFolders");
            this.labelFolders.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.labelFolders.Appearance.Options.UseFont = true;
            this.labelFolders.Appearance.Options.UseForeColor = true;
            this.labelFolders.Name = "labelFolders";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelLastEdited
            // 
            resources.ApplyResources(this.labelLastEdited, "labelLastEdited");
            this.labelLastEdited.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.labelLastEdited.Appearance.Options.UseFont = true;
            this.labelLastEdited.Appearance.Options.UseForeColor = true;
            this.labelLastEdited.Name = "labelLastEdited";
            // 
            // pictureEditCategory
            // 
            resources.ApplyResources(this.pictureEditCategory, "pictureEditCategory");
            this.pictureEditCategory.Name = "pictureEditCategory";
            this.pictureEditCategory.Properties.AccessibleDescription = resources.GetString("pictureEditCategory.Properties.AccessibleDescription");
            this.pictureEditCategory.Properties.AccessibleName = resources.GetString("pictureEditCategory.Properties.AccessibleName");
            this.pictureEditCategory.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEditCategory.Properties.NullText = resources.GetString("pictureEditCategory.Properties.NullText");
            this.pictureEditCategory.Properties.ReadOnly = true;
            this.pictureEditCategory.Properties.ShowMenu = false;
            this.pictureEditCategory.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureEditCategory_MouseClick);
            // 
            // memoDescription
            // 
            resources.ApplyResources(this.memoDescription, "memoDescription");
            this.memoDescription.Name = "memoDescription";
            this.memoDescription.Properties.AccessibleDescription = resources.GetString("memoDescription.Properties.AccessibleDescription");
            this.memoDescription.Properties.AccessibleName = resources.GetString("memoDescription.Properties.AccessibleName");
            this.memoDescription.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.memoDescription.Properties.Appearance.Options.UseBackColor = true;
            this.memoDescription.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.memoDescription.Properties.MaxLength = 3999;
            this.memoDescription.Properties.NullValuePrompt = resources.GetString("memoDescription.Properties.NullValuePrompt");
            this.memoDescription.Enter += new System.EventHandler(this.memoDescription_Enter);
            this.memoDescription.Leave += new System.EventHandler(this.memoDescription_Leave);
            // 
            // lblCategories
            // 
            resources.ApplyResources(this.lblCategories, "lblCategories");
            this.lblCategories.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.lblCategories.Appearance.Options.UseFont = true;
            this.lblCategories.Appearance.Options.UseForeColor = true;
            this.lblCategories.Appearance.Options.UseTextOptions = true;
            this.lblCategories.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblCategories.Name = "lblCategories";
            this.lblCategories.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureEditCategory_MouseClick);
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.lblDate.Appearance.Options.UseFont = true;
            this.lblDate.Appearance.Options.UseForeColor = true;
            this.lblDate.Name = "lblDate";
            // 
            // timerSearch
            // 
            this.timerSearch.Interval = 300;
            this.timerSearch.Tick += new System.EventHandler(this.timerSearch_Tick);
            // 
            // gridColumnCreated
            // 
            resources.ApplyResources(this.gridColumnCreated, "gridColumnCreated");
            this.gridColumnCreated.FieldName = "Created";
            this.gridColumnCreated.Name = "gridColumnCreated";
            this.gridColumnCreated.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // ModuleNotes
            // 
            resources.ApplyResources(this, "$this");
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "ModuleNotes";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditSearch.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditCategory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoDescription.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.LabelControl lblDate;
        private DevExpress.XtraEditors.LabelControl lblCategories;
        private DevExpress.XtraEditors.MemoEdit memoDescription;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSearch;
        private System.Windows.Forms.Timer timerSearch;
        private DevExpress.XtraGrid.GridControl gridControlNotes;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewNotes;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.PictureEdit pictureEditCategory;
        private DevExpress.XtraEditors.LabelControl labelLastEdited;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl labelFolders;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCreated;
    }
}
