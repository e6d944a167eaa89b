namespace Gartarel.Views
{
	partial class FolderInfoView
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderInfoView));
			this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.barButtonItemAll = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemUsers = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemGroups = new DevExpress.XtraBars.BarButtonItem();
			this.dropDownButtonRightType = new DevExpress.XtraEditors.DropDownButton();
			this.popupMenuRightType = new DevExpress.XtraBars.PopupMenu(this.components);
			this.clientPanel = new DevExpress.XtraEditors.PanelControl();
			this.iOk = new DevExpress.XtraEditors.SimpleButton();
			this.iCancel = new DevExpress.XtraEditors.SimpleButton();
			this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
			this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
			this.simpleButtonClear = new DevExpress.XtraEditors.SimpleButton();
			this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.textEditFolderName = new DevExpress.XtraEditors.TextEdit();
			this.colorEdit = new DevExpress.XtraEditors.ColorEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControlType = new DevExpress.XtraEditors.LabelControl();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.textEditPath = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.xtraTabPageSecurity = new DevExpress.XtraTab.XtraTabPage();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.checkEditDelete = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditWrite = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditCreate = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditRead = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.listBoxControl = new DevExpress.XtraEditors.ListBoxControl();
			this.textEditOwner = new DevExpress.XtraEditors.TextEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.dialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuRightType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clientPanel)).BeginInit();
			this.clientPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
			this.xtraTabControl1.SuspendLayout();
			this.xtraTabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditFolderName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.colorEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditPath.Properties)).BeginInit();
			this.xtraTabPageSecurity.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDelete.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditWrite.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditCreate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditRead.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.listBoxControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditOwner.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// ribbon
			// 
			resources.ApplyResources(this.ribbon, "ribbon");
			this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barButtonItemAll,
			this.barButtonItemUsers,
			this.barButtonItemGroups});
			this.ribbon.MaxItemId = 3;
			this.ribbon.Name = "ribbon";
			this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
			this.ribbon.ShowToolbarCustomizeItem = false;
			this.ribbon.Toolbar.ShowCustomizeItem = false;
			this.ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
			// 
			// barButtonItemAll
			// 
			resources.ApplyResources(this.barButtonItemAll, "barButtonItemAll");
			this.barButtonItemAll.Id = 0;
			this.barButtonItemAll.Name = "barButtonItemAll";
			this.barButtonItemAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAll_ItemClick);
			// 
			// barButtonItemUsers
			// 
			resources.ApplyResources(this.barButtonItemUsers, "barButtonItemUsers");
			this.barButtonItemUsers.Id = 1;
			this.barButtonItemUsers.Name = "barButtonItemUsers";
			this.barButtonItemUsers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemUsers_ItemClick);
			// 
			// barButtonItemGroups
			// 
			resources.ApplyResources(this.barButtonItemGroups, "barButtonItemGroups");
			this.barButtonItemGroups.Id = 2;
			this.barButtonItemGroups.Name = "barButtonItemGroups";
			this.barButtonItemGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGroups_ItemClick);
			// 
			// dropDownButtonRightType
			// 
			this.dropDownButtonRightType.DropDownControl = this.popupMenuRightType;
			resources.ApplyResources(this.dropDownButtonRightType, "dropDownButtonRightType");
			this.dropDownButtonRightType.Name = "dropDownButtonRightType";
			this.dropDownButtonRightType.Click += new System.EventHandler(this.dropDownButtonRightType_Click);
			// 
			// popupMenuRightType
			// 
			this.popupMenuRightType.ItemLinks.Add(this.barButtonItemUsers);
			this.popupMenuRightType.ItemLinks.Add(this.barButtonItemGroups);
			this.popupMenuRightType.ItemLinks.Add(this.barButtonItemAll);
			this.popupMenuRightType.Name = "popupMenuRightType";
			this.popupMenuRightType.Ribbon = this.ribbon;
			// 
			// clientPanel
			// 
			this.clientPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.clientPanel.Controls.Add(this.iOk);
			this.clientPanel.Controls.Add(this.iCancel);
			this.clientPanel.Controls.Add(this.xtraTabControl1);
			resources.ApplyResources(this.clientPanel, "clientPanel");
			this.clientPanel.Name = "clientPanel";
			// 
			// iOk
			// 
			resources.ApplyResources(this.iOk, "iOk");
			this.iOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.iOk.Name = "iOk";
			this.iOk.Click += new System.EventHandler(this.iOk_Click);
			// 
			// iCancel
			// 
			resources.ApplyResources(this.iCancel, "iCancel");
			this.iCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.iCancel.Name = "iCancel";
			this.iCancel.Click += new System.EventHandler(this.iCancel_Click);
			// 
			// xtraTabControl1
			// 
			resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
			this.xtraTabControl1.Name = "xtraTabControl1";
			this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
			this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this.xtraTabPage1,
			this.xtraTabPageSecurity});
			this.xtraTabControl1.Click += new System.EventHandler(this.xtraTabControl1_Click);
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Controls.Add(this.checkEdit1);
			this.xtraTabPage1.Controls.Add(this.simpleButtonClear);
			this.xtraTabPage1.Controls.Add(this.pictureEdit1);
			this.xtraTabPage1.Controls.Add(this.simpleButton1);
			this.xtraTabPage1.Controls.Add(this.textEditFolderName);
			this.xtraTabPage1.Controls.Add(this.colorEdit);
			this.xtraTabPage1.Controls.Add(this.labelControl3);
			this.xtraTabPage1.Controls.Add(this.labelControlType);
			this.xtraTabPage1.Controls.Add(this.labelControl4);
			this.xtraTabPage1.Controls.Add(this.textEditPath);
			this.xtraTabPage1.Controls.Add(this.labelControl2);
			this.xtraTabPage1.Controls.Add(this.labelControl1);
			this.xtraTabPage1.Name = "xtraTabPage1";
			resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
			// 
			// checkEdit1
			// 
			resources.ApplyResources(this.checkEdit1, "checkEdit1");
			this.checkEdit1.MenuManager = this.ribbon;
			this.checkEdit1.Name = "checkEdit1";
			this.checkEdit1.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
			// 
			// simpleButtonClear
			// 
			resources.ApplyResources(this.simpleButtonClear, "simpleButtonClear");
			this.simpleButtonClear.Name = "simpleButtonClear";
			this.simpleButtonClear.Click += new System.EventHandler(this.simpleButtonClear_Click);
			// 
			// pictureEdit1
			// 
			resources.ApplyResources(this.pictureEdit1, "pictureEdit1");
			this.pictureEdit1.Name = "pictureEdit1";
			this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
			this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.pictureEdit1.Properties.ReadOnly = true;
			this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
			// 
			// simpleButton1
			// 
			resources.ApplyResources(this.simpleButton1, "simpleButton1");
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// textEditFolderName
			// 
			resources.ApplyResources(this.textEditFolderName, "textEditFolderName");
			this.textEditFolderName.Name = "textEditFolderName";
			// 
			// colorEdit
			// 
			resources.ApplyResources(this.colorEdit, "colorEdit");
			this.colorEdit.Name = "colorEdit";
			this.colorEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorEdit.Properties.Buttons"))))});
			this.colorEdit.Properties.ColorAlignment = DevExpress.Utils.HorzAlignment.Center;
			// 
			// labelControl3
			// 
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// labelControlType
			// 
			resources.ApplyResources(this.labelControlType, "labelControlType");
			this.labelControlType.Name = "labelControlType";
			// 
			// labelControl4
			// 
			resources.ApplyResources(this.labelControl4, "labelControl4");
			this.labelControl4.Name = "labelControl4";
			// 
			// textEditPath
			// 
			resources.ApplyResources(this.textEditPath, "textEditPath");
			this.textEditPath.Name = "textEditPath";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// xtraTabPageSecurity
			// 
			this.xtraTabPageSecurity.Controls.Add(this.dropDownButtonRightType);
			this.xtraTabPageSecurity.Controls.Add(this.labelControl8);
			this.xtraTabPageSecurity.Controls.Add(this.checkEditDelete);
			this.xtraTabPageSecurity.Controls.Add(this.checkEditWrite);
			this.xtraTabPageSecurity.Controls.Add(this.checkEditCreate);
			this.xtraTabPageSecurity.Controls.Add(this.checkEditRead);
			this.xtraTabPageSecurity.Controls.Add(this.labelControl7);
			this.xtraTabPageSecurity.Controls.Add(this.labelControl6);
			this.xtraTabPageSecurity.Controls.Add(this.listBoxControl);
			this.xtraTabPageSecurity.Controls.Add(this.textEditOwner);
			this.xtraTabPageSecurity.Controls.Add(this.labelControl5);
			this.xtraTabPageSecurity.Name = "xtraTabPageSecurity";
			resources.ApplyResources(this.xtraTabPageSecurity, "xtraTabPageSecurity");
			// 
			// labelControl8
			// 
			resources.ApplyResources(this.labelControl8, "labelControl8");
			this.labelControl8.Name = "labelControl8";
			// 
			// checkEditDelete
			// 
			resources.ApplyResources(this.checkEditDelete, "checkEditDelete");
			this.checkEditDelete.Name = "checkEditDelete";
			this.checkEditDelete.Properties.Caption = resources.GetString("checkEditDelete.Properties.Caption");
			this.checkEditDelete.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
			// 
			// checkEditWrite
			// 
			resources.ApplyResources(this.checkEditWrite, "checkEditWrite");
			this.checkEditWrite.Name = "checkEditWrite";
			this.checkEditWrite.Properties.Caption = resources.GetString("checkEditWrite.Properties.Caption");
			this.checkEditWrite.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
			// 
			// checkEditCreate
			// 
			resources.ApplyResources(this.checkEditCreate, "checkEditCreate");
			this.checkEditCreate.Name = "checkEditCreate";
			this.checkEditCreate.Properties.Caption = resources.GetString("checkEditCreate.Properties.Caption");
			this.checkEditCreate.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
			// 
			// checkEditRead
			// 
			resources.ApplyResources(this.checkEditRead, "checkEditRead");
			this.checkEditRead.Name = "checkEditRead";
			this.checkEditRead.Properties.Caption = resources.GetString("checkEditRead.Properties.Caption");
			this.checkEditRead.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
			// 
			// labelControl7
			// 
			resources.ApplyResources(this.labelControl7, "labelControl7");
			this.labelControl7.Name = "labelControl7";
			// 
			// labelControl6
			// 
			resources.ApplyResources(this.labelControl6, "labelControl6");
			this.labelControl6.Name = "labelControl6";
			// 
			// listBoxControl
			// 
			this.listBoxControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.listBoxControl, "listBoxControl");
			this.listBoxControl.Name = "listBoxControl";
			this.listBoxControl.SortOrder = System.Windows.Forms.SortOrder.Ascending;
			this.listBoxControl.SelectedIndexChanged += new System.EventHandler(this.listBoxControl_SelectedIndexChanged);
			this.listBoxControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listBoxControlUsers_MouseClick);
			// 
			// textEditOwner
			// 
			resources.ApplyResources(this.textEditOwner, "textEditOwner");
			this.textEditOwner.Name = "textEditOwner";
			// 
			// labelControl5
			// 
			resources.ApplyResources(this.labelControl5, "labelControl5");
			this.labelControl5.Name = "labelControl5";
			// 
			// FolderInfoView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.clientPanel);
			this.Controls.Add(this.ribbon);
			this.Name = "FolderInfoView";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FolderInfoView_Load);
			((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuRightType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clientPanel)).EndInit();
			this.clientPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
			this.xtraTabControl1.ResumeLayout(false);
			this.xtraTabPage1.ResumeLayout(false);
			this.xtraTabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditFolderName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.colorEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditPath.Properties)).EndInit();
			this.xtraTabPageSecurity.ResumeLayout(false);
			this.xtraTabPageSecurity.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditDelete.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditWrite.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditCreate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditRead.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.listBoxControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditOwner.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
		private DevExpress.XtraEditors.PanelControl clientPanel;
		private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageSecurity;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit textEditPath;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControlType;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.ColorEdit colorEdit;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.TextEdit textEditFolderName;
		private DevExpress.XtraEditors.SimpleButton iCancel;
		private DevExpress.XtraEditors.SimpleButton iOk;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraEditors.PictureEdit pictureEdit1;
		private DevExpress.XtraEditors.SimpleButton simpleButtonClear;
		private DevExpress.XtraEditors.TextEdit textEditOwner;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.CheckEdit checkEditRead;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.ListBoxControl listBoxControl;
		private DevExpress.XtraEditors.CheckEdit checkEditWrite;
		private DevExpress.XtraEditors.CheckEdit checkEditCreate;
		private DevExpress.XtraEditors.CheckEdit checkEditDelete;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.DropDownButton dropDownButtonRightType;
		private DevExpress.XtraBars.PopupMenu popupMenuRightType;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAll;
		private DevExpress.XtraBars.BarButtonItem barButtonItemUsers;
		private DevExpress.XtraBars.BarButtonItem barButtonItemGroups;
		private System.Windows.Forms.OpenFileDialog dialog;
		private DevExpress.XtraEditors.CheckEdit checkEdit1;
	}
}
