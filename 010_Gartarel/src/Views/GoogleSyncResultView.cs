using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace Gartarel.Views
{
    /// <summary>
    /// Shows the result table of the last Google sync: one row per changed item, with the side
    /// (Host) that took the change.
    /// </summary>
    public class GoogleSyncResultView : XtraForm
    {
        public GoogleSyncResultView(DataTable syncResult)
        {
            GridControl grid = new GridControl();
            grid.Dock = DockStyle.Fill;
            grid.DataSource = syncResult;
            Controls.Add(grid);
            Text = "Google Sync";
            Size = new System.Drawing.Size(700, 400);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
