/*
 * Shows which folder a completed connection syncs its contacts into and when it last synced. It
 * passes its two button clicks on as the SyncNowClicked and TrennenClicked events, and acting on
 * them is left to whoever subscribes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BLL;

namespace Gartarel.Connector
{
    /// <summary>
    /// Shown for a completed connection: the folder and the last sync, with "sync now" and
    /// "disconnect" (Trennen).
    /// </summary>
    public partial class ctrlXingConnectionInfo : UserControl
    {
        public event EventHandler SyncNowClicked;
        public event EventHandler TrennenClicked;

        public ctrlXingConnectionInfo(XingConnection connection)
        {
            InitializeComponent();
            // If the folder is not found, the name is left empty. A LastSync of DateTime.MinValue
            // means the connection has never synced, so the date part is left out.
            var folder = App.Instance.GetFolderById(connection.GartarelFolderId);
            info.Text = "Ihre XING Kontakte werden in den Ordner \"" + (folder != null ? folder.Name : "") + "\" abgeglichen."
                + (connection.LastSync != DateTime.MinValue ? " Letzter Abgleich: " + connection.LastSync.ToString("g") : "");
        }

        private void buttonSyncNow_Click(object sender, RoutedEventArgs e)
        {
            if (SyncNowClicked != null)
                SyncNowClicked(this, new EventArgs());
        }

        private void buttonTrennen_Click(object sender, RoutedEventArgs e)
        {
            if (TrennenClicked != null)
                TrennenClicked(this, new EventArgs());
        }
    }
}
