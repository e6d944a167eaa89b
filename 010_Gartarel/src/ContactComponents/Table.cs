/*
 * Shows a folder's contacts in a details-mode ListView and keeps it in step with the owning
 * ContactFolder. UpdateData empties the list and rebuilds it in the layout chosen by the folder's
 * ViewMode (flat, grouped by category or grouped by company), then restores the folder's first
 * selected contact and the old scroll position. Each row carries its contact's ItemId as its Name,
 * so it can be found again after a rebuild, and the contact itself as its Tag, so clicks can hand
 * contacts back to the folder. Mouse clicks copy the list selection into the folder before the
 * context menu or edit callback runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using Gartarel.Resources;

using static Gartarel.Controller;

using Gartarel.Components;

using EvbeBex;

using EvbeBex.ModelClasses;

namespace Gartarel.ContactComponents
{
	public class Table : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewTable;

        // instance of the parent folder
        private ContactFolder parentFolder;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        /// <summary>
        /// Keeps the sort column and direction between column clicks; it starts at column 0
        /// ascending and is changed only by listViewTable_ColumnClick.
        /// </summary>
        private ListViewContactSorter listView1Sorter;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Columns are added in the order 2, 3, 1, 10, 4, 5, 7, 8, 9, so Columns[2] is
		/// columnHeader1, which shows the third sub-item, the company name.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Table));
            this.listViewTable = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewTable
            // 
            this.listViewTable.AccessibleDescription = null;
            this.listViewTable.AccessibleName = null;
            resources.ApplyResources(this.listViewTable, "listViewTable");
            this.listViewTable.BackgroundImage = null;
            this.listViewTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader1,
            this.columnHeader10,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9});
            this.listViewTable.Font = null;
            this.listViewTable.FullRowSelect = true;
            this.listViewTable.GridLines = true;
            this.listViewTable.HideSelection = false;
            this.listViewTable.Name = "listViewTable";
            this.listViewTable.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewTable.UseCompatibleStateImageBehavior = false;
            this.listViewTable.View = System.Windows.Forms.View.Details;
            this.listViewTable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewTable_MouseClick);
            this.listViewTable.DoubleClick += new System.EventHandler(this.listViewTable_DoubleClick);
            this.listViewTable.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewTable_ColumnClick);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader10
            // 
            resources.ApplyResources(this.columnHeader10, "columnHeader10");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // columnHeader9
            // 
            resources.ApplyResources(this.columnHeader9, "columnHeader9");
            // 
            // Table
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.listViewTable);
            this.Font = null;
            this.Name = "Table";
            this.ResumeLayout(false);

		}

        /// <summary>
        /// The folder is stored before the controls are built, and the sorter is attached so the
        /// rows are ordered by it from the first rebuild on.
        /// </summary>
        public Table(ContactFolder parentFolder)
        {
            this.parentFolder=parentFolder;
            InitializeComponent();
            listView1Sorter = new ListViewContactSorter();
            listView1Sorter.Order=SortOrder.Ascending;
            this.listView1Sorter.SortColumn = 0;
            listViewTable.ListViewItemSorter = listView1Sorter;
           
        }

        private List<Contact> Contacts
        {
            get
            {
                return parentFolder.contacts;
            }
        }

       

        /// <summary>
        /// Updates Dataview
        /// </summary>
        public void UpdateData()
        {
            // Any exception from rebuilding, reselecting or scrolling is only logged, so a failure
            // can leave the list partly filled without reaching the caller.
            try
            {
                // With no folder or no contact list, the current rows are left as they are.
                if (parentFolder == null || parentFolder.contacts == null)
                    return;
                // Saves the index of the first visible row. For example, a top index of 25 with 30
                // new rows scrolls back to row 25, while with only 20 rows the list stays at its
                // start. That row may hold a different contact after the rebuild.
                int oldTopScrollIndex = 0;
                if (this.listViewTable.TopItem!=null )
                {
                    oldTopScrollIndex = this.listViewTable.TopItem.Index;
                }
                // The finally block makes sure EndUpdate runs even when a layout method throws;
                // otherwise the list would stop repainting.
                this.listViewTable.BeginUpdate();
                try
                {
                // Groups are cleared with the items so that a layout switch leaves no old category
                // or company groups behind.
                this.listViewTable.Groups.Clear();
                this.listViewTable.Items.Clear();

                switch (parentFolder.ViewMode)
                {
                    case ContactFolder.ContactViewModes.Table:
                        UpdateTable();
                        break;
                    case ContactFolder.ContactViewModes.TableByCategory:
                        UpdateTableByCat();
                        break;
                    case ContactFolder.ContactViewModes.TableByCompany:
                        UpdateTableByCompany();
                        break;
                }
                }
                finally
                {
                    this.listViewTable.EndUpdate();
                }
                // Only the first selected contact is reselected, found by its ItemId among the row
                // Names; any other contacts selected before the rebuild lose their highlight.
                if ( parentFolder.FirstSelectedContact != null)
                {
                    ListViewItem[] items =this.listViewTable.Items.Find(parentFolder.FirstSelectedContact.ItemId, true);
                    if (items.Length > 0)
                    {
                        items[0].Selected = true;
                    }
                }
                else
                {
                    this.listViewTable.SelectedItems.Clear();
                } 

                if (this.listViewTable.Items.Count > oldTopScrollIndex)
                {
                    this.listViewTable.TopItem = this.listViewTable.Items[oldTopScrollIndex];
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Data view update as table.
        /// </summary>
        private void UpdateTable()
        {
            // The company column is reset to 140 because the company layout shrinks it to 0, and
            // the width stays until it is changed.
            this.listViewTable.Columns[2].Width = 140;
            if (parentFolder.contacts==null)   // exit when there is nothing to do.
               return;  

            ListViewItem itemlistview;
            foreach (Contact contact in parentFolder.contacts)
            {
                    itemlistview = new ListViewItem(new string[] {
                    contact.LastName,
                    contact.FirstName,

                    contact.CompanyName,
                    contact.Department,
                    contact.BusinessTelephoneNumber,
                    contact.Email1Address,
                    contact.BusinessFaxNumber,
                    contact.PrimaryTelephoneNumber,
                    contact.PrivatePhoneNumber});
                    // Name is the key for Items.Find in UpdateData and Tag is read back by
                    // UpdateParentSelection, so every layout must set both.
                    itemlistview.Name = contact.ItemId;
                    itemlistview.Tag = contact;
                    this.listViewTable.Items.Add(itemlistview);
            }//foreach
        }

        /// <summary>
        /// Data view update as table with categories.
        /// </summary>
        private void UpdateTableByCat()
        {
            this.listViewTable.Columns[2].Width = 140;
            // variables
            List<EvbeBex.ModelClasses.Category> categories = EvbeBex.ModelClasses.Model.Instance.GetAllContactCategories(ConfigLocal.GermanLanguage);
            // Groups are shown in the order they are added, so this sort, using the Category
            // type's own ordering, sets the order of the category headers.
            categories.Sort();

            foreach (EvbeBex.ModelClasses.Category cat in categories)
            {
                // The group key is the category's ItemId, which each row is matched to through
                // contact.CategoryId below.
                ListViewGroup group = new ListViewGroup(cat.ItemId, cat.Name);
                // Lade Kategorieobjekt in die Kategoriegruppe
                this.listViewTable.Groups.Add(group);
            }
            ListViewItem itemlistview;

            foreach (Contact contact in parentFolder.contacts)
            {
                    itemlistview = new ListViewItem(new string[] {
                        contact.LastName,
                        contact.FirstName,
                        
                    contact.CompanyName,
                    contact.Department,
                    contact.BusinessTelephoneNumber,
                    contact.Email1Address,
                    contact.BusinessFaxNumber,
                    contact.PrimaryTelephoneNumber,
                    contact.PrivatePhoneNumber},
                        this.listViewTable.Groups[contact.CategoryId]);
                    itemlistview.Name = contact.ItemId;
                    itemlistview.Tag = contact;
                    this.listViewTable.Items.Add(itemlistview);
            }//foreach
        }

        /// <summary>
        /// Data view update as table with companies.
        /// </summary>
        private void UpdateTableByCompany()
        {
            // The company column is hidden because each group header already shows the company
            // name.
            this.listViewTable.Columns[2].Width = 0;
            // variables
            List<string> companies = new List<string>();
            // Collects each distinct company once; for example, contacts in X, Y and X give [X,
            // Y].
            foreach (Contact contact in  parentFolder.contacts)
            {
                    if (!companies.Contains(contact.CompanyName))
                    {
                        companies.Add(contact.CompanyName);
                    }
            }// foreach

            companies.Sort();

            foreach (string company in companies)
            {
                // The company name serves as both key and header, so the lookup by
                // contact.CompanyName below finds this group.
                ListViewGroup group=new ListViewGroup(company, company);
                this.listViewTable.Groups.Add(group);
            }

            ListViewItem itemlistview;

            foreach (Contact contact in parentFolder.contacts)
            {
                itemlistview = new ListViewItem(new string[] {
                    contact.LastName,
                    contact.FirstName,
                    
                    contact.CompanyName,
                    contact.Department,
                    contact.BusinessTelephoneNumber,
                    contact.Email1Address,
                    contact.BusinessFaxNumber,
                    contact.PrimaryTelephoneNumber,
                    contact.PrivatePhoneNumber},
                        this.listViewTable.Groups[contact.CompanyName]);
                    itemlistview.Name = contact.ItemId;
                    itemlistview.Tag = contact;
                    this.listViewTable.Items.Add(itemlistview);
            }//foreach
        }


        /// <summary>
        /// Replaces the folder's selection with the Tag contacts of the selected rows; with nothing
        /// selected, the folder's selection ends up empty.
        /// </summary>
        private void UpdateParentSelection()
        {
            this.parentFolder.ClearSelection();
            if (this.listViewTable.SelectedItems.Count > 0)
            {
                Contact selectedContact;
                foreach (ListViewItem item in this.listViewTable.SelectedItems)
                {
                    selectedContact = (Contact)item.Tag;
                    parentFolder.AddSelection(selectedContact, true);
                }
            }
        }

        /// <summary>
        /// The selection is synced first so that the context menu acts on the row just clicked.
        /// </summary>
        private void listViewTable_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            UpdateParentSelection();
            if (e.Button == MouseButtons.Right)
            {
                this.parentFolder.ShowContactContextMenu();
            }
        }

        private void listViewTable_DoubleClick(object sender, EventArgs e)
        {
            UpdateParentSelection();
            if (this.parentFolder.editContactClicked != null)
            {
                this.parentFolder.editContactClicked(this.parentFolder.FirstSelectedContact);
            }
        }

        /// <summary>
        /// Clicking the current sort column flips its direction, and any other column sorts
        /// ascending. For example, from column 0 ascending, clicking 0 gives descending, while
        /// clicking 3 gives column 3 ascending.
        /// </summary>
        private void listViewTable_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == this.listView1Sorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (this.listView1Sorter.Order == SortOrder.Ascending)
                {
                   this.listView1Sorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.listView1Sorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.listView1Sorter.SortColumn = e.Column;
                this.listView1Sorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            this.listViewTable.Sort();
        }
    }
}
