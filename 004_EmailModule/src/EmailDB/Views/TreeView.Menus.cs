/*
 * Builds the mail view's six popup menus and its bar buttons, wires each button to a handler, and
 * decides which folder-tree context entries are enabled each time that menu opens.
 * initializeMenues creates the popup menus first, because several buttons use them as drop-downs.
 * It then creates the buttons, adds them to the menus in display order, and finally fills the
 * category drop-down through LoadCategories. Most click handlers pass the work to another method
 * or to CommonViewFunctions inside a try/catch that logs any exception to Tracer at CRITICAL
 * level. The folder handlers reload the tree only when the folder operation reports success.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using DevExpress.XtraTreeList.Nodes;
using EmailModule.EmailDB.BLL;
using Rebex.Mail;
using Rebex.Mime.Headers;
using BLL.Trace;
using DevExpress.XtraBars;
using DevExpress.XtraRichEdit;
using BLL;
using DevExpress.XtraEditors;
using MailRes = EmailModule.Res.MailRes;

namespace EmailModule.EmailDB.Views
{
    public partial class TreeView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView
    {
        /// <summary>
        /// Every PopupMenu and BarButtonItem here is bound to theRibbon, so theRibbon must already
        /// exist when this runs. Calling it again would create a second set of buttons and menus
        /// and replace the fields, since nothing is reused.
        /// </summary>
        private void initializeMenues()
        {
            // The popup menus are created before any button, because bbi_categorize, bbi_save,
            // bbi_moveMails and bbi_print take them as DropDownControl further down.
            popupMenuEmail = new PopupMenu(theRibbon);
            popUpPrint = new PopupMenu(this.theRibbon);

            popUpMenuSave = new PopupMenu(theRibbon);
            popupMenuCats = new DevExpress.XtraBars.PopupMenu(theRibbon);
            popupMenuFolders = new DevExpress.XtraBars.PopupMenu(theRibbon);
            popUpMenuTree = new PopupMenu(theRibbon);
            // Subscribing to BeforePopup makes the tree menu recompute its enabled entries from
            // the current folder each time it opens, rather than keeping stale states.
            popUpMenuTree.BeforePopup += new System.ComponentModel.CancelEventHandler(popUpMenuTree_BeforePopup);

            // Menu items


            // New mail
            bbi_newMail = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_NEWMAIL);
            // Glyph is the small 16-pixel image and LargeGlyph the 32-pixel one, following the
            // _16/_32 resource pairs used throughout this method.
            bbi_newMail.Glyph = MailRes.email_new_16;
            bbi_newMail.LargeGlyph = MailRes.email_new_32;

            bbi_newMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_newMail_ItemClick);
            
            // Reply
            bbi_reply = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_REPLYMAIL);
            bbi_reply.Glyph = MailRes.email_reply_16;
            bbi_reply.LargeGlyph = MailRes.email_reply_32;
            bbi_reply.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_reply_ItemClick);
            
            // Reply all
            bbi_replyAll = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_REPLYALL);
            bbi_replyAll.Glyph = MailRes.email_reply_all_16;
            bbi_replyAll.LargeGlyph = MailRes.email_reply_all_32;
            bbi_replyAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_replyAll_ItemClick);

            // Forward
            bbi_forward = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_FORWARDMAIL);
            bbi_forward.Glyph = MailRes.email_forward_16;
            bbi_forward.LargeGlyph = MailRes.email_forward_32;
            bbi_forward.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_forward_ItemClick);
            
            // Mark as read
            bbi_markAsRead = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_MARKASREAD);
            // Only a small glyph is set for the read/unread and header buttons, so they have no
            // large image.
            bbi_markAsRead.Glyph = MailRes.email_icon_read;
            bbi_markAsRead.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_markAsRead_ItemClick);
            
            // Mark as unread
            bbi_markAsUnread = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_MARKASUNREAD);
            bbi_markAsUnread.Glyph = MailRes.email_icon_unread;
            bbi_markAsUnread.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_markAsUnread_ItemClick);

            // Show header
            bbi_showHeader = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_SHOWHEADER);
            bbi_showHeader.Glyph = MailRes.email_icon_unread;
            bbi_showHeader.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_showHeader_ItemClick);

            // Categories
            bbi_categorize = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_CATMAIL);
            // As a drop-down with no ItemClick handler, this button does nothing when its main
            // part is clicked. Categorizing happens only through the ItemPress handlers on the
            // entries that LoadCategories adds to popupMenuCats.
            bbi_categorize.ButtonStyle = BarButtonStyle.DropDown;
            bbi_categorize.DropDownControl = popupMenuCats;
            bbi_categorize.Glyph = global::BLL.Resources.Images.email_categorize_16;
            bbi_categorize.LargeGlyph = global::BLL.Resources.Images.email_categorize_32;


            // Quick rule
            bbi_quickRule = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_CREATERULE);
            bbi_quickRule.Glyph = MailRes.arrow_switch_right16;
            bbi_quickRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_quickRule_ItemClick);

            // Save
            bbi_save = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_SAVE);
            bbi_save.Glyph = MailRes.save_16;
            bbi_save.LargeGlyph = MailRes.save_32;
            // The save button is split: its drop-down offers the EML and HTML entries, and its
            // main part runs the same handler as bbi_save_eml, so a plain click saves as EML.
            bbi_save.ButtonStyle = BarButtonStyle.DropDown;
            bbi_save.DropDownControl = popUpMenuSave;
            bbi_save.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_save_eml_ItemClick);

            // These two buttons appear only in popUpMenuSave, under the split save button.
            bbi_save_eml = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_SAVE_EML);
            bbi_save_eml.Glyph = MailRes.save_16;
            bbi_save_eml.LargeGlyph = MailRes.save_32;
            bbi_save_eml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_save_eml_ItemClick);

            bbi_save_html = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_SAVE_HTML);
            bbi_save_html.Glyph = MailRes.save_16;
            bbi_save_html.LargeGlyph = MailRes.save_32;
            bbi_save_html.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_save_html_ItemClick);

            // Move to folder
            bbi_moveMails = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_MOVEMAILS);
            // Like categorize, this drop-down has no ItemClick handler. Moving mails goes through
            // moveToFolderItem_ItemPress, which reads the target folder id from the pressed item's
            // Tag.
            bbi_moveMails.ButtonStyle = BarButtonStyle.DropDown;
            bbi_moveMails.DropDownControl = popupMenuFolders;
            bbi_moveMails.Glyph = MailRes.folderback_16_hot;
            bbi_moveMails.LargeGlyph = MailRes.folderback_32_hot;
            
            // Delete
            bbi_delete = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_DELETE);
            bbi_delete.Glyph = MailRes.email_delete_16;
            bbi_delete.LargeGlyph = MailRes.email_delete_32;
            bbi_delete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_delete_ItemClick);
            
            // Restore
            bbi_restore = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_RESTORE);
            bbi_restore.Glyph = MailRes.email_restore_16;
            bbi_restore.LargeGlyph = MailRes.email_restore_32;
            bbi_restore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_restore_ItemClick);
            
            // Page setup
            bbi_pageSetup = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_PAGESETUP);
            bbi_pageSetup.Glyph = MailRes.printok_16;
            bbi_pageSetup.LargeGlyph = MailRes.printok_32;
            bbi_pageSetup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_pageSetup_ItemClick);

            // Print
            bbi_print = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_PRINTFULL);
            bbi_print.Glyph = MailRes.PRINTER_16;
            bbi_print.LargeGlyph = MailRes.PRINTER_32;
            // The print button is split as well. Its main part uses the same handler and caption
            // as bbi_printFull, so a plain click prints the full mail, and the drop-down adds the
            // text-only variant.
            bbi_print.ButtonStyle = BarButtonStyle.DropDown;
            bbi_print.DropDownControl = popUpPrint;
            bbi_print.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_print_ItemClick);

            // Print as text
            bbi_printAsText = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_PRINT);
            bbi_printAsText.Glyph = MailRes.PRINTER_16;
            bbi_printAsText.LargeGlyph = MailRes.PRINTER_32;
            bbi_printAsText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_printAsText_ItemClick);
            
            // Print as full text
            bbi_printFull = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_PRINTFULL);
            bbi_printFull.Glyph = MailRes.PRINTER_16;
            bbi_printFull.LargeGlyph = MailRes.PRINTER_32;
            bbi_printFull.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_print_ItemClick);

            // contextMenue: new folder
            bbi_contextNewFolder = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_NEWFOLDER);
            bbi_contextNewFolder.Glyph = MailRes.Icon_folderadd_16;
            bbi_contextNewFolder.LargeGlyph = MailRes.Icon_folderadd_32;
            bbi_contextNewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_contextNewFolder_ItemClick);

            // contextMenue: delete folder
            bbi_contextDeleteFolder = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_DELETEFOLDER);
            bbi_contextDeleteFolder.Glyph = MailRes.Icon_folderdel_16;
            bbi_contextDeleteFolder.LargeGlyph = MailRes.Icon_folderdel_32;
            bbi_contextDeleteFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_contextDeleteFolder_ItemClick);

            // contextMenue: rename folder
            bbi_contextRenameFolder = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_RENAMEFOLDER);
            bbi_contextRenameFolder.Glyph = MailRes.FOLDER_16_hot;
            bbi_contextRenameFolder.LargeGlyph = MailRes.FOLDER_32_hot;
            bbi_contextRenameFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_contextRenameFolder_ItemClick);

            // contextMenue: clear Trash
            bbi_contextClearTrash = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.ModuleStrings.MOD_FUNC_CLEARTRASH);
            bbi_contextClearTrash.Glyph = MailRes.trashdel_16;
            bbi_contextClearTrash.LargeGlyph = MailRes.trashdel_32;
            bbi_contextClearTrash.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbi_contextClearTrash_ItemClick);

            // Items appear in the order they are added. Passing true as the second argument starts
            // a new group, so a separator is drawn before mark-as-read, save, delete and page
            // setup.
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

            // Because bbi_moveMails carries popupMenuFolders as its drop-down, the folder list
            // opens from inside the email popup.
            popupMenuEmail.ItemLinks.Add(bbi_moveMails);
            popupMenuEmail.ItemLinks.Add(bbi_delete, true);
            popupMenuEmail.ItemLinks.Add(bbi_restore);
            popupMenuEmail.ItemLinks.Add(bbi_pageSetup, true);
            popupMenuEmail.ItemLinks.Add(bbi_print);

            popUpPrint.ItemLinks.Add(bbi_printFull);
            popUpPrint.ItemLinks.Add(bbi_printAsText);

            popUpMenuSave.ItemLinks.Add(bbi_save_eml);
            popUpMenuSave.ItemLinks.Add(bbi_save_html);

            // Clear trash starts its own group so that it is set apart from the three
            // folder-editing entries.
            popUpMenuTree.ItemLinks.Add(bbi_contextNewFolder, true);
            popUpMenuTree.ItemLinks.Add(bbi_contextRenameFolder);
            popUpMenuTree.ItemLinks.Add(bbi_contextDeleteFolder); 
            popUpMenuTree.ItemLinks.Add(bbi_contextClearTrash, true);

            // Load categories after we have registered BarItem events
            LoadCategories();
        }

        /// <summary>
        /// Sets the four tree context entries from the focused folder. Clear trash depends only on
        /// whether the folder is the trash. Negative ids disable everything. IMAP folders are
        /// judged by an "@" in the name, and local folders by their fixed name.
        /// </summary>
        private void popUpMenuTree_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var folder = folderTypedict[CurrentFolderId];

            // This value decides clear trash before any other branch runs. The negative-id branch
            // below can still turn it off.
            bool isTrash = CommonViewFunctions.IsTrashFolder(CurrentFolderId);

            // Trash
            if (isTrash)
            {
                bbi_contextClearTrash.Enabled = true;
            }
            else
            {
                bbi_contextClearTrash.Enabled = false;
            }

            // Negative ids switch off all four entries, including clear trash. For example,
            // CurrentFolderId -1 leaves the whole menu disabled even if IsTrashFolder returned
            // true for it.
            if (CurrentFolderId < 0)
            {
                // Delete folder
                bbi_contextDeleteFolder.Enabled = false;

                // new Folder
                bbi_contextNewFolder.Enabled = false;

                // Rename folder
                bbi_contextRenameFolder.Enabled = false;

                bbi_contextClearTrash.Enabled = false;

                return;
            }
            else
            {
                // The folder record is loaded again from DataHandling so that the IMAP flag and
                // folder name can be read. Comparing with == true works whether IsImap is a bool
                // or a nullable bool, and null counts as not IMAP.
                MailFolder mf = DataHandling.getFolderById(CurrentFolderId);
                if (mf.IsImap == true)
                {
                    // An IMAP folder whose name contains "@" is handled as the account root. It
                    // can receive subfolders but cannot be renamed or deleted. Clear trash keeps
                    // the value set above.
                    if (mf.FolderName.Contains("@"))
                    {
                        // Cant rename or delete account folder
                        bbi_contextDeleteFolder.Enabled = false;
                        bbi_contextNewFolder.Enabled = true;
                        bbi_contextRenameFolder.Enabled = false;
                        return;
                    }

                    // Everything inside imap account can be modified
                    bbi_contextDeleteFolder.Enabled = true;
                    bbi_contextNewFolder.Enabled = true;
                    bbi_contextRenameFolder.Enabled = true;
                    return;
                }
                // Local folders start with all three entries off, and the name checks below switch
                // on only what each folder allows.
                bbi_contextDeleteFolder.Enabled = false;
                bbi_contextNewFolder.Enabled = false;
                bbi_contextRenameFolder.Enabled = false;

                // The built-in local names are compared exactly and are case-sensitive.
                // "localfolders", "outbox", "sent", "draft", "inbox" and "archive" allow only new
                // subfolders.
                if (mf.FolderName == "localfolders")
                {
                    bbi_contextNewFolder.Enabled = true;
                }
                else if (mf.FolderName == "outbox" || mf.FolderName == "sent" || mf.FolderName == "draft")
                {
                    bbi_contextNewFolder.Enabled = true;
                }
                else if (mf.FolderName == "inbox" || mf.FolderName == "archive")
                {
                    bbi_contextNewFolder.Enabled = true;
                }
                else if (mf.FolderName == "trash")
                {
                    // Trash allows none of the three entries. Its only active entry is clear
                    // trash, and that was already decided by IsTrashFolder.
                    bbi_contextNewFolder.Enabled = false;
                }
                else
                {
                    // Any other local name is taken as a user folder, so it can be deleted,
                    // renamed and given subfolders. For example, "invoices" enables all three.
                    bbi_contextDeleteFolder.Enabled = true;
                    bbi_contextNewFolder.Enabled = true;
                    bbi_contextRenameFolder.Enabled = true;
                }
            }
        }

        private void bbi_contextClearTrash_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Errors from clearing the trash are only logged, and no message is shown to the user
            // from here.
            try
            {
                clearTrash();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ContextClearTrash_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_contextRenameFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The tree is rebuilt only when RenameFolder returns true, so a cancelled or
                // failed rename leaves the current tree and its focus as they are.
                if (CommonViewFunctions.RenameFolder(CurrentFolderId) == true)
                {
                    LoadTreeDataSource();
                }
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ContextRenameFolder_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_contextDeleteFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The same rule applies here: the tree data source is reloaded only after a delete
                // that reports success.
                if (CommonViewFunctions.DeleteFolder(CurrentFolderId) == true)
                {
                    LoadTreeDataSource();
                }
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ContextDeleteFolder_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_contextNewFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The new folder is created under the focused folder and passed CurrentAccount,
                // and the tree reloads only when creation reports success.
                if (CommonViewFunctions.CreateMailFolder(CurrentFolderId, CurrentAccount) == true)
                {
                    LoadTreeDataSource();
                }
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::ContextNewFolder_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_printAsText_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                printAsText();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::printAsText_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_print_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                print();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::print_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_pageSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                showPageSetup();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::pageSetup_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        /// <summary>
        /// Unlike most handlers in this file, restore, delete, save, forward, reply and new mail
        /// call their methods without a try/catch here, so any handling of errors is left to those
        /// methods.
        /// </summary>
        private void bbi_restore_ItemClick(object sender, ItemClickEventArgs e)
        {
            Restore_Click();
        }

        private void bbi_delete_ItemClick(object sender, ItemClickEventArgs e)
        {
            Delete_Click();
        }

        private void bbi_save_eml_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveMail_EML_Click();
        }

        private void bbi_save_html_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveMail_HTML_Click();
        }

        private void bbi_quickRule_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // FocusedEmail, the single focused mail, is what the quick rule is built from, not
                // the list of selected rows.
                CommonViewFunctions.CreateQuickRule(FocusedEmail);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::quickRule_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_showHeader_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CommonViewFunctions.showHeader(FocusedEmail);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::showHeader_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_markAsUnread_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                MarkAsUnread();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::markAsUnread_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void bbi_markAsRead_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The wait cursor is set before the try, and the finally block restores the default
            // cursor even when MarkAsRead throws.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                MarkAsRead();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::markAsRead_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void bbi_forward_ItemClick(object sender, ItemClickEventArgs e)
        {
            ForwardMail_Click();
        }

        private void bbi_replyAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            ReplyAll_Click();
        }

        private void bbi_reply_ItemClick(object sender, ItemClickEventArgs e)
        {
            ReplyMail_Click();
        }

        private void bbi_newMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            NewMail_Click(false);
        }

        private void catItem_ItemPress(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The Tag is either null for the "no category" entry or the Category object stored
                // by LoadCategories. It is applied to every selected row.
                CommonViewFunctions.categorize(e.Item.Tag, SelectedRows);
                // The list is refreshed so the new category shows, but only if categorize did not
                // throw. On an exception the list is left as it was.
                RefreshList();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::categorize_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }

        private void moveToFolderItem_ItemPress(object sender, ItemClickEventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // The Tag must be a boxed int. Any other value throws an InvalidCastException,
                // which is logged, and the finally block still resets the cursor.
                int id = (int)e.Item.Tag;
                moveMails(id);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::TreeView::moveToFolder_Click: " + x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the category drop-down from scratch, so it can be called again after the
        /// categories change. The first entry is always "no category" with a null Tag, followed by
        /// one entry for each category returned by the application.
        /// </summary>
        private void LoadCategories()
        {
            try
            {
                // Clearing the links first stops repeated calls from stacking duplicate entries in
                // the menu.
                popupMenuCats.ItemLinks.Clear();

                BarButtonItem noCats = new DevExpress.XtraBars.BarButtonItem(theRibbon, Res.Strings.CAT_NOCAT);
                // A null Tag is what catItem_ItemPress passes to categorize for this entry.
                noCats.Tag = null;

                noCats.ItemPress += new ItemClickEventHandler(catItem_ItemPress);
                // Add event handler
                popupMenuCats.ItemLinks.Add(noCats);

                // If this call throws, the catch below leaves the menu with only the "no category"
                // entry, because that entry was added before the call.
                var cats = App.Instance.GetCategories(false);
               
                foreach (Category k in cats)
                {
                    DevExpress.XtraBars.BarButtonItem catItem = new DevExpress.XtraBars.BarButtonItem(theRibbon, k.Name);
                    
                    // Each entry's icon is drawn from the category's colour, and the Category
                    // object itself is kept in Tag for catItem_ItemPress to pass on.
                    catItem.Glyph = k.GetColorPicture();
                    catItem.Tag = k;
                    // Add event handler
                    catItem.ItemPress += new ItemClickEventHandler(catItem_ItemPress);
                    popupMenuCats.ItemLinks.Add(catItem);
                }

              
            }
            catch (Exception x)
            {
                // Unlike the click handlers, this log line has no method prefix, so only the
                // exception text identifies where it came from.
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.CRITICAL);
            }
        }
    }
}
