/*
 * Builds the main window's module pages and keeps the ribbon and the central tab control in step
 * with each other. FindModules creates an empty ribbon page and a tab page with the same Name for
 * each module. The module control itself is created only when its page is first selected, by way
 * of ribbon_SelectedPageChanging, FindTabPage and LoadModule, which stores the instance in the
 * ribbon page's Tag. Module events are routed back here to dialogs and to the shared clipboard and
 * printing code. On each tab switch, the outgoing tab's dock layout is saved and the incoming
 * tab's layout is restored, both keyed by the tab page's Name.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.IO;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraScheduler;
using DevExpress.XtraEditors;
using BLL;
using BLL.Trace;
using BLL.Management;
using BLL.ModuleBase;
using DevExpress.XtraGrid;
using BLL.Utilities;
using GartarelChatClient;
using System.Data.SqlClient;
using BLL.Config;
using DevExpress.XtraGrid.Views.Card;
using EWSoftware.PDI.Objects;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using System.Diagnostics;
using LumenWorks.Framework.IO.Csv;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using StandardModules;
using EmailModule;
using EvbeBex;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using System.IO.Compression;
using DevExpress.XtraTreeList;

namespace Gartarel.Views
{
    public partial class MainView : RibbonForm
    {
        #region Initialization

        /// <summary>
        /// Creates only empty placeholder pages; no module code runs here. Each ribbon page and its
        /// tab page share a Name such as "ModuleTasks", and FindTabPage relies on that shared Name
        /// to pair them. LoadModule relies on it to find the module type. Labels are German when
        /// the current culture name starts with "de", and English otherwise.
        /// </summary>
        private void FindModules()
        {
            string text;
            XtraTabPage xtraPage = null;

            ///////////////////////////////////////
            //   MODULE TASKS
            ///////////////////////////////////////
            text = Thread.CurrentThread.CurrentCulture.Name.StartsWith("de") ? "Aufgaben" : "Tasks";
            // Tasks goes to index 1 in both the ribbon and the tab control, so it sits right after
            // whatever page is already first.
            ribbonPageTasks = new RibbonPage(text);
            ribbonPageTasks.Name = "ModuleTasks";
            xtraPage = new XtraTabPage();
            xtraPage.Text = ribbonPageTasks.Text;
            xtraPage.Name = ribbonPageTasks.Name;
            xtraTabControlMain.TabPages.Insert(1, xtraPage);
            ribbon.Pages.Insert(1, ribbonPageTasks);

            // In the Task and TaskLite variants, neither the Contacts page nor the Email page is
            // created, so ribbonPageContacts and ribbonPageEmail keep whatever value they had
            // before this call.
            if (Info.Instance.ProductVariant != ProductVariantDefs.Task && Info.Instance.ProductVariant != ProductVariantDefs.TaskLite)
            {
                ///////////////////////////////////////
                //   MODULE CONTACTS
                ///////////////////////////////////////
                text = Thread.CurrentThread.CurrentCulture.Name.StartsWith("de") ? "Kontakte" : "Contacts";
                ribbonPageContacts = new RibbonPage(text);
                ribbonPageContacts.Name = "ModuleContacts";
                xtraPage = new XtraTabPage();
                xtraPage.Text = ribbonPageContacts.Text;
                xtraPage.Name = ribbonPageContacts.Name;
                xtraTabControlMain.TabPages.Add(xtraPage);
                // Inserting at Count - 1 places each new page just before the current last ribbon
                // page. For example, starting from pages P0, P1: Tasks gives P0, Tasks, P1;
                // Contacts gives P0, Tasks, Contacts, P1; Email and Notes follow the same way,
                // giving P0, Tasks, Contacts, Email, Notes, P1. On the tab control, the same pages
                // are appended at the end instead.
                ribbon.Pages.Insert((ribbon.Pages.Count - 1), ribbonPageContacts);

                ///////////////////////////////////////
                //   MODULE EMAIL
                ///////////////////////////////////////
                if (App.Instance.CurrentLocalConfig.AllowEmail)
                {
                    // Email is created only when the local config allows email, so the email
                    // handlers below must check AllowEmail before they touch ribbonPageEmail.
                    text = Thread.CurrentThread.CurrentCulture.Name.StartsWith("de") ? "E-Mail" : "Email";
                    ribbonPageEmail = new RibbonPage(text);
                    ribbonPageEmail.Name = "ModuleEmail";
                    xtraPage = new XtraTabPage();
                    xtraPage.Text = ribbonPageEmail.Text;
                    xtraPage.Name = ribbonPageEmail.Name;
                    xtraTabControlMain.TabPages.Add(xtraPage);
                    ribbon.Pages.Insert((ribbon.Pages.Count - 1), ribbonPageEmail);
                }
            }

            ///////////////////////////////////////
            //   MODULE NOTES
            ///////////////////////////////////////
            text = Thread.CurrentThread.CurrentCulture.Name.StartsWith("de") ? "Notizen" : "Notes";
            ribbonPageNotes = new RibbonPage(text);
            ribbonPageNotes.Name = "ModuleNotes";
            xtraPage = new XtraTabPage();
            xtraPage.Text = ribbonPageNotes.Text;
            xtraPage.Name = ribbonPageNotes.Name;
            xtraTabControlMain.TabPages.Add(xtraPage);
            ribbon.Pages.Insert((ribbon.Pages.Count - 1), ribbonPageNotes);

            ///////////////////////////////////////
            //   MODULE AGENDA
            ///////////////////////////////////////
            bool showRss = App.Instance.CurrentLocalConfig.AllowRssRead;
            //important: this must be the LAST loaded page, because all other modules must have been initialized beforehand
            text = "Agenda";
            ribbonPageToday = new RibbonPage(text);
            ribbonPageToday.Name = "ModuleAgenda";
            xtraPage = new XtraTabPage();
            xtraPage.Text = ribbonPageToday.Text;
            xtraPage.Name = ribbonPageToday.Name;
            // Agenda is inserted at index 0 in both controls, so it ends up first, ahead of the P0
            // in the ordering example above.
            xtraTabControlMain.TabPages.Insert(0, xtraPage);
            ribbon.Pages.Insert(0, ribbonPageToday);
        }

        /// <summary>
        /// Lets LoadModule marshal itself onto the UI thread through Control.Invoke.
        /// </summary>
        delegate bool LoadModuleDelegate(RibbonPage ribbonPage, XtraTabPage xtraPage);

        /// <summary>
        /// Creates the module control for a ribbon page by reflection, wires its events to this
        /// form, initializes it, puts it on the tab page and loads its data. It returns false only
        /// when no matching type exists. Any other failure is traced, and the method still returns
        /// true, so FindTabPage treats the page as created.
        /// </summary>
        private bool LoadModule(RibbonPage ribbonPage, XtraTabPage xtraPage)
        {
            try
            {
                Wurst taskTrace = TaskTracer.Instance.Start("Load Module: " + ribbonPage.Name);

                // When called from a worker thread, the call reruns itself on the UI thread. The
                // marshalled call's result is not passed back, and this call goes on to return
                // true.
                if (InvokeRequired)
                {
                    Invoke(new LoadModuleDelegate(LoadModule), ribbonPage, xtraPage);
                }
                else
                {
                    try
                    {
                        Cursor = Cursors.WaitCursor;

                        Assembly asm;
                        string name = ribbonPage.Name;
                        string ns;
                        // The email module comes from the separately loaded "EmailModule"
                        // assembly, and every other module comes from the entry assembly. Each
                        // assembly is looked up once and then cached in its field for later pages.
                        if (name == "ModuleEmail")
                        {
                            if (emailModuleAssembly == null)
                            {
                                emailModuleAssembly = Assembly.Load("EmailModule");
                            }
                            asm = emailModuleAssembly;
                            ns = "EmailModule";
                        }
                        else
                        {
                            if (standardModuleAssembly == null)
                            {
                                standardModuleAssembly = Assembly.GetEntryAssembly();
                            }
                            asm = standardModuleAssembly;
                            ns = "StandardModules";
                        }
                        // The type name is built from the namespace and the page Name. For
                        // example, the page "ModuleNotes" resolves to
                        // "StandardModules.ModuleNotes" in the entry assembly.
                        Type t = asm.GetType(string.Format("{0}.{1}", ns, name));
                        if (t == null)
                        {
                            // A missing type makes FindTabPage report created as false, and
                            // ribbon_SelectedPageChanging then cancels the switch to this page.
                            return false;
                        }
                        var module = (IRibbonPage)asm.CreateInstance(t.FullName);
                        // A non-null Tag marks the page as loaded. FindTabPage will not load it
                        // again, and ReloadActiveModules and UnloadActiveModules act only on pages
                        // whose Tag holds a module. The Tag is set before initialization, so an
                        // exception further down still leaves the page counted as loaded.
                        ribbonPage.Tag = module;
                        UserControl ctrl = (UserControl)module;
                        ctrl.Dock = DockStyle.Fill;
                        // Each known module type keeps a typed reference in its field and has its
                        // dialog, clipboard and print requests routed to the matching handlers
                        // below.
                        if (module is ModuleTasks)
                        {
                            moduleTasks = module as ModuleTasks;
                            moduleTasks.MainViewPrintingSystem = this.printableComponentLinkAppts.PrintingSystem;
                            moduleTasks.CreateTaskDialog += this.moduleTasks_CreateTaskDialog;
                            moduleTasks.EditTaskDialog += this.moduleTasks_EditTaskDialog;
                            moduleTasks.OpenSearchDialog += this.moduleTasks_OpenSearchDialog;
                            moduleTasks.OpenPageSetupDialog += this.moduleTasks_OpenPageSetupDialog;
                            moduleTasks.Cut += this.moduleTasks_Cut;
                            moduleTasks.Copy += this.moduleTasks_Copy;
                            moduleTasks.Paste += this.moduleTasks_Paste;
                        }
                        else if (module is ModuleContacts)
                        {
                            moduleContacts = module as ModuleContacts;
                            moduleContacts.CreateContactDialog += this.cModule_CreateContactDialog;
                            moduleContacts.EditContactDialog += this.cModule_EditContactDialog;
                            moduleContacts.OpenJournalDialog += this.cModule_OpenJournalDialog;
                            moduleContacts.OpenSearchDialog += this.cModule_OpenSearchDialog;
                            moduleContacts.OpenPageSetupDialog += this.cModule_OpenPageSetupDialog;
                            moduleContacts.Cut += this.cModule_Cut;
                            moduleContacts.Copy += this.cModule_Copy;
                            moduleContacts.Paste += this.cModule_Paste;
                            moduleContacts.SendEmailClicked += moduleContacts_SendEmailClicked;
                        }
                        else if (module.ModuleName == "ModuleEmail")
                        {
                            LoadModuleEmail(module);
                        }
                        else if (module is ModuleNotes)
                        {
                            moduleNotes = module as ModuleNotes;
                            moduleNotes.OpenSearchDialog += this.moduleNotes_OpenSearchDialog;
                            moduleNotes.OpenPageSetupDialog += this.moduleNotes_OpenPageSetupDialog;
                            moduleNotes.Cut += this.moduleNotes_Cut;
                            moduleNotes.Copy += this.moduleNotes_Copy;
                            moduleNotes.Paste += this.moduleNotes_Paste;
                        }
                        else if (module is ModuleAgenda)
                        {
                            ((ModuleAgenda)module).OpenMail += this.moduleToday_OpenMail;
                            ((ModuleAgenda)module).DeleteMailClicked += this.moduleToday_DeleteMailClicked;
                        }

                        // Initialization receives the culture name, the ribbon page and the acting
                        // user's local settings folder. It runs before the control is added to the
                        // tab page, and LoadData runs only after that, once the control is in
                        // place.
                        module.InitializeModule(Thread.CurrentThread.CurrentCulture.Name, ribbonPage, App.Instance.GetLocalUserSettingsPath(actingUser));
                        xtraPage.Controls.Add((Control)ctrl);
                        module.LoadData();
                    }
                    catch (Exception ex)
                    {
                        // The exception is only traced. The finally block still resets the wait
                        // cursor.
                        Tracer.Instance.WriteLine(ex.ToString());
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }

                // Stop is reached only when nothing above threw. The outer catch handles failures
                // in tracing or in Invoke.
                taskTrace.Stop();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR);
            }
            return true;
        }

        /// <summary>
        /// An Agenda request to open a mail is passed to the email module. FindTabPage is called
        /// with createModule set to true, so the email module is loaded on demand and moduleEmail
        /// is set through LoadModuleEmail before it is used here.
        /// </summary>
        private void moduleToday_OpenMail(object sender, global::StandardModules.MailEventArgs e)
        {
            try
            {
                if (App.Instance.CurrentLocalConfig.AllowEmail)
                {
                    bool created = false;
                    XtraTabPage xtraPageEmail = FindTabPage(ribbonPageEmail, true, out created);
                    // If the email module could not be created, the request is dropped without
                    // showing a message.
                    if (created == false)
                    {
                        return;
                    }
                    ((ModuleEmail)moduleEmail).OpenMail(e.EmailId);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Works the same way as the open-mail handler, but deletes the given mail instead.
        /// </summary>
        private void moduleToday_DeleteMailClicked(object sender, global::StandardModules.MailEventArgs e)
        {
            try
            {
                if (App.Instance.CurrentLocalConfig.AllowEmail)
                {
                    bool created = false;
                    XtraTabPage xtraPageEmail = FindTabPage(ribbonPageEmail, true, out created);
                    if (created == false)
                    {
                        return;
                    }
                    ((ModuleEmail)moduleEmail).DeleteMail(e.EmailId);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Public entry point for replying to a mail by id. It loads the email module first if
        /// needed, and does nothing when email is disabled or loading fails. EMail_Forward and
        /// EMail_New below follow the same pattern.
        /// </summary>
        public void EMail_Reply(int emailId)
        {
            if (App.Instance.CurrentLocalConfig.AllowEmail)
            {
                bool created = false;
                XtraTabPage xtraPageEmail = FindTabPage(ribbonPageEmail, true, out created);
                if (created == false)
                {
                    return;
                }
                ((ModuleEmail)moduleEmail).ReplyMail(emailId);
            }
        }

        public void EMail_Forward(int emailId)
        {
            if (App.Instance.CurrentLocalConfig.AllowEmail)
            {
                bool created = false;
                XtraTabPage xtraPageEmail = FindTabPage(ribbonPageEmail, true, out created);
                if (created == false)
                {
                    return;
                }
                ((ModuleEmail)moduleEmail).ForwardMail(emailId);
            }
        }

        public void EMail_New()
        {
            if (App.Instance.CurrentLocalConfig.AllowEmail)
            {
                bool created = false;
                XtraTabPage xtraPageEmail = FindTabPage(ribbonPageEmail, true, out created);
                if (created == false)
                {
                    return;
                }
                ((ModuleEmail)moduleEmail).NewMail();
            }
        }

        /// <summary>
        /// Stores the module and subscribes this form to its attachment, contact and options
        /// events. It also subscribes to the EmailApp singleton's error event.
        /// </summary>
        private void LoadModuleEmail(IRibbonPage module)
        {
            moduleEmail = (ModuleEmail)module;
            ((ModuleEmail)moduleEmail).OpenAttachment += moduleEmail_OpenAttachment;
            ((ModuleEmail)moduleEmail).CreateContact += moduleEmail_CreateContact;
            ((ModuleEmail)moduleEmail).OptionsClicked += new EventHandler(moduleEmail_OptionsClicked);
            EmailApp.Instance.ErrorOccurred += emailApp_ErrorOccurred;
        }

        /// <summary>
        /// Reloads data in modules that are already loaded. A null argument reloads every loaded
        /// module. An argument whose exact runtime type is FolderContactItem or ContactFolder
        /// reloads only the Contacts module. Any other type reloads nothing, and because the types
        /// are compared exactly, subclasses of those two types do not match either.
        /// </summary>
        private void ReloadActiveModules(object o)
        {
            try
            {
                Type changedType = null;
                if (o != null)
                {
                    changedType = o.GetType();
                }

                foreach (RibbonPage ribbonPage in ribbon.Pages)
                {
                    if (ribbonPage.Tag is IRibbonPage)
                    {
                        if (changedType == null)
                        {
                            ((IRibbonPage)ribbonPage.Tag).LoadData();
                        }
                        else if ((changedType == typeof(FolderContactItem))
                            || (changedType == typeof(ContactFolder)))
                        {
                            if ((ribbonPage.Tag as IRibbonPage) is ModuleContacts)
                            {
                                ((IRibbonPage)ribbonPage.Tag).LoadData();
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Lets each loaded module release its resources, passing along whether the program is
        /// exiting. Pages never opened have a null Tag and are skipped. The catch sits outside the
        /// loop, so one failing module stops the rest from being unloaded.
        /// </summary>
        private void UnloadActiveModules(bool programExit)
        {
            try
            {
                foreach (RibbonPage ribbonPage in ribbon.Pages)
                {
                    if (ribbonPage.Tag is IRibbonPage)
                    {
                        ((IRibbonPage)ribbonPage.Tag).UnloadModule(programExit);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the tab page paired with a ribbon page. The out value tells the caller whether
        /// the page is usable, meaning it was found and, when loading was requested, loaded. If the
        /// page is still unloaded and createModule is true, the module is loaded here.
        /// </summary>
        private XtraTabPage FindTabPage(RibbonPage page, bool createModule, out bool created)
        {
            created = false;
            XtraTabPage xtraPage = null;
            string name = page.Name;
            // The calendar uses a fixed tab page, not a module, so it counts as created without a
            // search.
            if (page == ribbonPageCalendar)
            {
                created = true;
                return xtraTabPageCalendar;
            }

            foreach (XtraTabPage tp in xtraTabControlMain.TabPages)
            {
                // Ribbon pages and tab pages are paired by their shared Name, set in FindModules.
                if (tp.Name == name)
                {
                    xtraPage = tp;
                    created = true;
                    break;
                }
            }
            // Loading happens only once per page, because LoadModule sets Tag. Its result replaces
            // the found flag, so a missing module type yields false even when the tab page exists.
            if (createModule == true && page.Tag == null)
            {
                created = LoadModule(page, xtraPage);
            }

            return xtraPage;
        }

        /// <summary>
        /// The edit dialog opens only when every folder of the task allows writing content. If any
        /// folder is read-only, the request is silently ignored. A task with no folders does open
        /// the dialog.
        /// </summary>
        private void moduleTasks_EditTaskDialog(object sender, global::StandardModules.TaskEventArgs e)
        {
            bool dontShowTasksFolderView;
            dontShowTasksFolderView = true;
            foreach (TaskFolder folder in e.Task.GetFolders())
            {
                if (folder.CanWriteContent == false)
                {
                    dontShowTasksFolderView = false;
                    break;
                }
            }
            if (dontShowTasksFolderView)
            {
                using (TaskView4 taskView = new TaskView4(e.Task))
                {
                    taskView.ShowDialog(this);
                }
            }
        }

        private void moduleTasks_CreateTaskDialog(object sender, global::StandardModules.TaskEventArgs e)
        {
            // A null task opens the dialog for creating a new task.
            using (TaskView4 taskView = new TaskView4(null))
            {
                taskView.ShowDialog(this);
            }
        }

        private void moduleTasks_OpenPageSetupDialog(object sender, EventArgs e)
        {
            // Page setup for Tasks, Contacts and Notes all goes to the one shared printing system
            // of printableComponentLinkAppts.
            printableComponentLinkAppts.PrintingSystem.PageSetup();
        }

        private void moduleTasks_OpenSearchDialog(object sender, EventArgs e)
        {
            // The search dialog receives this form and is shown without an owner argument.
            using (SearchView search = new SearchView(this))
            {
                search.ShowDialog();
            }
        }

        /// <summary>
        /// Cut, copy and paste from every module are forwarded to the same form-wide handlers, so
        /// clipboard behaviour does not depend on which module raised the event.
        /// </summary>
        private void moduleTasks_Paste(object sender, EventArgs e)
        {
            HandleGlobalPaste();
        }

        private void moduleTasks_Copy(object sender, EventArgs e)
        {
            HandleGlobalCopy();
        }

        private void moduleTasks_Cut(object sender, EventArgs e)
        {
            HandleGlobalCut();
        }

        private void cModule_Paste(object sender, EventArgs e)
        {
            HandleGlobalPaste();
        }

        private void cModule_Copy(object sender, EventArgs e)
        {
            HandleGlobalCopy();
        }

        private void cModule_Cut(object sender, EventArgs e)
        {
            HandleGlobalCut();
        }

        private void cModule_CreateContactDialog(object sender, global::StandardModules.ContactEventArgs e)
        {
            // A null contact opens the dialog for a new contact. The scheduler and this form are
            // passed along as context.
            using (ContactView contactView = new ContactView(null, schedulerControl1, this))
            {
                contactView.ShowDialog(this);
            }
        }

        /// <summary>
        /// Same rule as for tasks: the contact dialog opens only when every folder of the contact
        /// allows writing content.
        /// </summary>
        private void cModule_EditContactDialog(object sender, global::StandardModules.ContactEventArgs e)
        {
            bool dontShowContactView;
            dontShowContactView = true;
            foreach (ContactFolder folder in e.Contact.GetFolders())
            {
                if (folder.CanWriteContent == false)
                {
                    dontShowContactView = false;
                    break;
                }
            }
            if (dontShowContactView)
            {
                using (ContactView contactView = new ContactView(e.Contact, schedulerControl1, this))
                {
                    contactView.ShowDialog(this);
                }
            }
        }

        private void cModule_OpenJournalDialog(object sender, global::StandardModules.ContactEventArgs e)
        {
            // With no contact selected, Guid.Empty is passed as the contact ID.
            using (JournalView2 journalView = new JournalView2(schedulerControl1, this, e.Contact != null ? e.Contact.OID : Guid.Empty))
            {
                journalView.ShowDialog(this);
            }
        }

        private void cModule_OpenSearchDialog(object sender, EventArgs e)
        {
            using (SearchView search = new SearchView(this))
            {
                search.ShowDialog();
            }
        }

        private void cModule_OpenPageSetupDialog(object sender, EventArgs e)
        {
            printableComponentLinkAppts.PrintingSystem.PageSetup();
        }

        /// <summary>
        /// Sends mail to the address in e.Data through the built-in email module when email is
        /// allowed. Otherwise, it passes the address to the shell as a "mailto:" link.
        /// </summary>
        void moduleContacts_SendEmailClicked(object sender, BLL.ModuleBase.StringDataEventArgs e)
        {
            if (App.Instance.CurrentLocalConfig.AllowEmail)
            {
                bool created = false;
                XtraTabPage xtraPageEmail = FindTabPage(ribbonPageEmail, true, out created);
                if (created == false)
                {
                    return;
                }
                ((ModuleEmail)moduleEmail).CreateMail(e.Data);
            }
            else
            {
                // Process.Start hands the "mailto:" URI to whatever program the system has
                // registered for that scheme.
                System.Diagnostics.Process.Start("mailto:" + e.Data);
            }
        }

        void moduleEmail_CreateContact(object sender, BLL.ModuleBase.StringDataEventArgs e)
        {
            using (ContactView contactView = new ContactView(null, schedulerControl1, this))
            {
                // The new-contact dialog is prefilled from the string supplied by the email
                // module.
                contactView.AutoFillPreset = e.Data;
                contactView.ShowDialog(this);
            }
        }

        void moduleEmail_OpenAttachment(object sender, BLL.ModuleBase.StringDataEventArgs e)
        {
            OpenExtFile(e.Data);
        }

        /// <summary>
        /// Opens the user's local settings with the Email tab preselected. Nothing happens when
        /// there is no acting user.
        /// </summary>
        void moduleEmail_OptionsClicked(object sender, EventArgs e)
        {
            if (actingUser != null)
            {
                using (UserLocalConfigView ulcView = new UserLocalConfigView(actingUser.GetLocalConfig(), defaultLookAndFeel1, bildIsOld))
                {
                    // The Apply button applies settings while the dialog is still open, through
                    // the same ApplyUserLocalConfig that runs after OK.
                    ulcView.ApplyButtonClickedHandler += new ApplyButtonClicked(ApplyUserLocalConfig);
                    ulcView.tabControlUserLocalConfig.SelectedTabPage = ulcView.xtraTabPageEmail;
                    // Cancel returns before saving, but any changes already applied with the Apply
                    // button stay in effect.
                    if (ulcView.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Settings are saved first and then applied.
                SaveUserLocalSettings();
                ApplyUserLocalConfig();
            }
        }

        private void moduleNotes_OpenPageSetupDialog(object sender, EventArgs e)
        {
            printableComponentLinkAppts.PrintingSystem.PageSetup();
        }

        private void moduleNotes_OpenSearchDialog(object sender, EventArgs e)
        {
            using (SearchView search = new SearchView(this))
            {
                search.ShowDialog();
            }
        }

        private void moduleNotes_Paste(object sender, EventArgs e)
        {
            HandleGlobalPaste();
        }

        private void moduleNotes_Copy(object sender, EventArgs e)
        {
            HandleGlobalCopy();
        }

        private void moduleNotes_Cut(object sender, EventArgs e)
        {
            HandleGlobalCut();
        }

        #endregion Initialization

        #region Ribbon Page Navigation

        /// <summary>
        /// Loads the target page's module before the ribbon switches to it. The switch is cancelled
        /// when a tab page exists but loading failed. When no tab page matches, the switch goes
        /// ahead. Layout is suspended so that adding the new module control does not repaint step
        /// by step.
        /// </summary>
        private void ribbon_SelectedPageChanging(object sender, DevExpress.XtraBars.Ribbon.RibbonPageChangingEventArgs e)
        {
            SuspendLayout();
            try
            {
                bool created = false;
                XtraTabPage xtraPage = FindTabPage(e.Page, true, out created);
                if (created == false && xtraPage != null)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
            ResumeLayout();
        }

        /// <summary>
        /// Hides the ribbon on the Agenda page and uses automatic ribbon visibility everywhere
        /// else. It then brings the matching tab page to the front.
        /// </summary>
        private void ribbon_SelectedPageChanged(object sender, EventArgs e)
        {
            if (ribbon.SelectedPage == ribbonPageToday)
            {
                RibbonVisibility = RibbonVisibility.Hidden;
            }
            else
            {
                RibbonVisibility = RibbonVisibility.Auto;
            }
            // The page tabs stand only where the ribbon's own page tabs are hidden.
            xtraTabControlMain.ShowTabHeader = ribbon.SelectedPage == ribbonPageToday ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

            SuspendLayout();
            if (ribbon.SelectedPage == ribbonPageCalendar)
            {
                xtraTabControlMain.SelectedTabPage = xtraTabPageCalendar;
            }
            else
            {
                bool created = false;
                // createModule is false here because ribbon_SelectedPageChanging has already
                // loaded the module.
                XtraTabPage xtraPage = FindTabPage(ribbon.SelectedPage, false, out created);
                if (xtraPage != null)
                {
                    xtraTabControlMain.SelectedTabPage = xtraPage;
                }
            }
            ResumeLayout(true);
        }

        /// <summary>
        /// Saves the outgoing tab's dock layout just before the tab changes. The save is skipped
        /// while the form is hidden, for example during startup.
        /// </summary>
        private void xtraTabControlMain_SelectedPageChanging(object sender, DevExpress.XtraTab.TabPageChangingEventArgs e)
        {
            if (Visible == false)
            {
                return;
            }
            SaveCurrentDockManagerLayout();
        }

        /// <summary>
        /// Saves the dock manager's current layout for the selected tab in two places: the
        /// in-memory dockLayouts cache and a per-tab XML file. RestoreDockLayout later reads both
        /// of them.
        /// </summary>
        private void SaveCurrentDockManagerLayout()
        {
            try
            {
                if (userLocalConfig == null)
                {
                    return;
                }

                // The DefaultLayoutRestored flag skips exactly one save and is then cleared, so a
                // freshly restored default layout is not overwritten on the next tab change.
                if (userLocalConfig.DefaultLayoutRestored == true)
                {
                    userLocalConfig.DefaultLayoutRestored = false;
                    return;
                }
                string userLocalPath = App.Instance.GetLocalUserSettingsPath(actingUser);
                // The file name is built from the tab's Name. For example, the tab "ModuleNotes"
                // is saved to "dockManager_ModuleNotes.xml" in the user's local settings folder.
                userLocalPath = Path.Combine(userLocalPath, string.Format("dockManager_{0}.xml", xtraTabControlMain.SelectedTabPage.Name));
                using (MemoryStream stream = new MemoryStream())
                {
                    string rssText;
                    string layoutString;
                    // The RSS panel's text is cleared while the layout is serialized and put back
                    // afterwards, so the saved XML does not carry the current text. This also
                    // keeps cached layouts comparable in RestoreDockLayout.
                    rssText = dockPanelRss.Text;
                    dockPanelRss.SuspendLayout();
                    dockPanelRss.Text = "";
                    dockPanelRss.ResumeLayout();
                    dockManager1.SaveLayoutToStream(stream);
                    stream.Position = 0;
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        layoutString = sr.ReadToEnd();

                        // The cache key is the tab Name, and a later save for the same tab
                        // replaces the earlier entry.
                        if (dockLayouts.ContainsKey(xtraTabControlMain.SelectedTabPage.Name))
                        {
                            dockLayouts[xtraTabControlMain.SelectedTabPage.Name] = layoutString;
                        }
                        else
                        {
                            dockLayouts.Add(xtraTabControlMain.SelectedTabPage.Name, layoutString);
                        }

                        // The file is overwritten on every save, so it always holds the last
                        // layout saved for that tab.
                        using (StreamWriter sw = new StreamWriter(userLocalPath))
                        {
                            sw.Write(layoutString);
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    dockPanelRss.Text = rssText;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the ribbon in step when the user switches tabs directly. It then restores the new
        /// tab's dock layout and records the tab as the user's default. Each branch assigns the
        /// ribbon page only when it differs, which avoids raising the ribbon's page events again
        /// for no reason.
        /// </summary>
        private void xtraTabControlMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            SuspendLayout();

            if (xtraTabControlMain.SelectedTabPage != null && xtraTabControlMain.SelectedTabPage.Name == "ModuleAgenda")
            {
                if (ribbon.SelectedPage != ribbonPageToday)
                {
                    ribbon.SelectedPage = ribbonPageToday;
                }
            }
            else if (xtraTabControlMain.SelectedTabPage == xtraTabPageCalendar)
            {
                // The calendar is matched by its fixed tab page object, not by Name.
                ribbon.SelectedPage = ribbonPageCalendar;
            }
            else if (xtraTabControlMain.SelectedTabPage != null && xtraTabControlMain.SelectedTabPage.Name == "ModuleTasks")
            {
                if (ribbon.SelectedPage != ribbonPageTasks)
                {
                    ribbon.SelectedPage = ribbonPageTasks;
                }
            }
            else if (xtraTabControlMain.SelectedTabPage != null && xtraTabControlMain.SelectedTabPage.Name == "ModuleNotes")
            {
                if (ribbon.SelectedPage != ribbonPageNotes)
                {
                    ribbon.SelectedPage = ribbonPageNotes;
                }
            }
            else if (xtraTabControlMain.SelectedTabPage != null && xtraTabControlMain.SelectedTabPage.Name == "ModuleContacts")
            {
                if (ribbon.SelectedPage != ribbonPageContacts)
                {
                    ribbon.SelectedPage = ribbonPageContacts;
                }
            }
            else if (xtraTabControlMain.SelectedTabPage != null && xtraTabControlMain.SelectedTabPage.Name == "ModuleEmail")
            {
                if (ribbon.SelectedPage != ribbonPageEmail)
                {
                    // Selecting the Email ribbon page runs ribbon_SelectedPageChanging, which can
                    // cancel the switch if the email module fails to load. In that case the ribbon
                    // keeps its old page, and the tab control is sent back to the previous tab.
                    ribbon.SelectedPage = ribbonPageEmail;
                    if (ribbon.SelectedPage != ribbonPageEmail)
                    {
                        xtraTabControlMain.SelectedTabPage = e.PrevPage;
                    }
                }
            }

            string prevPage = e.PrevPage.Name;
            string newPage = e.Page.Name;
            // The tab names are passed so that RestoreDockLayout can skip reloading when both tabs
            // have identical cached layouts.
            RestoreDockLayout(prevPage, newPage);

            // The newly selected tab's Name is stored as the user's default tab.
            userLocalConfig.DefaultTab = e.Page.Name;
            ResumeLayout();
        }

        /// <summary>
        /// Loads the dock layout saved for the new tab and then enforces the RSS panel's visibility
        /// from the local config. The visibility check runs even when the layout reload is skipped.
        /// </summary>
        private void RestoreDockLayout(string prevPage, string newPage)
        {
            SuspendLayout();

            try
            {
                {
                    bool ignorePrayerTimesPanel = true;
                    // When both tabs have cached layouts whose strings are identical,
                    // ignorePrayerTimesPanel becomes false and the reload is skipped, because the
                    // dock panels are already arranged that way. If either layout is missing from
                    // the cache, the file is always read.
                    if (dockLayouts.ContainsKey(prevPage) && dockLayouts.ContainsKey(newPage))
                    {
                        string prevString = dockLayouts[prevPage];
                        string newString = dockLayouts[newPage];
                        if (prevString.CompareTo(newString) == 0)
                        {
                            ignorePrayerTimesPanel = false;
                        }
                    }
                    if (ignorePrayerTimesPanel == true)
                    {
                        string basePath = App.Instance.GetLocalUserSettingsPath(actingUser);
                        string fileName = string.Format("dockManager_{0}.xml", newPage);
                        string layoutPath = Path.Combine(basePath, fileName);
                        // When the user has no saved layout for this tab yet, a default file from
                        // the "default_settings" folder under the startup path is copied in, if
                        // one exists.
                        if (File.Exists(layoutPath) == false)
                        {
                            string defaultLayoutPath = Path.Combine(Application.StartupPath, "default_settings\\" + fileName);
                            if (File.Exists(defaultLayoutPath))
                            {
                                File.Copy(defaultLayoutPath, layoutPath, true);
                                // Attributes are reset to Normal after the copy, so the user's
                                // copy is not left read-only or hidden even if the default file
                                // was.
                                File.SetAttributes(layoutPath, FileAttributes.Normal);
                            }
                        }
                        // If neither a user file nor a default file exists, the current layout is
                        // left unchanged.
                        if (File.Exists(layoutPath))
                        {
                            // The dock manager's non-public SetRedraw method is found by
                            // reflection. It is called with false before the restore and with true
                            // in the finally block, so the true call runs even when the restore
                            // throws.
                            System.Reflection.MethodInfo mi = dockManager1.GetType().GetMethod("SetRedraw", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                            dockManager1.BeginUpdate();
                            try
                            {
                                try
                                {
                                    mi.Invoke(dockManager1, new object[] { this, false });
                                    // The RSS panel's live text is kept aside and put back after
                                    // the restore, so it is not replaced by whatever text the file
                                    // holds.
                                    string dockPanelRssText = dockPanelRss.Text;
                                    dockPanelRss.Text = "";
                                    dockManager1.RestoreLayoutFromXml(layoutPath);
                                    dockPanelRss.Text = dockPanelRssText;
                                }
                                finally
                                {
                                    if (mi != null)
                                    {
                                        mi.Invoke(dockManager1, new object[] { this, true });
                                    }
                                }
                                // If the restored layout contains the panel with this fixed ID,
                                // that panel is removed from the manager.
                                DockPanel panelRemove = dockManager1.Panels[new Guid("96200b55-226a-4a6a-9d9b-149741da3143")];
                                if (panelRemove != null)
                                {
                                    dockManager1.RemovePanel(panelRemove);
                                }
                            }
                            finally
                            {
                                // EndUpdate runs in a finally block, so it is paired with
                                // BeginUpdate even when the restore or the panel removal throws.
                                dockManager1.EndUpdate();
                            }
                        }
                    }
                }
                // When RSS reading is allowed, a hidden RSS panel is switched to AutoHide. When it
                // is not allowed, the panel is forced to Hidden. A panel that is visible while
                // allowed keeps the state the layout gave it.
                if ((App.Instance.CurrentLocalConfig.AllowRssRead) && (dockPanelRss.Visibility == DockVisibility.Hidden))
                {
                    dockPanelRss.Visibility = DockVisibility.AutoHide;
                }
                else if ((App.Instance.CurrentLocalConfig.AllowRssRead == false) && (dockPanelRss.Visibility != DockVisibility.Hidden))
                {
                    dockPanelRss.Visibility = DockVisibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
            ResumeLayout();
        }

        #endregion

        /// <summary>
        /// Handles the application's custom window messages before the default processing.
        /// base.WndProc is called for every message, including these two.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Gartarel.Program.NativeMethods.WM_SHOWME)
            {
                // WM_SHOWME brings this window forward through ShowMe.
                ShowMe();
            }
            else if (m.Msg == Gartarel.Program.NativeMethods.WM_OPENEXTFILE)
            {
                // For WM_OPENEXTFILE, the message itself carries no path. The path is read from
                // the file at App.OpenExtFilePath, and a message that arrives when that file does
                // not exist does nothing.
                if (File.Exists(App.OpenExtFilePath))
                {
                    string pathToOpen = File.ReadAllText(App.OpenExtFilePath);
                    OpenExtFile(pathToOpen);
                    // The file is checked again before deletion because OpenExtFile runs first,
                    // and the file is deleted after opening so the same path is not opened again.
                    if (File.Exists(App.OpenExtFilePath))
                    {
                        File.Delete(App.OpenExtFilePath);
                    }
                }
            }
            base.WndProc(ref m);
        }
    }
}
