/*
 * Shows one folder name with add and remove pictures. In edit mode, clicking the add picture or
 * the label fills a combo box with contact folders the user may create and write in. Folders the
 * owner reports through QueryIsFolderInList as already listed are left out, and the list then
 * opens. Choosing a folder sets it and raises NewButtonClicked, and the remove picture raises
 * DeleteButtonClicked. Read-only mode hides both pictures, and hides the whole control when no
 * folder is set.
 */
using System;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;

namespace UIControls
{
	public partial class FolderAddRemControl : UserControl
	{
		public event EventHandler NewButtonClicked;
		public event EventHandler DeleteButtonClicked;
		public event EventHandler<QueryFolderEventArgs> QueryIsFolderInList;

		public Guid FolderId 
		{ 
			get
			{ 
				return folderId; 
			} 
		}
		Guid folderId = Guid.Empty;
		bool isInEditMode = false;

		public FolderAddRemControl()
		{
			InitializeComponent();
			// folderId is still Guid.Empty here, so the control starts hidden.
			SetInReadOnlyMode();
		}

		public void SetInReadOnlyMode()
		{
			pictureBoxNew.Visible = false;
			pictureBoxDel.Visible = false;
			if (this.FolderId == Guid.Empty)
			{
				Visible = false;
			}
			isInEditMode = false;
		}

		public void SetInEditMode()
		{
			// The add picture shows only when no folder is set, and the remove picture only when
			// one is.
			pictureBoxNew.Visible = folderId == Guid.Empty;
			pictureBoxDel.Visible = folderId!= Guid.Empty;
			Visible = true;
			isInEditMode = true;

		}

		private void PhoneNumberControl_Load(object sender, EventArgs e)
		{
		}

		public void SetFolder(Guid folderId, string folderName)
		{
			this.folderId = folderId;
			labelInfo.Text = folderName;
			pictureBoxNew.Visible = false;
			pictureBoxDel.Visible = isInEditMode;
			if (isInEditMode)
			{
				this.Visible = true;
			}
			else
			{
				// In read-only mode the control stays visible only when a folder is set.
				this.Visible = FolderId!= Guid.Empty;
			}
		}

		private void pictureBoxNew_Click(object sender, EventArgs e)
		{
			if (!isInEditMode) return;
			HandleNewClick();
		}

		private void labelInfo_Click(object sender, EventArgs e)
		{
			if (!isInEditMode) return;
			HandleNewClick();
		}

		private void HandleNewClick()
		{
			// The list is rebuilt on every click, and the selection is cleared so the Closed
			// handler cannot reuse an earlier pick.
			this.comboBoxEdit1.Properties.Items.Clear();
			this.comboBoxEdit1.EditValue = null;
            foreach (Folder f in App.Instance.GetContactFoldersWithCreateAndWriteRight())
			{
				bool flag = true;
				if (QueryIsFolderInList != null)
				{
					// Each folder is asked about separately, and a handler sets IsInList to
					// exclude it. With no subscriber, every folder is offered.
					QueryFolderEventArgs arg = new QueryFolderEventArgs(f.OID, false);
					QueryIsFolderInList(this, arg);
					flag = !arg.IsInList;
				}
				if (flag)
				{
					comboBoxEdit1.Properties.Items.Add(f);
				}
			}
			// The popup opens only when at least one folder remains.
			if (comboBoxEdit1.Properties.Items.Count > 0)
			{
                comboBoxEdit1.ShowPopup();
			}
		}

		private void comboBoxEdit1_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
		{
			// Closing without a choice leaves no Folder selected, so nothing changes.
			if (comboBoxEdit1.SelectedItem is Folder)
			{
				SetFolder(((Folder)comboBoxEdit1.SelectedItem).OID, ((Folder)comboBoxEdit1.SelectedItem).ResourceDisplayName);
				pictureBoxNew.Visible = false;
				pictureBoxDel.Visible = true;
				if (NewButtonClicked != null)
				{
					NewButtonClicked(this, new EventArgs());
				}
			}
		}

		private void pictureBoxDel_Click(object sender, EventArgs e)
		{
			if (!isInEditMode) return;
				
			if (DeleteButtonClicked != null)
			{
				DeleteButtonClicked(this, new EventArgs());
			}
		}
	}
}
