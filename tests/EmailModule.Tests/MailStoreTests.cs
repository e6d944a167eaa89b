using System;
using System.Data;
using System.IO;
using System.Linq;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.EmailDB.Import;
using Xunit;

namespace EmailModule.Tests
{
    public class MailStoreTests
    {
        /// <summary>
        /// The mail store creates its database (schema and default folders) on the local Firebird
        /// server, stores a mail and finds it again through the views' search.
        /// </summary>
        [Fact]
        public void StoreCreatesDatabaseAndFindsStoredMail()
        {
            string dir = MailTestSetup.NewDir("mailstore");
            DataAccess store = new DataAccess("test", dir);
            Assert.True(File.Exists(Path.Combine(dir, "PIMEROMAILDB.fdb")));

            int inbox = store.GetIdOfStaticFolder("inbox");
            MailAccount account = new MailAccount();
            account.AccountName = "test";
            account.MailAddress = "bob@example.org";
            int accountId = account.Create(store, dir, false);

            Email mail = new Email();
            mail.AccountId = accountId;
            mail.FolderId = inbox;
            mail.From = new EmailAddressField("Alice <alice@example.org>");
            mail.To = new EmailAddressField("bob@example.org");
            mail.Subject = "Quarterly figures";
            mail.Date = DateTime.Now;
            mail.Filename = "mail1.eml";
            mail.Preview = "see attachment";
            mail.Unread = true;
            mail.EmailIdServer = "uid-1";
            mail.Create(store, false);

            DataSet hit = store.GetMails(inbox, 50, new SearchOptions(false, false, true, false, "quarterly"), true, true);
            Email read = new Email(hit.Tables["EMAIL"].Rows.Cast<DataRow>().Single());
            Assert.Equal("Quarterly figures", read.Subject);
            Assert.True(read.Unread);
            Assert.Equal("Alice", hit.Tables["EMAIL"].Rows[0]["ADDRESS_SHORT"]);

            DataSet miss = store.GetMails(inbox, 50, new SearchOptions(false, false, true, false, "holiday"), true, true);
            Assert.Empty(miss.Tables["EMAIL"].Rows);
        }

        /// <summary>
        /// A second account with an address whose mail folder already exists is refused before it
        /// is stored: the account list keeps only the first one.
        /// </summary>
        [Fact]
        public void AccountWithTakenFolderIsNotStored()
        {
            DataAccess store = MailTestSetup.NewStore();
            MailAccount first = new MailAccount { AccountName = "first", MailAddress = "bob@example.org" };
            first.Create(store, true);
            MailAccount second = new MailAccount { AccountName = "second", MailAddress = "bob@example.org" };
            Assert.ThrowsAny<Exception>(() => second.Create(store, true));
            Assert.Equal(new[] { "first" }, store.GetAccounts().Rows.Cast<DataRow>().Select(r => (string)r["ACCOUNTNAME"]).ToArray());
        }

        /// <summary>
        /// A folder of .eml files (as the updater hands over the old versions' mail) is imported
        /// past a file that cannot be read: the other files of the folder still reach the import folder.
        /// </summary>
        [Fact]
        public void EmlFolderImportGoesOnPastAnUnreadableFile()
        {
            DataAccess store = MailTestSetup.NewStore();
            int folderId = DataHandling.getImportedFolderId();
            int accountId = DataHandling.getImportedAccountId();
            string dir = Path.Combine(EmailApp.Instance.MailTemp, "old");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "broken.eml"), "");
            string subject = "old mail " + Guid.NewGuid().ToString("N");
            // The import takes the files in their listing order: mails are added until one comes after the broken file.
            int count = 0;
            do
            {
                File.WriteAllText(Path.Combine(dir, "mail" + count++ + ".eml"), "From: alice@example.org\r\nTo: bob@example.org\r\nSubject: " +
                    subject + "\r\nDate: " + DateTime.UtcNow.ToString("r") + "\r\n\r\nhello\r\n");
            } while (Directory.GetFiles(dir).Last().EndsWith("broken.eml"));

            ImportEmlFiles.importCompleteFolder(dir, folderId, accountId);

            DataSet hit = store.GetMails(folderId, 500, new SearchOptions(false, false, true, false, subject), true, true);
            Assert.Equal(count, hit.Tables["EMAIL"].Rows.Count);
        }
    }
}
