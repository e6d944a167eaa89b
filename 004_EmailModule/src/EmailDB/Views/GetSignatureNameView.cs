/*
 * Fixed-size dialog that shows a caption and description given by the caller. Its OK and Cancel
 * buttons set the dialog result, and SignatureName returns the typed text.
 */
using System.Windows.Forms;

namespace EmailModule.EmailDB.Views
{
    public partial class GetSignatureNameView : DevExpress.XtraEditors.XtraForm
    {
        public GetSignatureNameView(string caption, string description)
        {
            InitializeComponent();
            this.Text = caption;
            lblDescription.Text = description;
        }

        internal string SignatureName
        {
            get { return teName.Text; }

        }
    }
}
