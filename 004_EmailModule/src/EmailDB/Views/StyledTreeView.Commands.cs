/*
 * Implements the view's command surface: the public Click methods behind the ribbon and menus, the
 * Today and External entry points that other modules call, and the construction of the context
 * menus. Most Click methods share one shape: show the wait cursor, make one call into a helper,
 * write any exception to Tracer, and restore the cursor in finally. Menu items built by
 * initializeMenues call these methods, or helpers directly, through createMenuItem, which adds a
 * second layer that traces and swallows errors. The imports end by raising
 * FireUnreadRefreshNeeded, and the reply commands mark the focused mail read in both the grid and
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using BLL.Config;
using BLL.Trace;
using EmailModule.EmailDB.Utility;
using EmailModule.EmailDB.BLL;
using EmailModule.Networking;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using UIControls;
using Rebex.Net;
using DevExpress.XtraPrinting;
using DevExpress.XtraBars;
using System.Drawing;
using MailRes = EmailModule.Res.MailRes;

namespace EmailModule.EmailDB.Views
{
    // The IEmailModuleView commands of the styled tree view, on its helpers in
    // StyledTreeView.MailActions.cs and StyledTreeView.ViewMembers.cs (the same commands as
    // TreeView.MailActions.cs).
    public partial class StyledTreeView
    {
        /// <summary>
        /// Failures are traced rather than shown, and the finally block restores the cursor even
        /// then. newMergeMail is passed on unchanged to ShowMailForm.
        /// </summary>
        public void NewMail_Click(bool newMergeMail)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ShowMailForm(newMergeMail);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::NewMail_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reply, Reply All and Forward differ only in the action they pass on. The command string
        /// only labels the trace entry.
        /// </summary>
        public void ReplyMail_Click()
        {
            answerFocusedMail(MailDetail.Actions.Reply, "Reply_Click");
        }
        public void ReplyAll_Click()
        {
            answerFocusedMail(MailDetail.Actions.ReplyAll, "ReplyAll_Click");
        }
        public void ForwardMail_Click()
        {
            answerFocusedMail(MailDetail.Actions.Forward, "Forward_Click");
        }

        /// <summary>
        /// The compose form opens first. The focused mail is then marked as read in the grid row
        /// (at once, without waiting for a reload) and in the database; passing false to
        /// SetReadStatus_DB means "not unread".
        /// </summary>
        private void answerFocusedMail(MailDetail.Actions action, string command)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The form opens before the mail is marked read, so if ShowMailForm throws, the
                // remaining steps are skipped and the mail stays unread. A null focused row or
                // mail also ends up in the catch below.
                ShowMailForm(action);
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::" + command + ": " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The save, delete, restore, trash, rules and import commands below use the same wrapper.
        /// Only the helper they call and the trace label change.
        /// </summary>
        public void SaveMail_EML_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                saveSelectedMail_EML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::SaveEMLClick: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        public void SaveMail_HTML_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                saveSelectedMail_HTML();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::SaveHTMLClick: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void Delete_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                deleteMails();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::DeleteClick: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void Restore_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                RestoreDeleted();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Restore_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void ClearTrash_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                clearTrash();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::ClearTrash_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void ManageRules_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                openRulesDialog();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::ManageRules_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        public void OutlookImport_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                importFromOutlook();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::OutlookImport_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // The import may have added unread mails, so listeners are told to recount. This
                // runs in finally, so it also happens after a failed or partial import.
                FireUnreadRefreshNeeded(); // Refresh needed in ReadingMails
            }
        }

        public void EmlImport_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                importFromEml();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::EmlImport_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                FireUnreadRefreshNeeded(); // Refresh needed in ReadingMails
            }
        }

        /// <summary>
        /// Exposes the control's BringToFront under the view's own command name.
        /// </summary>
        public void BringItToFront()
        {
            base.BringToFront();
        }

        public void InitializeGUI()
        {
        }

        public void ChangeLoadingStatus(bool isLoading)
        {
        }

        // The Today and External members serve calls from other modules; they load the mail by
        // id and use this view's own helpers.
        public void TodayNewMail()
        {
            // Goes through NewMail_Click, so unlike the other Today members it gets the wait
            // cursor and exception tracing.
            this.NewMail_Click(false);
        }

        /// <summary>
        /// The Today members load the mail by id with DataHandling.getEmailById instead of using
        /// the focused grid row. They have no try/catch, so an exception reaches the calling
        /// module.
        /// </summary>
        public void TodayOpenMail(int id)
        {
            ShowMailFormReadOnly(DataHandling.getEmailById(id));
        }

        public void TodayReplyMail(int id)
        {
            ShowMailForm(DataHandling.getEmailById(id), MailDetail.Actions.Reply);
        }

        public void TodayForwardMail(int id)
        {
            ShowMailForm(DataHandling.getEmailById(id), MailDetail.Actions.Forward);
        }

        public void TodayMarkAsRead(int id)
        {
            MarkAsRead(DataHandling.getEmailById(id));
        }

        public void TodayMarkAsUnRead(int id)
        {
            MarkAsUnRead(DataHandling.getEmailById(id));
        }

        public void TodayDeleteMail(int id)
        {
            // Uses the deleteMails overload that takes the single given mail, not the grid
            // selection.
            deleteMails(DataHandling.getEmailById(id));
        }

        /// <summary>
        /// The External members open a compose or read-only form from plain values (recipients, an
        /// .eml path, header fields) without touching the grid.
        /// </summary>
        public void ExternalCreateMail(string recipients)
        {
            ShowMailForm(recipients);
        }

        public void ExternalOpenEmlFile(string emlFilepath)
        {
            ShowMailFormReadOnly(emlFilepath);
        }

        public void ExternalOpenEmailEditor(string to, string cc, string bcc, string subject, string body)
        {
            ShowMailForm(to, cc, bcc, subject, body, true);
        }

        /// <summary>
        /// Builds the context menus of the mail list and the folder tree, all owned by theRibbon
        /// (the same items as the tree view's).
        /// </summary>
        private void initializeMenues()
        {
            // All popups and items share theRibbon as their manager.
            popupMenuEmail = new PopupMenu(theRibbon);
            popUpPrint = new PopupMenu(theRibbon);
            popUpMenuSave = new PopupMenu(theRibbon);
            popupMenuCats = new PopupMenu(theRibbon);
            popupMenuFolders = new PopupMenu(theRibbon);
            popUpMenuTree = new PopupMenu(theRibbon);

            // Command methods without parameters are passed as method groups. NewMail_Click needs
            // a lambda to supply its argument.
            bbi_newMail = createMenuItem(Res.ModuleStrings.MOD_FUNC_NEWMAIL, MailRes.email_new_16, MailRes.email_new_32, () => NewMail_Click(false));
            bbi_reply = createMenuItem(Res.ModuleStrings.MOD_FUNC_REPLYMAIL, MailRes.email_reply_16, MailRes.email_reply_32, ReplyMail_Click);
            bbi_replyAll = createMenuItem(Res.ModuleStrings.MOD_FUNC_REPLYALL, MailRes.email_reply_all_16, MailRes.email_reply_all_32, ReplyAll_Click);
            bbi_forward = createMenuItem(Res.ModuleStrings.MOD_FUNC_FORWARDMAIL, MailRes.email_forward_16, MailRes.email_forward_32, ForwardMail_Click);
            bbi_markAsRead = createMenuItem(Res.ModuleStrings.MOD_FUNC_MARKASREAD, MailRes.email_icon_read, null, MarkAsRead);
            bbi_markAsUnread = createMenuItem(Res.ModuleStrings.MOD_FUNC_MARKASUNREAD, MailRes.email_icon_unread, null, MarkAsUnread);
            // FocusedEmail is read when the item is clicked, not when the menu is built, so the
            // entry acts on whichever mail has focus at that moment. The same holds for
            // CurrentFolderId in the folder commands.
            bbi_showHeader = createMenuItem(Res.ModuleStrings.MOD_FUNC_SHOWHEADER, MailRes.email_icon_unread, null, () => CommonViewFunctions.showHeader(FocusedEmail));
            // Categorize has no action of its own. With ButtonStyle DropDown and popupMenuCats as
            // its DropDownControl, pressing it opens the category list that LoadCategories fills.
            bbi_categorize = createMenuItem(Res.ModuleStrings.MOD_FUNC_CATMAIL, global::BLL.Resources.Images.email_categorize_16, global::BLL.Resources.Images.email_categorize_32, null);
            bbi_categorize.ButtonStyle = BarButtonStyle.DropDown;
            bbi_categorize.DropDownControl = popupMenuCats;
            bbi_quickRule = createMenuItem(Res.ModuleStrings.MOD_FUNC_CREATERULE, MailRes.arrow_switch_right16, null, () => CommonViewFunctions.CreateQuickRule(FocusedEmail));
            // The main part of Save runs the EML save, and its dropdown offers EML and HTML
            // explicitly.
            bbi_save = createMenuItem(Res.ModuleStrings.MOD_FUNC_SAVE, MailRes.save_16, MailRes.save_32, SaveMail_EML_Click);
            bbi_save.ButtonStyle = BarButtonStyle.DropDown;
            bbi_save.DropDownControl = popUpMenuSave;
            bbi_save_eml = createMenuItem(Res.ModuleStrings.MOD_FUNC_SAVE_EML, MailRes.save_16, MailRes.save_32, SaveMail_EML_Click);
            bbi_save_html = createMenuItem(Res.ModuleStrings.MOD_FUNC_SAVE_HTML, MailRes.save_16, MailRes.save_32, SaveMail_HTML_Click);
            // Move has no action of its own; LoadFolders fills popupMenuFolders before the menu opens.
            bbi_moveMails = createMenuItem(Res.ModuleStrings.MOD_FUNC_MOVEMAILS, MailRes.folderback_16_hot, MailRes.folderback_32_hot, null);
            bbi_moveMails.ButtonStyle = BarButtonStyle.DropDown;
            bbi_moveMails.DropDownControl = popupMenuFolders;
            bbi_delete = createMenuItem(Res.ModuleStrings.MOD_FUNC_DELETE, MailRes.email_delete_16, MailRes.email_delete_32, Delete_Click);
            bbi_restore = createMenuItem(Res.ModuleStrings.MOD_FUNC_RESTORE, MailRes.email_restore_16, MailRes.email_restore_32, Restore_Click);
            bbi_pageSetup = createMenuItem(Res.ModuleStrings.MOD_FUNC_PAGESETUP, MailRes.printok_16, MailRes.printok_32, showPageSetup);
            // The main part of Print prints the full mail, the same as bbi_printFull in its
            // dropdown. bbi_printAsText is the other choice.
            bbi_print = createMenuItem(Res.ModuleStrings.MOD_FUNC_PRINTFULL, MailRes.PRINTER_16, MailRes.PRINTER_32, print);
            bbi_print.ButtonStyle = BarButtonStyle.DropDown;
            bbi_print.DropDownControl = popUpPrint;
            bbi_printAsText = createMenuItem(Res.ModuleStrings.MOD_FUNC_PRINT, MailRes.PRINTER_16, MailRes.PRINTER_32, printAsText);
            bbi_printFull = createMenuItem(Res.ModuleStrings.MOD_FUNC_PRINTFULL, MailRes.PRINTER_16, MailRes.PRINTER_32, print);

            // The folder commands reload the tree when they report success.
            bbi_contextNewFolder = createMenuItem(Res.ModuleStrings.MOD_FUNC_NEWFOLDER, MailRes.Icon_folderadd_16, MailRes.Icon_folderadd_32,
                () => { if (CommonViewFunctions.CreateMailFolder(CurrentFolderId, CurrentAccount)) LoadTreeDataSource(); });
            bbi_contextDeleteFolder = createMenuItem(Res.ModuleStrings.MOD_FUNC_DELETEFOLDER, MailRes.Icon_folderdel_16, MailRes.Icon_folderdel_32,
                () => { if (CommonViewFunctions.DeleteFolder(CurrentFolderId)) LoadTreeDataSource(); });
            bbi_contextRenameFolder = createMenuItem(Res.ModuleStrings.MOD_FUNC_RENAMEFOLDER, MailRes.FOLDER_16_hot, MailRes.FOLDER_32_hot,
                () => { if (CommonViewFunctions.RenameFolder(CurrentFolderId)) LoadTreeDataSource(); });
            // Calls clearTrash directly, so unlike ClearTrash_Click it runs without the wait
            // cursor. createMenuItem still traces its errors.
            bbi_contextClearTrash = createMenuItem(Res.ModuleStrings.MOD_FUNC_CLEARTRASH, MailRes.trashdel_16, MailRes.trashdel_32, clearTrash);

            popupMenuEmail.ItemLinks.Add(bbi_newMail);
            popupMenuEmail.ItemLinks.Add(bbi_reply);
            popupMenuEmail.ItemLinks.Add(bbi_replyAll);
            popupMenuEmail.ItemLinks.Add(bbi_forward);
            // The second argument, true, starts a new group, so a separator is drawn before this
            // item.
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

            popUpPrint.ItemLinks.Add(bbi_printFull);
            popUpPrint.ItemLinks.Add(bbi_printAsText);
            popUpMenuSave.ItemLinks.Add(bbi_save_eml);
            popUpMenuSave.ItemLinks.Add(bbi_save_html);

            // The folder tree's menu lists the folder commands, then Clear Trash in its own group.
            popUpMenuTree.ItemLinks.Add(bbi_contextNewFolder, true);
            popUpMenuTree.ItemLinks.Add(bbi_contextRenameFolder);
            popUpMenuTree.ItemLinks.Add(bbi_contextDeleteFolder);
            popUpMenuTree.ItemLinks.Add(bbi_contextClearTrash, true);

            // Runs last because it fills popupMenuCats, which is created above.
            LoadCategories();
        }

        /// <summary>
        /// An item with a null action gets no ItemClick handler and serves only to open its
        /// dropdown. Actions that are already Click methods catch their own errors, so this catch
        /// only sees failures from unwrapped helpers such as MarkAsRead, print or clearTrash.
        /// </summary>
        private BarButtonItem createMenuItem(string caption, Image glyph, Image largeGlyph, Action action)
        {
            BarButtonItem item = new BarButtonItem(theRibbon, caption);
            item.Glyph = glyph;
            item.LargeGlyph = largeGlyph;
            if (action != null)
            {
                // A failed command is traced, not shown as an unhandled error.
                item.ItemClick += (sender, e) =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception x)
                    {
                        Tracer.Instance.WriteLine("EmailModule::StyledTreeView::" + caption + "_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
                    }
                };
            }
            return item;
        }

        /// <summary>
        /// One entry per category and one for "no category" (Tag null); each categorizes the
        /// selected mails.
        /// </summary>
        private void LoadCategories()
        {
            try
            {
                // Clears the old links first, so a second call rebuilds the list instead of
                // appending to it.
                popupMenuCats.ItemLinks.Clear();
                List<object> tags = new List<object>();
                // null goes first so that the no-category entry heads the list. GetCategories
                // supplies the rest in its own order.
                tags.Add(null);
                tags.AddRange(global::BLL.App.Instance.GetCategories(false));
                foreach (object tag in tags)
                {
                    // The null tag fails the cast, which gives the CAT_NOCAT caption and no colour
                    // glyph.
                    global::BLL.Category category = tag as global::BLL.Category;
                    BarButtonItem catItem = new BarButtonItem(theRibbon, category == null ? Res.Strings.CAT_NOCAT : category.Name);
                    if (category != null)
                        catItem.Glyph = category.GetColorPicture();
                    catItem.Tag = tag;
                    catItem.ItemPress += (sender, e) =>
                    {
                        try
                        {
                            // The tag is read from the pressed item and applied to every selected
                            // row. The list is then redrawn to show the new categories.
                            CommonViewFunctions.categorize(e.Item.Tag, SelectedRows);
                            RefreshList();
                        }
                        catch (Exception x)
                        {
                            Tracer.Instance.WriteLine("EmailModule::StyledTreeView::categorize_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
                        }
                    };
                    popupMenuCats.ItemLinks.Add(catItem);
                }
            }
            catch (Exception x)
            {
                // An exception stops the loop, and the entries added before it stay in the menu.
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::LoadCategories: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }
    }
}
