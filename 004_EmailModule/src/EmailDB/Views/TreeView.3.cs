using System;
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

namespace EmailModule.EmailDB.Views {
	public partial class TreeView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView {

		#region Private Methods

		#region Tree View
		private void treeListFolders_DragOver(object sender, DragEventArgs e) {
               try
               {
                    TreeList listFolders = sender as TreeList;
                    TreeListHitInfo info = listFolders.CalcHitInfo(listFolders.PointToClient(new Point(e.X, e.Y)));
                    // Dragging over empty space leaves the effect as it was.
                    if (info.Node == null)
                         return;
                    int aFolderID = (int)info.Node.GetValue("FolderID");
                    MailFolder.MailFolderType thisMailFolder = folderTypedict[aFolderID];
				MailFolder currentFolder = DataHandling.getFolderById(CurrentFolderId);
				MailFolder targetFolder = DataHandling.getFolderById(aFolderID);

				if (currentFolder == null) {
					// No folder row exists for CurrentFolderId. Only the -98 view may drag out,
					// and only to the folder types that a local folder also accepts. Every other
					// folder-less view refuses the drop.
					if (CurrentFolderId == -98) {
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

					// An IMAP message may move only to an IMAP folder of the same account. A
					// target whose display name contains "@" is refused as well.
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
						// Mail from an outgoing folder may go only to trash or to a folder of the
						// same type as its source.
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
		private void LoadGridLayout(int folderID) {
			// Layouts are stored per folder and per preview position, for example "12_bottom.xml"
			// for folder 12 with the horizontal view.
			string secondName = CurrentGridView == gridViewHorz ? "bottom" : "right";
			string fileName = string.Format("{0}_{1}.xml", folderID, secondName);

			string filePath = Path.Combine(EmailApp.Instance.ConfigLayout, fileName);
			// The first time a folder is shown in this view, the shipped default layout for the
			// pane position is copied into the config folder. The copy is marked Normal, so a
			// read-only attribute on the shipped file does not block later saves.
			if (!File.Exists(filePath)) {
				string name = string.Format("default_{0}.xml", secondName);
				string defaultLayout = Path.Combine(Application.StartupPath, "default_settings\\" + name);

				if (File.Exists(defaultLayout)) {
					File.Copy(defaultLayout, filePath, true);
					File.SetAttributes(filePath, FileAttributes.Normal);
				}
			}
			// If neither a saved nor a default layout exists, the restore is still attempted
			// against the missing path.
			CurrentGridView.RestoreLayoutFromXml(filePath);
		}

		/// <summary>
		/// This must be called before CurrentGridView changes, because the file name depends on
		/// which view is current.
		/// </summary>
		private void SaveGridLayout(int oldFolderID) {
			string secondName = CurrentGridView == gridViewHorz ? "bottom" : "right";
			string fileName = string.Format("{0}_{1}.xml", oldFolderID, secondName);
			string file = Path.Combine(EmailApp.Instance.ConfigLayout, fileName);
			CurrentGridView.SaveLayoutToXml(file);
		}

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

					DataRowView row = view.GetRow(e.RowHandle) as DataRowView;

					// The date group row shows a readable label built from the DATEGROUPING value
					// instead of the raw value.
					if (aInfo.Column.FieldName == "DATEGROUPING") {
						aInfo.GroupText = getStringFormGroup(row["DATEGROUPING"].ToString());
					}

					// The whole row is drawn here, then marked handled so the grid does not paint
					// over the line and background.
					e.Painter.DrawObject(e.Info);
					e.Handled = true;
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_DrawGroup: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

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
					e.Graphics.DrawString(subject, subjectFont, PaintingMaster.brushFocusedText, subjectRect);
				}
				else {
					SolidBrush subjectBrush = PaintingMaster.brushRegularText;
					e.Graphics.FillRectangle(new SolidBrush(Color.White),e.Bounds);
					e.Graphics.DrawString(subject, subjectFont, subjectBrush, subjectRect);
				}

				if (!userLocalConfig.EmailNotShowColors) {

					int accountId = (int)row["ACCOUNTID"];

					Color accountColor = EmailApp.Instance.AccountColors[accountId];
					// An ARGB of 0 (transparent black) or -1 (opaque white) counts as "no colour",
					// so no bar is drawn.
					if (accountColor.ToArgb() != 0 && accountColor.ToArgb() != -1) {     //drawing color marks
						SolidBrush brushColorBar = new SolidBrush(accountColor);
						Point pointColorBar = new Point(e.Bounds.Left, e.Bounds.Top );
						Size sizeColorBar = new Size(3, e.Bounds.Height + 2);
						Rectangle rectColorBar = new Rectangle(pointColorBar, sizeColorBar);
						e.Graphics.FillRectangle(brushColorBar, rectColorBar);
					}
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_DrawPreview: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
			// Handled is set outside the try, so the default preview is suppressed even when
			// drawing fails.
			e.Handled = true;
		}

		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
			try {
				GridView view = sender as GridView;
				DataRowView row = (DataRowView)view.GetRow(e.RowHandle);
				string unread = (string)row["UNREAD"];

				if (view.IsRowSelected(e.RowHandle) || e.RowHandle == view.FocusedRowHandle) {
					// A selected or focused unread row is set to bold here as well as in RowStyle.
					if (unread == "1") {      //making it focused
						e.Appearance.Font = new Font(view.Appearance.Row.Font, FontStyle.Bold);
					}
				}

				// Negative handles are group rows, which have no status or category values to
				// draw.
				if (e.Column.FieldName == "STATUSVAL" && e.RowHandle >= 0) {          //STATUS image drawing

					int statusval = (int)row["STATUSVAL"];
					Rectangle drawRect = new Rectangle(new Point(e.Bounds.Right - 20, e.Bounds.Top), new Size(16, 16));
					e.DisplayText = "";

					if (unread == "1") {      //drawing unread icon
						e.Graphics.DrawImage(MailRes.email_icon_unread, drawRect);
					}
					else {
						e.Graphics.DrawImage(getStatusImage(statusval), drawRect);
					}
				}
				else if (e.Column.FieldName == "CATEGORYVAL" && e.RowHandle >= 0) {//CATEGORY image drawing

					e.DisplayText = "";

					int categoryval = (int)row["CATEGORYVAL"];
					if (categoryval != 0) {
						// This centres the 10-pixel category square. For a 30-pixel-wide cell the
						// offset is (30 - 10) / 2 = 10.
						int deductValue = e.Bounds.Width - 10;
						deductValue = deductValue / 2;

						Rectangle drawRect = new Rectangle(new Point(e.Bounds.Left + deductValue, e.Bounds.Top + 3), new Size(10, 10));
						Rectangle smallRect = new Rectangle(new Point(drawRect.X + 1, drawRect.Y + 1), new Size(8, 8));
						Color borderColor = Color.Gray;
						SolidBrush brushColor = new SolidBrush(borderColor);
						e.Graphics.FillRectangle(brushColor, drawRect);
						// CATEGORYVAL holds an ARGB colour, and 0 means the message has no
						// category.
						brushColor.Color = Color.FromArgb(categoryval);
						e.Graphics.FillRectangle(brushColor, smallRect);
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
							Point pointColorBar = new Point(e.Bounds.Left - 1, e.Bounds.Top - 1);
							Size sizeColorBar = new Size(3, e.Bounds.Height + 2);
							Rectangle rectColorBar = new Rectangle(pointColorBar, sizeColorBar);
							e.Graphics.FillRectangle(brushColorBar, rectColorBar);
						}
					}
				}
				else if (e.Column.FieldName == "FILESIZE") {
					e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
					e.DisplayText = string.Format("{0} KB", e.CellValue);
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_DrawCell: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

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

		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
			try {
				if (ignoreFocusedChangedEvent)
					return;

				// The timer is stopped while the new row is handled and always restarted in
				// finally, even if handling throws.
				timer.Stop();

				object aRow = (sender as GridView).GetRow(e.FocusedRowHandle);
				DataRowView aDataRow = aRow as DataRowView;

				if (aDataRow != null) {
					int emailId = (int)aDataRow["EMAILID"];
					// The message is reloaded only when the focus moves to a different e-mail.
					// Refocusing the same row after a regroup or refresh therefore reloads
					// nothing.
					if (emailId != prevFocusedEmailId) {
						prevFocusedEmailId = emailId;

						startMailHandler(aDataRow);
					}
					
				}
				else {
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

		private void gridView_RowClick(object sender, RowClickEventArgs e) {
			if (e.Button != MouseButtons.Right)
				return;

			try {
				GridView view = sender as GridView;

				// For a single selection, only the opposite read state is offered. With several
				// rows selected, both are offered.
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
				// The folders are reloaded before the menu opens, presumably so the menu's folder
				// entries are current.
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
				// Loading starts when the top visible row comes within 50 rows of the loaded
				// count, taking 300 rows per batch. With currentBatchCount = 2, stopRow is 2 * 300
				// - 50 = 550. isLoading stops a second fetch from starting while one is still
				// running.
				int stopRow = currentBatchCount * 300 - 50;
				if (view.TopRowIndex > stopRow && !isLoading) {
					isLoading = true;
					MailFetcher.RunWorkerAsync();
				}
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_TopRowChanged: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}

		private void gridView_MouseDown(object sender, MouseEventArgs e) {
			try {
				GridView aGridView = sender as GridView;
				downHitInfo = null;

				GridHitInfo hitInfo = aGridView.CalcHitInfo(new Point(e.X, e.Y));
				Keys modifiers = Control.ModifierKeys;

				// A press with Shift, Ctrl or Alt held never starts a drag, so multi-select clicks
				// are left to the grid.
				if (modifiers != Keys.None)
					return;

				if (e.Button == MouseButtons.Left && hitInfo.RowHandle >= 0)
					downHitInfo = hitInfo;
			}
			catch (Exception x) {
				Tracer.Instance.WriteLine("EMmailModule::TreeView::Grid_MouseDown: " + x.ToString(), Tracer.MessageTypes.Exception);
			}
		}
		private void gridView_MouseMove(object sender, MouseEventArgs e) {
			try {
				GridView view = sender as GridView;

				if (e.Button == MouseButtons.Left && downHitInfo != null) {
					Size dragSize = SystemInformation.DragSize;

					// The drag starts only once the pointer leaves a system-sized rectangle
					// centred on the press point. This keeps plain clicks from being treated as
					// drags.
					Rectangle dragRect = new Rectangle(
						new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
						downHitInfo.HitPoint.Y - dragSize.Height / 2),
						dragSize);

					if (!dragRect.Contains(new Point(e.X, e.Y))) {

						view.GridControl.DoDragDrop(SelectedRows, DragDropEffects.Move);
						downHitInfo = null;
						// The move is marked handled so the grid does not also treat it as a
						// selection drag.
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
		private void processKey(KeyEventArgs e) {
			if (e.Control) {
				switch (e.KeyCode) {
					case Keys.S:
						// Ctrl+S and Ctrl+T are accepted but do nothing.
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

				// Enter opens the message the same way a double-click does.
				ProcessDoubleClick();
			}

		}

		

		#endregion

		#region Mail Stuff
		private void startMailHandler(DataRowView row) {
			
			if (row == null) {
				mailView.ClearView(true);
				return;
			}
			int accountId = (int)row["ACCOUNTID"];
			MailAccount account = getCurrentAccount(accountId);

			if (account.IsImap) {
				mailView.viewHtmlPage();

				// Every requested row is pushed onto the shared stack, but a worker starts only
				// when the handler is idle. A row that arrives while the handler is busy stays on
				// the stack and is not handed to a worker here.
				if (row != null)
					EmailApp.Instance.rowStack.Push(row);

				bool isHandlerBusy = MailHandler.IsBusy;
				if (!isHandlerBusy) {
					MailHandler.RunWorkerAsync(row);
				}
			}
			else {
				// This returns null when the file is in neither the account folder nor the import
				// folder. The event is then raised with a null message.
				Rebex.Mail.MailMessage message = loadPopMailMessage(row, account);
				MailMessageEventArgs eargs = new MailMessageEventArgs(message);
				eargs.FolderId = (int)row["FOLDERID"];

				if (bo != null)
					bo(this, eargs);
			}
		}

		private MailAccount getCurrentAccount(int accountId) {
			// The id -1111 maps to a fixed dummy account instead of a database lookup.
			if (accountId == -1111)
				return Constants.DummyAccount;

			MailAccount account = DataHandling.getAccountById(accountId);
			return account;
		}

		private Rebex.Mail.MailMessage loadPopMailMessage(DataRowView row, MailAccount account) {
			string fileName = (string)row["FILENAME"];
			int sourceFolderID = (int)row["FOLDERID"];
			string folderPath = EmailApp.Instance.getEmailSaveLocation(account.AccountId, sourceFolderID);
			string filePath = Path.Combine(folderPath, fileName);
			// The account's own save location is tried first, then the shared import folder under
			// the local mail data.
			if (!File.Exists(filePath)) {
				folderPath = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
				filePath = Path.Combine(folderPath, fileName);
				if (!File.Exists(filePath)) {
					return null;
				}
			}
			Rebex.Mail.MailMessage message = new Rebex.Mail.MailMessage();
			// Read-receipt handling is turned off, so opening a message for display does not act
			// on any receipt request it carries.
			message.Options |= Rebex.Mime.MimeOptions.NoReadReceipt;
			message.Load(filePath);
			return message;
		}
		#endregion

		#endregion
	}
}
