/*
 * Compares Xing contacts against the Gartarel contact list and shows the outcome in two grids.
 * checkContacts first fills _pimerocontacts with "Firstname Lastname" strings. It then sorts each
 * Xing entry into a matched list, shown in dataGridView1, or an unmatched list, shown in
 * dataGridView2, and returns how many entries matched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Gartarel.Connector
{
    public class showResult : Form
    {
        private JToken ContactsData;
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView1;
        private DataGridView dataGridView2;

        public showResult()
        {
            InitializeComponent();
            _names.Add("Gartarel");
            _names.Add("Xing");

            _names2.Add("X");
            _names2.Add("Xing Results");
        }
        //Here we recieve the Results that we receive from the from Xing
        public int checkContacts(JToken ContactsData)
        {
            // Must run before the loop, because the loop searches _pimerocontacts for each Xing
            // name.
            contacts();
            this.ContactsData = ContactsData;
            List<TestObject> List1Test = new List<TestObject>();
            List<TestObject> List2Test = new List<TestObject>();
            //Now we go through all Xing Member Names
            foreach (JToken contact in ContactsData)
            {
                // This is a substring match: a Gartarel name "Ab Cd Ef" contains the Xing
                // display_name "Cd Ef", so it counts as a match. The first such name in list order
                // is taken, and null means no match.
                string searchResult = _pimerocontacts.FirstOrDefault(stringToCheck => stringToCheck.Contains(contact["display_name"].ToString()));
                if (searchResult != null)
                {
                    TestObject ListItem =
                                new TestObject
                                {
                                    GartarelValue = searchResult,
                                    XingValue = contact["display_name"].ToString()
                                };
                    List1Test.Add(ListItem);
                }
                else
                {
                    // With no Gartarel match, the GartarelValue column carries the Xing member id
                    // instead of a name.
                    TestObject ListItem =
                                new TestObject
                                {
                                    GartarelValue = contact["id"].ToString(),
                                    XingValue = contact["display_name"].ToString()
                                };
                    List2Test.Add(ListItem);
                }
            }

            //Now we fill our Datagrids in this form to display the Results to the user
            dataGridView1.DataSource = List1Test;
            dataGridView2.DataSource = List2Test;

            // Only matched contacts are counted; for example, three Xing entries with one match
            // return 1.
            return List1Test.Count;

        }
        //Get all Gartarel Contacts to compare them with the Xing names
        void contacts()
        {
            var contacts = BLL.App.Instance.GetContactsReadable();
            foreach (BLL.FolderContactItem item in contacts)
            {
                // An empty first or last name still leaves the space, so "Ab" with no last name is
                // stored as "Ab " and matches Xing names such as "Ab" or "Ab ".
                string name = item.Firstname + " " + item.Lastname;
                _pimerocontacts.Add(name);
            }
        }

        private void showResult_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.dataGridView2 = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(39, 24);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(277, 449);
            this.dataGridView1.TabIndex = 0;
            // 
            // dataGridView2
            // 
            this.dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Location = new System.Drawing.Point(407, 24);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.Size = new System.Drawing.Size(277, 449);
            this.dataGridView2.TabIndex = 1;
            // 
            // showResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(767, 518);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.dataGridView1);
            this.Name = "showResult";
            this.Text = "showResult";
            this.Load += new EventHandler(this.showResult_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Collections.Generic.List<string> _names = new List<string>();
        private List<string> _names2 = new List<string>();
        private System.Collections.Generic.List<string[]> _dataArray = new List<string[]>();
        private List<string[]> _dataArray2 = new List<string[]>();
        private List<string> _pimerocontacts = new List<string>();
    }

    /// <summary>
    /// Row type for both grids; its two public properties become the grid columns through data
    /// binding.
    /// </summary>
    class TestObject
    {
        public string GartarelValue { get; set; }
        public string XingValue { get; set; }
    }
}
