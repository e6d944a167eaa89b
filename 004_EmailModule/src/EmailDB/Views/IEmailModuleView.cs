/*
 * Defines what the controller can call on an email view and what the view reports back. It covers
 * ribbon commands such as composing, replying, deleting, saving, restoring, rules and imports. It
 * also covers actions from a today summary, entry points for starting mail from outside the
 * module, and setup, refresh and teardown calls. The view raises three events of its own.
 */
using System;
using BLL.ModuleBase;
using BLL.Config;
using DevExpress.XtraBars.Ribbon;
using BLL;
using System.Windows.Forms;

namespace EmailModule.EmailDB.Views
{
    public interface IEmailModuleView
    {
        // Events from Controller
        void NewMail_Click(bool newMergeMail);
        void ReplyMail_Click();
        void ReplyAll_Click();
        void ForwardMail_Click();
        void Delete_Click();
        void SaveMail_EML_Click();
        void SaveMail_HTML_Click();
        void Restore_Click();
        void ClearTrash_Click();
        void ManageRules_Click();
        void OutlookImport_Click();
        void EmlImport_Click();
        void TodayNewMail();
        /// <summary>
        /// Each Today action after TodayNewMail takes the id of the mail item it should act on.
        /// </summary>
        void TodayOpenMail(int id);
        void TodayReplyMail(int id);
        void TodayForwardMail(int id);
        void TodayMarkAsRead(int id);
        void TodayMarkAsUnRead(int id);
        void TodayDeleteMail(int id);
        /// <summary>
        /// These External entry points receive their data as plain strings rather than a selected
        /// mail.
        /// </summary>
        void ExternalCreateMail(string recipients);
        void ExternalOpenEmlFile(string emlFilepath);
        void ExternalOpenEmailEditor(string to, string cc, string bcc, string subject, string body);

        // Generic Interface Methods
        void InitializeView(RibbonBarManager ribbon, UserLocalConfig config);
        void LoadData();
        void BringItToFront();
        void InitializeGUI();
        void RefreshList();
        void ChangeLoadingStatus(bool isLoading);
        void AfterViewChanged();
        void UnloadView();

        // Events
        event EventHandler<StringDataEventArgs> CreateContact;
        event EventHandler<StringDataEventArgs> OpenAttachment;
        event EventHandler<MenuLayoutChangedArgs> MenuLayoutChanged;
    }
}
