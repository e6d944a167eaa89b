using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EmailModule.EmailDB.BLL;
using MailRes = EmailModule.Res.MailRes;

namespace EmailModule.EmailDB.Views
{
    public partial class IpadView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView
    {
        /// <summary>
        /// Each BeginInit and SuspendLayout here is closed by EndInit or ResumeLayout at the end,
        /// so settings apply together; keep new controls inside that pair.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IpadView));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.navBarAccounts = new DevExpress.XtraNavBar.NavBarControl();
            this.mailView1 = new MailView();
            this.popupControlSearchoptions = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.lblFilterOptions = new DevExpress.XtraEditors.LabelControl();
            this.chkSearchOptionsBody = new DevExpress.XtraEditors.CheckEdit();
            this.barManagerToolBar = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemButtonEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.barChkInbox = new DevExpress.XtraBars.BarCheckItem();
            this.barChkDraft = new DevExpress.XtraBars.BarCheckItem();
            this.barChkSent = new DevExpress.XtraBars.BarCheckItem();
            this.barChkTrash = new DevExpress.XtraBars.BarCheckItem();
            this.barSelectFolders = new DevExpress.XtraBars.BarButtonItem();
            this.popFolders = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barChkUnred = new DevExpress.XtraBars.BarEditItem();
            this.repItemChkUnread = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.chkSearchOptionsSender = new DevExpress.XtraEditors.CheckEdit();
            this.chkSearchOptionsReceiver = new DevExpress.XtraEditors.CheckEdit();
            this.chkSearchOptionsSubject = new DevExpress.XtraEditors.CheckEdit();
            this.MailHandler = new System.ComponentModel.BackgroundWorker();
            this.MailFetcher = new System.ComponentModel.BackgroundWorker();
            this.timerEmail = new System.Windows.Forms.Timer(this.components);
            this.fbdSaveMails = new System.Windows.Forms.FolderBrowserDialog();
            this.sfdSaveMail = new System.Windows.Forms.SaveFileDialog();
            this.ImapWorker = new System.ComponentModel.BackgroundWorker();
            this.ImapMessageSaver = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navBarAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlSearchoptions)).BeginInit();
            this.popupControlSearchoptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsBody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerToolBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemChkUnread)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSender.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsReceiver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSubject.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.navBarAccounts);
            this.splitContainerControl1.Panel1.MinSize = 400;
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            this.splitContainerControl1.Panel2.Appearance.Image = MailRes.config_32_hot;
            this.splitContainerControl1.Panel2.Appearance.Options.UseImage = true;
            this.splitContainerControl1.Panel2.Controls.Add(this.mailView1);
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 400;
            this.splitContainerControl1.SplitterPositionChanged += new System.EventHandler(this.splitContainerControl1_SplitterPositionChanged);
            // 
            // navBarAccounts
            // 
            this.navBarAccounts.ActiveGroup = null;
            this.navBarAccounts.BackColor = System.Drawing.Color.FromArgb(247, 245, 241);
            this.navBarAccounts.ContentButtonHint = null;
            resources.ApplyResources(this.navBarAccounts, "navBarAccounts");
            this.navBarAccounts.Name = "navBarAccounts";
            this.navBarAccounts.OptionsNavPane.ExpandedWidth = 140;
            this.navBarAccounts.OptionsNavPane.ShowExpandButton = false;
            this.navBarAccounts.OptionsNavPane.ShowOverflowPanel = false;
            this.navBarAccounts.View = new DevExpress.XtraNavBar.ViewInfo.SkinNavigationPaneViewInfoRegistrator();
            this.navBarAccounts.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.navBarAccounts_ActiveGroupChanged);
            // 
            // mailView1
            // 
            this.mailView1.Appearance.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.mailView1.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.mailView1, "mailView1");
            this.mailView1.HeaderBackColor = System.Drawing.Color.WhiteSmoke;
            this.mailView1.Name = "mailView1";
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
            this.popupControlSearchoptions.Manager = this.barManagerToolBar;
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
            this.chkSearchOptionsBody.MenuManager = this.barManagerToolBar;
            this.chkSearchOptionsBody.Name = "chkSearchOptionsBody";
            this.chkSearchOptionsBody.Properties.Caption = resources.GetString("chkSearchOptionsBody.Properties.Caption");
            this.chkSearchOptionsBody.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // barManagerToolBar
            // 
            this.barManagerToolBar.AllowCustomization = false;
            this.barManagerToolBar.AllowMoveBarOnToolbar = false;
            this.barManagerToolBar.AllowQuickCustomization = false;
            this.barManagerToolBar.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.barManagerToolBar.DockControls.Add(this.barDockControlTop);
            this.barManagerToolBar.DockControls.Add(this.barDockControlBottom);
            this.barManagerToolBar.DockControls.Add(this.barDockControlLeft);
            this.barManagerToolBar.DockControls.Add(this.barDockControlRight);
            this.barManagerToolBar.Form = this;
            this.barManagerToolBar.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barChkInbox,
            this.barChkDraft,
            this.barChkSent,
            this.barChkTrash,
            this.barChkUnred,
            this.barStaticItem1,
            this.barSelectFolders,
            this.barEditItem1});
            this.barManagerToolBar.MainMenu = this.bar2;
            this.barManagerToolBar.MaxItemId = 22;
            this.barManagerToolBar.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemChkUnread,
            this.repositoryItemButtonEdit3});
            this.barManagerToolBar.TransparentEditors = true;
            // 
            // bar2
            // 
            this.bar2.BarItemVertIndent = 7;
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem1, "", false, true, true, 391),
            new DevExpress.XtraBars.LinkPersistInfo(this.barChkInbox),
            new DevExpress.XtraBars.LinkPersistInfo(this.barChkDraft),
            new DevExpress.XtraBars.LinkPersistInfo(this.barChkSent),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barChkTrash, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSelectFolders),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barChkUnred, "", false, true, true, 50)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableClose = true;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.Hidden = true;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // barEditItem1
            // 
            resources.ApplyResources(this.barEditItem1, "barEditItem1");
            this.barEditItem1.Edit = this.repositoryItemButtonEdit3;
            this.barEditItem1.Id = 19;
            this.barEditItem1.Name = "barEditItem1";
            // 
            // repositoryItemButtonEdit3
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit3, "repositoryItemButtonEdit3");
            this.repositoryItemButtonEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit3.Buttons"))))});
            this.repositoryItemButtonEdit3.Mask.EditMask = resources.GetString("repositoryItemButtonEdit3.Mask.EditMask");
            this.repositoryItemButtonEdit3.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemButtonEdit3.Mask.IgnoreMaskBlank")));
            this.repositoryItemButtonEdit3.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemButtonEdit3.Mask.SaveLiteral")));
            this.repositoryItemButtonEdit3.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemButtonEdit3.Mask.ShowPlaceHolders")));
            this.repositoryItemButtonEdit3.Name = "repositoryItemButtonEdit3";
            this.repositoryItemButtonEdit3.UseParentBackground = true;
            this.repositoryItemButtonEdit3.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEdit2_ButtonClick);
            this.repositoryItemButtonEdit3.EditValueChanged += new System.EventHandler(this.repositoryItemButtonEdit2_EditValueChanged);
            // 
            // barChkInbox
            // 
            resources.ApplyResources(this.barChkInbox, "barChkInbox");
            this.barChkInbox.Checked = true;
            this.barChkInbox.Id = 2;
            this.barChkInbox.Name = "barChkInbox";
            this.barChkInbox.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkInbox_CheckedChanged);
            // 
            // barChkDraft
            // 
            resources.ApplyResources(this.barChkDraft, "barChkDraft");
            this.barChkDraft.Id = 3;
            this.barChkDraft.Name = "barChkDraft";
            this.barChkDraft.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkDraft_CheckedChanged);
            // 
            // barChkSent
            // 
            resources.ApplyResources(this.barChkSent, "barChkSent");
            this.barChkSent.Id = 4;
            this.barChkSent.Name = "barChkSent";
            this.barChkSent.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkSent_CheckedChanged);
            // 
            // barChkTrash
            // 
            resources.ApplyResources(this.barChkTrash, "barChkTrash");
            this.barChkTrash.Id = 5;
            this.barChkTrash.Name = "barChkTrash";
            this.barChkTrash.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkTrash_CheckedChanged);
            // 
            // barSelectFolders
            // 
            this.barSelectFolders.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.barSelectFolders, "barSelectFolders");
            this.barSelectFolders.DropDownControl = this.popFolders;
            this.barSelectFolders.Id = 17;
            this.barSelectFolders.Name = "barSelectFolders";
            this.barSelectFolders.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSelectFolders_ItemClick);
            // 
            // popFolders
            // 
            this.popFolders.Manager = this.barManagerToolBar;
            this.popFolders.Name = "popFolders";
            // 
            // barChkUnred
            // 
            this.barChkUnred.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.barChkUnred.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this.barChkUnred, "barChkUnred");
            this.barChkUnred.Edit = this.repItemChkUnread;
            this.barChkUnred.Id = 8;
            this.barChkUnred.Name = "barChkUnred";
            this.barChkUnred.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // repItemChkUnread
            // 
            this.repItemChkUnread.AllowFocused = false;
            this.repItemChkUnread.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.repItemChkUnread.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.repItemChkUnread.Appearance.Options.UseBackColor = true;
            this.repItemChkUnread.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this.repItemChkUnread.AppearanceDisabled.Options.UseBackColor = true;
            this.repItemChkUnread.AppearanceFocused.BackColor = System.Drawing.Color.Transparent;
            this.repItemChkUnread.AppearanceFocused.BackColor2 = System.Drawing.Color.Transparent;
            this.repItemChkUnread.AppearanceFocused.Options.UseBackColor = true;
            this.repItemChkUnread.AppearanceReadOnly.BackColor = System.Drawing.Color.Transparent;
            this.repItemChkUnread.AppearanceReadOnly.Options.UseBackColor = true;
            resources.ApplyResources(this.repItemChkUnread, "repItemChkUnread");
            this.repItemChkUnread.Name = "repItemChkUnread";
            this.repItemChkUnread.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            this.repItemChkUnread.UseParentBackground = true;
            this.repItemChkUnread.ValueGrayed = false;
            this.repItemChkUnread.CheckedChanged += new System.EventHandler(this.repItemChkUnread_CheckedChanged);
            // 
            // barStaticItem1
            // 
            resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
            this.barStaticItem1.Id = 10;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // chkSearchOptionsSender
            // 
            resources.ApplyResources(this.chkSearchOptionsSender, "chkSearchOptionsSender");
            this.chkSearchOptionsSender.MenuManager = this.barManagerToolBar;
            this.chkSearchOptionsSender.Name = "chkSearchOptionsSender";
            this.chkSearchOptionsSender.Properties.Caption = resources.GetString("chkSearchOptionsSender.Properties.Caption");
            this.chkSearchOptionsSender.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // chkSearchOptionsReceiver
            // 
            resources.ApplyResources(this.chkSearchOptionsReceiver, "chkSearchOptionsReceiver");
            this.chkSearchOptionsReceiver.MenuManager = this.barManagerToolBar;
            this.chkSearchOptionsReceiver.Name = "chkSearchOptionsReceiver";
            this.chkSearchOptionsReceiver.Properties.Caption = resources.GetString("chkSearchOptionsReceiver.Properties.Caption");
            this.chkSearchOptionsReceiver.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // chkSearchOptionsSubject
            // 
            resources.ApplyResources(this.chkSearchOptionsSubject, "chkSearchOptionsSubject");
            this.chkSearchOptionsSubject.MenuManager = this.barManagerToolBar;
            this.chkSearchOptionsSubject.Name = "chkSearchOptionsSubject";
            this.chkSearchOptionsSubject.Properties.Caption = resources.GetString("chkSearchOptionsSubject.Properties.Caption");
            this.chkSearchOptionsSubject.CheckedChanged += new System.EventHandler(this.chkSearchOptions_CheckedChanged);
            // 
            // MailHandler
            // 
            this.MailHandler.WorkerReportsProgress = true;
            this.MailHandler.WorkerSupportsCancellation = true;
            this.MailHandler.DoWork += new System.ComponentModel.DoWorkEventHandler(this.MailHandler_DoWork);
            this.MailHandler.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.MailHandler_RunWorkerCompleted);
            // 
            // MailFetcher
            // 
            this.MailFetcher.WorkerReportsProgress = true;
            this.MailFetcher.DoWork += new System.ComponentModel.DoWorkEventHandler(this.MailFetcher_DoWork);
            this.MailFetcher.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.MailFetcher_ProgressChanged);
            this.MailFetcher.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.MailFetcher_RunWorkerCompleted);
            // 
            // timerEmail
            // 
            this.timerEmail.Interval = 500;
            this.timerEmail.Tick += new System.EventHandler(this.timerEmail_Tick);
            // 
            // ImapWorker
            // 
            this.ImapWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ImapWorker_DoWork);
            this.ImapWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ImapWorker_RunWorkerCompleted);
            // 
            // ImapMessageSaver
            // 
            this.ImapMessageSaver.WorkerSupportsCancellation = true;
            this.ImapMessageSaver.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ImapMessageSaver_DoWork);
            // 
            // IpadView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupControlSearchoptions);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "IpadView";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navBarAccounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlSearchoptions)).EndInit();
            this.popupControlSearchoptions.ResumeLayout(false);
            this.popupControlSearchoptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsBody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerToolBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemChkUnread)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSender.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsReceiver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchOptionsSubject.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        class ImapMessageSaverItem
        {
            public int EmailId { get; set; }
            public int FolderId { get; set; }
            public string MessageId { get; set; }
            public string Filename { get; set; }
            public string FolderName { get; set; }
            public MailAccount Account { get; set; }

            /// <summary>
            /// FolderId is not a constructor argument and stays 0 until assigned separately.
            /// </summary>
            public ImapMessageSaverItem(string messageId, string filename, string foldername, MailAccount account, int emailId)
            {
                this.MessageId = messageId;
                this.Filename = filename;
                this.FolderName = foldername;
                this.Account = account;
                this.EmailId = emailId;
            }
        }
    }
}
