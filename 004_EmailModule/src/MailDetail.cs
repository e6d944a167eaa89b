/*
 * Lets the user compose an outgoing email in a ribbon form with a rich-text editor, To/CC/BCC
 * address editors, an account selector, an attachment grid and formatting and spell-check
 * controls. Both constructors store their arguments, call InitializeComponent and then DoPostInit,
 * which binds the attachment list to its grid and chains the three address editors.
 * LoadPreviousMail fills the subject, recipients, body and attachments from a parsed message,
 * choosing the branch by currentAction. For an HTML reply or forward it writes a header file into
 * EmailApp.Instance.MailTemp, calls prepareHtmlBody, loads newMail.html from that same folder and
 * pastes the header, converted to RTF, at the top. CanBeSent decides from the account list and the
 * recipient editors whether sending is possible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraBars;
using DevExpress.XtraRichEdit;
using DevExpress.XtraSpellChecker;
using BLL;
using BLL.Config;
using BLL.Trace;
using EmailModule.EmailDB.BLL;
using EmailModule.Res;
using Rebex;
using Rebex.Mail;
using Rebex.Mime.Headers;
using Rebex.Smtp;
using Tracer = BLL.Trace.Tracer;

namespace EmailModule
{
    public partial class MailDetail : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Bound as the grid's data source in DoPostInit, so each file added here (for example by
        /// the Forward and Resume branches of LoadPreviousMail) shows up as a row in
        /// gridControlAtt.
        /// </summary>
        BindingList<AttachedFile> attachments = new BindingList<AttachedFile>();
        public event EventHandler<SentMailEventArgs> SentMail;
        public event EventHandler<IntDataEventArgs> DraftCreated;
        /// <summary>
        /// Only the second constructor sets this; every branch of LoadPreviousMail reads its
        /// Subject, so that method needs a form built with an existing mail.
        /// </summary>
        EmailModule.EmailDB.BLL.Email originalMail;
        EmailModule.EmailDB.BLL.MailFolder folder;
        bool unsafedChanges;
        Actions currentAction;
        bool initialising = true;
        /// <summary>
        /// Set only by the first constructor, which is used for a new mail that is not based on an
        /// existing one.
        /// </summary>
        bool isNewMergedMail = false;
        UserLocalConfig userLocalConfig;
        /// <summary>
        /// ReplyAll uses its MailAddress to keep the user's own address out of the rebuilt To list.
        /// </summary>
        EmailModule.EmailDB.BLL.MailAccount preSelectAccount;
        public string PreDefReceiver;
        public string PreDefBCC;
        public string PreDefSubject;
        public string PreDefCC;
        public string PreDefBody;

        private DevExpress.XtraSpellChecker.SpellChecker derChecker;
        private DevExpress.XtraSpellChecker.SpellChecker AutoChecker;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.TextEdit textEditSubject;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditAccounts;
        private DevExpress.XtraGrid.GridControl gridControlAtt;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewAtt;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSize;
        private DevExpress.XtraBars.PopupMenu popupMenuAtt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddFile;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogAtt;
        private EmailAddressEdit3000 emailAddressEditCC;
        private EmailAddressEdit3000 emailAddressEditBCC;
        private EmailAddressEdit3000 emailAddressEditTo;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImage;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageMail;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSend;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSaveTemplate;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCancel;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddAtt;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTo;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBCC;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCC;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraBars.BarButtonItem barButtonTracking;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.PopupMenu popupMenuTracking;
        private DevExpress.XtraBars.BarCheckItem barCheckDelivery;
        private DevExpress.XtraBars.BarCheckItem barCheckRead;
        private DevExpress.XtraRichEdit.RichEditControl richEditControl1;
        private DevExpress.XtraRichEdit.UI.ChangeFontNameItem changeFontNameItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEdit1;
        private DevExpress.XtraRichEdit.UI.ChangeFontSizeItem changeFontSizeItem1;
        private DevExpress.XtraRichEdit.Design.RepositoryItemRichEditFontSizeEdit repositoryItemRichEditFontSizeEdit1;
        private DevExpress.XtraRichEdit.UI.ChangeFontColorItem changeFontColorItem1;
        private DevExpress.XtraRichEdit.UI.ChangeFontBackColorItem changeFontBackColorItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontBoldItem toggleFontBoldItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontItalicItem toggleFontItalicItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontUnderlineItem toggleFontUnderlineItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontDoubleUnderlineItem toggleFontDoubleUnderlineItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontStrikeoutItem toggleFontStrikeoutItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontDoubleStrikeoutItem toggleFontDoubleStrikeoutItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontSuperscriptItem toggleFontSuperscriptItem1;
        private DevExpress.XtraRichEdit.UI.ToggleFontSubscriptItem toggleFontSubscriptItem1;
        private DevExpress.XtraRichEdit.UI.FontSizeIncreaseItem fontSizeIncreaseItem1;
        private DevExpress.XtraRichEdit.UI.FontSizeDecreaseItem fontSizeDecreaseItem1;
        private DevExpress.XtraRichEdit.UI.ClearFormattingItem clearFormattingItem1;
        private DevExpress.XtraRichEdit.UI.ShowFontFormItem showFontFormItem1;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroupFormat;
        private DevExpress.XtraRichEdit.UI.FontRibbonPageGroup fontRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.RichEditBarController richEditBarController1;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroupSize;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroupColor;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentLeftItem toggleParagraphAlignmentLeftItem1;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentCenterItem toggleParagraphAlignmentCenterItem1;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentRightItem toggleParagraphAlignmentRightItem1;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyItem toggleParagraphAlignmentJustifyItem1;
        private DevExpress.XtraRichEdit.UI.ToggleNumberingListItem toggleNumberingListItem1;
        private DevExpress.XtraRichEdit.UI.ToggleBulletedListItem toggleBulletedListItem1;
        private DevExpress.XtraRichEdit.UI.ToggleMultiLevelListItem toggleMultiLevelListItem1;
        private DevExpress.XtraRichEdit.UI.DecreaseIndentItem decreaseIndentItem1;
        private DevExpress.XtraRichEdit.UI.IncreaseIndentItem increaseIndentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleShowWhitespaceItem toggleShowWhitespaceItem1;
        private DevExpress.XtraRichEdit.UI.ShowParagraphFormItem showParagraphFormItem1;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroupEnum;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroupIndent;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroupAlign;
        private DevExpress.XtraRichEdit.UI.CutItem cutItem1;
        private DevExpress.XtraRichEdit.UI.CopyItem copyItem1;
        private DevExpress.XtraRichEdit.UI.PasteItem pasteItem1;
        private DevExpress.XtraRichEdit.UI.ClipboardRibbonPageGroup clipboardRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.InsertPictureItem insertPictureItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFormat;
        private DevExpress.XtraBars.BarCheckItem barCheckItemHtml;
        private DevExpress.XtraBars.BarCheckItem barCheckItemText;
        private DevExpress.XtraRichEdit.UI.ParagraphRibbonPageGroup paragraphRibbonPageGroup2;
        private DevExpress.XtraRichEdit.UI.IllustrationsRibbonPageGroup illustrationsRibbonPageGroup2;
        private DevExpress.XtraRichEdit.UI.IllustrationsRibbonPageGroup illustrationsRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.InsertMergeFieldItem insertMergeFieldItem1;
        private DevExpress.XtraRichEdit.UI.ShowAllFieldCodesItem showAllFieldCodesItem1;
        private DevExpress.XtraRichEdit.UI.ShowAllFieldResultsItem showAllFieldResultsItem1;
        private DevExpress.XtraRichEdit.UI.ToggleViewMergedDataItem toggleViewMergedDataItem1;
        private DevExpress.XtraRichEdit.UI.MailMergeRibbonPageGroup mailMergeRibbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem barButtonInsert;
        private DevExpress.XtraBars.BarButtonItem barButtonPreview;
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup1;
        private DevExpress.XtraBars.BarButtonItem bbi_new_list;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageMailMerge;
        private DevExpress.XtraBars.BarButtonItem barButtonEditList;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOpenAttachment;
        private DevExpress.XtraBars.BarButtonItem bbi_dicts;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup5;
        private DevExpress.XtraBars.BarButtonItem bbi_check;
        private DevExpress.XtraBars.BarCheckItem bbi_liveCheck;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup6;
        private DevExpress.XtraBars.BarEditItem bbi_Language;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxLanguage;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarButtonItem bbiAddSignature;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSignatures;
        private DevExpress.XtraBars.PopupMenu popupMenuSignatures;
        private DevExpress.XtraEditors.PanelControl panelControlHeader;

        /// <summary>
        /// Creates a form for a new mail; no original mail, folder or action is stored, so
        /// originalMail stays null.
        /// </summary>
        public MailDetail(EmailDB.BLL.MailAccount acc, bool newMergedMail)
        {
            preSelectAccount = acc;
            isNewMergedMail = newMergedMail;
            InitializeComponent();
            // Must follow InitializeComponent, because DoPostInit uses the grid and address
            // editors that the designer code creates.
            DoPostInit();
        }

        /// <summary>
        /// Creates a form tied to an existing mail, its folder and the action (reply, reply all,
        /// forward or resume) that LoadPreviousMail will later apply to it.
        /// </summary>
        public MailDetail(EmailDB.BLL.MailAccount acc, EmailModule.EmailDB.BLL.Email mail, EmailModule.EmailDB.BLL.MailFolder folder, Actions action)
        {
            preSelectAccount = acc;
            this.originalMail = mail;
            this.folder = folder;
            currentAction = action;
            InitializeComponent();
            DoPostInit();
        }

        private void DoPostInit()
        {
            // Binding the BindingList means the grid follows every Add without a manual refresh.
            gridControlAtt.DataSource = attachments;
            // Each editor raises ActivateNextRequested when focus should move on; the handlers are
            // wired once here for the lifetime of the form.
            emailAddressEditTo.ActivateNextRequested += new EventHandler(emailAddressEditTo_ActivateNextRequested);
            emailAddressEditCC.ActivateNextRequested += new EventHandler(emailAddressEditCC_ActivateNextRequested);
            emailAddressEditBCC.ActivateNextRequested += new EventHandler(emailAddressEditBCC_ActivateNextRequested);
        }

        /// <summary>
        /// Only the HTML check item is read: whenever it is unchecked the mail counts as plain
        /// text, whatever state barCheckItemText is in.
        /// </summary>
        private bool isPlainText
        {
            get
            {
                if (barCheckItemHtml.Checked)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns false when the account combo box has no items, even if recipients are filled in.
        /// When the To editor holds a list, only the list's contact count matters and CC/BCC are
        /// ignored; for example a list with zero contacts gives false even with a valid CC address.
        /// Otherwise one valid address in To, CC or BCC is enough.
        /// </summary>
        private bool CanBeSent
        {
            get
            {
                if (comboBoxEditAccounts.Properties.Items.Count < 1)
                {
                    return false;
                }
                // If it is a list, it needs at least one contact
                if (emailAddressEditTo.ContainsList)
                {
                    // Contacts is a computed property, so this line may call getContactsOfList
                    // twice: once for the null test and once for Count.
                    if (Contacts == null || Contacts.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else if (!emailAddressEditTo.ContainsValidAddresses && !emailAddressEditCC.ContainsValidAddresses && !emailAddressEditBCC.ContainsValidAddresses)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Not cached: each access runs getContactsOfList again, so the result always reflects the
        /// current state.
        /// </summary>
        private List<FolderContactItem> Contacts
        {
            get
            {
                return getContactsOfList();
            }
        }

        /// <summary>
        /// Returns null when no data row is focused (a negative row handle) or when the focused row
        /// is not an AttachedFile, since the as-cast yields null instead of throwing.
        /// </summary>
        private AttachedFile FocusedAttachment
        {
            get
            {
                if (gridViewAtt.FocusedRowHandle >= 0)
                {
                    AttachedFile focusedAtt = gridViewAtt.GetRow(gridViewAtt.FocusedRowHandle) as AttachedFile;
                    return focusedAtt;
                }
                return null;
            }
        }

        private bool m_bFirstSpellCheckCompleted = true;

        /// <summary>
        /// Dispatches on currentAction: Reply, ReplyAll and Forward build a quoted header for HTML
        /// bodies or append a quoted text body, and Resume restores the saved draft's recipients,
        /// body and attachments. Any other action leaves the form untouched. Every exception is
        /// caught at the end and only traced, so a failure halfway leaves the form partly filled.
        /// </summary>
        private void LoadPreviousMail(Rebex.Mail.MailMessage fileMsg)
        {
            try
            {
                if (currentAction == Actions.Reply)
                {
                    // The prefix is added unconditionally and the subject comes from originalMail,
                    // not from fileMsg, so replying to "Re: Offer" gives "Re: Re: Offer".
                    textEditSubject.Text = "Re: " + originalMail.Subject;
                    if (fileMsg.From.Count > 0)
                    {
                        // Only the first sender becomes the recipient; further From addresses are
                        // not added.
                        emailAddressEditTo.SetText(fileMsg.From[0].Address);
                    }
                    if (fileMsg.HasBodyHtml)
                    {
                        // current user
                        string currentMailUser = "";
                        if (fileMsg.From.Count > 0)
                        {
                            // Each address is appended in its string form followed by "; ", and
                            // the last two characters are cut off afterwards; for senders a and b
                            // this builds "a; b; " and then "a; b".
                            foreach (MailAddress mailaddr in fileMsg.From)
                            {
                                currentMailUser += mailaddr + "; "; 
                            }
                            // Safe only because the Count check guarantees at least one "; " was
                            // appended; on an empty list Remove would get a negative index.
                            currentMailUser = currentMailUser.Remove(currentMailUser.Length - 2, 2);
                        }

                        // users
                        string mailUsers = "";
                        if (fileMsg.To.Count > 0)
                        {
                            foreach (MailAddress mailaddr in fileMsg.To)
                            {
                                mailUsers += mailaddr + "; ";
                            }
                            mailUsers = mailUsers.Remove(mailUsers.Length - 2, 2);
                        }

                        // CC
                        string mailCC = "";
                        if (fileMsg.CC.Count > 0)
                        {
                            string cc = "";
                            foreach (MailAddress mailaddr in fileMsg.CC)
                            {
                                cc += mailaddr + "; ";
                            }
                            cc = cc.Remove(cc.Length - 2, 2);
                            // Only the CC text is escaped inside this block; the sender and To
                            // strings get the same escaping a few lines below, before all of them
                            // go into the header.
                            cc = cc.Replace("<", "[["); // The editor would interpret "<address>" as a tag, so the characters are replaced
                            cc = cc.Replace(">", "]]"); // and restored after the header has been pasted

                            // With no CC addresses mailCC stays empty, so the CC slot of the
                            // header template is filled with nothing and no CC line appears.
                            mailCC = string.Format(Strings.REPLAY_CC, cc);
                        }

                        currentMailUser = currentMailUser.Replace("<", "[[");
                        currentMailUser = currentMailUser.Replace(">", "]]");

                        mailUsers = mailUsers.Replace("<", "[[");
                        mailUsers = mailUsers.Replace(">", "]]");

                        // string.Format fills the template's indices 0 to 4 in this order: sender,
                        // local long date plus two spaces plus local long time, To, the CC line
                        // and the original subject.
                        string headerHtml = string.Format(
                            Strings.REPLY_HEADER,
                            currentMailUser,
                            fileMsg.Date.LocalTime.ToLongDateString() + "  " + fileMsg.Date.LocalTime.ToLongTimeString(),
                            mailUsers, mailCC, fileMsg.Subject);

                        // create header file
                        string headerTemp = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "header.html");
                        // The header always goes to the fixed name header.html in the mail temp
                        // folder, overwriting the file from any earlier reply or forward.
                        File.WriteAllText(headerTemp, headerHtml, System.Text.Encoding.UTF8);

                        // Has to run before the LoadDocument call below, which reads newMail.html
                        // from the same temp folder.
                        prepareHtmlBody(fileMsg);

                        // Load new mail html
                        string newMailHtml = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "newMail.html");
                        // Loading replaces the whole editor content, so the header is inserted
                        // only after this load.
                        richEditControl1.LoadDocument(newMailHtml, DocumentFormat.Html);
                        
                        // to preserve the editor's default html-style we load the new mail first in its default format, afterwards we
                        // load the header separately and insert its rtf-version into the new mail by copying it over
                        // (inserting the header html-tagged did not give good results)

                        RichEditControl headerrtb = new RichEditControl();
                        // The header is parsed as HTML in a separate editor so that its formatted
                        // result can be taken as RTF and pasted into the main editor.
                        headerrtb.LoadDocument(headerTemp, DocumentFormat.Html);

                        headerrtb.Document.ReplaceAll("[[", "<", SearchOptions.CaseSensitive); // Here we restore the replaced characters
                        headerrtb.Document.ReplaceAll("]]", ">", SearchOptions.CaseSensitive);

                        // Paste complete header
                        richEditControl1.Document.CaretPosition =
                            richEditControl1.Document.CreatePosition(0);
                        PasteHtmlTextAtCurrentPosition(headerrtb.Document.RtfText);
                        // The paste leaves the caret after the inserted header; moving it back to
                        // the start puts the user at the top of the mail.
                        richEditControl1.Document.CaretPosition = richEditControl1.Document.Range.Start;
                        // The HTML path passes true here, while the plain-text path below calls
                        // the overload without an argument.
                        setDefaultFontLayout(true);

                    }
                    else
                    {
                        // html body not available
                        richEditControl1.Text += GetReplyBody(fileMsg.BodyText, false, fileMsg);
                        setDefaultFontLayout();
                    }
                }
                else if (currentAction == Actions.ReplyAll)
                {
                    textEditSubject.Text = "Re: " + originalMail.Subject;
                    string users = "";
                    string cc = "";
                    // The original sender comes first, and every address is followed by "; " so
                    // the later Contains tests can search the growing string.
                    users = fileMsg.From[0].Address + "; ";
                    foreach (MailAddress addr in fileMsg.To)
                    {
                        if (!users.Contains(addr.Address) && addr.Address != preSelectAccount.MailAddress)
                        {
                            users += addr.Address + "; ";
                        }
                    }
                    // The length guard cuts the trailing "; " only when the string is longer than
                    // the separator itself.
                    if (users.Length > 2)
                    {
                        users = users.Remove(users.Length - 2, 2);
                    }
                    // CC addresses are deduplicated the same way, but the account's own address is
                    // not removed from this list.
                    foreach (MailAddress addr in fileMsg.CC)
                    {
                        if (!cc.Contains(addr.Address))
                        {
                            cc += addr.Address + "; ";
                        }
                    }
                    if (cc.Length > 2)
                    {
                        cc = cc.Remove(cc.Length - 2, 2);
                    }
                    emailAddressEditTo.SetText(users);
                    emailAddressEditCC.SetText(cc);

                    // The HTML header is built exactly as in the Reply branch: escaped sender, To
                    // and CC strings, the REPLY_HEADER template, header.html, then newMail.html
                    // with the header pasted at position 0.
                    if (fileMsg.HasBodyHtml)
                    {
                        // current user
                        string currentMailUser = "";
                        if (fileMsg.From.Count > 0)
                        {
                            foreach (MailAddress mailaddr in fileMsg.From)
                            {
                                currentMailUser += mailaddr + "; ";
                            }
                            currentMailUser = currentMailUser.Remove(currentMailUser.Length - 2, 2);
                        }

                        // users
                        string mailUsers = "";
                        if (fileMsg.To.Count > 0)
                        {
                            foreach (MailAddress mailaddr in fileMsg.To)
                            {
                                mailUsers += mailaddr + "; ";
                            }
                            mailUsers = mailUsers.Remove(mailUsers.Length - 2, 2);
                        }

                        // CC
                        string mailCC = "";
                        if (fileMsg.CC.Count > 0)
                        {
                            string mailCC2 = "";
                            foreach (MailAddress mailaddr in fileMsg.CC)
                            {
                                mailCC2 += mailaddr + "; ";
                            }
                            mailCC2 = mailCC2.Remove(mailCC2.Length - 2, 2);
                            mailCC2 = mailCC2.Replace("<", "[["); // The editor would interpret "<address>" as a tag, so the characters are replaced
                            mailCC2 = mailCC2.Replace(">", "]]"); // and restored after the header has been pasted
                            mailCC = string.Format(Strings.REPLAY_CC, mailCC2);
                        }

                        currentMailUser = currentMailUser.Replace("<", "[[");
                        currentMailUser = currentMailUser.Replace(">", "]]");

                        mailUsers = mailUsers.Replace("<", "[[");
                        mailUsers = mailUsers.Replace(">", "]]");

                        string headerHtml = string.Format(
                            Strings.REPLY_HEADER,
                            currentMailUser,
                            fileMsg.Date.LocalTime.ToLongDateString() + "  " + fileMsg.Date.LocalTime.ToLongTimeString(),
                            mailUsers, mailCC, fileMsg.Subject);

                        // create header file
                        string headerTemp = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "header.html");
                        // Same fixed file name as in the Reply branch; only one header file exists
                        // at a time.
                        File.WriteAllText(headerTemp, headerHtml, System.Text.Encoding.UTF8);

                        prepareHtmlBody(fileMsg);

                        // Load new mail html
                        string newMailHtml = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "newMail.html");
                        // Replaces the editor content with the body file written by
                        // prepareHtmlBody, before the header is pasted over its start.
                        richEditControl1.LoadDocument(newMailHtml, DocumentFormat.Html);

                        // to preserve the editor's default html-style we load the new mail first in its default format, afterwards we
                        // load the header separately and insert its rtf-version into the new mail by copying it over
                        // (inserting the header html-tagged did not give good results)

                        RichEditControl headerrtb = new RichEditControl();
                        // As in the Reply branch, the header is parsed in its own editor so that
                        // its RTF form can be pasted.
                        headerrtb.LoadDocument(headerTemp, DocumentFormat.Html);

                        headerrtb.Document.ReplaceAll("[[", "<", SearchOptions.CaseSensitive); // Here we restore the replaced characters
                        headerrtb.Document.ReplaceAll("]]", ">", SearchOptions.CaseSensitive);

                        // Paste complete header
                        richEditControl1.Document.CaretPosition =
                            richEditControl1.Document.CreatePosition(0);
                        // Pastes the header as RTF at position 0, the caret position set just
                        // above.
                        PasteHtmlTextAtCurrentPosition(headerrtb.Document.RtfText);
                        richEditControl1.Document.CaretPosition = richEditControl1.Document.Range.Start;
                        setDefaultFontLayout(true);
                    }
                    else
                    {
                        // Plain-text fallback: the quoted original is appended via GetReplyBody
                        // and no header file is involved.
                        richEditControl1.Text += GetReplyBody(fileMsg.BodyText, false, fileMsg);
                        setDefaultFontLayout();
                    }
                }
                else if (currentAction == Actions.Forward)
                {
                    // Forwarding leaves all recipient editors empty; only the subject, body and
                    // attachments are taken over.
                    textEditSubject.Text = "Fwd: " + originalMail.Subject;
                    if (fileMsg.HasBodyHtml)
                    {
                        // current user
                        string currentMailUser = "";
                        if (fileMsg.From.Count > 0)
                        {
                            foreach (MailAddress mailaddr in fileMsg.From)
                            {
                                currentMailUser += mailaddr + "; ";
                            }
                            currentMailUser = currentMailUser.Remove(currentMailUser.Length - 2, 2);
                        }

                        // users
                        string mailUsers = "";
                        if (fileMsg.To.Count > 0)
                        {
                            foreach (MailAddress mailaddr in fileMsg.To)
                            {
                                mailUsers += mailaddr + "; ";
                            }
                            mailUsers = mailUsers.Remove(mailUsers.Length - 2, 2);
                        }

                        // CC
                        string mailCC = "";
                        if (fileMsg.CC.Count > 0)
                        {
                            string mailCC2 = "";
                            foreach (MailAddress mailaddr in fileMsg.CC)
                            {
                                mailCC2 += mailaddr + "; ";
                            }
                            mailCC2 = mailCC2.Remove(mailCC2.Length - 2, 2);
                            mailCC2 = mailCC2.Replace("<", "[["); // The editor would interpret "<address>" as a tag, so the characters are replaced
                            mailCC2 = mailCC2.Replace(">", "]]"); // and restored after the header has been pasted
                            mailCC = string.Format(Strings.REPLAY_CC, mailCC2);
                        }

                        currentMailUser = currentMailUser.Replace("<", "[[");
                        currentMailUser = currentMailUser.Replace(">", "]]");

                        mailUsers = mailUsers.Replace("<", "[[");
                        mailUsers = mailUsers.Replace(">", "]]");

                        // Same argument order as the reply header, but with the FORWARD_HEADER
                        // template.
                        string headerHtml = string.Format(
                            Strings.FORWARD_HEADER,
                            currentMailUser,
                            fileMsg.Date.LocalTime.ToLongDateString() + "  " + fileMsg.Date.LocalTime.ToLongTimeString(),
                            mailUsers, mailCC, fileMsg.Subject);

                        // create header file
                        string headerTemp = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "header.html");
                        // Overwrites the same header.html that the reply branches use.
                        File.WriteAllText(headerTemp, headerHtml, System.Text.Encoding.UTF8);

                        prepareHtmlBody(fileMsg);

                        // Load new mail html
                        string newMailHtml = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "newMail.html");
                        // Loads the body file written by prepareHtmlBody before the header is
                        // pasted at its start.
                        richEditControl1.LoadDocument(newMailHtml, DocumentFormat.Html);

                        // to preserve the editor's default html-style we load the new mail first in its default format, afterwards we
                        // load the header separately and insert its rtf-version into the new mail by copying it over
                        // (inserting the header html-tagged did not give good results)

                        RichEditControl headerrtb = new RichEditControl();
                        // The header is again parsed in a separate editor so that its RTF form can
                        // be copied into the main one.
                        headerrtb.LoadDocument(headerTemp, DocumentFormat.Html);

                        headerrtb.Document.ReplaceAll("[[", "<", SearchOptions.CaseSensitive); // Here we restore the replaced characters
                        headerrtb.Document.ReplaceAll("]]", ">", SearchOptions.CaseSensitive);



                        // Paste complete header
                        richEditControl1.Document.CaretPosition =
                            richEditControl1.Document.CreatePosition(0);
                        // The pasted header lands at position 0, above the forwarded body.
                        PasteHtmlTextAtCurrentPosition(headerrtb.Document.RtfText);
                        richEditControl1.Document.CaretPosition = richEditControl1.Document.Range.Start;
                        setDefaultFontLayout(true);
                    }
                    else
                    {
                        // The plain-text forward body comes from GetFwdBody and is appended to the
                        // editor's current text.
                        richEditControl1.Text += GetFwdBody(fileMsg.BodyText, false, fileMsg);
                        setDefaultFontLayout();
                    }
                    // The attachments are copied after the body has been built, so a failure while
                    // building the body leaves the grid without the original attachments.
                    foreach (Rebex.Mail.Attachment att in fileMsg.Attachments)
                    {
                        attachments.Add(AttachedFile.FromTemplate(att));
                    }
                }
                else if (currentAction == Actions.Resume)
                {
                    // Resume keeps the subject as it is, without a prefix, because it continues a
                    // saved mail.
                    textEditSubject.Text = originalMail.Subject;

                    string cacheString = "";
                    foreach (Rebex.Mime.Headers.MailAddress mailAdd in fileMsg.To)
                    {
                        cacheString += mailAdd.Address + ";";
                    }
                    // The single trailing ";" is removed only when there is more text than it;
                    // with no addresses the editor is set to an empty string.
                    if (cacheString.Length > 1)
                    {
                        cacheString = cacheString.Remove(cacheString.Length - 1, 1);
                    }
                    emailAddressEditTo.SetText(cacheString);

                    cacheString = "";
                    foreach (Rebex.Mime.Headers.MailAddress mailAdd in fileMsg.CC)
                    {
                        cacheString += mailAdd.Address + ";";
                    }
                    if (cacheString.Length > 1)
                    {
                        cacheString = cacheString.Remove(cacheString.Length - 1, 1);
                    }
                    emailAddressEditCC.SetText(cacheString);

                    cacheString = "";
                    // BCC is restored only on Resume; the reply and forward branches never fill
                    // the BCC editor.
                    foreach (Rebex.Mime.Headers.MailAddress mailAdd in fileMsg.Bcc)
                    {
                        cacheString += mailAdd.Address + ";";
                    }
                    if (cacheString.Length > 1)
                    {
                        cacheString = cacheString.Remove(cacheString.Length - 1, 1);
                    }
                    emailAddressEditBCC.SetText(cacheString);

                    if (fileMsg.HasBodyHtml)
                    {
                        // The HTML body is read from currentMail.html in the mail temp folder
                        // rather than from fileMsg; if that file is missing the editor keeps its
                        // current content.
                        string currentMailHtmlPath = System.IO.Path.Combine(EmailApp.Instance.MailTemp, "currentMail.html");
                        if (File.Exists(currentMailHtmlPath))
                        {
                            richEditControl1.LoadDocument(currentMailHtmlPath, DocumentFormat.Html);
                        }
                    }
                    else
                    {
                        // Unlike the reply and forward branches, plain text replaces the editor
                        // content instead of being appended to it.
                        richEditControl1.Text = fileMsg.BodyText;
                    }

                    foreach (Rebex.Mail.Attachment att in fileMsg.Attachments)
                    {
                        attachments.Add(AttachedFile.FromTemplate(att));
                    }

                    // Puts the caret at the end of the restored text so the user can go on
                    // writing.
                    richEditControl1.Document.CaretPosition = richEditControl1.Document.Range.End;
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the trace as errors and not rethrown, so the form
                // stays open with whatever was filled in before the exception.
                Tracer.Instance.WriteLine("MaiLDetail_LoadPreviousMail(): " + ex.ToString(), Tracer.MessageTypes.Error);
            }
        }



    }
}
