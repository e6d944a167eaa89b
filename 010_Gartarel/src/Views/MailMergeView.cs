/*
 * Runs a three-tab mail merge wizard. The user writes a template, either in the built-in editor or
 * as a Word file, then loads a contact filter file to fill a checkable recipient list, previews
 * the result, and finally prints or e-mails it. TemplateStepValid and RecipientsStepValid are
 * recomputed from change events and enable the link to the next step, and the two EnabledChanged
 * handlers combine them to unlock sending and printing. Editor mailings are sent on a thread-pool
 * thread that reads the shared mailingInfo and reports back through the IProgressCallback members,
 * which marshal each call to the UI thread with Invoke; the cancel button only sets a flag that
 * the worker polls. Word mailings go through an MsWordInterface that is created and quit around
 * each preview, print, send or template open.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using EvbeBex;
using EvbeBex.ModelClasses;

using Gartarel.Components;
using Gartarel.Dialogs;
using Gartarel.External;
using Gartarel.Network;

namespace Gartarel.Views
{
    /// <summary>
    /// SerialLetter Creation
    /// </summary>
    public partial class MailMergeView : Office2007Form, IProgressCallback
    {
        #region Members
        /// <summary>
        /// Raised by linkLabelNewContactFilterList_Click with that click's sender and arguments; it
        /// stays null, and nothing happens, until a subscriber assigns it.
        /// </summary>
        public EventHandler CreateNewContactFilterClicked;

        /// <summary>
        /// The member order matters: TemplateSourceType casts comboBoxSourceType.SelectedIndex
        /// straight to this enum, so index 0 must be the MS Word entry and index 1 the text editor
        /// entry.
        /// </summary>
        public enum TemplateSourceTypes
        {
            MS_Word,
            TextEditor
        }

        /// <summary>
        /// Sorter shared by the constructor and listViewRecipients_ColumnClick, which changes its
        /// column and order before calling Sort.
        /// </summary>
        private Gartarel.Components.ListViewContactSorter listView1Sorter;
        /// <summary>
        /// Shared state for one mailing: the editor send path fills it before queueing the worker,
        /// the save button writes it to disk, and the open button replaces it. ClearMailing
        /// replaces it with a fresh instance.
        /// </summary>
        Mailing mailingInfo = new Mailing();
        /// <summary>
        /// Cancel flag: buttonCancel_Click sets it, IsAborting reports it to the sending loop, and
        /// DoBegin and ClearMailing reset it to false.
        /// </summary>
        bool canceled = false;

        /// <summary>
        /// These delegate types carry the progress calls to the UI thread through Control.Invoke;
        /// each shape matches one Do* method below.
        /// </summary>
        public delegate void IntInvoker(int val);
        public delegate void StringInvoker(string txt);
        public delegate void RangeInvoker(int minimum, int maximum);
        public delegate void VoidInvoker();

        #endregion

        #region Construction

        public MailMergeView()
        {
            InitializeComponent();

            //Column click sort
            listView1Sorter = new Components.ListViewContactSorter();
            // The recipient list starts sorted ascending by column 1, the second header column
            // that DisplayContactFilter creates.
            listView1Sorter.Order = SortOrder.Ascending;
            listView1Sorter.SortColumn = 1;
            this.listViewRecipients.ListViewItemSorter = listView1Sorter;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the source type for the template: MS Word, Text editor
        /// </summary>
        public TemplateSourceTypes TemplateSourceType
        {
            get
            {
                // If no entry is selected, SelectedIndex is -1 and the cast yields a value that
                // matches neither enum member, so the switch statements below do nothing.
                return (TemplateSourceTypes)comboBoxSourceType.SelectedIndex;
            }
            set
            {
                // Setting the index raises comboBoxSourceType_SelectedIndexChanged when the value
                // changes, and that handler clears the file name and resets the template text.
                comboBoxSourceType.SelectedIndex = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the template file which is used to maintain a serial letter / e-mail.
        /// </summary>
        public string TemplateFileName
        {
            get
            {
                // The template path lives only in the label text; there is no separate field for
                // it.
                return labelTemplateFileName.Text;
            }
            set
            {
                labelTemplateFileName.Text = value;
            }
        }

        /// <summary>
        /// Returns the list of recipients which are currently selected
        /// </summary>
        public List<Contact> CheckedRecipients
        {
            get
            {
                // Each checked row carries its Contact in Tag, which DisplayContactFilter sets.
                // The list follows CheckedItems order, so it reflects the current sort.
                List<Contact> recipients = new List<Contact>(listViewRecipients.CheckedItems.Count);

                foreach (ListViewItem item in listViewRecipients.CheckedItems)
                {
                    recipients.Add((Contact)item.Tag);
                }

                return recipients;
            }
        }

        /// <summary>
        /// Gets if the template info is okay.
        /// </summary>
        public bool TemplateStepValid
        {
            get
            {
                // All three conditions must hold: the editor has at least one line, a Word
                // template has a file name, and the subject is not empty. In the editor mode an
                // empty file name is allowed.
                if (richTextBoxTemplate.Lines.Length == 0
                    || ((TemplateSourceType == TemplateSourceTypes.MS_Word)
                        && TemplateFileName == "")
                    || textBoxSubject.Text == "")
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets if the selected recipients are valid.
        /// </summary>
        public bool RecipientsStepValid
        {
            get
            {
                try
                {
                    // Needs a non-empty list, an enabled link to the recipients step (which tracks
                    // TemplateStepValid), and at least one checked row.
                    if (listViewRecipients.Items.Count > 0
                        && linkLabelGotoRecipients.Enabled
                        && listViewRecipients.CheckedIndices.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a string containig the first 10 recipients which are currently selected.
        /// </summary>
        public string FirstRecipients
        {
            get
            {
                try
                {
                    StringBuilder firstRecipients = new StringBuilder();

                    // Takes at most 10 checked rows. Each adds "First Last, ", so two checked
                    // contacts, Ann Lee and Bo Kim, give "Ann Lee, Bo Kim, " with the trailing
                    // separator.
                    for (int i = 0; i < Math.Min(10, listViewRecipients.CheckedIndices.Count); i++)
                    {
                        Contact recipient = (Contact)listViewRecipients.CheckedItems[i].Tag;
                        firstRecipients.Append(recipient.FirstName).Append(" ").Append(recipient.LastName).Append(", ");
                    }
                    return firstRecipients.ToString();
                }
                catch (System.Exception e)
                {
                    Debug.WriteLogLine(e);
                    // On any error the preview labels show an empty string instead.
                    return "";
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the recipient list from scratch. Columns come from
        /// MsWordInterface.GetHeaderNames, and each matching contact becomes a row already checked,
        /// with its Contact stored in Tag.
        /// </summary>
        private void DisplayContactFilter(ContactFilter filter)
        {
            try
            {
                // Find all contacts to which we have access
                InfoItemCollection allContacts = Model.Instance.GetReadEnabledUsersContacts(Controller.ApplicationSession.ActingUser, "", "", Controller.ProductInfo.EffectiveLicenses);

                // Apply filter
                List<Contact> filteredContacts = filter.FindMatchingContacts(allContacts, Model.Instance);

                // Display filtered contacts
                listViewRecipients.BeginUpdate();
                // Both columns and rows are cleared, so loading a second filter replaces the first
                // result rather than adding to it.
                listViewRecipients.Columns.Clear();
                listViewRecipients.Items.Clear();

                foreach (string name in MsWordInterface.GetHeaderNames())
                {
                    // Every column is 100 pixels wide. The same header order is used below to fill
                    // the cells, which keeps each value under its own header.
                    listViewRecipients.Columns.Add(name, 100);
                }

                foreach (Contact c in filteredContacts)
                {
                    OrderedDictionary data = c.GetContactData(true, true);

                    // The array is sized by the number of contact data entries, but it is filled
                    // in header order; any slots beyond the header count stay null.
                    string[] values = new string[data.Values.Count];

                    int valueCounter = 0;
                    foreach (string fieldName in MsWordInterface.GetHeaderNames())
                    {
                        // Each header name is looked up as a key in the contact's data. A null
                        // value becomes an empty cell, so the row is never short of text for a
                        // known header.
                        object value = ((ContactData)data[fieldName]).Value;

                        if (value != null)
                        {
                            values[valueCounter] = value.ToString();
                        }
                        else
                        {
                            values[valueCounter] = "";
                        }
                        valueCounter++;
                    }

                    ListViewItem row = new ListViewItem(values);
                    row.Tag = c;
                    // Every row from a freshly loaded filter starts checked, so by default all
                    // matching contacts receive the mailing.
                    row.Checked = true;
                    listViewRecipients.Items.Add(row);
                }
                // BeginUpdate and EndUpdate bracket the rebuild so the list repaints once. If an
                // exception is thrown first, it is logged and EndUpdate is skipped.
                listViewRecipients.EndUpdate();
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Asks for a filter file and shows its contacts. The path is kept in
        /// mailingInfo.filterFilename so that a saved profile can reload the same filter later.
        /// </summary>
        private void LoadContactFilter()
        {
            try
            {
                //Select filename
                OpenFileDialog fileDlg = new OpenFileDialog();
                fileDlg.InitialDirectory = Controller.dataBasedir;
                // The first entry in the filter limits the dialog to the .PCF extension; the
                // second shows all files.
                fileDlg.Filter = "ContactFilter (*.PCF)|*.PCF|" + Gartarel.Resources.Strings.ALL_FILES
                                 + " (*.*)|*.*";
                fileDlg.Multiselect = false;

                if (fileDlg.ShowDialog() == DialogResult.OK)
                {
                    //Load Filter
                    ContactFilter filter = ContactFilter.Load(fileDlg.FileName);
                    // The path is stored only after ContactFilter.Load succeeds, because a load
                    // failure jumps to the catch block first.
                    mailingInfo.filterFilename = fileDlg.FileName;

                    DisplayContactFilter(filter);
                }
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        private void PreviewMailing()
        {
            try
            {
                // Dispatches on the template mode. Word previews the merged document as RTF; the
                // editor preview shows plain text for the first checked recipient only.
                switch (TemplateSourceType)
                {
                    case TemplateSourceTypes.MS_Word:
                        PreviewWordMailing();
                        break;
                    case TemplateSourceTypes.TextEditor:
                        PreviewEditorMailing();
                        break;
                }
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        private void PreviewWordMailing()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                bool success;
                MsWordInterface word = new MsWordInterface(out success);
                if (!success)
                {
                    MessageBoxEx.Show("Unable to initialize Microsoft Word. Make sure Microsoft Word 2003 or newer is installed correctly.", "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The same temporary CSV path is used by preview, print and Word e-mail; the path
                // is passed to MsWordInterface along with the checked recipients.
                string tempResult = System.IO.Path.GetTempPath() + "gartarelMailMergeRecipients.csv";

                string doc = word.GetMergeDokumentPreview(TemplateFileName, tempResult, this.CheckedRecipients, 0);

                // The preview box receives the RTF string that Word returns for the merged
                // document.
                this.richTextBoxPreview.Rtf = doc;

                word.QuitWord();

                // The view switches to the preview tab only after a successful merge; an error
                // leaves the user on the recipients tab.
                tabControl1.SelectedTab = tabPagePreview;
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void PreviewEditorMailing()
        {
            try
            {
                // The early return below still runs the finally block, so the cursor is always
                // restored.
                this.Cursor = Cursors.WaitCursor;

                //Preview the first recipient
                if (listViewRecipients.CheckedItems.Count == 0)
                    return;

                // The first entry of CheckedItems follows the current sort order, so re-sorting
                // the list changes which recipient is previewed.
                Contact recipient = (Contact)listViewRecipients.CheckedItems[0].Tag;
                string plainText = GenerateEmailBody(recipient, richTextBoxTemplate.Text);

                richTextBoxPreview.Text = plainText;

                tabControl1.SelectedTab = tabPagePreview;
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Generates the email body based on the template plain text and the recipient contact
        /// </summary>
        /// <param name="contact">The recipient contact.</param>
        /// <param name="plainText">The the template plaintext which contains fieldname placeholders.</param>
        private string GenerateEmailBody(Contact contact, string plainText)
        {
            // Placeholder opening sign is "{". Placeholders are assumed to have no
            // "}" in their name.
            try
            {
                // Scans left to right and rebuilds plainText in place whenever it meets a '{'.
                // Example: for "Hi {FirstName}!" with i = 3 the closing brace is at 13, so the
                // placeholder is Substring(4, 9) = "FirstName". If the contact data holds that key
                // with value "Ann", the text becomes "Hi Ann!".
                for (int i = 0; i < plainText.Length; i++)
                {
                    if (plainText[i] == '{')
                    {
                        int placeHolderEnd = plainText.IndexOf("}", i);
                        if (placeHolderEnd < 0)
                        {
                            // An opening brace with no closing brace after it ends processing; the
                            // rest of the text, including that brace, is kept verbatim.
                            break;
                        }
                        // This count includes the opening brace but not the closing one, which is
                        // why the field-name substring below uses count - 1 characters.
                        int placeHolderCharCount = placeHolderEnd - i;

                        //First part
                        string newPlainText1 = plainText.Substring(0, i);
                        // Last part
                        string newPlainText2 = plainText.Substring(placeHolderEnd + 1);
                        // Field name
                        string placeholder = plainText.Substring(i + 1, placeHolderCharCount - 1);

                        ContactData contactData = null;

                        //Handle special Placeholders like {AutoSalutation***}
                        if (placeholder == "AutoSalutationDeOfficial")
                        {
                            // The four AutoSalutation names are checked before the contact fields,
                            // so they win over any contact field with the same name. Their values
                            // come from Contact properties, not from GetContactData.
                            plainText = newPlainText1
                                        + contact.AutoSalutationDeOfficial
                                        + newPlainText2;
                        }
                        else if (placeholder == "AutoSalutationDePersonal")
                        {
                            plainText = newPlainText1
                                        + contact.AutoSalutationDePersonal
                                        + newPlainText2;
                        }
                        else if (placeholder == "AutoSalutationEnOfficial")
                        {
                            plainText = newPlainText1
                                        + contact.AutoSalutationEnOfficial
                                        + newPlainText2;
                        }
                        else if (placeholder == "AutoSalutationEnPersonal")
                        {
                            plainText = newPlainText1
                                        + contact.AutoSalutationEnPersonal + newPlainText2;
                        }

                        //Try to get the field value from the contact
                        else if (contact.GetContactData(true, true).Contains(placeholder))
                        {
                            // GetContactData is called a second time here to read the value; the
                            // keys are the same names that the variable field menu inserts between
                            // braces.
                            contactData = (ContactData)contact.GetContactData(true, true)[placeholder];
                            plainText = newPlainText1
                                        + contactData.Value + newPlainText2;
                        }
                        else
                        {
                            // A placeholder that matches neither a salutation nor a contact field
                            // is removed, braces and all.
                            plainText = newPlainText1 + newPlainText2;
                        }

                        //If a value has been returned, move index until the end of the value
                        //Required to avoid processing the inserted values with this loop
                        if (contactData != null && contactData.Value != null)
                        {
                            // Worked number: after "Hi Ann!" is built, i goes from 3 to 3 + 3 - 1
                            // = 5, and the loop's i++ then moves to index 6, the '!' just past
                            // "Ann". Only contact fields advance i this way; salutation values
                            // leave it unchanged.
                            i += contactData.Value.ToString().Length - 1;
                        }
                    }
                }

                return plainText;
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
                // Any exception gives an empty body, and the mail is still sent with that empty
                // body.
                return "";
            }
        }

        /// <summary>
        /// Prints the mailing for the currently selected recipients via Word mail merge
        /// </summary>
        /// <remarks>WORD only! Never used by the TextEditor</remarks>
        private void PrintMailing()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                //Create temporary export file to be used by mailmerge (word format)
                //Do Word Mailmerge
                bool success;
                MsWordInterface word = new MsWordInterface(out success);
                if (!success)
                {
                    MessageBoxEx.Show("Unable to initialize Microsoft Word. Make sure Microsoft Word 2003 or newer is installed correctly.", "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                string tempResult = System.IO.Path.GetTempPath() + "gartarelMailMergeRecipients.csv";

                // Word merges the template with the checked recipients, written via the temporary
                // CSV, and sends the result straight to the printer.
                word.MergeDokumentToPrinter(TemplateFileName, tempResult, this.CheckedRecipients);

                word.QuitWord();
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void EmailMailing()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The wait cursor is reset in the finally block as soon as the editor path has
                // queued its worker, not when sending finishes.
                switch (TemplateSourceType)
                {
                    case TemplateSourceTypes.MS_Word:
                        EmailWordMailing();
                        break;
                    case TemplateSourceTypes.TextEditor:
                        EmailEditorMailing();
                        break;
                }
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void EmailEditorMailing()
        {
            try
            {
                //Store mailing info
                mailingInfo.subject = textBoxSubject.Text;
                // Subject, template and address choice are copied into mailingInfo on the UI
                // thread because the worker thread reads only mailingInfo, never the controls.
                mailingInfo.templateText = richTextBoxTemplate.Text;
                // Index 0, 1 or 2 selects Email1, Email2 or Email3 in DoEmailEditorMailing.
                mailingInfo.emailAddressIndex = comboBoxRecipientFiled.SelectedIndex;

                //Get Recipients Contact list
                mailingInfo.recipients.Clear();

                // The recipient list is rebuilt from the currently checked rows, in display order,
                // before the worker starts.
                for (int index = 0; index < listViewRecipients.CheckedItems.Count; index++)
                {
                    ListViewItem item = listViewRecipients.CheckedItems[index];
                    Contact contact = (Contact)item.Tag;
                    mailingInfo.recipients.Add(contact);
                }

                // start thread
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DoEmailEditorMailing));
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }

        }

        /// <summary>
        /// Runs on a thread-pool thread. Every UI update goes through the IProgressCallback members
        /// on this form, which Invoke onto the UI thread; the loop stops on cancel or on the first
        /// failed send.
        /// </summary>
        private void DoEmailEditorMailing(object status)
        {
            // Calling through the interface keeps the progress reporting in one place; these calls
            // land on the public methods below.
            IProgressCallback progress = this;

            try
            {
                //Controls the progress bar
                progress.Begin(0, mailingInfo.recipients.Count);

                //Send email to each resipient until either all are processed or the operations is cancelled
                int index = 0;
                // Begin resets canceled to false, so a cancel clicked before this point is
                // ignored; cancellation is checked before each recipient and again after each sent
                // mail.
                foreach (Contact contact in mailingInfo.recipients)
                {
                    if (progress.IsAborting)
                    {
                        SetText(Gartarel.Resources.Strings.MAIL_SENDING_ABORTED);
                        return;
                    }

                    //Generate email body from template
                    string body = GenerateEmailBody(contact, mailingInfo.templateText);

                    //Prepare email message
                    string emailAddress = contact.Email1Address;
                    //Consider preferred eMail address
                    if (mailingInfo.emailAddressIndex == 1)
                    {
                        // Any index other than 1 or 2, including -1 when nothing is selected,
                        // keeps Email1.
                        emailAddress = contact.Email2Address;
                    }
                    else if (mailingInfo.emailAddressIndex == 2)
                    {
                        emailAddress = contact.Email3Address;
                    }

                    //Just sed email to the 1st email address or the selected one. Ignore if not a valid email address.
                    if (!String.IsNullOrEmpty(emailAddress))
                    {
                        //Send Email
                        MailMessage m = new MailMessage();
                        // Contacts whose chosen address is null or empty are skipped without a
                        // message and without advancing the progress index.
                        m.To.Add(emailAddress);
                        m.Body = body;
                        m.Subject = mailingInfo.subject;

                        //Send Mail with Default SMTP settings
                        bool success = Model.Instance.SendMailFromActingUser(m,
                                                            Controller.ConfigGlobal.SmtpSettingsValid,
                                                            Controller.ConfigLocal.CurrentCulture,
                                                            Controller.ConfigGlobal.SmtpHost,
                                                            Controller.ConfigGlobal.SmtpAccount,
                                                            Controller.ConfigGlobal.SmtpPassword);
                        // One failed send ends the whole run, with the aborted text shown. Mails
                        // already sent stay sent, and End is not called, so the bar stays where it
                        // was.
                        if (!success)
                        {
                            SetText(Gartarel.Resources.Strings.MAIL_SENDING_ABORTED);
                            return;
                        }

                        // The index is stepped before it is incremented, so the first sent mail
                        // moves the bar to 0 and the n-th to n - 1. End then fills the bar to the
                        // maximum, which is the recipient count including skipped contacts.
                        progress.StepTo(index);
                        progress.SetText(contact.ToString());

                        if (progress.IsAborting)
                        {
                            SetText(Gartarel.Resources.Strings.MAIL_SENDING_ABORTED);
                            return;
                        }
                        index++;
                    }
                }

                // Reached only when every recipient was processed without cancel or failure.
                progress.SetText(Gartarel.Resources.Strings.MAIL_SENDING_FINISHED);
                progress.End();
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }

        }

        /// <summary>
        /// Sends the mailing for the currently selected recipients as e-mail via Word mail merge
        /// </summary>
        /// <remarks>WORD only! Never used by the TextEditor</remarks>
        private void EmailWordMailing()
        {
            try
            {
                //Create temporary export file to be used by mailmerge (word format)
                //Do Word Mailmerge
                bool success;
                MsWordInterface word = new MsWordInterface(out success);

                if (!success)
                {
                    MessageBoxEx.Show("Unable to initialize Microsoft Word. Make sure Microsoft Word 2003 or newer is installed correctly.", "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                MailMergeEmailInfo emailInfoDialog = new MailMergeEmailInfo();
                // Word is quit after the dialog closes, whether it is confirmed or cancelled.
                if (emailInfoDialog.ShowDialog() == DialogResult.OK)
                {
                    string tempResult = System.IO.Path.GetTempPath() + "gartarelMailMergeRecipients.csv";

                    // The subject, format and recipient field come from the dialog here, not from
                    // textBoxSubject or comboBoxRecipientFiled.
                    word.MergeDokumentToEmail(TemplateFileName, tempResult, this.CheckedRecipients,
                        emailInfoDialog.EmailFormat, emailInfoDialog.Subject, emailInfoDialog.RecipientField);
                }
                word.QuitWord();
            }
            catch (System.Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Replaces the template with a fixed RTF notice built from the FREE_RESTR_MAIL resource
        /// strings. It then disables both the editor and its field toolbar; later code re-enables
        /// only the toolbar.
        /// </summary>
        private void ResetTemplateText()
        {
            richTextBoxTemplate.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}{\\f1\\fnil\\fcharset0 Microsoft Sans Serif;}}{\\colortbl ;\\red237\\green28\\blue36;}\\viewkind4\\uc1\\pard\\cf1\\fs28\\par\\par\\par\\par "
            + Gartarel.Resources.Strings.FREE_RESTR_MAIL1
            + " Gartarel Professional\\cf0 \\par \\par "
            + Gartarel.Resources.Strings.FREE_RESTR_MAIL2
            + "\\f1\\fs17\\par}";

            // With the editor disabled, the user cannot type into the template until something
            // sets Enabled again.
            this.richTextBoxTemplate.Enabled = false;
            this.toolStripEditor.Enabled = false;
        }

        private void MailMergeView_Load(Object sender, EventArgs e)
        {
            // Selecting the editor mode raises comboBoxSourceType_SelectedIndexChanged, which
            // resets the template and sets the editor mode's control states.
            comboBoxSourceType.SelectedIndex = (int)TemplateSourceTypes.TextEditor;

            //Select preferred email addess
            comboBoxRecipientFiled.SelectedIndex = 0; // email1Address

            //Update fields with the access ones
            foreach (string fieldName in MsWordInterface.GetHeaderNames())
            {
                // One menu entry per header name, labelled "{name}". Clicking it inserts exactly
                // the placeholder form that GenerateEmailBody looks up in the contact data.
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = "{" + fieldName + "}";
                item.Click += this.EnterFieldItemKlick;
                this.variableFieldToolStripMenuItem.DropDownItems.Add(item);
            }

            //Display acting user email for information
            labelFrom.Text = Controller.ApplicationSession.ActingUser.Email
                             + " " + Gartarel.Resources.Strings.ACTING_USER_EMAIL;
        }
        #endregion

        #region UI-Events

        private void EnterFieldItemKlick(Object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem itemClicked = (ToolStripMenuItem)sender;
                // The menu text replaces the current selection, or is inserted at the caret when
                // nothing is selected. This shared handler serves both the designer salutation
                // items and the generated field items.
                richTextBoxTemplate.SelectedText = itemClicked.Text;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void EnterAutoSalutation(Object sender, EventArgs e)
        {
            try
            {
                // Each of the four automatic items inserts the matching special placeholder that
                // GenerateEmailBody resolves. The items without a suffix give the English forms
                // and the items with suffix 1 give the German forms; any other sender inserts
                // nothing.
                ToolStripMenuItem itemClicked = sender as ToolStripMenuItem;

                if (itemClicked == automaticOfficialToolStripMenuItem)
                {
                    richTextBoxTemplate.SelectedText = "{AutoSalutationEnOfficial}";
                }
                else if (itemClicked == automaticPersonalToolStripMenuItem)
                {
                    richTextBoxTemplate.SelectedText = "{AutoSalutationEnPersonal}";
                }
                else if (itemClicked == automaticOfficialToolStripMenuItem1)
                {
                    richTextBoxTemplate.SelectedText = "{AutoSalutationDeOfficial}";
                }
                else if (itemClicked == automaticPersonalToolStripMenuItem1)
                {
                    richTextBoxTemplate.SelectedText = "{AutoSalutationDePersonal}";
                }
            }
            catch (System.Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
   
        private void comboBoxSourceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //Reset everything (except the Open file open)
                this.TemplateFileName = "";
                // Switching modes always discards the current template text and file name.
                // ResetTemplateText also disables the editor, and the switch then sets read-only
                // state and toolbar state per mode.
                ResetTemplateText();

                switch (TemplateSourceType)
                {
                    case TemplateSourceTypes.MS_Word:
                        // In Word mode the template is chosen by file, so the open button and
                        // file-name label are shown and the editor toolbar is off.
                        buttonOpenSource.Enabled = true;
                        labelTemplateFileName.Visible = true;
                        richTextBoxTemplate.ReadOnly = true;
                        toolStripEditor.Enabled = false;
                        break;
                    case TemplateSourceTypes.TextEditor:
                        buttonOpenSource.Enabled = false;
                        labelTemplateFileName.Visible = false;
                        richTextBoxTemplate.ReadOnly = false;
                        toolStripEditor.Enabled = true;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        private void buttonOpenSource_Click(object sender, EventArgs e)
        {

            bool success;
            // Word is started before the file dialog opens, so a missing Word installation is
            // reported before the user picks a file. Word is quit whether or not a file was
            // chosen.
            MsWordInterface owner = new MsWordInterface(out success);
            if (!success)
            {
                MessageBoxEx.Show("Unable to initialize Microsoft Word. Make sure Microsoft Word 2003 or newer is installed correctly.", "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            OpenFileDialog fileDlg = new OpenFileDialog();

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                // Setting the name does not fire a TextChanged handler here, so
                // linkLabelGotoRecipients is updated only when ResetTemplateText changes the
                // template text.
                TemplateFileName = fileDlg.FileName;
                owner.GetTemplateAsRtf(TemplateFileName);
                ResetTemplateText();
            }

            owner.QuitWord();
        }

        private void linkLabelGotoRecipients_Click(object sender, EventArgs e)
        {
            try
            {
                // The recipients step opens only when the acting user's address is a valid e-mail
                // address, since editor mailings are sent from that account.
                if (EmailModule.Utility.IsValidEmail(Controller.ApplicationSession.ActingUser.Email))
                {
                    tabControl1.SelectedTab = tabPageRecipients;
                }
                else
                {
                    MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_NO_USER_EMAIL, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void richTextBoxTemplate_TextChanged(object sender, EventArgs e)
        {
            // This handler and the subject handler re-evaluate the template step on every
            // keystroke; the change to Enabled then feeds linkLabelGotoRecipients_EnabledChanged.
            this.linkLabelGotoRecipients.Enabled = TemplateStepValid;
        }

        private void textBoxSubject_TextChanged(object sender, EventArgs e)
        {
            this.linkLabelGotoRecipients.Enabled = TemplateStepValid;
        }

        private void listViewRecipients_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Each check or uncheck re-evaluates the recipients step, and the change to Enabled
            // flows on to the send and print links.
            this.linkLabelPreviewMailing.Enabled = RecipientsStepValid;
        }

        private void linkLabelSelectAll_Click(object sender, EventArgs e)
        {
            listViewRecipients.BeginUpdate();
            for (int i = 0; i < listViewRecipients.Items.Count; i++)
            {
                // Each Checked change raises ItemChecked, so RecipientsStepValid is re-evaluated
                // per row; BeginUpdate only defers repainting.
                listViewRecipients.Items[i].Checked = true;
            }
            listViewRecipients.EndUpdate();
        }

        /// <summary>
        /// Unchecks every row, the counterpart of linkLabelSelectAll_Click; with nothing checked
        /// the preview link is disabled through ItemChecked.
        /// </summary>
        private void linkLabel1_Click(object sender, EventArgs e)
        {
            try
            {
                listViewRecipients.BeginUpdate();
                for (int i = 0; i < listViewRecipients.Items.Count; i++)
                {
                    listViewRecipients.Items[i].Checked = false;
                }
                listViewRecipients.EndUpdate();
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void linkLabelOpenFilterFile_Click(object sender, EventArgs e)
        {
            try
            {
                //Open filter file and list recipients
                LoadContactFilter();

                // The count and the first-names label are refreshed here and again when the
                // preview tab is selected, so both reflect the latest checks.
                labelRecipientsCount.Text = listViewRecipients.CheckedItems.Count + Gartarel.Resources.Strings.MSG_RECIPIENTS_SELECTED;
                this.linkLabelPreviewMailing.Enabled = RecipientsStepValid;
                this.labelFirstSelectedRecipients.Text = FirstRecipients;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Preview the mailing and see the results by switching to the preview tabpage
        /// </summary>
        private void linkLabelPreviewMailing_Click(object sender, EventArgs e)
        {
            PreviewMailing();
        }

        /// <summary>
        /// Shows the help panel for the chosen tab by raising it above its sibling panels in
        /// z-order; the preview tab also refreshes its recipient summary.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                //Display help box on every step
                if (tabControl1.SelectedTab == tabPageTemplate)
                {
                    borderPanelHelp1.BringToFront();
                }
                else if (tabControl1.SelectedTab == tabPageRecipients)
                {
                    borderPanelHelp2.BringToFront();
                }
                else if (tabControl1.SelectedTab == tabPagePreview)
                {
                    borderPanelHelp3.BringToFront();
                    labelRecipientsCount.Text = listViewRecipients.CheckedItems.Count + Gartarel.Resources.Strings.MSG_RECIPIENTS_SELECTED;
                    this.labelFirstSelectedRecipients.Text = FirstRecipients;
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void listViewRecipients_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                // Clicking the current sort column flips the order. Clicking another column sorts
                // it ascending. For example, clicking column 1 twice from the start gives
                // descending order.
                if (e.Column == listView1Sorter.SortColumn)
                {
                    if (listView1Sorter.Order == SortOrder.Ascending)
                    {
                        listView1Sorter.Order = SortOrder.Descending;
                    }
                    else
                    {
                        listView1Sorter.Order = SortOrder.Ascending;
                    }
                }
                else
                {
                    listView1Sorter.SortColumn = e.Column;
                    listView1Sorter.Order = SortOrder.Ascending;
                }
                listViewRecipients.Sort();
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void linkLabelPreviewMailing_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                // Enabling preview while linkLabelGotoRecipients is enabled enables
                // sending as well.
                if (linkLabelPreviewMailing.Enabled && linkLabelGotoRecipients.Enabled)
                {
                    linkLabelSendAsMailNow.Enabled = true;

                    if (this.TemplateSourceType == TemplateSourceTypes.MS_Word)
                    {
                        linkLabelPrintNow.Enabled = true;
                    }
                }
                else
                {
                    linkLabelSendAsMailNow.Enabled = false;
                    linkLabelPrintNow.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        private void linkLabelGotoRecipients_EnabledChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rule as linkLabelPreviewMailing_EnabledChanged. It is repeated here because
                // either link changing state can unlock or lock the send and print links.
                if (linkLabelPreviewMailing.Enabled && linkLabelGotoRecipients.Enabled)
                {
                    linkLabelSendAsMailNow.Enabled = true;

                    if (this.TemplateSourceType == TemplateSourceTypes.MS_Word)
                    {
                        linkLabelPrintNow.Enabled = true;
                    }
                }
                else
                {
                    linkLabelSendAsMailNow.Enabled = false;
                    linkLabelPrintNow.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the worker thread sees it the next time it reads IsAborting.
            canceled = true;
        }

        private void linkLabelNewContactFilterList_Click(object sender, EventArgs e)
        {
            if (CreateNewContactFilterClicked != null)
            {
                CreateNewContactFilterClicked.Invoke(sender, e);
            }
        }

        #endregion

        #region new file

        /// <summary>
        /// Deletes current content of the mailing dialog
        /// </summary>
        private void neuToolStripButton_Click(object sender, EventArgs e)
        {
            ClearMailing();
        }

        /// <summary>
        /// clears the current mailing
        /// </summary>
        private void ClearMailing()
        {
            // A fresh Mailing drops the stored filter path and recipients, so a later save does
            // not carry over the previous filter.
            this.mailingInfo = new Mailing();
            this.textBoxSubject.Text = "";
            // Emptying the template and the subject raises their TextChanged handlers, which
            // disable the link to the recipients step.
            this.richTextBoxTemplate.Text = "";
            this.richTextBoxPreview.Text = "";
            this.listViewRecipients.Items.Clear();
            this.comboBoxRecipientFiled.SelectedIndex = 0;
            // If the mode was Word, this switch raises the reset handler. If it was already the
            // editor, the index does not change and no reset runs.
            this.comboBoxSourceType.SelectedIndex = (int)TemplateSourceTypes.TextEditor;
            this.canceled = false;
            tabControl1.SelectedTab = tabPageTemplate;
        }

        #endregion

        private void öffnenToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                //Select filename
                OpenFileDialog fileDlg = new OpenFileDialog();
                fileDlg.Filter = "\"Gartarel Mailing Profile\" (*.PMP)|*.PMP|" + Gartarel.Resources.Strings.ALL_FILES
                                 + " (*.*)|*.*";
                fileDlg.Multiselect = false;

                if (fileDlg.ShowDialog() == DialogResult.OK)
                {
                    //Clear all
                    ClearMailing();

                    // The loaded Mailing replaces the fresh one from ClearMailing, so its filter
                    // path and recipients become the shared state.
                    mailingInfo = Mailing.Load(fileDlg.FileName);

                    //Append tempates text
                    this.textBoxSubject.Text = mailingInfo.subject;
                    this.richTextBoxTemplate.Text = mailingInfo.templateText;
                    this.comboBoxRecipientFiled.SelectedIndex = mailingInfo.emailAddressIndex;
                    // ClearMailing has already selected the editor, so this assignment does not
                    // change the index and does not trigger the handler that would overwrite the
                    // loaded template text.
                    this.comboBoxSourceType.SelectedIndex = (int)TemplateSourceTypes.TextEditor;

                    //Load Filter
                    if (File.Exists(mailingInfo.filterFilename))
                    {
                        ContactFilter filter = ContactFilter.Load(mailingInfo.filterFilename);
                        DisplayContactFilter(filter);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        private void speichernToolStripButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            // The default name sits in the data directory, and the .pmp extension is added when
            // the user types a name without one.
            saveDlg.FileName = Controller.dataBasedir + "\\New Mailing";
            saveDlg.DefaultExt = ".pmp";
            saveDlg.AddExtension = true;

            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                mailingInfo.subject = textBoxSubject.Text;
                mailingInfo.templateText = richTextBoxTemplate.Text;
                mailingInfo.emailAddressIndex = comboBoxRecipientFiled.SelectedIndex;
                // The filter path and recipient list saved here are whatever mailingInfo last
                // held, from the last filter load, profile open or send.
                mailingInfo.Save(saveDlg.FileName);
            }

        }

        private void linkLabelPrintNow_Click(object sender, EventArgs e)
        {
            PrintMailing();
        }



        private void linkLabelSendAsMailNow_Click(object sender, EventArgs e)
        {
            EmailMailing();
        }

        #region Implementation of IProgress
        /// <summary>
        /// Called from the worker thread. Invoke blocks it until the UI thread has reset the bar
        /// and applied the range.
        /// </summary>
        public void Begin(int minimum, int maximum)
        {
            RangeInvoker s = new RangeInvoker(DoBegin);
            object[] par = { minimum, maximum };

            this.Invoke(s, par);
        }

        private void DoBegin(int minimum, int maximum)
        {
            // Order matters: the value is cleared and canceled reset before the new range is
            // applied, and DoSetRange then puts the value at the new minimum.
            DoBegin();
            DoSetRange(minimum, maximum);
        }

        private void DoBegin()
        {
            this.progressBarMerging.Value = 0;
            canceled = false;
        }

        public void Begin()
        {
            VoidInvoker s = new VoidInvoker(DoBegin);
            this.Invoke(s);
        }

        public void SetRange(int minimum, int maximum)
        {
            RangeInvoker s = new RangeInvoker(DoSetRange);
            object[] par = { minimum, maximum };

            this.Invoke(s, par);
        }

        private void DoSetRange(int minimum, int maximum)
        {
            this.progressBarMerging.Minimum = minimum;
            this.progressBarMerging.Maximum = maximum;
            // The value is set after Minimum and Maximum so it always lies inside the new range.
            this.progressBarMerging.Value = minimum;
        }

        public void SetText(string text)
        {
            StringInvoker s = new StringInvoker(DoSetText);
            object[] par = { text };

            // The text is marshalled to labelCurrentTask on the UI thread; DoEmailEditorMailing
            // uses it for each contact name and for the finished or aborted message.
            this.Invoke(s, par);
        }

        private void DoSetText(string text)
        {
            this.labelCurrentTask.Text = text;
        }

        public void StepTo(int val)
        {
            IntInvoker s = new IntInvoker(DoStepTo);
            object[] par = { val };

            this.Invoke(s, par);
        }

        private void DoStepTo(int val)
        {
            // The value must lie between the bar's Minimum and Maximum. DoEmailEditorMailing keeps
            // within that range because its index never exceeds the recipient count.
            this.progressBarMerging.Value = val;
        }

        public void Increment(int val)
        {
            IntInvoker s = new IntInvoker(DoIncrement);
            object[] par = { val };

            this.Invoke(s, par);
        }

        private void DoIncrement(int val)
        {
            // Adds to the current value rather than setting it, unlike StepTo.
            this.progressBarMerging.Value += val;
        }

        public bool IsAborting
        {
            get
            {
                try
                {
                    // Reads the flag directly without Invoke, so the worker can poll it without
                    // waiting on the UI thread.
                    return canceled;
                }
                catch (System.Exception e)
                {
                    Debug.WriteLogLine(e);
                    return canceled;
                }
            }
        }

        public void End()
        {
            VoidInvoker s = new VoidInvoker(DoEnd);
            this.Invoke(s);
        }

        private void DoEnd()
        {
            // Fills the bar completely, even when some recipients were skipped for having no
            // address.
            this.progressBarMerging.Value = this.progressBarMerging.Maximum;
        }
        #endregion
    }
}
