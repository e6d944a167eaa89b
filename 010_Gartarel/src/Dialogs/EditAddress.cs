/*
 * Edits an address as five text rows, one per part. Each property reads or writes its text box
 * directly. Setting a property before the dialog is shown fills in the box, and reading it
 * afterwards returns what the user typed.
 */
using System.Windows.Forms;

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Edits the parts of an address (street, postal code, city, state, country); OK keeps them.
    /// </summary>
    public class EditAddress : FieldDialog
    {
        private readonly TextBox textBoxStreet = new TextBox();
        private readonly TextBox textBoxPostalCode = new TextBox();
        private readonly TextBox textBoxCity = new TextBox();
        private readonly TextBox textBoxState = new TextBox();
        private readonly TextBox textBoxCountry = new TextBox();

        public EditAddress()
            : base("Address")
        {
            // The rows appear in the order they are added here.
            AddRow("Street", textBoxStreet);
            AddRow("Postal code", textBoxPostalCode);
            AddRow("City", textBoxCity);
            AddRow("State", textBoxState);
            AddRow("Country", textBoxCountry);
        }

        /// <summary>
        /// Each property reads and writes the Text of its own box, so no copy of the value is kept
        /// anywhere else.
        /// </summary>
        public string Street { get { return textBoxStreet.Text; } set { textBoxStreet.Text = value; } }
        public string PostalCode { get { return textBoxPostalCode.Text; } set { textBoxPostalCode.Text = value; } }
        public string City { get { return textBoxCity.Text; } set { textBoxCity.Text = value; } }
        public string State { get { return textBoxState.Text; } set { textBoxState.Text = value; } }
        public string Country { get { return textBoxCountry.Text; } set { textBoxCountry.Text = value; } }
    }
}
