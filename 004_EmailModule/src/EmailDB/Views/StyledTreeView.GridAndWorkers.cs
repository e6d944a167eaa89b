/*
 * Drives the mail list grid and folder tree of the email view, and the background workers behind
 * them. Selecting a folder binds its first 300 mails to the grid, and scrolling near the end lets
 * MailFetcher fetch and merge the next 300. Focusing a row loads the mail: POP mails come from
 * disk at once, while IMAP mails go through the shared rowStack and MailHandler. MailHandler
 * queues full downloads of mails with attachments on imapMessagesToDownload for ImapMessageSaver.
 * Worker results reach the pane through RunWorkerCompleted or Invoke. Mails are moved by menu or
 * by dragging rows onto tree nodes, both filtered by matching folder rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraWizard;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.EmailDB.Utility;
using EmailModule.Networking;
using EmailModule.Res;
using BLL.Trace;
using BLL.Config;
using Rebex.Mail;
using Rebex.Net;

namespace EmailModule.EmailDB.Views {
    public partial class StyledTreeView : UserControl, IEmailModuleView {
        /// <summary>
        /// Becomes true when a download is queued while no saver is running, and false again when
        /// the saver finds the queue empty or fails. It is read and written only under the lock on
        /// imapMessagesToDownload, so only one caller of loadImapMailMessage starts a saver run.
        /// </summary>
        private bool imapSaverRunning = false;

        #region Grid

        /// <summary>
        /// Paints the preview area of a mail row: the subject line, the preview text below it, a
        /// status marker and attachment icon at the right, and an account color strip at the left
        /// edge. Every value comes from the bound DataRowView. A column holding DBNull throws at
        /// its cast before anything is painted, and the exception is logged.
        /// </summary>
        private void gridViewMails_CustomDrawRowPreview(System.Object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e) {
            try {
                GridView view = sender as GridView;
                DataRowView row = (DataRowView)(view.GetRow(e.RowHandle));
                string preview = (string)row["PREVIEW"];
                string subject = (string)row["SUBJECT"];
                string unread = (string)row["UNREAD"];
                string attachment = (string)row["HASATTACHMENT"];
                int accountID = (int)row["ACCOUNTID"];
                int categoryColor = (int)row["CATEGORYVAL"];
                int status = (int)row["STATUSVAL"];

                Image markerImg = null;
                Boolean hasMarker = false;

                // The unread marker is set first, and an answered or resend status then replaces
                // it, so a mail that is both unread and answered shows the answered marker.
                if (unread == "1") {
                    markerImg = MailRes.unreadmarker;
                    hasMarker = true;
                } if (status == (int)Email.statuses.answered) {
                    markerImg = MailRes.answeredmarker;
                    hasMarker = true;
                } else if (status == (int)Email.statuses.resend) {
                    markerImg = MailRes.resendmarker;
                    hasMarker = true;
                }

                // The subject box starts at the subject indent and is shortened by 22 pixels for a
                // marker and 17 for an attachment icon. For example, a 400 pixel row with an
                // indent of 20 and both icons leaves 400 - 20 + 8 - 22 - 17 = 349 pixels.
                Point subjectLocation = new Point(e.Bounds.X + PaintingMaster.indentSubject, e.Bounds.Y);
                Size subjectSize = new Size(e.Bounds.Width - PaintingMaster.indentSubject + 8, PaintingMaster.heightSubject);

                if (hasMarker) { subjectSize.Width -= 22; }
                if (attachment == "1") { subjectSize.Width -= 17; }

                Rectangle scRect = new Rectangle(subjectLocation, subjectSize);
                Font subjectFont = (unread == "0" ? PaintingMaster.fontSubjectNotUnread : PaintingMaster.fontSubject);

                subject = PaintingMaster.clipString(subject, subjectFont, e.Graphics, scRect);

                // The preview text fills the rest of the row below the subject line.
                Point previewLocation = new Point(e.Bounds.X + PaintingMaster.indentPreview, e.Bounds.Y + PaintingMaster.heightSubject);
                Size previewSize = new Size(e.Bounds.Width - PaintingMaster.indentPreview - 8, e.Bounds.Height - PaintingMaster.heightSubject);
                Rectangle prevRect = new Rectangle(previewLocation, previewSize);

                // Marker and attachment icons are both 12 by 12 and sit 22 pixels left of the row
                // width. With a marker present, the attachment icon moves 17 pixels further left
                // so the two sit side by side.
                Point markerLocation = new Point(e.Bounds.Width - 22, e.Bounds.Top + 3);
                Size markerSize = new Size(12, 12);
                Rectangle markerRect = new Rectangle(markerLocation, markerSize);

                Point attachmentLocation = new Point(e.Bounds.Width - 22, e.Bounds.Top + 3);
                if (hasMarker) { attachmentLocation.X -= 17; }
                Size attachmentSize = new Size(12, 12);
                Rectangle attachmentRect = new Rectangle(attachmentLocation, attachmentSize);

                // A non-zero CATEGORYVAL is used as an ARGB text color. The brush created for it
                // is disposed after drawing, while the shared PaintingMaster brush is left alone.
                SolidBrush textBrush = PaintingMaster.brushRegularText;
                if (categoryColor != 0) {
                    Color tempColor = Color.FromArgb(categoryColor);
                    textBrush = new SolidBrush(tempColor);
                }

                // Focused or selected rows get a gray background and the focused-text brush, so
                // the category color shows only on rows that are neither focused nor selected.
                if (e.RowHandle == view.FocusedRowHandle || view.IsRowSelected(e.RowHandle)) {

                    Color selectedBackgroundColor = Color.FromArgb(222, 224, 229);
                    Color selectedBorderColor = Color.FromArgb(163, 167, 180);
                    SolidBrush selectionBackGroundBrush = new SolidBrush(selectedBackgroundColor);

                    e.Graphics.FillRectangle(selectionBackGroundBrush, e.Bounds);
                    selectionBackGroundBrush.Dispose();

                    e.Graphics.DrawString(subject, subjectFont, PaintingMaster.brushFocusedText, scRect);
                    e.Graphics.DrawString(preview, PaintingMaster.fontPreview, PaintingMaster.brushFocusedText, prevRect);

                } else {
                    e.Graphics.FillRectangle(Brushes.White, e.Bounds);

                    e.Graphics.DrawString(subject, subjectFont, textBrush, scRect);
                    e.Graphics.DrawString(preview, PaintingMaster.fontPreview, textBrush, prevRect);
                }
                if (textBrush != PaintingMaster.brushRegularText)
                    textBrush.Dispose();

                if (hasMarker) {
                    e.Graphics.DrawImage(markerImg, markerRect);
                }

                if (attachment == "1") {
                    e.Graphics.DrawImage(MailRes.attachment, attachmentRect);
                }

                // The 3 pixel account strip is drawn unless the user turned colors off. The color
                // is looked up by the row's account id, and a color whose ARGB value is 0 or -1
                // draws no strip.
                if (!userLocalConfig.EmailNotShowColors) {
                    Color accountColor = EmailApp.Instance.AccountColors[accountID];
                    if (accountColor.ToArgb() != 0 && accountColor.ToArgb() != -1) {
                        SolidBrush accountBrush = new SolidBrush(accountColor);
                        Point accountLocation = new Point(e.Bounds.Left, e.Bounds.Top);
                        Size accountSize = new Size(3, e.Bounds.Height);
                        Rectangle accountRect = new Rectangle(accountLocation, accountSize);

                        e.Graphics.FillRectangle(accountBrush, accountRect);
                        accountBrush.Dispose();
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmaiLModule::IpadView::Grid_DrawPreview: " + ex.ToString());
            }
            // Handled is set even after an exception, so the grid's default preview painting is
            // suppressed in every case.
            e.Handled = true;
        }

        /// <summary>
        /// Runs when the grid gets a new data source, for example from RefreshGridDataSource. It
        /// resets the batch counter so paging in MailFetcher_DoWork starts again after the first
        /// 300 rows. It is skipped while ignoreFocusedChangedEvent is set.
        /// </summary>
        private void gridViewMails_DataSourceChanged(object sender, EventArgs e) {
            if (ignoreFocusedChangedEvent) {
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            currentBatchCount = 1;
            try {
                GridView view = sender as GridView;
                Object row = view.GetRow(view.FocusedRowHandle);
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::IpadView::GridDataSourceChanged: " + ex.ToString());
            }
            finally {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Only right clicks are handled. The mark-as-read and mark-as-unread items are enabled to
        /// fit the clicked row, the move-to-folder submenu is rebuilt, and the email popup menu
        /// opens at the click point.
        /// </summary>
        private void gridViewMails_RowClick(object sender, RowClickEventArgs e) {
            if (e.Button != System.Windows.Forms.MouseButtons.Right) {
                return;
            }

            try {
                GridView gv = sender as GridView;
                // With one selected row, only the opposite of its state is offered, so an unread
                // row offers mark as read. With several rows, whose states may differ, both items
                // stay enabled.
                if (gv.SelectedRowsCount == 1) {
                    DataRowView row = (DataRowView)gv.GetRow(e.RowHandle);
                    string unread = (string)row["UNREAD"];
                    if (unread == "1") {
                        bbi_markAsUnread.Enabled = false;
                        bbi_markAsRead.Enabled = true;
                    }
                    else {
                        bbi_markAsRead.Enabled = false;
                        bbi_markAsUnread.Enabled = true;
                    }
                }
                else {
                    bbi_markAsRead.Enabled = true;
                    bbi_markAsUnread.Enabled = true;
                }

                LoadFolders();
                popupMenuEmail.ShowPopup(((GridView)sender).GridControl.PointToScreen(e.Location));
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::IpadView::Grid_RowClick: " + ex.ToString());
            }
        }

        /// <summary>
        /// Triggers paging. currentBatchCount counts the 300-row batches already in the grid, and a
        /// new batch is requested once the top visible row passes 50 rows before their end: 250
        /// with one batch, 550 with two. isLoading, cleared in MailFetcher_RunWorkerCompleted,
        /// keeps a second fetch from starting while one runs.
        /// </summary>
        private void gridViewMails_TopRowChanged(object sender, EventArgs e) {
            GridView gv = sender as GridView;
            int maxCount = currentBatchCount * 300 - 50;
            if (gv.TopRowIndex > maxCount && !isLoading) {
                isLoading = true;
                MailFetcher.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Paints the row part of a mail: the background, gray when focused or selected, then the
        /// sender and, right-aligned 4 pixels from the edge, the time. Unread rows use fontFrom for
        /// the sender and read rows fontFromNotUnread.
        /// </summary>
        private void gridViewMails_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
            try {
                // The row itself shows the sender and the time; subject and preview are drawn in
                // the preview area below it.
                GridView view = sender as GridView;
                DataRowView row = view.GetRow(e.RowHandle) as DataRowView;
                if (row == null) {
                    return;
                }
                bool selected = e.RowHandle == view.FocusedRowHandle || view.IsRowSelected(e.RowHandle);
                Font fromFont = (string)row["UNREAD"] == "1" ? PaintingMaster.fontFrom : PaintingMaster.fontFromNotUnread;
                string time = row["TIMESTRING"].ToString();
                // The time is measured first so the sender box can leave room for it.
                int timeWidth = PaintingMaster.getTextWidth(time, PaintingMaster.fontDate, e.Graphics);

                // The sender width is the row width minus the indent, the time width and 8 pixels,
                // floored at 0. For example, width 300, indent 10 and time width 40 give 242,
                // while a very narrow row gives 0 instead of a negative width.
                Rectangle fromRect = new Rectangle(e.Bounds.X + PaintingMaster.indentFrom, e.Bounds.Y + PaintingMaster.topIndent,
                    Math.Max(e.Bounds.Width - PaintingMaster.indentFrom - timeWidth - 8, 0), PaintingMaster.heightFrom);
                string from = PaintingMaster.clipString(row["ADDRESS_SHORT"].ToString(), fromFont, e.Graphics, fromRect);

                using (SolidBrush selectedBrush = new SolidBrush(Color.FromArgb(222, 224, 229)))
                    e.Graphics.FillRectangle(selected ? selectedBrush : PaintingMaster.brushRegularBackground, e.Bounds);
                e.Graphics.DrawString(from, fromFont, PaintingMaster.brushRegularText, fromRect);
                e.Graphics.DrawString(time, PaintingMaster.fontDate, PaintingMaster.brushRegularDateText,
                    new Point(e.Bounds.Right - timeWidth - 4, e.Bounds.Y + PaintingMaster.topIndent));
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Grid_DrawCell: " + ex.ToString());
            }
            e.Handled = true;
        }

        /// <summary>
        /// Sets the preview height from the user's EmailPreviewLines setting, and a missing config
        /// counts as 0. For example, a measured line of 13 pixels gives 39 for a setting of 0 or 2
        /// and 13 for -1.
        /// </summary>
        private void gridViewMails_MeasurePreviewHeight(object sender, RowHeightEventArgs e) {
            using (Graphics g = CreateGraphics()) {
                // The height of "H" in the preview font is one text line: -1 gives one line, 0
                // gives three, n gives n + 1 (one extra line for the subject).
                int line = (int)g.MeasureString("H", PaintingMaster.fontPreview).Height;
                if (userLocalConfig == null || userLocalConfig.EmailPreviewLines == 0) {
                    e.RowHeight = line * 3;
                }
                else if (userLocalConfig.EmailPreviewLines == -1) {
                    e.RowHeight = line;
                }
                else {
                    e.RowHeight = (userLocalConfig.EmailPreviewLines + 1) * line;
                }
            }
        }

        /// <summary>
        /// Loads the newly focused mail into the reading pane. prevFocusedEmailId skips the reload
        /// when the focused row still holds the mail shown last. A focus with no data row clears
        /// the view and resets the id.
        /// </summary>
        private void gridViewMails_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
            if (ignoreFocusedChangedEvent) {
                return;
            }
            try {
                // The mark-as-read timer starts again for the new row.
                if (timer != null) {
                    timer.Stop();
                }
                DataRowView row = (sender as GridView).GetRow(e.FocusedRowHandle) as DataRowView;
                if (row == null) {
                    prevFocusedEmailId = -1;
                    startMailHandler(null);
                }
                else if ((int)row["EMAILID"] != prevFocusedEmailId) {
                    prevFocusedEmailId = (int)row["EMAILID"];
                    startMailHandler(row);
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::GridFocusedRowChanged: " + ex.ToString());
            }
            finally {
                // The timer is restarted in finally, even when loading failed, so its delay always
                // counts from the latest focus change.
                if (timer != null) {
                    timer.Start();
                }
                report = null;
            }
        }

        /// <summary>
        /// Forces the focused mail to load even if it was shown before, by clearing
        /// prevFocusedEmailId and then taking the id of the current FocusedRow.
        /// </summary>
        private void loadFocusedRow() {
            prevFocusedEmailId = -1;
            DataRowView row = FocusedRow;
            if (row != null) {
                prevFocusedEmailId = (int)row["EMAILID"];
            }
            startMailHandler(row);
        }

        /// <summary>
        /// Remembers where a plain left press hit a data row, because gridView_MouseMove needs this
        /// point to decide when a drag begins. A press outside data rows (row handle below 0)
        /// leaves it null.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e) {
            downHitInfo = null;
            GridHitInfo hitInfo = (sender as GridView).CalcHitInfo(new Point(e.X, e.Y));
            // A press with a modifier key is a multi-select click, never the start of a drag.
            if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0) {
                downHitInfo = hitInfo;
            }
        }

        /// <summary>
        /// Once the drag starts, DoDragDrop runs until the drop ends. The press point is then
        /// cleared so the same press cannot start a second drag, and the mouse event is marked
        /// handled so the grid does not process it further.
        /// </summary>
        private void gridView_MouseMove(object sender, MouseEventArgs e) {
            try {
                if (e.Button != MouseButtons.Left || downHitInfo == null) {
                    return;
                }
                Size dragSize = SystemInformation.DragSize;
                // The rectangle is centered on the press point: a 4 by 4 system drag size spans 2
                // pixels to each side.
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
                    downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                // The drag starts once the pointer leaves the system drag rectangle around the
                // press point; the selected rows are the payload the folder tree accepts.
                if (!dragRect.Contains(new Point(e.X, e.Y))) {
                    (sender as GridView).GridControl.DoDragDrop(SelectedRows, DragDropEffects.Move);
                    downHitInfo = null;
                    DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Grid_MouseMove: " + ex.ToString());
            }
        }

        /// <summary>
        /// Errors from ProcessDoubleClick are logged instead of propagating out of the grid's
        /// event.
        /// </summary>
        private void gridControl_DoubleClick(object sender, EventArgs e) {
            try {
                ProcessDoubleClick();
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Grid_DoubleClick: " + ex.ToString());
            }
        }

        /// <summary>
        /// Grid keystrokes go through processKey, with a wait cursor shown until the action
        /// returns.
        /// </summary>
        private void gridControl_ProcessGridKey(object sender, KeyEventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            try {
                processKey(e);
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::GridProcessKey: " + ex.ToString());
            }
            finally {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Binds the mails of the current folder (first batch) to the grid. With keepFocusedRow
        /// the row handle that had the focus keeps it.
        /// </summary>
        private void RefreshGridDataSource(bool keepFocusedRow) {
            // The focused handle is read before rebinding so it can be restored afterwards.
            int focusedRowHandle = gridViewMails.FocusedRowHandle;
            // Same incoming-folder rule as fetchFollowing.
            MailFolder folder = DataHandling.getFolderById(CurrentFolderId);
            bool popIncomingFolder = folder == null || folder.IsIncoming;

            // Only the first 300 mails are loaded here; later batches come from MailFetcher and
            // are merged into this dtSource table by MailFetcher_ProgressChanged.
            DataSet mails = EmailApp.Instance.DataAccess.GetMails(CurrentFolderId, 300, CurrentSearchOptions, popIncomingFolder, true);
            dtSource = mails.Tables["EMAIL"];
            // Clearing the id makes the next focus change load the mail even when it has the same
            // id as before.
            prevFocusedEmailId = -1;
            gridControlMails.DataSource = dtSource;

            // The old handle is restored only while it is still below the new row count; otherwise
            // the focus stays where the new binding put it.
            if (keepFocusedRow && focusedRowHandle >= 0 && focusedRowHandle < gridViewMails.DataRowCount) {
                gridViewMails.FocusedRowHandle = focusedRowHandle;
            }
            // An empty result clears the reading pane.
            if (gridViewMails.DataRowCount == 0) {
                mailView.ClearView(true);
            }
        }

        /// <summary>
        /// Moves the selected mails to the folder of the pressed menu item, with a wait cursor
        /// shown.
        /// </summary>
        private void moveToFolderItem_ItemPress(object sender, ItemClickEventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            try {
                // Tag holds the target folder id (addMovingTargetFolder).
                moveMails((int)e.Item.Tag);
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::moveToFolder_Click: " + ex.ToString());
            }
            finally {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the move-to-folder submenu from scratch each time the row menu opens. Outgoing
        /// folders and the virtual unread folder get an empty menu. A current id with no MailFolder
        /// offers targets only when it is the virtual inbox, and an IMAP folder offers same-account
        /// folders whose names lack @. Any other folder offers local folders, meaning any type
        /// except none, outgoing, imap and virt. isMoveTarget applies the same rules to drag and
        /// drop, so a change here must be made there too.
        /// </summary>
        private void LoadFolders() {
            popupMenuFolders.ItemLinks.Clear();

            int currentFolderId = CurrentFolderId;
            MailFolder.MailFolderType currentFolderType = folderTypedict[currentFolderId];

            if (currentFolderType == MailFolder.MailFolderType.outgoing || currentFolderId == Constants.vUnreadFolderId) {
                return;
            }

            MailFolder currentFolder = DataHandling.getFolderById(currentFolderId);
            Boolean virtualFolder = currentFolder == null;

            List<MailFolder> list = DataHandling.getAllFolders(false);

            foreach (MailFolder folder in list) {
                // The current folder is never offered as a target.
                if (folder.FolderID == currentFolderId) {
                    continue;
                }

                MailFolder.MailFolderType folderType = folderTypedict[folder.FolderID];

                if (virtualFolder) {
                    if (CurrentFolderId == Constants.vInboxFolderId && folderType != MailFolder.MailFolderType.none && folderType != MailFolder.MailFolderType.outgoing && folderType != MailFolder.MailFolderType.imap && folderType != MailFolder.MailFolderType.virt) {

                        addMovingTargetFolder(folder);
                    }
                }
                else if (currentFolder.IsImap) {
                    if (!folder.FolderName.Contains("@") && currentFolder.AccountID == folder.AccountID) {
                        addMovingTargetFolder(folder);
                    }
                }
                else if (currentFolderType == MailFolder.MailFolderType.outgoing) {
                    if (folderType == MailFolder.MailFolderType.trash || folderType == currentFolderType) {
                        addMovingTargetFolder(folder);
                    }
                }
                else if (folderType != MailFolder.MailFolderType.none && folderType != MailFolder.MailFolderType.outgoing && folderType != MailFolder.MailFolderType.imap && folderType != MailFolder.MailFolderType.virt) {
                    addMovingTargetFolder(folder);
                }
            }
        }

        /// <summary>
        /// Each menu item carries its folder id in Tag, which moveToFolderItem_ItemPress casts back
        /// to int.
        /// </summary>
        private void addMovingTargetFolder(MailFolder folder) {
            BarButtonItem folderItem = new BarButtonItem(theRibbon, folder.DisplayName);
            folderItem.Tag = folder.FolderID;
            folderItem.ItemPress += new ItemClickEventHandler(moveToFolderItem_ItemPress);

            popupMenuFolders.ItemLinks.Add(folderItem);
        }

        #endregion

        #region Tree

        /// <summary>
        /// Switching folders rebinds the grid without keeping the focused handle. It then raises
        /// MenuLayoutChanged with whether the new folder is a trash folder and whether it is an
        /// IMAP folder.
        /// </summary>
        private void treeListFolders_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            try {
                RefreshGridDataSource(false);

                MailFolder folder = DataHandling.getFolderById(CurrentFolderId);
                if (MenuLayoutChanged != null) {
                    MenuLayoutChanged(this, new MenuLayoutChangedArgs(CommonViewFunctions.IsTrashFolder(CurrentFolderId), folder != null && folder.IsImap));
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Tree_FocusedNodeChanged: " + ex.ToString());
            }
            finally {
                this.Cursor = Cursors.Default;
                report = null;
            }
        }

        private void treeListFolders_GetNodeDisplayValue(object sender, DevExpress.XtraTreeList.GetNodeDisplayValueEventArgs e) {
            // Folders with unread mails show their count after the name.
            int unread;
            if (e.Column == FolderName && unreadMailsPerFolder != null
                && unreadMailsPerFolder.TryGetValue((int)e.Node.GetValue("FolderID"), out unread) && unread > 0) {
                // For example, a folder named Inbox with 3 unread mails shows Inbox (3). A folder
                // missing from unreadMailsPerFolder or with 0 unread keeps its plain name, and
                // only the FolderName column is changed.
                e.Value = string.Format("{0} ({1})", e.Value, unread);
            }
        }

        /// <summary>
        /// Uses the same unread counts as the display value, so folders that show a count are also
        /// drawn bold. The bold font is built from the node's current font, or from the control's
        /// font when none is set.
        /// </summary>
        private void treeListFolders_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e) {
            int unread;
            if (unreadMailsPerFolder != null && unreadMailsPerFolder.TryGetValue((int)e.Node.GetValue("FolderID"), out unread) && unread > 0) {
                e.Appearance.Font = new Font(e.Appearance.Font ?? this.Font, FontStyle.Bold);
            }
        }

        private void treeListFolders_GetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e) {
            // treeIcons: 0 folder, 1 inbox, 2 outbox, 3 sent, 4 draft, 5 trash, 6 virtual folder.
            MailFolder.MailFolderType type;
            // A folder missing from folderTypedict, or a lookup before the dictionary exists, gets
            // the plain folder icon.
            if (folderTypedict == null || !folderTypedict.TryGetValue((int)e.Node.GetValue("FolderID"), out type)) {
                e.NodeImageIndex = 0;
                return;
            }
            switch (type) {
                case MailFolder.MailFolderType.incoming: e.NodeImageIndex = 1; break;
                case MailFolder.MailFolderType.outgoing: e.NodeImageIndex = 2; break;
                case MailFolder.MailFolderType.sent: e.NodeImageIndex = 3; break;
                case MailFolder.MailFolderType.draft: e.NodeImageIndex = 4; break;
                case MailFolder.MailFolderType.trash: e.NodeImageIndex = 5; break;
                case MailFolder.MailFolderType.virt: e.NodeImageIndex = 6; break;
                // Types without their own icon, such as none and imap, use the plain folder icon.
                default: e.NodeImageIndex = 0; break;
            }
        }

        private void treeListFolders_AfterCollapsedOrExpanded(object sender, DevExpress.XtraTreeList.NodeEventArgs e) {
            // The expanded folders are kept in the user's config.
            if (userLocalConfig == null) {
                return;
            }
            // The state object is rebuilt when it is absent or bound to another TreeList, so
            // SaveState reads this control's nodes.
            if (userLocalConfig.MailFolderState == null || userLocalConfig.MailFolderState.TreeList != treeListFolders) {
                userLocalConfig.MailFolderState = new EmailTreeListViewState(treeListFolders);
            }
            userLocalConfig.MailFolderState.SaveState();
        }

        /// <summary>
        /// A right click focuses the node under the pointer first, so the tree menu acts on that
        /// folder.
        /// </summary>
        private void treeListFolders_MouseUp(object sender, MouseEventArgs e) {
            try {
                DevExpress.XtraTreeList.TreeListHitInfo info = treeListFolders.CalcHitInfo(new Point(e.X, e.Y));
                if (e.Button == MouseButtons.Right && info.Node != null) {
                    treeListFolders.FocusedNode = info.Node;
                    popUpMenuTree.ShowPopup(treeListFolders.PointToScreen(e.Location));
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Tree_MouseUp: " + ex.ToString());
            }
        }

        /// <summary>
        /// Accepts the drag only over a folder node that isMoveTarget allows, and only for a
        /// List&lt;DataRowView&gt; payload as started by gridView_MouseMove; everything else shows
        /// the no-drop effect. DragEventArgs coordinates are in screen space, hence PointToClient.
        /// </summary>
        private void treeListFolders_DragOver(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.None;
            try {
                DevExpress.XtraTreeList.TreeListHitInfo info = treeListFolders.CalcHitInfo(treeListFolders.PointToClient(new Point(e.X, e.Y)));
                if (info.Node != null && e.Data.GetDataPresent(typeof(List<DataRowView>)) && isMoveTarget((int)info.Node.GetValue("FolderID"))) {
                    e.Effect = DragDropEffects.Move;
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Tree_DragOver: " + ex.ToString());
            }
        }

        /// <summary>
        /// The target is checked again on drop. moveMails then works on the grid's current
        /// selection rather than reading e.Data.
        /// </summary>
        private void treeListFolders_DragDrop(object sender, DragEventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            try {
                DevExpress.XtraTreeList.TreeListHitInfo info = treeListFolders.CalcHitInfo(treeListFolders.PointToClient(new Point(e.X, e.Y)));
                if (info.Node != null && isMoveTarget((int)info.Node.GetValue("FolderID"))) {
                    moveMails((int)info.Node.GetValue("FolderID"));
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Tree_DragDrop: " + ex.ToString());
            }
            finally {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Whether the selected mails may be dropped on the folder: the rule of LoadFolders.
        /// </summary>
        private bool isMoveTarget(int targetFolderId) {
            // Besides the cases in the comment below, dropping on the current folder or on a
            // folder unknown to folderTypedict is refused.
            MailFolder.MailFolderType currentType, targetType;
            // Outgoing folders and folder -99 offer no move targets, as in LoadFolders.
            if (targetFolderId == CurrentFolderId || CurrentFolderId == Constants.vUnreadFolderId
                || !folderTypedict.TryGetValue(CurrentFolderId, out currentType) || currentType == MailFolder.MailFolderType.outgoing
                || !folderTypedict.TryGetValue(targetFolderId, out targetType)) {
                return false;
            }
            MailFolder currentFolder = DataHandling.getFolderById(CurrentFolderId);
            MailFolder targetFolder = DataHandling.getFolderById(targetFolderId);
            // localTarget is the LoadFolders rule for plain folders: any type except none,
            // outgoing, imap and virt.
            bool localTarget = targetType != MailFolder.MailFolderType.none && targetType != MailFolder.MailFolderType.outgoing
                && targetType != MailFolder.MailFolderType.imap && targetType != MailFolder.MailFolderType.virt;

            // A current id with no MailFolder behind it may move mails out only when it is the
            // virtual inbox.
            if (currentFolder == null) {
                return CurrentFolderId == Constants.vInboxFolderId && localTarget;
            }
            // IMAP mails stay within their own account and never go to a folder whose name
            // contains @.
            if (currentFolder.IsImap) {
                return targetFolder != null && !targetFolder.FolderName.Contains("@") && currentFolder.AccountID == targetFolder.AccountID;
            }
            return localTarget;
        }

        #endregion

        #region Splitter

        private void splitContainerTreeAndList_SplitterPositionChanged(object sender, EventArgs e) {
            // Persists the tree width in the user's local config.
            if (userLocalConfig != null) {
                userLocalConfig.EmailTreeWidth = splitContainerTreeAndList.SplitterPosition;
            }
        }

        private void splitContainerListAndContent_SplitterPositionChanged(object sender, EventArgs e) {
            // No setting keeps the width of the mail list, so there is nothing to store.
        }

        #endregion

        #region MailHandler

        /// <summary>
        /// Shows the mail of a row. POP mails load synchronously from disk and go straight to
        /// showMessageRequested. IMAP mails may need the server, so the row is pushed on the shared
        /// rowStack and MailHandler is started if idle. A busy MailHandler takes the row later, and
        /// since it clears the stack on each pop, only the newest row is loaded.
        /// </summary>
        private void startMailHandler(DataRowView row) {
            if (row == null) {
                mailView.ClearView(true);
                return;
            }

            int accountId = (int)row["ACCOUNTID"];
            MailAccount account = getCurrentAccount(accountId);
            if (account.IsImap) {
                mailView.viewHtmlPage();
                if (row != null) {
                    lock (EmailApp.Instance.rowStack) {
                        EmailApp.Instance.rowStack.Push(row);
                    }
                }
                bool mailBusy = MailHandler.IsBusy;
                if (!mailBusy) {
                    MailHandler.RunWorkerAsync(row);
                }
            }
            else {
                // message is null when the file exists in neither location, and it is passed on as
                // it is.
                MailMessage message = loadPopMailMessage(row, account);
                MailMessageEventArgs eventarg = new MailMessageEventArgs(message);
                eventarg.FolderId = (int)row["FOLDERID"];
                if (showMessageRequested != null) {
                    showMessageRequested(this, eventarg);
                }
            }
        }

        /// <summary>
        /// The all-accounts id maps to Constants.DummyAccount; any other id is looked up through
        /// DataHandling.
        /// </summary>
        private MailAccount getCurrentAccount(int accountId) {
            if (accountId == Constants.AllAccountsId) {
                return Constants.DummyAccount;
            }
            else {
                MailAccount account = DataHandling.getAccountById(accountId);
                return account;
            }
        }

        /// <summary>
        /// Looks for the saved file first in the save location of the row's account and folder,
        /// then in the import folder under the local folders root. It returns null when the file is
        /// in neither.
        /// </summary>
        private MailMessage loadPopMailMessage(DataRowView row, MailAccount account) {
            string fileName = (string)row["FILENAME"];
            int folderId = (int)row["FOLDERID"];

            string saveLoc = EmailApp.Instance.getEmailSaveLocation(account.AccountId, folderId);
            string emailfilepath = Path.Combine(saveLoc, fileName);

            if (!File.Exists(emailfilepath)) {
                saveLoc = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
                emailfilepath = Path.Combine(saveLoc, fileName);
                if (!File.Exists(emailfilepath)) {
                    return null;
                }
            }

            MailMessage message = new Rebex.Mail.MailMessage();

            message.Options |= Rebex.Mime.MimeOptions.UseFileIndex;
            message.Load(emailfilepath);
            return message;
        }

        /// <summary>
        /// Background downloader for full IMAP messages queued by loadImapMailMessage. One pooled
        /// connection is opened for the first queued item and reused, and the folder is selected
        /// again only when an item's folder name or account id differs from the previous one. Each
        /// message is saved to MailDataRoot, the account's address and its file name, then
        /// attachmentsLoaded is raised with its mail and folder ids. The queue is a stack, so the
        /// most recent request is downloaded first.
        /// </summary>
        private void ImapMessageSaver_DoWork(object sender, DoWorkEventArgs e) {
            int currentAccountID = 0;
            string currentFolderName = "";

            try {
                ImapMessageSaverItem first;
                lock (imapMessagesToDownload) {
                    if (imapMessagesToDownload.Count == 0) {
                        imapSaverRunning = false;
                        return;
                    }
                    // The first item is only peeked to pick the connection; the loop pops it like
                    // every other item.
                    first = imapMessagesToDownload.Peek();
                }

                using (Rebex.Net.Imap imap = ImapPool.Instance.GetConnection(first.Account)) {
                    imap.SelectFolder(first.FolderName);
                    currentAccountID = first.Account.AccountId;
                    currentFolderName = first.FolderName;

                    while (true) {
                        ImapMessageSaverItem next;
                        lock (imapMessagesToDownload) {
                            // The flag is cleared inside the same lock that loadImapMailMessage
                            // uses to push, so an item pushed after this point always starts a new
                            // run.
                            if (imapMessagesToDownload.Count == 0) {
                                imapSaverRunning = false;
                                break;
                            }
                            next = imapMessagesToDownload.Pop();
                        }
                        if (next.FolderName != currentFolderName || next.Account.AccountId != currentAccountID) {
                            imap.SelectFolder(next.FolderName);
                            currentAccountID = next.Account.AccountId;
                            currentFolderName = next.FolderName;
                        }

                        string targetFolder = Path.Combine(EmailApp.Instance.MailDataRoot, next.Account.MailAddress);
                        targetFolder = Path.Combine(targetFolder, next.Filename);

                        Rebex.Mail.MailMessage completeMessage = imap.GetMailMessage(next.MessageId);
                        // This is the same path loadImapMailMessage checks for a local copy, so
                        // the next view of this mail reads it from disk.
                        completeMessage.Save(targetFolder);

                        MailMessageEventArgs eArgs = new MailMessageEventArgs(completeMessage); ;

                        eArgs.EmailId = next.EmailId;
                        eArgs.FolderId = next.FolderId;

                        if (attachmentsLoaded != null) {
                            attachmentsLoaded(this, eArgs);
                        }
                    }

                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::ImapMessageSaver_DoWork::EX: " + ex.ToString());
                // On a failure the flag is cleared so the next queued download starts a new run;
                // items still on the stack wait until then.
                lock (imapMessagesToDownload) {
                    imapSaverRunning = false;
                }
            }
        }

        /// <summary>
        /// Handles mail-loaded events that may arrive on a worker thread, hence the Invoke back to
        /// the UI thread. A null message clears the pane and a partial message is shown as waiting
        /// for attachments; a complete message is not shown here.
        /// </summary>
        private void StyledTreeView_CurrentMailLoaded(object sender, MailMessageEventArgs e) {
            try {
                if (InvokeRequired) {
                    Invoke(new EventHandler<MailMessageEventArgs>(StyledTreeView_CurrentMailLoaded), sender, e);
                    return;
                }
                else {
                    if (e.Msg == null) {
                        mailView.ClearView(true);
                    }
                    else if (e.WaitForAttachments) {
                        mailView.ViewMail_WaitingForAttachments(e.Msg, e.EmailId);
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::CurrentMailLoadedEvent: " + ex.ToString());
            }
        }

        /// <summary>
        /// Raised by ImapMessageSaver_DoWork on its worker thread once a full message is saved.
        /// After marshalling to the UI thread, the pane refreshes the attachments of that mail id.
        /// </summary>
        private void StyledTreeView_AttachmentsLoaded(object sender, MailMessageEventArgs e) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke(new EventHandler<MailMessageEventArgs>(StyledTreeView_AttachmentsLoaded), new object[] { sender, e });
                    return;
                }
                else {
                    mailView.RefreshAttachments(e.Msg, e.EmailId);
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::AttachmentsLoaded: " + ex.ToString());
            }
        }

        /// <summary>
        /// Shows the message only if the user is still in its folder, in the virtual inbox or in
        /// the virtual unread folder; otherwise the pane is cleared.
        /// </summary>
        private void StyledTreeView_ShowMessageRequested(object sender, MailMessageEventArgs e) {
            try {
                if (this.InvokeRequired) {
                    this.Invoke(new EventHandler<MailMessageEventArgs>(StyledTreeView_ShowMessageRequested), new object[] { sender, e });
                    return;
                }
                else {
                    if (CurrentFolderId == e.FolderId || CurrentFolderId == Constants.vInboxFolderId || CurrentFolderId == Constants.vUnreadFolderId) {
                        mailView.ViewMail(e.Msg, e.EmailId);
                    }
                    else {
                        mailView.ClearView(true);
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::ShowMessageRequested: " + ex.ToString());
            }
        }

        #endregion

        #region EmailActions

        /// <summary>
        /// A negative current folder id opens the focused mail read-only right away, without the
        /// checks below. Otherwise, with exactly one mail selected, a mail in an outgoing folder or
        /// in the current account's draft folder opens for editing (Resume), and every other mail
        /// opens read-only.
        /// </summary>
        private void ProcessDoubleClick() {
            if (CurrentFolderId < 0) {
                ShowMailFormReadOnly(FocusedEmail);
                return;
            }

            if (FocusedEmail == null) {
                return;
            }
            // A double click or Enter with several rows selected does nothing.
            if (SelectedRows.Count > 1) {
                return;
            }

            MailFolder.MailFolderType currentFolderType = folderTypedict[CurrentFolderId];

            if (currentFolderType == MailFolder.MailFolderType.outgoing) {
                ShowMailForm(MailDetail.Actions.Resume);
            }
            else {
                MailAccount account = CurrentAccount;
                int draftId = DataHandling.getDraftIdOfAccount(account);
                MailFolder folder = DataHandling.getFolderById(FocusedEmail.FolderId);

                // folder must not be null here; it is compared with the draft folder id of the
                // current account.
                if (folder.FolderID == draftId) {
                    ShowMailForm(MailDetail.Actions.Resume);
                }
                else {
                    ShowMailFormReadOnly(FocusedEmail);
                }
            }
        }

        /// <summary>
        /// With Control held, only R (reply), Q (mark read) and U (mark unread) act; any other
        /// Control combination returns, so Control+Delete and Control+Enter do nothing. Without
        /// Control, Delete deletes the selection and Enter acts like a double click.
        /// </summary>
        private void processKey(KeyEventArgs e) {

            if (e.Control) {
                switch (e.KeyCode) {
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

            switch (e.KeyCode) {
                case Keys.Delete:
                    deleteMails();
                    break;
                case Keys.Enter:
                    ProcessDoubleClick();
                    break;
            }
        }
        #endregion

        #region MailFetcher
        /// <summary>
        /// Returns the IMAP message for a row, from the local copy under MailDataRoot and the
        /// account address if present, otherwise from the server. For a server message with
        /// attachments, it builds a partial message from the header info, queues a full download
        /// for ImapMessageSaver and sets isWaitingForAttachments. A message without attachments is
        /// fetched whole and saved as the local copy. If an exception occurs before the fetch, it
        /// is logged and the empty message from the start is returned.
        /// </summary>
        private Rebex.Mail.MailMessage loadImapMailMessage(DataRowView row, out bool isWaitingForAttachments, out int emailId) {
            isWaitingForAttachments = false;
            emailId = -1;

            Rebex.Mail.MailMessage message = new Rebex.Mail.MailMessage();
            message.Options |= Rebex.Mime.MimeOptions.UseFileIndex;

            int folderId = (int)row["FOLDERID"];
            int accountId = (int)row["ACCOUNTID"];
            string fileName = (string)row["FILENAME"];
            emailId = (int)row["EMAILID"];

            MailAccount account = getCurrentAccount(accountId);

            string saveLoc = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
            string emailfilepath = Path.Combine(saveLoc, fileName);

            if (File.Exists(emailfilepath)) {
                message.Load(emailfilepath);
            }
            else {
                using (Rebex.Net.Imap imap = EmailApp.GetImap(account)) {
                    MailFolder folder = null;
                    try {
                        folder = DataHandling.getFolderById(folderId);
                        imap.SelectFolder(folder.FolderName);
                        // The row's EMAILIDSERVER value identifies the message on the server for
                        // GetMessageInfo, the queued download and GetMailMessage.
                        string popId = (string)row["EMAILIDSERVER"];
                        Rebex.Net.ImapMessageInfo mailInfo = imap.GetMessageInfo(popId, ImapListFields.Standard);
                        if (mailInfo.HasAttachment) {
                            Rebex.Mail.MailMessage partialMessage = new MailMessage();
                            partialMessage.CC = mailInfo.CC;
                            partialMessage.From = mailInfo.From;
                            partialMessage.To = mailInfo.To;
                            partialMessage.Date = mailInfo.Date;
                            partialMessage.Subject = mailInfo.Subject;
                            partialMessage.BodyText = mailInfo.BodyText;
                            partialMessage.BodyHtml = mailInfo.BodyHtml;

                            ImapMessageSaverItem isItem = new ImapMessageSaverItem(popId, fileName, folder.FolderName, account, emailId);
                            isItem.FolderId = folder.FolderID;
                            // The push and the flag test happen under one lock shared with
                            // ImapMessageSaver_DoWork, so only one caller starts the saver.
                            bool startSaver = false;
                            lock (imapMessagesToDownload) {
                                imapMessagesToDownload.Push(isItem);
                                if (!imapSaverRunning) {
                                    imapSaverRunning = true;
                                    startSaver = true;
                                }
                            }
                            if (startSaver) {
                                // A run that has just cleared imapSaverRunning may still be
                                // finishing, and RunWorkerAsync throws while a BackgroundWorker is
                                // busy, so this waits in 10 ms steps until the worker is idle.
                                while (ImapMessageSaver.IsBusy) {
                                    System.Threading.Thread.Sleep(10);
                                }
                                ImapMessageSaver.RunWorkerAsync();
                            }

                            isWaitingForAttachments = true;
                            return partialMessage;
                        }
                        message = imap.GetMailMessage(popId);
                        message.Save(emailfilepath);
                    }
                    catch (Exception ex) {
                        Tracer.Instance.WriteLine("EmailModule::StyledTreeView::LoadImapMessage::EX: " + ex.ToString());
                    }
                }
            }
            return message;
        }

        #endregion

        #region BGW_Events

        /// <summary>
        /// Runs on MailHandler's worker thread. It pops the newest row from rowStack and clears the
        /// rest, so rows focused in between are dropped, and it loops again if rows were pushed
        /// while a message loaded. Only the last loaded message goes into the result, with its mail
        /// and folder ids and whether attachments are still pending.
        /// </summary>
        private void MailHandler_DoWork(object sender, DoWorkEventArgs e) {
            Rebex.Mail.MailMessage message = null;
            bool waitForAttachment = false;
            int emailId = -1;
            int folderId = -1;

            // With an empty stack it waits 100 ms once. If the stack is still empty, the result
            // carries a null message and ids of -1.
            if (EmailApp.Instance.rowStack.Count < 1) {
                System.Threading.Thread.Sleep(100);
            }
            while (EmailApp.Instance.rowStack.Count > 0) {
                DataRowView currentRow;
                lock (EmailApp.Instance.rowStack) {
                currentRow = EmailApp.Instance.rowStack.Pop();
                EmailApp.Instance.rowStack.Clear();
                }

                message = loadImapMailMessage(currentRow, out waitForAttachment, out emailId);
                folderId = (int)currentRow["FOLDERID"];
            }

            // Both branches put the same argument type into the result; only WaitForAttachments
            // differs.
            if (waitForAttachment) {
                MailMessageEventArgs eaMessage = new MailMessageEventArgs(message);
                eaMessage.EmailId = emailId;
                eaMessage.FolderId = folderId;
                eaMessage.WaitForAttachments = true;

                e.Result = eaMessage;
                return;
            }
            else {
                MailMessageEventArgs evArgs = new MailMessageEventArgs(message);
                evArgs.EmailId = emailId;
                evArgs.FolderId = folderId;
                evArgs.WaitForAttachments = false;

                e.Result = evArgs;
            }
        }

        /// <summary>
        /// Runs on the UI thread after MailHandler finishes. The message is shown only if the user
        /// is still in its folder, the virtual inbox or the virtual unread folder; otherwise the
        /// pane is cleared. A partial message is shown as waiting for attachments, and a null one
        /// clears the pane.
        /// </summary>
        private void MailHandler_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                MailMessageEventArgs res = (MailMessageEventArgs)e.Result;
                if (CurrentFolderId == res.FolderId || CurrentFolderId == Constants.vInboxFolderId || CurrentFolderId == Constants.vUnreadFolderId) {

                    if (res.WaitForAttachments) {
                        if (res.Msg == null) {
                            mailView.ClearView(true);
                        }
                        else {
                            mailView.ViewMail_WaitingForAttachments(res.Msg, res.EmailId);
                        }

                    }

                    else {
                        mailView.ViewMail(res.Msg, res.EmailId);
                    }
                }
                else {
                    mailView.ClearView(true);
                }

            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailHandler_Completed: " + ex.ToString());
            }
            // Rows pushed after DoWork's final check are picked up by starting the worker again.
            // It runs without an argument, since DoWork reads rows only from the stack.
            lock (EmailApp.Instance.rowStack) {
                if (EmailApp.Instance.rowStack.Count > 0 && !MailHandler.IsBusy) {
                    MailHandler.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Receives mail for the given folders and account through ImapHandler, which gets the
        /// worker and the event args, and returns the folder list as the result.
        /// </summary>
        private void ImapWorker_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;
            ImapWorkerArgu param = e.Argument as ImapWorkerArgu;

            ImapHandler.Receive(param.Folders, param.Account, worker, e);
            e.Result = param.Folders;
        }

        /// <summary>
        /// Rebinds the grid, keeping the focused row, only when the current folder is among the
        /// received folders. Null entries in the list are skipped.
        /// </summary>
        private void ImapWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                if (InvokeRequired) {
                    Invoke(new EventHandler<RunWorkerCompletedEventArgs>(ImapWorker_RunWorkerCompleted), sender, e);
                    return;
                }
                else {
                    int updatedFolder = -1;
                    int currentFolderId = CurrentFolderId;
                    List<MailFolder> updatedFolders = (List<MailFolder>)e.Result;
                    foreach (MailFolder folder in updatedFolders) {
                        if (folder != null && folder.FolderID == currentFolderId) {
                            updatedFolder = folder.FolderID;
                            break;
                        }
                    }
                    if (updatedFolder != -1) {
                        RefreshGridDataSource(true);
                    }
                }
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::ImapWorker_Completed: " + ex.ToString());
            }
        } 
        
        /// <summary>
        /// Applies the same incoming rule as RefreshGridDataSource: a current id with no
        /// MailFolder, or an incoming folder, is queried with popIncomingFolder true. skipCount
        /// rows are skipped and up to 300 follow.
        /// </summary>
        private DataSet fetchFollowing(int skipCount) {
            MailFolder folder = DataHandling.getFolderById(CurrentFolderId);
            bool popIncomingFolder = folder == null || folder.IsIncoming;

            return EmailApp.Instance.DataAccess.GetTheFollowingMails(CurrentFolderId, 300, CurrentSearchOptions, popIncomingFolder, skipCount, true);
        }

        /// <summary>
        /// Background step of paging. skipCount is currentBatchCount times 300, so with one batch
        /// loaded it skips 300 and asks for rows 301 to 600; currentBatchCount then becomes 2,
        /// moving the TopRowChanged threshold to 550. The rows are kept in ds and merged on the UI
        /// thread in MailFetcher_ProgressChanged, because dtSource is bound to the grid. On an
        /// exception the counter is not advanced, so the same batch is requested next time.
        /// </summary>
        private void MailFetcher_DoWork(object sender, DoWorkEventArgs e) {
            try {
            BackgroundWorker worker = sender as BackgroundWorker;

            ds = null;
            int mailcount = 0;
            int skipCount = 0;

            skipCount = currentBatchCount * 300;
            ds = fetchFollowing(skipCount);
            mailcount = ds.Tables["EMAIL"].Rows.Count;

            if (mailcount > 0) {
                // ReportProgress runs only when rows came back, so an empty batch merges nothing,
                // while moreMailsAvailable below is raised either way.
                worker.ReportProgress(0);
            }
            if (moreMailsAvailable != null) {
                moreMailsAvailable(this, new EventArgs());
            }

            currentBatchCount++;
            }
            catch (Exception ex) {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailFetcher_DoWork: " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the UI thread and merges the fetched rows into the table bound to the grid.
        /// </summary>
        private void MailFetcher_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            if (ds != null) {
                dtSource.Merge(ds.Tables["EMAIL"]);
            }
        }

        /// <summary>
        /// Clearing isLoading lets gridViewMails_TopRowChanged start the next batch, and it is
        /// cleared even after a failed fetch.
        /// </summary>
        private void MailFetcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            isLoading = false;
        } 
        #endregion
    }
}
