/*
 * Hosts the mail part of a ribbon-based app. It fills a host ribbon page with buttons, keeps one
 * of three mail views docked inside this control, and sends every button click to whichever view
 * is current. InitializeModule must run first: it stores the page, loads the captions for the
 * culture, and then builds the ribbon items. After that, LoadData does the first full setup of the
 * view. Setting the shared userLocalConfig's EmailSelectedView later triggers Reload through
 * PropertyChanged. Button states follow three sources: the account count, the folder the view
 * reports, and the combined busy state of the mail sender and networking singletons. Public
 * methods let other modules open, reply to or create mails through the current view.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using EmailModule.EmailDB.Views;
using EmailModule.Networking;
using BLL;
using BLL.Config;
using BLL.ModuleBase;
using BLL.Trace;
using EmailModule.Res;
using TreeView = EmailModule.EmailDB.Views.TreeView;

#endregion

namespace EmailModule
{
    /// <summary>
    /// The members in the IRibbonPage region (ModuleName, DisplayName, InitializeModule,
    /// LoadLayout, SaveLayout, UnloadModule) are what the host uses to drive this control.
    /// </summary>
    public class ModuleEmail : XtraUserControl, IRibbonPage
    {
        /// <summary>
        /// Each view is created on first use by currentview and then kept. Switching back to a view
        /// reuses the same instance and its event relays, so all three may be child controls at the
        /// same time.
        /// </summary>
        private IpadView ipadView;
        private TreeView treeView;
        private StyledTreeView styledTreeView;

        /// <summary>
        /// Raised for every view (and its read windows): each view is joined to these events when
        /// it is created, see relayViewEvents.
        /// </summary>
        public event EventHandler<StringDataEventArgs> CreateContact;

        /// <summary>
        /// Relayed the same way as CreateContact. Subscribers receive this control as sender
        /// instead of the view, together with the view's own StringDataEventArgs.
        /// </summary>
        public event EventHandler<StringDataEventArgs> OpenAttachment;

        /// <summary>
        /// Raised with a new, empty EventArgs by the Options ribbon button. This control does
        /// nothing else for that button.
        /// </summary>
        public event EventHandler OptionsClicked;

        #region Properties

        /// <summary>
        /// Resolves the view on every read from the stored EmailSelectedView: TREE picks the folder
        /// view, STYLED_TREE the combined view, and every other value falls through to IpadView.
        /// The first read for a setting creates that view, docks it to fill, adds it to Controls
        /// and relays its events. Reading this property can therefore add a child control as a side
        /// effect.
        /// </summary>
        private IEmailModuleView currentview
        {
            get
            {
                if (userLocalConfig.EmailSelectedView == EmailModuleView.TREE)
                {
                    if (treeView == null)
                    {
                        treeView = new TreeView();
                        treeView.Dock = DockStyle.Fill;
                        // The view is added before its events are relayed. It stays in Controls
                        // after a later switch; Reload and LoadData use BringItToFront to show
                        // whichever view is current.
                        Controls.Add(treeView);
                        relayViewEvents(treeView);
                    }
                    return treeView;
                }

                if (userLocalConfig.EmailSelectedView == EmailModuleView.STYLED_TREE)
                {
                    if (styledTreeView == null)
                    {
                        styledTreeView = new StyledTreeView();
                        styledTreeView.Dock = DockStyle.Fill;
                        Controls.Add(styledTreeView);
                        relayViewEvents(styledTreeView);
                    }
                    return styledTreeView;
                }

                // The default branch covers IPAD and any enum value not handled above, the same
                // fallback popUpViewMode_Popup uses for its check marks.
                if (ipadView == null)
                {
                    ipadView = new IpadView();
                    ipadView.Dock = DockStyle.Fill;
                    Controls.Add(ipadView);
                    relayViewEvents(ipadView);
                }
                return ipadView;
            }
        }

        /// <summary>
        /// Each lambda looks up the module's subscribers when the view raises, not when it is
        /// wired. Handlers added to this control after the view was created therefore still receive
        /// its events. It is called once per view, because each view field is null only before that
        /// view's first creation.
        /// </summary>
        private void relayViewEvents(IEmailModuleView view)
        {
            // The view's sender is dropped and replaced by this, so subscribers cannot tell which
            // of the three views raised the event.
            view.CreateContact += (s, e) => { if (CreateContact != null) CreateContact(this, e); };
            view.OpenAttachment += (s, e) => { if (OpenAttachment != null) OpenAttachment(this, e); };
        }

        #endregion
        
        #region (Member)
        /// <summary>
        /// Captions keyed by the MOD_ names and filled by InitializeStrings. The indexer throws
        /// KeyNotFoundException for an absent key. The field is null until InitializeModule runs,
        /// so DisplayName and the ribbon builders depend on that call.
        /// </summary>
        private Dictionary<string, string> moduleStrings;
        /// <summary>
        /// The host page given to InitializeModule. Its Ribbon.Manager owns every bar item and
        /// popup created here and is also handed to the views in InitializeView.
        /// </summary>
        private RibbonPage ribbonPage;
        /// <summary>
        /// Per-user settings from App, read in the constructor. EmailSelectedView picks the view,
        /// and the EmailSplitPanel flags feed the preview popup check marks.
        /// </summary>
        private UserLocalConfig userLocalConfig;
        private string pathToUserSettingsDir;

        /// <summary>
        /// Set to true only after LoadData's first full setup has finished without throwing. If
        /// that setup throws, the flag stays false and the next LoadData call repeats the full
        /// setup.
        /// </summary>
        private bool initialLoadingFinished = false;

        /// <summary>
        /// Disposed by Dispose when set. InitializeComponent here leaves it unassigned.
        /// </summary>
        private IContainer components;
        #endregion

        #region (Init)

        /// <summary>
        /// Subscribes to the shared config before building the designer part. It then listens to
        /// the busy events of the mail sender and of networking. BusyStateChanged updates
        /// bbi_sendReceive and reads moduleStrings, so it depends on InitializeModule having
        /// created them.
        /// </summary>
        public ModuleEmail()
        {
            userLocalConfig = App.Instance.GetUserLocalConfig();
            userLocalConfig.PropertyChanged += userLocalConfig_PropertyChanged;
            InitializeComponent();
            EmailApp.Instance.MailSender.BusyStateChanged += BusyStateChanged;
            Networking.Networking.Instance.AnyAccountBusyChanged += BusyStateChanged;
        }

        /// <summary>
        /// Only a change of EmailSelectedView matters here; every other property name is ignored.
        /// Reload sets up the newly selected view first, then RefreshRibbonViewButtons enables or
        /// disables the preview-location button for it. That order matters, because the button
        /// state is computed from currentview.
        /// </summary>
        private void userLocalConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EmailSelectedView")
            {
                Reload();
                RefreshRibbonViewButtons();
            }
        }

        /// <summary>
        /// Any culture string that starts with "de" (for example "de" or "de-DE") gets the German
        /// captions, and every other culture, including an empty string, gets English. A null
        /// culture throws on StartsWith. Both branches must add the same keys, because
        /// InitializeFuntions indexes them without checking. Each call builds a new dictionary, and
        /// Add throws if a key repeats within one branch.
        /// </summary>
        private void InitializeStrings(string culture)
        {
            moduleStrings = new Dictionary<string, string>();

            if (culture.StartsWith("de"))
            {
                moduleStrings.Add("MOD_DISPLAY_NAME", "E-Mail");

                moduleStrings.Add("MOD_GROUP_MSG", "Nachricht");
                moduleStrings.Add("MOD_FUNC_NEW", "Neue E-Mail");
                moduleStrings.Add("MOD_FUNC_NEWMAIL", "Neue E-Mail");
                moduleStrings.Add("MOD_FUNC_TTT_NEWMAIL", "Eine neue E-Mail erstellen");
                moduleStrings.Add("MOD_FUNC_TT_NEWMAIL", "Erstellt eine neue E-Mail im Dialogfenster");
                moduleStrings.Add("MOD_FUNC_NEWMERGEDMAIL", "Neue Serienmail");
                moduleStrings.Add("MOD_FUNC_TTT_NEWMERGEDMAIL", "Eine neue Serienmail erstellen");
                moduleStrings.Add("MOD_FUNC_TT_NEWMERGEDMAIL", "Erstellt eine neue Serienmail im Dialogfenster");
                moduleStrings.Add("MOD_FUNC_REPLYMAIL", "Antworten");
                moduleStrings.Add("MOD_FUNC_TTT_REPLYMAIL", "Auf ausgewählte E-Mail antworten");
                moduleStrings.Add("MOD_FUNC_TT_REPLYMAIL", "Erstellt eine E-Mail als Antwort im Dialogfenster");
                moduleStrings.Add("MOD_FUNC_FORWARDMAIL", "Weiterleiten");
                moduleStrings.Add("MOD_FUNC_REPLYALL", "Allen antworten");
                moduleStrings.Add("MOD_FUNC_TTT_REPLYALL", "Allen Empfängern antworten");
                moduleStrings.Add("MOD_FUNC_TT_REPLYALL", "Erstellt eine E-Mail als Antwort für alle Empfänger");
                moduleStrings.Add("MOD_FUNC_TTT_FORWARDMAIL", "Ausgewählte E-Mail weiterleiten");
                moduleStrings.Add("MOD_FUNC_TT_FORWARDMAIL", "Erstellt eine E-Mail als Weiterleitung im Dialogfenster");
                moduleStrings.Add("MOD_FUNC_DELETE", "Löschen");
                moduleStrings.Add("MOD_FUNC_TTT_DELETE", "Ausgewählte E-Mail in den Papierkorb legen");
                moduleStrings.Add("MOD_FUNC_TT_DELETE", "Verschiebt die ausgewählte E-Mail in den Ordner 'Papierkorb' (Entf)");
                moduleStrings.Add("MOD_FUNC_RESTORE", "Wiederherstellen");
                moduleStrings.Add("MOD_FUNC_TTT_RESTORE", "Ausgewählte E-Mail wiederherstellen");
                moduleStrings.Add("MOD_FUNC_TT_RESTORE", "Holt die ausgewählte E-Mail aus dem Ordner 'Papierkorb'");
                moduleStrings.Add("MOD_FUNC_SAVE", "Speichern");
                moduleStrings.Add("MOD_FUNC_TTT_SAVE", "Ausgewählte E-Mail Speichern");
                moduleStrings.Add("MOD_FUNC_TT_SAVE", "Speichert die ausgewählte E-Mail auf der Festplatte");

                moduleStrings.Add("MOD_GROUP_EXTRAS", "Extras");

                moduleStrings.Add("MOD_FUNC_SENDRECEIVE", "Senden Empfangen");
                moduleStrings.Add("MOD_FUNC_TTT_SENDRECEIVE", "E-Mails abrufen und versenden");
                moduleStrings.Add("MOD_FUNC_TT_SENDRECEIVE", "Ruft E-Mail vom Server ab und versendet alle E-Mails im Ordner 'Postausgang'");
                moduleStrings.Add("MOD_FUNC_RECEIVEALL", "Alle Abrufen");
                moduleStrings.Add("MOD_FUNC_CANCEL", " Abbrechen");
                moduleStrings.Add("MOD_FUNC_TTT_CANCEL", "Senden/Empfangen abbrechen");
                moduleStrings.Add("MOD_FUNC_TT_CANCEL", "Unterbricht das Senden und Empfangen");
                moduleStrings.Add("MOD_FUNC_MANAGEACC", "Konten verwalten");
                moduleStrings.Add("MOD_FUNC_TTT_MANAGEACC", "E-Mail Konten anlegen und verwalten");
                moduleStrings.Add("MOD_FUNC_TT_MANAGEACC", "Startet die Kontenverwaltung");
                moduleStrings.Add("MOD_FUNC_OPTIONS", "Optionen");
                moduleStrings.Add("MOD_FUNC_CLEARTRASH", "Papierkorb leeren");
                moduleStrings.Add("MOD_FUNC_TTT_CLEARTRASH", "Leert den Papierkorb");
                moduleStrings.Add("MOD_FUNC_TT_CLEARTRASH", "Löscht alle E-Mails im Papierkorb endgültig");

                moduleStrings.Add("MOD_FUNC_IMPORTOL", "Aus Microsoft Outlook");
                moduleStrings.Add("MOD_FUNC_TTT_IMPORTOL", "E-Mails von Microsoft Outlook importieren");
                moduleStrings.Add("MOD_FUNC_TT_IMPORTOL", "Importiert E-Mails von einer Outlook-Installation auf diesem Computer.");
                moduleStrings.Add("MOD_FUNC_IMPORT", "Import");
                moduleStrings.Add("MOD_FUNC_IMPORTEML", "Eml Dateien");

                moduleStrings.Add("MOD_FUNC_RULES", "Nachrichtenregeln");

                moduleStrings.Add("MOD_GROUP_VIEW", "Ansicht");
                moduleStrings.Add("MOD_FUNC_VIEWMODE", "Ansicht wählen");
                moduleStrings.Add("MOD_FUNC_VIEWLISTBOTTOM", "Lesebereich unten");
                moduleStrings.Add("MOD_FUNC_VIEWLISTRIGHT", "Lesebereich rechts");
                moduleStrings.Add("MOD_FUNC_VIEWLISTOFF", "Lesebereich aus");
                moduleStrings.Add("MOD_FUNC_VIEWLIST", "Listenansicht");
                moduleStrings.Add("MOD_FUNC_VIEWTREE", "Ordneransicht");
                moduleStrings.Add("MOD_FUNC_VIEWSTYLEDTREE", "Kombinierte Ansicht");
                moduleStrings.Add("MOD_FUNC_VIEWPREVIEWLOCATION", "Lesebereich");
            }
            else
            {
                moduleStrings.Add("MOD_DISPLAY_NAME", "Email");

                moduleStrings.Add("MOD_GROUP_MSG", "Message");
                moduleStrings.Add("MOD_FUNC_NEW", "New Email");
                moduleStrings.Add("MOD_FUNC_NEWMAIL", "New Email");
                moduleStrings.Add("MOD_FUNC_TTT_NEWMAIL", "Create a new email");
                moduleStrings.Add("MOD_FUNC_TT_NEWMAIL", "Opens a new email dialog");
                moduleStrings.Add("MOD_FUNC_NEWMERGEDMAIL", "New merged mail");
                moduleStrings.Add("MOD_FUNC_TTT_NEWMERGEDMAIL", "Create a new merged mail");
                moduleStrings.Add("MOD_FUNC_TT_NEWMERGEDMAIL", "Opens a new dialog for a merged mail");
                moduleStrings.Add("MOD_FUNC_REPLYMAIL", "Reply");
                moduleStrings.Add("MOD_FUNC_TTT_REPLYMAIL", "Reply to selected mail");
                moduleStrings.Add("MOD_FUNC_TT_REPLYMAIL", "Replies to an email");
                moduleStrings.Add("MOD_FUNC_REPLYALL", "Reply all");
                moduleStrings.Add("MOD_FUNC_TTT_REPLYALL", "Reply to all recievers");
                moduleStrings.Add("MOD_FUNC_TT_REPLYALL", "Replies to all recievers");
                moduleStrings.Add("MOD_FUNC_FORWARDMAIL", "Forward");
                moduleStrings.Add("MOD_FUNC_TTT_FORWARDMAIL", "Forward selected mail");
                moduleStrings.Add("MOD_FUNC_TT_FORWARDMAIL", "Forwards selected mail");
                moduleStrings.Add("MOD_FUNC_DELETE", "Delete");
                moduleStrings.Add("MOD_FUNC_TTT_DELETE", "Delete selected mail");
                moduleStrings.Add("MOD_FUNC_TT_DELETE", "Moves seleted mail to the 'Trash' folder (Del)");
                moduleStrings.Add("MOD_FUNC_RESTORE", "Restore");
                moduleStrings.Add("MOD_FUNC_TTT_RESTORE", "Restore selected mail");
                moduleStrings.Add("MOD_FUNC_TT_RESTORE", "Restores selected mail from the 'Trash' folder");
                moduleStrings.Add("MOD_FUNC_SAVE", "Save");
                moduleStrings.Add("MOD_FUNC_TTT_SAVE", "Save selected mail");
                moduleStrings.Add("MOD_FUNC_TT_SAVE", "Saves selected mail on the harddisk");

                moduleStrings.Add("MOD_GROUP_EXTRAS", "Extras");
                moduleStrings.Add("MOD_FUNC_SENDRECEIVE", "Send Receive");
                moduleStrings.Add("MOD_FUNC_TTT_SENDRECEIVE", "Receive and send emails");
                // The \n in this tooltip body splits it into two lines, one for receiving and one
                // for sending.
                moduleStrings.Add("MOD_FUNC_TT_SENDRECEIVE", "Receives mails for all your email accounts \nSends mails from the 'Outbox' folder ");
                moduleStrings.Add("MOD_FUNC_RECEIVEALL", "Receive all accounts");
                moduleStrings.Add("MOD_FUNC_CANCEL", "Cancel");
                moduleStrings.Add("MOD_FUNC_TTT_CANCEL", "Abort send & receive");
                moduleStrings.Add("MOD_FUNC_TT_CANCEL", "Aborts current sending and receiving");
                moduleStrings.Add("MOD_FUNC_MANAGEACC", "Manage Accounts");
                moduleStrings.Add("MOD_FUNC_TTT_MANAGEACC", "Opens the email account manager");
                moduleStrings.Add("MOD_FUNC_TT_MANAGEACC", "Create, edit and delete your email accounts");
                moduleStrings.Add("MOD_FUNC_OPTIONS", "Options");
                moduleStrings.Add("MOD_FUNC_CLEARTRASH", "Clear Trash folder");
                moduleStrings.Add("MOD_FUNC_TTT_CLEARTRASH", "Clears the Trash folder");
                moduleStrings.Add("MOD_FUNC_TT_CLEARTRASH", "Deletes all mails in the 'Trash' folder finally");

                moduleStrings.Add("MOD_FUNC_IMPORTOL", "From Micrsoft Outlook");
                moduleStrings.Add("MOD_FUNC_TTT_IMPORTOL", "Import Emails from Microsoft Outlook");
                moduleStrings.Add("MOD_FUNC_TT_IMPORTOL", "Import Emails from Microsoft Outlook that is installed on this computer.");
                moduleStrings.Add("MOD_FUNC_IMPORT", "Import");
                moduleStrings.Add("MOD_FUNC_IMPORTEML", "Eml Files");

                moduleStrings.Add("MOD_FUNC_RULES", "Mail rules");

                moduleStrings.Add("MOD_GROUP_VIEW", "View");
                moduleStrings.Add("MOD_FUNC_VIEWMODE", "Select view");
                moduleStrings.Add("MOD_FUNC_VIEWLISTBOTTOM", "Preview bottom");
                moduleStrings.Add("MOD_FUNC_VIEWLISTRIGHT", "Preview right");
                moduleStrings.Add("MOD_FUNC_VIEWLISTOFF", "No preview");
                moduleStrings.Add("MOD_FUNC_VIEWLIST", "List view");
                moduleStrings.Add("MOD_FUNC_VIEWTREE", "Folder view");
                moduleStrings.Add("MOD_FUNC_VIEWSTYLEDTREE", "Combined view");
                moduleStrings.Add("MOD_FUNC_VIEWPREVIEWLOCATION", "Preview");
            }
        }

        /// <summary>
        /// Each button is created once by InitializeFuntions. The click handlers, disableRibbon,
        /// enableRibbon and BusyStateChanged all read these fields without null checks.
        /// </summary>
        private BarButtonItem bbi_newMail;
        private BarButtonItem bbi_newMergedMail;
        private BarButtonItem bbi_new;
        private BarButtonItem bbi_reply;
        private BarButtonItem bbi_replyAll;
        private BarButtonItem bbi_forward;
        private BarButtonItem bbi_delete;
        private BarButtonItem bbi_restore;
        private BarButtonItem bbi_save;
        private BarButtonItem bbi_save_eml;
        private BarButtonItem bbi_save_html;

        private BarButtonItem bbi_sendReceive;
        private BarButtonItem bbi_receiveall;
        private BarButtonItem bbi_manageAccounts;
        private BarButtonItem bbi_options;
        private BarButtonItem bbi_clearTrash;
        private BarButtonItem bbi_import;
        private BarButtonItem bbi_importOutlook;
        private BarButtonItem bbi_importEml;
        private BarButtonItem bbi_rules;

        private BarButtonItem bbi_viewMode;
        private BarButtonItem bbi_viewPreviewLocation;

        /// <summary>
        /// Check items inside the preview-location popup. popUpViewPreview_Popup sets their Checked
        /// flags from the config each time the popup opens.
        /// </summary>
        private BarCheckItem bci_viewListBottom;
        private BarCheckItem bci_viewListRight;
        private BarCheckItem bci_viewListOff;
        
        /// <summary>
        /// Check items inside the view-mode popup, refreshed the same way by popUpViewMode_Popup.
        /// </summary>
        private BarCheckItem bci_viewList;
        private BarCheckItem bci_viewTree;
        private BarCheckItem bci_viewStyledTree;
        
        /// <summary>
        /// Drop-down contents for the split buttons. All six popups belong to the ribbon's bar
        /// manager.
        /// </summary>
        private PopupMenu popUpSelectedView;
        private PopupMenu popUpViewPreview;
        private PopupMenu popUpMenuNewMail;
        private PopupMenu popUpMenuSave;
        private PopupMenu popUpImport;
        private PopupMenu popUpReceive;
        
        /// <summary>
        /// Builds three groups on the page in order: message, extras and view. moduleStrings must
        /// already hold every key indexed here, which is why InitializeModule calls
        /// InitializeStrings first.
        /// </summary>
        private void InitializeFuntions()
        {
            // If the page already has any group, nothing is built and the item fields keep their
            // earlier values. A repeated InitializeModule call therefore adds no duplicate groups
            // or buttons.
            if (ribbonPage.Groups.Count > 0)
            {
                return;
            }

            popUpMenuNewMail = new PopupMenu(ribbonPage.Ribbon.Manager);
            popUpMenuSave = new PopupMenu(ribbonPage.Ribbon.Manager);
            popUpImport = new PopupMenu(ribbonPage.Ribbon.Manager);
            popUpSelectedView = new PopupMenu(ribbonPage.Ribbon.Manager);
            popUpViewPreview = new PopupMenu(ribbonPage.Ribbon.Manager);
            popUpReceive = new PopupMenu(ribbonPage.Ribbon.Manager);

            // Check marks are recomputed from userLocalConfig whenever a popup opens, so they stay
            // right even if the setting was changed elsewhere.
            popUpSelectedView.Popup += popUpViewMode_Popup;
            popUpViewPreview.Popup += popUpViewPreview_Popup;

            // Nachricht
            RibbonPageGroup home_group_message = new RibbonPageGroup();
            home_group_message.Text = moduleStrings["MOD_GROUP_MSG"];
            ribbonPage.Groups.Add(home_group_message);

            // This entry lives only in the New drop-down. It shares bbi_new_ItemClick with the
            // split button's face, so both open a plain, non-merged mail.
            bbi_newMail = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_NEWMAIL"]);
            bbi_newMail.Glyph = MailRes.email_new_16;
            bbi_newMail.LargeGlyph = MailRes.email_new_32;
            bbi_newMail.SuperTip = new SuperToolTip();
            bbi_newMail.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_NEWMAIL"]);
            bbi_newMail.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_NEWMAIL"]);
            bbi_newMail.ItemClick += bbi_new_ItemClick;
            popUpMenuNewMail.ItemLinks.Add(bbi_newMail);

            bbi_newMergedMail = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_NEWMERGEDMAIL"]);
            bbi_newMergedMail.Glyph = MailRes.email_new_16;
            bbi_newMergedMail.LargeGlyph = MailRes.email_new_32;
            bbi_newMergedMail.SuperTip = new SuperToolTip();
            bbi_newMergedMail.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_NEWMERGEDMAIL"]);
            bbi_newMergedMail.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_NEWMERGEDMAIL"]);
            bbi_newMergedMail.ItemClick += bbi_newMergedMail_ItemClick;
            // Starts disabled. enableRibbon turns it on when the first load or an account list
            // change finds at least one account.
            bbi_newMergedMail.Enabled = false;
            popUpMenuNewMail.ItemLinks.Add(bbi_newMergedMail);

            // With DropDown style, the face raises ItemClick for a plain new mail and the arrow
            // shows popUpMenuNewMail with the plain and merged entries.
            bbi_new = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_NEW"]);
            bbi_new.Glyph = MailRes.email_new_16;
            bbi_new.LargeGlyph = MailRes.email_new_32;
            bbi_new.ButtonStyle = BarButtonStyle.DropDown;
            bbi_new.DropDownControl = popUpMenuNewMail;
            bbi_new.ItemClick += bbi_new_ItemClick;
            home_group_message.ItemLinks.Add(bbi_new);

            bbi_reply = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_REPLYMAIL"]);
            bbi_reply.Glyph = MailRes.email_reply_16;
            bbi_reply.LargeGlyph = MailRes.email_reply_32;
            bbi_reply.SuperTip = new SuperToolTip();
            bbi_reply.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_REPLYMAIL"]);
            bbi_reply.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_REPLYMAIL"]);
            bbi_reply.ItemClick += bbi_reply_ItemClick;
            home_group_message.ItemLinks.Add(bbi_reply);

            bbi_replyAll = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_REPLYALL"]);
            bbi_replyAll.Glyph = MailRes.email_reply_all_16;
            bbi_replyAll.LargeGlyph = MailRes.email_reply_all_32;
            bbi_replyAll.SuperTip = new SuperToolTip();
            bbi_replyAll.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_REPLYALL"]);
            bbi_replyAll.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_REPLYALL"]);
            bbi_replyAll.ItemClick += bbi_replyAll_ItemClick;
            home_group_message.ItemLinks.Add(bbi_replyAll);

            bbi_forward = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_FORWARDMAIL"]);
            bbi_forward.Glyph = MailRes.email_forward_16;
            bbi_forward.LargeGlyph = MailRes.email_forward_32;
            bbi_forward.SuperTip = new SuperToolTip();
            bbi_forward.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_FORWARDMAIL"]);
            bbi_forward.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_FORWARDMAIL"]);
            bbi_forward.ItemClick += bbi_forward_ItemClick;
            home_group_message.ItemLinks.Add(bbi_forward);

            // The face saves as EML through the same handler as the first popup entry, and the
            // arrow offers EML or HTML. The true passed to ItemLinks.Add starts a new visual group
            // before Save.
            bbi_save = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_SAVE"]);
            bbi_save.Glyph = MailRes.save_16;
            bbi_save.LargeGlyph = MailRes.save_32;
            bbi_save.SuperTip = new SuperToolTip();
            bbi_save.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SAVE"]);
            bbi_save.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SAVE"]);
            bbi_save.ItemClick += bbi_save_eml_ItemClick;
            bbi_save.ButtonStyle = BarButtonStyle.DropDown;
            bbi_save.DropDownControl = popUpMenuSave;
            home_group_message.ItemLinks.Add(bbi_save, true);

            // The captions of the two save entries come from Res.ModuleStrings rather than from
            // moduleStrings, so InitializeStrings does not supply them.
            bbi_save_eml = new BarButtonItem(ribbonPage.Ribbon.Manager, Res.ModuleStrings.MOD_FUNC_SAVE_EML);
            bbi_save_eml.Glyph = MailRes.save_16;
            bbi_save_eml.LargeGlyph = MailRes.save_32;
            bbi_save_eml.ItemClick += bbi_save_eml_ItemClick;
            popUpMenuSave.ItemLinks.Add(bbi_save_eml);

            bbi_save_html = new BarButtonItem(ribbonPage.Ribbon.Manager, Res.ModuleStrings.MOD_FUNC_SAVE_HTML);
            bbi_save_html.Glyph = MailRes.save_16;
            bbi_save_html.LargeGlyph = MailRes.save_32;
            bbi_save_html.ItemClick += bbi_save_html_ItemClick;
            popUpMenuSave.ItemLinks.Add(bbi_save_html);

            bbi_delete = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_DELETE"]);
            bbi_delete.Glyph = MailRes.email_delete_16;
            bbi_delete.LargeGlyph = MailRes.email_delete_32;
            bbi_delete.SuperTip = new SuperToolTip();
            bbi_delete.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_DELETE"]);
            bbi_delete.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_DELETE"]);
            bbi_delete.ItemClick += bbi_delete_ItemClick;
            home_group_message.ItemLinks.Add(bbi_delete);


            bbi_restore = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_RESTORE"]);
            bbi_restore.Glyph = MailRes.email_restore_16;
            bbi_restore.LargeGlyph = MailRes.email_restore_32;
            bbi_restore.SuperTip = new SuperToolTip();
            bbi_restore.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_RESTORE"]);
            bbi_restore.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_RESTORE"]);
            bbi_restore.ItemClick += bbi_restore_ItemClick;
            // Restore starts disabled. Only EmailView_MenuLayoutChanged turns it on, and
            // enableRibbon and disableRibbon never touch it.
            bbi_restore.Enabled = false;
            home_group_message.ItemLinks.Add(bbi_restore);

            // Extras
            RibbonPageGroup home_group_extras = new RibbonPageGroup();
            home_group_extras.Text = moduleStrings["MOD_GROUP_EXTRAS"];
            ribbonPage.Groups.Add(home_group_extras);


            // Added to popUpReceive. Its click fetches mail for every account through ReceiveAll
            // without sending the outbox.
            bbi_receiveall = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_RECEIVEALL"]);
            bbi_receiveall.Glyph = MailRes.sendReceive_16;
            bbi_receiveall.LargeGlyph = MailRes.sendReceive_32;
            bbi_receiveall.ItemClick += bbi_receiveall_ItemClick;
            popUpReceive.ItemLinks.Add(bbi_receiveall);

            bbi_sendReceive = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_SENDRECEIVE"]);
            // Caption, icons and tooltip are chosen from the busy state at build time, because the
            // module may be initialized while a send or receive is already running. In the idle
            // branch, the caption passed to the constructor stays. BusyStateChanged later switches
            // between the same two looks.
            if (EmailApp.Instance.MailSender.Busy || Networking.Networking.Instance.IsAnyAccountLoading)
            {
                bbi_sendReceive.Glyph = MailRes.sendReceive_stop_16;
                bbi_sendReceive.LargeGlyph = MailRes.sendReceive_stop_32;
                bbi_sendReceive.Caption = moduleStrings["MOD_FUNC_CANCEL"];
                bbi_sendReceive.SuperTip = new SuperToolTip();
                bbi_sendReceive.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_CANCEL"]);
                bbi_sendReceive.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_CANCEL"]);
            }
            else
            {
                bbi_sendReceive.Glyph = MailRes.sendReceive_16;
                bbi_sendReceive.LargeGlyph = MailRes.sendReceive_32;
                bbi_sendReceive.SuperTip = new SuperToolTip();
                bbi_sendReceive.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SENDRECEIVE"]);
                bbi_sendReceive.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SENDRECEIVE"]);
            }
            // One button both starts and cancels; SendReceive_Click decides which from the live
            // busy state, not from the current caption.
            bbi_sendReceive.ItemClick += bbi_sendReceive_ItemClick;
            home_group_extras.ItemLinks.Add(bbi_sendReceive);

            bbi_manageAccounts = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_MANAGEACC"]);
            bbi_manageAccounts.Glyph = MailRes.email_accounts_16;
            bbi_manageAccounts.LargeGlyph = MailRes.email_accounts_32;
            bbi_manageAccounts.SuperTip = new SuperToolTip();
            bbi_manageAccounts.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_MANAGEACC"]);
            bbi_manageAccounts.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_MANAGEACC"]);
            bbi_manageAccounts.ItemClick += bbi_manageAccounts_ItemClick;
            home_group_extras.ItemLinks.Add(bbi_manageAccounts);

            bbi_options = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_OPTIONS"]);
            bbi_options.Glyph = MailRes.config_16_hot;
            bbi_options.LargeGlyph = MailRes.config_32_hot;
            bbi_options.ItemClick += bbi_options_ItemClick;
            home_group_extras.ItemLinks.Add(bbi_options);

            bbi_clearTrash = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_CLEARTRASH"]);
            bbi_clearTrash.Glyph = MailRes.trashdel_16;
            bbi_clearTrash.LargeGlyph = MailRes.trashdel_32;
            bbi_clearTrash.SuperTip = new SuperToolTip();
            bbi_clearTrash.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_CLEARTRASH"]);
            bbi_clearTrash.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_CLEARTRASH"]);
            bbi_clearTrash.ItemClick += bbi_clearTrash_ItemClick;
            // Stays disabled until the current view reports a trash folder. The true passed to
            // ItemLinks.Add separates it visually from the account buttons.
            bbi_clearTrash.Enabled = false;
            home_group_extras.ItemLinks.Add(bbi_clearTrash, true);


            bbi_importOutlook = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_IMPORTOL"]);
            bbi_importOutlook.Glyph = MailRes.icon_outlookImport_16;
            bbi_importOutlook.LargeGlyph = MailRes.icon_outlookImport_32;
            bbi_importOutlook.SuperTip = new SuperToolTip();
            bbi_importOutlook.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_IMPORTOL"]);
            bbi_importOutlook.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_IMPORTOL"]);
            bbi_importOutlook.ItemClick += bbi_importOutlook_ItemClick;
            popUpImport.ItemLinks.Add(bbi_importOutlook);

            bbi_importEml = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_IMPORTEML"]);
            bbi_importEml.Glyph = MailRes.FOLDER_16_hot;
            bbi_importEml.ItemClick += bbi_importEML_ItemClick;
            popUpImport.ItemLinks.Add(bbi_importEml);

            // It has no ItemClick handler of its own. Imports run from the Outlook and EML entries
            // in popUpImport.
            bbi_import = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_IMPORT"]);
            bbi_import.Glyph = MailRes.icon_outlookImport_16;
            bbi_import.LargeGlyph = MailRes.icon_outlookImport_32;
            bbi_import.ButtonStyle = BarButtonStyle.DropDown;
            bbi_import.DropDownControl = popUpImport;
            home_group_extras.ItemLinks.Add(bbi_import);

            // Only a large glyph is set, unlike most other buttons here.
            bbi_rules = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_RULES"]);
            bbi_rules.LargeGlyph = MailRes.arrow_switch_right;
            bbi_rules.ItemClick += bbi_rules_ItemClick;
            home_group_extras.ItemLinks.Add(bbi_rules);

            // view
            RibbonPageGroup home_group_view = new RibbonPageGroup(moduleStrings["MOD_GROUP_VIEW"]);
            ribbonPage.Groups.Add(home_group_view);

            // Each view check item runs its own click handler. The handler returns early if that
            // view is already selected; otherwise it unloads the old view and sets the new one.
            bci_viewList = new BarCheckItem(ribbonPage.Ribbon.Manager);
            bci_viewList.Caption = moduleStrings["MOD_FUNC_VIEWLIST"];
            bci_viewList.Glyph = MailRes.template;
            bci_viewList.ItemClick += bbi_viewList_ItemClick;
            popUpSelectedView.ItemLinks.Add(bci_viewList);

            bci_viewTree = new BarCheckItem(ribbonPage.Ribbon.Manager);
            bci_viewTree.Caption = moduleStrings["MOD_FUNC_VIEWTREE"];
            bci_viewTree.Glyph = MailRes.FOLDER_16_hot;
            bci_viewTree.ItemClick += bbi_viewTree_ItemClick;
            popUpSelectedView.ItemLinks.Add(bci_viewTree);

            bci_viewStyledTree = new BarCheckItem(ribbonPage.Ribbon.Manager);
            bci_viewStyledTree.Caption = moduleStrings["MOD_FUNC_VIEWSTYLEDTREE"];
            bci_viewStyledTree.Glyph = MailRes.splitter_16;
            bci_viewStyledTree.ItemClick += bci_viewStyledTree_ItemClick;
            popUpSelectedView.ItemLinks.Add(bci_viewStyledTree);

            // The three preview entries act only when currentview is the folder view.
            // RefreshRibbonViewButtons disables their parent button for the other views.
            bci_viewListBottom = new BarCheckItem(ribbonPage.Ribbon.Manager);
            bci_viewListBottom.Caption = moduleStrings["MOD_FUNC_VIEWLISTBOTTOM"];
            bci_viewListBottom.ItemClick += bbi_viewListBottom_ItemClick;
            popUpViewPreview.ItemLinks.Add(bci_viewListBottom);

            bci_viewListRight = new BarCheckItem(ribbonPage.Ribbon.Manager);
            bci_viewListRight.Caption = moduleStrings["MOD_FUNC_VIEWLISTRIGHT"];
            bci_viewListRight.ItemClick += bbi_viewListRight_ItemClick;
            popUpViewPreview.ItemLinks.Add(bci_viewListRight);

            bci_viewListOff = new BarCheckItem(ribbonPage.Ribbon.Manager);
            bci_viewListOff.Caption = moduleStrings["MOD_FUNC_VIEWLISTOFF"];
            bci_viewListOff.ItemClick += bbi_viewListOff_ItemClick;
            popUpViewPreview.ItemLinks.Add(bci_viewListOff);

            // The view-mode button has no ItemClick handler; selection happens only through the
            // check items in popUpSelectedView.
            bbi_viewMode = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_VIEWMODE"]);
            bbi_viewMode.ButtonStyle = BarButtonStyle.DropDown;
            bbi_viewMode.DropDownControl = popUpSelectedView;
            bbi_viewMode.Glyph = MailRes.splitter_16;
            bbi_viewMode.LargeGlyph = MailRes.splitter_32;
            home_group_view.ItemLinks.Add(bbi_viewMode, true);

            // Enabled or disabled by RefreshRibbonViewButtons, so it is usable only while the
            // folder view is the current one.
            bbi_viewPreviewLocation = new BarButtonItem(ribbonPage.Ribbon.Manager, moduleStrings["MOD_FUNC_VIEWPREVIEWLOCATION"]);
            bbi_viewPreviewLocation.ButtonStyle = BarButtonStyle.DropDown;
            bbi_viewPreviewLocation.DropDownControl = popUpViewPreview;
            bbi_viewPreviewLocation.Glyph = MailRes.ViewMergedData_16x16;
            bbi_viewPreviewLocation.LargeGlyph = MailRes.ViewMergedData_32x32;
            home_group_view.ItemLinks.Add(bbi_viewPreviewLocation);
        }

        /// <summary>
        /// Turns the two config flags into exactly one check mark. EmailSplitPanelOff wins over the
        /// direction. When it is false, EmailSplitPanelDirectionHorz true means Right and false
        /// means Bottom. Example: Off=false and Horz=true checks only Right; Off=true checks only
        /// Off, whatever Horz holds.
        /// </summary>
        private void popUpViewPreview_Popup(object sender, EventArgs e)
        {
            if (userLocalConfig.EmailSplitPanelOff)
            {
                bci_viewListOff.Checked = true;
                bci_viewListRight.Checked = false;
                bci_viewListBottom.Checked = false;
            }
            else if (userLocalConfig.EmailSplitPanelDirectionHorz)
            {
                bci_viewListOff.Checked = false;
                bci_viewListRight.Checked = true;
                bci_viewListBottom.Checked = false;
            }
            else
            {
                bci_viewListOff.Checked = false;
                bci_viewListRight.Checked = false;
                bci_viewListBottom.Checked = true;
            }
        }

        /// <summary>
        /// TREE checks the folder view and STYLED_TREE the combined view. Any other value, IPAD
        /// included, checks the list view, matching the fallback in currentview.
        /// </summary>
        private void popUpViewMode_Popup(object sender, EventArgs e)
        {
            if (userLocalConfig.EmailSelectedView == EmailModuleView.TREE)
            {
                bci_viewList.Checked = false;
                bci_viewTree.Checked = true;
                bci_viewStyledTree.Checked = false;
                
            }
            else if (userLocalConfig.EmailSelectedView == EmailModuleView.STYLED_TREE)
            {
                bci_viewList.Checked = false;
                bci_viewTree.Checked = false;
                bci_viewStyledTree.Checked = true;
            }
            else
            {
                bci_viewList.Checked = true;
                bci_viewTree.Checked = false;
                bci_viewStyledTree.Checked = false;
            }
        }

        /// <summary>
        /// Attached to the "receive all" popup entry: fetches the mail of every account.
        /// </summary>
        private void bbi_receiveall_ItemClick(object sender, ItemClickEventArgs e)
        {
            ReceiveAll();
        }



        /// <summary>
        /// Choosing the already active view leaves it as it is. Otherwise the current view is
        /// unloaded; assigning the setting triggers userLocalConfig_PropertyChanged, which reloads,
        /// and only after that does currentview resolve to the tree view for AfterViewChanged.
        /// </summary>
        private void bbi_viewTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (userLocalConfig.EmailSelectedView == EmailModuleView.TREE)
                {
                    return;
                }
                // This must be read before the assignment below. Once the setting changes,
                // currentview resolves to the newly selected view instead of the old one.
                currentview.UnloadView();
                userLocalConfig.EmailSelectedView = EmailModuleView.TREE;
                // By this point the assignment has reloaded the new view, so this call reaches the
                // view just set up.
                currentview.AfterViewChanged();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::SelectFolderView_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Same order as the folder view handler: unless it is already active, unload the old view,
        /// switch the setting (which reloads through PropertyChanged), then notify the newly current view.
        /// </summary>
        private void bci_viewStyledTree_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (userLocalConfig.EmailSelectedView == EmailModuleView.STYLED_TREE)
                {
                    return;
                }
                currentview.UnloadView();
                userLocalConfig.EmailSelectedView = EmailModuleView.STYLED_TREE;
                // As in the folder view handler, this reaches the styled view only because the
                // assignment above already changed what currentview returns.
                currentview.AfterViewChanged();                
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::SelectFolderView_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
            
        }

        /// <summary>
        /// Unless it is already active, unloads the current view, then switches the setting to IPAD,
        /// which reloads through PropertyChanged. Unlike the other two view handlers, no
        /// AfterViewChanged call follows.
        /// </summary>
        private void bbi_viewList_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (userLocalConfig.EmailSelectedView == EmailModuleView.IPAD)
                {
                    return;
                }
                currentview.UnloadView();
                // The list view gets no AfterViewChanged call after the switch; its setup is only
                // what Reload does on the property change.
                userLocalConfig.EmailSelectedView = EmailModuleView.IPAD;
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::SelectIpadView_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_viewListOff_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Here TreeView is the using alias for the module's own view class, not the
                // WinForms control. When the check fails, the click does nothing and nothing is
                // logged.
                if (currentview is TreeView) ((TreeView)currentview).ListViewModeNoPreview_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::PreviewOff_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_viewListRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Same guard as the Off entry: it has an effect only while the current view is a
                // TreeView.
                if (currentview is TreeView) ((TreeView)currentview).ListViewModePreviewRight_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::PreviewRight_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_viewListBottom_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Same guard as the other preview entries, selecting the bottom preview layout.
                if (currentview is TreeView) ((TreeView)currentview).ListViewModePreviewBottom_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::PreviewBottom_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Entry point for other modules. It forwards to whichever view is current and creates that
        /// view if it does not exist yet. Exceptions are logged and swallowed, so the caller gets
        /// no error signal.
        /// </summary>
        public void CreateMail(string addresses)
        {
            try
            {
                currentview.ExternalCreateMail(addresses);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::CreateMail(external)::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Forwards the path to the current view unchanged. As with CreateMail, any failure is only
        /// written to the trace.
        /// </summary>
        public void OpenEmlMail(string fullPath)
        {
            try
            {
                currentview.ExternalOpenEmlFile(fullPath);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::OpenEmlFile(external)::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Passes all five fields to the current view's editor unchanged. Failures are logged and
        /// swallowed like the other external entry points.
        /// </summary>
        public void OpenEmailEditor(string to, string cc, string bcc, string subject, string body)
        {
            try
            {
                currentview.ExternalOpenEmailEditor(to, cc, bcc, subject, body);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::OpenEmailEditor(external)::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Sends through the shared mail sender. Its only caller is SendReceive_Click, and only
        /// when neither the sender nor any account is busy.
        /// </summary>
        private void sendMails()
        {
            EmailApp.Instance.MailSender.Send();
        }

        /// <summary>
        /// ShowDialog blocks until the account dialog closes. The two handlers subscribed here
        /// react to deletions and changes made in it. showWizard is passed straight to the dialog;
        /// the Manage Accounts button passes false.
        /// </summary>
        private void showAccountList(bool showWizard)
        {
            AccountList list = new AccountList(showWizard);
            list.AccountDeleted += list_AccountDeleted;
            list.AccountListChanged += list_AccountListChanged;
            list.ShowDialog();
        }

        /// <summary>
        /// May be raised off the UI thread. Invoke re-runs the handler on the UI thread without the
        /// original sender and args, which the body does not read. When the last account is gone,
        /// the account-dependent buttons are disabled. The current view is then fully reloaded in
        /// either case.
        /// </summary>
        private void list_AccountDeleted(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler(list_AccountDeleted));
                    return;
                }

                if (EmailApp.Instance.AccountList.Count == 0)
                {
                    disableRibbon();
                }

                Reload();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::AccountDeleted: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Follows the same UI-thread marshaling as list_AccountDeleted. It only ever enables
        /// buttons, never disables them. The current view's data is reloaded, then
        /// SendReceive_Click runs. That call toggles, so if a send or receive is already in
        /// progress it aborts instead of starting a new one.
        /// </summary>
        private void list_AccountListChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler(list_AccountListChanged));
                    return;
                }

                if (EmailApp.Instance.AccountList.Count > 0)
                {
                    enableRibbon();
                }

                currentview.LoadData();
                SendReceive_Click();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::AccountListChanged: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }


        /// <summary>
        /// Asks networking to check the full server list of every account. Nothing here waits for
        /// the check to finish.
        /// </summary>
        private void ReceiveAll()
        {
            Networking.Networking.Instance.CheckFullServerListAllAccounts();
        }

        #endregion (Init)

        #region IRibbonPage Member

        /// <summary>
        /// A fixed identifier that does not depend on the culture, unlike DisplayName.
        /// </summary>
        public string ModuleName
        {
            get { return "ModuleEmail"; }
        }

        /// <summary>
        /// Reads moduleStrings, which is null before InitializeModule, so this property needs that
        /// call first.
        /// </summary>
        public string DisplayName
        {
            get { return moduleStrings["MOD_DISPLAY_NAME"]; }
        }

        /// <summary>
        /// Order matters here. ribbonPage must be set and the captions loaded before
        /// InitializeFuntions builds items from both. The settings path is stored last; the layout
        /// methods receive their own path argument.
        /// </summary>
        public void InitializeModule(string culture, RibbonPage ribbonPage, string pathToUserSettingsDir)
        {
            this.ribbonPage = ribbonPage;
            InitializeStrings(culture);
            InitializeFuntions();
            this.pathToUserSettingsDir = pathToUserSettingsDir;
        }

        /// <summary>
        /// The body is empty: no layout is read here.
        /// </summary>
        public void LoadLayout(string pathToUserSettingsDir)
        {
        }

        /// <summary>
        /// The body is empty: no layout is written here.
        /// </summary>
        public void SaveLayout(string pathToUserSettingsDir)
        {
        }

        /// <summary>
        /// Full setup of whichever view currentview now resolves to, wrapped in
        /// ChangeLoadingStatus(true) and ChangeLoadingStatus(false). Unlike LoadData, it leaves
        /// initialLoadingFinished and the account-dependent buttons as they are. If a step throws,
        /// the remaining steps, including the closing ChangeLoadingStatus(false), are skipped and
        /// the exception is logged.
        /// </summary>
        private void Reload()
        {
            try
            {
                currentview.ChangeLoadingStatus(true);
                // The view gets the shared bar manager and config before loading data, so
                // InitializeView precedes LoadData in both Reload and LoadData.
                currentview.InitializeView(ribbonPage.Ribbon.Manager, userLocalConfig);
                currentview.LoadData();
                currentview.BringItToFront();
                currentview.InitializeGUI();
                // The module's handler for folder changes, so restore and clear trash follow what
                // the newly set up view reports.
                currentview.MenuLayoutChanged += EmailView_MenuLayoutChanged;

                currentview.RefreshList();
                currentview.ChangeLoadingStatus(false);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ReloadData::EX (active View Changed): " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }


        /// <summary>
        /// The first call performs the full setup of the current view once. Every later call only
        /// refreshes its list. Right after the first setup the account-dependent buttons are
        /// disabled with no accounts and enabled otherwise.
        /// </summary>
        public void LoadData()
        {
            try
            {
                // The same setup sequence as Reload, except for the loading-status calls, followed
                // by the account-based button state.
                if (!initialLoadingFinished)
                {
                    currentview.InitializeView(ribbonPage.Ribbon.Manager, userLocalConfig);
                    currentview.LoadData();
                    currentview.BringItToFront();
                    currentview.InitializeGUI();
                    currentview.MenuLayoutChanged += EmailView_MenuLayoutChanged;

                    currentview.RefreshList();
                    // Set before the button updates, so an exception from those updates after this
                    // point does not make the next call repeat the full view setup.
                    initialLoadingFinished = true;

                    if (EmailApp.Instance.AccountList.Count == 0)
                    {
                        disableRibbon();
                    }
                    else
                    {
                        enableRibbon();
                    }
                    // The preview-location button has to match the view that was just set up,
                    // which may not be the folder view.
                    RefreshRibbonViewButtons();
                }
                else
                {
                    currentview.RefreshList();
                }
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine(x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Raised by the current view. For a trash folder, clear trash is always enabled and
        /// restore only for a non-IMAP account; any other folder disables both. Example:
        /// IsTrashFolder=true with IsImap=true gives restore off and clear trash on. The preview
        /// button state is refreshed as well.
        /// </summary>
        private void EmailView_MenuLayoutChanged(object sender, MenuLayoutChangedArgs e)
        {
            if (e.IsTrashFolder)
            {
                if (e.IsImap)
                {
                    bbi_restore.Enabled = false;
                }
                else
                {
                    bbi_restore.Enabled = true;
                }

                bbi_clearTrash.Enabled = true;
            }
            else
            {
                bbi_restore.Enabled = false;
                bbi_clearTrash.Enabled = false;
            }

            RefreshRibbonViewButtons();
        }


        /// <summary>
        /// Casting to object makes this a reference comparison between instances. The
        /// preview-location button is enabled only while the folder view instance is current. If
        /// treeView is still null, the comparison is false for any other current view.
        /// </summary>
        private void RefreshRibbonViewButtons()
        {
            if ((object)currentview == treeView)
            {
                bbi_viewPreviewLocation.Enabled = true;
            }
            else
            {
                bbi_viewPreviewLocation.Enabled = false;
            }
        }


        /// <summary>
        /// Aborts the sender's running mission for both a program exit and a plain unload. Views
        /// are not unloaded here.
        /// </summary>
        public void UnloadModule(bool programExit)
        {
            EmailApp.Instance.MailSender.AbortMission();
        }

        private void bbi_newMergedMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // true asks the view for a merged mail. The plain new-mail button and entry pass
                // false to the same view method.
                currentview.NewMail_Click(true);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::NewMergeMailClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_new_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.NewMail_Click(false);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::NewMailClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_reply_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.ReplyMail_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::ReplyMailClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_replyAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.ReplyAll_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::ReplyAllClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_forward_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.ForwardMail_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::ForwardMailClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_delete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.Delete_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::DeleteClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_restore_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.Restore_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::Resore_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Shared by the Save button's face and the EML entry in its popup.
        /// </summary>
        private void bbi_save_eml_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.SaveMail_EML_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::SaveMail_EML_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_save_html_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.SaveMail_HTML_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::SaveMail_HTML_Click::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Logs nothing itself; SendReceive_Click decides whether this click starts or cancels.
        /// </summary>
        private void bbi_sendReceive_ItemClick(object sender, ItemClickEventArgs e)
        {
            SendReceive_Click();
        }

        /// <summary>
        /// Opens the account dialog without the wizard. Exceptions thrown while it runs are logged
        /// here.
        /// </summary>
        private void bbi_manageAccounts_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                showAccountList(false);
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::ManageAccountClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_options_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The event is raised only when something subscribes to it; otherwise the click has no
            // effect.
            if (OptionsClicked != null)
            {
                OptionsClicked(this, new EventArgs());
            }
        }

        private void bbi_clearTrash_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.ClearTrash_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::ClearTrash_ItemClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_importOutlook_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.OutlookImport_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::OutlookImportClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_importEML_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.EmlImport_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::EMLImportClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void bbi_rules_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                currentview.ManageRules_Click();
            }
            catch (Exception x)
            {
                Tracer.Instance.WriteLine("EmailModule::ModuleEmail::ManageRulesClick::EX: " + x.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        #endregion (IRibbonPage Member)

        /// <summary>
        /// A toggle driven by the live busy state. If the sender is busy or any account is loading,
        /// the sender's mission is aborted. Otherwise queued mail is sent first, then receiving
        /// starts for every account, and finally the app is asked to show progress with this
        /// control as requester.
        /// </summary>
        private void SendReceive_Click()
        {
            if (EmailApp.Instance.MailSender.Busy || Networking.Networking.Instance.IsAnyAccountLoading)
            {
                EmailApp.Instance.MailSender.AbortMission();
            }
            else
            {
                sendMails();
                ReceiveAll();

                // Requested only on the start path, after both send and receive have been started.
                EmailApp.Instance.RequestShowProgress(this);
            }
        }

        /// <summary>
        /// Raised by the sender and by networking, possibly off the UI thread, so it marshals with
        /// Invoke before touching ribbon items. Caption, icons and a new SuperToolTip are rebuilt
        /// from both sources together on every call. The order in which the two sources report
        /// therefore does not matter, and it stays busy while either of them is.
        /// </summary>
        private void BusyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new EventHandler(BusyStateChanged));
                    return;
                }
                if (EmailApp.Instance.MailSender.Busy || Networking.Networking.Instance.IsAnyAccountLoading)
                {
                    bbi_sendReceive.Glyph = MailRes.sendReceive_stop_16;
                    bbi_sendReceive.LargeGlyph = MailRes.sendReceive_stop_32;
                    bbi_sendReceive.Caption = moduleStrings["MOD_FUNC_CANCEL"];
                    bbi_sendReceive.SuperTip = new SuperToolTip();
                    bbi_sendReceive.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_CANCEL"]);
                    bbi_sendReceive.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_CANCEL"]);
                }
                else
                {
                    bbi_sendReceive.Glyph = MailRes.sendReceive_16;
                    bbi_sendReceive.LargeGlyph = MailRes.sendReceive_32;
                    // Unlike the build-time idle branch, the caption is reset here, because a busy
                    // period may have changed it to the cancel text.
                    bbi_sendReceive.Caption = moduleStrings["MOD_FUNC_SENDRECEIVE"];
                    bbi_sendReceive.SuperTip = new SuperToolTip();
                    bbi_sendReceive.SuperTip.Items.AddTitle(moduleStrings["MOD_FUNC_TTT_SENDRECEIVE"]);
                    bbi_sendReceive.SuperTip.Items.Add(moduleStrings["MOD_FUNC_TT_SENDRECEIVE"]);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Covers only the ten account-dependent buttons. Restore, clear trash, import, options,
        /// manage accounts and the view items keep their state, so accounts can still be added with
        /// none present.
        /// </summary>
        private void disableRibbon()
        {
            bbi_sendReceive.Enabled = false;
            bbi_new.Enabled = false;
            bbi_newMail.Enabled = false;
            bbi_newMergedMail.Enabled = false;
            bbi_rules.Enabled = false;
            bbi_reply.Enabled = false;
            bbi_replyAll.Enabled = false;
            bbi_forward.Enabled = false;
            bbi_save.Enabled = false;
            bbi_delete.Enabled = false;
        }

        /// <summary>
        /// The mirror of disableRibbon over the same ten items. It also enables the merged-mail
        /// entry, which starts disabled.
        /// </summary>
        private void enableRibbon()
        {
            bbi_sendReceive.Enabled = true;
            bbi_new.Enabled = true;
            bbi_newMail.Enabled = true;
            bbi_newMergedMail.Enabled = true;
            bbi_rules.Enabled = true;
            bbi_reply.Enabled = true;
            bbi_replyAll.Enabled = true;
            bbi_forward.Enabled = true;
            bbi_save.Enabled = true;
            bbi_delete.Enabled = true;
        }

        /// <summary>
        /// The Today methods let callers act on mails through the current view. Unlike CreateMail,
        /// they have no try/catch, so exceptions from the view reach the caller.
        /// </summary>
        public void NewMail()
        {
            currentview.TodayNewMail();
        }

        /// <summary>
        /// The id is passed unchanged to the current view, which is created first if needed.
        /// </summary>
        public void OpenMail(int id)
        {
            currentview.TodayOpenMail(id);
        }

        public void ReplyMail(int id)
        {
            currentview.TodayReplyMail(id);
        }

        public void ForwardMail(int id)
        {
            currentview.TodayForwardMail(id);
        }

        /// <summary>
        /// Forwards the id as-is. Marking as read and as unread are separate view calls, not a
        /// toggle.
        /// </summary>
        public void MarkAsRead(int id)
        {
            currentview.TodayMarkAsRead(id);
        }

        public void MarkAsUnRead(int id)
        {
            currentview.TodayMarkAsUnRead(id);
        }

        /// <summary>
        /// The id is passed straight to the view's delete. Any failure propagates to the caller.
        /// </summary>
        public void DeleteMail(int id)
        {
            currentview.TodayDeleteMail(id);
        }

        /// <summary>
        /// components is disposed only on an explicit dispose. The views added to Controls are
        /// disposed along with this control by the base Control.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the localized resources for the control itself through ComponentResourceManager.
        /// SuspendLayout and ResumeLayout(false) wrap the setup so no layout pass runs midway.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModuleEmail));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ModuleEmail";
            ResumeLayout(false);
        }
    }
}
