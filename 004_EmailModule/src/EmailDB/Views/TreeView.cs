using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using BLL;
using BLL.Config;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.Reports;
using BLL.ModuleBase;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraRichEdit.API.Native;
using Constants = EmailModule.EmailDB.BLL.Constants;

namespace EmailModule.EmailDB.Views
{
    /// <summary>
    /// WindowsForm containing the GUI for the email module
    /// </summary>
    public partial class TreeView : DevExpress.XtraEditors.XtraUserControl, IEmailModuleView
    {
        /// <summary>
        /// Fires if rebuilding unread dictionary is needed (Tabcontroller trigger)
        /// </summary>
        public event EventHandler UnreadDictionaryRefreshNeeded;

        /// <summary>
        /// Fires if more mails can be loaded for current folder
        /// </summary>
        public event EventHandler MoreMailsAvailable;

        /// <summary>
        /// Fires if a message should be shown in a MessageContentBox
        /// </summary>
        public event EventHandler<MailMessageEventArgs> ShowMessageRequested
        {
            add { bo += value; }
            remove { bo -= value; }
        }

        private EventHandler<MailMessageEventArgs> bo;

        /// <summary>
        /// Fires if the user wants a contact made from an address shown in the mail view
        /// </summary>
        public event EventHandler<StringDataEventArgs> CreateContact;

        /// <summary>
        /// Subscriptions go straight to mailView, which raises it for an attachment to open
        /// </summary>
        public event EventHandler<StringDataEventArgs> OpenAttachment
        {
            add { mailView.OpenAttachment += value; }
            remove { mailView.OpenAttachment -= value; }
        }

        /// <summary>
        /// Fires when the focused folder changes, telling whether it is a trash folder
        /// </summary>
        public event EventHandler<MenuLayoutChangedArgs> MenuLayoutChanged;

        /// <summary>
        /// Fires if a message's attachments fully loaded
        /// </summary>
        public event EventHandler<MailMessageEventArgs> AttachmentsLoaded;

        /// <summary>
        /// Contains counter for unread mails per folder
        /// </summary>
        private Dictionary<int, int> unreadMailsPerFolder;

        /// <summary>
        /// Contains a list of known folder types (sent, inbox, todo,... per account) (Finding sent and deleted folder types)
        /// </summary>
        private Dictionary<int, MailFolder.MailFolderType> folderTypedict;

        /// <summary>
        /// Timer for preview
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Config to store UI behaviour (splitter position,...)
        /// </summary>
        private UserLocalConfig userLocalConfig;

        /// <summary>
        /// Should focus change be ignored?
        /// </summary>
        private bool ignoreFocusedChangedEvent;

        /// <summary>
        /// Id of the mail last shown, so refocusing the same row does not load it again
        /// </summary>
        private int prevFocusedEmailId = -1;

        /// <summary>
        /// Number of 300-mail batches loaded into the grid for the current folder
        /// </summary>
        private int currentBatchCount = 1;

        /// <summary>
        /// Text of the search field; null when there is no search
        /// </summary>
        private string currentSearchString;

        public TreeView()
        {
            InitializeComponent();
            // The control subscribes to its own events, so raising them from the workers runs the
            // handlers in this class.
            this.ShowMessageRequested += new EventHandler<MailMessageEventArgs>(TreeView_ShowMessageRequested);
            this.AttachmentsLoaded += new EventHandler<MailMessageEventArgs>(TreeView_AttachmentsLoaded);
            this.MoreMailsAvailable += new EventHandler(TreeView_MoreMailsAvailable);
            this.UnreadDictionaryRefreshNeeded += new EventHandler(TreeView_UnreadDictionaryRefreshNeeded);

            mailView.CreateContact += new EventHandler<StringDataEventArgs>(mailView_CreateContact);
            mailView.EmailAddressClicked += new EventHandler<StringDataEventArgs>(mailView_EmailAddressClicked);
            mailView.PrintAsTextRequested += new EventHandler(mailView_PrintAsTextRequested);
            mailView.SaveAsEmlRequested += new EventHandler(mailView_SaveAsEmlRequested);
            mailView.SaveAsHtmlRequested += new EventHandler(mailView_SaveAsHtmlRequested);

            imapMessagesToDownload = new Stack<ImapMessageSaverItem>();
        }

