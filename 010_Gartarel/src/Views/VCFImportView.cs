/*
 * Lets the user pick which contacts from a vCard file to import and into which contact folder. On
 * load, the cards are read from m_strFileName into m_lVCards. DoNew then fills a grid table with
 * one row per card, refetches the folders the user may create items in, and calls DoLayout to bind
 * the folder lookup editors to a shared index/name table. The header check box and folder dropdown
 * push their values into every row. The Import button hands the checked rows and their folders to
 * a progress dialog, then drops the imported cards and rebuilds the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BLL;
using App=BLL.App;
using System.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Gartarel;
using EWSoftware.PDI.Objects;
using EWSoftware.PDI.Properties;

namespace Gartarel.Views
{
    public partial class VCFImportView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Read by the Load handler, so it has to be set before the form is shown.
        /// </summary>
        public string           m_strFileName = "";

        /// <summary>
        /// Positions in this list are the INDEX values stored in dtFolderLookup and in the grid's
        /// FOLDER column, so a FOLDER value of 2 selects contactFolders[2].
        /// </summary>
        List<Folder>            contactFolders;

        /// <summary>
        /// Built in the same order as the grid rows that DoNew creates; the import handler removes
        /// entries at the same positions as the rows it deletes.
        /// </summary>
        private List<VCard>     m_lVCards;
        /// <summary>
        /// Backing table of the grid: CHECK marks a card for import, CHECKFOLDER marks it to
        /// receive the folder chosen in CC_FOLDERS, FOLDER holds a lookup INDEX value, and INDEX
        /// holds the card's position in m_lVCards.
        /// </summary>
        private DataTable       dt;
        /// <summary>
        /// Shared data source of the grid's folder cell editor and of CC_FOLDERS.
        /// </summary>
        private DataTable       dtFolderLookup;

        public VCFImportView()
        {
            InitializeComponent();
        }

        private void VCFImportView_Load(object sender, EventArgs e)
        {
            try
            {
                this.dtFolderLookup = new DataTable("T_FOLDERS");

                // INDEX is typed string, like the grid's FOLDER column that stores the chosen
                // lookup value; the import handler converts it back to int.
                this.dtFolderLookup.Columns.Add("INDEX", typeof(string));
                this.dtFolderLookup.Columns.Add("NAME", typeof(string));

                this.dt = new DataTable("T_CONTACTCARDS");

                this.dt.Columns.Add("CHECK", typeof(bool));

                this.dt.Columns.Add("NAME", typeof(string));
                this.dt.Columns.Add("FNAME", typeof(string));
                this.dt.Columns.Add("EMAIL", typeof(string));

                this.dt.Columns.Add("CHECKFOLDER", typeof(bool));
                this.dt.Columns.Add("FOLDER", typeof(string));

                this.dt.Columns.Add("INDEX", typeof(int));

                this.m_lVCards = FolderContactItem.GetVCards(m_strFileName);

                DoNew();
            }
            catch (Exception ex)
            {
                // Wraps the failure in a plain Exception carrying the original's text, so the
                // original exception type is not kept.
                throw new Exception(ex.ToString());
            }
        }

        private void DoNew()
        {
            // Clearing both tables lets this run again after an import without duplicating rows;
            // the folder list is refetched each time.
            this.dt.Clear();
            this.dtFolderLookup.Clear();

            this.contactFolders = new List<Folder>(App.Instance.GetContactFoldersWithCreateRight());

            int iIndex = 0;

            foreach (VCard c in this.m_lVCards)
            {
                DataRow dr = this.dt.NewRow();

                dr["NAME"]  = c.Name.FamilyName;
                dr["FNAME"] = c.Name.GivenName;

                // Cards without an e-mail address leave EMAIL as DBNull; only the first address is
                // shown.
                if(c.EMailAddresses.Count > 0)
                    dr["EMAIL"] = c.EMailAddresses[0].Value;

                dr["INDEX"] = iIndex;

                this.dt.Rows.Add(dr);

                iIndex++;
            }

             // DoLayout looks up the grid columns by name, so it runs only after dt is bound here.
             this.CG_CONTACTS.DataSource = this.dt;

             // If this changes a box's state, its handler writes the cleared state into every new
             // row.
             this.CCHECK_ALL.Checked = false;
             this.CCHECK_IMPORT.Checked = false;

             this.DoLayout();
        }

        private void CB_IMPORT_Click(object sender, EventArgs e)
        {
            try
            {
                ColumnView cv = CG_CONTACTS.MainView as ColumnView;

                List<KeyValuePair<string, ContactFolder>> diccards = new List<KeyValuePair<string, ContactFolder>>();

                // A row qualifies only when CHECK is true and a folder has been chosen; rows
                // missing either are skipped without notice.
                for (int i = 0; i < CG_CONTACTS.MainView.RowCount; i++)
                {
                    DataRowView dr = CG_CONTACTS.MainView.GetRow(i) as DataRowView;

                    if (dr["CHECK"] != System.DBNull.Value && dr["FOLDER"] != System.DBNull.Value && Convert.ToBoolean(dr["CHECK"]) == true)
                    {
                        int iContactNr = Convert.ToInt32(dr["INDEX"]);
                        int iFolder     = Convert.ToInt32(dr["FOLDER"]);

                        // The card is passed as its ToString text, paired with the folder taken
                        // from contactFolders by the row's FOLDER value and cast from Folder to
                        // ContactFolder.
                        diccards.Add(new KeyValuePair<string, ContactFolder>(this.m_lVCards[i].ToString(), (ContactFolder)this.contactFolders[iFolder]));
                    }
                }

                if (diccards.Count > 0)
                {
                    VCFImportProgressView dlg = new VCFImportProgressView();

                    dlg.diccards    = diccards;

                    // Checked rows are removed only if the progress dialog ends with OK.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        // Walking backwards keeps lower positions valid while rows and m_lVCards
                        // entries are removed; e.g. with rows 1 and 3 checked, removing 3 first
                        // leaves row 1 still at position 1.
                        for (int i = CG_CONTACTS.MainView.RowCount-1; i >= 0; i--)
                        {
                            DataRowView dr = CG_CONTACTS.MainView.GetRow(i) as DataRowView;

                            if (dr["CHECK"] != System.DBNull.Value && dr["FOLDER"] != System.DBNull.Value && Convert.ToBoolean(dr["CHECK"]) == true)
                            {
                                dr.Delete();

                                this.m_lVCards.RemoveAt(i);

                            }
                        }
                    }

                    // Runs whether or not the dialog returned OK, rebuilding the grid from the
                    // remaining cards and clearing all checks and folder choices.
                    DoNew();
                }
                else
                {
                    // Shown when no row has both CHECK set and a folder.
                    MessageBox.Show("No contacts selected or no folder specified!", "Gartarel - Import vcf");
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.ToString() + "StackTrace:\n" + exc.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Fills dtFolderLookup from contactFolders and attaches editors to the grid columns; it
        /// depends on DoNew having refilled contactFolders and bound dt first.
        /// </summary>
        private void DoLayout()
        {
            ColumnView cv = CG_CONTACTS.MainView as ColumnView;

            RepositoryItemLookUpEdit rlue = new RepositoryItemLookUpEdit();

            int iIndex = 0;
            foreach (ContactFolder c in this.contactFolders)
            {
                DataRow dr = this.dtFolderLookup.NewRow();

                // Each folder's INDEX is its position in contactFolders, e.g. the third folder
                // gets 2.
                dr["INDEX"] = iIndex;
                dr["NAME"] = c.ResourceDisplayName;

                this.dtFolderLookup.Rows.Add(dr);

                iIndex++;
            }

            rlue.DisplayMember = "NAME";
            rlue.ValueMember = "INDEX";
            rlue.DataSource = dtFolderLookup;

            var columns = rlue.Columns;

            columns.Add(new LookUpColumnInfo("INDEX", "INDEX", 0));
            columns.Add(new LookUpColumnInfo("NAME", "NAME", 0));

            rlue.Columns["INDEX"].Width = cv.Columns["FOLDER"].Width;
            // The INDEX column is hidden, so the dropdown lists only folder names.
            rlue.Columns["INDEX"].Visible = false;
            // Rows with no folder chosen show this text, and the import handler skips them.
            rlue.NullText = "[SELECT A FOLDER]";

            cv.Columns["FOLDER"].ColumnEdit = rlue;

            cv.Columns["CHECK"].Width = 10;
            RepositoryItemCheckEdit rice = new RepositoryItemCheckEdit();
            rice.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            rice.AllowGrayed  = false;
            // Unset DBNull cells show as unchecked, matching the import handler's treatment of
            // DBNull as not selected.
            rice.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            cv.Columns["CHECK"].ColumnEdit = rice;

            RepositoryItemCheckEdit ricef = new RepositoryItemCheckEdit();
            ricef.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            ricef.AllowGrayed  = false;
            ricef.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            cv.Columns["CHECKFOLDER"].ColumnEdit = ricef;
            cv.Columns["CHECKFOLDER"].Width = 10;

            cv.Columns["INDEX"].Visible = false;

            // CC_FOLDERS uses the same table, so its ItemIndex equals the INDEX value that
            // CC_FOLDERS_Closed writes into rows.
            this.CC_FOLDERS.Properties.DataSource = this.dtFolderLookup;
            this.CC_FOLDERS.Properties.DisplayMember = "NAME";
            this.CC_FOLDERS.Properties.ValueMember = "INDEX";

            var columns1 = this.CC_FOLDERS.Properties.Columns;
            columns1.Add(new LookUpColumnInfo("INDEX", "INDEX", 0));
            columns1.Add(new LookUpColumnInfo("NAME", "NAME", 0));
            this.CC_FOLDERS.Properties.Columns["INDEX"].Width = cv.Columns["FOLDER"].Width;
            this.CC_FOLDERS.Properties.Columns["INDEX"].Visible = false;
            this.CC_FOLDERS.Properties.NullText = "[SELECT A FOLDER]";

            cv.Columns["NAME"].Width = 60;
            cv.Columns["FNAME"].Width = 60;
            cv.Columns["EMAIL"].Width = 60;
        }

        private void CB_CANCEL_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CCHECK_ALL_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The box's state is written into CHECKFOLDER of each row, marking or unmarking
                // all rows for the folder dropdown.
                CheckState state = this.CCHECK_ALL.CheckState;

                for (int i = 0; i < CG_CONTACTS.MainView.RowCount; i++)
                {
                    DataRowView dr = CG_CONTACTS.MainView.GetRow(i) as DataRowView;
                    dr["CHECKFOLDER"] = state;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.ToString());
            }
        }

        private void CC_FOLDERS_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            try
            {
                ColumnView cv = CG_CONTACTS.MainView as ColumnView;

                // ItemIndex is -1 when nothing is selected, and then no row changes; otherwise it
                // equals the folder's INDEX, because dtFolderLookup rows were added in list order.
                int iFolder = CC_FOLDERS.ItemIndex;

                for (int i = 0; i < CG_CONTACTS.MainView.RowCount; i++)
                {
                    DataRowView dr = CG_CONTACTS.MainView.GetRow(i) as DataRowView;
                    // Only rows flagged in CHECKFOLDER receive the chosen folder; other rows keep
                    // their own choice.
                    if (iFolder >= 0 && dr["CHECKFOLDER"] != System.DBNull.Value && Convert.ToBoolean(dr["CHECKFOLDER"]) == true)
                    {
                        cv.SetRowCellValue(i, cv.Columns["FOLDER"], iFolder);
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.ToString());
            }
        }

        private void CCHECK_IMPORT_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as CCHECK_ALL but for CHECK, selecting or deselecting every row for
                // import.
                CheckState state = this.CCHECK_IMPORT.CheckState;

                for (int i = 0; i < CG_CONTACTS.MainView.RowCount; i++)
                {
                    DataRowView dr = CG_CONTACTS.MainView.GetRow(i) as DataRowView;
                    dr["CHECK"] = state;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(exc.ToString());
            }
        }
    }
}
