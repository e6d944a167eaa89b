/*
 * Edits one folder's general properties and its access rights in a dialog, and buffers every
 * change until OK is pressed. LoadData copies the folder's values into the controls and clones
 * this folder's stored group and user rights into editGroupRights and editUserRights, so toggling
 * checkboxes never touches the stored objects. The right-type menu sets editType and refills the
 * list box. UpdateCheckBoxes then shows the rights for the current target, and
 * checkEdit_CheckedChanged writes user edits back into the buffers. On OK, iOk_Click copies the
 * buffers into the folder, reconciles stored and edited rights, and persists the result on a
 * background task.
 */
using System;
using System.Windows.Forms;
using BLL;
using System.IO;
using DevExpress.XtraEditors;
using BLL.Trace;
using BLL.Utilities;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Gartarel.Views
{
	public partial class FolderInfoView : DevExpress.XtraEditors.XtraForm
	{
		#region Fields

		/// <summary>
		/// The folder being edited; LoadData reads from it and its properties are assigned in
		/// iOk_Click.
		/// </summary>
		private Folder sourceFolder;

		// used for storing temp data

		private bool allUsersCanCreate;
		private bool allUsersCanRead;
		private bool allUsersCanRemove;
		private bool allUsersCanWrite;

		/// <summary>
		/// Clones of this folder's stored rights plus any rights created in this dialog; lookups
		/// match entries to a user or group with ==.
		/// </summary>
		private List<GroupRight> editGroupRights;
		private List<UserRight> editUserRights;

		/// <summary>
		/// Which kind of target the checkboxes edit; it starts as All, the enum's first member, so
		/// a fresh dialog shows the all-users rights.
		/// </summary>
		private EditTypes editType;

		/// <summary>
		/// True while UpdateCheckBoxes assigns Checked values, so checkEdit_CheckedChanged ignores
		/// those changes instead of recording them as edits of the current target.
		/// </summary>
		private bool programaticCheckboxUpdate;

		/// <summary>
		/// Default flag as loaded; OK compares against it to detect the change from not default to
		/// default, which resets the other default folders.
		/// </summary>
		private bool wasDefaultBefore;

		#endregion

		#region Enums

		private enum EditTypes
		{
			All,
			Group,
			User
		}

		#endregion

		#region Ctor

		/// <summary>
		/// InitializeComponent must run before LoadData because LoadData writes into the controls
		/// it creates.
		/// </summary>
		public FolderInfoView(Folder folder)
		{
			if (folder == null)
			{
				throw new ArgumentException("The folder argument must not be null.");
			}

			sourceFolder = folder;

			InitializeComponent();

			LoadData();
		}

		/// <summary>
		/// Null when nothing is selected or when the list holds groups, because the as cast fails;
		/// SelectedGroup behaves the same way for users.
		/// </summary>
		private User SelectedUser
		{
			get { return listBoxControl.SelectedItem as User; }
		}

		private Group SelectedGroup
		{
			get { return listBoxControl.SelectedItem as Group; }
		}

		#endregion

		#region UI methodes

		/// <summary>
		/// Any exception is only traced, so the dialog can still open with partly filled controls.
		/// </summary>
		private void LoadData()
		{
			try
			{
				wasDefaultBefore = sourceFolder.IsDefaultFolder;

				checkEdit1.Checked = sourceFolder.IsDefaultFolder;

				textEditFolderName.Text = sourceFolder.Name;
				textEditPath.Text = sourceFolder.Path;
				labelControlType.Text = sourceFolder.TypeName;
				colorEdit.Color = sourceFolder.Color;
				pictureEdit1.Image = sourceFolder.Picture;
				textEditOwner.Text = sourceFolder.OwnerDisplayName;

				// For public folders every control on the security tab is disabled, but the
				// all-users flags are still loaded and written back on OK.
				if(sourceFolder.IsPublic)
				{
					foreach(var comp in xtraTabPageSecurity.Controls)
					{
						((Control)comp).Enabled = false;
					}

				}

				allUsersCanCreate = sourceFolder.AllUsersCanCreate;
				allUsersCanRead = sourceFolder.AllUsersCanRead;
				allUsersCanRemove = sourceFolder.AllUsersCanRemove;
				allUsersCanWrite = sourceFolder.AllUsersCanWrite;

				editGroupRights = new List<GroupRight>();
				// Clones keep edits local; Cancel discards them simply because the stored rights
				// were never changed.
				foreach (var grItem in App.Instance.GetGroupRights().Where(gr => gr.Folder == sourceFolder))
				{
					var clone = (GroupRight)grItem.Clone();
					editGroupRights.Add(clone);
				}

				editUserRights = new List<UserRight>();
				foreach (var urItem in App.Instance.GetUserRights().Where(ur => ur.Folder == sourceFolder))
				{
					var clone = (UserRight)urItem.Clone();
					editUserRights.Add(clone);
				}

				UpdateCheckBoxes();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Cannot bind to data.");
			}
		}

		/// <summary>
		/// In Group or User mode with no selection the four checkboxes are cleared and disabled; a
		/// target without a buffered entry shows all four unchecked, e.g. a listed group that has
		/// no GroupRight for this folder yet.
		/// </summary>
		private void UpdateCheckBoxes()
		{
			programaticCheckboxUpdate = true;

			switch (editType)
			{
				case EditTypes.All:
					checkEditCreate.Checked = allUsersCanCreate;
					checkEditDelete.Checked = allUsersCanRemove;
					checkEditRead.Checked = allUsersCanRead;
					checkEditWrite.Checked = allUsersCanWrite;

					checkEditCreate.Enabled = true;
					checkEditDelete.Enabled = true;
					checkEditRead.Enabled = true;
					checkEditWrite.Enabled = true;

					break;
				case EditTypes.Group:
					if (SelectedGroup == null)
					{
						checkEditCreate.Checked = false;
						checkEditDelete.Checked = false;
						checkEditRead.Checked = false;
						checkEditWrite.Checked = false;

						checkEditCreate.Enabled = false;
						checkEditDelete.Enabled = false;
						checkEditRead.Enabled = false;
						checkEditWrite.Enabled = false;
					}
					else
					{
						checkEditCreate.Enabled = true;
						checkEditDelete.Enabled = true;
						checkEditRead.Enabled = true;
						checkEditWrite.Enabled = true;

						var groupRight = editGroupRights.Where(gr => gr.Group == SelectedGroup).FirstOrDefault();

						checkEditCreate.Checked = (groupRight == null ? false : groupRight.Create);
						checkEditRead.Checked = (groupRight == null ? false : groupRight.Read);
						checkEditWrite.Checked = (groupRight == null ? false : groupRight.Write);
						checkEditDelete.Checked = (groupRight == null ? false : groupRight.Remove);

					}
					break;
				case EditTypes.User:
					if (SelectedUser == null)
					{
						checkEditCreate.Checked = false;
						checkEditDelete.Checked = false;
						checkEditRead.Checked = false;
						checkEditWrite.Checked = false;

						checkEditCreate.Enabled = false;
						checkEditDelete.Enabled = false;
						checkEditRead.Enabled = false;
						checkEditWrite.Enabled = false;
					}
					else
					{
						checkEditCreate.Enabled = true;
						checkEditDelete.Enabled = true;
						checkEditRead.Enabled = true;
						checkEditWrite.Enabled = true;

						// The owner is shown with all four rights whatever its UserRight entry
						// says.
						if (SelectedUser == sourceFolder.Owner)
						{
							// check all rights, because the owner has all of it
							checkEditCreate.Checked = true;
							checkEditDelete.Checked = true;
							checkEditRead.Checked = true;
							checkEditWrite.Checked = true;
						}
						else
						{
							var userRight = editUserRights.Where(ur => ur.User == SelectedUser).FirstOrDefault();

							checkEditCreate.Checked = (userRight == null ? false : userRight.Create);
							checkEditRead.Checked = (userRight == null ? false : userRight.Read);
							checkEditWrite.Checked = (userRight == null ? false : userRight.Write);
							checkEditDelete.Checked = (userRight == null ? false : userRight.Remove);
						}
					}
					break;
			}

			programaticCheckboxUpdate = false;
		}

		/// <summary>
		/// Reuses the buffered entry for the user if one exists, otherwise creates one through
		/// ObjectFactory and adds it. Later toggles therefore update that same entry instead of
		/// adding duplicates.
		/// </summary>
		private void ChangeUserRight(Folder folder, User user, bool create, bool read, bool write, bool delete)
		{
			var userRight = editUserRights.Where(ur => ur.User == user).FirstOrDefault();

			if (userRight == null)
			{
				userRight = ObjectFactory.CreateUserRight();
				userRight.User = user;
				userRight.Folder = folder;

				editUserRights.Add(userRight);
			}

			userRight.Create = create;
			userRight.Read = read;
			userRight.Write = write;
			userRight.Remove = delete;
		}

		private void ChangeGroupRight(Folder folder, Group group, bool create, bool read, bool write, bool delete)
		{
			var groupRight = editGroupRights.Where(gr => gr.Group == group).FirstOrDefault();

			if (groupRight == null)
			{
				groupRight = ObjectFactory.CreateGroupRight();
				groupRight.Group = group;
				groupRight.Folder = folder;

				editGroupRights.Add(groupRight);
			}

			groupRight.Create = create;
			groupRight.Read = read;
			groupRight.Write = write;
			groupRight.Remove = delete;
		}

		/// <summary>
		/// Only the buffered all-users flags change; they reach the folder in iOk_Click.
		/// </summary>
		private void ChangeAllUsersRights(Folder folder, bool create, bool read, bool write, bool delete)
		{
			allUsersCanCreate = create;
			allUsersCanRemove = delete;
			allUsersCanRead = read;
			allUsersCanWrite = write;
		}

		private void iCancel_Click(object sender, EventArgs e)
		{
			// do nothing ... just closes the dialog
		}

		/// <summary>
		/// The button's DialogResult is OK, so the dialog closes after this handler. Folder fields
		/// are assigned here on the UI thread; the persistence calls run afterwards on a task.
		/// </summary>
		private void iOk_Click(object sender, EventArgs e)
		{
			sourceFolder.IsDefaultFolder = checkEdit1.Checked;

			sourceFolder.Name = textEditFolderName.Text;
			sourceFolder.Color = colorEdit.Color;
			sourceFolder.Picture = pictureEdit1.Image;
			sourceFolder.AllUsersCanCreate = allUsersCanCreate;
			sourceFolder.AllUsersCanRead = allUsersCanRead;
			sourceFolder.AllUsersCanRemove = allUsersCanRemove;
			sourceFolder.AllUsersCanWrite = allUsersCanWrite;

			var objectsToSave = new List<object>();

			// group rights
			var oldGroupRights = App.Instance.GetGroupRights().Where(gr => gr.Folder == sourceFolder);
			// Changed pairs are merged into the stored object through Reload, so the instance the
			// app already holds is the one saved. NewItems and DeletedItems are handled later on
			// the task.
			var grComp = new ListComparerById<GroupRight>(oldGroupRights, editGroupRights);

			foreach (var entry in grComp.GetChangedItemsAsComparedObjects())
			{
				var oldObject = (GroupRight)entry.StoreObject;
				var newObject = (GroupRight)entry.ModifiedTempObject;

				oldObject.Reload(newObject);

				objectsToSave.Add(oldObject);
			}

			// user rights
			var oldUserRights = App.Instance.GetUserRights().Where(ur => ur.Folder == sourceFolder);
			var urComp = new ListComparerById<UserRight>(oldUserRights, editUserRights);

			foreach (var entry in urComp.GetChangedItemsAsComparedObjects())
			{
				var oldObject = (UserRight)entry.StoreObject;
				var newObject = (UserRight)entry.ModifiedTempObject;

				oldObject.Reload(newObject);

				objectsToSave.Add(oldObject);
			}

			if (wasDefaultBefore == false && this.sourceFolder.IsDefaultFolder == true)
			{
				// was not default before and is now default folder
				// so it must reset all other default folders of the same type
				foreach (var folder in App.Instance.GetFolders())
				{
					// Requires both owners to be set and matches by owner OID and exact runtime
					// type, excluding the edited folder itself. For example, with two folders of
					// the same type and owner, setting one as default clears the other's flag and
					// queues it for saving.
					if (folder.Owner != null && sourceFolder.Owner != null && folder.Owner.OID == sourceFolder.Owner.OID && folder.GetType() == sourceFolder.GetType() && folder.OID != sourceFolder.OID)
					{
						// is an folder from the same owner and of the same type

						// reset default folder
						if (folder.IsDefaultFolder == true)
						{
							folder.IsDefaultFolder = false;
							objectsToSave.Add(folder);
						}
					}
				}
			}

			// Each call is blocked on with Wait, so the steps run in this order: add then delete
			// group rights, add then delete user rights, save the queued objects, save the folder,
			// and reload the access matrix.
			var x = Task.Factory.StartNew(() =>
			{
				foreach (var newGr in grComp.NewItems)
				{
					App.Instance.AddGroupRight(newGr).Wait();
				}

				foreach (var deletedGr in grComp.DeletedItems)
				{
					App.Instance.DeleteGroupRight(deletedGr).Wait();
				}

				foreach (var newUr in urComp.NewItems)
				{
					App.Instance.AddUserRight(newUr).Wait();
				}

				foreach (var deletedUr in urComp.DeletedItems)
				{
					App.Instance.DeleteUserRight(deletedUr).Wait();
				}

				foreach (var saveObjectItem in objectsToSave)
				{
					App.Instance.SaveObject(saveObjectItem).Wait();
				}

				App.Instance.SaveObject(sourceFolder).Wait();

				App.Instance.LoadFolderAccessMatrix();
			});
			// Runs only if the task faulted; because the first failing Wait throws, every step
			// after it is skipped.
			x.ContinueWith(t =>
			{
				Tracer.Instance.WriteLine(t.Exception.ToString(), Tracer.MessageTypes.Error, "Cannot save folder data.");
				MessageBox.Show("The folder data could not be saved.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		/// <summary>
		/// Reads the whole file into memory and scales it to a thumbnail 60 pixels high that keeps
		/// the aspect ratio: a 300x120 image gives factor 2 and a 150x60 thumbnail. The stream is
		/// left open because an Image created by FromStream needs its stream while the image is in
		/// use. Any load failure is reported as a format error.
		/// </summary>
		private void simpleButton1_Click(object sender, EventArgs e)
		{
			if (dialog.ShowDialog(this) == DialogResult.OK && File.Exists(dialog.FileName))
			{
				try
				{
					var bytes = File.ReadAllBytes(dialog.FileName);
					var stream = new MemoryStream(bytes);

					var fullSizeImg = System.Drawing.Image.FromStream(stream);

					double newHeight = 60;

					double factor = fullSizeImg.Height / newHeight;

					this.sourceFolder.Touch("Picture");
					// The picture edit shows the new thumbnail. OK later copies
					// pictureEdit1.Image back into the folder.
					pictureEdit1.DataBindings.Clear();
					pictureEdit1.Image = fullSizeImg.GetThumbnailImage((int)(fullSizeImg.Width / factor), (int)newHeight, null, default(IntPtr));
				}
				catch (Exception ex)
				{
					MessageBox.Show("Wrong picture format.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void simpleButtonClear_Click(object sender, EventArgs e)
		{
			// The binding is cleared first, so the control is set to null directly. OK later
			// copies it into the folder.
			pictureEdit1.DataBindings.Clear();
			pictureEdit1.Image = null;
		}

		#endregion

		/// <summary>
		/// The open-file dialog filter comes from a shared resource string.
		/// </summary>
		private void FolderInfoView_Load(object sender, EventArgs e)
		{
			this.dialog.Filter = BLL.Resources.Strings.OPENFILEFILTER_IMAGES;
		}

		/// <summary>
		/// Refreshes on every click in the list, in addition to selection changes.
		/// </summary>
		private void listBoxControlUsers_MouseClick(object sender, MouseEventArgs e)
		{
			UpdateCheckBoxes();
		}

		/// <summary>
		/// Writes all four current checkbox states as one set to the target chosen by editType, so
		/// one toggle rewrites the whole right.
		/// </summary>
		private void checkEdit_CheckedChanged(object sender, EventArgs e)
		{
			if (programaticCheckboxUpdate == true)
				return;

			if (editType == EditTypes.User)
			{
				ChangeUserRight(sourceFolder, SelectedUser, checkEditCreate.Checked, checkEditRead.Checked, checkEditWrite.Checked, checkEditDelete.Checked);
			}
			else if (editType == EditTypes.Group)
			{
				ChangeGroupRight(sourceFolder, SelectedGroup, checkEditCreate.Checked, checkEditRead.Checked, checkEditWrite.Checked, checkEditDelete.Checked);
			}
			else
			{
				ChangeAllUsersRights(sourceFolder, checkEditCreate.Checked, checkEditRead.Checked, checkEditWrite.Checked, checkEditDelete.Checked);
			}
		}

		/// <summary>
		/// Clearing and disabling the list makes SelectedUser and SelectedGroup null for the rest
		/// of All mode.
		/// </summary>
		private void barButtonItemAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			dropDownButtonRightType.Text = e.Item.Caption;

			listBoxControl.DataSource = null;
			listBoxControl.Enabled = false;

			editType = EditTypes.All;

			UpdateCheckBoxes();
		}

		/// <summary>
		/// editType is set before UpdateCheckBoxes so the new selection is read as a user; the list
		/// control also applies its own ascending sort.
		/// </summary>
		private void barButtonItemUsers_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			dropDownButtonRightType.Text = e.Item.Caption;

			var users = App.Instance.GetUsers(true).OrderBy(u => u.FullName);

			listBoxControl.DataSource = new List<User>(users);
			listBoxControl.Enabled = true;

			editType = EditTypes.User;

			UpdateCheckBoxes();
		}

		private void barButtonItemGroups_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			dropDownButtonRightType.Text = e.Item.Caption;

			var groups = App.Instance.GetGroups(true).OrderBy(g => g.Name);

			listBoxControl.DataSource = new List<Group>(groups);
			listBoxControl.Enabled = true;

			editType = EditTypes.Group;

			UpdateCheckBoxes();
		}

		/// <summary>
		/// Opens the menu just below the button by converting its tab-relative position to screen
		/// coordinates.
		/// </summary>
		private void dropDownButtonRightType_Click(object sender, EventArgs e)
		{
			popupMenuRightType.ShowPopup(xtraTabPageSecurity.PointToScreen(new Point(dropDownButtonRightType.Left, dropDownButtonRightType.Bottom)));
		}

		private void xtraTabControl1_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Shows the rights of the newly selected user or group.
		/// </summary>
		private void listBoxControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateCheckBoxes();
		}
	}
}
