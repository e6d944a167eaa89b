/*
 * Runs the mail editor form's event handling. On load it fills the sender account list, falls back
 * to the default account when the preselected one is not listed, and, for every action except a
 * new mail, loads the previous message from disk. It then fills preset fields, inserts the
 * action's signature, picks HTML or text mode and wires up spell checking and config change
 * events. Ribbon, attachment grid and picker handlers act on the editor, the attachment list and
 * the address fields. The shared unsafedChanges flag is set on text changes and cleared by send,
 * save and cancel before Close, so FormClosing stores a draft only for edits not yet handled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

using BLL;
using BLL.Config;
using BLL.Trace;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraRichEdit.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Export;
using DevExpress.XtraRichEdit.Import;
using DevExpress.XtraRichEdit.API.Native;
using EmailModule.EmailDB;
using EmailModule.EmailDB.BLL;
using EmailModule.MailMerge;
using EmailModule.Res;

using Rebex.Mail;
using Rebex.Net;
using System.ComponentModel;
using Constants = EmailModule.EmailDB.BLL.Constants;

namespace EmailModule
{
    /// <summary>
    /// Shows the mail editor
    /// </summary>
    public partial class MailDetail : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Builds the editor state in a fixed order. The user config is read first because the
        /// subscription and the live check state at the end of this method use it. Accounts are
        /// listed before the previous mail is loaded, and the HTML or text choice comes after it
        /// because that choice depends on the loaded message.
        /// </summary>
        private void MailDetail_Load(object sender, EventArgs e)
        {
            userLocalConfig = App.Instance.GetUserLocalConfig();  // richtiges einlesen der ini datei
            fillSignaturesMenu();

            // The mail merge items serve a merged mail only.
            barButtonEditList.Enabled = isNewMergedMail;
            barButtonInsert.Enabled = isNewMergedMail;
            barButtonPreview.Enabled = isNewMergedMail;
            bbi_new_list.Enabled = isNewMergedMail;

            // Texte der Controls der RibbonControls werden Sprachabhängig gesetzt siehe Ticket 99
            paragraphRibbonPageGroup2.Text = ModuleStrings.MAILDETAIL_PARAGRAPH;
            fontRibbonPageGroup1.Text = ModuleStrings.MAILDETAIL_FONT;
            illustrationsRibbonPageGroup2.Text = ModuleStrings.MAILDETAIL_MEDIA;
            clipboardRibbonPageGroup1.Text = ModuleStrings.MAILDETAIL_CLIPBOARD;
            cutItem1.Caption = ModuleStrings.MAILDETAIL_CUT;
            copyItem1.Caption = ModuleStrings.MAILDETAIL_COPY;
            pasteItem1.Caption = ModuleStrings.MAILDETAIL_PASTE;
            insertPictureItem1.Caption = ModuleStrings.MAILDETAIL_INSERTPICTURE;

            ActiveControl = richEditControl1;
            ribbonControl1.SelectedPage = ribbonPageMail;
            // A value of -1 means no match. For example, if preSelectAccount is the imported
            // account, it is never added, so the chosen index stays -1 and falls back to the
            // default. If there is no default account either, it stays -1 and no account or
            // signature is set below.
            int indexNumberOfChoosenAccount = -1;
            int indexNumberOfDefaultAccount = -1;
            int i;
            foreach (MailAccount ma in EmailApp.Instance.AccountList)
            {
                if (ma.AccountId == Constants.ImportedAccountId)
                {
                    continue;
                }

                // Items.Add returns the new item's index in the combo, so the stored indices match
                // the combo order even though the imported account is skipped.
                i = comboBoxEditAccounts.Properties.Items.Add(ma);
                if (ma.IsDefault)
                {//falls preselectaccount kein default ist
                    indexNumberOfDefaultAccount = i;
                }
                // If several listed accounts match the preselected id or are marked default, the
                // last one found wins, because each match overwrites the index.
                if (ma.AccountId == preSelectAccount.AccountId)
                {
                    indexNumberOfChoosenAccount = i;
                }
            }
            if (indexNumberOfChoosenAccount == -1)
            {
                indexNumberOfChoosenAccount = indexNumberOfDefaultAccount;
            }

            setDefaultFontLayout();
            
            // Lade die Vorgänger Nachricht
            Rebex.Mail.MailMessage mm = null;
            // For every action except a new mail the previous message is loaded from disk; if its
            // file exists in neither the account folder nor the import folder, no previous message
            // is loaded and the set up below still runs.
            if (this.currentAction != Actions.NewMail)
            {
                string path;
                // Mail of the imported account lives in the import folder. Any other account's
                // mail lives in a folder named by its mail address under the mail data root.
                if (preSelectAccount.AccountId == Constants.ImportedAccountId)
                {
                    path = EmailApp.Instance.MailDataImport;
                }
                else
                {
                    path = Path.Combine(EmailApp.Instance.MailDataRoot, preSelectAccount.MailAddress);
                }
                path = Path.Combine(path, this.originalMail.Filename);
                if (!File.Exists(path))
                {
                    //check for the legacy import folder
                    path = Path.Combine(
                        EmailApp.Instance.MailDataLocalFolders,
                        Strings.IMPORT_FOLDER_NAME,
                        this.originalMail.Filename);
                    if (!File.Exists(path))
                    {
                        path = null;
                    }
                }

                if (path != null)
                {
                    // mm stays null when no file was found. The HTML or text choice below then
                    // falls back to the account setting.
                    mm = new Rebex.Mail.MailMessage();
                    mm.Load(path);

                    LoadPreviousMail(mm);
                }
            }

            // Preset receivers, subject and body apply only to a new mail and a forward. With a
            // preset receiver, a new mail puts the cursor in the subject and a forward puts it in
            // the body. Without one, the To field gets focus.
            if (this.currentAction == Actions.NewMail || this.currentAction == Actions.Forward)
            {
                if (!string.IsNullOrEmpty(PreDefReceiver))
                {
                    emailAddressEditTo.SetText(this.PreDefReceiver);

                    if (this.currentAction == Actions.NewMail)
                    {
                        ActiveControl = textEditSubject;
                    }
                    else
                    {
                        ActiveControl = richEditControl1;
                    }
                }
                else
                {
                    ActiveControl = emailAddressEditTo;
                }

                if (!string.IsNullOrEmpty(this.PreDefCC))
                {
                    emailAddressEditCC.SetText(this.PreDefCC);

                }
                if (!string.IsNullOrEmpty(this.PreDefBCC))
                {
                    emailAddressEditBCC.SetText(this.PreDefBCC);
                }
                if (!string.IsNullOrEmpty(this.PreDefSubject))
                {
                    this.textEditSubject.Text = PreDefSubject;
                }
                if (!string.IsNullOrEmpty(this.PreDefBody))
                {
                    richEditControl1.Document.InsertText(this.richEditControl1.Document.Range.Start, PreDefBody);
                }
            }

            // Focus goes to the To field whenever it holds no address after the steps above,
            // whatever the action. Otherwise it goes to the editor body.
            if (this.emailAddressEditTo.Addresses.Count == 0)
            {
                emailAddressEditTo.Focus();
            }
            else
            {
                richEditControl1.Focus();
            }
            
            if (indexNumberOfChoosenAccount >= 0)
            {
                this.comboBoxEditAccounts.SelectedIndex = indexNumberOfChoosenAccount;

                // The signature id is taken from preSelectAccount, not from the account shown in
                // the combo. After a fallback to the default account, the preselected account's
                // signature is still used. ReplyAll uses the reply signature; Resume and any other
                // action get none (-1).
                int sigId = -1;
                switch (this.currentAction)
                {
                    case Actions.NewMail: sigId = this.preSelectAccount.NewSigId; break;
                    case Actions.Reply: sigId = this.preSelectAccount.RplSigId; break;
                    case Actions.ReplyAll: sigId = this.preSelectAccount.RplSigId; break;
                    case Actions.Forward: sigId = this.preSelectAccount.FwdSigId; break;
                    default: break;
                }
                if (sigId != -1)
                {
                    Signature s = DataHandling.getSignatureById(sigId);
                    if (s != null)
                    {
                        this.PasteTextAtCurrentPosition(s.Content, this.richEditControl1.Document.Range.Start);
                    }
                }

                // Jump to start of mail
                this.richEditControl1.Document.CaretPosition = this.richEditControl1.Document.Range.Start;
            }

            emailAddressEditTo.StartWorking();
            emailAddressEditCC.StartWorking();
            emailAddressEditBCC.StartWorking();

            // Mail in HTML / Text
            // Use HTML view
            if (this.currentAction == Actions.NewMail)
            {
                if (this.preSelectAccount.UseHtml)
                {
                    this.barCheckItemHtml.Checked = true;
                }
                else
                {
                    this.barCheckItemText.Checked = true;
                    this.disableHtml();
                }
            }
            else if (this.currentAction == Actions.Reply || this.currentAction == Actions.ReplyAll ||
                       this.currentAction == Actions.Forward || this.currentAction == Actions.Resume)
            {
                if (mm != null)
                {                    
                    if (mm.HasBodyHtml)
                    {
                        this.barCheckItemHtml.Checked = true;
                    }
                    else
                    {
                        if (this.preSelectAccount.UseHtml)
                        {
                            this.barCheckItemHtml.Checked = true;
                        }
                        else
                        {
                            this.barCheckItemText.Checked = true;
                            this.disableHtml();
                        }
                    }
                }
                else
                {
                    if (this.preSelectAccount.UseHtml)
                    {
                        this.barCheckItemHtml.Checked = true;
                    }
                    else
                    {
                        this.barCheckItemText.Checked = true;
                        this.disableHtml();
                    }
                }
            }
            this.setDefaultPageLayout();

            // derChecker checks the editor with its own dictionaries, not shared ones. The two
            // handlers are called once with null arguments to apply the current cultures and
            // dictionaries straight away. Later changes arrive through the subscriptions below.
            // AutoChecker is a separate checker used only by CheckLanguage.
            this.derChecker = new SpellChecker();

            this.derChecker.ParentContainer = this.richEditControl1;
            this.derChecker.UseSharedDictionaries = false;
            this.richEditControl1.SpellChecker = derChecker;
            Instance_SpellCulturesChanged(null, null);
            Instance_DictionaryLoaded(null, null);
            this.AutoChecker = new DevExpress.XtraSpellChecker.SpellChecker();
            // Loading starts asynchronously. Dictionaries that finish later reach this form
            // through the DictionaryLoaded subscription made just after.
            SpellDictionaries.Instance.LoadAllAsync();

            userLocalConfig.PropertyChanged
                   += new PropertyChangedEventHandler(this.userLocalConfig_PropertyChanged);
            SpellDictionaries.Instance.SpellCulturesChanged += Instance_SpellCulturesChanged;
            SpellDictionaries.Instance.DictionaryLoaded += Instance_DictionaryLoaded;

            // The live check item starts from the stored setting. Later changes to it are handled
            // in userLocalConfig_PropertyChanged.
            bbi_liveCheck.Checked = userLocalConfig.SpellCheckWhileTyping;

            return;
        }
        /// <summary>
        /// Stores the form's position under the key "MailDetail". The entry is created on first
        /// save and overwritten later. Nothing is stored when the config or its WindowStates
        /// dictionary is null.
        /// </summary>
        private void SaveWindowState()
        {
            WindowState cs = null;
            if (userLocalConfig != null && userLocalConfig.WindowStates != null)
            {
                if (userLocalConfig.WindowStates.ContainsKey("MailDetail"))
                {
                    cs = userLocalConfig.WindowStates["MailDetail"];
                }
                else
                {
                    cs = new WindowState();
                    userLocalConfig.WindowStates.Add("MailDetail", cs);
                }

                // fill
                cs.FillFromForm(this);
            }
            return;
        }
        /// <summary>
        /// Applies the saved "MailDetail" state only when one exists. It also passes a centred 1060
        /// x 757 fallback rectangle. On a 1920 x 1080 primary screen, integer division gives iX =
        /// 960 - 530 = 430 and iY = 540 - 378 = 162.
        /// </summary>
        private void RestoreWindowState()
        {
            if (userLocalConfig != null && userLocalConfig.WindowStates != null)
            {
                if (userLocalConfig.WindowStates.ContainsKey("MailDetail"))
                {
                    WindowState cs = userLocalConfig.WindowStates["MailDetail"];

                    System.Drawing.Rectangle rc = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                    int iX = (int)((rc.Width / 2) - (1060 / 2));
                    int iY = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2) - (757 / 2));

                    cs.SetForm(this, iX, iY, 1060, 757, FormWindowState.Normal);
                }
            }
        }

        /// <summary>
        /// Keeps the form in step with config changes. Live checking switches the spell check mode
        /// between AsYouType and OnDemand. A culture change starts loading its dictionary, and the
        /// check buttons are enabled only when the culture is not empty. Any exception is traced as
        /// fatal and not rethrown.
        /// </summary>
        private void userLocalConfig_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "SpellCheckWhileTyping")
                {
                    this.bbi_liveCheck.Checked = this.userLocalConfig.SpellCheckWhileTyping;
                    this.derChecker.SpellCheckMode = this.userLocalConfig.SpellCheckWhileTyping
                                      ? SpellCheckMode.AsYouType
                                      : SpellCheckMode.OnDemand;

                }
                else if (e.PropertyName == "SpellCheckCulture")
                {
                    SpellDictionaries.Instance.LoadAsync(this.userLocalConfig.SpellCheckCulture);
                    this.bbi_check.Enabled =
                        this.bbi_liveCheck.Enabled = !string.IsNullOrEmpty(this.userLocalConfig.SpellCheckCulture);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Fatal);
            }
        }
        #region Form Event Handling

        /// <summary>
        /// Closing by the window frame with pending edits saves them as a draft. Send, save and
        /// cancel clear the flag before calling Close, so they do not store a second draft here.
        /// The window state is saved in every case.
        /// </summary>
        private void MailDetail_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.unsafedChanges)
            {
                CreateMailObject(CreationType.draft);
            }
            SaveWindowState();
            return;
        }
        #endregion Form Event Handling

        #region Menü_events

        /// <summary>
        /// The refusal message depends on the account list: an empty combo means no sender account,
        /// otherwise the recipient is reported as missing. When the To field holds a list, serial
        /// mails are created instead of a single outbox mail. The flag is cleared before Close so
        /// FormClosing does not also write a draft.
        /// </summary>
        private void barButtonItemSend_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!CanBeSent)
            {
                string text = this.comboBoxEditAccounts.Properties.Items.Count < 1
                             ? Strings.MSG_NO_SENDERACCOUNT
                             : Strings.MSG_NO_RECIPIENT;
                XtraMessageBox.Show(text, Constants.ProgramName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                return;
            }

            if (this.emailAddressEditTo.ContainsList)
            {
                CreateSerialMails();                
            }
            else
            {
                this.CreateMailObject(CreationType.Outbox);
            }
            this.unsafedChanges = false;
            this.Close();
        }

        /// <summary>
        /// A draft is written only when there are pending edits. Clearing the flag keeps
        /// FormClosing from writing the same draft again.
        /// </summary>
        private void barButtonItemSaveTemplate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.unsafedChanges)
            {
                CreateMailObject(CreationType.draft);
                this.unsafedChanges = false;
            }
            this.Close();
            return;
        }

        /// <summary>
        /// Clearing the flag before closing discards the edits, because FormClosing then writes no
        /// draft.
        /// </summary>
        private void barButtonItemCancel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.unsafedChanges = false;
            this.Close();
        }

        /// <summary>
        /// Every file chosen in the multi-select dialog is attached in turn. A cancelled dialog
        /// attaches nothing.
        /// </summary>
        private void barButtonItemAddAtt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.openFileDialogAtt.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string fileName in this.openFileDialogAtt.FileNames)
                {
                    AttachFile(fileName);
                }
            }
            return;
        }

        /// <summary>
        /// The text and HTML items act as a pair: checking one unchecks the other, and the reverse.
        /// </summary>
        private void barCheckItemText_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            barCheckItemHtml.Checked = !(sender as BarCheckItem).Checked;
        }
        /// <summary>
        /// Switching to HTML needs no confirmation. Switching to text first shows a warning. On
        /// Cancel, the HTML item is checked again and the content is left as it is.
        /// </summary>
        private void barCheckItemHtml_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            BarCheckItem ci = sender as BarCheckItem;
            barCheckItemText.Checked = !ci.Checked;

            if (ci.Checked)
            {
                enableHtml();
            }
            else
            {
                DialogResult dr = XtraMessageBox.Show(Strings.MSG_SWITCHT_HTML_TO_TEXT, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (dr == DialogResult.OK)
                {
                    disableHtml();
                }
                else
                {
                    ci.Checked = true;
                }
            }
        }
        /// <summary>
        /// The merge field form is shown without blocking the editor. Each field chosen there
        /// raises FieldInserted, which InsertMergeFieldForm_FieldInserted handles.
        /// </summary>
        private void barButtonInsert_ItemClick(object sender, ItemClickEventArgs e)
        {
            MMInsert insertMergeFieldForm = new MMInsert();

            insertMergeFieldForm.FieldInserted += InsertMergeFieldForm_FieldInserted;

            insertMergeFieldForm.Show();
        }

        /// <summary>
        /// A preview needs at least one contact. Plain text mode passes the raw document text. HTML
        /// mode exports the document as HTML, with the directory of the temp file path as the base
        /// for its URIs; "mail.htm" only supplies that directory. Test mail requests from either
        /// preview go to CreateTestMailObject.
        /// </summary>
        private void barButtonPreview_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Contacts == null || Contacts.Count == 0)
            {
                XtraMessageBox.Show(Strings.ERR_NO_PREVIEW, Strings.ERR_NO_PREVIEW_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (isPlainText)
            {
                string msgPlain = richEditControl1.Document.GetText(richEditControl1.Document.Range);
                MMPreview prevformP = new MMPreview(msgPlain, Contacts, false);
                prevformP.TestMailRequested += PreviewForm_TestMailRequested;
                prevformP.ShowDialog(this);
            }
            else
            {
                string msgHtmlFile = Path.Combine(EmailApp.Instance.MailTemp, "mail.htm");

                UriProvider uriProvider = new UriProvider(Path.GetDirectoryName(msgHtmlFile));

                string msgHtmlP = richEditControl1.Document.GetHtmlText(richEditControl1.Document.Range, uriProvider);
                MMPreview prevformH = new MMPreview(msgHtmlP, Contacts, true);
                prevformH.TestMailRequested += PreviewForm_TestMailRequested;
                prevformH.ShowDialog(this);
            }
        }

        /// <summary>
        /// Opens the contact list view with false as its argument, owned by this form and without
        /// blocking it.
        /// </summary>
        private void bbi_new_list_ItemClick(object sender, ItemClickEventArgs e)
        {
            var listForm = new ContactList.ContactListView(false);
            listForm.Show(this);
        }

        /// <summary>
        /// Opens the contact list view with true as its argument, likewise owned by this form and
        /// not modal.
        /// </summary>
        private void barButtonEditList_ItemClick(object sender, ItemClickEventArgs e)
        {
            var listForm = new ContactList.ContactListView(true);
            listForm.Show(this);
        }
        #endregion Menü_events

        #region Attachments
        /// <summary>
        /// Only a right click is handled. It focuses the row under the cursor so that
        /// FocusedAttachment refers to that row. Delete and open are enabled only over a data row,
        /// not a group row or empty space. The menu then opens at the mouse position.
        /// </summary>
        private void gridViewAtt_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            var g = sender as GridView;

            if (g == null)
            {
                return;
            }

            GridHitInfo info = g.CalcHitInfo(new Point(e.X, e.Y));

            if (info.InRow && !g.IsGroupRow(info.RowHandle))
            {
                g.FocusedRowHandle = info.RowHandle;
                barButtonItemDelFile.Enabled = true;
                barButtonItemOpenAttachment.Enabled = true;
            }
            else
            {
                barButtonItemDelFile.Enabled = false;
                barButtonItemOpenAttachment.Enabled = false;
            }

            popupMenuAtt.ShowPopup(MousePosition);
        }
        /// <summary>
        /// A double click opens the focused attachment. Nothing happens when no attachment is
        /// focused.
        /// </summary>
        private void gridViewAtt_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Clicks == 2 && FocusedAttachment != null)
            {
                this.OpenSelectedAttachment(FocusedAttachment);
            }
        }
        /// <summary>
        /// Does the same as the ribbon's add attachment button: each chosen file is attached.
        /// </summary>
        private void barButtonItemAddFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (openFileDialogAtt.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string fileName in this.openFileDialogAtt.FileNames)
                {
                    this.AttachFile(fileName);
                }
            }
        }
        /// <summary>
        /// Removes whatever attachment is focused. The right-click handler focuses the clicked row
        /// and enables this item only over a data row.
        /// </summary>
        private void barButtonItemDelFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.RemoveAttachment(this.FocusedAttachment);
        }
        private void barButtonItemOpenAttachment_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.OpenSelectedAttachment(FocusedAttachment);
            return;
        }
        /// <summary>
        /// Does nothing when the clipboard holds no image. For example, with two attachments and a
        /// file attachment_2.png already in the temp folder, the image is saved as attachment_3.png
        /// and then attached from there.
        /// </summary>
        private void barButtonItemImage_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Clipboard.ContainsImage())
            {
                Image im = Clipboard.GetImage();

                // The name starts from the count of current attachments and is increased until no
                // file of that name exists in the temp folder.
                int imageIndex = attachments.Count;
                string imageName = "attachment_" + imageIndex + ".png";
                string path = Path.Combine(Path.GetTempPath(), imageName);
                while (File.Exists(path))
                {
                    imageIndex++;
                    imageName = "attachment_" + imageIndex + ".png";
                    path = Path.Combine(Path.GetTempPath(), imageName);
                }
                im.Save(path, ImageFormat.Png);

                AttachFile(path);
            }
        }

        /// <summary>
        /// Only file drops get the Link effect. For other data the effect is left unchanged, so the
        /// grid offers no drop for them.
        /// </summary>
        private void gridControlAtt_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Link;
            }
        }

        /// <summary>
        /// Each dropped path is attached in the order the drop data lists them.
        /// </summary>
        private void gridControlAtt_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string file in files)
                {
                    AttachFile(file);
                }
            }
        }

        /// <summary>
        /// KeyData includes modifier keys, so only a plain Delete removes the attachment;
        /// Shift+Delete, for example, does not.
        /// </summary>
        private void gridViewAtt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                this.RemoveAttachment(FocusedAttachment);
            }
        }
        #endregion Attachments

        #region Bind actions

        /// <summary>
        /// The item is re-evaluated every time the menu opens, so it reflects the clipboard at that
        /// moment.
        /// </summary>
        private void popupMenuAtt_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            barButtonItemImage.Enabled = Clipboard.ContainsImage();
        }
        #endregion Bind actions

        #region MailMerge Form Events

        /// <summary>
        /// Inserts the field as plain text at the caret. For example, the field name Name becomes
        /// "{MERGEFIELD Name}".
        /// </summary>
        private void InsertMergeFieldForm_FieldInserted(object sender, MergeFieldInsertedEventArgs e)
        {
            Document doc = richEditControl1.Document;
            doc.InsertText(
                doc.CaretPosition,
                "{MERGEFIELD " + e.FieldName + "}");
        }

        /// <summary>
        /// Passes the chosen contact and test address on, so one test mail is created for that
        /// contact.
        /// </summary>
        private void PreviewForm_TestMailRequested(object sender, TestMailRequestedEventArgs e)
        {
            CreateTestMailObject(e.Contact, e.TestAddress);
        }
        #endregion MailMerge Form Events

        #region Editor Control Events

        /// <summary>
        /// HTML export from the editor is set to UTF-8. Any failure, such as options that are not
        /// HTML exporter options, is traced and the export goes on.
        /// </summary>
        private void richEditControl1_BeforeExport(object sender, DevExpress.XtraRichEdit.BeforeExportEventArgs e)
        {
            try
            {
                if (e.DocumentFormat == DevExpress.XtraRichEdit.DocumentFormat.Html)
                {
                    HtmlDocumentExporterOptions htmlOption = e.Options as HtmlDocumentExporterOptions;
                    htmlOption.Encoding = Encoding.UTF8;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("richEditControl_BeforeExport: " + ex.Message, Tracer.MessageTypes.Fatal);
            }
        }

        /// <summary>
        /// HTML and plain text imports are both read as UTF-8. Other formats keep their own
        /// options, and exceptions are only traced.
        /// </summary>
        private void richEditControl1_BeforeImport(object sender, DevExpress.XtraRichEdit.BeforeImportEventArgs e)
        {
            try
            {
                if (e.DocumentFormat == DevExpress.XtraRichEdit.DocumentFormat.Html)
                {
                    var htmlOption = e.Options as HtmlDocumentImporterOptions;
                    htmlOption.Encoding = Encoding.UTF8;
                }
                else if (e.DocumentFormat == DevExpress.XtraRichEdit.DocumentFormat.PlainText)
                {
                    var htmlOption = e.Options as PlainTextDocumentImporterOptions;
                    htmlOption.Encoding = Encoding.UTF8;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("richEditControl_BeforeImport: " + ex.Message, Tracer.MessageTypes.Fatal);
            }
        }

        /// <summary>
        /// Ignored while initialising is set. Otherwise every change marks the mail as edited.
        /// m_bFirstSpellCheckCompleted works as a one-shot trigger: language detection runs once
        /// when it is set and a sentence end appears, which clears it. Emptying the editor sets it
        /// again, so detection can run once more for new text.
        /// </summary>
        private void control_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (initialising)
                    return;

                unsafedChanges = true;
                // AutoCheckLanguage only for first sentence
                if (m_bFirstSpellCheckCompleted && CheckForFirstSentenceComplete())
                {
                    m_bFirstSpellCheckCompleted = false;
                    CheckLanguage();
                }

                if (richEditControl1.Text.Length == 0)
                    m_bFirstSpellCheckCompleted = true;

                return;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("richEditControl_TextChanged: " + ex.Message, Tracer.MessageTypes.Fatal);
            }
        }

        /// <summary>
        /// True only when the text contains ".", "!" or "?" anywhere and SpellDictionaries reports
        /// all auto-language dictionaries as loaded. Until then, detection is put off to a later
        /// text change.
        /// </summary>
        private bool CheckForFirstSentenceComplete()
        {
            if ( richEditControl1.Text.Contains(".") || richEditControl1.Text.Contains("!") || richEditControl1.Text.Contains("?"))
            {
                // Suggest spell culture
                if (SpellDictionaries.Instance.AllLoadedAutoLanguage == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Guesses the language by counting words found in each culture's dictionary. The text is
        /// split on single spaces only, so words separated by line breaks or tabs stay joined. Only
        /// the first dictionary per culture is counted, which is the loaded main dictionary,
        /// because its user dictionary follows it with the same culture. For example, with counts
        /// de = 2 and en = 1, de wins. On a tie, the culture met first keeps the lead because only
        /// a strictly higher count replaces it.
        /// </summary>
        private void CheckLanguage()
        {
            string wholeMailText = richEditControl1.Text;
            string[] mailTextWords = wholeMailText.Split(' ');

            LoadAutoSelectDictonaries();

            Dictionary<string, int> dictCulture = new Dictionary<string, int>();

            int currCountMatches;
            string cleanword;
            foreach (SpellCheckerDictionaryBase currDict in AutoChecker.Dictionaries)
            {
                if (!dictCulture.ContainsKey(currDict.Culture.ToString()))
                {
                    currCountMatches = 0;

                    foreach (string currWord in mailTextWords)
                    {
                        cleanword = RemoveSignsFromWord(currWord);

                        if (currDict.HasWord(cleanword))
                            currCountMatches++;
                    }

                    dictCulture.Add(currDict.Culture.ToString(), currCountMatches);
                }

            }

            string language_iwant = "";
            // If no count exceeds zero, language_iwant keeps its initial value and max stays 0.
            int max = 0;
            foreach (System.Collections.Generic.KeyValuePair<string, int> kvp in dictCulture)
            {
                if (kvp.Value > max)
                {
                    max = kvp.Value;
                    language_iwant = kvp.Key;
                }
            }

            // The winning culture name is matched against the available spell cultures by string.
            // The first match is set as the language selection, and entries without a culture are
            // skipped.
            foreach (var lang in SpellDictionaries.Instance.spellCultures)
            {
                if (lang.Culture != null)
                {
                    if (lang.Culture.ToString() == language_iwant)
                    {
                        bbi_Language.EditValue = lang;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Strips only "!", ".", "?" and "," from anywhere in the word. Words wrapped in quotes or
        /// ending in ";" or ":" keep those signs and do not match.
        /// </summary>
        private string RemoveSignsFromWord(string clearword)
        {
            clearword = clearword.Replace("!", "");
            clearword = clearword.Replace(".", "");
            clearword = clearword.Replace("?", "");
            clearword = clearword.Replace(",", "");

            return clearword;
        }

        /// <summary>
        /// Rebuilds AutoChecker's dictionaries on every call. Each loaded dictionary row adds its
        /// main dictionary followed by a user dictionary for the same culture. The user files live
        /// in Dictionaries/&lt;culture&gt; under the parent folder of App.DataDir. Empty
        /// Alphabet.txt and Dictionary.dic files are created only when that culture folder does not
        /// exist yet.
        /// </summary>
        private void LoadAutoSelectDictonaries()
        {
            // clear dictionaries
            AutoChecker.Dictionaries.Clear();

            // add each chosen dictionary
            foreach (System.Data.DataRow dr in SpellDictionaries.Instance.dtDictionaries.Rows)
            {
                // Each row's "DICT" column is cast to a SpellCheckerDictionaryBase. Rows whose
                // dictionary has not finished loading are left out.
                var dict = (SpellCheckerDictionaryBase)dr["DICT"];
                if (dict.Loaded == true)
                {
                    AutoChecker.Dictionaries.Add(dict);
                    
                    #region User dictionaries

                    string dataDir = Directory.GetParent(App.DataDir).FullName;
                    string dictDir = Path.Combine(dataDir, "Dictionaries");

                    string culture = dict.Culture.ToString();
                    string dictCultureDir = Path.Combine(dictDir, culture);
                    string alphabetPath = Path.Combine(dictCultureDir, "Alphabet.txt");
                    string dictPath = Path.Combine(dictCultureDir, "Dictionary.dic");
                    if (!Directory.Exists(dictCultureDir))
                    {
                        Directory.CreateDirectory(dictCultureDir);
                        File.CreateText(alphabetPath).Close();
                        File.CreateText(dictPath).Close();
                    }

                    SpellCheckerCustomDictionary userdict = new SpellCheckerCustomDictionary();

                    userdict.Culture = dict.Culture;
                    userdict.AlphabetPath = alphabetPath;
                    userdict.DictionaryPath = dictPath;
                    
                    userdict.Load();


                    AutoChecker.Dictionaries.Add(userdict);

                    #endregion User dictionaries
                }
            }
        }

        #endregion Editor Control Events

        #region VerarbeitungsKomponenten
        /// <summary>
        /// Swaps the signature when the sender account changes, using the signature that belongs to
        /// the action. NewMail and Resume use the new mail signature, Reply the reply signature and
        /// Forward the forward signature. ReplyAll has no branch here, so its signature stays. When
        /// the new account has no signature (-1), the old one is only deleted. Exceptions, such as
        /// from a previous value that is not an account, are traced, and the change still goes
        /// through.
        /// </summary>
        private void comboBoxEditAccounts_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (initialising)
                return;

            try
            {
                MailAccount oldValue = e.OldValue as MailAccount;
                MailAccount newValue = e.NewValue as MailAccount;
                if (this.currentAction == Actions.NewMail || this.currentAction == Actions.Resume)
                {
                    if (newValue.NewSigId != -1)
                    {
                        changeSignature(oldValue.NewSigId, newValue.NewSigId);
                    }
                    else
                    {
                        deleteSignature(oldValue.NewSigId);
                    }
                }
                else if (currentAction == Actions.Reply)
                {
                    if (newValue.RplSigId != -1)
                    {
                        changeSignature(oldValue.RplSigId, newValue.RplSigId);
                    }
                    else
                    {
                        deleteSignature(oldValue.RplSigId);
                    }
                }
                else if (currentAction == Actions.Forward)
                {
                    if (newValue.FwdSigId != -1)
                    {
                        changeSignature(oldValue.FwdSigId, newValue.FwdSigId);
                    }
                    else
                    {
                        deleteSignature(oldValue.FwdSigId);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::MaiLDetail::FromAddress_ItemChanged::EX: " + ex.ToString(), Tracer.MessageTypes.Fatal);
            }
        }

        #endregion VerarbeitungsKomponenten

        /// <summary>
        /// The To button uses the OpenContactPicker helper with false.
        /// </summary>
        private void simpleButtonTo_Click(object sender, EventArgs e)
        {
            OpenContactPicker(sender as Control, false);
        }

        /// <summary>
        /// Opens the contact picker with the flags false and true. Each selected contact's address
        /// is added to CC; a cancelled picker adds nothing.
        /// </summary>
        private void simpleButtonCC_Click(object sender, EventArgs e)
        {
            var contPick = new ContactPicker(sender as Control, false, true);
            if (contPick.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var cont in contPick.SelectedContacts)
                {
                    this.emailAddressEditCC.AddAddress(cont.Address);
                }
            }
        }

        /// <summary>
        /// Works the same way as the CC button, but adds the selected addresses to BCC.
        /// </summary>
        private void simpleButtonBCC_Click(object sender, EventArgs e)
        {
            var contPick = new ContactPicker(sender as Control, false, true);
            if (contPick.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var cont in contPick.SelectedContacts)
                {
                    this.emailAddressEditBCC.AddAddress(cont.Address);
                }
            }
        }
    }
}
