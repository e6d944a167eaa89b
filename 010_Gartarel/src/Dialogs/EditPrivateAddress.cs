using System.Windows.Forms;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// The address dialog with a post office box as well (the contact editors use it for the
    /// business address).
    /// </summary>
    public class EditPrivateAddress : EditAddress
    {
        private readonly TextBox textBoxPOBox = new TextBox();

        public EditPrivateAddress()
        {
            AddRow("PO box", textBoxPOBox);
        }

        public string POBox { get { return textBoxPOBox.Text; } set { textBoxPOBox.Text = value; } }
    }
}
