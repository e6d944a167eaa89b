/*
 * Shows a dialog whose grid is bound to the collection's list of data folders, with OK enabled
 * only while the collection's GetUpdateDir returns a folder. That state is re-checked whenever the
 * collection raises CheckedItemChanged, and check box clicks are committed at once so the event
 * fires on the click itself. The handler is detached on dispose, so the collection no longer holds
 * a reference to the closed form.
 */
namespace GartarelUpdater
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user pick which of several found data folders the update takes its data from; OK
    /// is possible once exactly one is checked.
    /// </summary>
    public class ChooseUpdateVersion : Form
    {
        private readonly DataDirInfoCollection collection;
        private DataGridView gridDirs;
        private Button buttonOk;
        private Button buttonCancel;

        public ChooseUpdateVersion(DataDirInfoCollection collection)
        {
            this.collection = collection;
            this.InitializeComponent();
            this.gridDirs.DataSource = collection.List;
            this.collection.CheckedItemChanged += this.collection_CheckedItemChanged;
            // Set here as well, because CheckedItemChanged only fires on later changes and not for
            // the state the collection already has.
            this.buttonOk.Enabled = collection.GetUpdateDir() != null;
        }

        private void collection_CheckedItemChanged(object sender, EventArgs e)
        {
            this.buttonOk.Enabled = this.collection.GetUpdateDir() != null;
        }

        private void gridDirs_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A click on the check box is committed at once, so the choice applies without
            // leaving the cell.
            if (this.gridDirs.IsCurrentCellDirty)
            {
                this.gridDirs.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.collection.CheckedItemChanged -= this.collection_CheckedItemChanged;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gridDirs = new DataGridView();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.gridDirs.AllowUserToAddRows = false;
            this.gridDirs.AllowUserToDeleteRows = false;
            this.gridDirs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridDirs.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.gridDirs.Location = new System.Drawing.Point(12, 12);
            this.gridDirs.Name = "gridDirs";
            this.gridDirs.RowHeadersVisible = false;
            this.gridDirs.Size = new System.Drawing.Size(560, 180);
            this.gridDirs.CurrentCellDirtyStateChanged += this.gridDirs_CurrentCellDirtyStateChanged;
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(416, 204);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(497, 204);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(584, 239);
            this.Controls.Add(this.gridDirs);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "ChooseUpdateVersion";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Gartarel Update";
            this.ResumeLayout(false);
        }
    }
}
