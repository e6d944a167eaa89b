using System;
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
            global::DAL.FirebirdServerDataLayer dataLayer = (global::DAL.FirebirdServerDataLayer)App.Instance.DataLayer;
            string summary = await Task.Run(() => dataLayer.ImportDatabase(dataLayer.UserDatabase, file));
            Tracer.Instance.WriteLine("Imported " + file + ": " + summary, Tracer.MessageTypes.Information);
            App.Instance.LoadMasterDataAsync().Wait();
            XtraMessageBox.Show(this, summary, Text);
            Close();
        }
    }
}
