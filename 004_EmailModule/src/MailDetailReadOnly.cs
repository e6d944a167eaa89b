/*
 * A read-only ribbon window that shows one received mail message and offers reply, reply-all,
 * forward, delete, save and print on it. The constructor stores the account, email record, folder
 * and parsed message, builds the designer controls, and hands the message to the embedded mail
 * view. The view's own save and print requests are routed to the same private helpers the ribbon
 * buttons use. Reply, reply-all, forward and delete do not act on the mail themselves: they raise
 * events carrying the email record so the owner can act, then close the form. Window placement is
 * looked up on Load and recorded on FormClosing under one fixed config key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Rebex.Mail;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using BLL;
using MailRes = EmailModule.Res.Images;
using Trace = BLL.Trace;

namespace EmailModule
{
    public partial class MailDetailReadOnly : DevExpress.XtraBars.Ribbon.RibbonForm
    {

        #region Events
        /// <summary>
        /// Raised by the delete button with the current email. The form closes afterwards whether
        /// or not anyone is subscribed.
        /// </summary>
        public event EventHandler<EmailEventArgs> DeleteMailClicked;
        /// <summary>
        /// Raised by reply, reply-all and forward with the email and a MailDetail.Actions value. If
        /// no handler is attached, these buttons do nothing and the form stays open.
        /// </summary>
        public event EventHandler<EmailEventArgs> NewMailClicked;

        #endregion

        #region Variables
        EmailDB.BLL.MailAccount acc;
        Rebex.Mail.MailMessage mailMsg;
        EmailModule.EmailDB.BLL.Email email;
        EmailModule.EmailDB.BLL.MailFolder folder;
        /// <summary>
        /// Print report built lazily by CreateReport on the first page setup or text print, and
        /// reused after that.
        /// </summary>
        EmailModule.Reports.EmailMemo report;

        string externalPath = String.Empty;

        /// <summary>
        /// Taken from the application singleton at construction. SaveWindowState and
        /// RestoreWindowState skip all work when it or its WindowStates map is null.
        /// </summary>
        private BLL.Config.UserLocalConfig userLocalConfig;
        #endregion
        
        #region Constructors
        public MailDetailReadOnly(EmailModule.EmailDB.BLL.MailAccount acc, EmailModule.EmailDB.BLL.Email email, EmailModule.EmailDB.BLL.MailFolder folder, Rebex.Mail.MailMessage mailMsg, string externalPath)
        {
            userLocalConfig = BLL.App.Instance.UserLocalConfig;

            this.acc = acc;
            this.mailMsg = mailMsg;
            this.email = email;
            this.folder = folder;
            this.externalPath = externalPath;

            // This must run before the lines below, because they touch barButtonItemPrinting and
            // mailView1, which it creates.
            InitializeComponent();

            // Without an HTML body, the print button loses its drop-down and acts as a plain
            // button. Its click then goes through barButtonItemPrint_ItemClick to PrintText.
            if (!this.mailMsg.HasBodyHtml)
            {
                this.barButtonItemPrinting.ButtonStyle = BarButtonStyle.Default;
            }

            // The view's save and print requests reuse the form's helpers, so they share the one
            // save dialog and the one report.
            mailView1.PrintAsTextRequested += new EventHandler(mailView1_PrintAsTextRequested);
            mailView1.SaveAsEmlRequested += new EventHandler(mailView_SaveAsEmlRequested);
            mailView1.SaveAsHtmlRequested += new EventHandler(mailView_SaveAsHtmlRequested);

            mailView1.ViewMail(mailMsg, 0);

            // With an empty account list, reply, reply-all and forward are disabled. Delete, save
            // and print stay enabled.
            if (EmailApp.Instance.AccountList.Count < 1) {
                this.barButtonItemForward.Enabled = false;
                this.barButtonItemReply.Enabled = false;
                this.barButtonItemReplyAll.Enabled = false;
            }
        }

        #endregion

        #region EventHandling
        
        /// <summary>
        /// Save mail message as an HTML file
        /// </summary>
        private void mailView_SaveAsHtmlRequested(object sender, EventArgs e) {
            // Exceptions from the dialog or from writing the file are only traced, not shown to
            // the user.
            try {
                saveAsHtml();
            } catch (Exception ex) {
                Trace.Tracer.Instance.WriteLine("EmailModule::MailDetailReadOnly::SaveAsHtmlRequested::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Save mail message as an EML file
        /// </summary>
        private void mailView_SaveAsEmlRequested(object sender, EventArgs e) {
            try {
                saveAsEml();
            } catch (Exception ex) {
                Trace.Tracer.Instance.WriteLine("EmailModule::MailDetailReadOnly::SaveAsEmlRequested::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        private void mailView1_PrintAsTextRequested(object sender, EventArgs e) {
            try {
                PrintText();
            } catch (Exception ex) {
                Trace.Tracer.Instance.WriteLine("EmailModule::MailDetailReadOnly::PrintAsTextRequested::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Writes the form's current geometry into the shared config map under the fixed key
        /// "MailDetailReadOnly". It updates the stored entry in place, or adds a new one the first
        /// time the form closes.
        /// </summary>
        private void SaveWindowState() {
            BLL.Config.WindowState wState = null;
            if (userLocalConfig != null && userLocalConfig.WindowStates != null)
            {
                if (userLocalConfig.WindowStates.ContainsKey("MailDetailReadOnly"))
                {
                    wState = userLocalConfig.WindowStates["MailDetailReadOnly"];
                    wState.FillFromForm(this);
                }
                else
                {
                    wState = new BLL.Config.WindowState();
                    wState.FillFromForm(this);
                    userLocalConfig.WindowStates.Add("MailDetailReadOnly", wState);
                }
            }
        }

        /// <summary>
        /// Applies a stored state only if one exists under the key, so on first open the designer
        /// layout stays. The position passed is centred on the primary screen for a 1024×783
        /// window.
        /// </summary>
        private void RestoreWindowState()
        {
            if (userLocalConfig != null && userLocalConfig.WindowStates != null)
            {
                if (userLocalConfig.WindowStates.ContainsKey("MailDetailReadOnly"))
                {
                    BLL.Config.WindowState wState = userLocalConfig.WindowStates["MailDetailReadOnly"];
                    
                    // set form center screen position 
                    System.Drawing.Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                    // Example: on a 1920×1080 screen, x = 960 − 512 = 448 and y = 540 − 391 = 149,
                    // since 783/2 is 391 in integer division.
                    int x = ((rect.Width) / 2) - (1024 / 2);
                    int y = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2) - (783 / 2);

                    wState.SetForm(this, x, y, 1024, 783, FormWindowState.Normal);
                }
            }
        }

        /// <summary>
        /// Subscriptions go straight to the mail view, so handlers receive the view as sender along
        /// with its own arguments.
        /// </summary>
        public event EventHandler<BLL.ModuleBase.StringDataEventArgs> CreateContact {
            add { mailView1.CreateContact += value; }
            remove { mailView1.CreateContact -= value; }
        }

        public event EventHandler<BLL.ModuleBase.StringDataEventArgs> OpenAttachment {
            add { mailView1.OpenAttachment += value; }
            remove { mailView1.OpenAttachment -= value; }
        }

        public event EventHandler<BLL.ModuleBase.StringDataEventArgs> EmailAddressClicked {
            add { mailView1.EmailAddressClicked += value; }
            remove { mailView1.EmailAddressClicked -= value; }
        }

        /// <summary>
        /// Builds the report at most once. The early return makes later calls reuse the same
        /// instance, so page-setup changes carry over to the preview. The single message is wrapped
        /// in a one-item list as the report's data source.
        /// </summary>
        private void CreateReport()
        {
            if (report != null) return;

            List<Rebex.Mail.MailMessage> source = new List<Rebex.Mail.MailMessage>();
            source.Add(mailMsg);
            this.report = new EmailModule.Reports.EmailMemo();
            this.report.DataSource = source;
            this.report.Account = acc;
        }
        #endregion

        #region Button Handling

        #region Actual mail folder buttons

        private void barButtonItemReply_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (NewMailClicked != null)
                {
                    // Close follows the event, so a handler that opens a compose window runs while
                    // this form is still open.
                    NewMailClicked(this, new EmailEventArgs(email, MailDetail.Actions.Reply));

                    // close form
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("EmailModule::MailDetailReadOnly::Repyl_Click::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        private void barButtonItemReplyAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (NewMailClicked != null)
                {
                    NewMailClicked(this, new EmailEventArgs(email, MailDetail.Actions.ReplyAll));

                    // close form
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("EmailModule::MailDetailReadOnly::RepylAll_Click::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        private void barButtonItemForward_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (NewMailClicked != null)
                {
                    NewMailClicked(this, new EmailEventArgs(email, MailDetail.Actions.Forward));

                    // close form
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("EmailModule::MailDetailReadOnly::Forward_Click::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Page setup and text printing share the report, so settings chosen here apply to the next
        /// preview.
        /// </summary>
        private void barButtonItemPageSetup_ItemClick(object sender, ItemClickEventArgs e)
        {
            CreateReport();
            report.ShowPageSetupDialog();
        }

        /// <summary>
        /// Shared by the Print Full and the Printing drop-down buttons. Without an HTML body, both
        /// fall back to the text report.
        /// </summary>
        private void barButtonItemPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (mailMsg.HasBodyHtml) {
                PrintFull();
            } else {
                PrintText();
            }
        }

        private void barButtonItemPrintText_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintText();
        }

        /// <summary>
        /// Full print, including HTML rendering, is delegated to the mail view.
        /// </summary>
        private void PrintFull() {
            mailView1.Print(mailMsg);
        }

        private void PrintText() {
            CreateReport();
            report.ShowPreviewDialog();
        }

        /// <summary>
        /// The application-menu entry whose only action is closing the window.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // close window
            this.Close();
        }

        /// <summary>
        /// The main Save button's own click saves as EML. HTML saving is reached only through its
        /// drop-down or through the view.
        /// </summary>
        private void barButtonItemSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                saveAsEml();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("EmailModule::MaiLDetailReadOnly::Save_Click::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        private void barButtonItemSaveEml_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                saveAsEml();
            } catch (Exception ex) {
                Trace.Tracer.Instance.WriteLine("EmailModule::MaiLDetailReadOnly::SaveEml_Click::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        private void barButtonItemSaveHtml_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                saveAsHtml();
            } catch (Exception ex) {
                Trace.Tracer.Instance.WriteLine("EmailModule::MaiLDetailReadOnly::SaveHtml_Click::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Close sits in finally, so the form closes even if raising the event throws.
        /// </summary>
        private void barButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // delete mail
            try
            {
                if (DeleteMailClicked != null)
                {
                    DeleteMailClicked(this, new EmailEventArgs(email));
                }
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine("EmailMoudule::MailDetailReadOnly::DeleteClick::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
            finally
            {
                // close form
                this.Close();
            }

            // close form
            this.Close();
        }

        #endregion

        #endregion

        #region Form Load / Close

        /// <summary>
        /// Failures while restoring the layout are only traced, so the form still opens.
        /// </summary>
        private void MailDetailReadOnly_Load(object sender, EventArgs e)
        {
            try
            {
                RestoreWindowState();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Tracing instead of rethrowing keeps a config error from disrupting the close. The close
        /// is never cancelled here.
        /// </summary>
        private void MailDetailReadOnly_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                SaveWindowState();
            }
            catch (Exception ex)
            {
                Trace.Tracer.Instance.WriteLine(ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }

        #endregion // Form Load / Close

        /// <summary>
        /// Suggests the subject, passed through Utility.makeSafeFileName, plus ".eml" as the file
        /// name. The filter is set on every call because saveAsHtml reuses the same dialog. Nothing
        /// is written if the dialog is cancelled.
        /// </summary>
        private void saveAsEml() {
            string default_filename = Utility.makeSafeFileName(mailMsg.Subject) + ".eml";
            saveFileDialog1.FileName = default_filename;
            saveFileDialog1.Filter = EmailModule.Res.Strings.SAVEFILEDIALOG_FILTER;
            DialogResult rslt = saveFileDialog1.ShowDialog();
            if (rslt == DialogResult.OK) {
                mailMsg.Save(saveFileDialog1.FileName);
            }
        }

        private void saveAsHtml() {
            string default_filename = Utility.makeSafeFileName(mailMsg.Subject) + ".html";
            saveFileDialog1.FileName = default_filename;
            saveFileDialog1.Filter = EmailModule.Res.Strings.SAVEFILEDIALOG_FILTER_HTML;
            DialogResult rslt = saveFileDialog1.ShowDialog();
            if (rslt == DialogResult.OK) {
                // SaveMailMessage_HTML gets both the chosen directory and the full file name. For
                // example, C:\Mail\note.html yields the directory C:\Mail.
                string path = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
                EmailModule.EmailDB.CommonViewFunctions.SaveMailMessage_HTML(path, saveFileDialog1.FileName, mailMsg);
            }
        }
    }
}
