/*
 * Holds the fields, events and read-only helpers of a user control that shows a folder tree, a
 * mail grid and a mail viewer. Most interface events keep their handlers in private delegate
 * fields behind explicit add/remove accessors. OpenAttachment instead passes its subscriptions
 * straight on to mailView. The helper properties read the controls afresh on every access:
 * FocusedRow, FocusedEmail and SelectedRows read the grid's main view, and CurrentFolderId reads
 * the focused tree node. CurrentAccount uses both of these to pick an account.
 * CurrentSearchOptions packs the four search check boxes and currentSearchString into a new
 * SearchOptions object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.Reports;

using BLL.Config;
using BLL.ModuleBase;

namespace EmailModule.EmailDB.Views
{
    public partial class StyledTreeView : UserControl, IEmailModuleView
    {
        #region member

        private DataTable dtSource;

        private Timer timer;
        private GridHitInfo downHitInfo;

        private UserLocalConfig userLocalConfig;

        private bool isLoading;

        private bool ignoreFocusedChangedEvent;

        /// <summary>
        /// A Stack, so items are taken out in the reverse of the order they were pushed.
        /// </summary>
        private Stack<ImapMessageSaverItem> imapMessagesToDownload;

        private Dictionary<int, int> unreadMailsPerFolder;

        /// <summary>
        /// Maps an int key to a folder type; the key is not checked anywhere in the shown code.
        /// </summary>
        private Dictionary<int, MailFolder.MailFolderType> folderTypedict;

        /// <summary>
        /// Text of the search box; null when there is no search.
        /// </summary>
        private string currentSearchString;

        /// <summary>
        /// Number of 300-mail batches loaded into the grid for the current folder.
        /// </summary>
        private int currentBatchCount = 1;

        /// <summary>
        /// Id of the mail last loaded into the mail view, so refocusing the same row loads nothing.
        /// </summary>
        private int prevFocusedEmailId = -1;

        // Interfaceevents (the code raises them through these fields)

        private EventHandler unreadDictionaryRefreshNeeded;
        /// <summary>
        /// Each delegate field stays null until the first handler is added, so raising it needs a
        /// null check.
        /// </summary>
        private EventHandler moreMailsAvailable;
        private EventHandler<MailMessageEventArgs> showMessageRequested;
        private EventHandler<MailMessageEventArgs> attachmentsLoaded;
        private EventHandler<StringDataEventArgs> createContact;

        /// <summary>
        /// Each accessor combines a handler into its backing field or removes it, so the control
        /// can invoke the field directly.
        /// </summary>
        public event EventHandler UnreadDictionaryRefreshNeeded
        {
            add { unreadDictionaryRefreshNeeded += value; }
            remove { unreadDictionaryRefreshNeeded -= value; }
        }
        
        public event EventHandler MoreMailsAvailable
        {
            add { moreMailsAvailable += value; }
            remove { moreMailsAvailable -= value; }
        }
        
        public event EventHandler<MailMessageEventArgs> ShowMessageRequested
        {
            add { showMessageRequested += value; }
            remove { showMessageRequested -= value; }
        }
        
        public event EventHandler<MailMessageEventArgs> AttachmentsLoaded
        {
            add { attachmentsLoaded += value; }
            remove { attachmentsLoaded -= value; }
        }

        public event EventHandler<StringDataEventArgs> CreateContact
        {
            add { createContact += value; }
            remove { createContact -= value; }
        }

        /// <summary>
        /// Subscriptions go straight to mailView, which shows the attachments.
        /// </summary>
        public event EventHandler<StringDataEventArgs> OpenAttachment
        {
            // Both accessors go through mailView, so adding or removing a handler while mailView
            // is still null throws a NullReferenceException.
            add { mailView.OpenAttachment += value; }
            remove { mailView.OpenAttachment -= value; }
        }

        /// <summary>
        /// Unlike the events above, these are plain field-like events, so they need no separately
        /// declared backing field.
        /// </summary>
        public event EventHandler<StringDataEventArgs> ReadoutMailsInFolderRequested;

        public event EventHandler<StringDataEventArgs> ReadoutCategoriesRequested;

        public event EventHandler<MenuLayoutChangedArgs> MenuLayoutChanged;




        // Context Menu

        private DevExpress.XtraBars.Ribbon.RibbonBarManager theRibbon;

        private PopupMenu popupMenuEmail;
        private PopupMenu popUpPrint;
        private PopupMenu popupMenuCats;
        private PopupMenu popupMenuFolders;
        private PopupMenu popUpMenuTree;
        private PopupMenu popUpMenuSave;

        private BarButtonItem bbi_newMail;
        private BarButtonItem bbi_reply;
        private BarButtonItem bbi_replyAll;
        private BarButtonItem bbi_forward;

        private BarButtonItem bbi_markAsRead;
        private BarButtonItem bbi_markAsUnread;
        private BarButtonItem bbi_showHeader;
        private BarButtonItem bbi_categorize;
        private BarButtonItem bbi_quickRule;
        private BarButtonItem bbi_delete;
        private BarButtonItem bbi_restore;

        private BarButtonItem bbi_save;
        private BarButtonItem bbi_save_eml;
        private BarButtonItem bbi_save_html;

        private BarButtonItem bbi_moveMails;

        private BarButtonItem bbi_pageSetup;
        private BarButtonItem bbi_print;
        private BarButtonItem bbi_printAsText;
        private BarButtonItem bbi_printFull;

        private BarButtonItem bbi_contextNewFolder;
        private BarButtonItem bbi_contextDeleteFolder;
        private BarButtonItem bbi_contextRenameFolder;
        private BarButtonItem bbi_contextClearTrash;

        #endregion member

        private DataSet ds;
        private EmailMemo report;

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.SplitContainerControl splitContainerTreeAndList;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerListAndContent;
        private DevExpress.XtraGrid.GridControl gridControlMails;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewMails;
        private DevExpress.XtraGrid.Columns.GridColumn colDummy;
        private DevExpress.XtraTreeList.TreeList treeListFolders;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FolderName;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn FolderID;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSearch;
        private System.Windows.Forms.ImageList treeIcons;
        private MailView mailView;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraBars.PopupControlContainer popupControlSearchoptions;
        private DevExpress.XtraEditors.LabelControl lblFilterOptions;
        private DevExpress.XtraEditors.CheckEdit chkSearchOptionsSubject;
        private DevExpress.XtraEditors.CheckEdit chkSearchOptionsBody;
        private DevExpress.XtraEditors.CheckEdit chkSearchOptionsSender;
        private DevExpress.XtraEditors.CheckEdit chkSearchOptionsReceiver;
        private System.ComponentModel.BackgroundWorker MailFetcher;
        private System.Windows.Forms.SaveFileDialog sfdSaveMail;
        private System.Windows.Forms.FolderBrowserDialog fbdSaveMails;
        private System.Windows.Forms.Timer timerSearch;
        private System.ComponentModel.BackgroundWorker MailHandler;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnTreeSort;
        private System.ComponentModel.BackgroundWorker ImapWorker;
        private System.ComponentModel.BackgroundWorker ImapMessageSaver;

        #region properties

        /// <summary>
        /// Returns the row of the focused email.
        /// </summary>
        /// <returns>Row</returns>
        private DataRowView FocusedRow
        {
            get
            {
                GridView view = gridControlMails.MainView as GridView;
                // Unlike FocusedEmail, this does not check the handle first, so callers get
                // whatever GetRow returns for a negative handle.
                DataRowView drv = (DataRowView)view.GetRow(view.FocusedRowHandle);
                return drv;
            }
        }

        /// <summary>
        /// Returns the selected email.
        /// In case of none selected it will be null.
        /// </summary>
        /// <returns>Email</returns>
        private Email FocusedEmail
        {
            get
            {
                GridView view = gridControlMails.MainView as GridView;
                int index = view.FocusedRowHandle;
                // Negative handles mean either that no row is focused or that the focus is on a
                // group row; neither has a data row behind it.
                if (index < 0)
                {
                    return null;
                }
                DataRowView drv = view.GetRow(view.FocusedRowHandle) as DataRowView;
                // Wraps the row in a new Email on every read, so two reads of the property give
                // two separate objects.
                return new Email(drv);
            }
        }

        /// <summary>
        /// Returns the selected rows.
        /// In case of none selected the list will be empty.
        /// </summary>
        /// <returns>List of rows</returns>
        private List<DataRowView> SelectedRows
        {
            get
            {
                List<DataRowView> result = new List<DataRowView>();
                GridView view = gridControlMails.MainView as GridView;

                // GetSelectedRows returns row handles, not rows; each handle is turned back into
                // its DataRowView below.
                foreach (int rowHandle in view.GetSelectedRows())
                {
                    // Group rows have negative handles and no DataRowView, so they are skipped. A
                    // selection made only of group rows therefore gives an empty list.
                    if (rowHandle >= 0)
                    {
                        result.Add((DataRowView)view.GetRow(rowHandle));
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the id of the currently selected directory.
        /// </summary>
        /// <returns>id of the currently selected directory</returns>
        private int CurrentFolderId
        {
            get
            {
                // -1 is the value for no focused node, and CurrentAccount tests for it before
                // looking up the folder.
                if (treeListFolders.FocusedNode == null)
                {
                    return -1;
                }
                // The cast unboxes the cell value, so the FolderID cell must hold a boxed int; any
                // other type throws an InvalidCastException.
                return (int)treeListFolders.FocusedNode.GetValue("FolderID");
            }
        }

        /// <summary>
        /// Returns the account belonging to the currently selected directory or the selected e-mail.
        /// </summary>
        /// <returns>account</returns>
        private MailAccount CurrentAccount
        {
            get
            {
                MailAccount account = null;
                
                // With no focused folder, the property returns Constants.DummyAccount rather than
                // null.
                if (CurrentFolderId < 0) return Constants.DummyAccount;
                
                // An id that does not match a known folder also falls back to
                // Constants.DummyAccount on the next line.
                MailFolder folder = DataHandling.getFolderById(CurrentFolderId);

                if (folder == null) return Constants.DummyAccount;
                
                // For IMAP folders, the account comes from the folder's own AccountID, whatever
                // mail is focused.
                if (folder.IsImap)
                {
                    account = DataHandling.getAccountById(folder.AccountID);
                }
                else
                {
                    // For other folders, the account comes from the focused mail's AccountId. For
                    // example, with a non-IMAP folder focused and no grid row focused,
                    // FocusedEmail is null and the result is Constants.DummyAccount.
                    Email email = FocusedEmail;

                    if (email == null)
                    {
                        account = Constants.DummyAccount;
                    }
                    else
                    {
                        account = DataHandling.getAccountById(email.AccountId);
                    }
                }

                return account;
            }
        }

        private SearchOptions CurrentSearchOptions
        {
            get
            {
                // The arguments are passed in the order sender, receiver, subject, body, then the
                // search text. The check box values are copied when the object is built, so later
                // changes to the boxes do not alter an object already returned.
                SearchOptions so = new SearchOptions(
                    chkSearchOptionsSender.Checked,
                    chkSearchOptionsReceiver.Checked,
                    chkSearchOptionsSubject.Checked,
                    chkSearchOptionsBody.Checked,
                    currentSearchString);

                return so;
            }
        }

        #endregion properties
    }
}
