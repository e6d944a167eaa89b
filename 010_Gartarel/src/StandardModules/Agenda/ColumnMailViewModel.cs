using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using BLL.Config;
using EmailModule;
using EmailModule.EmailDB.BLL;
using Gartarel.StandardModules.Agenda.ViewModels;

namespace StandardModules.Agenda
{
    /// <summary>
    /// The newest mails of the column's mail folders (the e-mail module's folder ids, the virtual
    /// inbox among them), newest first; only the unread ones unless the config shows read mails.
    /// </summary>
    public class ColumnMailViewModel : ColumnViewModel
    {
        /// <summary>
        /// How many mails are read from each folder.
        /// </summary>
        public const int MailsPerFolder = 50;

        private readonly AgendaMailViewConfig mailConfig;

        public ColumnMailViewModel(AgendaMailViewConfig config)
            : base(config)
        {
            mailConfig = config;
            Mails = new ObservableCollection<MailViewModel>();
        }

        public ObservableCollection<MailViewModel> Mails { get; private set; }

        public bool ShowReadMails
        {
            get { return mailConfig.ShowReadMails; }
            set
            {
                if (mailConfig.ShowReadMails == value)
                    return;
                mailConfig.ShowReadMails = value;
                FirePropertyChanged("ShowReadMails");
                BLL.App.Instance.UserLocalConfig.SaveAsync();
                LoadData();
            }
        }

        public override void LoadData()
        {
            List<MailViewModel> mails = new List<MailViewModel>();
            foreach (int folderId in mailConfig.FolderIds)
            {
                // As the mail lists do: a folder id that stands for no stored folder is virtual
                // and lists incoming mail.
                MailFolder folder = DataHandling.getFolderById(folderId);
                bool isIncoming = folder == null || folder.IsIncoming;
                DataSet ds = EmailApp.Instance.DataAccess.GetMails(folderId, MailsPerFolder, null, isIncoming, true);
                foreach (DataRow row in ds.Tables["EMAIL"].Rows)
                {
                    if (mailConfig.ShowReadMails || row["UNREAD"].ToString() == "1")
                    {
                        mails.Add(MailViewModel.FromDataRow(this, row));
                    }
                }
            }
            Mails.Clear();
            foreach (MailViewModel mail in mails.OrderByDescending(m => m.Received))
            {
                Mails.Add(mail);
            }
        }
    }
}
