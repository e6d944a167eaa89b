/*
 * Lets the user type email addresses into a text box and offers matching contacts in a popup list
 * placed below it. Each text change finds the word around the caret, asks the shared contact store
 * for matches and fills the list. Tab, Return or a click replaces that word with the chosen
 * contact's address. The key, click, text-change and store-on-leave handlers do nothing until
 * StartWorking clears the initialising flag, so the host must call it after setting any starting
 * text. On leaving the text box, valid typed addresses not yet in the contacts are added, and the
 * text may instead hold a bracketed tag naming a stored address list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Drawing;
using System.IO;
using UIControls;

namespace EmailModule
{
    /// <summary>
    /// Control for easy aotocompleting
    /// </summary>
    public class EmailAddressEdit3000 : XtraUserControl
    {

        /// <summary>
        /// Raised at the end of textEdit1_TextChanged, and only when a word was found around the
        /// caret.
        /// </summary>
        public event EventHandler ContentChanged;
        /// <summary>
        /// Raised when Tab is pressed with no suggestion selected, so the host can move on to its
        /// next field.
        /// </summary>
        public event EventHandler ActivateNextRequested;

        private System.ComponentModel.IContainer components = null;
        private UIControls.TabTextBox textEdit1;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private DevExpress.XtraEditors.ListBoxControl listBoxControl1;

        /// <summary>
        /// Starts true so that text changes and keys arriving while the host sets the control up
        /// are ignored; StartWorking sets it false and nothing sets it back.
        /// </summary>
        private bool initialising = true;

        /// <summary>
        /// Ctor
        /// </summary>
        public EmailAddressEdit3000()
        {
            // Must run before the handlers below are attached, because it creates the controls
            // they hang on; it also wires TextChanged and the second Leave handler itself.
            InitializeComponent();

            ParentChanged += new EventHandler(EmailAddressEdit3000_ParentChanged);
            textEdit1.Leave += new EventHandler(textEdit1_Leave);
            textEdit1.KeyDown += new KeyEventHandler(textEdit1_KeyDown);
            listBoxControl1.KeyDown += new KeyEventHandler(listBoxControl1_KeyDown);
            listBoxControl1.Click += new EventHandler(listBoxControl1_Click);
        }

        /// <summary>
        /// Access to the selected Contact (Address)
        /// </summary>
        private EmailContact ListSelectedContact
        {
            get
            {
                // A selection only counts while the popup is shown, so an entry left selected in a
                // hidden list is not completed by Tab or Return; the as-cast yields null for any
                // item that is not an EmailContact.
                if (popupContainerControl1.Visible && listBoxControl1.SelectedValue != null)
                {
                    return listBoxControl1.SelectedValue as EmailContact;
                }
                else { return null; }
            }
        }


        /// <summary>
        /// The same three separators are kept as strings for Split in Addresses and as chars for
        /// IndexOfAny in GetWordUnderCursor; both arrays must stay in step.
        /// </summary>
        private string[] divider = { " ", ";", "," };
        private char[] dividerAsChar = { ' ', ';', ',' };

        /// <summary>
        /// Gets the currently selected (?) Word
        /// </summary>
        /// <param name="start">Startpos of word</param>
        /// <param name="end">endpos of word</param>
        /// <returns>The word under the cursors position</returns>
        private string GetWordUnderCursor(out int start, out int end)
        {
            try
            {
                int startpos = 0;
                string sub = textEdit1.Text.Substring(0, textEdit1.SelectionStart);
                if (sub.LastIndexOfAny(dividerAsChar) > 0)
                {
                    startpos = sub.LastIndexOfAny(dividerAsChar) + 1;
                }

                int endpos = textEdit1.Text.Length;
                string sub2 = textEdit1.Text.Substring(textEdit1.SelectionStart);
                // When a separator follows the caret, the end is turned from an offset in sub2
                // into a position in the full text by adding the caret position.
                if (sub2.IndexOfAny(dividerAsChar) > 0)
                {
                    endpos = textEdit1.SelectionStart + sub2.IndexOfAny(dividerAsChar);
                }
                else
                {
                    endpos = sub.Length;
                }

                start = startpos;
                end = endpos;
                // Returns the text between the two positions, with start and end reported to the
                // caller so CompleteAddress can replace exactly that span.
                return textEdit1.Text.Substring(startpos, endpos - startpos);
            }
            catch { start = 0; end = 0; return null; }
        }

        /// <summary>
        /// Completes the currently typed address
        /// </summary>
        /// <param name="fullAddress">complete address-string</param>
        private void CompleteAddress(string fullAddress)
        {
            int start, end;
            string word = GetWordUnderCursor(out start, out end);

            if (word != null)
            {
                string fullText = textEdit1.Text.Remove(start, end - start);
                fullText = fullText.Insert(start, fullAddress);

                // Assigning Text raises TextChanged, which looks up matches for the new word and
                // may show the popup again; this is why every caller follows with CloseList.
                textEdit1.Text = fullText;
                textEdit1.SelectionStart = start + fullAddress.Length;
            }
        }

        /// <summary>
        /// Closes up the EMail-Information-Display
        /// </summary>
        public void CloseList()
        {
            if (popupContainerControl1.Visible)
            {
                popupContainerControl1.Hide();
            }
        }

        /// <summary>
        /// Event handler for key pressing on text editor
        /// </summary>
        /// <param name="sender">Sends info that causes event e</param>
        /// <param name="e">Event that is checked for the pressed key</param>
        private void textEdit1_KeyDown(object sender, KeyEventArgs e)
        { 
            if (initialising)
                return;

            // Tab accepts the selected suggestion when there is one; with none it asks the host to
            // move to the next field instead.
            if (e.KeyCode == Keys.Tab)
            {
                if (ListSelectedContact != null)
                {
                    CompleteAddress(ListSelectedContact.Address);
                    CloseList();    
                }
                else
                {
                    if (ActivateNextRequested != null)
                    {
                        ActivateNextRequested(this, new EventArgs());
                    }
                }
            }
            else
            {
                if (e.KeyCode == Keys.Return)
                {
                    // Return only acts when a suggestion is selected; otherwise it falls through
                    // to the text box.
                    if (ListSelectedContact != null)
                    {
                        CompleteAddress(ListSelectedContact.Address);
                        CloseList();
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.Escape)
                    {
                        CloseList(); 
                    }
                    else
                    {
                        if (e.KeyCode == Keys.Down)
                        {
                            // Arrow keys move the list selection while focus stays in the text
                            // box; setting Handled keeps the text box from also acting on the key.
                            listBoxControl1.SelectedIndex++;
                            e.Handled = true; 
                        }
                        else
                        {
                            if (e.KeyCode == Keys.Up)
                            {
                                listBoxControl1.SelectedIndex--;
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for mouse pressing on email-display
        /// </summary>
        /// <param name="sender">Sends info that causes event e</param>
        /// <param name="e">Event arguments</param>
        private void listBoxControl1_Click(object sender, EventArgs e)
        {
            if (initialising)
                return;

            // A click completes the address in the same way as Return, then hides the list.
            if (ListSelectedContact != null)
            {
                CompleteAddress(ListSelectedContact.Address);
                CloseList();
            }
        }

        /// <summary>
        /// Event handler for key press in email-display
        /// </summary>
        /// <param name="sender">Sends info that causes event e</param>
        /// <param name="e">Event that is checked for the pressed key</param>
        private void listBoxControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (initialising)
                return;

            // Return and Escape are handled here too for when focus has moved into the list
            // itself.
            if (e.KeyCode == Keys.Return)
            {
                if (ListSelectedContact != null)
                {
                    CompleteAddress(ListSelectedContact.Address);
                    CloseList();
                }
            }
            else
            {
                if (e.KeyCode == Keys.Escape)
                {
                    CloseList();
                } 
            }
        }

        /// <summary>
        /// Moves the email-display to the new parent
        /// </summary>
        /// <param name="sender">Sends info that causes event e</param>
        /// <param name="e">Event arguments</param>
        private void EmailAddressEdit3000_ParentChanged(object sender, EventArgs e)
        {
            // The popup becomes a child of this control's parent, which is the coordinate space
            // TextChanged uses when it places the popup; a null parent leaves it where it was.
            if (Parent != null)
            {
                popupContainerControl1.Parent = Parent;
            }
        }

        /// <summary>
        /// Event discovery for text in text editor.
        /// </summary>
        /// <param name="sender">Sends info that causes event e</param>
        /// <param name="e">Event discovered that changed text</param>
        private void textEdit1_TextChanged(object sender, System.EventArgs e)
        {
            if (initialising)
                return;

            TextEdit textEdit = (TextEdit)sender;
            int start, end;
            string word = GetWordUnderCursor(out start, out end);

            if (word != null)
            {
                // The list of matches becomes the data source below, so an empty result hides the
                // popup instead of showing an empty list.
                List<EmailContact> list = EmailApp.Instance.EmailContacts.GetMatching(word);

                if (list.Count > 0)
                {
                    if (popupContainerControl1.Visible == false)
                    {
                        // Size is set only when the popup opens: as wide as the text box and ten
                        // font lines tall.
                        popupContainerControl1.Size = new Size(textEdit1.Width, Font.Height * 10);
                        popupContainerControl1.Show();
                    }

                    Point point = textEdit1.PointToScreen(textEdit1.Location); // Get textbox screen location 
                    point.Offset(0, textEdit1.Height + 1); // Move it under the textbox 
                    // The position is recomputed on every text change while matches exist.
                    popupContainerControl1.Location = this.Parent.PointToClient(point);

                    popupContainerControl1.BringToFront(); 
                    // Replacing DataSource refreshes the entries shown with the new matches.
                    listBoxControl1.DataSource = list;

                }
                else
                {
                    popupContainerControl1.Hide();
                }

            }
            else
            {
                // With no word the popup is hidden and the method returns without raising
                // ContentChanged.
                CloseList();
                return;
            }
            // call textchanged event
            if (ContentChanged != null)
            {
                ContentChanged(this, new EventArgs());
            }



        }

        /// <summary>
        /// Event handler for text leave, adds unknown addresses to the contacts
        /// </summary>
        /// <param name="sender">Sends info that causes event e</param>
        /// <param name="e">Event arguments</param>
        private void textEdit1_Leave(object sender, EventArgs e)
        {

            if (initialising)
                return;

            // Only addresses that pass Utility.IsValidEmail through Addresses are considered, so a
            // partly typed word is not stored.
            foreach (string s in Addresses)
            {
                if (!EmailApp.Instance.EmailContacts.Contains(s))
                {
                    EmailApp.Instance.EmailContacts.Add(s);
                }
            }
        }

        /// <summary>
        /// List of validated addresses
        /// </summary>
        public List<string> Addresses
        {
            get
            {
                string[] splits = textEdit1.Text.Split(divider, StringSplitOptions.RemoveEmptyEntries);
                List<string> finalList = new List<string>();
                foreach (string str in splits)
                {
                    if (Utility.IsValidEmail(str))
                    {
                        finalList.Add(str);
                    }
                }
                return finalList;
            }
        }

        /// <summary>
        /// Validated Addresslist (the List[: param(?)])
        /// </summary>
        public EmailAddressList AddressList
        {
            get
            {
                try
                {
                    // Matches a tag like "[List:Team]" or "[Liste:Team]"; the name is everything
                    // after the first colon up to the last character, so "[List:Team]" gives
                    // "Team", which is then looked up among the stored lists. Any exception,
                    // including from that lookup, gives null.
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("\\[List[e]?:.*\\]");
                    System.Text.RegularExpressions.Match m = null;
                    m = r.Match(textEdit1.Text);
                    if (m.Success)
                    {
                        string alistString = m.Value;
                        int pos = alistString.IndexOf(':');
                        alistString = alistString.Substring(pos + 1);
                        alistString = alistString.Remove(alistString.Length - 1, 1);
                        return getAddressListByName(alistString);
                    }
                    else { return null; }
                }
                catch { return null; }
            }
        }


        /// <summary>
        /// Checks for valid Addresses
        /// </summary>
        public bool ContainsValidAddresses
        {
            get
            {
                // Builds the whole Addresses list on each call just to test its count.
                return Addresses.Count > 0;
            }
        }

        /// <summary>
        /// Checks if the text contains an address list
        /// </summary>
        public bool ContainsList
        {
            get
            {
                // The same pattern as AddressList without anchors, so a tag anywhere in the text
                // counts.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("\\[List[e]?:.*\\]");
                System.Text.RegularExpressions.Match m = r.Match(textEdit1.Text);
                return (m.Success);
            }
        }


        /// <summary>
        /// Method for outside text setting
        /// </summary>
        /// <param name="txt">Thing to set</param>
        internal void SetText(string txt)
        {
            // Raises TextChanged, which is ignored while initialising is still true.
            textEdit1.Text = txt;
        }



        /// <summary>
        /// Emptifies all received texts
        /// </summary>
        internal void ClearText()
        {
            textEdit1.Text = "";
            // Hides the popup directly, whatever the TextChanged lookup for the cleared text did.
            popupContainerControl1.Hide();
        }
        
        /// <summary>
        /// Sets initialise value to false
        /// </summary>
        internal void StartWorking()
        {
            // Call once the host has finished setting the control up; until then key, click, text
            // and store-on-leave handlers return at once.
            initialising = false;

        }
  
        /// <summary>
        /// Method for adding an adress
        /// </summary>
        /// <param name="address">Adress to add</param>
        public void AddAddress(string address)
        {
            string listString = "[" + EmailModule.Res.Strings.STR_ADRESS_LIST;
            if (textEdit1.Text.Contains(listString))
                textEdit1.Text = "";

            if (string.IsNullOrEmpty(textEdit1.Text))
            {
                textEdit1.Text = address;
            }
            else
            {
                textEdit1.Text += ", " + address;
            }
            CloseList();
        }

        /// <summary>
        /// Method for adding a contactlist
        /// </summary>
        /// <param name="list">contactlist to add</param>
        public void AddContactList(string list)
        {
            // Replaces all text with "[" + list prefix + name + "]", the form AddAddress checks
            // for.
            textEdit1.Text = "[" + EmailModule.Res.Strings.STR_ADRESS_LIST + list + "]";
            CloseList();
        }

        private void textEdit1_Leave_1(object sender, EventArgs e)
        {
            // Runs on leaving the text box alongside textEdit1_Leave. The list stays open only
            // while the mouse is within an area that starts at this control's left edge, is as
            // wide as the popup and is as tall as the text box plus 16 for each listed contact;
            // otherwise the popup is hidden.
            Point mousePos = this.PointToClient(Control.MousePosition);
            int upperBound = textEdit1.Height;
            if (listBoxControl1.DataSource != null)
            {
                // The data source is the List<EmailContact> set by textEdit1_TextChanged.
                List<EmailContact> foo  = (List<EmailContact>)listBoxControl1.DataSource;
                upperBound = foo.Count * 16;
                upperBound += textEdit1.Height;
            }

            if (mousePos.X < 0 || mousePos.Y > upperBound || mousePos.X > popupContainerControl1.Width)
            {

                CloseList();
            }
        }

        #region Localmethods

        /// <summary>
        /// Gets Addresslist
        /// </summary>
        /// <param name="name">the name of wanted List</param>
        /// <returns>null if not found or list</returns>
        private EmailAddressList getAddressListByName(string name)
        {
            //1. Lesen aller vorhandenen Listen...
            string path = EmailApp.Instance.ConfigAdrList;
            // Deserializes each file in the configured folder in turn and returns the first whose
            // Name equals the given name exactly; null means none matched.
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                EmailAddressList dummy = (EmailAddressList)Utility.deserializeIt(file);
                if (dummy.Name == name) return dummy;
            }
            return null;
        }

        /// <summary>
        /// Checks if an address is a list
        /// (Determined by the '[List:]'-Syntax)
        /// </summary>
        /// <param name="wordUnderCursor">the word to check</param>
        /// <returns>Boolean if successfull</returns>
        private bool isList(string wordUnderCursor)
        {
            // Anchored form of the tag pattern: the whole word must be the tag, not just contain
            // it.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^\\[List[e]?:.*\\]$");
            System.Text.RegularExpressions.Match m = r.Match(wordUnderCursor);

            return m.Success;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true; the base class then releases the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it wires TextChanged and textEdit1_Leave_1 here, while the constructor
        /// adds the other handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.textEdit1 = new UIControls.TabTextBox();
            this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
            this.popupContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // textEdit1
            // 
            this.textEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEdit1.Location = new System.Drawing.Point(0, 0);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(635, 20);
            this.textEdit1.TabIndex = 0;
            this.textEdit1.TextChanged += new System.EventHandler(this.textEdit1_TextChanged);
            this.textEdit1.Leave += new System.EventHandler(this.textEdit1_Leave_1);
            // 
            // popupContainerControl1
            // 
            this.popupContainerControl1.Controls.Add(this.listBoxControl1);
            this.popupContainerControl1.Location = new System.Drawing.Point(3, 14);
            this.popupContainerControl1.Name = "popupContainerControl1";
            this.popupContainerControl1.Size = new System.Drawing.Size(200, 48);
            this.popupContainerControl1.TabIndex = 1;
            // 
            // listBoxControl1
            // 
            this.listBoxControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxControl1.Location = new System.Drawing.Point(0, 0);
            this.listBoxControl1.Name = "listBoxControl1";
            this.listBoxControl1.Size = new System.Drawing.Size(200, 48);
            this.listBoxControl1.TabIndex = 0;
            // 
            // EmailAddressEdit3000
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupContainerControl1);
            this.Controls.Add(this.textEdit1);
            this.Name = "EmailAddressEdit3000";
            this.Size = new System.Drawing.Size(635, 106);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            this.popupContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
