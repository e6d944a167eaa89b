/*
 * Builds and drives the mail list of the email view: one navigation-bar group per account plus an
 * all-accounts group, each given a freshly built, owner-drawn grid the first time it becomes
 * active. Activating a group or picking a folder queries the mails through EmailApp's data access
 * and binds the resulting EMAIL table to the grid. Focusing a row loads that mail into the reading
 * pane, either in the background through MailHandler and the shared rowStack for IMAP accounts or
 * at once for local ones, and restarts a timer that opens the mail once the focus has stayed on
 * it. Scrolling near the end of the loaded rows starts MailFetcher, and its MoreMailsAvailable
 * event refreshes the active grid. InitializeView has to run before the grid events fire, because
 * they read userLocalConfig and timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;

using BLL.Trace;
using BLL.Config;

using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.Utility;
using EmailModule.Res;


namespace EmailModule.EmailDB.Views
{
    /// <summary>
    /// UserControl with all functionalities of the Email module.
    /// </summary>
    public partial class IpadView : XtraUserControl, IEmailModuleView
    {
        #region events
        /// <summary>
        /// Any failure while saving the focused mail as an EML file is traced and swallowed, so the
        /// reading pane stays usable.
        /// </summary>
        private void mailView1_SaveAsEmlRequested(object sender, EventArgs e)
        {
            try
            {
                saveSingleMail_EML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::MailView_SaveAsEml: " + ex.ToString());
            }
        }

        /// <summary>
        /// Fires once the focus has stayed on one row for the configured mark-as-read interval,
        /// because grv_FocusedRowChanged stops and restarts the timer on every move.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // FocusedEmail is null when no row is focused, and in that case nothing is opened.
                Email focusedEmail = FocusedEmail;
                if (focusedEmail != null)
                    openMail(focusedEmail);
            }
            catch (Exception ex)
            {
                // Logged at Debug level only, since this tick can still arrive while the module is
                // being closed.
                Tracer.Instance.WriteLine("EmailModule::IpadView::Timer_Tick: " + ex.ToString() + "\r\n\r\nKann knallen, wenn das Modul geschlossen wird", Tracer.MessageTypes.Debug);
            }
        }

        private void IpadView_MoreMailsAvailable(object sender, EventArgs e)
        {
            try
            {
                // The event may be raised from a worker thread, so the handler re-enters itself on
                // the UI thread through Invoke and returns before touching any controls.
                if (InvokeRequired)
                {
                    Invoke(new EventHandler(IpadView_MoreMailsAvailable), new object[] { sender, e });
                    return;
                }

                NavBarGroup group = navBarAccounts.ActiveGroup;
                // The grid is looked up by the name "grdc" that navBarAccounts_ActiveGroupChanged
                // gives it; if the active group has no grid yet, indexing [0] throws and the catch
                // below traces it as an expected error.
                DevExpress.XtraGrid.GridControl grid = (DevExpress.XtraGrid.GridControl)group.ControlContainer.Controls.Find("grdc", false)[0];
                // Re-reads the already bound table, so rows the fetcher appended to it become
                // visible without building a new data source.
                grid.RefreshDataSource();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::MoreMailsAvailableEvent: " + ex.ToString(), Tracer.MessageTypes.ExpectedError);
            }
        }
        #endregion

        /// <summary>
        /// Must run before the first grid event, since the handlers read userLocalConfig and timer.
        /// The timer is only created here; grv_FocusedRowChanged starts it.
        /// </summary>
        public void InitializeView(DevExpress.XtraBars.Ribbon.RibbonBarManager ribbon, UserLocalConfig config)
        {
            theRibbon = ribbon;
            userLocalConfig = config;
            // Keeps the timer interval and splitter position in step with later changes to the
            // settings.
            userLocalConfig.PropertyChanged += new PropertyChangedEventHandler(userLocalConfig_PropertyChanged);
            initializeMenues();

            timer = new System.Windows.Forms.Timer();
            // A negative setting sets the interval to int.MaxValue milliseconds, about 24.8 days,
            // so the timer practically never fires. Otherwise Math.Max keeps the interval at 1 or
            // more, which WinForms requires: a setting of 0 becomes 1 ms.
            if (userLocalConfig.EmailMarkAsReadTime < 0)
                timer.Interval = int.MaxValue;
            else
                timer.Interval = Math.Max(1, userLocalConfig.EmailMarkAsReadTime);
            timer.Tick += new EventHandler(timer_Tick);

            attachEvents();
        }

        private void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Applies the same interval rule as InitializeView, so that a setting of -1 switches
            // off opening on focus and a setting of 0 becomes 1 ms.
            if (e.PropertyName == "EmailMarkAsReadTime")
            {
                if (userLocalConfig.EmailMarkAsReadTime < 0)
                    timer.Interval = int.MaxValue;
                else
                    timer.Interval = Math.Max(1, userLocalConfig.EmailMarkAsReadTime);
            }
            else if (e.PropertyName == "EmailTreeWidth")
            {
                splitContainerControl1.SplitterPosition = userLocalConfig.EmailTreeWidth;
            }
        }

        /// <summary>
        /// Shows the current account's mail folders and the EMail of them in a grid
        /// </summary>
        public void LoadData()
        {
            // A folder id of -1 means no particular folder is selected; the search text is reset
            // along with it.
            currentFolderId = -1;
            currentSearchString = "";

            // BeginUpdate and EndUpdate batch the group rebuild so the bar lays itself out once
            // rather than once per added group.
            navBarAccounts.BeginUpdate();
            navBarAccounts.Groups.Clear();

            // Each group gets an empty container and carries the account id in Tag; the grid is
            // only built in navBarAccounts_ActiveGroupChanged, when the group is activated.
            foreach (MailAccount account in EmailApp.Instance.AccountList)
            {
                DevExpress.XtraNavBar.NavBarGroupControlContainer container = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
                container.Size = new Size(navBarAccounts.Width - 10, 200);
                navBarAccounts.Controls.Add(container);
                NavBarGroup group = new NavBarGroup(account.AccountName);
                group.Tag = account.AccountId;
                group.GroupStyle = NavBarGroupStyle.ControlContainer;
                group.ControlContainer = container;
                navBarAccounts.Groups.Add(group);
            }

            {
                DevExpress.XtraNavBar.NavBarGroupControlContainer container = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
                container.Size = new Size(navBarAccounts.Width - 10, 200);
                navBarAccounts.Controls.Add(container);
                NavBarGroup group = new NavBarGroup(EmailModule.Res.Strings.NAVBAR_ALLACCS);
                group.Tag = Constants.AllAccountsId;
                group.GroupStyle = NavBarGroupStyle.ControlContainer;
                group.ControlContainer = container;
                navBarAccounts.Groups.Add(group);
                navBarAccounts.EndUpdate();
                navBarAccounts.LayoutChanged();//for expand groups
                // currentFolderId is -1 at this point, so the menu is laid out for no particular
                // folder.
                setMenuLayout();
            }
        }

        private void navBarAccounts_ActiveGroupChanged(Object sender, NavBarGroupEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Groups without an account id in Tag are ignored, and the finally block still
                // resets the cursor.
                if (e.Group.Tag == null)
                    return;
                int selected = (int)e.Group.Tag;

                // Order matters: currentFolderId has to be settled before setMenuLayout and
                // GetMails read it.
                fillFoldersComboBox(selected);
                preSelectInbox();

                // The all-accounts and imported groups have no inbox of their own, so they use
                // folder id -1. A real account opens on its inbox, looked up with that account's
                // IMAP flag.
                if (selected == Constants.AllAccountsId)
                    currentFolderId = -1;
                else if (selected == Constants.ImportedAccountId)
                    currentFolderId = -1;
                else
                {
                    EmailModule.EmailDB.BLL.MailAccount mailAccount = EmailModule.EmailDB.BLL.DataHandling.getAccountById(selected);
                    int inboxId = EmailModule.EmailDB.BLL.DataHandling.getInboxIdOfAccount(mailAccount, mailAccount.IsImap);
                    currentFolderId = inboxId;
                }

                setMenuLayout();

                // The query combines the account, folder, local folder type, unread filter and
                // current search options.
                DataSet ds = EmailApp.Instance.DataAccess.GetMails(selected, currentFolderId, localFolderType, onlyUnread, CurrentSearchOptions);

                this.dtSource = ds.Tables["EMAIL"];

                // colDummy is the single visible column, and grv_CustomDrawCell paints the sender
                // and time into it. colDate stays hidden and is used only to sort by RECEIVED,
                // newest first.
                DevExpress.XtraGrid.Columns.GridColumn colDummy = new DevExpress.XtraGrid.Columns.GridColumn();
                colDummy.Name = "colDummy";
                colDummy.VisibleIndex = 0;
                colDummy.Width = 400;
                DevExpress.XtraGrid.Columns.GridColumn colDate = new DevExpress.XtraGrid.Columns.GridColumn();
                colDate.Name = "colDate";
                colDate.FieldName = "RECEIVED";
                colDate.Visible = false;

                // A new grid and view are built on every activation and replace whatever the
                // group's container held before. The grid is named "grdc" because
                // IpadView_MoreMailsAvailable and RefreshDataSourceOverloadedOnlyUnread find it by
                // that name.
                DevExpress.XtraGrid.GridControl grdc = new DevExpress.XtraGrid.GridControl();
                grdc.Name = "grdc";
                grdc.Size = new Size(396, 260);
                grdc.TabIndex = 1;
                grdc.Dock = DockStyle.Fill;
                grdc.DoubleClick += new System.EventHandler(grdc_DoubleClick);
                grdc.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(grdc_ProcessGridKey);

                DevExpress.XtraGrid.Views.Grid.GridView grv = new DevExpress.XtraGrid.Views.Grid.GridView(grdc);
                grv.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(34, 34, 34);
                grv.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
                // UseBackColor and UseForeColor are switched off, so these colours do not take
                // effect; the selected look is painted by the custom draw handlers instead.
                grv.Appearance.FocusedRow.Options.UseBackColor = false;

                grv.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(34, 34, 34);
                grv.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
                grv.Appearance.SelectedRow.Options.UseBackColor = false;
                grv.Appearance.SelectedRow.Options.UseForeColor = false;


                grv.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colDummy, colDate});
                grv.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
                grv.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
                grv.Name = "grv";
                grv.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
                grv.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
                grv.OptionsBehavior.Editable = false;
                grv.OptionsCustomization.AllowColumnMoving = false;
                grv.OptionsCustomization.AllowColumnResizing = false;
                grv.OptionsCustomization.AllowFilter = false;
                grv.OptionsCustomization.AllowGroup = false;
                grv.OptionsCustomization.AllowQuickHideColumns = false;
                grv.OptionsCustomization.AllowRowSizing = false;
                grv.OptionsSelection.EnableAppearanceFocusedCell = false;
                grv.OptionsSelection.EnableAppearanceHideSelection = false;
                grv.OptionsSelection.UseIndicatorForSelection = false;
                // Multiple selection is on, which is why the key, double-click and context-menu
                // handlers check how many rows are selected.
                grv.OptionsSelection.MultiSelect = true;
                grv.OptionsView.ShowColumnHeaders = false;
                grv.OptionsView.ShowDetailButtons = false;
                grv.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
                grv.OptionsView.ShowGroupedColumns = true;
                grv.OptionsView.ShowGroupExpandCollapseButtons = false;
                grv.OptionsView.ShowGroupPanel = false;
                grv.OptionsView.ShowHorzLines = false;
                grv.OptionsView.ShowIndicator = false;
                // The preview area under each row holds the subject and preview text painted by
                // grv_CustomDrawRowPreview, and its height comes from grv_MeasurePreviewHeight.
                grv.OptionsView.ShowPreview = true;
                grv.OptionsView.ShowVertLines = false;
                grv.PreviewFieldName = "SUBJECT";
                grv.RowHeight = 23;
                grv.GridControl = grdc;
                grv.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(colDate, DevExpress.Data.ColumnSortOrder.Descending) });

                // Every handler is attached before DataSource is assigned, so they are already in
                // place when the data arrives.
                grv.MeasurePreviewHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(grv_MeasurePreviewHeight);
                grv.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(grv_FocusedRowChanged);
                grv.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(grv_CustomDrawCell);
                grv.CustomDrawRowPreview += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(grv_CustomDrawRowPreview);
                grv.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(grv_RowClick);
                grv.DataSourceChanged += new EventHandler(grv_DataSourceChanged);
                grv.TopRowChanged += new EventHandler(grv_TopRowChanged);


                grdc.MainView = grv;
                grdc.DataSource = dtSource;

                navBarAccounts.BeginUpdate();
                // Clearing the container throws away the grid from any earlier activation of this
                // group, so each group only ever holds one grid.
                e.Group.ControlContainer.Controls.Clear();
                e.Group.ControlContainer.Controls.Add(grdc);
                navBarAccounts.EndUpdate();
                grdc.Focus();

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::NavBar_GroupChanged: " + ex.ToString(), Tracer.MessageTypes.ExpectedError);
            }
            finally
            {
                Cursor = Cursors.Default;
                // report is cleared each time the listed mails or the focus change, here and in
                // the other handlers.
                report = null;
            }
        }

        /// <summary>
        /// Works out the preview height from the height of one line of the preview font. A setting
        /// of -1 gives one line, 0 gives three, and n gives n+1 lines: with a 15 px line and a
        /// setting of 2, the preview is 45 px tall.
        /// </summary>
        void grv_MeasurePreviewHeight(object sender, DevExpress.XtraGrid.Views.Grid.RowHeightEventArgs e)
        {
            SizeF size;
            using (Graphics g = CreateGraphics())
                size = g.MeasureString("H", PaintingMaster.fontPreview);

            if (userLocalConfig.EmailPreviewLines == -1)
                e.RowHeight = (int)size.Height;
            else if (userLocalConfig.EmailPreviewLines == 0)
                e.RowHeight = (int)size.Height * 3;
            else
                e.RowHeight = (userLocalConfig.EmailPreviewLines + 1) * (int)size.Height;

        }

        /// <summary>
        /// Loads more mails when the list is scrolled near the end of what has been loaded so far.
        /// Batches hold 500 rows, so with currentBatchCount 1 the threshold is 450: once the top
        /// visible row passes index 450, MailFetcher is started.
        /// </summary>
        private void grv_TopRowChanged(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView grv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            int lastRow = currentBatchCount * 500 - 50;
            // isLoading stops a second fetch from starting while the first one is still running.
            if (grv.TopRowIndex > lastRow && !isLoading)
            {
                isLoading = true;
                MailFetcher.RunWorkerAsync();
            }
        }

        /// <summary>
        /// A new data source starts again at one batch and loads the mail of whatever row is
        /// focused in it.
        /// </summary>
        private void grv_DataSourceChanged(object sender, EventArgs e)
        {
            currentBatchCount = 1;
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView grv = sender as DevExpress.XtraGrid.Views.Grid.GridView;

                // When the new table is empty, row is null and startMailHandler clears the reading
                // pane.
                object selectedObject = grv.GetRow(grv.FocusedRowHandle);
                System.Data.DataRowView row = selectedObject as System.Data.DataRowView;

                startMailHandler(row);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::GridDataSourceChanged: " + ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads the mails of the folder shown into the active group's grid. With focusGrid the
        /// grid takes the keyboard focus afterwards; the search and the background events pass
        /// false, so typing in the search field goes on undisturbed.
        /// </summary>
        private void RefreshDataSource(bool focusGrid)
        {
            RefreshDataSourceOverloadedOnlyUnread(focusGrid, onlyUnread);
        }

        /// <summary>
        /// Same as RefreshDataSource, with the unread filter given by the caller: drafts and sent
        /// mail are listed in full whatever the unread check says.
        /// </summary>
        private void RefreshDataSourceOverloadedOnlyUnread(bool focusGrid, bool onlyUnreadMails)
        {
            NavBarGroup group = navBarAccounts.ActiveGroup;
            // Only a group that was activated holds a grid; the others have nothing to reload.
            if (group == null || group.Tag == null || group.ControlContainer == null)
                return;
            Control[] grids = group.ControlContainer.Controls.Find("grdc", false);
            if (grids.Length == 0)
                return;

            setMenuLayout();

            // Rebinding the existing grid instead of building a new one keeps its view, its
            // handlers and its place in the group; the assignment also reaches
            // grv_DataSourceChanged.
            DataSet mails = EmailApp.Instance.DataAccess.GetMails((int)group.Tag, currentFolderId, localFolderType, onlyUnreadMails, CurrentSearchOptions);
            this.dtSource = mails.Tables["EMAIL"];
            report = null;

            DevExpress.XtraGrid.GridControl grdc = (DevExpress.XtraGrid.GridControl)grids[0];
            grdc.DataSource = dtSource;
            if (focusGrid)
                grdc.Focus();
        }

        /// <summary>
        /// Tells the module which kind of folder is shown, so that it offers Restore and Clear
        /// Trash only in a trash folder.
        /// </summary>
        private void setMenuLayout()
        {
            // A folder counts as trash either through the local folder type or through its folder
            // id. A folder that getFolderById cannot find counts as not IMAP.
            bool isTrash = localFolderType == EmailModule.EmailDB.DAL.DataAccess.LocalFolderType.trash || CommonViewFunctions.IsTrashFolder(currentFolderId);
            MailFolder folder = DataHandling.getFolderById(currentFolderId);
            bool isImap = folder != null && folder.IsImap;

            // Nothing is raised when no one has subscribed.
            if (MenuLayoutChanged != null)
                MenuLayoutChanged(this, new MenuLayoutChangedArgs(isTrash, isImap));
        }

        private void grv_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                // The mark-as-read timer starts again for every new row, so timer_Tick only opens
                // a mail that kept the focus for the whole interval.
                timer.Stop();

                DevExpress.XtraGrid.Views.Grid.GridView grv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                // A null row means no mail is focused, for example in an empty list.
                System.Data.DataRowView row = grv.GetRow(e.FocusedRowHandle) as System.Data.DataRowView;
                if (row == null)
                {
                    prevFocusedEmailId = -1;
                    startMailHandler(null);
                }
                else if ((int)row["EMAILID"] != prevFocusedEmailId)
                {
                    // Focusing the same mail again, e.g. after a refresh, loads nothing.
                    prevFocusedEmailId = (int)row["EMAILID"];
                    startMailHandler(row);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::GridFocusedRowChanged: " + ex.ToString(), Tracer.MessageTypes.ExpectedError);
            }
            finally
            {
                // Restarted in finally, so the countdown runs even if loading the row threw;
                // timer_Tick then opens whichever mail is focused when it fires.
                timer.Start();
                report = null;
            }
        }

        /// <summary>
        /// Paints the first line of a row: the sender (the recipient in outgoing folders) and the
        /// time. Subject and preview follow in the preview area, see grv_CustomDrawRowPreview.
        /// </summary>
        private void grv_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView grv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                // UNREAD holds the string "1" for unread mail. Unread senders get fontFrom, and
                // read ones get fontFromNotUnread.
                System.Data.DataRowView rowView = (System.Data.DataRowView)grv.GetRow(e.RowHandle);

                string address = rowView["ADDRESS_SHORT"].ToString();
                string time = rowView["TIMESTRING"].ToString();
                string unread = (string)rowView["UNREAD"];
                Font fromFont = (unread == "1") ? PaintingMaster.fontFrom : PaintingMaster.fontFromNotUnread;

                // Focused and selected rows share one light grey fill, which matches the preview
                // area drawn by grv_CustomDrawRowPreview.
                if (e.RowHandle == grv.FocusedRowHandle || grv.IsRowSelected(e.RowHandle))
                    using (SolidBrush brushFillSelect = new SolidBrush(Color.FromArgb(222, 224, 229)))
                        e.Graphics.FillRectangle(brushFillSelect, e.Bounds);
                else
                    e.Graphics.FillRectangle(PaintingMaster.brushRegularBackground, e.Bounds);

                // The time is right-aligned with an 8 px gap. The sender gets the remaining width
                // less a 16 px margin, clamped at 0: in a 300 px cell with indentFrom 10 and a 50
                // px time string, the sender gets 224 px and is clipped to fit.
                int timeWidth = PaintingMaster.getTextWidth(time, PaintingMaster.fontDate, e.Graphics);
                Rectangle timeRect = new Rectangle(e.Bounds.Right - timeWidth - 8, e.Bounds.Top + PaintingMaster.topIndent, timeWidth, e.Bounds.Height);
                Rectangle fromRect = new Rectangle(e.Bounds.Left + PaintingMaster.indentFrom, e.Bounds.Top + PaintingMaster.topIndent, Math.Max(e.Bounds.Width - PaintingMaster.indentFrom - timeWidth - 16, 0), e.Bounds.Height);
                address = PaintingMaster.clipString(address, fromFont, e.Graphics, fromRect);

                e.Graphics.DrawString(address, fromFont, PaintingMaster.brushRegularText, fromRect);
                e.Graphics.DrawString(time, PaintingMaster.fontDate, PaintingMaster.brushRegularDateText, timeRect);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::Grid_DrawCell: " + ex.ToString(), Tracer.MessageTypes.ExpectedError);
            }
            // Set outside the try, so the grid's default cell painting is suppressed even when
            // drawing failed.
            e.Handled = true;
        }

        /// <summary>
        /// IMAP mails are loaded by MailHandler in the background; local mails are read from disk
        /// at once and shown through ShowMessageRequested. A null row clears the reading pane.
        /// </summary>
        private void startMailHandler(System.Data.DataRowView row)
        {
            if (row == null)
            {
                mailView1.ClearView(true);
                return;
            }

            // The account of the row decides the loading path, not the active group, because the
            // all-accounts group mixes mails from several accounts.
            MailAccount account = getCurrentAccount((int)row["ACCOUNTID"]);
            if (account.IsImap)
            {
                // The pane is switched to its HTML page before the background load starts.
                mailView1.viewHtmlPage();
                // A row pushed while MailHandler runs is picked up by its loop.
                lock (EmailApp.Instance.rowStack)
                    EmailApp.Instance.rowStack.Push(row);
                // Only one MailHandler run is started at a time; when it is busy, the row just
                // pushed waits on the stack.
                if (!MailHandler.IsBusy)
                    MailHandler.RunWorkerAsync(row);
            }
            else
            {
                // Local mails are loaded on the UI thread, and the ids are copied into the args so
                // the receiver knows which mail and folder are shown.
                MailMessageEventArgs args = new MailMessageEventArgs(CommonViewFunctions.LoadPopMailMessage(row, account));
                args.EmailId = (int)row["EMAILID"];
                args.FolderId = (int)row["FOLDERID"];
                if (ShowMessageRequested != null)
                    ShowMessageRequested(this, args);
            }
        }

        /// <summary>
        /// Enter and double click: a draft opens in the compose window again, any other mail
        /// read-only.
        /// </summary>
        private void ProcessDoubleClick()
        {
            Email mail = FocusedEmail;
            // Does nothing when no mail is focused or when more than one row is selected.
            if (mail == null || SelectedRows.Count > 1)
                return;

            // A mail counts as a draft when its folder is the draft folder of its own account.
            if (mail.FolderId == DataHandling.getDraftIdOfAccount(getCurrentAccount(mail.AccountId)))
                openMailDetail(MailDetail.Actions.Resume);
            else
                ShowMailFormReadOnly(mail);
        }

        /// <summary>
        /// Resets the folder toggles so that only Inbox is checked, which matches the inbox a newly
        /// activated group opens on.
        /// </summary>
        private void preSelectInbox()
        {
            barChkDraft.Checked = false;
            barChkSent.Checked = false;
            barChkInbox.Checked = true;
            barChkTrash.Checked = false;
        }

        /// <summary>
        /// Gets and sets all Folders of the selected Account into the toolbar-combobox
        /// </summary>
        private void fillFoldersComboBox(int accountId)
        {
            popFolders.ItemLinks.Clear();

            List<ComboObject> folders;
            // The all-accounts and imported groups list folders without an account filter; any
            // other group lists only the folders of its own account.
            if (accountId == Constants.AllAccountsId || accountId == Constants.ImportedAccountId)
                folders = EmailModule.EmailDB.BLL.DataHandling.getOtherFolder();
            else
                folders = EmailModule.EmailDB.BLL.DataHandling.getOtherFolder(accountId);

            foreach (ComboObject co in folders)
            {
                // Folders whose name contains "@" get no menu entry.
                if (!co.Name.Contains("@"))
                {
                    DevExpress.XtraBars.BarButtonItem bbiSubMenu = new DevExpress.XtraBars.BarButtonItem(barManagerToolBar, co.Name);
                    // Tag carries the folder id that FolderSubMenuItem_ItemPress reads back when
                    // the entry is pressed.
                    bbiSubMenu.Tag = co.Id;
                    bbiSubMenu.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(FolderSubMenuItem_ItemPress);
                    popFolders.ItemLinks.Add(bbiSubMenu);
                }
            }
        }

        void FolderSubMenuItem_ItemPress(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // A custom folder clears every built-in folder toggle and shows the unread filter
            // toggle.
            barChkUnred.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            barChkDraft.Checked = false;
            barChkSent.Checked = false;
            barChkInbox.Checked = false;
            barChkTrash.Checked = false;
            try
            {
                // Rows of the previous folder still waiting on the shared stack are dropped under
                // the same lock that startMailHandler uses.
                lock (EmailApp.Instance.rowStack)
                    EmailApp.Instance.rowStack.Clear();
                // With the local folder type set to none, the query selects by folder id alone.
                localFolderType = EmailModule.EmailDB.DAL.DataAccess.LocalFolderType.none;
                this.currentFolderId = (int)(e.Item.Tag);
                this.RefreshDataSource(true);
                // The caption is only updated once the reload has succeeded; on failure the trace
                // is written and the old caption stays.
                barSelectFolders.Caption = e.Item.Caption;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("ModuleEmail::IpadView::FolderSubMenuItem_ItemPress: " + ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void grdc_ProcessGridKey(object sender, KeyEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                processKey(e);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::GridProcessKey: " + ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void processKey(KeyEventArgs e)
        {
            // Ctrl combinations are handled on their own and return early, so Ctrl+Enter and
            // Ctrl+Delete never reach the plain key branch. Ctrl+R replies, Ctrl+Q marks as read
            // and Ctrl+U marks as unread.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.R:
                        ReplyMail_Click();
                        break;
                    case Keys.Q:
                        MarkAsRead();
                        break;
                    case Keys.U:
                        MarkAsUnread();
                        break;
                }
                return;
            }

            switch (e.KeyCode)
            {
                // Enter opens the focused mail exactly as a double click does, and Delete deletes
                // the mails.
                case Keys.Enter:
                    ProcessDoubleClick();
                    break;
                case Keys.Delete:
                    deleteMails();
                    break;
            }
        }

        private void grdc_DoubleClick(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                ProcessDoubleClick();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::GridDblClick: " + ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void grv_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {
            // Any click on a row closes the search options popup. Only the right button goes on to
            // open the context menu.
            HideSearchoptionsPopup();

            if (e.Button != MouseButtons.Right)
                return;

            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView grv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                // With a single selected row, only the action that changes its state is enabled,
                // so an unread mail offers Mark as Read alone. With several rows selected, both
                // actions are enabled, since their states may differ.
                if (grv.SelectedRowsCount == 1)
                {
                    System.Data.DataRowView rowView = (System.Data.DataRowView)grv.GetRow(e.RowHandle);
                    string unread = (string)rowView["UNREAD"];
                    if (unread == "1")
                    {
                        bbi_markAsUnread.Enabled = false;
                        bbi_markAsRead.Enabled = true;
                    }
                    else
                    {
                        bbi_markAsRead.Enabled = false;
                        bbi_markAsUnread.Enabled = true;
                    }
                }
                else
                {
                    bbi_markAsRead.Enabled = true;
                    bbi_markAsUnread.Enabled = true;
                }
                LoadFolders();
                // The click position is relative to the grid, so it is converted to screen
                // coordinates before the popup is shown.
                popupMenuEmail.ShowPopup(((DevExpress.XtraGrid.Views.Grid.GridView)sender).GridControl.PointToScreen(e.Location));
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::IpadView::Grid_RowClick: " + ex.ToString(), Tracer.MessageTypes.ExpectedError);
            }
        }

        /// <summary>
        /// Paints the subject, preview text, status and attachment icons and the account colour
        /// stripe into a row's preview area, and fills the background itself. Like
        /// grv_CustomDrawCell, it sets Handled whether or not drawing succeeded.
        /// </summary>
        private void grv_CustomDrawRowPreview(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView grv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                System.Data.DataRowView rowView = (System.Data.DataRowView)grv.GetRow(e.RowHandle);

                string preview = (string)rowView["PREVIEW"];
                string subject = (string)rowView["SUBJECT"];
                string unread = (string)rowView["UNREAD"];
                string attachment = (string)rowView["HASATTACHMENT"];
                int accountId = (int)rowView["ACCOUNTID"];
                int categoryValue = (int)rowView["CATEGORYVAL"];
                int statusValue = (int)rowView["STATUSVAL"];

                Image statusBitmap = null;


                bool unreadOrReply = false;

                if (unread == "1")
                {
                    statusBitmap = MailRes.unreadmarker;
                    unreadOrReply = true;
                }

                // The status marker overrides the unread marker, so an unread mail that was
                // answered shows the answered icon. Status 2 is answered and 3 is resend.
                if (statusValue == 2)   //answered
                {
                    statusBitmap = MailRes.answeredmarker;
                    unreadOrReply = true;
                }
                else if (statusValue == 3)  //resend
                {
                    statusBitmap = MailRes.resendmarker;
                    unreadOrReply = true;
                }

                Point subPoint = new Point(e.Bounds.Left + PaintingMaster.indentSubject, e.Bounds.Y);
                // The subject width loses 22 px when a status icon is drawn and a further 17 px
                // when an attachment icon is drawn, so the clipped text stops before the icons.
                Size subSize = new Size(e.Bounds.Width - PaintingMaster.indentSubject + 8, PaintingMaster.heightSubject);
                if (unreadOrReply)
                    subSize.Width -= 22;
                if (attachment == "1")
                    subSize.Width -= 17;

                Rectangle subRect = new Rectangle(subPoint, subSize);
                Font subFont = (unread == "0") ? PaintingMaster.fontSubjectNotUnread : PaintingMaster.fontSubject;
                subject = PaintingMaster.clipString(subject, subFont, e.Graphics, subRect);

                Point preViewPoint = new Point(e.Bounds.Left + PaintingMaster.indentPreview, e.Bounds.Y + PaintingMaster.heightSubject);
                Size previewSize = new Size(e.Bounds.Width - PaintingMaster.indentPreview - 8, e.Bounds.Height - PaintingMaster.heightSubject);
                Rectangle previewRect = new Rectangle(preViewPoint, previewSize);

                Point statusPoint = new Point(e.Bounds.Width - 22, e.Bounds.Top + 3);
                Size statusSize = new Size(12, 12);
                Rectangle statusRect = new Rectangle(statusPoint, statusSize);

                // The attachment icon sits where the status icon would be, and moves 17 px to the
                // left when a status icon is also shown.
                Point attachPoint = new Point(e.Bounds.Width - 22, e.Bounds.Top + 3);
                if (unreadOrReply)
                    attachPoint.X -= 17;

                Size attachSize = new Size(12, 12);
                Rectangle attachRect = new Rectangle(attachPoint, attachSize);

                SolidBrush subjectBrush = PaintingMaster.brushRegularText;
                // A non-zero CATEGORYVAL is read as an ARGB colour for the subject and preview
                // text; zero keeps the regular text brush.
                if (categoryValue != 0)
                {
                    Color categoryColor = Color.FromArgb(categoryValue);
                    subjectBrush = new SolidBrush(categoryColor);
                }

                // Selected and focused rows ignore the category colour and use the focused text
                // brush on grey. Other rows get a white background.
                if (e.RowHandle == grv.FocusedRowHandle || grv.IsRowSelected(e.RowHandle))
                {
                    Color selectionColor = Color.FromArgb(222, 224, 229);
                    using (SolidBrush brushFillSelect = new SolidBrush(selectionColor))
                        e.Graphics.FillRectangle(brushFillSelect, e.Bounds);
                    e.Graphics.DrawString(subject, subFont, PaintingMaster.brushFocusedText, subRect);
                    e.Graphics.DrawString(preview, PaintingMaster.fontPreview, PaintingMaster.brushFocusedText, previewRect);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                    e.Graphics.DrawString(subject, subFont, subjectBrush, subRect);
                    e.Graphics.DrawString(preview, PaintingMaster.fontPreview, subjectBrush, previewRect);
                }
                // Only a brush created for a category is disposed here; the shared PaintingMaster
                // brush is left alone.
                if (subjectBrush != PaintingMaster.brushRegularText)
                    subjectBrush.Dispose();

                if (unreadOrReply)
                    e.Graphics.DrawImage(statusBitmap, statusRect);
                if (attachment == "1")
                    e.Graphics.DrawImage(MailRes.attachment, attachRect);

                // The 3 px stripe down the left edge shows the account's colour, unless colours
                // are switched off in the settings. ARGB 0, fully transparent, and -1, opaque
                // white, draw no stripe.
                if (!userLocalConfig.EmailNotShowColors)
                {
                    Color color = EmailApp.Instance.AccountColors[accountId];
                    if ((color.ToArgb() != 0) && (color.ToArgb() != -1))
                    {
                        SolidBrush brushLeft = new SolidBrush(color);
                        Point zeroPoint = new Point(e.Bounds.Left, e.Bounds.Top);
                        Size sizeLeft = new Size(3, e.Bounds.Height);
                        Rectangle rectLeft = new Rectangle(zeroPoint, sizeLeft);
                        e.Graphics.FillRectangle(brushLeft, rectLeft);
                        brushLeft.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmaiLModule::IpadView::Grid_DrawPreview: " + ex.ToString(), Tracer.MessageTypes.ExpectedError);
            }
            e.Handled = true;
        }
    }
}
