/*
 * Handles the mail module's folder tree, mail grid, search box and background workers. Focusing a
 * tree node reloads the grid through RefreshDataSource. Focusing a grid row restarts the
 * mark-as-read timer and calls startMailHandler. That method reads POP mails from disk at once,
 * but pushes IMAP rows onto the shared rowStack for the MailHandler worker. The worker may queue
 * whole-message downloads for ImapMessageSaver, which raises AttachmentsLoaded when each is saved.
 * Scrolling near the end of the loaded rows lets MailFetcher merge the next 300-mail batch. The
 * handlers share ignoreFocusedChangedEvent, prevFocusedEmailId, currentBatchCount, isLoading and
 * the two locked stacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.Utility;
using EmailModule.Reports;
using EmailModule.Res;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.Drawing;
using DevExpress.XtraGrid;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using BLL.Config;
using DevExpress.XtraBars;
using BLL.Trace;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using EmailModule.Networking;

namespace EmailModule.EmailDB.Views {
	public partial class TreeView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView {

		#region Private Methods

		#region Tree View
		/// <summary>
		/// Sets the drop effect from the focused folder and the folder under the pointer. With no
		/// stored focused folder, only the virtual inbox may drop, and only onto local folder
		/// types. IMAP mails go only to IMAP folders of the same account whose display name has no
		/// "@". Outgoing mails go only to trash or an outgoing folder. Other mails go to any type
		/// but none, outgoing, imap and virt. LoadFolders applies the same rules to the Move menu.
		/// </summary>
		private void treeListFolders_DragOver(object sender, DragEventArgs e) {
               try
               {
                    TreeList listFolders = sender as TreeList;
                    TreeListHitInfo info = listFolders.CalcHitInfo(listFolders.PointToClient(new Point(e.X, e.Y)));
                    // With no node under the pointer the effect is left as it was.
                    if (info.Node == null)
                         return;
                    int aFolderID = (int)info.Node.GetValue("FolderID");
                    // The indexer throws for an id missing from folderTypedict; the catch below
                    // traces it and leaves the effect unchanged.
                    MailFolder.MailFolderType thisMailFolder = folderTypedict[aFolderID];
				MailFolder currentFolder = DataHandling.getFolderById(CurrentFolderId);
				MailFolder targetFolder = DataHandling.getFolderById(aFolderID);

				// No stored folder for the focused id means a virtual folder, and of those only
				// the virtual inbox may drag mails anywhere.
				if (currentFolder == null) {
					if (CurrentFolderId == Constants.vInboxFolderId) {
						if (
							   thisMailFolder == MailFolder.MailFolderType.none
							|| thisMailFolder == MailFolder.MailFolderType.outgoing
							|| thisMailFolder == MailFolder.MailFolderType.imap
							|| thisMailFolder == MailFolder.MailFolderType.virt) {
							e.Effect = DragDropEffects.None;
						}
						else {
							e.Effect = DragDropEffects.Move;
						}
					}
					else {
						e.Effect = DragDropEffects.None;
					}
					return;
				}


				if (currentFolder.IsImap) {

					if (thisMailFolder == MailFolder.MailFolderType.imap
						&& currentFolder.AccountID == targetFolder.AccountID
						&& !targetFolder.DisplayName.Contains("@")) {
						e.Effect = DragDropEffects.Move;
					}
					else {
						e.Effect = DragDropEffects.None;
					}
				}
				else {
					MailFolder.MailFolderType folderType = folderTypedict[CurrentFolderId];
					if (folderType == MailFolder.MailFolderType.outgoing) {
						// Here folderTypedict[CurrentFolderId] is outgoing, so this allows a trash
						// folder or any other outgoing folder.
						if (thisMailFolder == MailFolder.MailFolderType.trash || thisMailFolder == folderTypedict[CurrentFolderId]) {
							e.Effect = DragDropEffects.Move;
						}
						else {
							e.Effect = DragDropEffects.None;
						}
					}
					else if (
							thisMailFolder == MailFolder.MailFolderType.none
						|| thisMailFolder == MailFolder.MailFolderType.outgoing
						|| thisMailFolder == MailFolder.MailFolderType.imap
						|| thisMailFolder == MailFolder.MailFolderType.virt) {
						e.Effect = DragDropEffects.None;
					}
					else {
						e.Effect = DragDropEffects.Move;
					}
				}
               }
               catch (Exception x)
               {
                    Tracer.Instance.WriteLine("EmailModule::TreeView::Tree_DragOver: " + x.ToString(), Tracer.MessageTypes.Exception);
               }
		}


		/// <summary>
		/// Only a right click on a cell opens the menu. The node is focused first so the menu
		/// commands act on the clicked folder. A change of focused node reloads the grid through
		/// treeListFolders_FocusedNodeChanged.
		/// </summary>
		private void treeListFolders_MouseUp(object sender, MouseEventArgs e) {
			try {
				TreeList iTreeList = sender as TreeList;
				if (e.Button == MouseButtons.Right) {
					Point clientPoint = iTreeList.PointToClient(Control.MousePosition);
					DevExpress.XtraTreeList.TreeListHitInfo info = iTreeList.CalcHitInfo(clientPoint);

					if (info.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell) {
						iTreeList.FocusedNode = info.Node;
						showTreeContextMenu(iTreeList.PointToScreen(e.Location));
					}
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::Tree_MouseUp: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}
		private void showTreeContextMenu(Point showAt) {
			popUpMenuTree.ShowPopup(showAt);
		}
		#endregion

		#region Grid View
		/// <summary>
		/// Restores the grid layout kept per folder and per view. For example, folder 12 in
		/// gridViewHorz uses "12_bottom.xml" in ConfigLayout, and the other view uses
		/// "12_right.xml". When the file is missing, default_bottom.xml or default_right.xml is
		/// copied in from default_settings under the startup folder.
		/// </summary>
		private void LoadGridLayout(int folderID) {
			string secondName = CurrentGridView == gridViewHorz ? "bottom" : "right";
			string fileName = string.Format("{0}_{1}.xml", folderID, secondName);

			string filePath = Path.Combine(EmailApp.Instance.ConfigLayout, fileName);
			if (!File.Exists(filePath)) {
				string name = string.Format("default_{0}.xml", secondName);
				string defaultLayout = Path.Combine(Application.StartupPath, "default_settings\\" + name);

				if (File.Exists(defaultLayout)) {
					// The copy keeps the source's attributes, so they are reset to Normal;
					// otherwise a read-only default would stop SaveGridLayout from overwriting the
					// copy.
					File.Copy(defaultLayout, filePath, true);
					File.SetAttributes(filePath, FileAttributes.Normal);
				}
			}
			CurrentGridView.RestoreLayoutFromXml(filePath);
		}

		/// <summary>
		/// Uses the same naming as LoadGridLayout, so it must run while CurrentGridView is still
		/// the view the layout belongs to.
		/// </summary>
		private void SaveGridLayout(int oldFolderID) {
			string secondName = CurrentGridView == gridViewHorz ? "bottom" : "right";
			string fileName = string.Format("{0}_{1}.xml", oldFolderID, secondName);
			string file = Path.Combine(EmailApp.Instance.ConfigLayout, fileName);
			CurrentGridView.SaveLayoutToXml(file);
		}

		/// <summary>
		/// Paints group rows itself: the row background, a 2-pixel grey line along the top edge,
		/// then the default group content. DATEGROUPING groups get the label from
		/// getStringFormGroup. Handled stops the grid from painting the row again.
		/// </summary>
		private void gridView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e) {
			try {
				e.Appearance.Font = PaintingMaster.fontFrom;
				e.Appearance.ForeColor = PaintingMaster.groupRowFontColor;

				GridView view = sender as GridView;

				GridGroupRowInfo aInfo = (e.Info as GridGroupRowInfo);
				if (aInfo != null) {
					Rectangle bounds = e.Bounds;
					Point groupPoint = new Point(bounds.Left, bounds.Top);
					bounds = e.Bounds;
					Point lineEndPoint = new Point(bounds.Width, bounds.Top);

					Pen greyPen = new Pen(Color.FromArgb(223, 223, 223), 2);
					aInfo.Paint.FillRectangle(e.Graphics, e.Appearance.GetBackBrush(e.Cache), e.Bounds);
					aInfo.Paint.DrawLine(e.Graphics, greyPen, groupPoint, lineEndPoint);
					greyPen.Dispose();

					if (aInfo.Column.FieldName == "DATEGROUPING") {
						aInfo.GroupText = getStringFormGroup(aInfo.EditValue.ToString());
					}

					e.Painter.DrawObject(e.Info);
					e.Handled = true;
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_DrawGroup: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Draws the preview line as the subject, indented by indentSubjectTreeView. Focused or
		/// selected rows get the focused back color; others get white. A 3-pixel account color bar
		/// is drawn at the left edge. Handled is set outside the try, so even after an exception
		/// the default preview is not drawn.
		/// </summary>
		private void gridView_CustomDrawRowPreview(object sender, RowObjectCustomDrawEventArgs e) {
			try {

				GridView view = sender as GridView;
				DataRowView row = (DataRowView)view.GetRow(e.RowHandle);
				String subject = (String)row["SUBJECT"];

				Font subjectFont = view.PaintAppearance.Row.Font;
				Point subjectPoint = new Point(e.Bounds.X + PaintingMaster.indentSubjectTreeView, e.Bounds.Y);
				Size subjectSize = new Size(e.Bounds.Width - PaintingMaster.indentSubjectTreeView, e.Bounds.Height);
				Rectangle subjectRect = new Rectangle(subjectPoint, subjectSize);

				if (e.RowHandle == view.FocusedRowHandle || view.IsRowSelected(e.RowHandle)) {
					Color backColor = (view.PaintAppearance.FocusedRow.BackColor);
					SolidBrush backBrush = new SolidBrush(backColor);
					e.Graphics.FillRectangle(backBrush, e.Bounds);
					backBrush.Dispose();
					e.Graphics.DrawString(subject, subjectFont, PaintingMaster.brushFocusedText, subjectRect);
				}
				else {
					SolidBrush subjectBrush = PaintingMaster.brushRegularText;
					e.Graphics.FillRectangle(Brushes.White,e.Bounds);
					e.Graphics.DrawString(subject, subjectFont, subjectBrush, subjectRect);
				}

				if (!userLocalConfig.EmailNotShowColors) {

					int accountId = (int)row["ACCOUNTID"];

					Color accountColor = EmailApp.Instance.AccountColors[accountId];
					// ToArgb 0 is fully transparent black, as for Color.Empty, and -1 is opaque
					// white; neither gets a bar.
					if (accountColor.ToArgb() != 0 && accountColor.ToArgb() != -1) {     //drawing color marks
						SolidBrush brushColorBar = new SolidBrush(accountColor);
						Point pointColorBar = new Point(e.Bounds.Left, e.Bounds.Top );
						Size sizeColorBar = new Size(3, e.Bounds.Height + 2);
						Rectangle rectColorBar = new Rectangle(pointColorBar, sizeColorBar);
						e.Graphics.FillRectangle(brushColorBar, rectColorBar);
						brushColorBar.Dispose();
					}
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_DrawPreview: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
			e.Handled = true;
		}

		/// <summary>
		/// Changes cell appearance and text per column. Unread rows that are focused or selected
		/// turn bold. STATUSVAL and CATEGORYVAL show icons instead of text, and only for data rows,
		/// since group rows have negative handles. HASATTACHMENT shows the clip icon and account
		/// bar. FILESIZE is right-aligned with a " KB" suffix.
		/// </summary>
		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
			try {
				GridView view = sender as GridView;
				DataRowView row = (DataRowView)view.GetRow(e.RowHandle);
				string unread = (string)row["UNREAD"];

				if (view.IsRowSelected(e.RowHandle) || e.RowHandle == view.FocusedRowHandle) {
					if (unread == "1") {      //making it focused
						e.Appearance.Font = new Font(view.Appearance.Row.Font, FontStyle.Bold);
					}
				}

				if (e.Column.FieldName == "STATUSVAL" && e.RowHandle >= 0) {          //STATUS image drawing

					int statusval = (int)row["STATUSVAL"];
					Rectangle drawRect = new Rectangle(new Point(e.Bounds.Right - 20, e.Bounds.Top), new Size(16, 16));
					// Blanking the text keeps the numeric status from showing under the icon.
					e.DisplayText = "";

					// The unread icon takes precedence over any status icon.
					if (unread == "1") {      //drawing unread icon
						e.Graphics.DrawImage(MailRes.email_icon_unread, drawRect);
					}
					else {
						e.Graphics.DrawImage(getStatusImage(statusval), drawRect);
					}
				}
				else if (e.Column.FieldName == "CATEGORYVAL" && e.RowHandle >= 0) {//CATEGORY image drawing

					e.DisplayText = "";

					// CATEGORYVAL is a 32-bit ARGB value and 0 means no category.
					int categoryval = (int)row["CATEGORYVAL"];
					if (categoryval != 0) {
						// Centers the 10-pixel square. For example, a 30-pixel cell gives (30 -
						// 10) / 2 = 10, so the square starts 10 pixels in, with an 8-pixel square
						// of the category color inside a 1-pixel grey border.
						int deductValue = e.Bounds.Width - 10;
						deductValue = deductValue / 2;

						Rectangle drawRect = new Rectangle(new Point(e.Bounds.Left + deductValue, e.Bounds.Top + 3), new Size(10, 10));
						Rectangle smallRect = new Rectangle(new Point(drawRect.X + 1, drawRect.Y + 1), new Size(8, 8));
						Color borderColor = Color.Gray;
						SolidBrush brushColor = new SolidBrush(borderColor);
						e.Graphics.FillRectangle(brushColor, drawRect);
						brushColor.Color = Color.FromArgb(categoryval);
						e.Graphics.FillRectangle(brushColor, smallRect);
						brushColor.Dispose();
					}

				}

				else if (e.Column.FieldName == "HASATTACHMENT") {
					e.DisplayText = "";
					Rectangle drawRect = new Rectangle(new Point(e.Bounds.Right - 16, e.Bounds.Top), new Size(16, 16));
					string attachval = (string)row["HASATTACHMENT"];
					if (attachval == "1") {
						e.Graphics.DrawImage(MailRes.email_icon_attachment, drawRect);
					}
					if (!userLocalConfig.EmailNotShowColors) {

						int accountId = (int)row["ACCOUNTID"];

						Color accountColor = EmailApp.Instance.AccountColors[accountId];
						if (accountColor.ToArgb() != 0 && accountColor.ToArgb() != -1) {     //drawing color marks
							SolidBrush brushColorBar = new SolidBrush(accountColor);
							// Unlike the preview bar, this one starts one pixel up and left, so it
							// covers the cell border.
							Point pointColorBar = new Point(e.Bounds.Left - 1, e.Bounds.Top - 1);
							Size sizeColorBar = new Size(3, e.Bounds.Height + 2);
							Rectangle rectColorBar = new Rectangle(pointColorBar, sizeColorBar);
							e.Graphics.FillRectangle(brushColorBar, rectColorBar);
							brushColorBar.Dispose();
						}
					}
				}
				else if (e.Column.FieldName == "FILESIZE") {
					e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
					// The stored value is shown as it is, without conversion; for example, 12
					// becomes "12 KB".
					e.DisplayText = string.Format("{0} KB", e.CellValue);
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_DrawCell: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Makes unread data rows bold; group rows, with negative handles, are skipped before the
		/// row lookup.
		/// </summary>
		private void gridView_RowStyle(object sender, RowStyleEventArgs e) {
			if (e.RowHandle < 0)
				return;
			try {

				GridView view = sender as GridView;
				DataRowView row = (DataRowView)view.GetRow(e.RowHandle);
				string unread = (string)row["UNREAD"];
				if (unread == "1") {      //making it focused
					e.Appearance.Font = new Font(view.Appearance.Row.Font, FontStyle.Bold);
				}

			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_RowStyle: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Shows the newly focused mail. The flag is set by RefreshDataSource while it rebinds, so
		/// transient focus changes load nothing. The finally block restarts the mark-as-read timer
		/// for the new row even after an exception.
		/// </summary>
		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
			try {
				if (ignoreFocusedChangedEvent)
					return;

				timer.Stop();

				object aRow = (sender as GridView).GetRow(e.FocusedRowHandle);
				DataRowView aDataRow = aRow as DataRowView;

				if (aDataRow != null) {
					int emailId = (int)aDataRow["EMAILID"];
					// Refocusing the same EMAILID, for example after a rebind, does not load the
					// mail again.
					if (emailId != prevFocusedEmailId) {
						prevFocusedEmailId = emailId;

						startMailHandler(aDataRow);
					}
					
				}
				else {
					// A group row or an empty grid gives no DataRowView, and startMailHandler
					// clears the mail view.
					startMailHandler(null);
				}

			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::GridFocusedRowChanged: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
			finally {
				timer.Start();
				report = null;
			}
		}

		/// <summary>
		/// On right click, enables only the mark command that changes the single selected mail. For
		/// example, an unread mail gets Mark as Read only. With zero or several selected rows, both
		/// stay enabled. LoadFolders fills the Move submenu before the popup opens.
		/// </summary>
		private void gridView_RowClick(object sender, RowClickEventArgs e) {
			if (e.Button != MouseButtons.Right)
				return;

			try {
				GridView view = sender as GridView;

				if (view.SelectedRowsCount == 1) {
					DataRowView row = (DataRowView)view.GetRow(e.RowHandle);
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
				popupMenuEmail.ShowPopup((sender as GridView).GridControl.PointToScreen(e.Location));
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::Grid_RowClick: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		private void gridView_TopRowChanged(object sender, EventArgs e) {
			try {
				GridView view = sender as GridView;
				// Loads ahead of the end of what is loaded. After the first batch the threshold is
				// 1 * 300 - 50 = 250, so scrolling the top row past 250 fetches rows 300 to 599.
				int stopRow = currentBatchCount * 300 - 50;
				// isLoading stays set until MailFetcher_RunWorkerCompleted, so RunWorkerAsync is
				// not called on a busy worker.
				if (view.TopRowIndex > stopRow && !isLoading) {
					isLoading = true;
					MailFetcher.RunWorkerAsync();
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_TopRowChanged: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Records a possible drag start, only for a plain left press on a data row. With Ctrl or
		/// Shift held, the press is left to row selection.
		/// </summary>
		private void gridView_MouseDown(object sender, MouseEventArgs e) {
			try {
				GridView aGridView = sender as GridView;
				downHitInfo = null;

				GridHitInfo hitInfo = aGridView.CalcHitInfo(new Point(e.X, e.Y));
				Keys modifiers = Control.ModifierKeys;

				if (modifiers != Keys.None)
					return;

				if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0)
					downHitInfo = hitInfo;
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_MouseDown: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}
		/// <summary>
		/// Starts the drag once the pointer leaves the system drag rectangle centered on the press
		/// point. For example, a 4x4 DragSize spans 2 pixels either side. SelectedRows is the drag
		/// data that the tree's DragOver and DragDrop react to.
		/// </summary>
		private void gridView_MouseMove(object sender, MouseEventArgs e) {
			try {
				GridView view = sender as GridView;

				if (e.Button == MouseButtons.Left && downHitInfo != null) {
					Size dragSize = SystemInformation.DragSize;

					Rectangle dragRect = new Rectangle(
						new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
						downHitInfo.HitPoint.Y - dragSize.Height / 2),
						dragSize);

					if (!dragRect.Contains(new Point(e.X, e.Y))) {

						view.GridControl.DoDragDrop(SelectedRows, DragDropEffects.Move);
						// Clearing the press makes one press start at most one drag, and Handled
						// stops the grid from treating the move as a selection.
						downHitInfo = null;
						DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;



					}
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_MouseMove: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		private void gridControl_DoubleClick(object sender, EventArgs e) {
			try {
				ProcessDoubleClick();
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::Grid_DoubleClick::" + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Shows the wait cursor while the key runs; the finally block restores it even after an
		/// exception.
		/// </summary>
		private void gridControl_ProcessGridKey(object sender, KeyEventArgs e) {
			Cursor = Cursors.WaitCursor;
			try {
				processKey(e);
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::GridProcessKey: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
			finally {
				this.Cursor = Cursors.Default;
			}
			
		}
		/// <summary>
		/// Ctrl+R replies, Ctrl+Q marks as read and Ctrl+U marks as unread; Ctrl+S, Ctrl+T and
		/// other Ctrl keys do nothing. Ctrl is checked first, so Ctrl+Delete and Ctrl+Return do
		/// nothing either. Delete deletes the mails, and Return opens the mail as a double click
		/// does.
		/// </summary>
		private void processKey(KeyEventArgs e) {
			if (e.Control) {
				switch (e.KeyCode) {
					case Keys.S:
						break;
					case Keys.R:
						ReplyMail_Click();
						break;
					case Keys.Q:
						MarkAsRead();
						break;
					case Keys.U:
						MarkAsUnread();
						break;
					case Keys.T:
						break;
					default:
						break;

				}

			}
			else if (e.KeyCode == Keys.Delete) {

				deleteMails();

			}
			else if (e.KeyCode == Keys.Return) {

				ProcessDoubleClick();
			}

		}

		

		#endregion

		#region Mail Stuff
		/// <summary>
		/// For IMAP accounts, loads the row in the background: it pushes the row onto the shared
		/// rowStack and starts MailHandler if it is idle. A running worker loop or
		/// MailHandler_RunWorkerCompleted picks the row up otherwise. For other accounts, reads the
		/// stored message synchronously. It then raises bo with it, and a missing file gives a null
		/// message.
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

				if (row != null)
					lock (EmailApp.Instance.rowStack)
						EmailApp.Instance.rowStack.Push(row);

				bool isHandlerBusy = MailHandler.IsBusy;
				if (!isHandlerBusy) {
					MailHandler.RunWorkerAsync(row);
				}
			}
			else {
				Rebex.Mail.MailMessage message = loadPopMailMessage(row, account);
				MailMessageEventArgs eargs = new MailMessageEventArgs(message);
				// FOLDERID is taken from the row, not the focused folder, so virtual folders pass
				// the mail's real folder.
				eargs.FolderId = (int)row["FOLDERID"];

				if (bo != null)
					bo(this, eargs);
			}
		}

		/// <summary>
		/// The all-accounts id has no stored account and maps to Constants.DummyAccount.
		/// </summary>
		private MailAccount getCurrentAccount(int accountId) {
			if (accountId == Constants.AllAccountsId)
				return Constants.DummyAccount;

			MailAccount account = DataHandling.getAccountById(accountId);
			return account;
		}

		/// <summary>
		/// Looks for the message first in the account's save location for the row's folder, then in
		/// the import folder under MailDataLocalFolders. Returns null when neither file exists.
		/// </summary>
		private Rebex.Mail.MailMessage loadPopMailMessage(DataRowView row, MailAccount account) {
			string fileName = (string)row["FILENAME"];
			int sourceFolderID = (int)row["FOLDERID"];
			string folderPath = EmailApp.Instance.getEmailSaveLocation(account.AccountId, sourceFolderID);
			string filePath = Path.Combine(folderPath, fileName);
			if (!File.Exists(filePath)) {
				folderPath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
				filePath = Path.Combine(folderPath, fileName);
				if (!File.Exists(filePath)) {
					return null;
				}
			}
			Rebex.Mail.MailMessage message = new Rebex.Mail.MailMessage();
			message.Options |= Rebex.Mime.MimeOptions.NoReadReceipt;
			message.Load(filePath);
			return message;
		}
		#endregion

		#region Folder Tree
		/// <summary>
		/// Reads the folders (the virtual ones included) into the tree, together with each folder's
		/// type and unread count, which the tree and grid handlers look up by folder id.
		/// </summary>
		private void LoadTreeDataSource() {
			// GetTreeFolders fills folderTypedict through its out parameter, and the unread counts
			// are read at the same time. This keeps both lookups in step with the folders bound to
			// the tree.
			List<MailFolder> folders = CommonViewFunctions.GetTreeFolders(out folderTypedict);
			unreadMailsPerFolder = DataHandling.GetUnreadFolderDict();

			treeListFolders.DataSource = folders;
			treeListFolders.ExpandAll();
		}

		/// <summary>
		/// Returns 0 when the counts are not loaded yet or the folder has none recorded.
		/// </summary>
		private int getUnreadCount(int folderId) {
			int count;
			if (unreadMailsPerFolder != null && unreadMailsPerFolder.TryGetValue(folderId, out count))
				return count;
			return 0;
		}

		private void treeListFolders_GetStateImage(object sender, GetStateImageEventArgs e) {
			// treeIcons holds one icon per folder type, in the order of MailFolder.MailFolderType.
			MailFolder.MailFolderType folderType;
			// A folder missing from folderTypedict keeps the node's default image.
			if (folderTypedict != null && folderTypedict.TryGetValue((int)e.Node.GetValue("FolderID"), out folderType))
				e.NodeImageIndex = (int)folderType;
		}

		private void treeListFolders_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e) {
			// Folders with unread mails are drawn bold.
			if (getUnreadCount((int)e.Node.GetValue("FolderID")) > 0)
				e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
		}

		/// <summary>
		/// Only the DisplayName column gets the count; folders with 0 unread show their plain name.
		/// </summary>
		private void treeListFolders_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e) {
			// The unread count follows the folder name, e.g. "Inbox (3)".
			int unread = getUnreadCount((int)e.Node.GetValue("FolderID"));
			if (e.Column.FieldName == "DisplayName" && unread > 0)
				e.Value = string.Format("{0} ({1})", e.Value, unread);
		}

		private void treeListFolders_NodeCollapsedOrExpanded(object sender, NodeEventArgs e) {
			// A state read back from the settings has no tree yet: it serves the tree that loads it.
			if (userLocalConfig != null && userLocalConfig.MailFolderState != null) {
				userLocalConfig.MailFolderState.TreeList = treeListFolders;
				userLocalConfig.MailFolderState.SaveState();
			}
		}

		/// <summary>
		/// Reloads the grid for the new folder. prevFocusedEmailId is reset to -1 so the new
		/// folder's first mail loads even when it has the id of the mail shown before. The ribbon
		/// is then told whether the folder is a trash folder and whether it is IMAP.
		/// </summary>
		private void treeListFolders_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
			if (ignoreFocusedChangedEvent)
				return;
			this.Cursor = Cursors.WaitCursor;
			try {
				timer.Stop();
				prevFocusedEmailId = -1;
				mailView.ClearView(true);
				// false puts the focus on the first row rather than the old row position.
				RefreshDataSource(false);

				// The ribbon offers Restore and Clear Trash only in a trash folder.
				MailFolder folder = DataHandling.getFolderById(CurrentFolderId);
				if (MenuLayoutChanged != null)
					MenuLayoutChanged(this, new MenuLayoutChangedArgs(CommonViewFunctions.IsTrashFolder(CurrentFolderId), folder != null && folder.IsImap));
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::Tree_FocusedNodeChanged: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
			finally {
				this.Cursor = Cursors.Default;
				report = null;
			}
		}

		private void treeListFolders_CalcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e) {
			// Mails are dropped onto a folder, never between folders, so no insert marker is shown.
			e.ImageIndex = -1;
		}

		/// <summary>
		/// Moves the dragged mails to the folder under the pointer.
		/// </summary>
		private void treeListFolders_DragDrop(object sender, DragEventArgs e) {
			try {
				TreeList listFolders = sender as TreeList;
				TreeListHitInfo info = listFolders.CalcHitInfo(listFolders.PointToClient(new Point(e.X, e.Y)));
				// DragOver has already refused the folders the mails may not go to.
				if (info.Node == null || e.Effect == DragDropEffects.None)
					return;
				moveMails((int)info.Node.GetValue("FolderID"));
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::Tree_DragDrop: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Keeps the folder tree width in the user's local settings.
		/// </summary>
		private void splitContainerTreeAndList_SplitterPositionChanged(object sender, EventArgs e) {
			if (userLocalConfig != null)
				userLocalConfig.EmailTreeWidth = splitContainerTreeAndList.SplitterPosition;
		}

		private void splitContainerListAndContent_SplitterPositionChanged(object sender, EventArgs e) {
			// The position of the preview splitter is not kept in the settings.
		}
		#endregion

		#region Grid Data
		/// <summary>
		/// Loads the first 300 mails of the focused folder with the current search. With
		/// keepFocusedRow the focus stays on the focused mail (at its row position when the mail is
		/// gone); otherwise the first row is focused.
		/// </summary>
		private void RefreshDataSource(bool keepFocusedRow) {
			// Captures the focused row before rebinding, because the new table replaces the rows.
			// Resets currentBatchCount to 1 so the scroll threshold in gridView_TopRowChanged
			// starts again at 250.
			int folderId = CurrentFolderId;
			MailFolder folder = DataHandling.getFolderById(folderId);
			// A folder id with no stored folder is virtual and lists incoming mail.
			bool isIncoming = folder == null || folder.IsIncoming;
			int focusedRowHandle = CurrentGridView.FocusedRowHandle;
			DataRowView focused = CurrentGridView.GetRow(focusedRowHandle) as DataRowView;

			DataSet mails = EmailApp.Instance.DataAccess.GetMails(folderId, 300, CurrentSearchOptions, isIncoming, false);
			currentBatchCount = 1;

			// Rebinding moves the focus; the flag keeps gridView_FocusedRowChanged from loading
			// mails for those moves.
			ignoreFocusedChangedEvent = true;
			dtSource = mails.Tables["EMAIL"];
			gridControlMails.DataSource = dtSource;
			ignoreFocusedChangedEvent = false;

			// Looks up the kept mail by id in the new table. For example, mail 57 that was at
			// handle 4 and now sits at index 2 is focused at its new handle. If it is gone, handle
			// 4 is used again.
			DataRow[] kept = focused == null ? new DataRow[0] : dtSource.Select("EMAILID = " + (int)focused["EMAILID"]);
			if (kept.Length > 0)
				focusedRowHandle = CurrentGridView.GetRowHandle(dtSource.Rows.IndexOf(kept[0]));
			restoreRowHandle(keepFocusedRow ? focusedRowHandle : 0, false);
		}

		/// <summary>
		/// Shows the focused row in the mail view.
		/// </summary>
		private void loadFocusedRow() {
			// As in gridView_FocusedRowChanged, the mark-as-read time starts again for the row.
			timer.Stop();
			DataRowView row = CurrentGridView.GetRow(CurrentGridView.FocusedRowHandle) as DataRowView;
			// Setting prevFocusedEmailId first stops gridView_FocusedRowChanged from loading the
			// same mail a second time.
			prevFocusedEmailId = row == null ? -1 : (int)row["EMAILID"];
			startMailHandler(row);
			timer.Start();
		}

		/// <summary>
		/// Fills the Move menu with the folders the selected mails may go to, by the same rules as
		/// dragging them onto the tree.
		/// </summary>
		private void LoadFolders() {
			// Old items are removed first, so each call builds the menu afresh.
			popupMenuFolders.ItemLinks.Clear();

			int currentFolderId = CurrentFolderId;
			MailFolder.MailFolderType currentFolderType = folderTypedict[currentFolderId];
			// Outgoing folders and the virtual unread folder get an empty Move menu.
			if (currentFolderType == MailFolder.MailFolderType.outgoing || currentFolderId == Constants.vUnreadFolderId)
				return;

			MailFolder currentFolder = DataHandling.getFolderById(currentFolderId);
			foreach (MailFolder folder in DataHandling.getAllFolders(false)) {
				if (folder.FolderID == currentFolderId)
					continue;
				MailFolder.MailFolderType folderType = folderTypedict[folder.FolderID];
				// Local targets are every folder type except none, outgoing, imap and virt.
				bool localTarget = folderType != MailFolder.MailFolderType.none && folderType != MailFolder.MailFolderType.outgoing
					&& folderType != MailFolder.MailFolderType.imap && folderType != MailFolder.MailFolderType.virt;

				bool allowed;
				if (currentFolder == null)
					allowed = currentFolderId == Constants.vInboxFolderId && localTarget;
				else if (currentFolder.IsImap)
					allowed = folderType == MailFolder.MailFolderType.imap && folder.AccountID == currentFolder.AccountID && !folder.DisplayName.Contains("@");
				else
					allowed = localTarget;
				if (!allowed)
					continue;

				BarButtonItem folderItem = new BarButtonItem(theRibbon, folder.DisplayName);
				// moveToFolderItem_ItemPress reads the target folder id from Tag.
				folderItem.Tag = folder.FolderID;
				folderItem.ItemPress += new ItemClickEventHandler(moveToFolderItem_ItemPress);
				popupMenuFolders.ItemLinks.Add(folderItem);
			}
		}

		/// <summary>
		/// Only answered and resend have their own markers; any other status shows the read icon.
		/// </summary>
		private Image getStatusImage(int statusval) {
			if (statusval == (int)Email.statuses.answered)
				return MailRes.answeredmarker;
			if (statusval == (int)Email.statuses.resend)
				return MailRes.resendmarker;
			return MailRes.email_icon_read;
		}

		/// <summary>
		/// DATEGROUPING holds the name of an Email.DateGroups value; the group row shows its label.
		/// </summary>
		private string getStringFormGroup(string dateGroup) {
			// For example, "m_saturday" shows GROUP_SATURDAY; any value not listed shows
			// GROUP_OLD.
			switch (dateGroup) {
				case "a_today": return Strings.GROUP_TODAY;
				case "b_yesterday": return Strings.GROUP_YESTERDAY;
				case "m_saturday": return Strings.GROUP_SATURDAY;
				case "c_friday": return Strings.GROUP_FRIDAY;
				case "d_thursday": return Strings.GROUP_THURSDAY;
				case "e_wednesday": return Strings.GROUP_WEDNESDAY;
				case "f_tuesday": return Strings.GROUP_TUESDAY;
				case "g_monday": return Strings.GROUP_MONDAY;
				case "h_sunday": return Strings.GROUP_SUNDAY;
				case "i_lastweek": return Strings.GROUP_LASTWEEK;
				case "j_last2weeks": return Strings.GROUP_TWOWEEKS;
				case "k_last3weeks": return Strings.GROUP_THREEWEEKS;
				default: return Strings.GROUP_OLD;
			}
		}

		/// <summary>
		/// Drafts and mails of the outbox open in the compose window; all others read-only.
		/// </summary>
		private void ProcessDoubleClick() {
			Email mail = FocusedEmail;
			// Nothing opens with no focused mail or with several mails selected.
			if (mail == null || SelectedRows.Count > 1)
				return;
			// Negative, virtual folder ids skip the outbox and draft check and always open
			// read-only.
			if (CurrentFolderId < 0) {
				ShowMailFormReadOnly(mail);
				return;
			}
			if (folderTypedict[CurrentFolderId] == MailFolder.MailFolderType.outgoing
				|| mail.FolderId == DataHandling.getDraftIdOfAccount(CurrentAccount))
				ShowMailForm(MailDetail.Actions.Resume);
			else
				ShowMailFormReadOnly(mail);
		}

		/// <summary>
		/// Stopped first so it fires once per focused mail. The mail is marked read, and UNREAD is
		/// also set to "0" in the bound row. That lets the bold style clear without a reload before
		/// RefreshList.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e) {
			try {
				// The focused mail counts as read once it has been shown for EmailMarkAsReadTime.
				timer.Stop();
				DataRowView row = FocusedRow;
				if (row != null && (string)row["UNREAD"] == "1") {
					MarkAsRead(row);
					row["UNREAD"] = "0";
					RefreshList();
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::Timer_Tick: " + x.ToString(), Tracer.MessageTypes.Debug);
			}
		}
		#endregion

		#region Search
		private void buttonEditSearch_EditValueChanged(object sender, EventArgs e) {
			// Each edit restarts the timer, so the search runs once typing pauses.
			timerSearch.Stop();
			ButtonEdit searchEdit = sender as ButtonEdit;
			// Empty text becomes null, which hides the options popup instead of showing it.
			currentSearchString = string.IsNullOrEmpty(searchEdit.Text) ? null : searchEdit.Text;
			if (currentSearchString == null)
				HideSearchoptionsPopup();
			else
				ShowSearchoptionsPopup();
			timerSearch.Start();
		}

		private void buttonEditSearch_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
			// Clearing the text raises EditValueChanged, which restarts the search timer.
			if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete) {
				(sender as ButtonEdit).Text = null;
				HideSearchoptionsPopup();
			}
		}

		/// <summary>
		/// Places the popup over the top of the grid, as wide as the grid. A popup that is already
		/// visible is left where it is.
		/// </summary>
		private void ShowSearchoptionsPopup() {
			if (!popupControlSearchoptions.Visible) {
				popupControlSearchoptions.Top = 0;
				popupControlSearchoptions.Left = 0;
				popupControlSearchoptions.Width = gridControlMails.Width;
				popupControlSearchoptions.Show();
				popupControlSearchoptions.BringToFront();
			}
		}

		private void HideSearchoptionsPopup() {
			if (popupControlSearchoptions.Visible)
				popupControlSearchoptions.Hide();
		}

		private void chkSearchOptions_CheckedChanged(object sender, EventArgs e) {
			try {
				// A changed search option reloads at once, focusing the first row.
				RefreshDataSource(false);
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::SearchOption_CheckedChanged: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		private void timerSearch_Tick(object sender, EventArgs e) {
			try {
				// One search per pause in typing.
				timerSearch.Stop();
				RefreshDataSource(false);
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::timerSearch_Tick: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}
		#endregion

		#region Workers
		/// <summary>
		/// Runs on the worker thread. result starts with a null message, so an empty stack makes
		/// the completed handler clear the view.
		/// </summary>
		private void MailHandler_DoWork(object sender, DoWorkEventArgs e) {
			MailMessageEventArgs result = new MailMessageEventArgs(null);
			// Only the row pushed last is loaded; rows pushed while loading make the loop run
			// again, so quick clicking through the list loads only the mail finally focused.
			while (EmailApp.Instance.rowStack.Count > 0) {
				DataRowView row;
				lock (EmailApp.Instance.rowStack) {
					row = EmailApp.Instance.rowStack.Pop();
					// Popping and clearing under one lock drops the rows the user has already
					// clicked past.
					EmailApp.Instance.rowStack.Clear();
				}
				bool waitForAttachments;
				// Loading happens outside the lock, so the UI can push new rows while the network
				// call runs.
				Rebex.Mail.MailMessage message = loadImapMailMessage(row, out waitForAttachments);
				result = new MailMessageEventArgs(message);
				result.EmailId = (int)row["EMAILID"];
				result.FolderId = (int)row["FOLDERID"];
				result.WaitForAttachments = waitForAttachments;
			}
			e.Result = result;
		}

		private void MailHandler_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			try {
				// Rethrowing sends a worker failure into the same trace as the display errors
				// below.
				if (e.Error != null)
					throw e.Error;
				MailMessageEventArgs res = (MailMessageEventArgs)e.Result;
				// A mail that arrives after the user left its folder is not shown.
				if (res.Msg == null || (CurrentFolderId != res.FolderId && CurrentFolderId >= 0))
					mailView.ClearView(true);
				else if (res.WaitForAttachments)
					mailView.ViewMail_WaitingForAttachments(res.Msg, res.EmailId);
				else
					mailView.ViewMail(res.Msg, res.EmailId);
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::MailHandler_Completed: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
			// Rows pushed after the worker's last stack check would wait otherwise. The worker
			// restarts without an argument because DoWork reads only the stack.
			lock (EmailApp.Instance.rowStack) {
				if (EmailApp.Instance.rowStack.Count > 0 && !MailHandler.IsBusy)
					MailHandler.RunWorkerAsync();
			}
		}

		/// <summary>
		/// A cached message is read from disk. A message with attachments that is not cached yet
		/// is shown at once from its envelope and bodies, and queued for ImapMessageSaver, which
		/// downloads it whole.
		/// </summary>
		private Rebex.Mail.MailMessage loadImapMailMessage(DataRowView row, out bool waitForAttachments) {
			waitForAttachments = false;
			MailAccount account = getCurrentAccount((int)row["ACCOUNTID"]);
			MailFolder folder;
			Rebex.Mail.MailMessage partialMessage = CommonViewFunctions.LoadImapMailHeader(row, account, out folder);
			if (partialMessage == null)
				return CommonViewFunctions.LoadImapMailMessage(row, account);

			// FolderId is not a constructor parameter, so it is set on the next line.
			ImapMessageSaverItem item = new ImapMessageSaverItem((string)row["EMAILIDSERVER"], (string)row["FILENAME"], folder.FolderName, account, (int)row["EMAILID"]);
			item.FolderId = folder.FolderID;
			bool startSaver;
			// Pushing and testing the flag under one lock lets only one caller start the saver.
			// The saver clears the flag under the same lock when the queue runs empty, so a later
			// push starts it again.
			lock (imapMessagesToDownload) {
				imapMessagesToDownload.Push(item);
				startSaver = !imapSaverRunning;
				imapSaverRunning = true;
			}
			if (startSaver) {
				// The saver clears the flag inside DoWork and stays busy until that returns, so
				// this waits. It runs on the MailHandler thread, not the UI thread.
				while (ImapMessageSaver.IsBusy)
					System.Threading.Thread.Sleep(10);
				ImapMessageSaver.RunWorkerAsync();
			}
			waitForAttachments = true;
			return partialMessage;
		}

		/// <summary>
		/// Downloads the queued messages whole into the account's mail folder and raises
		/// AttachmentsLoaded for each, so the mail view can show its attachments.
		/// </summary>
		private void ImapMessageSaver_DoWork(object sender, DoWorkEventArgs e) {
			// Takes items last-in first-out, so the most recently viewed mail downloads first.
			// Each message is saved to MailDataRoot, under the account's mail address, with the
			// row's file name. AttachmentsLoaded is raised on this worker thread, and
			// TreeView_AttachmentsLoaded marshals it to the UI.
			try {
				while (true) {
					ImapMessageSaverItem item;
					lock (imapMessagesToDownload) {
						// Cancellation or an empty queue ends the loop and clears the flag inside
						// the lock, so no push can slip between the check and the reset.
						if (imapMessagesToDownload.Count == 0 || ImapMessageSaver.CancellationPending) {
							imapSaverRunning = false;
							break;
						}
						item = imapMessagesToDownload.Pop();
					}
					string targetFile = Path.Combine(Path.Combine(EmailApp.Instance.MailDataRoot, item.Account.MailAddress), item.Filename);
					Rebex.Mail.MailMessage message;
					// The pooled connection is disposed by the using block once the message is
					// fetched.
					using (Rebex.Net.Imap imap = ImapPool.Instance.GetConnection(item.Account)) {
						imap.SelectFolder(item.FolderName);
						message = imap.GetMailMessage(item.MessageId);
					}
					message.Save(targetFile);

					MailMessageEventArgs args = new MailMessageEventArgs(message);
					args.EmailId = item.EmailId;
					args.FolderId = item.FolderId;
					if (AttachmentsLoaded != null)
						AttachmentsLoaded(this, args);
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::ImapMessageSaver_DoWork: " + x.ToString(), Tracer.MessageTypes.Exception);
				// A failure ends the loop; items left in the queue wait until the next push
				// restarts the saver.
				lock (imapMessagesToDownload)
					imapSaverRunning = false;
			}
		}

		/// <summary>
		/// Fetches the next batch from an offset of currentBatchCount * 300. For example, a count
		/// of 1 fetches rows 300 to 599. The count grows even when no rows come back, so the next
		/// scroll threshold still moves 300 rows on.
		/// </summary>
		private void MailFetcher_DoWork(object sender, DoWorkEventArgs e) {
			try {
				MailFolder folder = DataHandling.getFolderById(CurrentFolderId);
				bool isIncoming = folder == null || folder.IsIncoming;
				// The batches already loaded are skipped; the merge happens in ProgressChanged, on
				// the UI thread that owns dtSource.
				ds = EmailApp.Instance.DataAccess.GetTheFollowingMails(CurrentFolderId, 300, CurrentSearchOptions, isIncoming, currentBatchCount * 300, false);
				if (ds.Tables["EMAIL"].Rows.Count > 0)
					MailFetcher.ReportProgress(0);
				currentBatchCount++;
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::MailFetcher_DoWork: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		/// <summary>
		/// Runs on the UI thread, where merging into the bound table is done. MoreMailsAvailable
		/// then lets TreeView_MoreMailsAvailable refresh the grid.
		/// </summary>
		private void MailFetcher_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			if (ds != null && dtSource != null) {
				dtSource.Merge(ds.Tables["EMAIL"]);
				if (MoreMailsAvailable != null)
					MoreMailsAvailable(this, EventArgs.Empty);
			}
		}

		private void MailFetcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			// Always runs after DoWork, which traces its own failures, so scrolling can start
			// another batch.
			isLoading = false;
		}
		#endregion

		#region Own events
		private void TreeView_ShowMessageRequested(object sender, MailMessageEventArgs e) {
			// Calls from other threads are sent to the UI thread and re-enter here with the same
			// arguments.
			if (InvokeRequired) {
				Invoke(new EventHandler<MailMessageEventArgs>(TreeView_ShowMessageRequested), sender, e);
				return;
			}
			if (e.Msg == null)
				mailView.ClearView(true);
			else
				mailView.ViewMail(e.Msg, e.EmailId);
		}

		private void TreeView_AttachmentsLoaded(object sender, MailMessageEventArgs e) {
			if (InvokeRequired) {
				Invoke(new EventHandler<MailMessageEventArgs>(TreeView_AttachmentsLoaded), sender, e);
				return;
			}
			mailView.RefreshAttachments(e.Msg, e.EmailId);
		}

		/// <summary>
		/// Raised from MailFetcher_ProgressChanged, which already runs on the UI thread, so no
		/// Invoke is needed.
		/// </summary>
		private void TreeView_MoreMailsAvailable(object sender, EventArgs e) {
			gridControlMails.RefreshDataSource();
		}

		private void TreeView_UnreadDictionaryRefreshNeeded(object sender, EventArgs e) {
			if (InvokeRequired) {
				Invoke(new EventHandler(TreeView_UnreadDictionaryRefreshNeeded), sender, e);
				return;
			}
			RefreshList();
		}

		private void mailView_CreateContact(object sender, global::BLL.ModuleBase.StringDataEventArgs e) {
			if (CreateContact != null)
				CreateContact(this, e);
		}

		private void mailView_EmailAddressClicked(object sender, global::BLL.ModuleBase.StringDataEventArgs e) {
			try {
				ShowMailForm(e.Data);
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::MailView_EmailAddressClicked: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		private void mailView_PrintAsTextRequested(object sender, EventArgs e) {
			try {
				printAsText();
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EmailModule::TreeView::MailView_PrintAsText: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		private void mailView_SaveAsEmlRequested(object sender, EventArgs e) {
			SaveMail_EML_Click();
		}

		private void mailView_SaveAsHtmlRequested(object sender, EventArgs e) {
			SaveMail_HTML_Click();
		}
		#endregion

		#endregion

		/// <summary>
		/// One IMAP message queued for ImapMessageSaver.
		/// </summary>
		private class ImapMessageSaverItem {
			public int EmailId { get; set; }
			public int FolderId { get; set; }
			public string MessageId { get; set; }
			public string Filename { get; set; }
			public string FolderName { get; set; }
			public MailAccount Account { get; set; }

			/// <summary>
			/// FolderId is set separately by the caller after construction.
			/// </summary>
			public ImapMessageSaverItem(string messageId, string filename, string foldername, MailAccount account, int emailId) {
				MessageId = messageId;
				Filename = filename;
				FolderName = foldername;
				Account = account;
				EmailId = emailId;
			}
		}
	}
}
