/*
 * Dialog for viewing and editing one mail account: on load it copies a MailAccount into tabbed
 * controls, checks input as the user leaves a tab, and when OK is pressed it tests every changed
 * server setting against the live server before the form may close. Loading runs in a fixed order
 * (signature lists, then account data, then validation rules) and keeps a copy of the stored IMAP
 * folder names so later edits can be detected. IMAP folder names are shown with backslashes and
 * turned back into the server delimiter whenever they are compared or used. Edited values are
 * never written back to the account here; they remain in the public controls and getter
 * properties.
 */
namespace EmailModule {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Text;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTab;
    using System.Windows.Forms;
    using EmailModule.EmailDB.BLL;
    using Ionic.Zip;
    using System.IO;
    using EmailModule.EmailDB.Utility;
    using Rebex.Net;
    using DevExpress.XtraEditors.DXErrorProvider;
    using System.Diagnostics;

    /// <summary>
    /// in this form users can enter orwirte mail account information.
    /// </summary>
    public class Konto : DevExpress.XtraEditors.XtraForm {
        #region fields

        /// <summary>
        /// Account being edited. loadAccountData fills nothing while it is null, but the change
        /// checks, folder pickers and signature reload all read it, so it must be set before those
        /// run.
        /// </summary>
        MailAccount account;

        /// <summary>
        /// Stored IMAP folder names, kept in server form with the server delimiter, as they were
        /// when loadAccountData ran. folderSyncRequired compares the edited names against these
        /// rather than against the account, so a folder counts as changed only relative to the
        /// state shown on opening. They are filled only for IMAP accounts and otherwise stay empty.
        /// </summary>
        private string orgInboxFolder = string.Empty;
        private string orgDraftFolder = string.Empty;
        private string orgSentFolder = string.Empty;
        private string orgTrashFolder = string.Empty;

        #endregion

        #region ctor
        /// <summary>
        /// Only builds the controls; nothing is read from the account until the Load event runs
        /// AccountInfo_Load.
        /// </summary>
        public Konto() {
            InitializeComponent();
        }


        #endregion

        #region properties

        /// <summary>
        /// Must be assigned before the form is shown, because AccountInfo_Load reads it once to
        /// fill the controls.
        /// </summary>
        public MailAccount Account {
            get { return account; }
            set { account = value; }
        }

