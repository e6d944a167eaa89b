/*
 * Shows a mail in the detail view. Setting the list entry resets ContentLoaded and asks the mail
 * central to load the complete mail. The result arrives later through the MailCompletelyLoaded
 * event, which the constructor subscribes to. The handler accepts only events whose mail id
 * matches the entry shown now, so late results for previously selected mails are ignored. It then
 * publishes the body as HTML, the attachments and the flags.
 */
using BLL;
using StandardModules;
using System.Collections.Generic;
using SharedComponents;
using System.Windows;

namespace Gartarel.StandardModules.Agenda.ViewModels
{
    public class DetailMailViewModel: DetailItemViewModel
    {
        public DetailMailViewModel()
        {
            // The event is shared, so each instance receives completion events for every loaded
            // mail and must filter them itself.
            EmailModule.MailCentral.Instance.MailCompletelyLoaded += new System.EventHandler<EmailModule.MCEmailEventArgs>(Instance_MailCompletelyLoaded);
        }

        private MailViewModel ListMailViewModel
        {
            get
            {
                return ListItemViewModel as MailViewModel;
            }
        }

        protected override void ListItemModelChanged()
        {
            base.ListItemModelChanged();
            if (ListMailViewModel != null)
            {
                // ContentLoaded is cleared before the load starts, so the view sees the new mail
                // as not yet loaded. LongTimeString depends only on the entry, so it is raised
                // here.
                ContentLoaded = false;
                EmailModule.MailCentral.Instance.LoadCompleteEmail(ListMailViewModel.EmailIdServer, ListMailViewModel.EmailId, ListMailViewModel.AccountId, ListMailViewModel.FolderId, ListMailViewModel.FileName);
                FirePropertyChanged("LongTimeString");
            }
        }

        private string htmlContent;
        public string HtmlContent
        {
            get
            {
                return htmlContent;
            }
            set
            {
                SetProperty(ref htmlContent, value, "HtmlContent");
            }
        }

        private bool contentLoaded;
        public bool ContentLoaded
        {
            get
            {
                return contentLoaded;
            }
            set
            {
                SetProperty(ref contentLoaded, value, "ContentLoaded");
            }
        }

        private bool hasAttachments;
        public bool HasAttachments
        {
            get
            {
                return hasAttachments;
            }
            set
            {
                SetProperty(ref hasAttachments, value, "HasAttachments");
            }
        }

        private List<EmailModule.AttachedFile> attachments;
        public List<EmailModule.AttachedFile> Attachments
        {
            get 
            { 
                return attachments; 
            }
            set 
            { 
                SetProperty(ref attachments, value, "Attachments"); 
            }
        }

        private void Instance_MailCompletelyLoaded(object sender, EmailModule.MCEmailEventArgs e)
        {
            try
            {
                // Events with no mail, no body or another mail id are ignored and leave
                // ContentLoaded unchanged. Any exception is logged and not rethrown to the event
                // source.
                if (ListMailViewModel != null && e.Email != null && e.Email.body != null && e.Email.localId == ListMailViewModel.EmailId)
                {
                    ContentLoaded = true;
                    if (e.Email.isBodyHtml)
                    {
                        // CurrentMCEmail is set only for HTML mails and cleared for plain text.
                        CurrentMCEmail = e.Email;
                        HtmlContent = e.Email.body;
                    }
                    else
                    {
                        CurrentMCEmail = null;
                        // Plain text is HTML-encoded first, then CRLF and lone LF become
                        // line-break tags. CRLF is replaced first so each break yields one tag,
                        // not two; "a\r\nb" becomes "a<br />b".
                        HtmlContent = "<html><body style='margin:0px; padding:0px; font-family:Segoe UI,Verdana,Arial;font-size:small;'>" + System.Net.WebUtility.HtmlEncode(e.Email.body).Replace("\r\n", "<br />").Replace("\n", "<br />") + "</body></html>";
                    }
                    HasAttachments = e.Email.attachments.Count > 0;
                    Attachments = e.Email.attachments;
                }
            }
            catch (System.Exception exc)
            {
                BLL.Trace.Tracer.Instance.WriteLine(exc.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        public string LongTimeString
        {
            get
            {
                // Returns the received date and time, or an empty text when no mail entry is set.
                if (ListMailViewModel != null)
                {
                    return ListMailViewModel.Received.ToLongDateString() + " " + ListMailViewModel.Received.ToShortTimeString();
                }
                return "";
            }
        }

        public EmailModule.MCEmail CurrentMCEmail
        {
            get;
            set;
        }
    }
}
