/*
 * The user picks a folder with the browse button or types it, and Import then runs the database
 * import on a worker thread, reloads the master data and opens the folders the import created. The
 * set of folder ids taken before the import is what tells the new folders apart from the old ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BLL;
using BLL.Utilities;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Imports the data of an older Gartarel data folder (its newest database) into the current
    /// database.
    /// </summary>
    public class GartarelImportView : XtraForm
    {
        private readonly TextEdit textEditFolder = new TextEdit();
        private readonly SimpleButton simpleButtonBrowse = new SimpleButton();
        private readonly SimpleButton simpleButtonImport = new SimpleButton();

        public GartarelImportView()
        {
            textEditFolder.SetBounds(12, 12, 300, 20);
            simpleButtonBrowse.SetBounds(320, 10, 80, 24);
            simpleButtonBrowse.Text = "...";
            simpleButtonBrowse.Click += simpleButtonBrowse_Click;
            simpleButtonImport.SetBounds(320, 44, 80, 24);
            simpleButtonImport.Text = "Import";
            simpleButtonImport.Click += simpleButtonImport_Click;
            Controls.AddRange(new Control[] { textEditFolder, simpleButtonBrowse, simpleButtonImport });
            Text = "Gartarel Import";
            ClientSize = new System.Drawing.Size(412, 80);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void simpleButtonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textEditFolder.Text = dialog.SelectedPath;
                }
            }
        }

        private async void simpleButtonImport_Click(object sender, EventArgs e)
        {
            string folder = textEditFolder.Text;
            // A path that does not exist is ignored without a message, and the button stays
            // enabled.
            if (!System.IO.Directory.Exists(folder))
            {
                return;
            }
            UseWaitCursor = true;
            // The button is disabled for the whole run so a second click cannot start another
            // import; it is never re-enabled here, and setting DialogResult at the end closes a
            // modally shown form.
            simpleButtonImport.Enabled = false;
            HashSet<Guid> foldersBefore = new HashSet<Guid>(App.Instance.GetFolders().Select(f => f.OID));
            // Task.Run keeps the import off the UI thread; the lines after the await run on the UI
            // thread again.
            await Task.Run(() => Install.ImportClientDatabase(folder, 0m));
            App.Instance.LoadMasterDataAsync().Wait();
            ProgressView.OpenImportedFolders(foldersBefore);
            UseWaitCursor = false;
            XtraMessageBox.Show(this, Resources.Strings.IMPORT_SUC, Text);
            DialogResult = DialogResult.OK;
        }
    }
}
