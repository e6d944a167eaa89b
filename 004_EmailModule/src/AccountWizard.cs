using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Rebex.Mail;
using Rebex.Mime.Headers;
using Rebex.Net;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;

using EmailModule.EmailDB.Utility;
using EmailModule.EmailDB.BLL;
using BLL.Trace;

namespace EmailModule
{
    public partial class AccountWizard : DevExpress.XtraEditors.XtraForm
    {
        #region Fields

        private List<EmailInboxServerSettings> inboxSettingsList;
        private List<EmailOutboxSettings> outboxSettingsList;

        private string draftFolderName;
        private string sentFolderName;
        private string trashFolderName;
        private string inboxFolderName;
        private string delimiter;
        /// <summary>
        /// The *Connected flags record that the last test passed with the current inputs. The
        /// *Successful flags are set only when a test is skipped because *Connected was already
        /// true. The edit handlers clear both, which forces a new test.
        /// </summary>
        private bool imapConnected = false;
        private bool imapSuccessful = false;
        private bool popSuccessful;
        private bool popConnected;
        private bool smtpSuccessful;
        private bool smtpConnected;

        #endregion

        #region Construction

        /// <summary>
        /// constuctor to initialize the class
        /// </summary>
        public AccountWizard()
        {
            this.InitializeComponent();
        }

        //Actions
        /// <summary>
        /// after loading the wizard controls are filled and predefined values are set / validation rules established
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccountWizard_Load(object sender, EventArgs e)
        {
            // Order matters: the combos and server table are filled first, then defaults select
            // from them, and the validation rules come last.
            fillSigCombos();
            fillServerSettingsList();
            setDefaultValues();
            setValidationRules();
        }

        /// <summary>
        /// the default signature values are read from the database into the signature controls
        /// </summary>
        private void fillSigCombos()
        {
            List<Signature> signatures = DataHandling.getSignatures();

            comboNewSig.Properties.Items.Clear();
            // Index 0 holds the "no signature" entry with id -1, which setDefaultValues selects.
            // The same layout is used for all three combos.
            comboNewSig.Properties.Items.Add(new ComboObjectSignature(-1, Res.Strings.SIG_COMBO_NO));
            foreach (Signature sig in signatures)
            {
                comboNewSig.Properties.Items.Add(new ComboObjectSignature(sig));
            }

            comboReplySig.Properties.Items.Clear();
            comboReplySig.Properties.Items.Add(new ComboObjectSignature(-1, Res.Strings.SIG_COMBO_NO));
            foreach (Signature sig in signatures)
            {
                comboReplySig.Properties.Items.Add(new ComboObjectSignature(sig));
            }

            comboFwdSig.Properties.Items.Clear();
            comboFwdSig.Properties.Items.Add(new ComboObjectSignature(-1, Res.Strings.SIG_COMBO_NO));
            foreach (Signature sig in signatures)
            {
                comboFwdSig.Properties.Items.Add(new ComboObjectSignature(sig));
            }
        }

