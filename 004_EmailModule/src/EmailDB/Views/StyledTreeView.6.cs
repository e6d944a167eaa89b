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

namespace EmailModule.EmailDB.Views
{
    // The IEmailModuleView commands of the styled tree view, on its helpers in StyledTreeView.3/.4
    // (the same commands as TreeView.4).
    public partial class StyledTreeView
    {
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

        public void ReplyMail_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The compose form opens first. The focused mail is then marked as read in the
                // grid row and in the database. Passing false to SetReadStatus_DB here means "not
                // unread".
                ShowMailForm(MailDetail.Actions.Reply);
                // The grid row is updated directly so it shows as read at once, without waiting
                // for a reload.
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Reply_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        public void ReplyAll_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ShowMailForm(MailDetail.Actions.ReplyAll);
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::ReplyAll_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        public void ForwardMail_Click()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ShowMailForm(MailDetail.Actions.Forward);
                this.FocusedRow["UNREAD"] = "0";
                MailCentral.Instance.SetReadStatus_DB(FocusedEmail.AccountId, FocusedEmail.FolderId, FocusedEmail.EmailId, false);
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Forward_Click: " + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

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
            this.NewMail_Click(false);
        }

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
            deleteMails(DataHandling.getEmailById(id));
        }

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
    }
}
