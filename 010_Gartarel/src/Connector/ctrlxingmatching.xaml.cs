/*
 * Shows XING contacts that are not yet linked to a Gartarel contact in a list box and reports how
 * many there are. The two button events carry no data, so the host reads NewContacts or
 * ConnectedContacts itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BLL;
using BLL.Trace;
using Newtonsoft.Json.Linq;

namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for ctrlXingMatching.xaml
    /// </summary>
    public partial class ctrlXingMatching : UserControl
    {

        public List<ContactConnection> NewContacts
        {
            get
            {
                // Returns null when the list box source is unset or is not a
                // List<ContactConnection>.
                return listBoxContacts.ItemsSource as List<ContactConnection>;
            }
            set
            {
                listBoxContacts.ItemsSource = value;
                // Setting null clears the list but leaves the previous count text in place.
                if (value != null)
                {
                    info.Text = String.Format("Es wurden {0} Kontakte von XING geladen, die noch keinem Gartarel Kontakt zugeordnet sind.", value.Count);
                }
            }
        }

        public event EventHandler AssignNewContactsClicked;
        public event EventHandler CancelClicked;

        public ctrlXingMatching()
        {
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            if (CancelClicked != null)
                CancelClicked(this, new EventArgs());
        }

        private void buttonAssignNewContacts_Click(object sender, RoutedEventArgs e)
        {
            if (AssignNewContactsClicked != null)
                AssignNewContactsClicked(this, new EventArgs());
        }

        /// <summary>
        /// Nothing in this class reads or writes it.
        /// </summary>
        public List<Tuple<FolderContactItem, JToken>> ConnectedContacts { get; set; }
    }
}
