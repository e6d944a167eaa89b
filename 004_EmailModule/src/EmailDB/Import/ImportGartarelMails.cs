using System;
using System.IO;
using EmailModule.EmailDB.BLL;
using Trace = BLL.Trace;

namespace EmailModule.EmailDB.Import
{
    /// <summary>
    /// Brings the mails of the older versions (up to 6.3) into the mail database. Those versions
    /// kept one folder per mail account with its .eml files directly in the Email folder beside
    /// the per-user stores; their mails go to the local import folder.
    /// </summary>
    public class ImportGartarelMails
    {
        public static void ImportIt()
        {
            string emailBase = Path.GetDirectoryName(EmailApp.Instance.MailRoot);
            if (!Directory.Exists(emailBase))
                return;

            int accountId = DataHandling.getImportedAccountId();
            int folderId = DataHandling.getImportedFolderId();
            foreach (string oldDir in Directory.GetDirectories(emailBase))
            {
                string name = Path.GetFileName(oldDir);
                // The per-user stores of this version (user oid or "default") are not old data.
                if (name == "default" || name.Split('-').Length >= 5)
                    continue;
                try
                {
                    // ImportEmlFiles reads from below the temp folder.
                    string tempCopy = Path.Combine(EmailApp.Instance.MailTemp, name);
                    copyTree(oldDir, tempCopy);
                    ImportEmlFiles.importCompleteFolder(tempCopy, folderId, accountId);
                    Directory.Delete(tempCopy, true);
                }
                catch (Exception ex)
                {
                    Trace.Tracer.Instance.WriteLine("EmailModule::ImportGartarelMails::ImportIt::EX: " + ex, Trace.Tracer.MessageTypes.Error);
                }
            }
        }

        private static void copyTree(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source, "*.eml"))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(source))
                copyTree(dir, Path.Combine(target, Path.GetFileName(dir)));
        }
    }
}