        /// <summary>
        /// While true, the CheckedChanged handlers for secure connection, IMAP offline mode and the
        /// two save-on-server boxes return at once. Setting checkbox values while loading then
        /// neither overwrites the stored ports, prompts the user nor flips the folder box states.
        /// AccountInfo_Load clears it at the end of loading.
        /// </summary>
        bool isOpening;
        public bool IsOpening { 
            get { return this.isOpening; } 
            set { this.isOpening = value; }
        }
        /// <summary>
        /// Set to true in AccountInfo_FormClosing when an IMAP account's inbox server, user,
        /// password, port or security changed. It is set even when the connection test failed and
        /// the close was cancelled, and only AccountInfo_Load clears it again.
        /// </summary>
        private bool imapRefreshRequired = false;
        public bool ImapRefreshRequired {
            get { return this.imapRefreshRequired; }
        }
        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for ImapFolderSynched. The explicit add and remove accessors combine
        /// and remove handlers on this field, and btSyncFolders_Click invokes it after a successful
        /// folder synchronisation.
        /// </summary>
        private EventHandler imapFolderSynched;
        public event EventHandler ImapFolderSynched {
            add {
                imapFolderSynched = (EventHandler)Delegate.Combine(imapFolderSynched, value);
            }
            remove {
                imapFolderSynched = (EventHandler)Delegate.Remove(imapFolderSynched, value);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// The order matters: the signature combos must hold their items before loadAccountData
        /// selects the stored signature ids, and the email rule is built from the account only
        /// after the data is loaded. The flags are reset last so that no checkbox change made while
        /// loading reaches the guarded handlers.
        /// </summary>
        private void AccountInfo_Load(object sender, EventArgs e) {
            fillSigCombos();
            loadAccountData();
            setValidationRules();
            this.isOpening = false;
            this.imapRefreshRequired = false;
        }

        #region signature settings
        /// <summary>
        /// fill the signature combo boxes with there options
        /// </summary>
        private void fillSigCombos() {
            // Loaded once and used for all three combos, so every combo lists the same signatures
            // in the same order.
            List<Signature> list = DataHandling.getSignatures();
            comboNewSig.Properties.Items.Clear();
            // Each combo starts with a "no signature" entry with id -1, followed by one entry per
            // signature. selectComboValue and the getSigId properties depend on this layout.
            comboNewSig.Properties.Items.Add(new ComboObjectSignature(-1, Res.Strings.SIG_COMBO_NO));
            foreach (Signature sig in list) {
                comboNewSig.Properties.Items.Add(new ComboObjectSignature(sig));
            }
            
            comboReplySig.Properties.Items.Clear();
            comboReplySig.Properties.Items.Add(new ComboObjectSignature(-1, Res.Strings.SIG_COMBO_NO));
            foreach (Signature sig in list) {
                comboReplySig.Properties.Items.Add(new ComboObjectSignature(sig));
            }
            
            comboFwdSig.Properties.Items.Clear();
            comboFwdSig.Properties.Items.Add(new ComboObjectSignature(-1, Res.Strings.SIG_COMBO_NO));
            foreach (Signature sig in list) {
                comboFwdSig.Properties.Items.Add(new ComboObjectSignature(sig));
            }
        }

        /// <summary>
        /// Id of the signature chosen for new mails, or -1 for the "no signature" entry. It reads
        /// the combo's current selection, so it reflects user edits and not the stored account
        /// value.
        /// </summary>
        public int getSigIdNew {
            get {
                ComboObjectSignature comboVal = (ComboObjectSignature)comboNewSig.SelectedItem;
                return comboVal.Id;
            }            
        }

        public int getSigIdReply {
            get {
                ComboObjectSignature comboVal = (ComboObjectSignature)comboReplySig.SelectedItem;
                return comboVal.Id;
            }
        }

        public int getSigIdFwd {
            get {
                ComboObjectSignature comboVal = (ComboObjectSignature)comboFwdSig.SelectedItem;
                return comboVal.Id;
            }
        }
        #endregion

        /// <summary>
        /// Runs after loadAccountData. The email rule takes the account itself, while the port and
        /// interval rules are plain instances. The address rule is registered with
        /// dxMailAddressValidation and the port and interval rules with
        /// dxPortsAndIntervalValidiation, next to the not-blank rules the designer registers for
        /// names and servers.
        /// </summary>
        private void setValidationRules() {
            EmailValidationRule emailRule = new EmailValidationRule(account);
            emailRule.ErrorText = Res.Strings.VAL_ADDRESSNOTVALID;
            emailRule.ErrorType = ErrorType.Critical;
            dxMailAddressValidation.SetValidationRule(tbAddress, emailRule);

            //popPortRule
            PortValidationRule popPortRule = new PortValidationRule();
            // The POP3/IMAP port and the SMTP port each get their own rule instance, and both show
            // the same error text.
            popPortRule.ErrorText = Res.Strings.VAL_PORTNOTVALID;
            popPortRule.ErrorType = ErrorType.Critical;
            this.dxPortsAndIntervalValidiation.SetValidationRule(this.tbInboxPort, popPortRule);
            //smtpPortRule
            PortValidationRule smtpPortRule = new PortValidationRule();
            smtpPortRule.ErrorText = Res.Strings.VAL_PORTNOTVALID;
            smtpPortRule.ErrorType = ErrorType.Critical;
            this.dxPortsAndIntervalValidiation.SetValidationRule(this.tbSmtpPort, smtpPortRule);

            //intervalRule
            DownloadIntervalValidationRule intervalRule = new DownloadIntervalValidationRule();
            intervalRule.ErrorText = Res.Strings.VAL_INTERVALNOTVALID;
            intervalRule.ErrorType = ErrorType.Critical;
            this.dxPortsAndIntervalValidiation.SetValidationRule(this.tbInterval, intervalRule);
        }

        /// <summary>
        /// Copies every account setting into the controls and chooses which type-specific tab is
        /// shown: the IMAP folder page for IMAP accounts, the receipt page for POP3 accounts.
        /// lblType is set here to "Imap" or "Pop3", and later code tests that text to tell the
        /// account types apart.
        /// </summary>
        private void loadAccountData() {
            if (account != null) {
                tbAccountName.Text = account.AccountName;
                tbOwnerName.Text = account.OwnerName;
                tbAddress.Text = account.MailAddress;
                coleAccountColor.Color = account.Color;
                selectComboValue(comboNewSig, account.NewSigId);
                selectComboValue(comboReplySig, account.RplSigId);
                selectComboValue(comboFwdSig, account.FwdSigId);
              
                //inbox POP3/IMAP
                tbInboxServer.Text = account.InServer;
                // Ports and interval are shown as text. On OK, inboxChanges and outboxChanges
                // parse them back to compare them with the stored numbers.
                tbInboxPort.Text = account.InPort.ToString();
                tbInboxUser.Text = account.InUser;
                tbInboxPass.Text = account.InPass;
                chkInboxGetAuto.Checked = account.InAutoGet;
                tbInterval.Text = account.InInterval.ToString();
                chkInboxSecure.Checked = account.InSecure;

                // Only IMAP accounts get the folder settings and the original-folder copy. POP3
                // accounts get the leave-on-server and receipt settings instead.
                if(account.IsImap) {
                    chkLeaveOnServer.Visible = false;
                    
                    lblType.Text = "Imap";
                    chkLeaveOnServer.Visible = false;

                    chkImapSaveDraftsOnServer.Checked = account.ImapSaveDrafts;
                    chkImapSaveSentOnServer.Checked = account.ImapSaveSent;
                    
                    // Stored names use the server delimiter, and the boxes show backslashes
                    // instead. With delimiter "." the stored name "INBOX.Drafts" is shown as
                    // "INBOX\Drafts". imapFolderChanges and folderSyncRequired reverse this step.
                    tbImapDraftsFolder.Text = account.ImapDraftFolder.Replace(account.ImapDelimiter, "\\");
                    tbImapSentFolder.Text = account.ImapSentFolder.Replace(account.ImapDelimiter, "\\");
                    tbImapTrashFolder.Text = account.ImapTrashFolder.Replace(account.ImapDelimiter, "\\");
                    // When no inbox name is stored, the box shows "Inbox", while orgInboxFolder
                    // keeps the stored empty value. Both imapFolderChanges and folderSyncRequired
                    // will then find the inbox changed when the form closes with OK.
                    if (String.IsNullOrEmpty(account.ImapInboxFolder))
                       tbImapInboxFolder.Text ="Inbox";
                    else
                       tbImapInboxFolder.Text = account.ImapInboxFolder.Replace(account.ImapDelimiter, "\\"); 

                   
                    // Each folder box starts enabled only if its save-on-server option is on. The
                    // two checkbox handlers toggle Enabled instead of reading Checked, so this
                    // starting state must match the checkboxes.
                    tbImapDraftsFolder.Enabled = account.ImapSaveDrafts;
                    tbImapSentFolder.Enabled = account.ImapSaveSent;
                    
                    this.chkImapOffline.Checked = account.ImapOffline;

                    xtraTabPage4.PageVisible = true;
                    xtraTabPage5.PageVisible = false;

                    // Kept in server form, without the backslash conversion, because
                    // folderSyncRequired compares them with names that were already converted
                    // back.
                    this.orgInboxFolder = account.ImapInboxFolder;
                    this.orgDraftFolder = account.ImapDraftFolder;
                    this.orgSentFolder = account.ImapSentFolder;
                    this.orgTrashFolder = account.ImapTrashFolder;

                } else {
                    // POP3 accounts hide the IMAP page and show the receipt page, whose radio
                    // buttons are set from the stored read-receipt response.
                    this.lblType.Text = "Pop3";
                    this.chkLeaveOnServer.Visible = true;
                    chkLeaveOnServer.Checked = account.PopLeaveOnServer;
                    this.chkLeaveOnServer.Visible = true;
                    
                    chkRequestReadReceipt.Checked = account.RequestReadReceipt;
                    chkRequestDeliveryReceipt.Checked = account.RequestDeliveryReceipt;
                    setTrackingResponse(account.RespondReadReceipt);

                    xtraTabPage4.PageVisible = false;
                    xtraTabPage5.PageVisible = true;
                }

                //smtp
                tbSmtpServer.Text = account.OutServer;
                tbSmtpPort.Text = account.OutPort.ToString();
                tbSmtpUser.Text = account.OutUser;
                tbSmtpPass.Text = account.OutPass;
                chkSmtpNeedsAuth.Checked = account.OutNeedsAuth;
                // Enables or disables the SMTP credential fields and the same-or-different radios
                // together with the needs-auth checkbox, so the form opens in a consistent state.
                setNeedsAuthSection(account.OutNeedsAuth);
                chkSmtpSecure.Checked = account.OutSecure;
                chkReceiveOnStart.Checked = account.ReceiveOnStart;
                chkUseHtml.Checked = account.UseHtml;

                //auth
                if (account.InUser == account.OutUser && account.InPass == account.OutPass) {
                    // The same-credentials option is chosen only when both the user name and the
                    // password of the inbox and SMTP settings match exactly. Checking radioSame
                    // fires radio_CheckedChanged, which locks the SMTP fields and copies the inbox
                    // values into them.
                    radioSame.Checked = true;
                } else {
                    radioDiff.Checked = true;
                }
            }
        }

        /// <summary>
        /// Select a Combobox by value.
        /// </summary>
        private void selectComboValue(ComboBoxEdit comboBox, int value) {
            // Walks the items and stops at the first whose Id equals value. When nothing matches,
            // the loop runs to the end and the last item is selected. For example, with ids [-1,
            // 3, 7] and value 5, index 2 (id 7) is chosen. An empty list leaves index 0.
            int index = 0;
            for (int i = 0; i < comboBox.Properties.Items.Count; i++) {
                index = i;
                ComboObjectSignature comboVal = (ComboObjectSignature)comboBox.Properties.Items[i];
                if (comboVal.Id == value) {
                    break;
                }
            }
            // Every item is cast to ComboObjectSignature, so the combos must contain only such
            // items, as fillSigCombos adds them.
            comboBox.SelectedIndex = index;
        }

        #region tracking settings
        /// <summary>
        /// Maps the stored response option to one of the three radios. Any value other than always
        /// or ask selects Never.
        /// </summary>
        private void setTrackingResponse(MailAccount.receiptOptions receiptOptions) {
            if (receiptOptions == MailAccount.receiptOptions.always) {
                radioAlways.Checked = true;
            } else if (receiptOptions == MailAccount.receiptOptions.ask) {
                radioAsk.Checked = true;
            } else {
                radioNever.Checked = true;
            }
        }

        /// <summary>
        /// Reads the radios in the order Always, Ask, Never, so when neither of the first two is
        /// checked the result is never.
        /// </summary>
        public MailAccount.receiptOptions getTrackingResponse {
            get {
                if (radioAlways.Checked) {
                    return MailAccount.receiptOptions.always;
                } else if (radioAsk.Checked) {
                    return MailAccount.receiptOptions.ask;
                } else { 
                    return MailAccount.receiptOptions.never;
                }
            }
        }
        #endregion

        #region SMTP authentication
        /// <summary>
        /// Locks or unlocks only the SMTP user and password fields and their labels. The
        /// same-or-different radios stay as they are, because this runs while the user switches
        /// between them.
        /// </summary>
        private void setSmtpAuthSection(bool status) {
            this.tbSmtpPass.Enabled = status;
            this.tbSmtpUser.Enabled = status;
            this.lblSmtpPass.Enabled = status;
            this.lblSmtpUser.Enabled = status;
        }

        /// <summary>
        /// Used when authentication itself is turned on or off, so it also enables or disables the
        /// two credential-source radios.
        /// </summary>
        private void setNeedsAuthSection(bool status) {
            this.radioDiff.Enabled = status;
            this.radioSame.Enabled= status;
            this.tbSmtpPass.Enabled = status;
            this.tbSmtpUser.Enabled = status;
            this.lblSmtpPass.Enabled = status;
            lblSmtpUser.Enabled = status;
        }
        
        /// <summary>
        /// Wired to radioSame only, but it runs when radioSame is checked and when it is unchecked,
        /// because choosing radioDiff unchecks it. In the same case the inbox credentials are
        /// copied at once, and tbPopUser_TextChanged and tbPopPass_TextChanged keep them in step
        /// afterwards.
        /// </summary>
        private void radio_CheckedChanged(object sender, EventArgs e) {
            if (radioSame.Checked) {
                this.setSmtpAuthSection(false);
                this.tbSmtpUser.Text = this.tbInboxUser.Text;
                this.tbSmtpPass.Text = this.tbInboxPass.Text;
            } else {
                this.setSmtpAuthSection(true);
            }
        }
        #endregion

        #region POP3/IMAP settings
        /// <summary>
        /// Wired to the inbox user box's EditValueChanged, so while same credentials is chosen
        /// every edit is mirrored into the SMTP user box.
        /// </summary>
        private void tbPopUser_TextChanged(object sender, EventArgs e) {
            if (radioSame.Checked) {
                this.tbSmtpUser.Text = (sender as TextEdit).Text;
            }
        }

        private void tbPopPass_TextChanged(object sender, EventArgs e) {
            if (radioSame.Checked) {
                this.tbSmtpPass.Text = (sender as TextEdit).Text;
            }
        }

        /// <summary>
        /// Only unchecking prompts. Confirming deletes every message on the POP3 server at once,
        /// before the dialog is confirmed, and any error is only traced and the checkbox stays
        /// unchecked.
        /// </summary>
        private void chkLeaveOnServer_CheckedChanged(object sender, EventArgs e) {
            try {
                if (!(sender as CheckEdit).Checked) {
                    DialogResult dialogResult = XtraMessageBox.Show(Res.Strings.DELETE_ALLMAILSFROMSERVER, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.OK) {
                        deleteAllMailsFromServer(this.account);
                    }
                }
            }
            catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::chkLeaveMailsOnServerChanged::EX " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Exception);
            }
        }

        /// <summary>
        /// Uses the server, port and credentials stored in the account, not the edited boxes, but
        /// takes the TLS choice from the current checkbox. It authenticates with the first method
        /// the server advertises, or with the default login when none are listed.
        /// </summary>
        private void deleteAllMailsFromServer(MailAccount acc) {
            Pop3 p3 = new Pop3();
            // The secure branch uses implicit TLS, with certificates checked by
            // CustomCertificateVerifier for the server name.
            if (this.chkInboxSecure.Checked) {
                TlsParameters tls = new TlsParameters();
                tls.CertificateVerifier = new EmailModule.EmailDB.Utility.CustomCertificateVerifier(acc.InServer);
                p3.Connect(acc.InServer, acc.InPort, tls, Pop3Security.Implicit);
            }
            else
                p3.Connect(acc.InServer, acc.InPort);
            Pop3Authentication[] methods = p3.GetSupportedAuthenticationMethods();
            if (methods.Length > 0) {
                p3.Login(acc.InUser, acc.InPass, methods[0]);
            } else {
                p3.Login(acc.InUser, acc.InPass);
            }
            // Each listed message is deleted by its sequence number. POP3 only marks messages as
            // deleted until the session ends, so the Disconnect call below is part of the
            // deletion.
            Pop3MessageCollection msgs = p3.GetMessageList(Pop3ListFields.UniqueId | Pop3ListFields.Length | Pop3ListFields.Envelope);
            foreach (Pop3MessageInfo pi in msgs) {
                p3.Delete(pi.SequenceNumber);
            }
            p3.Disconnect();
        }

        /// <summary>
        /// Blocks leaving a tab while that tab's fields are invalid. The page being left is
        /// identified by its TabIndex: 0 checks the address, owner and account name rules, and 1
        /// checks the server names, ports and interval. Other pages are not validated.
        /// </summary>
        private void xtraTabControl1_SelectedPageChanging(object sender, TabPageChangingEventArgs e) {
            int currentTabIndex = e.PrevPage.TabIndex;
            if (currentTabIndex == 0) {
                if (!this.dxMailAddressValidation.Validate()) {
                    e.Cancel = true;
                }
            } else if (currentTabIndex == 1) {
                if (!this.dxPortsAndIntervalValidiation.Validate()) {
                    e.Cancel = true;
                }
            }

        }
        #endregion

        #region OK-Button

        /// <summary>
        /// True when any inbox connection setting differs from the account. A port box that does
        /// not parse leaves port at 0, so unless the stored port is 0 it counts as a change, and
        /// the connection test that follows then fails when int.Parse throws.
        /// </summary>
        private bool inboxChanges() {
            int port;
            int.TryParse(tbInboxPort.Text, out port);
            return
                !account.InServer.Equals(tbInboxServer.Text) || 
                !account.InUser.Equals(tbInboxUser.Text) || 
                !account.InPass.Equals(tbInboxPass.Text) || 
                account.InPort != port || 
                account.InSecure != chkInboxSecure.Checked;
        }

        /// <summary>
        /// Same comparison for the outgoing server, including the needs-auth flag. Credentials are
        /// compared against the SMTP boxes, which hold the inbox values while same credentials is
        /// chosen.
        /// </summary>
        private bool outboxChanges() {
            int port;
            int.TryParse(tbSmtpPort.Text, out port);
            return
                !account.OutServer.Equals(tbSmtpServer.Text) || 
                !account.OutUser.Equals(tbSmtpUser.Text) || 
                !account.OutPass.Equals(tbSmtpPass.Text) || 
                account.OutPort != port || 
                account.OutSecure != chkSmtpSecure.Checked || 
                account.OutNeedsAuth != chkSmtpNeedsAuth.Checked;
        }

        /// <summary>
        /// Converts the edited names back to the server delimiter before comparing them with the
        /// account. The inbox comparison uses the static string.Equals, which allows a null stored
        /// inbox. Changing either save-on-server option also counts as a folder change.
        /// </summary>
        private bool imapFolderChanges() {
            string drafts = this.tbImapDraftsFolder.Text.Replace("\\", account.ImapDelimiter);
            string sent = this.tbImapSentFolder.Text.Replace("\\", account.ImapDelimiter);
            string trash = this.tbImapTrashFolder.Text.Replace("\\", account.ImapDelimiter);
            string inbox = this.tbImapInboxFolder.Text.Replace("\\", account.ImapDelimiter);
            return
                !account.ImapDraftFolder.Equals(drafts) ||
                !account.ImapSentFolder.Equals(sent) ||
                !account.ImapTrashFolder.Equals(trash) ||
                !string.Equals(account.ImapInboxFolder, inbox) ||
                account.ImapSaveDrafts != chkImapSaveDraftsOnServer.Checked ||
                account.ImapSaveSent != chkImapSaveSentOnServer.Checked;
        }
        
        /// <summary>
        /// Only an OK close is checked, so Cancel always closes. Each check below still runs after
        /// an earlier one failed; any single failure sets e.Cancel and keeps the form open with the
        /// user's edits.
        /// </summary>
        private void AccountInfo_FormClosing(object sender, FormClosingEventArgs e) {
            if (this.DialogResult == DialogResult.OK) {
                // Runs both validation providers again, because the tab-change check validates
                // only the page being left.
                if (!dxMailAddressValidation.Validate() || !dxPortsAndIntervalValidiation.Validate()) {
                    e.Cancel = true;
                }

                // lblType holds the type text set in loadAccountData. POP3 accounts only test the
                // inbox connection, and only when its settings changed.
                if (lblType.Text == "Pop3") {
                    if (inboxChanges() && !checkPopConnection()) {
                        e.Cancel = true;
                    }
                } else {
                    // For IMAP, changed inbox settings are tested, and any change marks a refresh
                    // as needed through ImapRefreshRequired.
                    if (inboxChanges()) {
                        if (!checkImapConnection()) {
                            e.Cancel = true;
                        }
                        this.imapRefreshRequired = true;
                    }
                    // Folder edits are first checked against the server by validateImap. Only if
                    // all names are allowed does checkImapFolder create missing folders and
                    // synchronise. A failed validation cancels the close, and the error marks are
                    // then already on the IMAP tab.
                    if (imapFolderChanges()) {
                        if (this.validateImap()) {
                            this.checkImapFolder();
                        } else {
                            e.Cancel = true;
                        }
                    }
                }
                // SMTP is tested last and only when an outgoing setting changed.
                if (outboxChanges()) {
                    if (!checkSmtpConnection()) {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens an IMAP session from the edited boxes, not the stored account, so a connection
        /// test checks what the user typed. int.Parse throws on a non-numeric port, and callers
        /// catch that.
        /// </summary>
        private Imap getImap() {
            Imap client = new Imap();
            if (chkInboxSecure.Checked) {
                TlsParameters tls = new TlsParameters();
                tls.CertificateVerifier = new EmailModule.EmailDB.Utility.CustomCertificateVerifier(tbInboxServer.Text);
                client.Connect(tbInboxServer.Text, int.Parse(tbInboxPort.Text), tls, ImapSecurity.Implicit);
            } else {
                client.Connect(tbInboxServer.Text, int.Parse(tbInboxPort.Text));
            }
            var methods = client.GetSupportedAuthenticationMethods();
            // A null method list makes the method return null, and checkImapConnection then
            // reports failure without a message.
            if(methods == null) {
                return null;
            }
            // Logs in with the first advertised method, or with the default login when the list is
            // empty.
            if (methods.Length > 0) {
                client.Login(tbInboxUser.Text, tbInboxPass.Text, methods[0]);
            } else {
                client.Login(tbInboxUser.Text, tbInboxPass.Text);
            }
            return client;
        }

        /// <summary>
        /// Tests the edited POP3 settings by connecting, logging in and reading the message count,
        /// which forces a command that needs a valid login. Any exception is shown to the user with
        /// the standard error text and gives false, so the caller cancels the close.
        /// </summary>
        private bool checkPopConnection() {
            bool connectionResult = false;
            // The wait cursor is reset in the finally block on both success and failure.
            Cursor.Current = Cursors.WaitCursor;
            Pop3 Pop = new Pop3();
            try {
                if (chkInboxSecure.Checked) {
                    var tls = new TlsParameters();
                    tls.CertificateVerifier = new EmailModule.EmailDB.Utility.CustomCertificateVerifier(tbInboxServer.Text);
                    Pop.Connect(tbInboxServer.Text, int.Parse(tbInboxPort.Text), tls, Pop3Security.Implicit);
                } else {
                    Pop.Connect(tbInboxServer.Text, int.Parse(tbInboxPort.Text));
                }
                Pop3Authentication[] methods = Pop.GetSupportedAuthenticationMethods();
                if (methods.Length > 0) {
                    Pop.Login(tbInboxUser.Text, tbInboxPass.Text, methods[0]);
                } else {
                    Pop.Login(tbInboxUser.Text, tbInboxPass.Text);
                }
                Pop.GetMessageCount();
                Pop.Disconnect();
                connectionResult = true;
            } catch (Exception ex) {
                XtraMessageBox.Show(Res.Strings.ERR_NEWPOPACCOUNT + "\n\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } finally {
                Cursor.Current = Cursors.Default;
            }
            return connectionResult;
        }

        /// <summary>
        /// Tests the edited IMAP settings by logging in and listing folders. An empty or missing
        /// folder list is treated as a failed connection with its own message, and a null client
        /// gives false without a message.
        /// </summary>
        private bool checkImapConnection() {
            bool connectionResult = false;
            Cursor.Current = Cursors.WaitCursor;
            try {
                Imap Imap = this.getImap();
                if(Imap == null) {
                    return false; ;
                }
                // The list is only counted here, so any folder returned is enough to pass.
                var folders = Utility.safeGetImapFolderColliction(Imap);
                //just inbox because its a connection check
                if (folders == null || folders.Count == 0) {
                    connectionResult = false;
                    XtraMessageBox.Show(Res.Strings.ERR_IMAPCONN + "\n\n" + Res.Strings.ERR_IMAPNOFOLDERS, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else {
                    connectionResult = true;
                }
                Imap.Disconnect();
            } catch (Exception ex) {
                XtraMessageBox.Show(Res.Strings.ERR_IMAPCONN + "\n\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } finally {
                Cursor.Current = Cursors.Default;
            }
            return connectionResult;
        }

        /// <summary>
        /// Tests the edited SMTP settings by connecting and, if authentication is required, logging
        /// in. No mail is sent. Any exception is shown with the SMTP error text and gives false.
        /// </summary>
        private bool checkSmtpConnection() {
            bool connectionResult = false;
            Cursor.Current = Cursors.WaitCursor;
            Smtp Smtp = new Smtp();
            try {
                if (chkSmtpSecure.Checked) {
                    var tls = new TlsParameters();
                    tls.CertificateVerifier = new EmailModule.EmailDB.Utility.CustomCertificateVerifier(tbSmtpServer.Text);
                    // SMTP uses explicit TLS (the plain connection is upgraded), unlike the
                    // implicit TLS of the inbox protocols.
                    Smtp.Connect(tbSmtpServer.Text, int.Parse(tbSmtpPort.Text), tls, SmtpSecurity.Explicit);
                } else {
                    Smtp.Connect(tbSmtpServer.Text, int.Parse(tbSmtpPort.Text));
                }
                // With same credentials the inbox boxes are read directly, so the test does not
                // depend on the mirrored SMTP boxes being up to date.
                if (chkSmtpNeedsAuth.Checked) {
                    string user, password;
                    if (radioSame.Checked) {
                        user = tbInboxUser.Text;
                        password = tbInboxPass.Text;
                    } else {
                        user = tbSmtpUser.Text;
                        password = tbSmtpPass.Text;
                    }
                    SmtpAuthentication[] methods = Smtp.GetSupportedAuthenticationMethods();
                    if (methods.Length > 0) {
                        Smtp.Login(user, password, methods[0]);
                    } else {
                        Smtp.Login(user, password);
                    }
                }
                Smtp.Disconnect();
                connectionResult = true;
            } catch (Exception ex) {
                XtraMessageBox.Show(Res.Strings.ERR_CHKSMTPCONNECTION + "\n\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } finally {
                Cursor.Current = Cursors.Default;
            }
            return connectionResult;
        }
        
        /// <summary>
        /// Creates missing server folders and then, only if a folder name changed, synchronises the
        /// account's folders. Failures in either step are traced, not shown, and do not stop the
        /// form from closing.
        /// </summary>
        private void checkImapFolder() {
            bool syncRequired = false;
            try {
                syncRequired = this.folderSyncRequired();
            } catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::SyncFolders::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
            // The sync runs only after folderSyncRequired returned true without throwing. An
            // exception there leaves syncRequired false.
            if (syncRequired) {
                this.Cursor = Cursors.WaitCursor;
                try {
                    Utility.synchronizeFolders(this.account.AccountId);
                } catch (Exception ex) {
                    BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::SyncFolders::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                } finally {
                    this.Cursor = Cursors.Default;
                }
                
            }
        }

        /// <summary>
        /// Returns true if any relevant folder name differs from the copy taken on load. A changed
        /// folder that is not yet known in the local store is created on the server when it does
        /// not exist there. Drafts and sent count only while their save-on-server option is on.
        /// </summary>
        private bool folderSyncRequired() {
            bool result = false;

            string inbox = this.tbImapInboxFolder.Text.Replace("\\", account.ImapDelimiter);
            string drafts = this.tbImapDraftsFolder.Text.Replace("\\", account.ImapDelimiter);
            string sent = this.tbImapSentFolder.Text.Replace("\\", account.ImapDelimiter);
            string trash = this.tbImapTrashFolder.Text.Replace("\\", account.ImapDelimiter);
            
            // The IMAP connection is opened lazily, at most once, and only when a changed folder
            // is missing locally. The finally block disposes it even if a server call throws.
            Networking.ImapEx Imap = null;
            try {
            
            // Example: orgInboxFolder "INBOX" and the edited name "INBOX.Mail" with delimiter "."
            // are unequal, so the name is looked up locally and, if missing there and on the
            // server, created. The result is true either way.
            if(!inbox.Equals(this.orgInboxFolder)) {
                if (DataHandling.getFolderByName(inbox, account.AccountId) == null) {
                    if (Imap == null) {
                        Imap  = EmailApp.GetImap(this.account);
                    }
                    if(!Imap.FolderExistsSafe(inbox)) {
                        Imap.CreateFolder(inbox);
                    }
                }
                result = true;
            }
            if (!drafts.Equals(this.orgDraftFolder) && this.chkImapSaveDraftsOnServer.Checked) {
                if(DataHandling.getFolderByName(drafts, account.AccountId) == null) {
                    if (Imap == null) {
                        Imap = EmailApp.GetImap(this.account);
                    }
                    if(!Imap.FolderExistsSafe(drafts)) {
                        Imap.CreateFolder(drafts);
                    }
                }                
                result = true;
            }
            if ((!sent.Equals(this.orgSentFolder)) && this.chkImapSaveSentOnServer.Checked) {
                if (DataHandling.getFolderByName(sent, account.AccountId) == null) {
                    if (Imap == null) {
                        Imap = EmailApp.GetImap(this.account);
                    }
                    if(!Imap.FolderExistsSafe(sent)) {
                        Imap.CreateFolder(sent);
                    }
                }
                result = true;
            }
            if (!trash.Equals(this.orgTrashFolder)) {
                if (DataHandling.getFolderByName(trash, account.AccountId) == null) {
                    if (Imap == null) {
                        Imap = EmailApp.GetImap(this.account);
                    }
                    if(!Imap.FolderExistsSafe(trash)) {
                        Imap.CreateFolder(trash);
                    }
                }                
                result = true;
            }
            } finally {
                // Dispose runs only when a connection was actually opened above.
                if (Imap != null) {
                    Imap.Dispose();
                }
            }
            return result;
        }

        private void createNewFolder(string folderName, bool isIncoming) {
            int indexDelimiter=folderName.LastIndexOf(account.ImapDelimiter);
           
            string parent;

            if (indexDelimiter>0)
            {
                parent = folderName.Substring(0, indexDelimiter);
            }            
            else
            {
                parent = this.account.MailAddress;
            }

            MailFolder parentFolder = DataHandling.getFolderByName(parent, account.AccountId);

            MailFolder newFolder = new MailFolder {  AccountID = this.account.AccountId, FolderName = folderName, DisplayName = Utility.stripDisplayName(folderName, account.ImapDelimiter), IsImap = true, IsIncoming = isIncoming, ParentFolderID = parentFolder.FolderID };
            newFolder.Create(EmailApp.Instance.DataAccess);
        }

        /// <summary>
        /// Turning authentication off disables the credential fields and the same-or-different
        /// radios together.
        /// </summary>
        private void chkSmtpNeedsAuth_CheckedChanged(object sender, EventArgs e) {
            this.setNeedsAuthSection((sender as CheckEdit).Checked);
        }
        #endregion

        /// <summary>
        /// Checks that the selected IMAP folders are allowed on the server.
        /// </summary>
        private bool validateImap() {
            // The names are passed as typed, with backslashes, together with the account delimiter
            // to CheckImapFolderAllowed.
            string drafts = this.tbImapDraftsFolder.Text;
            string sent = this.tbImapSentFolder.Text;
            string trash = this.tbImapTrashFolder.Text;
            string inbox = this.tbImapInboxFolder.Text;

            bool allowed = false;

            // Uses a connection from the shared ImapPool for the stored account. A null connection
            // fails validation without marking any field.
            Networking.ImapEx Imap = Networking.ImapPool.Instance.GetConnection(this.Account);
            if (Imap == null) {
                return false;
            }

            // Drafts and sent are checked only when saved on the server, while trash and inbox are
            // always checked. The first name that is not allowed gets an error mark, the IMAP tab
            // is selected and false is returned, so the names after it are not checked. Names that
            // pass have their earlier error mark cleared.
            if (chkImapSaveDraftsOnServer.Checked) {
                allowed = ValidationRuleHelper.CheckImapFolderAllowed(drafts, account.ImapDelimiter, Imap);
                if (!allowed) {
                    imapErrorProvider.SetError(tbImapDraftsFolder, Res.Strings.VAL_EMPTYFOLDERNAME);
                    xtraTabControl1.SelectedTabPage = (XtraTabPage)xtraTabPage4;
                    return false;
                } else {
                    imapErrorProvider.SetError(tbImapDraftsFolder, "");
                }
            }
            if (chkImapSaveSentOnServer.Checked) {
                allowed = ValidationRuleHelper.CheckImapFolderAllowed(sent, account.ImapDelimiter, Imap);
                if (!allowed) {
                    imapErrorProvider.SetError(tbImapSentFolder, Res.Strings.VAL_EMPTYFOLDERNAME);
                    xtraTabControl1.SelectedTabPage = (XtraTabPage)xtraTabPage4;
                    return false;
                } else {
                    imapErrorProvider.SetError(tbImapSentFolder, "");
                }
            }

            allowed = ValidationRuleHelper.CheckImapFolderAllowed(trash, account.ImapDelimiter, Imap);
            if (!allowed) {
                imapErrorProvider.SetError(tbImapTrashFolder, Res.Strings.VAL_EMPTYFOLDERNAME);
                xtraTabControl1.SelectedTabPage = (XtraTabPage)xtraTabPage4;
                return false;
            } else {
                imapErrorProvider.SetError(tbImapTrashFolder, "");
            }

            allowed = ValidationRuleHelper.CheckImapFolderAllowed(inbox, account.ImapDelimiter, Imap);
            if (!allowed) {
                imapErrorProvider.SetError(tbImapInboxFolder, Res.Strings.VAL_EMPTYFOLDERNAME);
                xtraTabControl1.SelectedTabPage = (XtraTabPage)xtraTabPage4;
                return false;
            } else {
                imapErrorProvider.SetError(tbImapInboxFolder, "");
            }
            if (Imap != null) {
                Imap.Disconnect();
            }
            // When this line is reached every check passed, so allowed is true.
            return allowed;
        }

        #region Security settings

        /// <summary>
        /// Switching security on an existing account sets the usual port of the active protocol.
        /// 995 and 993 are the registered implicit-TLS ports of POP3 and IMAP, and 110 and 143
        /// their plain ports. The account type is read from lblType.
        /// </summary>
        private void chkPopSecure_CheckedChanged(object sender, EventArgs e) {
            if (this.isOpening) {
                return;
            }
            CheckEdit ce = sender as CheckEdit;
            if (ce.Checked) {
                if(lblType.Text=="Pop3")
                tbInboxPort.Text = "995";
                else
                    tbInboxPort.Text = "993";
            } else {
                if(lblType.Text=="Pop3")
                    tbInboxPort.Text = "110";
                else
                    tbInboxPort.Text="143";
            }
        }

        /// <summary>
        /// Secure SMTP moves to 587, the submission port used with the explicit TLS in
        /// checkSmtpConnection, and plain SMTP to 25.
        /// </summary>
        private void chkSmtpSecure_CheckedChanged(object sender, EventArgs e) {
            if (this.isOpening) {
                return;
            }
            CheckEdit ce = sender as CheckEdit;
            if (ce.Checked) {
                tbSmtpPort.Text = "587";
            } else {
                tbSmtpPort.Text = "25";
            }
        }
        #endregion

        #region Imap folders
        /// <summary>
        /// Turning offline mode on requires confirmation because it deletes the account's locally
        /// stored mails. Cancelling unchecks the box, which runs this handler again with Checked
        /// false and does nothing more. Errors are only traced.
        /// </summary>
        private void chkImapOffline_CheckedChanged(object sender, EventArgs e) {
            if (this.isOpening) {
                return;
            }
            this.Cursor = Cursors.WaitCursor;
            try {
                if ((sender as CheckEdit).Checked) {
                    DialogResult dialogResult = XtraMessageBox.Show(Res.Strings.IMAP_SYNC_REQUIRED, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.OK) {
                        DataHandling.DeleteMails(account.AccountId);
                    } else {
                        (sender as CheckEdit).Checked = false;
                    }
                }
            } catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::checkImapOffline_Changed::EX " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Exception);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Toggles the drafts folder box in step with its checkbox. This stays correct only because
        /// loadAccountData set Enabled to match the stored value, and the handler is skipped while
        /// loading.
        /// </summary>
        private void chkImapSaveDraftsOnServer_CheckedChanged(object sender, EventArgs e) {
            if (this.isOpening) {
                return;
            }
            if (this.tbImapDraftsFolder.Enabled) {
                this.tbImapDraftsFolder.Enabled = false;
            } else {
                this.tbImapDraftsFolder.Enabled = true;
            }
        }

        /// <summary>
        /// Same toggle for the sent folder box, with the same reliance on the starting state from
        /// loadAccountData.
        /// </summary>
        private void chkImapSaveSentOnServer_CheckedChanged(object sender, EventArgs e) {
            if (this.isOpening) {
                return;
            }
            if (this.tbImapSentFolder.Enabled) {
                this.tbImapSentFolder.Enabled = false;
            } else {
                this.tbImapSentFolder.Enabled = true;
            }
        }

        /// <summary>
        /// Create Structure to display (temporary) the Folders
        /// </summary>
        /// <param name="Imap">connected IMAP client whose folders are mirrored</param>
        /// <returns>the temporary root path</returns>
        private string createTemporaryFolders(Imap Imap) {
            // Builds a local directory tree under the temp folder, one subfolder per server
            // folder, so the folder selection view can browse the server's folder layout. The tree
            // is rooted at a folder named after the edited address.
            string rootPath = Path.Combine(Path.GetTempPath(), tbAddress.Text);
            string delimiter = string.Empty;
            string newPath = string.Empty;
            // The folder list is used without a null check here, so an exception goes to the
            // calling button handler's catch.
            ImapFolderCollection folders = Utility.safeGetImapFolderColliction(Imap);
            foreach (ImapFolder f in folders) {
                // The delimiter is taken from the first folder that reports one and then used for
                // all names.
                if (String.IsNullOrEmpty(delimiter)) {
                    delimiter = f.Delimiter;
                }

                // With delimiter "/", the server folder "Archive/Old" becomes
                // rootPath\Archive\Old.
                newPath = Path.Combine(rootPath, f.Name.Replace(delimiter, "\\"));
                // Server names containing ".." or rooted parts could resolve outside rootPath.
                // Those are skipped, so directories are only created inside the temporary root.
                if (!isInsideFolder(rootPath, newPath)) {
                    continue;
                }
                if (!Directory.Exists(newPath)) {
                    Directory.CreateDirectory(newPath);
                }

            }
            return rootPath;
        }

        /// <summary>
        /// Checks whether a path lies within the given base folder.
        /// </summary>
        private static bool isInsideFolder(string basePath, string path) {
            // Both paths are resolved to full form and trailing separators removed before
            // comparing, so "C:\tmp\acct\" and "C:\tmp\acct" count as the same folder.
            string fullBase = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The comparison ignores case, and the separator appended to the base stops sibling
            // names from matching. "C:\tmp\acct\Sent" is inside "C:\tmp\acct", but "C:\tmp\acctX"
            // is not.
            return fullPath.Equals(fullBase, StringComparison.OrdinalIgnoreCase) ||
                fullPath.StartsWith(fullBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Delete Structure "temporary display view of folders"
        /// </summary>
        /// <param name="rootPath">the temporary root path</param>
        private void deleteTemporaryFolders(string rootPath) {
            // Deletes the whole temporary tree recursively. A root that does not exist is ignored.
            if(Directory.Exists(rootPath)) {
                Directory.Delete(rootPath, true);
            }
        }

        /// <summary>
        /// Selects a Folder for Draft-Mails on the IMAP-Server
        /// </summary>
        private void btChangeDraft_Click(object sender, EventArgs e) {
            // Opens a session with the stored account settings, mirrors the folders to a temporary
            // tree, and lets the user pick a drafts folder starting at the current one. The choice
            // is converted back to display form relative to the address. Errors are only traced,
            // and the temporary tree is deleted in every case.
            string rootPath = string.Empty;
            string proposedPath = string.Empty;
            try {
                // The using block disposes the IMAP session before the finally block deletes the
                // temporary tree.
                using (Imap Imap = EmailApp.GetImap(account)) {
                    rootPath = createTemporaryFolders(Imap);
                    // The proposed path joins the temporary root with the current display name,
                    // which already uses backslashes like the mirrored tree.
                    proposedPath = Path.Combine(rootPath, tbImapDraftsFolder.Text);
                    EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailModule.EmailDB.Views.SelectImapFolderView.proposedPathType.draft, Imap, rootPath);
                    view.ProposedPath = proposedPath;
                    view.Delimiter = account.ImapDelimiter;
                    view.ShowFolders();
                    if (view.ShowDialog() == DialogResult.OK) {
                        // stripImapFolderPath gets the edited address, the same name used for the
                        // temporary root, to turn the chosen directory back into a folder name.
                        string textDraft = Utility.stripImapFolderPath(view.SelectedFolder, tbAddress.Text);
                        this.tbImapDraftsFolder.Text = textDraft;
                    }
                }
            }
            catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::ChangeDraftFolderClick::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            } finally {
                // Runs even when the connection or the dialog threw, so no mirrored tree stays in
                // the temp folder.
                this.deleteTemporaryFolders(rootPath);
            }
        }
        
        /// <summary>
        /// Selects a Folder for Sent-Mails on the IMAP-Server
        /// </summary>
        private void btChangeSent_Click(object sender, EventArgs e) {
            // Same flow as the drafts picker, for the sent folder.
            string rootPath = string.Empty;
            string proposedPath = string.Empty;
            try {
                using (Imap Imap = EmailApp.GetImap(account)) {
                    rootPath = createTemporaryFolders(Imap);
                    proposedPath = Path.Combine(rootPath, tbImapSentFolder.Text);
                    EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailModule.EmailDB.Views.SelectImapFolderView.proposedPathType.sent, Imap, rootPath);
                    view.ProposedPath = proposedPath;
                    view.Delimiter = account.ImapDelimiter;
                    view.ShowFolders();
                    if (view.ShowDialog() == DialogResult.OK) {
                        string textSent = Utility.stripImapFolderPath(view.SelectedFolder, tbAddress.Text);
                        this.tbImapSentFolder.Text = textSent;
                    }
                }
            }
            catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::ChangeSentFolderClick::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            } finally {
                this.deleteTemporaryFolders(rootPath);
            }
        }
        
        /// <summary>
        /// Selects a Folder for Trash-Mails on the IMAP-Server
        /// </summary>
        private void btChangeTrash_Click(object sender, EventArgs e) {
            // Same flow as the drafts picker, for the trash folder.
            string rootPath = string.Empty;
            string proposedPath = string.Empty;
            try {
                using (Imap Imap = EmailApp.GetImap(account)) {
                    rootPath = createTemporaryFolders(Imap);
                    proposedPath = Path.Combine(rootPath, tbImapTrashFolder.Text);
                    EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailModule.EmailDB.Views.SelectImapFolderView.proposedPathType.trash, Imap, rootPath);
                    view.ProposedPath = proposedPath;
                    view.Delimiter = account.ImapDelimiter;
                    view.ShowFolders();
                    if (view.ShowDialog() == DialogResult.OK) {
                        string textTrash = Utility.stripImapFolderPath(view.SelectedFolder, tbAddress.Text);
                        this.tbImapTrashFolder.Text = textTrash;
                    }
                }
            }
            catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::ChangeTrashFolderClick::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            } finally {
                this.deleteTemporaryFolders(rootPath);
            }
        }

        /// <summary>
        /// Selects a Folder for Inbox-Emails on the IMAP-Server
        /// </summary>
        private void btChangeInbox_Click(object sender, EventArgs e) {
            // Same flow as the drafts picker, for the inbox folder.
            string rootPath = string.Empty;
            string proposedPath = string.Empty;
            try {
                using (Imap Imap = EmailApp.GetImap(account)) {
                    rootPath = createTemporaryFolders(Imap);
                    proposedPath = Path.Combine(rootPath, tbImapInboxFolder.Text);
                    EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailModule.EmailDB.Views.SelectImapFolderView.proposedPathType.inbox, Imap, rootPath);
                    view.ProposedPath = proposedPath;
                    view.Delimiter = account.ImapDelimiter;
                    view.ShowFolders();
                    if (view.ShowDialog() == DialogResult.OK) {
                        string textInbox = Utility.stripImapFolderPath(view.SelectedFolder, tbAddress.Text);
                        this.tbImapInboxFolder.Text = textInbox;
                    }
                }
            }
            catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::ChangeInboxFolderClick::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            } finally {
                this.deleteTemporaryFolders(rootPath);
            }
        }
        #endregion

        #region signatures
        /// <summary>
        /// After the signature manager closes, the three lists are rebuilt, because signatures may
        /// have been added or removed. Each combo is then set back to the account's stored id,
        /// which discards any unsaved combo choice made before opening the manager.
        /// </summary>
        private void btManageSigs_Click(object sender, EventArgs e) {
            EmailModule.EmailDB.Views.ManageSignaturesView view = new EmailModule.EmailDB.Views.ManageSignaturesView();
            view.ShowDialog();
            fillSigCombos();
            selectComboValue(comboNewSig, account.NewSigId);
            selectComboValue(comboReplySig, account.RplSigId);
            selectComboValue(comboFwdSig, account.FwdSigId);
        }
        #endregion

        /// <summary>
        /// Synchronises the account's folders on demand and raises ImapFolderSynched only when that
        /// succeeds. Errors are traced, no event is raised, and the cursor is always reset.
        /// </summary>
        private void btSyncFolders_Click(object sender, EventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            try {
                Utility.synchronizeFolders(this.account.AccountId);
                if (imapFolderSynched != null) {
                    imapFolderSynched(this, EventArgs.Empty);
                }
            } catch (Exception ex) {
                BLL.Trace.Tracer.Instance.WriteLine("EmailModule::AccountInfo::SyncFolders::EX: " + ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            } finally {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region designer

        /// <summary>
        /// Owns the validation providers and the IMAP error provider, so Dispose releases them with
        /// the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblInbox;
        private System.Windows.Forms.Label lblOutbox;
        public System.Windows.Forms.RadioButton radioDiff;
        public System.Windows.Forms.RadioButton radioSame;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxMailAddressValidation;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxPortsAndIntervalValidiation;
        public DevExpress.XtraEditors.TextEdit tbAddress;
        public DevExpress.XtraEditors.TextEdit tbOwnerName;
        public DevExpress.XtraEditors.TextEdit tbAccountName;
        public DevExpress.XtraEditors.TextEdit tbSmtpPass;
        public DevExpress.XtraEditors.TextEdit tbSmtpUser;
        public DevExpress.XtraEditors.TextEdit tbSmtpServer;
        public DevExpress.XtraEditors.TextEdit tbSmtpPort;
        public DevExpress.XtraEditors.TextEdit tbInboxPort;
        public DevExpress.XtraEditors.TextEdit tbInboxServer;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        public DevExpress.XtraEditors.CheckEdit chkSmtpNeedsAuth;
        public DevExpress.XtraEditors.TextEdit tbInterval;
        public DevExpress.XtraEditors.CheckEdit chkInboxGetAuto;
        private DevExpress.XtraEditors.LabelControl lblUseSig;
        private DevExpress.XtraEditors.LabelControl lblPopPort;
        private DevExpress.XtraEditors.LabelControl lblPopServer;
        private DevExpress.XtraEditors.LabelControl lblExPopServer;
        private DevExpress.XtraEditors.LabelControl lblPopUser;
        private DevExpress.XtraEditors.LabelControl lblPopPass;
        public DevExpress.XtraEditors.TextEdit tbInboxUser;
        public DevExpress.XtraEditors.TextEdit tbInboxPass;
        public DevExpress.XtraEditors.CheckEdit chkLeaveOnServer;
        private DevExpress.XtraEditors.LabelControl lblSmtpPort;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblExSmptServer;
        private DevExpress.XtraEditors.LabelControl lblSmtpUser;
        private DevExpress.XtraEditors.LabelControl lblSmtpPass;
        private DevExpress.XtraEditors.LabelControl lblAccountName;
        private DevExpress.XtraEditors.LabelControl lblOwnerName;
        private DevExpress.XtraEditors.LabelControl lblAddress;
        private DevExpress.XtraEditors.LabelControl lblExAddress;
        private DevExpress.XtraEditors.LabelControl lblExOwner;
        private DevExpress.XtraEditors.LabelControl lblExAccName;
        public DevExpress.XtraEditors.CheckEdit chkInboxSecure;
        public DevExpress.XtraEditors.CheckEdit chkSmtpSecure;
        private DevExpress.XtraEditors.LabelControl lblAccountType;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        public DevExpress.XtraEditors.CheckEdit chkImapSaveDraftsOnServer;
        public DevExpress.XtraEditors.CheckEdit chkImapSaveSentOnServer;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        public DevExpress.XtraEditors.TextEdit tbImapDraftsFolder;
        public DevExpress.XtraEditors.TextEdit tbImapSentFolder;
        public DevExpress.XtraEditors.TextEdit tbImapTrashFolder;
        public DevExpress.XtraEditors.CheckEdit chkReceiveOnStart;
        public DevExpress.XtraEditors.CheckEdit chkImapOffline;
        private DevExpress.XtraEditors.LabelControl lblSaveOnServer;
        private DevExpress.XtraEditors.LabelControl lblSave;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCandel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.LabelControl lblHint;
        public DevExpress.XtraEditors.LabelControl lblType;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private System.Windows.Forms.RadioButton radioAsk;
        private System.Windows.Forms.RadioButton radioNever;
        private System.Windows.Forms.RadioButton radioAlways;
        public DevExpress.XtraEditors.CheckEdit chkRequestDeliveryReceipt;
        public DevExpress.XtraEditors.CheckEdit chkRequestReadReceipt;
        public DevExpress.XtraEditors.CheckEdit chkUseHtml;
        private DevExpress.XtraEditors.SimpleButton btChangeSent;
        private DevExpress.XtraEditors.SimpleButton btChangeDraft;
        private DevExpress.XtraEditors.SimpleButton btChangeTrash;
        internal DevExpress.XtraEditors.ColorEdit coleAccountColor;
        private DevExpress.XtraEditors.LabelControl lblColorDesc;
        private DevExpress.XtraEditors.ComboBoxEdit comboNewSig;
        private DevExpress.XtraEditors.LabelControl lblSigFwd;
        private DevExpress.XtraEditors.LabelControl lblSigReply;
        private DevExpress.XtraEditors.LabelControl lblSigNew;
        private DevExpress.XtraEditors.ComboBoxEdit comboFwdSig;
        private DevExpress.XtraEditors.ComboBoxEdit comboReplySig;
        private DevExpress.XtraEditors.SimpleButton btManageSigs;
        private DevExpress.XtraEditors.SimpleButton btChangeInbox;
        private DevExpress.XtraEditors.LabelControl lblInboxFolder;
        internal DevExpress.XtraEditors.TextEdit tbImapInboxFolder;
        private DevExpress.XtraEditors.SimpleButton btSyncFolders;
        private System.Windows.Forms.ErrorProvider imapErrorProvider;

        /// <summary>
        /// Disposes the component container only on an explicit dispose, then lets the base form
        /// release the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies the localized resources and wires the event handlers the
        /// methods above depend on. It also registers not-blank rules for account name and owner
        /// with the mail address provider, and for both server names with the ports provider. The
        /// tab control holds the pages in the order general, servers, signatures, receipts, IMAP
        /// folders, and the OK and Cancel buttons set DialogResult, which AccountInfo_FormClosing
        /// reads.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Konto));
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule5 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule1 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule2 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule3 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            this.lblExOwner = new DevExpress.XtraEditors.LabelControl();
            this.lblExAccName = new DevExpress.XtraEditors.LabelControl();
            this.lblAddress = new DevExpress.XtraEditors.LabelControl();
            this.lblOwnerName = new DevExpress.XtraEditors.LabelControl();
            this.lblExAddress = new DevExpress.XtraEditors.LabelControl();
            this.lblAccountName = new DevExpress.XtraEditors.LabelControl();
            this.tbAddress = new DevExpress.XtraEditors.TextEdit();
            this.tbOwnerName = new DevExpress.XtraEditors.TextEdit();
            this.tbAccountName = new DevExpress.XtraEditors.TextEdit();
            this.chkReceiveOnStart = new DevExpress.XtraEditors.CheckEdit();
            this.chkSmtpSecure = new DevExpress.XtraEditors.CheckEdit();
            this.lblSmtpPass = new DevExpress.XtraEditors.LabelControl();
            this.lblSmtpUser = new DevExpress.XtraEditors.LabelControl();
            this.lblExSmptServer = new DevExpress.XtraEditors.LabelControl();
            this.lblSmtpPort = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.chkLeaveOnServer = new DevExpress.XtraEditors.CheckEdit();
            this.tbInboxPass = new DevExpress.XtraEditors.TextEdit();
            this.lblPopPass = new DevExpress.XtraEditors.LabelControl();
            this.tbInboxUser = new DevExpress.XtraEditors.TextEdit();
            this.lblPopUser = new DevExpress.XtraEditors.LabelControl();
            this.tbInterval = new DevExpress.XtraEditors.TextEdit();
            this.chkInboxGetAuto = new DevExpress.XtraEditors.CheckEdit();
            this.chkSmtpNeedsAuth = new DevExpress.XtraEditors.CheckEdit();
            this.tbSmtpServer = new DevExpress.XtraEditors.TextEdit();
            this.tbSmtpPort = new DevExpress.XtraEditors.TextEdit();
            this.tbSmtpUser = new DevExpress.XtraEditors.TextEdit();
            this.tbSmtpPass = new DevExpress.XtraEditors.TextEdit();
            this.radioDiff = new System.Windows.Forms.RadioButton();
            this.radioSame = new System.Windows.Forms.RadioButton();
            this.lblOutbox = new System.Windows.Forms.Label();
            this.lblType = new DevExpress.XtraEditors.LabelControl();
            this.lblAccountType = new DevExpress.XtraEditors.LabelControl();
            this.chkInboxSecure = new DevExpress.XtraEditors.CheckEdit();
            this.lblExPopServer = new DevExpress.XtraEditors.LabelControl();
            this.lblPopServer = new DevExpress.XtraEditors.LabelControl();
            this.lblPopPort = new DevExpress.XtraEditors.LabelControl();
            this.tbInboxPort = new DevExpress.XtraEditors.TextEdit();
            this.tbInboxServer = new DevExpress.XtraEditors.TextEdit();
            this.lblInbox = new System.Windows.Forms.Label();
            this.chkUseHtml = new DevExpress.XtraEditors.CheckEdit();
            this.lblUseSig = new DevExpress.XtraEditors.LabelControl();
            this.dxMailAddressValidation = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.dxPortsAndIntervalValidiation = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.lblColorDesc = new DevExpress.XtraEditors.LabelControl();
            this.coleAccountColor = new DevExpress.XtraEditors.ColorEdit();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.btManageSigs = new DevExpress.XtraEditors.SimpleButton();
            this.lblSigFwd = new DevExpress.XtraEditors.LabelControl();
            this.lblSigReply = new DevExpress.XtraEditors.LabelControl();
            this.lblSigNew = new DevExpress.XtraEditors.LabelControl();
            this.comboFwdSig = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboReplySig = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboNewSig = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabPage5 = new DevExpress.XtraTab.XtraTabPage();
            this.radioAsk = new System.Windows.Forms.RadioButton();
            this.radioNever = new System.Windows.Forms.RadioButton();
            this.radioAlways = new System.Windows.Forms.RadioButton();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.chkRequestReadReceipt = new DevExpress.XtraEditors.CheckEdit();
            this.chkRequestDeliveryReceipt = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.btSyncFolders = new DevExpress.XtraEditors.SimpleButton();
            this.btChangeInbox = new DevExpress.XtraEditors.SimpleButton();
            this.tbImapInboxFolder = new DevExpress.XtraEditors.TextEdit();
            this.lblInboxFolder = new DevExpress.XtraEditors.LabelControl();
            this.lblHint = new DevExpress.XtraEditors.LabelControl();
            this.chkImapOffline = new DevExpress.XtraEditors.CheckEdit();
            this.btChangeTrash = new DevExpress.XtraEditors.SimpleButton();
            this.lblSave = new DevExpress.XtraEditors.LabelControl();
            this.btChangeDraft = new DevExpress.XtraEditors.SimpleButton();
            this.chkImapSaveDraftsOnServer = new DevExpress.XtraEditors.CheckEdit();
            this.chkImapSaveSentOnServer = new DevExpress.XtraEditors.CheckEdit();
            this.lblSaveOnServer = new DevExpress.XtraEditors.LabelControl();
            this.btChangeSent = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.tbImapTrashFolder = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.tbImapSentFolder = new DevExpress.XtraEditors.TextEdit();
            this.tbImapDraftsFolder = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCandel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.imapErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tbAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOwnerName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAccountName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReceiveOnStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpSecure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLeaveOnServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInboxGetAuto.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpNeedsAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInboxSecure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseHtml.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxMailAddressValidation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxPortsAndIntervalValidiation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.coleAccountColor.Properties)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            this.xtraTabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFwdSig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboReplySig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboNewSig.Properties)).BeginInit();
            this.xtraTabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRequestReadReceipt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRequestDeliveryReceipt.Properties)).BeginInit();
            this.xtraTabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapInboxFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImapOffline.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImapSaveDraftsOnServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImapSaveSentOnServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapTrashFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapSentFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapDraftsFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imapErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblExOwner
            // 
            resources.ApplyResources(this.lblExOwner, "lblExOwner");
            this.lblExOwner.Name = "lblExOwner";
            // 
            // lblExAccName
            // 
            resources.ApplyResources(this.lblExAccName, "lblExAccName");
            this.lblExAccName.Name = "lblExAccName";
            // 
            // lblAddress
            // 
            this.lblAddress.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAddress.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // lblOwnerName
            // 
            this.lblOwnerName.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOwnerName.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblOwnerName, "lblOwnerName");
            this.lblOwnerName.Name = "lblOwnerName";
            // 
            // lblExAddress
            // 
            resources.ApplyResources(this.lblExAddress, "lblExAddress");
            this.lblExAddress.Name = "lblExAddress";
            // 
            // lblAccountName
            // 
            this.lblAccountName.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAccountName.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblAccountName, "lblAccountName");
            this.lblAccountName.Name = "lblAccountName";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            // 
            // tbOwnerName
            // 
            resources.ApplyResources(this.tbOwnerName, "tbOwnerName");
            this.tbOwnerName.Name = "tbOwnerName";
            conditionValidationRule5.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule5, "conditionValidationRule5");
            this.dxMailAddressValidation.SetValidationRule(this.tbOwnerName, conditionValidationRule5);
            // 
            // tbAccountName
            // 
            resources.ApplyResources(this.tbAccountName, "tbAccountName");
            this.tbAccountName.Name = "tbAccountName";
            conditionValidationRule1.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule1, "conditionValidationRule1");
            this.dxMailAddressValidation.SetValidationRule(this.tbAccountName, conditionValidationRule1);
            // 
            // chkReceiveOnStart
            // 
            resources.ApplyResources(this.chkReceiveOnStart, "chkReceiveOnStart");
            this.chkReceiveOnStart.Name = "chkReceiveOnStart";
            this.chkReceiveOnStart.Properties.Caption = resources.GetString("chkReceiveOnStart.Properties.Caption");
            // 
            // chkSmtpSecure
            // 
            resources.ApplyResources(this.chkSmtpSecure, "chkSmtpSecure");
            this.chkSmtpSecure.Name = "chkSmtpSecure";
            this.chkSmtpSecure.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkSmtpSecure.Properties.Appearance.Options.UseFont = true;
            this.chkSmtpSecure.Properties.Caption = resources.GetString("chkSmtpSecure.Properties.Caption");
            this.chkSmtpSecure.CheckedChanged += new System.EventHandler(this.chkSmtpSecure_CheckedChanged);
            // 
            // lblSmtpPass
            // 
            this.lblSmtpPass.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpPass.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblSmtpPass, "lblSmtpPass");
            this.lblSmtpPass.Name = "lblSmtpPass";
            // 
            // lblSmtpUser
            // 
            this.lblSmtpUser.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpUser.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblSmtpUser, "lblSmtpUser");
            this.lblSmtpUser.Name = "lblSmtpUser";
            // 
            // lblExSmptServer
            // 
            resources.ApplyResources(this.lblExSmptServer, "lblExSmptServer");
            this.lblExSmptServer.Name = "lblExSmptServer";
            // 
            // lblSmtpPort
            // 
            this.lblSmtpPort.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpPort.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblSmtpPort, "lblSmtpPort");
            this.lblSmtpPort.Name = "lblSmtpPort";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // chkLeaveOnServer
            // 
            resources.ApplyResources(this.chkLeaveOnServer, "chkLeaveOnServer");
            this.chkLeaveOnServer.Name = "chkLeaveOnServer";
            this.chkLeaveOnServer.Properties.Caption = resources.GetString("chkLeaveOnServer.Properties.Caption");
            this.chkLeaveOnServer.CheckedChanged += new System.EventHandler(this.chkLeaveOnServer_CheckedChanged);
            // 
            // tbInboxPass
            // 
            resources.ApplyResources(this.tbInboxPass, "tbInboxPass");
            this.tbInboxPass.Name = "tbInboxPass";
            this.tbInboxPass.Properties.PasswordChar = '*';
            this.tbInboxPass.EditValueChanged += new System.EventHandler(this.tbPopPass_TextChanged);
            // 
            // lblPopPass
            // 
            this.lblPopPass.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopPass.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblPopPass, "lblPopPass");
            this.lblPopPass.Name = "lblPopPass";
            // 
            // tbInboxUser
            // 
            resources.ApplyResources(this.tbInboxUser, "tbInboxUser");
            this.tbInboxUser.Name = "tbInboxUser";
            this.tbInboxUser.EditValueChanged += new System.EventHandler(this.tbPopUser_TextChanged);
            // 
            // lblPopUser
            // 
            this.lblPopUser.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopUser.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblPopUser, "lblPopUser");
            this.lblPopUser.Name = "lblPopUser";
            // 
            // tbInterval
            // 
            resources.ApplyResources(this.tbInterval, "tbInterval");
            this.tbInterval.Name = "tbInterval";
            // 
            // chkInboxGetAuto
            // 
            resources.ApplyResources(this.chkInboxGetAuto, "chkInboxGetAuto");
            this.chkInboxGetAuto.Name = "chkInboxGetAuto";
            this.chkInboxGetAuto.Properties.Caption = resources.GetString("chkInboxGetAuto.Properties.Caption");
            // 
            // chkSmtpNeedsAuth
            // 
            resources.ApplyResources(this.chkSmtpNeedsAuth, "chkSmtpNeedsAuth");
            this.chkSmtpNeedsAuth.Name = "chkSmtpNeedsAuth";
            this.chkSmtpNeedsAuth.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkSmtpNeedsAuth.Properties.Appearance.Options.UseFont = true;
            this.chkSmtpNeedsAuth.Properties.Caption = resources.GetString("chkSmtpNeedsAuth.Properties.Caption");
            this.chkSmtpNeedsAuth.CheckedChanged += new System.EventHandler(this.chkSmtpNeedsAuth_CheckedChanged);
            // 
            // tbSmtpServer
            // 
            resources.ApplyResources(this.tbSmtpServer, "tbSmtpServer");
            this.tbSmtpServer.Name = "tbSmtpServer";
            conditionValidationRule2.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule2, "conditionValidationRule2");
            this.dxPortsAndIntervalValidiation.SetValidationRule(this.tbSmtpServer, conditionValidationRule2);
            // 
            // tbSmtpPort
            // 
            resources.ApplyResources(this.tbSmtpPort, "tbSmtpPort");
            this.tbSmtpPort.Name = "tbSmtpPort";
            // 
            // tbSmtpUser
            // 
            resources.ApplyResources(this.tbSmtpUser, "tbSmtpUser");
            this.tbSmtpUser.Name = "tbSmtpUser";
            // 
            // tbSmtpPass
            // 
            resources.ApplyResources(this.tbSmtpPass, "tbSmtpPass");
            this.tbSmtpPass.Name = "tbSmtpPass";
            this.tbSmtpPass.Properties.PasswordChar = '*';
            // 
            // radioDiff
            // 
            resources.ApplyResources(this.radioDiff, "radioDiff");
            this.radioDiff.Name = "radioDiff";
            this.radioDiff.TabStop = true;
            this.radioDiff.UseVisualStyleBackColor = true;
            // 
            // radioSame
            // 
            resources.ApplyResources(this.radioSame, "radioSame");
            this.radioSame.Name = "radioSame";
            this.radioSame.TabStop = true;
            this.radioSame.UseVisualStyleBackColor = true;
            this.radioSame.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // lblOutbox
            // 
            resources.ApplyResources(this.lblOutbox, "lblOutbox");
            this.lblOutbox.Name = "lblOutbox";
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblAccountType
            // 
            this.lblAccountType.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAccountType.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblAccountType, "lblAccountType");
            this.lblAccountType.Name = "lblAccountType";
            // 
            // chkInboxSecure
            // 
            resources.ApplyResources(this.chkInboxSecure, "chkInboxSecure");
            this.chkInboxSecure.Name = "chkInboxSecure";
            this.chkInboxSecure.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkInboxSecure.Properties.Appearance.Options.UseFont = true;
            this.chkInboxSecure.Properties.Caption = resources.GetString("chkInboxSecure.Properties.Caption");
            this.chkInboxSecure.CheckedChanged += new System.EventHandler(this.chkPopSecure_CheckedChanged);
            // 
            // lblExPopServer
            // 
            resources.ApplyResources(this.lblExPopServer, "lblExPopServer");
            this.lblExPopServer.Name = "lblExPopServer";
            // 
            // lblPopServer
            // 
            this.lblPopServer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopServer.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblPopServer, "lblPopServer");
            this.lblPopServer.Name = "lblPopServer";
            // 
            // lblPopPort
            // 
            this.lblPopPort.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopPort.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblPopPort, "lblPopPort");
            this.lblPopPort.Name = "lblPopPort";
            // 
            // tbInboxPort
            // 
            resources.ApplyResources(this.tbInboxPort, "tbInboxPort");
            this.tbInboxPort.Name = "tbInboxPort";
            // 
            // tbInboxServer
            // 
            resources.ApplyResources(this.tbInboxServer, "tbInboxServer");
            this.tbInboxServer.Name = "tbInboxServer";
            conditionValidationRule3.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule3, "conditionValidationRule3");
            this.dxPortsAndIntervalValidiation.SetValidationRule(this.tbInboxServer, conditionValidationRule3);
            // 
            // lblInbox
            // 
            resources.ApplyResources(this.lblInbox, "lblInbox");
            this.lblInbox.Name = "lblInbox";
            // 
            // chkUseHtml
            // 
            resources.ApplyResources(this.chkUseHtml, "chkUseHtml");
            this.chkUseHtml.Name = "chkUseHtml";
            this.chkUseHtml.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkUseHtml.Properties.Appearance.Options.UseFont = true;
            this.chkUseHtml.Properties.Caption = resources.GetString("chkUseHtml.Properties.Caption");
            // 
            // lblUseSig
            // 
            this.lblUseSig.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblUseSig.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblUseSig, "lblUseSig");
            this.lblUseSig.Name = "lblUseSig";
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3,
            this.xtraTabPage5,
            this.xtraTabPage4});
            this.xtraTabControl1.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControl1_SelectedPageChanging);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.lblColorDesc);
            this.xtraTabPage1.Controls.Add(this.coleAccountColor);
            this.xtraTabPage1.Controls.Add(this.tbAccountName);
            this.xtraTabPage1.Controls.Add(this.lblExAccName);
            this.xtraTabPage1.Controls.Add(this.lblAccountName);
            this.xtraTabPage1.Controls.Add(this.lblExAddress);
            this.xtraTabPage1.Controls.Add(this.lblAddress);
            this.xtraTabPage1.Controls.Add(this.tbAddress);
            this.xtraTabPage1.Controls.Add(this.lblExOwner);
            this.xtraTabPage1.Controls.Add(this.lblOwnerName);
            this.xtraTabPage1.Controls.Add(this.tbOwnerName);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // lblColorDesc
            // 
            this.lblColorDesc.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblColorDesc.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblColorDesc, "lblColorDesc");
            this.lblColorDesc.Name = "lblColorDesc";
            // 
            // coleAccountColor
            // 
            resources.ApplyResources(this.coleAccountColor, "coleAccountColor");
            this.coleAccountColor.Name = "coleAccountColor";
            this.coleAccountColor.Properties.Appearance.ForeColor = System.Drawing.Color.Transparent;
            this.coleAccountColor.Properties.Appearance.Options.UseForeColor = true;
            this.coleAccountColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("coleAccountColor.Properties.Buttons"))))});
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.radioDiff);
            this.xtraTabPage2.Controls.Add(this.radioSame);
            this.xtraTabPage2.Controls.Add(this.lblInbox);
            this.xtraTabPage2.Controls.Add(this.tbSmtpPass);
            this.xtraTabPage2.Controls.Add(this.lblSmtpPass);
            this.xtraTabPage2.Controls.Add(this.lblType);
            this.xtraTabPage2.Controls.Add(this.tbSmtpUser);
            this.xtraTabPage2.Controls.Add(this.lblSmtpUser);
            this.xtraTabPage2.Controls.Add(this.lblAccountType);
            this.xtraTabPage2.Controls.Add(this.chkSmtpSecure);
            this.xtraTabPage2.Controls.Add(this.chkReceiveOnStart);
            this.xtraTabPage2.Controls.Add(this.chkSmtpNeedsAuth);
            this.xtraTabPage2.Controls.Add(this.lblPopServer);
            this.xtraTabPage2.Controls.Add(this.tbInboxServer);
            this.xtraTabPage2.Controls.Add(this.lblExSmptServer);
            this.xtraTabPage2.Controls.Add(this.chkInboxSecure);
            this.xtraTabPage2.Controls.Add(this.lblSmtpPort);
            this.xtraTabPage2.Controls.Add(this.tbSmtpPort);
            this.xtraTabPage2.Controls.Add(this.lblPopPort);
            this.xtraTabPage2.Controls.Add(this.labelControl1);
            this.xtraTabPage2.Controls.Add(this.tbSmtpServer);
            this.xtraTabPage2.Controls.Add(this.tbInboxPort);
            this.xtraTabPage2.Controls.Add(this.lblExPopServer);
            this.xtraTabPage2.Controls.Add(this.lblPopUser);
            this.xtraTabPage2.Controls.Add(this.tbInterval);
            this.xtraTabPage2.Controls.Add(this.chkLeaveOnServer);
            this.xtraTabPage2.Controls.Add(this.chkInboxGetAuto);
            this.xtraTabPage2.Controls.Add(this.tbInboxUser);
            this.xtraTabPage2.Controls.Add(this.lblOutbox);
            this.xtraTabPage2.Controls.Add(this.tbInboxPass);
            this.xtraTabPage2.Controls.Add(this.lblPopPass);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.btManageSigs);
            this.xtraTabPage3.Controls.Add(this.lblSigFwd);
            this.xtraTabPage3.Controls.Add(this.lblSigReply);
            this.xtraTabPage3.Controls.Add(this.lblSigNew);
            this.xtraTabPage3.Controls.Add(this.comboFwdSig);
            this.xtraTabPage3.Controls.Add(this.comboReplySig);
            this.xtraTabPage3.Controls.Add(this.comboNewSig);
            this.xtraTabPage3.Controls.Add(this.chkUseHtml);
            this.xtraTabPage3.Controls.Add(this.lblUseSig);
            this.xtraTabPage3.Name = "xtraTabPage3";
            resources.ApplyResources(this.xtraTabPage3, "xtraTabPage3");
            // 
            // btManageSigs
            // 
            resources.ApplyResources(this.btManageSigs, "btManageSigs");
            this.btManageSigs.Name = "btManageSigs";
            this.btManageSigs.Click += new System.EventHandler(this.btManageSigs_Click);
            // 
            // lblSigFwd
            // 
            resources.ApplyResources(this.lblSigFwd, "lblSigFwd");
            this.lblSigFwd.Name = "lblSigFwd";
            // 
            // lblSigReply
            // 
            resources.ApplyResources(this.lblSigReply, "lblSigReply");
            this.lblSigReply.Name = "lblSigReply";
            // 
            // lblSigNew
            // 
            resources.ApplyResources(this.lblSigNew, "lblSigNew");
            this.lblSigNew.Name = "lblSigNew";
            // 
            // comboFwdSig
            // 
            resources.ApplyResources(this.comboFwdSig, "comboFwdSig");
            this.comboFwdSig.Name = "comboFwdSig";
            this.comboFwdSig.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboFwdSig.Properties.Buttons"))))});
            this.comboFwdSig.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboReplySig
            // 
            resources.ApplyResources(this.comboReplySig, "comboReplySig");
            this.comboReplySig.Name = "comboReplySig";
            this.comboReplySig.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboReplySig.Properties.Buttons"))))});
            this.comboReplySig.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboNewSig
            // 
            resources.ApplyResources(this.comboNewSig, "comboNewSig");
            this.comboNewSig.Name = "comboNewSig";
            this.comboNewSig.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboNewSig.Properties.Buttons"))))});
            this.comboNewSig.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // xtraTabPage5
            // 
            this.xtraTabPage5.Controls.Add(this.radioAsk);
            this.xtraTabPage5.Controls.Add(this.radioNever);
            this.xtraTabPage5.Controls.Add(this.radioAlways);
            this.xtraTabPage5.Controls.Add(this.labelControl5);
            this.xtraTabPage5.Controls.Add(this.labelControl6);
            this.xtraTabPage5.Controls.Add(this.chkRequestReadReceipt);
            this.xtraTabPage5.Controls.Add(this.chkRequestDeliveryReceipt);
            this.xtraTabPage5.Controls.Add(this.labelControl7);
            this.xtraTabPage5.Name = "xtraTabPage5";
            resources.ApplyResources(this.xtraTabPage5, "xtraTabPage5");
            // 
            // radioAsk
            // 
            resources.ApplyResources(this.radioAsk, "radioAsk");
            this.radioAsk.Name = "radioAsk";
            this.radioAsk.TabStop = true;
            this.radioAsk.UseVisualStyleBackColor = true;
            // 
            // radioNever
            // 
            resources.ApplyResources(this.radioNever, "radioNever");
            this.radioNever.Name = "radioNever";
            this.radioNever.TabStop = true;
            this.radioNever.UseVisualStyleBackColor = true;
            // 
            // radioAlways
            // 
            resources.ApplyResources(this.radioAlways, "radioAlways");
            this.radioAlways.Name = "radioAlways";
            this.radioAlways.TabStop = true;
            this.radioAlways.UseVisualStyleBackColor = true;
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl5.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // chkRequestReadReceipt
            // 
            resources.ApplyResources(this.chkRequestReadReceipt, "chkRequestReadReceipt");
            this.chkRequestReadReceipt.Name = "chkRequestReadReceipt";
            this.chkRequestReadReceipt.Properties.Caption = resources.GetString("chkRequestReadReceipt.Properties.Caption");
            // 
            // chkRequestDeliveryReceipt
            // 
            resources.ApplyResources(this.chkRequestDeliveryReceipt, "chkRequestDeliveryReceipt");
            this.chkRequestDeliveryReceipt.Name = "chkRequestDeliveryReceipt";
            this.chkRequestDeliveryReceipt.Properties.Caption = resources.GetString("chkRequestDeliveryReceipt.Properties.Caption");
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.btSyncFolders);
            this.xtraTabPage4.Controls.Add(this.btChangeInbox);
            this.xtraTabPage4.Controls.Add(this.tbImapInboxFolder);
            this.xtraTabPage4.Controls.Add(this.lblInboxFolder);
            this.xtraTabPage4.Controls.Add(this.lblHint);
            this.xtraTabPage4.Controls.Add(this.chkImapOffline);
            this.xtraTabPage4.Controls.Add(this.btChangeTrash);
            this.xtraTabPage4.Controls.Add(this.lblSave);
            this.xtraTabPage4.Controls.Add(this.btChangeDraft);
            this.xtraTabPage4.Controls.Add(this.chkImapSaveDraftsOnServer);
            this.xtraTabPage4.Controls.Add(this.chkImapSaveSentOnServer);
            this.xtraTabPage4.Controls.Add(this.lblSaveOnServer);
            this.xtraTabPage4.Controls.Add(this.btChangeSent);
            this.xtraTabPage4.Controls.Add(this.labelControl4);
            this.xtraTabPage4.Controls.Add(this.tbImapTrashFolder);
            this.xtraTabPage4.Controls.Add(this.labelControl3);
            this.xtraTabPage4.Controls.Add(this.tbImapSentFolder);
            this.xtraTabPage4.Controls.Add(this.tbImapDraftsFolder);
            this.xtraTabPage4.Controls.Add(this.labelControl2);
            this.xtraTabPage4.Name = "xtraTabPage4";
            resources.ApplyResources(this.xtraTabPage4, "xtraTabPage4");
            // 
            // btSyncFolders
            // 
            resources.ApplyResources(this.btSyncFolders, "btSyncFolders");
            this.btSyncFolders.Name = "btSyncFolders";
            this.btSyncFolders.Click += new System.EventHandler(this.btSyncFolders_Click);
            // 
            // btChangeInbox
            // 
            resources.ApplyResources(this.btChangeInbox, "btChangeInbox");
            this.btChangeInbox.Name = "btChangeInbox";
            this.btChangeInbox.Click += new System.EventHandler(this.btChangeInbox_Click);
            // 
            // tbImapInboxFolder
            // 
            resources.ApplyResources(this.tbImapInboxFolder, "tbImapInboxFolder");
            this.tbImapInboxFolder.Name = "tbImapInboxFolder";
            // 
            // lblInboxFolder
            // 
            resources.ApplyResources(this.lblInboxFolder, "lblInboxFolder");
            this.lblInboxFolder.Name = "lblInboxFolder";
            // 
            // lblHint
            // 
            this.lblHint.AllowHtmlString = true;
            resources.ApplyResources(this.lblHint, "lblHint");
            this.lblHint.Name = "lblHint";
            // 
            // chkImapOffline
            // 
            resources.ApplyResources(this.chkImapOffline, "chkImapOffline");
            this.chkImapOffline.Name = "chkImapOffline";
            this.chkImapOffline.Properties.Caption = resources.GetString("chkImapOffline.Properties.Caption");
            this.chkImapOffline.CheckedChanged += new System.EventHandler(this.chkImapOffline_CheckedChanged);
            // 
            // btChangeTrash
            // 
            resources.ApplyResources(this.btChangeTrash, "btChangeTrash");
            this.btChangeTrash.Name = "btChangeTrash";
            this.btChangeTrash.Click += new System.EventHandler(this.btChangeTrash_Click);
            // 
            // lblSave
            // 
            this.lblSave.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSave.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblSave, "lblSave");
            this.lblSave.Name = "lblSave";
            // 
            // btChangeDraft
            // 
            resources.ApplyResources(this.btChangeDraft, "btChangeDraft");
            this.btChangeDraft.Name = "btChangeDraft";
            this.btChangeDraft.Click += new System.EventHandler(this.btChangeDraft_Click);
            // 
            // chkImapSaveDraftsOnServer
            // 
            resources.ApplyResources(this.chkImapSaveDraftsOnServer, "chkImapSaveDraftsOnServer");
            this.chkImapSaveDraftsOnServer.Name = "chkImapSaveDraftsOnServer";
            this.chkImapSaveDraftsOnServer.Properties.Caption = resources.GetString("chkImapSaveDraftsOnServer.Properties.Caption");
            this.chkImapSaveDraftsOnServer.CheckedChanged += new System.EventHandler(this.chkImapSaveDraftsOnServer_CheckedChanged);
            // 
            // chkImapSaveSentOnServer
            // 
            resources.ApplyResources(this.chkImapSaveSentOnServer, "chkImapSaveSentOnServer");
            this.chkImapSaveSentOnServer.Name = "chkImapSaveSentOnServer";
            this.chkImapSaveSentOnServer.Properties.Caption = resources.GetString("chkImapSaveSentOnServer.Properties.Caption");
            this.chkImapSaveSentOnServer.CheckedChanged += new System.EventHandler(this.chkImapSaveSentOnServer_CheckedChanged);
            // 
            // lblSaveOnServer
            // 
            this.lblSaveOnServer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSaveOnServer.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.lblSaveOnServer, "lblSaveOnServer");
            this.lblSaveOnServer.Name = "lblSaveOnServer";
            // 
            // btChangeSent
            // 
            resources.ApplyResources(this.btChangeSent, "btChangeSent");
            this.btChangeSent.Name = "btChangeSent";
            this.btChangeSent.Click += new System.EventHandler(this.btChangeSent_Click);
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // tbImapTrashFolder
            // 
            resources.ApplyResources(this.tbImapTrashFolder, "tbImapTrashFolder");
            this.tbImapTrashFolder.Name = "tbImapTrashFolder";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // tbImapSentFolder
            // 
            resources.ApplyResources(this.tbImapSentFolder, "tbImapSentFolder");
            this.tbImapSentFolder.Name = "tbImapSentFolder";
            // 
            // tbImapDraftsFolder
            // 
            resources.ApplyResources(this.tbImapDraftsFolder, "tbImapDraftsFolder");
            this.tbImapDraftsFolder.Name = "tbImapDraftsFolder";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButtonCandel
            // 
            resources.ApplyResources(this.simpleButtonCandel, "simpleButtonCandel");
            this.simpleButtonCandel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCandel.Name = "simpleButtonCandel";
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOk.Name = "simpleButtonOk";
            // 
            // imapErrorProvider
            // 
            this.imapErrorProvider.ContainerControl = this;
            // 
            // Konto
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.simpleButtonCandel);
            this.Controls.Add(this.xtraTabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Konto";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AccountInfo_FormClosing);
            this.Load += new System.EventHandler(this.AccountInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tbAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOwnerName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAccountName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReceiveOnStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpSecure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLeaveOnServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInboxGetAuto.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpNeedsAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInboxSecure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseHtml.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxMailAddressValidation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxPortsAndIntervalValidiation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.coleAccountColor.Properties)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            this.xtraTabPage3.ResumeLayout(false);
            this.xtraTabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFwdSig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboReplySig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboNewSig.Properties)).EndInit();
            this.xtraTabPage5.ResumeLayout(false);
            this.xtraTabPage5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRequestReadReceipt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRequestDeliveryReceipt.Properties)).EndInit();
            this.xtraTabPage4.ResumeLayout(false);
            this.xtraTabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapInboxFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImapOffline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImapSaveDraftsOnServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkImapSaveSentOnServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapTrashFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapSentFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbImapDraftsFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imapErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
