using System;

using System.IO;
using EmailModule.EmailDB.BLL;
using Trace = BLL.Trace;

namespace EmailModule.EmailDB.Import
{
   /// <summary>
   /// Imports .eml files from a folder tree below the mail temp folder into the store, then copies
   /// each file into the local import folder.
   /// </summary>
   public class ImportEmlFiles
    {        
        

        /// <summary>
        /// Liest die ganzen Ordner durch und importiert die darin enthaltenen Emails
        /// </summary>
        /// <param name="folderPath">Ordner aus dem zu importierende Mails genommen werden</param>
        internal static void importCompleteFolder(string folderPath, int importedFolderId, int targetAccountId)
        {
            walkThroughFolders(folderPath, importedFolderId, targetAccountId);
        }

        /// <summary>
        /// Durchgeht die Ordnerstruktur
        /// </summary>
        /// <param name="folderPath">Ordner aus dem zu importierende Mails genommen werden</param>
        private static void walkThroughFolders(string folderPath, int importedFolderId, int accountId)
        {
            //pathLenth bestimmt die Länge des zu löschenden Pfades zum korrekten Erstellen des Pfades
            int pathLength = (folderPath.IndexOf(EmailApp.Instance.MailTemp) + EmailApp.Instance.MailTemp.Length + 1);
            //crop path
            string pathRelative = folderPath.Substring(pathLength);

            
            readMailsOfFolder(accountId, importedFolderId, pathRelative);

            //prüfen, ob der Order noch weitere Unterordner hat
            string[] folderDirectory = Directory.GetDirectories(folderPath);

            if (folderDirectory.Length > 0)
            {
                //Wenn ja dann in diese gehen und dort Mails der enthaltenen Ordner wieder einlesen, wobei das der Unterordner ist
                for (int i = 0; i < folderDirectory.Length; i++)
                {
                    // Recursion is depth first: a folder's own files are read before any of its
                    // subfolders are visited.
                    walkThroughFolders(folderDirectory[i], importedFolderId, accountId);
                }
            }

        }

        /// <summary>
        /// A file that fails is traced as an error and skipped, and the rest of this folder is still
        /// imported; a folder that cannot be listed is traced likewise, while its subfolders still run.
        /// </summary>
        private static void readMailsOfFolder(int accountId, int importedfolderId, string pathRelative)
        {
            try
            {
                String eml_filename;
                //path of the import folder
                String filename;

                //get folder path and the eml-files in there
                string folderPath = Path.Combine(EmailApp.Instance.MailTemp, pathRelative);
                // Only files directly in this folder are listed; subfolders are handled by the
                // caller's recursion.
                string[] emlFileNames = Directory.GetFiles(folderPath);

                //Loop of imported eml files and store them in import foldr
                for (int i = 0; i < emlFileNames.Length; i++)
                {
                    //check fileformat
                    if (emlFileNames[i].EndsWith(".eml"))
                    {
                        try
                        {
                            //Filename of .eml file
                            eml_filename = Path.GetFileName(emlFileNames[i]);
                            int nameSuffix = 1;
                            while (File.Exists(Path.Combine(Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME), eml_filename)))
                            {
                                eml_filename = Path.GetFileNameWithoutExtension(emlFileNames[i]) + "_" + nameSuffix++ + ".eml";
                            }

                            //create email from smlfile and save in file system and db
                            Email email = new Email();
                            email.ReadFromfile(emlFileNames[i], eml_filename, accountId, importedfolderId);
                            email.Unread = false;
                            // The database record is created before the file copy, so a failed copy
                            // leaves a record without its file in the import folder.
                            email.Create(EmailApp.Instance.DataAccess, false);

                            //Where to put
                            filename = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME);
                            // The target uses the source file name, with a numbered suffix when that name
                            // is already taken in the import folder, because File.Copy does not overwrite.
                            filename = Path.Combine(filename, eml_filename);

                            //copy file
                            File.Copy(emlFileNames[i], filename);
                        }
                        catch (Exception ex)
                        {
                            Trace.Tracer.WriteLine("EmailModule::ImportEmlFiles::ReadMailsOfFolder::EX: " + emlFileNames[i] + ": " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                //wenn Fehler auftreten, dass angeben
                Trace.Tracer.WriteLine("EmailModule::ImportEmlFiles::ReadMailsOfFolder::EX: " + ex.ToString(), Trace.Tracer.MessageTypes.Error);
            }
        }
    }
}
