using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Gartarel.Connector
{
    /// <summary>
    /// The window of the Xing connection: it hosts the ctrlXingFrame, which shows one step
    /// (a ctrlXing* control) at a time and an error line; "Abbrechen" closes it.
    /// </summary>
    public class dlgXing : Form
    {
        ctrlXingFrame m_frame = new ctrlXingFrame();

        public dlgXing()
        {
            this.Text = "XING";
            this.ClientSize = new System.Drawing.Size(600, 450);
            this.StartPosition = FormStartPosition.CenterScreen;
            ElementHost host = new ElementHost();
            host.Dock = DockStyle.Fill;
            host.Child = m_frame;
            this.Controls.Add(host);
            m_frame.CancelClicked += new EventHandler(m_frame_CancelClicked);
        }

        void m_frame_CancelClicked(object sender, EventArgs e)
        {
            Close();
        }

        public void ShowStep(System.Windows.Controls.UserControl ctrl)
        {
            m_frame.ShowStep(ctrl);
        }

        public void ShowError(string text)
        {
            m_frame.ShowError(text);
        }
    }
}
