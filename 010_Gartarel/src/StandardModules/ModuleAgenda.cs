using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BLL.ModuleBase;
using BLL.Trace;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Gartarel.Views;
using StandardModules.Agenda;

namespace StandardModules
{
    /// <summary>
    /// The agenda page, the main window's first: the WPF AgendaView in an ElementHost, as
    /// ModuleContacts hosts the contacts split view. Its ribbon page stays empty (the main window
    /// hides the ribbon on it). Mail commands of the agenda go to the main window: open and delete
    /// as this module's events, reply, forward and new through its e-mail methods.
    /// The WPF types are named only inside CreateView and LoadView, so that this class loads where
    /// WPF can't: there InitializeModule throws and the main window goes on without the page.
    /// </summary>
    public class ModuleAgenda : XtraUserControl, IRibbonPage
    {
        // The AgendaView, once it stands.
        private object view;

        public event EventHandler<MailEventArgs> OpenMail;
        public event EventHandler<MailEventArgs> DeleteMailClicked;

        public string ModuleName
        {
            get { return "ModuleAgenda"; }
        }

        public string DisplayName
        {
            get { return "Agenda"; }
        }

        public void InitializeModule(string culture, RibbonPage ribbonPage, string pathToUserSettingsDir)
        {
            CreateView();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateView()
        {
            // Only one WPF Application can exist per AppDomain; it also gives the view's
            // pack:// images their scheme.
            if (System.Windows.Application.Current == null)
            {
                new System.Windows.Application();
            }
            AgendaView agendaView = new AgendaView(new AgendaViewModel());
            agendaView.OpenMail += (s, e) => Raise(OpenMail, e);
            agendaView.DeleteMailClicked += (s, e) => Raise(DeleteMailClicked, e);
            agendaView.ReplyMail += (s, e) => WithMainView(m => m.EMail_Reply(e.EmailId));
            agendaView.ForwardMail += (s, e) => WithMainView(m => m.EMail_Forward(e.EmailId));
            agendaView.NewMail += (s, e) => WithMainView(m => m.EMail_New());
            System.Windows.Forms.Integration.ElementHost elementHost = new System.Windows.Forms.Integration.ElementHost();
            elementHost.Dock = DockStyle.Fill;
            elementHost.Child = agendaView;
            Controls.Add(elementHost);
            view = agendaView;
        }

        private void Raise(EventHandler<MailEventArgs> handler, MailEventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }

        private void WithMainView(Action<MainView> action)
        {
            try
            {
                MainView mainView = FindForm() as MainView;
                if (mainView != null)
                    action(mainView);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        public void LoadLayout(string pathToUserSettingsDir)
        {
        }

        public void SaveLayout(string pathToUserSettingsDir)
        {
        }

        public void LoadData()
        {
            if (view != null)
                LoadView();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadView()
        {
            ((AgendaView)view).LoadColumns();
        }

        /// <summary>
        /// The page's columns are read again each time it comes into view.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                LoadData();
        }

        public void UnloadModule(bool programExit)
        {
        }
    }
}
