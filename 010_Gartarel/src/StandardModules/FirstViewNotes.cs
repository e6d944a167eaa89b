/*
 * A fixed dialog showing a caption and message; its close button may store a user setting before
 * closing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace StandardModules
{
    public partial class FirstViewNotes:XtraForm
    {

        public FirstViewNotes()
        {
                   InitializeComponent();
        
        }

        private void CB_CLOSE_Click(object sender, EventArgs e)
        {
            // Only an unchecked box writes the flag, always as true; a checked box leaves the
            // stored value unchanged.
            if(!CHECK_SHOW_AGAIN.Checked)
                {BLL.App.Instance.GetUserLocalConfig().DontShowMsg_PrintActView = !CHECK_SHOW_AGAIN.Checked; }
            this.Close();
        }

        
    }


}
