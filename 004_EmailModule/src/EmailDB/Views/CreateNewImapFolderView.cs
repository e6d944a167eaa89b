/*
 * Modal dialog where OK or Cancel sets DialogResult; callers then read NewFolderName.
 */
using System.Windows.Forms;

namespace EmailModule.EmailDB.Views
{
    public partial class CreateNewImapFolderView : DevExpress.XtraEditors.XtraForm
    {
        public CreateNewImapFolderView()
        {
            InitializeComponent();
        }

        public string NewFolderName { get { return this.txtFolderName.Text; } }
    }
}
