/*
 * Start screen for the XING connection: the start button raises StartConnection for the host, and
 * links in the text are opened through Process.Start.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using BLL;
using UIControls;

namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for ctrlXingStartInfo.xaml
    /// </summary>
    public partial class ctrlXingStartInfo : UserControl
    {
        public event EventHandler StartConnection;

        public ctrlXingStartInfo()
        {
            InitializeComponent();
        }

        private void buttonStart_Click(object sender, RoutedEventArgs e)
        {
            if (StartConnection != null)
                StartConnection(this, new EventArgs());
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's full URI to the operating system, which opens it with its default
            // handler.
            Process.Start(e.Uri.ToString());
        }
    }
}