        #region ViewFocusCommand
        /// <summary>
        /// Returns the FocusedEmail.
        /// </summary>
        private EmailModule.EmailDB.BLL.Email FocusedEmail
        {
            get
            {
                // MainView is cast directly, so the grid's main view must be a GridView; the cast
                // throws otherwise.
                GridView view = (GridView)gridControlMails.MainView;

                // GridView has not been initialized yet
                if (view.FocusedRowHandle < 0) return null;

                // Each call builds a new Email from the focused row, so two reads of FocusedEmail
                // return two separate objects over the same DataRowView.
                DataRowView row = (DataRowView)view.GetRow(view.FocusedRowHandle);
                return new EmailModule.EmailDB.BLL.Email(row);
            }
        }

        /// <summary>
        /// Returns the FocusedRow.
        /// </summary>
        private DataRowView FocusedRow
        {
            get
            {
                GridView view = (GridView)gridControlMails.MainView;

                // Unlike FocusedEmail there is no check for a negative handle here, so the caller
                // must handle whatever GetRow returns when nothing is focused.
                DataRowView row = (DataRowView)view.GetRow(view.FocusedRowHandle);
                return row;
            }
        }

        /// <summary>
        /// Returns all SelectedRows.
        /// </summary>
        private List<DataRowView> SelectedRows
        {
            get
            {
                // A fresh list is built on every read; changing it does not change the grid's
                // selection.
                List<DataRowView> rows = new List<DataRowView>();
                GridView view = (GridView)gridControlMails.MainView;
                int[] handles = view.GetSelectedRows();

                foreach (int handle in handles)
                {
                    // Negative handles are group rows, not data rows, so they are skipped and the
                    // list holds only mail rows.
                    if (handle < 0) continue;
                    rows.Add((DataRowView)view.GetRow(handle));
                }

                return rows;
            }
        }

        /// <summary>
        /// Returns the id of the focused folder (-1 if no folder is focused)
        /// </summary>
        private int CurrentFolderId
        {
            get
            {
                // The FolderID value is unboxed straight to int, so the column must hold an int; a
                // null or other type throws here.
                return treeListFolders.FocusedNode == null ? -1 : (int)treeListFolders.FocusedNode.GetValue("FolderID");
            }
        }
        #endregion

        /// <summary>
        /// Returns MailAccount
        /// </summary>
        private MailAccount CurrentAccount
        {
            get
            {
                // Three cases resolve the account: no focused folder or unknown folder gives the
                // dummy account, an IMAP folder gives the folder's own account, and a non-IMAP
                // folder takes the account of the focused mail.
                MailAccount account = null;

                // Tagging stuff isn't tied to any folder
                if (CurrentFolderId < 0)  return Constants.DummyAccount;
                
                // CurrentFolderId is read again here, so it is evaluated twice per call to this
                // getter.
                MailFolder folder = DataHandling.getFolderById(CurrentFolderId);
                if (folder == null) return Constants.DummyAccount;

                if (folder.IsImap)
                {
                    // IMAP folders belong to exactly one account, so the folder's AccountID is
                    // enough.
                    account = DataHandling.getAccountById(folder.AccountID);
                }
                else
                {
                    // Non-IMAP folders can hold mails from several accounts, so the account comes
                    // from the focused mail; with no focused mail the dummy account is used.
                    EmailModule.EmailDB.BLL.Email mail = FocusedEmail;
                    if (mail == null)
                    {
                        account = Constants.DummyAccount;
                    }
                    else
                    {
                        // getAccountById may still return null here and in the IMAP branch; the
                        // dummy account covers only the cases checked above.
                        account = DataHandling.getAccountById(mail.AccountId);
                    }
                }

                return account;
            }
        }

        /// <summary>
        /// Returns current grid view
        /// </summary>
        private GridView CurrentGridView
        {
            get
            {
                // Unlike FocusedEmail this uses "as", so it yields null when the main view is not
                // a GridView.
                return gridControlMails.MainView as GridView;
            }
        }

