/*
 * Builds the mail view's ribbon drop-downs and right-click menu, routes their presses to the
 * view's actions, and wires up the control in its constructor. initializeMenues creates the popup
 * menus on theRibbon, then the buttons that use them as drop-downs, then fills the context menu
 * and its save and print sub-menus, and ends by filling the category menu. The category and
 * move-to-folder menus are rebuilt from data each time LoadCategories or LoadFolders runs. The
 * folder menu reads CurrentAccount and currentFolderId, so it reflects whichever folder was
 * current when it was built. Each press handler wraps one action in a try/catch that writes the
 * exception to the tracer instead of showing it. Several handlers also show a wait cursor until
 * the action ends.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using EmailModule.EmailDB.BLL;
using EmailModule.Properties;
using EmailModule.Res;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL.Resources;
using MailRes = EmailModule.Properties.Resources;
using ModuleStrings = EmailModule.Res.ModuleStrings;
using DevExpress.XtraPrinting;
using System.Drawing.Printing;
using System.Timers;
using BLL;
using ModuleBase = BLL.ModuleBase;
using Rebex.Mail;
using Ionic.Zip;
using BLL.Trace;
using System.Diagnostics;

namespace EmailModule.EmailDB.Views
{
    public partial class IpadView : XtraUserControl, IEmailModuleView
    {
        /// <summary>
        /// Order matters here: the popup menus must exist before any button names them as its
        /// DropDownControl, and LoadCategories runs last because it fills popupMenuCats.
        /// </summary>
        private void initializeMenues()
        {
            // All five popups share theRibbon as their manager, the same one the buttons below are
            // created on.
            popupMenuEmail = new PopupMenu(theRibbon);
            popUpPrint = new PopupMenu(theRibbon);
            popupMenuCats = new PopupMenu(theRibbon);
            popupMenuFolders = new PopupMenu(theRibbon);
            popUpMenuSave = new PopupMenu(theRibbon);

            // ribbon-buttons
            bbi_newMail = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_NEWMAIL);
            bbi_newMail.Glyph = MailRes.email_new_16;
            bbi_newMail.LargeGlyph = MailRes.email_new_32;
            bbi_newMail.ItemClick += new ItemClickEventHandler(bbi_newMail_ItemClick);

            bbi_reply = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_REPLYMAIL);
            bbi_reply.Glyph = MailRes.email_reply_16;
            bbi_reply.LargeGlyph = MailRes.email_reply_32;
            bbi_reply.ItemClick += new ItemClickEventHandler(bbi_reply_ItemClick);

            bbi_replyAll = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_REPLYALL);
            bbi_replyAll.Glyph = MailRes.email_reply_all_16;
            bbi_replyAll.LargeGlyph = MailRes.email_reply_all_32;
            bbi_replyAll.ItemClick += new ItemClickEventHandler(bbi_replyAll_ItemClick);

            bbi_forward = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_FORWARDMAIL);
            bbi_forward.Glyph = MailRes.email_forward_16;
            bbi_forward.LargeGlyph = MailRes.email_forward_32;
            bbi_forward.ItemClick += new ItemClickEventHandler(bbi_forward_ItemClick);

            bbi_markAsRead = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_MARKASREAD);
            bbi_markAsRead.Glyph = MailRes.email_icon_read;
            bbi_markAsRead.ItemClick += new ItemClickEventHandler(bbi_markAsRead_ItemClick);

            bbi_markAsUnread = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_MARKASUNREAD);
            bbi_markAsUnread.Glyph = MailRes.email_icon_unread;
            bbi_markAsUnread.ItemClick += new ItemClickEventHandler(bbi_markAsUnread_ItemClick);

            bbi_showHeader = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_SHOWHEADER);
            bbi_showHeader.Glyph = MailRes.email_icon_unread;
            bbi_showHeader.ItemClick += new ItemClickEventHandler(bbi_showHeader_ItemClick);

            bbi_quickRule = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_CREATERULE);
            bbi_quickRule.Glyph = MailRes.arrow_switch_right16;
            bbi_quickRule.ItemClick += new ItemClickEventHandler(bbi_quickRule_ItemClick);

            // No ItemClick handler is attached; the button only opens popupMenuCats, and the work
            // is done by catItem_ItemPress on the category entries.
            bbi_categorize = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_CATMAIL);
            bbi_categorize.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            bbi_categorize.DropDownControl = popupMenuCats;
            bbi_categorize.Glyph = global::BLL.Resources.Images.email_categorize_16;
            bbi_categorize.LargeGlyph = global::BLL.Resources.Images.email_categorize_32;

            bbi_save = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_SAVE);
            bbi_save.Glyph = MailRes.save_16;
            bbi_save.LargeGlyph = MailRes.save_32;
            bbi_save.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            bbi_save.DropDownControl = popUpMenuSave;
            // A split button: its main part uses the same handler as bbi_save_eml, so a plain
            // press saves as EML, and its arrow opens popUpMenuSave with the EML and HTML choices.
            bbi_save.ItemClick += new ItemClickEventHandler(bbi_save_eml_ItemClick);

            bbi_save_eml = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_SAVE_EML);
            bbi_save_eml.Glyph = MailRes.save_16;
            bbi_save_eml.LargeGlyph = MailRes.save_32;
            bbi_save_eml.ItemClick += new ItemClickEventHandler(bbi_save_eml_ItemClick);

            bbi_save_html = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_SAVE_HTML);
            bbi_save_html.Glyph = MailRes.save_16;
            bbi_save_html.LargeGlyph = MailRes.save_32;
            bbi_save_html.ItemClick += new ItemClickEventHandler(bbi_save_html_ItemClick);

            // Like bbi_categorize this has no click handler of its own; the entries of
            // popupMenuFolders come from LoadFolders, which clears and rebuilds them.
            bbi_moveMails = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_MOVEMAILS);
            bbi_moveMails.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            bbi_moveMails.DropDownControl = popupMenuFolders;
            bbi_moveMails.Glyph = MailRes.folderback_16_hot;
            bbi_moveMails.LargeGlyph = MailRes.folderback_32_hot;

            bbi_delete = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_DELETE);
            bbi_delete.Glyph = MailRes.email_delete_16;
            bbi_delete.LargeGlyph = MailRes.email_delete_32;
            bbi_delete.ItemClick += new ItemClickEventHandler(bbi_delete_ItemClick);

            bbi_restore = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_RESTORE);
            bbi_restore.Glyph = MailRes.email_restore_16;
            bbi_restore.LargeGlyph = MailRes.email_restore_32;
            bbi_restore.ItemClick += new ItemClickEventHandler(bbi_restore_ItemClick);

            bbi_pageSetup = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_PAGESETUP);
            bbi_pageSetup.Glyph = MailRes.printok_16;
            bbi_pageSetup.LargeGlyph = MailRes.printok_32;
            bbi_pageSetup.ItemClick += new ItemClickEventHandler(bbi_pageSetup_ItemClick);

            // The main part of the print split button and the bbi_printFull entry in its drop-down
            // share the same caption and the same handler, so both run print().
            bbi_print = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_PRINTFULL);
            bbi_print.Glyph = MailRes.PRINTER_16;
            bbi_print.LargeGlyph = MailRes.PRINTER_32;
            bbi_print.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            bbi_print.DropDownControl = popUpPrint;
            bbi_print.ItemClick += new ItemClickEventHandler(bbi_print_ItemClick);

            bbi_printAsText = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_PRINT);
            bbi_printAsText.Glyph = MailRes.PRINTER_16;
            bbi_printAsText.LargeGlyph = MailRes.PRINTER_32;
            bbi_printAsText.ItemClick += new ItemClickEventHandler(bbi_printAsText_ItemClick);

            bbi_printFull = new BarButtonItem(theRibbon, ModuleStrings.MOD_FUNC_PRINTFULL);
            bbi_printFull.Glyph = MailRes.PRINTER_16;
            bbi_printFull.LargeGlyph = MailRes.PRINTER_32;
            bbi_printFull.ItemClick += new ItemClickEventHandler(bbi_print_ItemClick);


            // Links appear in the order they are added; the true argument starts a new group,
            // which puts a separator above that item.
            popupMenuEmail.ItemLinks.Add(bbi_newMail);
            popupMenuEmail.ItemLinks.Add(bbi_reply);
            popupMenuEmail.ItemLinks.Add(bbi_replyAll);
            popupMenuEmail.ItemLinks.Add(bbi_forward);
            popupMenuEmail.ItemLinks.Add(bbi_markAsRead, true);
            popupMenuEmail.ItemLinks.Add(bbi_markAsUnread);
            popupMenuEmail.ItemLinks.Add(bbi_categorize);
            popupMenuEmail.ItemLinks.Add(bbi_showHeader);
            popupMenuEmail.ItemLinks.Add(bbi_quickRule);
            popupMenuEmail.ItemLinks.Add(bbi_save, true);
            popupMenuEmail.ItemLinks.Add(bbi_moveMails);
            popupMenuEmail.ItemLinks.Add(bbi_delete, true);
            popupMenuEmail.ItemLinks.Add(bbi_restore);
            popupMenuEmail.ItemLinks.Add(bbi_pageSetup, true);
            popupMenuEmail.ItemLinks.Add(bbi_print);

            // popUpMenuSave is the drop-down of bbi_save, so these two entries are reached only
            // through that button's arrow.
            popUpMenuSave.ItemLinks.Add(bbi_save_eml);
            popUpMenuSave.ItemLinks.Add(bbi_save_html);

            // popUpPrint backs bbi_print's arrow and offers the full print first, then the print
            // as text.
            popUpPrint.ItemLinks.Add(bbi_printFull);
            popUpPrint.ItemLinks.Add(bbi_printAsText);

            LoadCategories();
        }


        /// <summary>
        /// Rebuilds the category drop-down from scratch. The first entry has a null Tag and each
        /// later entry carries its category object as Tag, so catItem_ItemPress hands categorize
        /// either null or a category. If reading the categories throws, the error is only traced,
        /// and the menu keeps whatever entries were added before the failure.
        /// </summary>
        private void LoadCategories()
        {
            try
            {
                // Clearing first keeps a second call from adding the same categories twice.
                popupMenuCats.ItemLinks.Clear();

                var noCatBtn = new BarButtonItem(theRibbon, global::EmailModule.Res.Strings.CAT_NOCAT);
                // A null Tag is how this entry differs from the real categories when categorize
                // receives it.
                noCatBtn.Tag = null;
                noCatBtn.ItemPress += new ItemClickEventHandler(catItem_ItemPress);
                popupMenuCats.ItemLinks.Add(noCatBtn);

                var cats = global::BLL.App.Instance.GetCategories(false);

                foreach (var cat in cats)
                {
                    var btn = new BarButtonItem(theRibbon, cat.Name);
                    // Each category entry shows the image from GetColorPicture next to its name.
                    btn.Glyph = cat.GetColorPicture();
                    btn.Tag = cat;
                    btn.ItemPress += new ItemClickEventHandler(catItem_ItemPress);
                    popupMenuCats.ItemLinks.Add(btn);
                }
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Fills the move-to drop-down with the folders that DataHandling.getMoveTargets returns
        /// for the current account and folder. Each entry's Tag holds the folder id as an int.
        /// Because the current folder id is read at the moment of the call, the menu must be
        /// rebuilt after the folder changes, or it will still list the old one.
        /// </summary>
        private void LoadFolders()
        {
            popupMenuFolders.ItemLinks.Clear();
            MailAccount acc = CurrentAccount;
            int folderId = currentFolderId;

            var targets = DataHandling.getMoveTargets(acc, folderId);

            foreach (var item in targets)
            {
                // Leaves out the folder the mails are already in and any target whose name
                // contains "@". For example, with currentFolderId 5 and targets 3, 5 and 7,
                // buttons are made only for 3 and 7.
                if (item.Id != folderId && !item.Name.Contains("@"))
                {
                    var btn = new BarButtonItem(theRibbon, item.Name);
                    // The id is stored boxed as an int, which moveToFolderItem_ItemPress unboxes
                    // with a direct cast.
                    btn.Tag = item.Id;
                    btn.ItemPress += new ItemClickEventHandler(moveToFolderItem_ItemPress);
                    popupMenuFolders.ItemLinks.Add(btn);
                }
            }
        }

        /// <summary>
        /// Moves the selected mails to the folder whose id the pressed entry carries, with a wait
        /// cursor while moveMails runs.
        /// </summary>
        private void moveToFolderItem_ItemPress(object sender, ItemClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // The cast needs Tag to be a boxed int, as LoadFolders sets it. Any other value
                // throws here, and the catch below traces it, so no move happens.
                int targetId = (int)e.Item.Tag;
                moveMails(targetId);
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::moveToFolder_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                // Resetting the cursor in finally restores it even when the move throws.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Hands the entry's Tag straight to categorize, so the "no category" entry passes null.
        /// Failures are traced, not shown.
        /// </summary>
        private void catItem_ItemPress(object sender, ItemClickEventArgs e)
        {
            try
            {
                categorize(e.Item.Tag);
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::categorize_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        #region Ribbon Clicks

        /// <summary>
        /// Every ribbon handler in this region follows one pattern: it calls one action and writes
        /// any exception, with a prefix naming the handler, to the tracer at ERROR level. The user
        /// sees no message when an action fails.
        /// </summary>
        private void bbi_forward_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ForwardMail_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::forward_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_replyAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ReplyAll_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::replyAll_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_reply_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ReplyMail_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::reply_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_newMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                NewMail_Click(false);
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::newMail_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_showHeader_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                showHeader();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::showHeader_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_quickRule_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The rule is built from the mail that has focus at the time of the press, not
                // from any wider selection.
                CommonViewFunctions.CreateQuickRule(FocusedEmail);
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::TreeView::quickRule_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_pageSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                showPageSetup();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::pageSetup_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_printAsText_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                printAsText();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::printAsText_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Shared by bbi_print and bbi_printFull, so both the split button's main part and the
        /// drop-down entry print the same way.
        /// </summary>
        private void bbi_print_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                print();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::print_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_markAsUnread_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MarkAsUnread();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::markAsUnread_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_markAsRead_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Handlers that may take a while set the wait cursor before the try and reset it in
            // finally, so an exception never leaves the cursor stuck.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                MarkAsRead();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::markAsRead_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bbi_save_eml_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The main part of bbi_save is wired to this handler too, so it saves as EML.
                SaveMail_EML_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::saveEmlClick: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bbi_save_html_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                SaveMail_HTML_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::saveHtmlClick: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bbi_restore_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                Restore_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::restore_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bbi_delete_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                Delete_Click();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::deleteClick_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        /// <summary>
        /// These fields hold the view's browsing state. The folder and focused-mail ids start at
        /// -1, before any folder or mail is chosen. currentFolderId is read by LoadFolders and set
        /// when the notifier is clicked.
        /// </summary>
        int currentFolderId = -1;
        string currentSearchString = "";
        /// <summary>
        /// The batch count starts at 1.
        /// </summary>
        int currentBatchCount = 1;
        int prevFocusedEmailId = -1;

        /// <summary>
        /// Hooks the view's own events, the embedded mail view's requests and the Layout event to
        /// their handlers. It then adds the no-data label and creates the download stack.
        /// InitializeComponent must run first, because mailView1 and splitContainerControl1 are
        /// created there.
        /// </summary>
        public IpadView()
        {
            InitializeComponent();
            this.MoreMailsAvailable += new EventHandler(IpadView_MoreMailsAvailable);
            this.ShowMessageRequested += new EventHandler<MailMessageEventArgs>(IpadView_ShowMessageRequested);
            this.AttachmentsLoaded += new EventHandler<MailMessageEventArgs>(IpadView_AttachmentsLoaded);

            this.Layout += new LayoutEventHandler(IpadView_Layout);

            // Contact creation and address clicks raised by the mail view are handled here: the
            // first is passed on to this control's own CreateContact event, the second opens the
            // mail detail.
            mailView1.CreateContact += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_CreateContact);
            mailView1.EmailAddressClicked += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_EmailLinkClicked);
            mailView1.PrintAsTextRequested += new EventHandler(mailView1_PrintAsTextRequested);
            mailView1.SaveAsEmlRequested += new EventHandler(mailView1_SaveAsEmlRequested);
            mailView1.SaveAsHtmlRequested += new EventHandler(mailView1_SaveAsHtmlRequested);

            // The label is kept only by the panel's Controls collection, not by a field. Docked to
            // fill the right panel, it shows the no-mail text in bold 8.25 pt Tahoma.
            DevExpress.XtraEditors.LabelControl lblNoData = new DevExpress.XtraEditors.LabelControl();
            lblNoData.Appearance.Options.UseTextOptions = true;
            lblNoData.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            lblNoData.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lblNoData.Dock = System.Windows.Forms.DockStyle.Fill;
            lblNoData.Name = "lblNoData";
            lblNoData.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lblNoData.Text = global::EmailModule.Res.Strings.MSG_NOEMAILDATA;
            this.splitContainerControl1.Panel2.Controls.Add(lblNoData);

            // A Stack hands out the most recently pushed item first, so messages queued for
            // download are taken in reverse order of queueing.
            imapMessagesToDownload = new Stack<ImapMessageSaverItem>();

        }

        /// <summary>
        /// Layout can fire many times, and the splitter is set from the saved width on each pass
        /// where the user config is loaded and the splitter has a non-zero width. Before both hold,
        /// the call is skipped and the designer position stays.
        /// </summary>
        private void IpadView_Layout(object sender, LayoutEventArgs e)
        {
            if (this.userLocalConfig != null && this.splitContainerControl1.Width > 0)
            {
                LoadSplitterLayout();
            }
        }

        private void LoadSplitterLayout()
        {
            // EmailTreeWidth from the user's local config becomes the splitter position.
            this.splitContainerControl1.SplitterPosition = userLocalConfig.EmailTreeWidth;
            
        }

        /// <summary>
        /// Switches the view to the current account's inbox and reloads the list. The event may be
        /// raised on a worker thread, so the handler first re-invokes itself on the UI thread.
        /// </summary>
        private void mainview_onNotifierClicked(object sender, System.EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Invoke calls this same handler again on the UI thread and blocks until it
                    // finishes. The return stops the worker-thread call, so the body runs once.
                    this.Invoke(new EventHandler(mainview_onNotifierClicked), sender, e);
                    return;
                }

                var acc = CurrentAccount;
                // The account's IsImap flag is passed along when looking up its inbox id.
                var inboxId = DataHandling.getInboxIdOfAccount(acc, acc.IsImap);
                this.currentFolderId = inboxId;
                // RefreshDataSource runs after the folder id changes, so it loads the inbox, not
                // the folder shown before.
                RefreshDataSource(true);

            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::OnNotifierClicked: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        #region messageview events

        /// <summary>
        /// Re-raises the mail view's request as this control's own CreateContact event, with this
        /// control as sender. The null check skips raising when nothing is subscribed.
        /// </summary>
        private void mailView_CreateContact(object sender, global::BLL.ModuleBase.StringDataEventArgs e)
        {
            try
            {
                if (this.CreateContact != null)
                {
                    this.CreateContact(this, e);
                }
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::MailView_CreateContact: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// The clicked address text in e.Data goes to openMailDetail, with a wait cursor shown
        /// until it returns.
        /// </summary>
        private void mailView_EmailLinkClicked(object sender, global::BLL.ModuleBase.StringDataEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.openMailDetail(e.Data);
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::MailView_EmailLinkClicked: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The mail view's own print-as-text request runs the same printAsText as the ribbon entry.
        /// </summary>
        private void mailView1_PrintAsTextRequested(object sender, EventArgs e)
        {
            try
            {
                printAsText();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::MailView_PrintAsText: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// The mail view's HTML save goes through saveSingleMail_HTML, not the ribbon's
        /// SaveMail_HTML_Click handler.
        /// </summary>
        private void mailView1_SaveAsHtmlRequested(object sender, EventArgs e)
        {
            try
            {
                saveSingleMail_HTML();
            }
            catch (Exception ex)
            {
                global::BLL.Trace.Tracer.Instance.WriteLine("EmailModule::IpadView::MailView_SaveAsHtml: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        #endregion

    }

}
