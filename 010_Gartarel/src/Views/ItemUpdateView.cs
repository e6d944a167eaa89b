/*
 * Flattens the six change lists of a sync summary into one list of anonymous rows, each with the
 * kind of change, the item type, name and modification time, and shows them in a grid whose
 * columns come from those four properties. Rows keep the order of the lists: changes made here
 * first, then those from the server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLL.SyncClient;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

namespace Gartarel.Views
{
    /// <summary>
    /// The items the server sync added, changed or deleted, here and on the server (from the sync
    /// alert's info button).
    /// </summary>
    public class ItemUpdateView : XtraForm
    {
        public ItemUpdateView(SynchronizationSummary stats, Form owner)
        {
            var rows = new List<object>();
            AddRows(rows, "Added here", stats.AddedFromHere);
            AddRows(rows, "Changed here", stats.ChangedFromHere);
            AddRows(rows, "Deleted here", stats.DeletedFromHere);
            AddRows(rows, "Added on the server", stats.AddedFromRemote);
            AddRows(rows, "Changed on the server", stats.ChangedFromRemote);
            AddRows(rows, "Deleted on the server", stats.DeletedFromRemote);
            GridControl grid = new GridControl();
            grid.Dock = DockStyle.Fill;
            grid.MainView = new DevExpress.XtraGrid.Views.Grid.GridView(grid);
            grid.DataSource = rows;
            Controls.Add(grid);
            Text = "Sync";
            Size = new System.Drawing.Size(700, 400);
            StartPosition = FormStartPosition.Manual;
            // The form is centred on the owner by hand: half the size difference is added to the
            // owner's position, e.g. a 1000×800 owner at 0,0 places this 700×400 form at 150,200.
            Location = new System.Drawing.Point(owner.Left + (owner.Width - Width) / 2, owner.Top + (owner.Height - Height) / 2);
        }

        private static void AddRows(List<object> rows, string change, List<ItemSummary> items)
        {
            rows.AddRange(items.Select(i => (object)new { Change = change, Type = i.TypeString, i.Name, i.ModificationTime }));
        }
    }
}