        /// <summary>
        /// the predefined server settings are stored into memory for later comparison
        /// </summary>
        private void fillServerSettingsList()
        {
            inboxSettingsList = new List<EmailInboxServerSettings>();
            outboxSettingsList = new List<EmailOutboxSettings>();

            // Inbox suggestions hold one entry per domain and account type: server, port, secure
            // flag, and how the login name is formed from the address.
            inboxSettingsList.Add(new EmailInboxServerSettings("gmx.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                                "pop.gmx.net", 995, true,
                                                                EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("gmx.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                               "imap.gmx.net", 993, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("gmx.net", EmailInboxServerSettings.EmailAccountType.Pop,
                                                               "pop.gmx.net", 995, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("gmx.net", EmailInboxServerSettings.EmailAccountType.Imap,
                                                               "imap.gmx.net", 993, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("googlemail.com", EmailInboxServerSettings.EmailAccountType.Pop,
                                                               "pop.googlemail.com", 995, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("googlemail.com", EmailInboxServerSettings.EmailAccountType.Imap,
                                                               "imap.googlemail.com", 993, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("gmail.com", EmailInboxServerSettings.EmailAccountType.Pop,
                                                               "pop.gmail.com", 995, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("gmail.com", EmailInboxServerSettings.EmailAccountType.Imap,
                                                               "imap.gmail.com", 993, true,
                                                               EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("web.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.web.de", 995, true,
                                                    EmailInboxServerSettings.UserNameType.AddressWithoutDomain));
            inboxSettingsList.Add(new EmailInboxServerSettings("web.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                    "imap.web.de", 993, true,
                                                    EmailInboxServerSettings.UserNameType.AddressWithoutDomain));

            inboxSettingsList.Add(new EmailInboxServerSettings("arcor.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.arcor.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.AddressWithoutDomain));
            inboxSettingsList.Add(new EmailInboxServerSettings("arcor.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                    "imap.arcor.de", 143, false,
                                                    EmailInboxServerSettings.UserNameType.AddressWithoutDomain));

            inboxSettingsList.Add(new EmailInboxServerSettings("freenet.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "mx.freenet.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("freenet.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                    "mx.freenet.de", 143, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("yahoo.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop.mail.yahoo.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.AddressWithoutDomain));

            inboxSettingsList.Add(new EmailInboxServerSettings("alice.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.alice.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("alice.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                    "imap.alice.de", 143, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("kabelmail.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.kabelmail.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("o2online.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop.o2online.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("o2online.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                    "imap.o2online.de", 143, false,
                                                    EmailInboxServerSettings.UserNameType.AddressWithoutDomain));

            inboxSettingsList.Add(new EmailInboxServerSettings("t-online.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "popmail.t-online.de", 110, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));
            inboxSettingsList.Add(new EmailInboxServerSettings("t-online.de", EmailInboxServerSettings.EmailAccountType.Imap,
                                                    "imapmail.t-online.de", 143, false,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("live.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.live.com", 995, true,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("hotmail.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.live.com", 995, true,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("hotmail.com", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.live.com", 995, true,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("outlook.de", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.live.com", 995, true,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            inboxSettingsList.Add(new EmailInboxServerSettings("outlook.com", EmailInboxServerSettings.EmailAccountType.Pop,
                                                    "pop3.live.com", 995, true,
                                                    EmailInboxServerSettings.UserNameType.FullAddress));

            // Outbox suggestions hold one entry per domain: server, port, secure flag and whether
            // login is required.
            outboxSettingsList.Add(new EmailOutboxSettings("gmx.de", "mail.gmx.net", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("gmx.net", "mail.gmx.net", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("googlemail.com", "smtp.googlemail.com", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("gmail.com", "smtp.gmail.com", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("web.de", "smtp.web.de", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("arcor.de", "mail.arcor.de", 25, false, true));
            outboxSettingsList.Add(new EmailOutboxSettings("freenet.de", "mx.freenet.de", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("yahoo.de", "smtp.mail.yahoo.de", 25, false, true));
            outboxSettingsList.Add(new EmailOutboxSettings("alice.de", "smtp.alice.de", 25, false, true));
            outboxSettingsList.Add(new EmailOutboxSettings("kabelmail.de", "smtp.kabelmail.de", 25, false, true));
            outboxSettingsList.Add(new EmailOutboxSettings("o2online.de", "mail.o2online.de", 25, false, true));
            outboxSettingsList.Add(new EmailOutboxSettings("t-online.de", "smtpmail.t-online.de", 25, false, true));
            outboxSettingsList.Add(new EmailOutboxSettings("live.de", "smtp.live.com", 25, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("hotmail.de", "smtp.live.com", 25, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("hotmail.com", "smtp.live.com", 25, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("outlook.de", "smtp.live.com", 587, true, true));
            outboxSettingsList.Add(new EmailOutboxSettings("outlook.com", "smtp.live.com", 587, true, true));
        }

        /// <summary>
        /// the validation rules for the inbox and outbox are added to the controls to check after each input
        /// </summary>
        private void setValidationRules()
        {      
           
            // The address rule is on the same provider as the name rules, so the address page and
            // the finish step check it together.
            EmailValidationRuleWithoutAccount mailRule = new EmailValidationRuleWithoutAccount();
            mailRule.ErrorText = Res.Strings.VAL_ADDRESSNOTVALID;
            mailRule.ErrorType = ErrorType.Critical;
            dxValidationProvider1.SetValidationRule(tbMailAddress, mailRule);
            PortValidationRule portRule = new PortValidationRule();
            portRule.ErrorText = Res.Strings.VAL_PORTNOTVALID;
            portRule.ErrorType = ErrorType.Critical; ;
            dxValidationProvider2.SetValidationRule(tbInboxPort, portRule);
            PortValidationRule portRule2 = new PortValidationRule();
            portRule2.ErrorText = Res.Strings.VAL_PORTNOTVALID;
            portRule2.ErrorType = ErrorType.Critical; ;
            dxValidationProvider3.SetValidationRule(tbSmtpPort, portRule2);

        }

        /// <summary>
        /// if necssary to enter the stmp password own each change is noted
        /// </summary>
        /// <param name="status"></param>
        private void setSmtpAuthSection(bool status)
        {
            tbSmtpPass.Enabled = status;
            tbSmtpUser.Enabled = status;
            lblSmtpPass.Enabled = status;
            lblSmtpUser.Enabled = status;
        }

        /// <summary>
        /// smtp authentication necessary is checked
        /// </summary>
        /// <param name="status"></param>
        private void setNeedsAuthSection(bool status)
        {
            rgSmtpAuth.Enabled = status;
        }
        /// <summary>
        /// the given signature id is selected into the signature comboboxes
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="value"></param>
        private void selectComboValue(ComboBoxEdit comboBox, int value)
        {
            // If no item has the id, the loop ends on the last index, so the last item is
            // selected. With an empty list, index 0 is set.
            int selected = 0;
            for (int i = 0; i < comboBox.Properties.Items.Count; i++)
            {
                selected = i;
                ComboObjectSignature item = (ComboObjectSignature)comboBox.Properties.Items[i];
                if (item.Id == value)
                {
                    break;
                }
            }

            comboBox.SelectedIndex = selected;
        }

        /// <summary>
        /// the predefined default settings are filled into the controls of the form after load
        /// </summary>
        private void setDefaultValues()
        {
            // Both SMTP login sections start disabled. They are unlocked by chkSmtpNeedsAuth and
            // rgSmtpAuth.
            setSmtpAuthSection(false);
            setNeedsAuthSection(false);
            tbInboxPort.Text = "" + 110;
            tbSmtpPort.Text = "" + 25;
            rgSmtpAuth.SelectedIndex = 0;
            chkLeave.Checked = true;
            chkSmtpNeedsAuth.Checked = false;
            selectComboValue(comboNewSig, -1);
            selectComboValue(comboReplySig, -1);
            selectComboValue(comboFwdSig, -1);
            radioGroupType.EditValue = "Pop3";
        }

        //Finish
        /// <summary>
        /// when the wizard is finished by clicking the finish button a new account is created from the setting data
        /// in the controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            // typing mistakes can be detected in this step
            if (dxValidationProvider1.Validate())
            {
                // Order matters here. The account is stored first, the account and IMAP lists are
                // then reloaded so they contain it, and only then are its folders set up by the
                // new id.
                int accId = CreateAccount();
                EmailApp.Instance.fillAccountList();
                EmailApp.Instance.fillImapList();
                Utility.SetupImapFolders(accId);
            }
            else e.Cancel = true;
        }

        private int getSigIdNew
        {
            get
            {
                ComboObjectSignature sig = (ComboObjectSignature)comboNewSig.SelectedItem;
                return sig.Id;
            }
        }

        private int getSigIdReply
        {
            get
            {
                ComboObjectSignature sig = (ComboObjectSignature)comboReplySig.SelectedItem;
                return sig.Id;
            }
        }

        private int getSigIdFwd
        {
            get
            {
                ComboObjectSignature sig = (ComboObjectSignature)comboFwdSig.SelectedItem;
                return sig.Id;
            }
        }

        /// <summary>
        /// a new account object is created as basis for later account creation in the database
        /// </summary>
        /// <returns></returns>
        private int CreateAccount()
        {
            MailAccount account = new MailAccount();
            account.AccountName = tbAccName.Text;
            account.OwnerName = tbOwnerName.Text;
            account.MailAddress = tbMailAddress.Text;
            account.ColorValue = EmailApp.Instance.getDefaultColor().ToArgb();

            account.InServer = tbInboxServer.Text;
            // Int32.Parse throws on non-numeric text. The port rules on the inbox and outbox pages
            // are what keep this from failing here.
            account.InPort = Int32.Parse(tbInboxPort.Text);
            account.InUser = tbInboxUser.Text;
            account.InPass = tbInboxPass.Text;
            account.InAutoGet = true;
            account.InSecure = chkInboxSecure.Checked;
            account.InInterval = 15;

            if (radioGroupType.EditValue.ToString() == "Pop3")
            {
                account.IsImap = false;
                account.PopLeaveOnServer = chkLeave.Checked;
            }
            else
            {
                account.IsImap = true;
                account.ImapOffline = false;
            }

            account.OutServer = tbSmtpServer.Text;
            account.OutPort = Int32.Parse(tbSmtpPort.Text);
            account.OutSecure = chkSmtpSecure.Checked;
            account.OutNeedsAuth = chkSmtpNeedsAuth.Checked;

            if (account.OutNeedsAuth == false)
            {
                account.OutUser = "";
                account.OutPass = "";
            }
            else
            {
                // The choice of SMTP credentials must stay in step with checkSmtpConnection, so
                // that the stored login is the one that was tested.
                if (rgSmtpAuth.EditValue.ToString() == "smtpAuthInbox")
                {
                    account.OutUser = account.InUser;
                    account.OutPass = account.InPass;
                }
                else
                {
                    account.OutUser = tbSmtpUser.Text;
                    account.OutPass = tbSmtpPass.Text;
                }
            }

            account.ReceiveOnStart = true;
            account.RequestReadReceipt = false;
            account.RequestDeliveryReceipt = false;
            account.RespondReadReceipt = MailAccount.receiptOptions.never;
            account.UseHtml = true;
            // Only the first account ever created becomes the default account.
            account.IsDefault = (EmailApp.Instance.AccountList.Count) < 1;
            account.NewSigId = getSigIdNew;
            account.RplSigId = getSigIdReply;
            account.FwdSigId = getSigIdFwd;

            if (account.IsImap == true)
            {
                account.ImapDelimiter = delimiter; //wenn hier was anderes drinnen steht failen die IMAP-Aktionen :(
                // These two flags must be set before createSpecialImapFolder, which reads them
                // from the account to decide whether to create the drafts and sent folders.
                account.ImapSaveDrafts = chkUsedrafts.Checked;
                account.ImapSaveSent = chkUseSent.Checked;
                // Folders are created from the wizard's own name fields, not from the account
                // properties. Those properties are filled only after this call.
                createSpecialImapFolder(account);
                account.ImapInboxFolder = inboxFolderName;
                account.ImapTrashFolder = trashFolderName;
                // The names are kept even when no copies are saved there: the folder sync tells the
                // outgoing folders by them (Utility.checkIsIncoming).
                account.ImapSentFolder = sentFolderName;
                account.ImapDraftFolder = draftFolderName;
            }

            return account.Create(EmailApp.Instance.DataAccess, true);
        }

        /// <summary>
        /// the IMAP folders needed for the Email Module are searched and, if not already found, created at the given IMAP-server
        /// </summary>
        /// <param name="account"></param>
        private void createSpecialImapFolder(MailAccount account)
        {
            using (Rebex.Net.Imap imap = EmailApp.GetImap(account))
            {
                try
                {
                    // An empty name means none was found or probed. Such folders are not created.
                    // Errors are only traced, so the account is still stored.
                    if (trashFolderName != "" && imap.FolderExists(trashFolderName) == false)
                    {
                        imap.CreateFolder(trashFolderName);
                    }
                    if (account.ImapSaveDrafts == true)
                    {
                        if (draftFolderName != "")
                        {
                            if (imap.FolderExists(draftFolderName) == false)
                            {
                                imap.CreateFolder(draftFolderName);
                            }
                        }
                    }
                    if (account.ImapSaveSent == true)
                    {
                        if (sentFolderName != "")
                        {
                            if (imap.FolderExists(sentFolderName) == false)
                            {
                                imap.CreateFolder(sentFolderName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine("EmailModule::AccountWizard::CreateSpecialImpaFolder: " + ex.ToString(), Tracer.MessageTypes.CriticalError);
                }
            }
        }

        /// <summary>
        /// first the standard-folder-names are set, then if possible upsated with the server specific names on the given IMAP server
        /// </summary>
        private void proposeSpecialImapFolder()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            Rebex.Net.Imap imapwahl = getImap();

            /* Die Server-Spezifische-Namen zunächst durchlaufen, 
             * im Nachgang werden jedoch die Standardnamen mit '/' nach einem passenden Eintrag untersucht. 
             * ist er nicht zu finden wird der Standardname (in der Regel für dovecoat-server passend) genommen.
             * Hat der Server kein Dovecoat-Style, wird der Pfad manuell vom Benutzer vorgegeben. */

            string draftFolderName = "";
            string sentFolderName = "";
            string trashFolderName = "";
            string inboxFolderName = "";
            string standardDrafts = MailAccount.DefaultImapDraftsFolder;
            string standardSent = MailAccount.DefaultImapSentFolder;
            string standardTrash = MailAccount.DefaultImapDeletedFolder;

            try
            {
                string parentFolder = ""; //notwendig für Nicht-Dovecoat Imap-Server, default = ""
                Rebex.Net.ImapFolderCollection ids = Utility.safeGetImapFolderColliction(imapwahl);

                // Each name is filled from the first folder whose Purpose matches or whose name
                // ends with the standard name. Later matches are ignored once the name is
                // non-empty. parentFolder is the first folder in list order that may hold
                // subfolders.
                foreach (ImapFolder imapfolder in ids)
                {
                    if (imapfolder.CanContainInferiors && parentFolder == "")
                    {
                        parentFolder = imapfolder.Name;
                    }

                    if (trashFolderName == "")
                    {
                        if (imapfolder.Purpose == "Trash")
                        {
                            trashFolderName = imapfolder.Name;
                        }
                        if (imapfolder.Name.EndsWith(standardTrash))
                        {
                            trashFolderName = imapfolder.Name;
                        }
                    }
                    if (sentFolderName == "")
                    {
                        if (imapfolder.Purpose == "Sent")
                        {
                            sentFolderName = imapfolder.Name;
                        }
                        if (imapfolder.Name.EndsWith(standardSent))
                        {
                            sentFolderName = imapfolder.Name;
                        }
                    }
                    if (draftFolderName == "")
                    {
                        if (imapfolder.Purpose == "Drafts")
                        {
                            draftFolderName = imapfolder.Name;
                        }
                        if (imapfolder.Name.EndsWith(standardDrafts))
                        {
                            draftFolderName = imapfolder.Name;
                        }
                    }
                    if (inboxFolderName == "")
                    {
                        if (imapfolder.Purpose == "Inbox")
                        {
                            inboxFolderName = imapfolder.Name;
                        }
                        if (imapfolder.Name.EndsWith(EmailModule.EmailDB.BLL.MailAccount.DefaultImapInboxName))
                        {
                            inboxFolderName = imapfolder.Name;
                        }
                    }
                }

                // The hierarchy delimiter is taken from the first listed folder only. All later
                // Replace calls between IMAP names and local paths use this one value.
                if (ids.Count > 0)
                {
                    ImapFolder unterordner = ids[0];
                    delimiter = unterordner.Delimiter;
                }

                //wenn am Server Dovecoat-style gefunden wurde, sind alle Werte != null bzw. != ""
                //sonst in die etannten Standard-Wix-Strukturen einmal die Standard-Verzeichnisnamen
                //versuchen anzulegen.
                //Im Fehlerfall noch einmal damit in den des Vaterordners legen.

                if (draftFolderName == "")
                {
                    try
                    {
                        if (imapwahl.FolderExists(standardDrafts) == false)
                        {
                            imapwahl.CreateFolder(standardDrafts);
                            draftFolderName = standardDrafts;
                            imapwahl.DeleteFolder(standardDrafts);
                        }
                    }
                    catch
                    {
                        try
                        {
                            string newString = parentFolder + delimiter + standardDrafts;
                            if (imapwahl.FolderExists(newString) == false)
                            {
                                imapwahl.CreateFolder(newString);
                                draftFolderName = newString;
                                imapwahl.DeleteFolder(newString);
                            }
                        }
                        catch (Exception ex2)
                        {
                            Tracer.Instance.WriteLine("AccountWizard_CreateSpecialImapFolder: Hoffnungsloser Fall; Entwurf-Ordner anlegen klappt nicht: " + ex2.Message, Tracer.MessageTypes.CriticalError);
                        }
                    }
                }
                if (sentFolderName == "")
                {
                    try
                    {
                        if (imapwahl.FolderExists(standardSent) == false)
                        {
                            imapwahl.CreateFolder(standardSent);
                            sentFolderName = standardSent;
                            imapwahl.DeleteFolder(standardSent);
                        }
                    }
                    catch
                    {
                        try
                        {
                            string newString = parentFolder + delimiter + standardSent;
                            if (imapwahl.FolderExists(newString) == false)
                            {
                                imapwahl.CreateFolder(newString);
                                sentFolderName = newString;
                                imapwahl.DeleteFolder(newString);
                            }
                        }
                        catch (Exception ex2)
                        {
                            Tracer.Instance.WriteLine("AccountWizard_CreateSpecialImapFolder: Hoffnungsloser Fall; Gesendet-Ordner anlegen klappt nicht " + ex2.Message, Tracer.MessageTypes.CriticalError);
                        }
                    }
                }
                if (trashFolderName == "")
                {
                    try
                    {
                        if (imapwahl.FolderExists(standardTrash) == false)
                        {
                            imapwahl.CreateFolder(standardTrash);
                            trashFolderName = standardTrash;
                            imapwahl.DeleteFolder(standardTrash);
                        }
                    }
                    catch
                    {
                        try
                        {
                            string newString = parentFolder + delimiter + standardTrash;
                            if (imapwahl.FolderExists(newString) == false)
                            {
                                imapwahl.CreateFolder(newString);
                                trashFolderName = newString;
                                imapwahl.DeleteFolder(newString);
                            }
                        }
                        catch (Exception ex2)
                        {
                            Tracer.Instance.WriteLine("AccountWizard_CreateSpecialImapFolder: Hoffnungsloser Fall; Müll-Ordner anlegen klappt nicht: " + ex2.Message, Tracer.MessageTypes.CriticalError);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("AccountWizard_CreateNewAccount(): " + ex.Message, Tracer.MessageTypes.CriticalError);
            }
            finally
            {
                imapwahl.Disconnect();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            }
            // The locals shadow the fields and are copied only here, after the finally block.
            // Because the catch blocks swallow errors, the fields always receive whatever was
            // found up to the failure.
            this.draftFolderName = draftFolderName;
            this.sentFolderName = sentFolderName;
            this.trashFolderName = trashFolderName;
            this.inboxFolderName = inboxFolderName;
        }

        //EditValueChanged
        /// <summary>
        /// when the username is changed it is saved into the user fields of pop, imap, and smtp inputs and the check flags are reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbPopUser_EditValueChanged(object sender, EventArgs e)
        {
            // Writing tbSmtpUser fires its EditValueChanged (inputFieldsOutbox_ValueChanged). So a
            // new inbox user name also clears the SMTP test flags, not only the inbox ones.
            tbSmtpUser.Text = (sender as TextEdit).Text;
            popSuccessful = false;
            popConnected = false;
            imapSuccessful = false;
            imapConnected = false;
        }
        /// <summary>
        /// when the password is changed it is saved into the password fields of pop, imap, and smtp inputs and the check flags are reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbPopPass_EditValueChanged(object sender, EventArgs e)
        {
            // Writing tbSmtpPass fires inputFieldsOutbox_ValueChanged as well, so a changed inbox
            // password also forces a new SMTP test.
            tbSmtpPass.Text = (sender as TextEdit).Text;
            popSuccessful = false;
            popConnected = false;
            imapSuccessful = false;
            imapConnected = false;
        }
        /// <summary>
        /// when the inbox server input fields are changed the pop and imap check flags are reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputFieldsInbox_ValueChanged(object sender, EventArgs e)
        {
            popSuccessful = false;
            popConnected = false;
            imapSuccessful = false;
            imapConnected = false;
        }
        /// <summary>
        /// when the outbox server input fields are changed the smtp check flags are reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputFieldsOutbox_ValueChanged(object sender, EventArgs e)
        {
            smtpConnected = false;
            smtpSuccessful = false;
        }

        //Check//
        /// <summary>
        /// checks if the imap connection is working with the given inputs of the inbox wizard page
        /// </summary>
        /// <returns></returns>
        private bool checkImapConnection()
        {
            // A test that already passed is not repeated while the inputs are unchanged. Any edit
            // handler clears imapConnected.
            if (imapConnected)
            {
                imapSuccessful = true;
                return true;
            }
            lblTestingInbox.Appearance.ForeColor = Color.Black;
            lblTestingInbox.Text = Res.Strings.VAL_TESTINGCONNECTION;
            this.pcInbox.Refresh();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                Rebex.Net.Imap imap = getImap();
                if (imap == null) return false;
                Rebex.Net.ImapFolderCollection folders = Utility.safeGetImapFolderColliction(imap);
                // A login that lists no folders counts as a failure, because the IMAP folder page
                // needs at least one folder.
                if (folders == null || folders.Count == 0)
                {
                    imapConnected = false;
                    lblTestingInbox.Appearance.ForeColor = Color.Red;
                    lblTestingInbox.Text = Res.Strings.VAL_CONNECTIONERROR;
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                        Res.Strings.ERR_IMAPCONN + "\n\n" + Res.Strings.ERR_IMAPNOFOLDERS,
                        "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    imapConnected = true;
                    lblTestingInbox.Appearance.ForeColor = Color.Green;
                    lblTestingInbox.Text = Res.Strings.VAL_SUCCESS;
                }
                imap.Disconnect();
            }
            catch (Exception exc)
            {
                lblTestingInbox.Appearance.ForeColor = Color.Red;
                lblTestingInbox.Text = Res.Strings.VAL_CONNECTIONERROR;
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    Res.Strings.ERR_IMAPCONN + "\n\n" + exc.Message,
                    "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.pcInbox.Refresh();
            }
            return imapConnected;
        }
        /// <summary>
        /// gives back an instance of the imap client using the inputs of the first wizard page
        /// </summary>
        /// <returns></returns>
        private Rebex.Net.Imap getImap()
        {
            Rebex.Net.Imap result = new Rebex.Net.Imap();
            if (chkInboxSecure.Checked)
            {
                TlsParameters tlsParameters = new TlsParameters();
                tlsParameters.CertificateVerifier = new CustomCertificateVerifier(tbInboxServer.Text);
                // Inbox security is implicit TLS: the connection is encrypted from the start,
                // which fits the 993/995 ports in the tables.
                result.Connect(tbInboxServer.Text, Int32.Parse(tbInboxPort.Text), tlsParameters, ImapSecurity.Implicit);
            }
            else
            {
                result.Connect(tbInboxServer.Text, Int32.Parse(tbInboxPort.Text));
            }

            ImapAuthentication[] authMethods = result.GetSupportedAuthenticationMethods();
            // A null method list ends the attempt with null and no login. checkImapConnection
            // treats null as a failed test. The first advertised method is preferred, and the
            // library default is used when the list is empty.
            if (authMethods == null) return null;
            if (authMethods.Length > 0)
            {
                result.Login(tbInboxUser.Text, tbInboxPass.Text, authMethods[0]);
            }
            else
            {
                result.Login(tbInboxUser.Text, tbInboxPass.Text);
            }
            return result;
        }
        /// <summary>
        /// checks if the pop connection is working with the given inputs of the inbox wizard page
        /// </summary>
        /// <returns></returns>
        private bool checkPopConnection()
        {
            // The cached result is returned until an inbox input changes.
            if (popConnected)
            {
                popSuccessful = true;
                return true;
            }
            lblTestingInbox.Appearance.ForeColor = Color.Black;
            lblTestingInbox.Text = Res.Strings.VAL_TESTINGCONNECTION;
            this.pcInbox.Refresh();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            Rebex.Net.Pop3 pop = new Rebex.Net.Pop3();
            try
            {
                if (chkInboxSecure.Checked)
                {
                    TlsParameters tlsParameters = new TlsParameters();
                    tlsParameters.CertificateVerifier = new CustomCertificateVerifier(tbInboxServer.Text);
                    pop.Connect(tbInboxServer.Text, Int32.Parse(tbInboxPort.Text), tlsParameters, Pop3Security.Implicit);
                }
                else
                {
                    pop.Connect(tbInboxServer.Text, Int32.Parse(tbInboxPort.Text));
                }
                Pop3Authentication[] authMethods = pop.GetSupportedAuthenticationMethods();
                if (authMethods.Length > 0)
                {
                    pop.Login(tbInboxUser.Text, tbInboxPass.Text, authMethods[0]);
                }
                else
                {
                    pop.Login(tbInboxUser.Text, tbInboxPass.Text);
                }
                // Asking for the message count forces one command after login, so mailbox access
                // is tested as well, not just authentication.
                pop.GetMessageCount();
                pop.Disconnect();
                popConnected = true;
                lblTestingInbox.Appearance.ForeColor = Color.Green;
                lblTestingInbox.Text = Res.Strings.VAL_SUCCESS;
            }
            catch (Exception exc)
            {
                lblTestingInbox.Appearance.ForeColor = Color.Red;
                lblTestingInbox.Text = Res.Strings.VAL_CONNECTIONERROR;
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    Res.Strings.ERR_NEWPOPACCOUNT + "\n\n" + exc.Message,
                    "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.pcInbox.Refresh();
            }
            return popConnected;
        }
        /// <summary>
        /// checks if the smtp is working checking the given inputs of the second wizard page
        /// </summary>
        /// <returns></returns>
        private bool checkSmtpConnection()
        {
            // Skipping here avoids sending another test message when nothing on the outbox page
            // has changed.
            if (smtpConnected)
            {
                smtpSuccessful = true;
                return true;
            }
            lblTestingSmtp.Appearance.ForeColor = Color.Black;
            lblTestingSmtp.Text = Res.Strings.VAL_TESTINGCONNECTION;
            this.pcOutbox.Refresh();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Rebex.Net.Smtp smtp = new Rebex.Net.Smtp();
            try
            {
                if (chkSmtpSecure.Checked)
                {
                    TlsParameters tlsParameters = new TlsParameters();
                    tlsParameters.CertificateVerifier = new CustomCertificateVerifier(tbSmtpServer.Text);
                    // SMTP security is explicit TLS, which upgrades a plain connection. This fits
                    // port 587 in the outbox table, unlike the implicit mode used for the inbox.
                    smtp.Connect(tbSmtpServer.Text, Int32.Parse(tbSmtpPort.Text), tlsParameters, Rebex.Net.SmtpSecurity.Explicit);
                }
                else
                {
                    smtp.Connect(tbSmtpServer.Text, Int32.Parse(tbSmtpPort.Text));
                }
                if (chkSmtpNeedsAuth.Checked)
                {
                    string actualUsr;
                    string actualPwd;
                    if (rgSmtpAuth.EditValue.ToString() == "smtpAuthInbox")
                    {
                        actualUsr = tbInboxUser.Text;
                        actualPwd = tbInboxPass.Text;
                    }
                    else
                    {
                        actualUsr = tbSmtpUser.Text;
                        actualPwd = tbSmtpPass.Text;
                    }
                    Rebex.Net.SmtpAuthentication[] smtpAuth = smtp.GetSupportedAuthenticationMethods();
                    if (smtpAuth.Length > 0)
                    {

                        smtp.Login(actualUsr, actualPwd, smtpAuth[0]);
                    }
                    else
                    {
                        smtp.Login(actualUsr, actualPwd);
                    }
                }
                // A real message is sent from the address to itself. A successful test therefore
                // also shows that the server accepts this sender.
                MailMessage msg = new MailMessage();
                msg.From.Add(new MailAddress(tbMailAddress.Text, "Gartarel"));
                msg.To.Add(new MailAddress(tbMailAddress.Text, "Gartarel"));
                msg.Subject = Res.Strings.TESTMSG_SUBJEXT;
                msg.BodyText = Res.Strings.TESTMSG_BODY;
                smtp.Send(msg);
                smtp.Disconnect();
                smtpConnected = true;
                lblTestingSmtp.Appearance.ForeColor = Color.Green;
                lblTestingSmtp.Text = Res.Strings.VAL_SUCCESS;
            }
            catch (Exception exc)
            {
                ShowSMTPError(exc.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.pcOutbox.Refresh();
            }
            return smtpConnected;
        }

        private void ShowBadCharsError(string messageText)
        {
            lblTestingSmtp.Appearance.ForeColor = Color.Red;
            lblTestingSmtp.Text = Res.Strings.VAL_CONNECTIONERROR;
            DevExpress.XtraEditors.XtraMessageBox.Show(
                Res.Strings.ERR_CHKSMTPCONNECTION + "\n\n" + messageText + "\n\n" + Res.Strings.ERR_CHKSMTP_BADCHARS,
                "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void ShowSMTPError(string messageText)
        {
            lblTestingSmtp.Appearance.ForeColor = Color.Red;
            lblTestingSmtp.Text = Res.Strings.VAL_CONNECTIONERROR;
            DevExpress.XtraEditors.XtraMessageBox.Show(
                Res.Strings.ERR_CHKSMTPCONNECTION + "\n\n" + messageText,
                "", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }

        //PageValidating
        /// <summary>
        /// before leaving the email page all validation rules for the control are checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardPage1_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            // This runs the blank checks on account and owner name plus the address rule, before
            // any server page fills fields from the address.
            if (dxValidationProvider1.Validate())
            {
                e.Valid = true;
            }
            else
            {
                e.Valid = false;
            }
        }

        /// <summary>
        /// before leaving the inbox page the input values are checked and the test connection is executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardPage2_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            if (radioGroupType.EditValue.ToString() == "Pop3")
            {
                // The checks run left to right and stop at the first false. A bad port therefore
                // never reaches the connection test, where Int32.Parse would throw. popSuccessful
                // turns true only on the cached path of checkPopConnection. The page passes once a
                // test has already succeeded and the inbox inputs have not been changed since.
                if (dxValidationProvider2.Validate() && checkPopConnection() && popSuccessful) e.Valid = true;
                else e.Valid = false;
            }
            else
            {
                // Same chain as the POP3 branch. imapSuccessful is set only when
                // checkImapConnection finds imapConnected already true from an earlier successful
                // test.
                if (dxValidationProvider2.Validate() && checkImapConnection() && imapSuccessful) e.Valid = true;
                else e.Valid = false;
            }
        }

        /// <summary>
        /// before leaving the outbox page the input values are checked and the test connection is started
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardPage3_PageValidating(object sender, DevExpress.XtraWizard.WizardPageValidatingEventArgs e)
        {
            // Same chain as the inbox page. smtpSuccessful is set only on the cached path of
            // checkSmtpConnection, after an earlier successful send with unchanged outbox inputs.
            if (dxValidationProvider3.Validate() && checkSmtpConnection() && smtpSuccessful) e.Valid = true;
            else e.Valid = false;
        }

        /// <summary>
        /// when the smtp needs auth checkbox is checked the authentication part of the smtp settings are unlocked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkSmtpNeedsAuth_CheckedChanged(object sender, EventArgs e)
        {
            setNeedsAuthSection((sender as CheckEdit).Checked);
        }

        /// <summary>
        /// if the pop secure check box is clicked the port value is changed accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkPopSecure_CheckedChanged(object sender, EventArgs e)
        {
            // Suggested default ports depend on both the secure flag and the account type: POP3
            // 995/110, IMAP 993/143.
            CheckEdit ce = (sender as CheckEdit);
            if (ce.Checked == true)
            {
                if (radioGroupType.EditValue.ToString() == "Pop3")
                    tbInboxPort.Text = "995";
                else
                    tbInboxPort.Text = "993";
            }
            else
            {
                if (radioGroupType.EditValue.ToString() == "Pop3")
                    tbInboxPort.Text = "110";
                else
                    tbInboxPort.Text = "143";
            }
        }

        /// <summary>
        /// if the smtp secure check box is clicked the port value is changed accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkSmtpSecure_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit ce = (sender as CheckEdit);
            if (ce.Checked == true)
            {
                // Secure SMTP proposes 587 and plain SMTP proposes 25. A table entry can still set
                // a different pair afterwards.
                tbSmtpPort.Text = "587";
            }
            else
            {
                tbSmtpPort.Text = "25";
            }
        }

        /// <summary>
        /// if th pop/imap radiogroup is changed the port value of pop is set to pop/imap with/out secure connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupType_SelectedIndexChanged(object sender, EventArgs e)
        {
            RadioGroup rg = (sender as RadioGroup);
            // The secure flag is kept when the type changes. The port is reset to that type's
            // default, and then a table entry for the domain, if any, overrides it.
            if (rg.EditValue.ToString() == "Pop3")
            {
                if (chkInboxSecure.Checked) tbInboxPort.Text = "995";
                else tbInboxPort.Text = "110";
                chkLeave.Visible = true;
                fillInboxServerSettings(EmailInboxServerSettings.EmailAccountType.Pop);

            }
            else
            {
                if (chkInboxSecure.Checked) tbInboxPort.Text = "993";
                else tbInboxPort.Text = "143";
                chkLeave.Visible = false;
                fillInboxServerSettings(EmailInboxServerSettings.EmailAccountType.Imap);
            }
        }

        //PageCommit
        /// <summary>
        /// the connection feedback message is cleared when the data is committed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardPage2_PageCommit(object sender, EventArgs e)
        {
            // The test result label is cleared when the page is left, so an old result is not
            // shown on return.
            lblTestingInbox.Text = "";
        }

        //SelectedPageChanging
        /// <summary>
        /// for pop3 servers after leaving the inbox settings page the account creation page is visited
        /// and for imap servers the page for setting of imap folders is visited next
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardControl1_SelectedPageChanging(object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
           
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                // POP3 accounts have no special folders, so the IMAP page is skipped going
                // forward.
                if (e.Page == wpImapSettings && radioGroupType.EditValue.ToString() == "Pop3")
                {
                    e.Page = wpCompleted;
                }
            }
            else
            {
                //Wenn man von wpComplete zurückgeht (Pop3), dann eher zur Signaturauswahl
                if (e.Page == wpImapSettings && radioGroupType.EditValue.ToString() == "Pop3")
                {
                    e.Page = wpSignature;
                }
            }
        }

        //PageCommit
        /// <summary>
        /// for imap accounts the imap folders are loaded after leaving the signature page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wpSignature_PageCommit(object sender, EventArgs e)
        {
            // The server folder download is needed only for IMAP. Running it here means the IMAP
            // page already shows proposed paths when it opens.
            if (radioGroupType.EditValue.ToString() == "Pop3")
            {
                return;
            }
            this.downloadImapDirs();
        }

        /// <summary>
        /// the folders of the imap account are downloaded and created in the local store directory
        /// </summary>
        private void downloadImapDirs()
        {
            Rebex.Net.Imap imapwahl = getImap();
            // proposeSpecialImapFolder opens and closes its own connection. It must run before the
            // label and path lines below, because they read the folder-name fields and the
            // delimiter it sets.
            proposeSpecialImapFolder();
            Rebex.Net.ImapFolderCollection imapServerFolders = Utility.safeGetImapFolderColliction(imapwahl);
            string parentFolder = System.IO.Path.Combine(EmailApp.Instance.MailTemp, tbMailAddress.Text);
            string subFolder = "";
            string imapPathString;
            foreach (Rebex.Net.ImapFolder folder in imapServerFolders)
            {

                // The IMAP path is mapped to a local path by swapping the server delimiter for
                // backslashes. Example: "INBOX.Sent" with "." becomes "INBOX\Sent" under
                // MailTemp\<address>.
                imapPathString = folder.Name.Replace(folder.Delimiter, "\\");
                
                subFolder = System.IO.Path.Combine(parentFolder, imapPathString);
                // A folder name containing ".." or a rooted path could make Path.Combine point
                // outside the account folder. Such folders are skipped rather than created.
                if (isInsideFolder(parentFolder, subFolder) && System.IO.Directory.Exists(subFolder) == false)
                {
                    System.IO.Directory.CreateDirectory(subFolder);
                }
            }
            this.lblDraftFolderPath.Text = this.draftFolderName.Replace(this.delimiter, "\\");
            this.lblSentFolderPath.Text = this.sentFolderName.Replace(this.delimiter, "\\");
            this.lblTrashFolderPath.Text = this.trashFolderName.Replace(this.delimiter, "\\");
            // The four special folders are also mirrored locally. They may not appear in the
            // server list when only their names were probed.
            this.lblInboxPath.Text = this.inboxFolderName.Replace(this.delimiter, "\\"); ;
            subFolder = System.IO.Path.Combine(parentFolder, this.trashFolderName.Replace(this.delimiter, "\\"));
            if (isInsideFolder(parentFolder, subFolder) && System.IO.Directory.Exists(subFolder) == false) System.IO.Directory.CreateDirectory(subFolder);
            subFolder = System.IO.Path.Combine(parentFolder, this.sentFolderName.Replace(this.delimiter, "\\"));
            if (isInsideFolder(parentFolder, subFolder) && System.IO.Directory.Exists(subFolder) == false) System.IO.Directory.CreateDirectory(subFolder);
            subFolder = System.IO.Path.Combine(parentFolder, this.draftFolderName.Replace(this.delimiter, "\\"));
            if (isInsideFolder(parentFolder, subFolder) && System.IO.Directory.Exists(subFolder) == false) System.IO.Directory.CreateDirectory(subFolder);
            subFolder = System.IO.Path.Combine(parentFolder, this.inboxFolderName.Replace(this.delimiter, "\\"));
            if (isInsideFolder(parentFolder, subFolder) && System.IO.Directory.Exists(subFolder) == false) System.IO.Directory.CreateDirectory(subFolder);
            

        }

        /// <summary>
        /// checks whether the given path lies within the given base folder
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool isInsideFolder(string baseFolder, string path)
        {
            string basePath = System.IO.Path.GetFullPath(baseFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            string fullPath = System.IO.Path.GetFullPath(path).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            return fullPath.Equals(basePath, StringComparison.OrdinalIgnoreCase)
                || fullPath.StartsWith(basePath + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        //CheckedChanged
        /// <summary>
        /// when an imap folder for drafts is selected the input fields of the selection are activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkUsedrafts_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckEdit).Checked == false)
            {
                btChangeDraft.Enabled = false;
                lblDraftFolder.ForeColor = Color.Gray;
                lblDraftFolderPath.ForeColor = Color.Gray;
            }
            else
            {
                btChangeDraft.Enabled = true;
                lblDraftFolder.ForeColor = Color.Black;
                lblDraftFolderPath.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// when an imap folder for sent messages is selected the input fields of the selection are activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkUseSent_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckEdit).Checked == false)
            {
                btChangeSent.Enabled = false;
                lblSentFolder.ForeColor = Color.Gray;
                lblSentFolderPath.ForeColor = Color.Gray;
            }
            else
            {
                btChangeSent.Enabled = true;
                lblSentFolder.ForeColor = Color.Black;
                lblSentFolderPath.ForeColor = Color.Black;
            }
        }

        //Click
        /// <summary>
        /// if the user wants to select another trash folder the select folder view is opened to select folder path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btChangeTrash_Click(object sender, EventArgs e)
        {
            try
            {
                //Öffnen eines FolderDialog mit der Wurzel/Base-Directory des aktuellen IMAP-KOntos
                string wurzel = System.IO.Path.Combine(EmailApp.Instance.MailTemp, this.tbMailAddress.Text);
                string angezeigt = System.IO.Path.Combine(wurzel, this.lblTrashFolderPath.Text);
                

                Rebex.Net.Imap imap = getImap(); //neue IMAP-Instanz

                EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailDB.Views.SelectImapFolderView.proposedPathType.trash, imap, wurzel);
                view.ProposedPath = angezeigt; //Soll-Pfad geben (Eigener Vorschlag des Treppelbaumansichtsformulars (einklappen des Pfades außer letztes Element)
                view.Delimiter = this.delimiter;
                view.ShowFolders();
                if (view.ShowDialog() == DialogResult.OK)
                {
                    //Hier wird das Ergebnis übernommen und mittels Helpmethode der Pfad von Wurzel befreit.
                    string strippedPath = Utility.stripImapFolderPath(view.SelectedFolder, this.tbMailAddress.Text);

                    //Ausgabe des rückwärts strukturierten Pfades
                    this.lblTrashFolderPath.Text = strippedPath;

                    //Übernahme und Korrektur des eigenen Pfadvariablen
                    this.trashFolderName = strippedPath.Replace("\\", this.delimiter);

                }
            }
            catch (Exception ex)
            { Tracer.Instance.WriteLine("EmailModule::AccountWizzard::ChangeTrashFolderClick::EX: " + ex.ToString(), Tracer.MessageTypes.CriticalError); }
        }

        /// <summary>
        /// if the user wants to select another drafts folder the select folder view is opened to select folder path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btChangeDraft_Click(object sender, EventArgs e)
        {
            try
            {
                //Öffnen eines FolderDialog mit der Wurzel/Base-Directory des aktuellen IMAP-KOntos
                string wurzel = System.IO.Path.Combine(EmailApp.Instance.MailTemp, this.tbMailAddress.Text);
                string angezeigt = System.IO.Path.Combine(wurzel, this.lblDraftFolderPath.Text);

                Rebex.Net.Imap imap = getImap(); //neue IMAP-Instanz

                EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailDB.Views.SelectImapFolderView.proposedPathType.draft, imap, wurzel);
                view.ProposedPath = angezeigt; //Soll-Pfad geben (Eigener Vorschlag des Treppelbaumansichtsformulars (einklappen des Pfades außer letztes Element)
                view.Delimiter = this.delimiter;
                view.ShowFolders();
                if (view.ShowDialog() == DialogResult.OK)
                {
                    //Hier wird das Ergebnis übernommen und mittels Helpmethode der Pfad von Wurzel befreit.
                    string strippedPath = Utility.stripImapFolderPath(view.SelectedFolder, this.tbMailAddress.Text);

                    //Ausgabe des rückwärts strukturierten Pfades
                    this.lblDraftFolderPath.Text = strippedPath;

                    //Übernahme und Korrektur des eigenen Pfadvariablen
                    this.draftFolderName = strippedPath.Replace("\\", this.delimiter);

                }
            }
            catch (Exception ex)
            { Tracer.Instance.WriteLine("EmailModule::AccountWizzard::ChangeDraftFolderClick::EX: " + ex.ToString(), Tracer.MessageTypes.CriticalError); }
        }

        /// <summary>
        /// if the user wants to select another sent folder the select folder view is opened to select folder path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btChangeSent_Click(object sender, EventArgs e)
        {
            try
            {
                //Öffnen eines FolderDialog mit der Wurzel/Base-Directory des aktuellen IMAP-KOntos
                string wurzel = System.IO.Path.Combine(EmailApp.Instance.MailTemp, this.tbMailAddress.Text);
                string angezeigt = System.IO.Path.Combine(wurzel, this.lblSentFolderPath.Text);

                Rebex.Net.Imap imap = getImap(); //neue IMAP-Instanz

                EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailDB.Views.SelectImapFolderView.proposedPathType.sent, imap, wurzel);
                view.ProposedPath = angezeigt; //Soll-Pfad geben (Eigener Vorschlag des Treppelbaumansichtsformulars (einklappen des Pfades außer letztes Element)
                view.Delimiter = this.delimiter;
                view.ShowFolders();
                if (view.ShowDialog() == DialogResult.OK)
                {
                    //Hier wird das Ergebnis übernommen und mittels Helpmethode der Pfad von Wurzel befreit.
                    string strippedPath = Utility.stripImapFolderPath(view.SelectedFolder, this.tbMailAddress.Text);

                    //Ausgabe des rückwärts strukturierten Pfades
                    this.lblSentFolderPath.Text = strippedPath;

                    //Übernahme und Korrektur des eigenen Pfadvariablen
                    this.sentFolderName = strippedPath.Replace("\\", this.delimiter);

                }
            }
            catch (Exception ex)
            { Tracer.Instance.WriteLine("EmailModule::AccountWizzard::ChangeSentFolderClick::EX: " + ex.ToString(), Tracer.MessageTypes.CriticalError); }
        }

        /// <summary>
        /// if the user wants to select another inbox folder the select folder view is opened to select folder path
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btChangeInbox_Click(object sender, EventArgs e)
        {
            try
            {
                //Öffnen eines FolderDialog mit der Wurzel/Base-Directory des aktuellen IMAP-KOntos
                string wurzel = System.IO.Path.Combine(EmailApp.Instance.MailTemp, this.tbMailAddress.Text);
                string angezeigt = System.IO.Path.Combine(wurzel, this.lblInboxPath.Text);

                Rebex.Net.Imap imap = getImap(); //neue IMAP-Instanz

                EmailModule.EmailDB.Views.SelectImapFolderView view = new EmailModule.EmailDB.Views.SelectImapFolderView(EmailDB.Views.SelectImapFolderView.proposedPathType.inbox, imap, wurzel);
                view.ProposedPath = angezeigt; //Soll-Pfad geben (Eigener Vorschlag des Treppelbaumansichtsformulars (einklappen des Pfades außer letztes Element)
                view.Delimiter = this.delimiter;
                view.ShowFolders();
                if (view.ShowDialog() == DialogResult.OK)
                {
                    //Hier wird das Ergebnis übernommen und mittels Helpmethode der Pfad von Wurzel befreit.
                    string strippedPath = Utility.stripImapFolderPath(view.SelectedFolder, this.tbMailAddress.Text);

                    //Ausgabe des rückwärts strukturierten Pfades
                    this.lblInboxPath.Text = strippedPath;

                    //Übernahme und Korrektur des eigenen Pfadvariablen
                    this.inboxFolderName = strippedPath.Replace("\\", this.delimiter);

                }
            }
            catch (Exception ex)
            { Tracer.Instance.WriteLine("EmailModule::AccountWizzard::ChangeInboxFolderClick::EX: " + ex.ToString(), Tracer.MessageTypes.CriticalError); }
        }

        /// <summary>
        /// if the smtp authentication is changed the pop account inputs and login inputs are locked or unlocked accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rgSmtpAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rgSmtpAuth.EditValue.ToString() == "smtpAuthInbox")
            {
                setSmtpAuthSection(false);
            }
            else
            {
                setSmtpAuthSection(true);
            }
            // Switching the SMTP credential source also clears the IMAP test flags, so the inbox
            // is tested again on the next validation.
            imapSuccessful = false; //wichtig! Abhängig!
            imapConnected = false; //wichtig! Abhängig!


        }

        /// <summary>
        /// manage the email signature settings by selecting the email signature manager
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btManageSigs_Click(object sender, EventArgs e)
        {
            // Positions are saved before the dialog because fillSigCombos rebuilds the lists.
            // Restoring is by position, not by id, so a deleted signature can shift the selection.
            // A position past the new end falls back to 0, "no signature". All three combos hold
            // the same number of items, so comboNewSig's count serves for each.
            int newSigIndex = comboNewSig.SelectedIndex;
            int replySigIndex = comboReplySig.SelectedIndex;
            int fwdSigIndex = comboFwdSig.SelectedIndex;
            EmailModule.EmailDB.Views.ManageSignaturesView manage = new EmailDB.Views.ManageSignaturesView();

            manage.ShowDialog();

            fillSigCombos();
            if (newSigIndex >= comboNewSig.Properties.Items.Count) newSigIndex = 0;
            if (replySigIndex >= comboNewSig.Properties.Items.Count) replySigIndex = 0;
            if (fwdSigIndex >= comboNewSig.Properties.Items.Count) fwdSigIndex = 0;

            comboNewSig.SelectedIndex = newSigIndex;
            comboReplySig.SelectedIndex = replySigIndex;
            comboFwdSig.SelectedIndex = fwdSigIndex;
        }

        /// <summary>
        /// on some pages the server access or signature selection changes the server config values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wizardControl1_NextClick(object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {
            if (e.Page is DevExpress.XtraWizard.WizardPage)
            {
                DevExpress.XtraWizard.WizardPage page = (DevExpress.XtraWizard.WizardPage)e.Page;
                if (page.Name == "wpAccountInfo")
                {
                    // Leaving the address page always proposes POP3 settings, matching the "Pop3"
                    // default. The IMAP entry is applied only when the user switches the type.
                    fillInboxServerSettings(EmailInboxServerSettings.EmailAccountType.Pop);
                }
                else if (page.Name == "wpInboxSettings")
                {
                    fillOutboxServerSettings();
                }
            }
        }

        /// <summary>
        /// method set inbox settings dependending on the used server in the user address
        /// </summary>
        /// <param name="accountType">account type 'imap' or 'pop'</param>
        private void fillInboxServerSettings(EmailInboxServerSettings.EmailAccountType accountType)
        {
            // Without an '@', IndexOf returns -1 and the whole text is used as the domain, which
            // matches no table entry. The match is exact and case-sensitive, so "GMX.de" finds
            // nothing. An unmatched domain leaves all fields as they are.
            int atIndex = tbMailAddress.Text.IndexOf('@');
            string domain = tbMailAddress.Text.Substring(atIndex + 1);

            // Entries are looked up by both domain and type. Domains with only a POP3 entry, such
            // as yahoo.de, leave the fields unchanged when IMAP is chosen.
            EmailInboxServerSettings result = inboxSettingsList.Find(delegate(EmailInboxServerSettings o) { return o.Domain == domain && o.AccountType == accountType; });
            if (result != null)
            {
                tbInboxServer.Text = result.Server;
                chkInboxSecure.Checked = result.Secure;
                // The port must be set after chkInboxSecure. Changing that box fires
                // chkPopSecure_CheckedChanged, which overwrites the port with 995/110 or 993/143.
                // Setting the port last keeps the value from the table.
                tbInboxPort.Text = result.Port.ToString();
                if (result.UserType == EmailInboxServerSettings.UserNameType.FullAddress)
                {
                    tbInboxUser.Text = tbMailAddress.Text;
                }
                else if (result.UserType == EmailInboxServerSettings.UserNameType.AddressWithoutDomain)
                {
                    tbInboxUser.Text = tbMailAddress.Text.Substring(0, atIndex);
                }
                tbInboxPass.Focus();
            }
        }

        /// <summary>
        /// method to set outbox settings dependending on the used server in the user address
        /// </summary>
        private void fillOutboxServerSettings()
        {
            int atIndex = tbMailAddress.Text.IndexOf('@');
            string domain = tbMailAddress.Text.Substring(atIndex + 1);

            // Outbox entries are looked up by domain only. The first match wins.
            EmailOutboxSettings result = outboxSettingsList.Find(delegate(EmailOutboxSettings o) { return o.Domain == domain; });
            if (result != null)
            {
                tbSmtpServer.Text = result.Server;
                chkSmtpSecure.Checked = result.Secure;
                // The port must be set after chkSmtpSecure. Changing that box fires
                // chkSmtpSecure_CheckedChanged, which overwrites the port with 587 or 25. Setting
                // the port last keeps table entries such as live.de (secure, port 25) intact.
                tbSmtpPort.Text = result.Port.ToString();
                chkSmtpNeedsAuth.Checked = result.NeedsAuth;
            }
        }

        #endregion
    }
}