        /// <summary>
        /// Returns the search options set in the search options popup together with the current search string
        /// </summary>
        private EmailModule.EmailDB.DAL.SearchOptions CurrentSearchOptions
        {
            get
            {
                // A new SearchOptions is built on every read from the checkbox states and
                // currentSearchString as they stand at that moment, so later UI changes are not
                // reflected in an instance already taken.
                EmailModule.EmailDB.DAL.SearchOptions options = new EmailModule.EmailDB.DAL.SearchOptions(chkSearchOptionsSender.Checked, chkSearchOptionsReceiver.Checked, chkSearchOptionsSubject.Checked, chkSearchOptionsBody.Checked, currentSearchString);
                return options;
            }
        }

        #region vars
        /// <summary>
        /// Contextmenu for SingleSelect
        /// </summary>
        private PopupMenu popupMenuEmail;

        /// <summary>
        /// Popupmenu for Printing email
        /// </summary>
        private PopupMenu popUpPrint;

        /// <summary>
        /// Contextmenu for mail categorization
        /// </summary>
        private PopupMenu popupMenuCats;

        /// <summary>
        /// Contextmenu for Folders
        /// </summary>
        private PopupMenu popupMenuFolders;

        /// <summary>
        /// Context menu shown on the folder tree.
        /// </summary>
        private PopupMenu popUpMenuTree;

        /// <summary>
        /// Contextmenu for saving mail/attachment
        /// </summary>
        private PopupMenu popUpMenuSave;

        #region Menubar Items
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
        #endregion
        
        private RibbonBarManager theRibbon;

        private DataTable dtSource;
        private DataSet ds;
        private BackgroundWorker MailHandler;
        /// <summary>
        /// Set while mails are being loaded.
        /// </summary>
        private bool isLoading = false;

        private SaveFileDialog sfdSaveMail;
        private FolderBrowserDialog fbdSaveMails;
        private GridHitInfo downHitInfo = null;

        /// <summary>
        /// A stack, so IMAP messages queued for download are taken last in, first out.
        /// </summary>
        private Stack<ImapMessageSaverItem> imapMessagesToDownload;
        private bool imapSaverRunning;

        /// <summary>
        /// Reference to the Report object, that will be used for printing
        /// </summary>
        private EmailMemo report;
        #endregion

        #region Controls
        private IContainer components;
        private SplitContainerControl splitContainerTreeAndList;
        private SplitContainerControl splitContainerListAndContent;
        private TreeList treeListFolders;
        private TreeListColumn FolderName;
        private TreeListColumn FolderID;
        private RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private ImageList treeIcons;
        private GridControl gridControlMails;
        /// <summary>
        /// The control has two grid layouts, horizontal and vertical; whichever one is MainView is
        /// the view the properties above read from.
        /// </summary>
        private GridView gridViewHorz;
        private GridColumn Address;
        private GridColumn Subject;
        private GridColumn Date;
        private GridColumn HasAttachment;
        private GridColumn Status;
        private GridColumn Category;
        private GridColumn MailSize;
        private GridColumn DateGrouping;
        private MailView mailView;
        private BackgroundWorker ImapWorker;
        private BackgroundWorker MailFetcher;
        private ButtonEdit buttonEditSearch;
        private Timer timerSearch;
        private PopupControlContainer popupControlSearchoptions;
        private LabelControl lblFilterOptions;
        private CheckEdit chkSearchOptionsBody;
        private CheckEdit chkSearchOptionsSender;
        private CheckEdit chkSearchOptionsReceiver;
        private CheckEdit chkSearchOptionsSubject;
        private GridView gridViewVert;
        private GridColumn HasAttachmentVert;
        private GridColumn StatusVert;
        private GridColumn AddressVert;
        private GridColumn SubjectVert;
        private GridColumn DateVert;
        private GridColumn MailSizeVert;
        private GridColumn DateGroupVert;
        private GridColumn CategoryVert;
        private BackgroundWorker ImapMessageSaver;
        private TreeListColumn treeListColumnTreeSort;
        #endregion
    }
}
