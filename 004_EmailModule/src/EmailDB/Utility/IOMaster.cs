/*
 * File-system helpers for the stored mail data. Mail files are deleted by working out each
 * account's folder. Folders for IMAP accounts and local POP folders are created, renamed and
 * deleted. Account folders lie under MailDataRoot and are named after the mail address. Imported
 * mail uses MailDataImport, and local folders lie under MailDataLocalFolders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL.Trace;
using EmailModule.EmailDB.BLL;

namespace EmailModule.EmailDB.Utility
{
    public static class IOMaster
    {
        /// <summary>
        /// Each account's folder is looked up once and cached in the dictionary, so many files from
        /// one account cost one account lookup. Files missing from both folders are skipped. A
        /// failed delete is logged, and the loop goes on with the next file.
        /// </summary>
        public static void deleteMails(List<Tuple<int, string>> accountFilenameList)
        {
            Dictionary<int, string> fullFoldernameDictionary = new Dictionary<int, string>();

            foreach (Tuple<int, string> accountFilename in accountFilenameList)
            {
                int accountId = accountFilename.Item1;
                string filename = accountFilename.Item2;

                if (!fullFoldernameDictionary.ContainsKey(accountId))
                {
                    // The imported-mail pseudo-account has no account record, so it maps straight
                    // to the import folder.
                    if (accountId == Constants.ImportedAccountId)
                    {
                        string foldername = EmailApp.Instance.MailDataImport;
                        fullFoldernameDictionary.Add(accountId, foldername);
                    }
                    else
                    {
                        MailAccount account = DataHandling.getAccountById(accountId);
                        string foldername = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
                        fullFoldernameDictionary.Add(accountId, foldername);
                    }
                }

                string mailFolder = fullFoldernameDictionary[accountId];
                string fullpathname = Path.Combine(mailFolder, filename);

                if (!File.Exists(fullpathname))
                {
                    // Fallback for files that are not in the account folder: the import folder
                    // under the local folders root.
                    mailFolder = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME);

                    fullpathname = Path.Combine(mailFolder, filename);

                    if (!File.Exists(fullpathname))
                        continue;
                }

                try
                {
                    File.Delete(fullpathname);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine("EmailModule::IOMaster::deleteMails::DeleteMailFinally::EX: " + ex, Tracer.MessageTypes.Error);
                }
            }
        }

        /// <summary>
        /// Adapts grid rows to the tuple overload. Each row must hold an int ACCOUNTID and a string
        /// FILENAME. A null or other value makes the cast throw before any file is deleted.
        /// </summary>
        public static void deleteMails(List<System.Data.DataRowView> mails)
        {
            List<Tuple<int, string>> accountFilenameList = new List<Tuple<int, string>>();

            Tuple<int, string> accountFilename;
            foreach (System.Data.DataRowView drv in mails)
            {
                accountFilename = new Tuple<int, string>((int)drv["ACCOUNTID"], (string)drv["FILENAME"]);
                accountFilenameList.Add(accountFilename);
            }

            IOMaster.deleteMails(accountFilenameList);
        }


        /// <summary>
        /// Same lookup, fallback and skip rules as the tuple overload, but reading the account id
        /// and file name from Email objects.
        /// </summary>
        internal static void deleteMails(List<Email> mails)
        {
            Dictionary<int, string> fullFoldernameDictionary = new Dictionary<int, string>();

            foreach (Email mail in mails)
            {
                int dtAccountId = mail.AccountId;
                string dtFilename = mail.Filename;

                if (!fullFoldernameDictionary.ContainsKey(dtAccountId))
                {
                    if (dtAccountId == Constants.ImportedAccountId)
                    {
                        string foldername = EmailApp.Instance.MailDataImport;
                        fullFoldernameDictionary.Add(dtAccountId, foldername);
                    }
                    else
                    {
                        MailAccount account = DataHandling.getAccountById(dtAccountId);
                        string foldername = Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
                        fullFoldernameDictionary.Add(dtAccountId, foldername);
                    }
                }

                string mailFolder = fullFoldernameDictionary[dtAccountId];
                string fullpathname = Path.Combine(mailFolder, dtFilename);

                if (!File.Exists(fullpathname))
                {
                    mailFolder = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME);

                    fullpathname = Path.Combine(mailFolder, dtFilename);

                    if (!File.Exists(fullpathname))
                        continue;
                }

                try
                {
                    File.Delete(fullpathname);
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine("EmailModule::IOMaster::deleteMails::DeleteMailFinally::EX: " + ex, Tracer.MessageTypes.Error);
                }
            }
        }

        /// <summary>
        /// Copies the file and then deletes the original, keeping the same directory. File.Copy
        /// does not overwrite, so an existing target name throws, and the original stays in place.
        /// </summary>
        internal static void renameEmail(string orgFullPath, string newFileName)
        {
            string directoryname = Path.GetDirectoryName(orgFullPath);
            string newFullName = Path.Combine(directoryname, newFileName);

            File.Copy(orgFullPath, newFullName);
            File.Delete(orgFullPath);
        }

        /// <summary>
        /// Ensures the per-address folder under MailDataRoot exists. CreateDirectory also creates
        /// any missing parent folders.
        /// </summary>
        internal static void createImapRootFolder(string mailAddress)
        {
            string dir = Path.Combine(EmailApp.Instance.MailDataRoot, mailAddress);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        internal static void createPopFolder(string folderName)
        {
            // Folder names use '/' as separator. For example, "Inbox/Work" becomes "Inbox\Work",
            // which is a nested folder under MailDataLocalFolders.
            string localFoldername = folderName.Replace('/','\\');
            localFoldername = Path.Combine(EmailApp.Instance.MailDataLocalFolders, localFoldername);
            
            if (!Directory.Exists(localFoldername))
            {
                Directory.CreateDirectory(localFoldername);
            }
        }

        internal static void renameFolder(string oldfolderName, string newFolderName)
        {
            string orgLocalFoldername = oldfolderName.Replace('/', '\\');
            orgLocalFoldername = Path.Combine(EmailApp.Instance.MailDataLocalFolders, orgLocalFoldername);

            string newLocalFoldername = newFolderName.Replace('/', '\\');
            newLocalFoldername = Path.Combine(EmailApp.Instance.MailDataLocalFolders, newLocalFoldername);

            // If a folder with the new name already exists, nothing is moved and no error is
            // raised. A missing source folder makes Directory.Move throw.
            if (!Directory.Exists(newLocalFoldername))
            {
                Directory.Move(orgLocalFoldername, newLocalFoldername);
            }
        }

        internal static void deleteLocalFolder(string folderName)
        {
            string localFoldername = folderName.Replace('/', '\\');
            localFoldername = Path.Combine(EmailApp.Instance.MailDataLocalFolders, localFoldername);

            if (Directory.Exists(localFoldername))
            {
                // Recursive delete: removes every mail file and subfolder below it.
                Directory.Delete(localFoldername, true);
            }
        }
    }
}
