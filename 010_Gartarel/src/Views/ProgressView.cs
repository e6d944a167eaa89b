using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Imports the database of a stand-alone installation into the server database (reminders
    /// are paused by the caller meanwhile) and shows the progress, then the summary.
    /// </summary>
    public class ProgressView : XtraForm
    {
        private readonly LabelControl label = new LabelControl();
        private readonly ProgressBarControl progress = new ProgressBarControl();

        public ProgressView()
        {
            label.Text = Resources.Strings.IMPORTING_DATA;
            label.Dock = DockStyle.Top;
            progress.Dock = DockStyle.Bottom;
            Controls.Add(progress);
            Controls.Add(label);
            Text = "Gartarel";
            Size = new System.Drawing.Size(400, 100);
            StartPosition = FormStartPosition.CenterParent;
            Shown += ProgressView_Shown;
        }

        private async void ProgressView_Shown(object sender, EventArgs e)
        {
            string file;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Gartarel (*.fdb)|*.fdb";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    Close();
                    return;
                }
                file = dialog.FileName;
            }
            HashSet<Guid> foldersBefore = new HashSet<Guid>(App.Instance.GetFolders().Select(f => f.OID));
            global::DAL.FirebirdServerDataLayer dataLayer = (global::DAL.FirebirdServerDataLayer)App.Instance.DataLayer;
            string summary = await Task.Run(() => dataLayer.ImportDatabase(dataLayer.UserDatabase, file));
            Tracer.Instance.WriteLine("Imported " + file + ": " + summary, Tracer.MessageTypes.Information);
            App.Instance.LoadMasterDataAsync().Wait();
            OpenImportedFolders(foldersBefore);
            XtraMessageBox.Show(this, summary, Text);
            Close();
        }

        /// <summary>
        /// After an import has been read into the store: the user's folder rights are read again
        /// and the folders the import brought that the user may read are opened, so their items
        /// show in the user's window.
        /// </summary>
        internal static void OpenImportedFolders(HashSet<Guid> foldersBefore)
        {
            App.Instance.LoadFolderAccessMatrix();
            foreach (Folder folder in App.Instance.GetFoldersWithTypeAndRight(typeof(Folder), App.AccessRightTypes.Read).ToList())
            {
                if (!foldersBefore.Contains(folder.OID))
                {
                    App.Instance.GetUserLocalConfig().CheckFolder(folder, folder.GetType().Name, true);
                }
            }
        }
    }
}
