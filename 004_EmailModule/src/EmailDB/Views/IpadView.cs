/*
 * Hosts the email module's view as a DevExpress user control, with account groups in a nav bar,
 * each holding a grid named "grdc", next to a MailView that shows the chosen message. The shown
 * part declares the control's state and the view's events, and gives private properties that read
 * the live UI. Each time they are read, these properties go from the nav bar's active group to its
 * grid and the focused or selected rows. They then turn those rows into an Email, a MailAccount, a
 * MailFolder or lists of DataRowView. Account and folder lookups go through DataHandling, and
 * search settings come from the search-option check boxes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList.Columns;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.Properties;
using EmailModule.Reports;
using Rebex;
using Rebex.Net;
using DevExpress.XtraEditors.ViewInfo;
using Constants = EmailModule.EmailDB.BLL.Constants;

#endregion

namespace EmailModule.EmailDB.Views {
    public partial class IpadView : XtraUserControl, IEmailModuleView {
        private System.Windows.Forms.Timer timer;
        private UserLocalConfig userLocalConfig;
        /// <summary>
        /// Open IMAP clients, keyed by an int.
        /// </summary>
        private Dictionary<int, Imap> imaps;
        /// <summary>
        /// Internal, so other classes in the assembly can read and replace the table behind the
        /// mail list.
        /// </summary>
        internal DataTable dtSource;
        private bool onlyUnread;
        // Inbox, as the toolbar's inbox check starts checked (IpadView.Designer.cs).
        private EmailModule.EmailDB.DAL.DataAccess.LocalFolderType localFolderType = EmailModule.EmailDB.DAL.DataAccess.LocalFolderType.inbox;
        private RibbonBarManager theRibbon;
        private PopupMenu popupMenuEmail;
        private PopupMenu popUpPrint;
        private PopupMenu popupMenuCats;
        private PopupMenu popupMenuFolders;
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
        private bool isLoading;
        private DataSet ds;
        private EmailMemo report;
        /// <summary>
        /// A LIFO stack: the last item pushed is the first one handled, so the newest requested
        /// messages are saved first.
        /// </summary>
        private Stack<ImapMessageSaverItem> imapMessagesToDownload;
        /// <summary>
        /// Set alongside imapMessagesToDownload to mark whether the saver worker is already
        /// processing that stack.
        /// </summary>
        private bool imapSaverRunning;
        private IContainer components;
        private NavBarControl navBarAccounts;
        private MailView mailView1;
        private SplitContainerControl splitContainerControl1;
        private BackgroundWorker MailHandler;
        private BackgroundWorker MailFetcher;
        private BarManager barManagerToolBar;
        private Bar bar2;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarCheckItem barChkInbox;
        private BarCheckItem barChkDraft;
        private BarCheckItem barChkSent;
        private BarCheckItem barChkTrash;
        private BarEditItem barChkUnred;
        private RepositoryItemCheckEdit repItemChkUnread;
        private BarStaticItem barStaticItem1;
        private PopupMenu popFolders;
        private BarButtonItem barSelectFolders;
        private BarEditItem barEditItem1;
        private RepositoryItemButtonEdit repositoryItemButtonEdit3;
        private System.Windows.Forms.Timer timerEmail;
        private FolderBrowserDialog fbdSaveMails;
        private SaveFileDialog sfdSaveMail;
        private BackgroundWorker ImapWorker;
        private PopupControlContainer popupControlSearchoptions;
        private CheckEdit chkSearchOptionsSubject;
        private CheckEdit chkSearchOptionsSender;
        private CheckEdit chkSearchOptionsBody;
        private CheckEdit chkSearchOptionsReceiver;
        private LabelControl lblFilterOptions;
        private BackgroundWorker ImapMessageSaver;

        #region IModuleInterface Members

        #region Events

        /// <summary>
        /// The handler is attached straight to mailView1's event, so mailView1 must already exist
        /// when a subscriber adds or removes a handler.
        /// </summary>
        public event EventHandler<StringDataEventArgs> OpenAttachment {
            add { mailView1.OpenAttachment += value; }
            remove { mailView1.OpenAttachment -= value; }
        }

        public event EventHandler<StringDataEventArgs> CreateContact;

        public event EventHandler<MenuLayoutChangedArgs> MenuLayoutChanged;

        /// <summary>
        /// The handler lists of MoreMailsAvailable and AttachmentsLoaded; the
        /// background workers raise them through these fields.
        /// </summary>
        private EventHandler moreMailsAvailable;
        private EventHandler<MailMessageEventArgs> attachmentsLoaded;

        /// <summary>
        /// The explicit accessors keep handlers in the private field, so code in this class can
        /// raise the event through that field.
        /// </summary>
        public event EventHandler MoreMailsAvailable {
            add { moreMailsAvailable += value; }
            remove { moreMailsAvailable -= value; }
        }

        public event EventHandler<MailMessageEventArgs> AttachmentsLoaded {
            add { attachmentsLoaded += value; }
            remove { attachmentsLoaded -= value; }
        }

        public event EventHandler<MailMessageEventArgs> ShowMessageRequested;

        #endregion

        #region Private properties

        /// <summary>
        /// Der Grid, in welchem die Emails aufgelistet sind.
        /// </summary>
        private GridView CurrentGridView {
            // Searches only the active group's own container, not nested controls, for "grdc" and
            // takes the first match. It throws if no group is active or no such control exists.
            get {
                NavBarGroup group = navBarAccounts.ActiveGroup;
                GridControl grdc = (GridControl)group.ControlContainer.Controls.Find("grdc", false)[0];
                GridView view = (GridView)grdc.MainView;
                return view;
            }
        }

        /// <summary>
        /// Gibt die Optionen an, über die eine Suche durchgeführt wird.
        /// </summary>
        private SearchOptions CurrentSearchOptions {
            get {
                // The constructor takes sender, receiver, subject and body in that order, then the
                // current search string. This differs from the order of the check-box fields.
                var s = new SearchOptions(chkSearchOptionsSender.Checked, chkSearchOptionsReceiver.Checked,
                                          chkSearchOptionsSubject.Checked, chkSearchOptionsBody.Checked,
                                          currentSearchString);
                return s;
            }
        }

        /// <summary>
        /// A missing active group and the all-accounts group both give Constants.DummyAccount. Only
        /// a group tagged with a real account id leads to a DataHandling lookup.
        /// </summary>
        private MailAccount CurrentAccount {
            get {
                NavBarGroup selectedGroup = navBarAccounts.ActiveGroup;

                if (selectedGroup == null) return Constants.DummyAccount;

                // The group's Tag must hold a boxed int, or this unboxing cast throws.
                int accountId = ((int) selectedGroup.Tag);

                if (accountId == Constants.AllAccountsId) return Constants.DummyAccount;

                MailAccount selectedAccount = DataHandling.getAccountById(accountId);
                return selectedAccount;
            }
        }

        /// <summary>
        /// Does the same as CurrentAccount but takes the id directly instead of reading the nav
        /// bar. Passing Constants.AllAccountsId returns DummyAccount without a lookup.
        /// </summary>
        private MailAccount getCurrentAccount(int accountId) {
            if (accountId == Constants.AllAccountsId) return Constants.DummyAccount;

            MailAccount selectedAccount = DataHandling.getAccountById(accountId);
            return selectedAccount;
        }

        /// <summary>
        /// Returns null when no group is active or the focused row handle is negative, meaning no
        /// data row is focused. Otherwise it wraps the focused row in a new Email on every read.
        /// </summary>
        private Email FocusedEmail {
            get {
                NavBarGroup group = navBarAccounts.ActiveGroup;
                if (group == null) return null;

                GridControl grdc = (GridControl)group.ControlContainer.Controls.Find("grdc", false)[0];

                if (grdc == null) return null;

                GridView view = (GridView)grdc.MainView;
                // DevExpress gives group rows and "no focus" negative handles, so only handles of
                // 0 or more point to data rows.
                if (view.FocusedRowHandle < 0) return null;

                DataRowView drv = (DataRowView)view.GetRow(view.FocusedRowHandle);
                Email mail = new Email(drv);

                return mail;
            }
        }

        private MailFolder CurrentFolder {
            get {
                // Goes through FocusedEmail, so it needs a focused data row. It then looks up that
                // email's folder by FolderId.
                MailFolder folder = DataHandling.getFolderById(FocusedEmail.FolderId);
                return folder;
            }
        }

        /// <summary>
        /// Gathers the DataRowView of each selected data row in the active group's grid.
        /// </summary>
        private List<DataRowView> SelectedEmails {
            get {
                var list = new List<DataRowView>();

                NavBarGroup group = navBarAccounts.ActiveGroup;

                GridControl grdc = (GridControl)group.ControlContainer.Controls.Find("grdc", false)[0];

                GridView view = (GridView)grdc.MainView;

                foreach (Int32 selectedHandle in view.GetSelectedRows()) {
                    // Group rows in a grouped grid have negative handles. For example, selected
                    // handles {-1, 0, 3} yield the rows at 0 and 3 only.
                    if (selectedHandle < 0)
                        continue;

                    list.Add((DataRowView)view.GetRow(selectedHandle));
                }

                return list;
            }
        }

        /// <summary>
        /// Builds the same list in the same way as SelectedEmails, skipping negative handles.
        /// </summary>
        private List<DataRowView> SelectedRows {
            get {
                var list = new List<DataRowView>();

                NavBarGroup group = navBarAccounts.ActiveGroup;

                GridControl grdc = (GridControl)group.ControlContainer.Controls.Find("grdc", false)[0];

                GridView view = (GridView)grdc.MainView;

                foreach (Int32 selectedHandle in view.GetSelectedRows()) {
                    if (selectedHandle < 0)
                        continue;

                    list.Add((DataRowView)view.GetRow(selectedHandle));
                }

                return list;
            }
        }

        /// <summary>
        /// Unlike FocusedEmail, this neither checks for an active group nor for a negative handle.
        /// Callers must make sure a data row is focused.
        /// </summary>
        private DataRowView FocusedRow {
            get {
                NavBarGroup group = navBarAccounts.ActiveGroup;

                GridControl grdc = (GridControl)group.ControlContainer.Controls.Find("grdc", false)[0];
                GridView view = (GridView)grdc.MainView;

                var drv = (DataRowView)view.GetRow(view.FocusedRowHandle);
                return drv;
            }
        }

        #endregion

        #endregion
    }
}
