/*
 * Converts the vCard texts in diccards into contact items, each set to its target folder, and
 * stores them all in one bulk call while a progress bar is shown. The work starts when the form is
 * first shown. The form then closes with OK, or with Cancel after an error has been traced and
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;
using EWSoftware.PDI.Objects;
using EWSoftware.PDI.Parser;

namespace Gartarel.Views
{
    /// <summary>
    /// Imports the cards VCFImportView hands on (the vCard text and its target folder) as contacts
    /// while it shows the progress, and closes with OK when all are stored.
    /// </summary>
    public class VCFImportProgressView : XtraForm
    {
        /// <summary>
        /// Each entry pairs vCard text with the folder its contacts go to. It must be set before
        /// the form is shown, because the Shown handler reads it at once.
        /// </summary>
        public List<KeyValuePair<string, ContactFolder>> diccards;

        private readonly LabelControl label = new LabelControl();
        private readonly ProgressBarControl progress = new ProgressBarControl();

        public VCFImportProgressView()
        {
            label.Text = Resources.Strings.IMPORTING_DATA;
            label.Dock = DockStyle.Top;
            progress.Dock = DockStyle.Bottom;
            Controls.Add(progress);
            Controls.Add(label);
            Text = "Gartarel - Import vcf";
            Size = new System.Drawing.Size(400, 100);
            StartPosition = FormStartPosition.CenterParent;
            Shown += VCFImportProgressView_Shown;
        }

        /// <summary>
        /// Runs once, on first display. The parsing runs on the UI thread, and only the storing
        /// step is moved off it.
        /// </summary>
        private async void VCFImportProgressView_Shown(object sender, EventArgs e)
        {
            try
            {
                List<FolderItem> contacts = new List<FolderItem>();
                // The bar counts diccards entries, but Position is set to the number of contacts
                // built so far, because one entry's text can hold several cards.
                progress.Properties.Maximum = diccards.Count;
                foreach (KeyValuePair<string, ContactFolder> card in diccards)
                {
                    // Every vCard parsed from one entry's text becomes its own contact in that
                    // entry's folder.
                    foreach (VCard vcard in VCardParser.ParseFromString(card.Key))
                    {
                        FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
                        contact.Lastname = vcard.Name.FamilyName;
                        contact.Firstname = vcard.Name.GivenName;
                        // Only the first three e-mail addresses are mapped, into the three slots
                        // in order, and any further addresses are not carried over.
                        if (vcard.EMailAddresses.Count > 0)
                            contact.Email1Address = vcard.EMailAddresses[0].Value;
                        if (vcard.EMailAddresses.Count > 1)
                            contact.Email2Address = vcard.EMailAddresses[1].Value;
                        if (vcard.EMailAddresses.Count > 2)
                            contact.Email3Address = vcard.EMailAddresses[2].Value;
                        // The folder's OidString becomes the contact's desired folder, and the
                        // contact's existing category list is reused as its desired categories.
                        contact.DesiredFolderIds = card.Value.OidString;
                        contact.DesiredCatIds = contact.CategoryIDsCSV;
                        contacts.Add(contact);
                    }
                    progress.Position = contacts.Count;
                }
                // The bulk store is waited on in a thread-pool task, so the UI thread stays
                // responsive until every contact has been saved.
                await Task.Run(() => App.Instance.AddContactsBulk(contacts).Wait());
                // Setting DialogResult closes the modal form and reports success to the caller.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The full exception goes to the trace log, and the user sees only its message.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                XtraMessageBox.Show(this, ex.Message, Text);
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
