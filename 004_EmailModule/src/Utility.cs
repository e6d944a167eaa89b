using System;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.IO;
using System.Text;
using System.Reflection;
using EmailModule.EmailDB.BLL;
using Rebex.Mime;
using Rebex.Net;
using EmailModule.EmailDB.Utility;
using Rebex.Mail;
using BLL;
using BLL.Trace;
using System.Runtime.Serialization.Formatters.Binary;
using EmailModule.Networking;
using EmailModule.Res;

namespace EmailModule
{
    public class Utility
    {
        /// <summary>
        /// Characters that may surround a mail address in headers, such as quotes, spaces and angle
        /// brackets.
        /// </summary>
        internal static char[] BadCharsInMailAddressesToTrim = new char[] { '"', ' ', '\'', '<', '>' };

        /// <summary>
        /// Replaces every character that Windows forbids in file names with '_', then trims
        /// surrounding spaces.
        /// </summary>
        internal static string makeSafeFileName(string orgFileName)
        {
            foreach (var c in Path.GetInvalidFileNameChars())
                orgFileName = orgFileName.Replace(c, '_');

            return orgFileName.Trim();
        }

        /// <summary>
        /// Ermittelt den Displaynamen des Ordners. Trennung an vorgegebenen Trennzeichen.
        /// </summary>
        /// <param name="folderName">Ordnername (voller Pfad ggf.)</param>
        /// <returns>Letztes Element des Pfades</returns>
        internal static string stripDisplayName(string folderName, string delimiter)
        {
            // When the delimiter is missing, LastIndexOf gives -1 and the whole name is returned.
            int index = folderName.LastIndexOf(delimiter);
            return folderName.Substring(index + 1);
        }

        /// <summary>
        /// Ermittelt den letzten Teil des Pfades (FolderName)
        /// </summary>
        /// <param name="fullPath">Vollständiger Pfad</param>
        /// <returns>Letztes Element des Pfades</returns>
        internal static string stripFolderName(string fullPath)
        {
            int index = fullPath.LastIndexOf('\\');
            return fullPath.Substring(index + 1);
        }

        /// <summary>
        /// Entfernt aus dem Pfad alles die E-Mail-Addresse enthaltende Element, hält aber den letzten Teil fest.
        /// </summary>
        /// <param name="fullpath">Imappfad</param>
        /// <param name="mailAddress">Mailadresse</param>
        internal static string stripImapFolderPath(string fullpath, string mailAddress)
        {
            //Strippt alles beginnend bei der MailAdresse ab (bei MailAdresse+\)
            int i = fullpath.IndexOf(mailAddress);
            // Expects fullpath to contain mailAddress; if it does not, IndexOf gives -1 and
            // Substring throws. A / (the picker's path under Mono) counts as \, so the result
            // keeps the \ form that the callers turn into the server's delimiter.
            string temp = fullpath.Substring(i).Replace('/', '\\');

            i = temp.IndexOf("\\");
            string lastpart = temp.Substring(i + 1);

            return lastpart;
        }

        /// <summary>
        /// Ermittelt den Text für die Vorschauanzeige
        /// </summary>
        /// <param name="msg">E-Mail Objekt, das im Viewer dargestellt wird</param>
        /// <returns>Darzustellender Text</returns>
        public static string getPreviewText(MailMessage msg)
        {
            string previewText = "";
            if (msg.HasBodyHtml)
            {
                previewText = StripHtml(msg.BodyHtml);
            }
            else
            {
                previewText = msg.BodyText;
            }

            previewText = previewText.Trim();

            // The text is cut to 4000 characters before spaces are collapsed, so the returned
            // preview can be shorter than 4000.
            if (previewText.Length > 4000)
                previewText = previewText.Substring(0, 4000);

            previewText = StripSpaces(previewText);

            return previewText;
        }

        /// <summary>
        /// Ermittelt den Text für die Vorschauanzeige
        /// </summary>
        /// <param name="hasBodyHtml">Flag, ob BodyHt verwendet wird</param>
        /// <param name="bodyHtml">HTML Nachrichtenkörper</param>
        /// <param name="bodyText">Nachrichtenkörper</param>
        /// <returns>Darzustellender Text</returns>
        public static string getPreviewText(bool hasBodyHtml, string bodyHtml, string bodyText)
        {
            string previewText = "";
            if (hasBodyHtml)
            {
                previewText = StripHtml(bodyHtml);
            }
            else
            {
                // Encoding to UTF-8 and decoding again gives back the same text apart from
                // replacing lone surrogates; a null bodyText throws here.
                string utfstring = System.Text.UTF8Encoding.UTF8.GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes(bodyText));
                previewText = utfstring;
            }

            if (previewText.Length > 4000)
                previewText = previewText.Substring(0, 4000);
                       
            previewText = Utility.StripSpaces(previewText);

            // This overload trims after collapsing spaces, while the MailMessage overload trims
            // first; the two results can differ at the edges.
            previewText = previewText.Trim();
            return previewText;
        }

        /// <summary>
        /// The stream is not wrapped in using, so if Serialize throws the file stays open.
        /// </summary>
        public static void serializeIt(Object theObject, String path)
        {
            Stream fStream = File.Open(path, FileMode.Create);
            BinaryFormatter binFormat = new BinaryFormatter();
            binFormat.Serialize(fStream, theObject);
            fStream.Close();
        }

        public static Object deserializeIt(String path)
        {
            Stream fStream = File.Open(path, FileMode.Open);
            BinaryFormatter binFormat = new BinaryFormatter();
            Object retObj = binFormat.Deserialize(fStream);
            fStream.Close();
            return retObj;
        }

        /// <summary>
        /// Prüft einen Ordnerpfad daraufhin,ob der Inhalt eines Ordners beim Serverabgleich als ein- oder ausgehend (true/false) hinzugefügt werden sollen
        /// </summary>
        /// <param name="folderpath">Ordnerpfad</param>
        /// <param name="acc">Mailkonto</param>
        /// <returns>Eingehend? Ja/Nein</returns>
        private static bool checkIsIncoming(string folderpath, MailAccount acc)
        {
            //Wenn der Sent-Ordner angegeben wird, gibt er Emails als ausgehend (false) wieder.
            if (folderpath.Contains(acc.ImapSentFolder))
                return false;

            //Wenn der Draft-Ordner angegeben wird, gibt er Emails als ausgehend (false) wieder.
            if (folderpath.Contains(acc.ImapDraftFolder))
                return false;

            //Wenn im Pfad der Gmail-Ordnerpfad für alle Nachrichten erkannt wird, gibt er Emails ebenfalls als ausgehend (false) wieder.
            if (folderpath.Contains("Alle Nachrichten"))
                return false;

            return true;
        }

        /// <summary>
        /// The order matters: parent folders such as MailRoot and Backup come before their
        /// subfolders. One failure stops the rest, because a single try surrounds all of them.
        /// </summary>
        internal static void CheckDefaultDirectories(EmailApp eapp)
        {
            try
            {

                if (!Directory.Exists(eapp.MailRoot))
                    Directory.CreateDirectory(eapp.MailRoot);

                if (!Directory.Exists(eapp.MailDataRoot))
                    Directory.CreateDirectory(eapp.MailDataRoot);

                if (!Directory.Exists(eapp.MailDataLocalFolders))
                    Directory.CreateDirectory(eapp.MailDataLocalFolders);

                if (!Directory.Exists(eapp.MailDataImport))
                    Directory.CreateDirectory(eapp.MailDataImport);

                if (!Directory.Exists(eapp.Backup))
                    Directory.CreateDirectory(eapp.Backup);

                if (!Directory.Exists(eapp.BackupDeletedAccounts))
                    Directory.CreateDirectory(eapp.BackupDeletedAccounts);

                if (!Directory.Exists(eapp.MailDataArchive))
                    Directory.CreateDirectory(eapp.MailDataArchive);

                if (!Directory.Exists(eapp.MailDataConcept))
                    Directory.CreateDirectory(eapp.MailDataConcept);

                if (!Directory.Exists(eapp.MailDataInbox))
                    Directory.CreateDirectory(eapp.MailDataInbox);

                if (!Directory.Exists(eapp.MailDataOutbox))
                    Directory.CreateDirectory(eapp.MailDataOutbox);

                if (!Directory.Exists(eapp.MailDataSent))
                    Directory.CreateDirectory(eapp.MailDataSent);

                if (!Directory.Exists(eapp.MailDataTrash))
                    Directory.CreateDirectory(eapp.MailDataTrash);

                if (!Directory.Exists(eapp.MailTemp))
                    Directory.CreateDirectory(eapp.MailTemp);

                if (!Directory.Exists(eapp.Config))
                    Directory.CreateDirectory(eapp.Config);

                if (!Directory.Exists(eapp.ConfigAdrList))
                    Directory.CreateDirectory(eapp.ConfigAdrList);

                if (!Directory.Exists(eapp.ConfigLayout))
                    Directory.CreateDirectory(eapp.ConfigLayout);
            }
            catch (Exception ex)
            {                
                Tracer.Instance.WriteLine("EmailUtility_CheckDefaultDirectories(): " + ex.ToString());
            }
        }

        public static bool IsValidEmail(string testMailAddress)
        {
            string patternMail = @"\w+([-+.]\w+)*-?@\w+([-.]\w+)*\.\w+([-.]\w+)*";

            Regex reMail = new Regex(patternMail);

            return reMail.IsMatch(testMailAddress);
        }

        internal static string StripSpaces(string text)
        {
            string myText = text;

            try
            {
                RegexOptions options = RegexOptions.None;

                // Turns any run of two or more whitespace characters, line breaks included, into a
                // single space.
                Regex regex = new Regex(@"[\s]{2,}", options);
                myText = regex.Replace(myText, " ");
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::Utility::StripSpaces::EX: " + ex.ToString());
            }
            return myText;
        }

        /// <summary>
        /// Will eliminate all HTML tags of the given text.
        /// </summary>
        /// <param name="html">HTML formatted text.</param>
        /// <returns>Text without HTML-Tags.</returns>
        internal static string StripHtml(string html)
        {
            string cyHtml = html;

            try
            {
                // Remove breaks and tabs
                cyHtml = Regex.Replace(cyHtml, @"\r", string.Empty);
                cyHtml = Regex.Replace(cyHtml, @"\n", string.Empty);
                cyHtml = Regex.Replace(cyHtml, @"\t", string.Empty);

                // Remove entire head block incl. subtags
                cyHtml = StripBlock(cyHtml, "head");
                
                // Remove all script blocks incl. subtags
                cyHtml = StripBlock(cyHtml, "script");

                // Remove all style blocks incl. subtags
                cyHtml = StripBlock(cyHtml, "style");
              
                // Remove all comment blocks
                cyHtml = StripComments(cyHtml);

                // Replace end of lines with \r\n
                cyHtml = Regex.Replace(cyHtml, @"</div>", "\r\n");

                // Replace end of lines with \r\n
                cyHtml = Regex.Replace(cyHtml, @"</tr>", "\r\n");

                // Replace end of lines with \r\n
                cyHtml = Regex.Replace(cyHtml, @"</p>", "\r\n");

                // Replace end of lines with \r\n
                cyHtml = Regex.Replace(cyHtml, @"<br>", "\r\n");

                // Remove all html-tags
                cyHtml = Regex.Replace(cyHtml, @"<.*?>", string.Empty);

                // Strip spaces
                cyHtml = Regex.Replace(cyHtml, @"[ ]{2,}", " ");

                // decode html-specific characters, eg. &uuml;
                cyHtml = System.Web.HttpUtility.HtmlDecode(cyHtml);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailUtility_StripHtml(): " + ex.ToString());
            }

            return cyHtml;
        }
    
        
        /// <summary>
        /// Removes each img tag whose src is an http URL on incredimail.com. Each pass searches
        /// again from the start after cutting.
        /// </summary>
        public static string stripIncredimalImages(string text)
        {
            Regex reg = new Regex("<img\\s[^>]*(src=\"http://[^\\\"]*incredimail.com[^\\\"]*\\\")\\s[^>]*>(?:\\s*?</img>)?", RegexOptions.IgnoreCase);
            Match m = null;

            while ((m = reg.Match(text)).Success)
            {
                int i = m.Index;
                int j = m.Index + m.Length;
                text = text.Substring(0, i) + text.Substring(j);
            }

            return text;
        }

        /// <summary>
        /// Matches a single self-closing meta tag, from "&lt;meta " to its own "/&gt;".
        /// </summary>
        private static Regex reMeta = new Regex("<meta [^>]*/>");

        public static string stripMetaTag(string html)
        {
            Match mMeta = null;

            while ((mMeta = reMeta.Match(html)).Success)
            {
                int i = mMeta.Index;
                int j = mMeta.Index + mMeta.Length;

                // replace meta tag with empty string
                html = html.Substring(0, i) + html.Substring(j);
            }
            return html;
        }

        /// <summary>
        /// Compiles and executes an regular expression replacement that entirely removes
        /// all blocks, that begin like &lt;tag [...]&gt; and end with &lt;/tag&gt;.
        /// Blocks that miss a closing tag will be ignored.
        /// </summary>
        /// <param name="html">HTML text with opening and closing blocks</param>
        /// <param name="tag">Tag name (for performance only)</param>
        /// <returns>Text without these blocks.</returns>
        public static string StripBlock(string html, string tag)
        {
            // The start pattern is greedy and the end search always begins at index 0, so the
            // first end tag in the document decides the cut, wherever the start tag is.
            Regex reStart = new Regex("<" + tag + ".*>");            
            Regex reEnd = new Regex("</" + tag + "[.]{0,}>");

            Match mStart = null;

            while ((mStart = reStart.Match(html)).Success)
            {
                int i = mStart.Index;
                Match mEnd = reEnd.Match(html);

                int j = mEnd.Index + mEnd.Length;

                // abort when there is a start tag without an end tag
                if (j <= i)
                    return html;

                // remove start tag, all subtags and curent end tag
                html = html.Substring(0, i) + html.Substring(j);
            }
            return html;
        }

        /// <summary>
        /// Removes from every tag the event-handler attributes (on&lt;name&gt;=...) and the
        /// attributes whose value is a javascript: URL. The rest of each tag and the text between
        /// the tags are kept as they are.
        /// </summary>
        /// <param name="html">HTML text</param>
        /// <returns>Text without these attributes.</returns>
        public static string StripScriptAttributes(string html)
        {
            // A tag runs from "<" and a letter to the first ">" outside quotes. In it, each
            // attribute follows a blank or "/", with a quoted, unquoted or no value.
            Regex reTag = new Regex("<[a-zA-Z](?:\"[^\"]*\"|'[^']*'|[^\"'>])*>");
            Regex reAttribute = new Regex("[\\s/]+([^\\s/>=\"']+)(?:\\s*=\\s*(\"[^\"]*\"|'[^']*'|[^\\s>]*))?");

            return reTag.Replace(html, tag => reAttribute.Replace(tag.Value, attribute =>
            {
                // The browser decodes entities in a value and skips blanks and control
                // characters in a URL, so "java&#115;cript:" counts as well.
                string value = HttpUtility.HtmlDecode(attribute.Groups[2].Value.Trim('"', '\''));
                value = Regex.Replace(value, "[\\s\\x00-\\x1f]", string.Empty);
                if (attribute.Groups[1].Value.StartsWith("on", StringComparison.OrdinalIgnoreCase)
                    || value.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                    return string.Empty;
                return attribute.Value;
            }));
        }

        /// <summary>
        /// Strips all HTML comments (&lt;!-- [ ... ] --&gt;) from the given text.
        /// </summary>
        /// <param name="html">HTML text containing comments</param>
        /// <returns>Test without HTML comments</returns>
        private static string StripComments(string html)
        {
            Regex reStart = new Regex("<!--");
            Regex reEnd = new Regex("-->");

            Match mStart = null;

            while ((mStart = reStart.Match(html)).Success)
            {
                int i = mStart.Index;
                Match mEnd = reEnd.Match(html);

                int j = mEnd.Index + mEnd.Length;

                if (j <= i)
                    return html;

                html = html.Substring(0, i) + html.Substring(j);
            }

            return html;
        }
        /// <summary>
        /// Adds HTML tags around the given text (&lt;html&gt;&lt;body&gt; &hellip; &lt;/body&gt;&lt;/html&gt;)
        /// </summary>
        /// <param name="plainText">Text to be emebedded in simple html tags</param>
        /// <returns>The modified text</returns>
        internal static string SurroundWithHtml(string plainText)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<html>");
            sb.Append("  <head>");
            sb.Append("  </head>");
            sb.Append("  <body style=\"font-family: arial; font-size: 12px;\">");
            sb.Append(plainText);
            sb.Append("  </body>");
            sb.Append("</html>");

            return sb.ToString();
        }

        /// <summary>
        /// A leading whitespace character is required, so an address at the very start of the text
        /// is not changed. The match, whitespace included, is replaced by " mailto:" plus the
        /// address, and the inserted "mailto:" stops the same address from matching again.
        /// </summary>
        internal static string insertMailToLinks(string text)
        {
            Regex reTLD = new Regex(@"\s\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            Match mTLD = null;

            while ((mTLD = reTLD.Match(text)).Success)
            {
                string mail = mTLD.Value;
                mail = mail.Trim();
                mail = " mailto:" + mail;

                int i = mTLD.Index;
                int j = i + mTLD.Length;

                text = text.Substring(0, i) + mail + text.Substring(j);
            }

            return text;
        }

        internal static string insertMergeFieldValues(string text, FolderContactItem contact)
        {
            // Fields look like "{MERGEFIELD Name}". Substring(12) skips "{MERGEFIELD " and the
            // last character, the closing brace, is removed.
            Regex reMergeField = new Regex("{MERGEFIELD .*?}");
            Match mMergeField = null;

            while ((mMergeField = reMergeField.Match(text)).Success)
            {
                string mergefieldString = mMergeField.Value;

                int i = mMergeField.Index;
                int j = i + mMergeField.Length;

                string fieldname = mergefieldString.Substring(12);
                fieldname = fieldname.Remove(fieldname.Length - 1);

                // Because the text is searched again from the start, a replacement value that
                // itself contains "{MERGEFIELD ...}" would be expanded again.
                string fieldReplacement = getMergeFieldReplacement(fieldname, contact);

                text = text.Substring(0, i) + fieldReplacement + text.Substring(j);
            }

            return text;
        }

        /// <summary>
        /// Hilfsmethode zu insertMergeFieldValues(), welche die Werte zu den Feldnamen ermittelt
        /// </summary>
        /// <returns>Der Wert, welcher dem übergebenen Feld zugewiesen wird</returns>
        private static string getMergeFieldReplacement(string fieldname, FolderContactItem contact)
        {
            try
            {
                // "prefix:Name" selects the custom field named after the colon. If it is missing
                // or its value is null, an empty string is returned.
                if (fieldname.Contains(":"))
                {
                    string customField = fieldname.Substring(fieldname.IndexOf(':') + 1);
                    IEnumerable<CustomValue> cvs = contact.GetCustomValues();

                    foreach (CustomValue cv in cvs)
                    {
                        if (cv.CustomField.FieldName == customField && cv.Value != null)
                        {
                            string res = cv.Value.ToString();                           

                            // Custom boolean values are shown with the localised yes/no strings
                            // rather than "True"/"False".
                            if (res == "True")
                                res = Strings.BOOL_TRUE;
                            else if (res == "False")
                                res = Strings.BOOL_FALSE;

                            return res;
                        }
                    }

                    return "";
                }

                // Any other name is read by reflection as a property of the contact. An unknown
                // name gives a null pInfo, which is caught and returns "".
                PropertyInfo pInfo = contact.GetType().GetProperty(fieldname);
                Object pvalue = pInfo.GetValue(contact, null);

                if(pvalue == null)
                    return "";

                if (pInfo.PropertyType == typeof(DateTime))
                {
                    DateTime dt = Convert.ToDateTime(pvalue);
                    // DateTime.MinValue stands for an unset date and comes out as empty text.
                    if (dt == DateTime.MinValue)
                        return "";
                }

                return pvalue.ToString();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("Utility_getMergeFieldReplacement(): " + ex.Message);

                return "";
            }
        }

        /// <summary>
        /// Erstellt aus OnlineOrdnern und Lokalen Ordnern die neuen.
        /// Datengrundlage ist der IMAP-Ordner.
        /// </summary>
        /// <param name="accountId">AccountID des zu prüfenden Kontos</param>
        internal static void synchronizeFolders(int accountId)
        {
            try
            {
                MailAccount acc = DataHandling.getAccountById(accountId);
                using (ImapEx imap = ImapPool.Instance.GetConnection(acc))
                {
                    checkOnlineFolders(imap, acc);
                    checkLocalFolders(imap, acc);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::Utility::SynchonizeFolders::EX: "+ex.ToString());
            }
        }

        /// <summary>
        /// Wird zum synchonizieren von Ordnern vorgenommen
        /// </summary>
        /// <param name="imap">Imap des Kontos</param>
        /// <param name="account">Das zu prüfende Konto</param>
        private static void checkOnlineFolders(Imap imap, MailAccount account)
        {
            ImapFolderCollection ifc = safeGetImapFolderColliction(imap);
            foreach (ImapFolder folder in ifc)
            {
                MailFolder mf = DataHandling.getFolderByName(folder.Name, account.AccountId);
                if (mf == null) //noch nicht vorhanden
                {
                    // When the account root folder is missing, the whole loop ends, not just this
                    // folder.
                    MailFolder parent = DataHandling.getFolderByName(account.MailAddress, account.AccountId);
                    if (parent == null)
                        return;
                    // Parents are found by name in the database, so a child listed before its
                    // parent is attached to the account root.
                    int parentId = getParentFolderId(folder.Name, account.ImapDelimiter, account.AccountId);
                    if (parentId == -1)
                        parentId = parent.FolderID;

                    MailFolder mfnew = new MailFolder();
                    mfnew.AccountID = account.AccountId;
                    mfnew.DisplayName = stripDisplayName(folder.Name, account.ImapDelimiter);
                    mfnew.FolderName = folder.Name;
                    mfnew.IsImap = true;                    
                    mfnew.IsIncoming = checkIsIncoming(folder.Name, account);
                    mfnew.ParentFolderID = parentId;

                    mfnew.Create(EmailApp.Instance.DataAccess);
                }
            }
        }

        /// <summary>
        /// Wird zum Synchronisieren von Ordnern vorgenommen
        /// </summary>
        /// <param name="imap">Aktuelle Imapverbindung</param>
        /// <param name="account">Das zu prüfende Konto</param>
        private static void checkLocalFolders(ImapEx imap, MailAccount account)
        {
            List<MailFolder> folders = DataHandling.getFoldersOfAccount(account.AccountId);
            foreach (MailFolder mf in folders)
            {
                //Keine root-folder des accounts löschen
                if (mf.FolderName == account.MailAddress)
                    continue;

                //Zu löschende Ordner
                bool check = imap.FolderExistsSafe(mf.FolderName);
                if (!check)
                {
                    // Mails are deleted before their folder so that no mail is left pointing at a
                    // missing folder.
                    DataHandling.DeleteMailsOfFolder(mf.FolderID);
                    DataHandling.DeleteFolder(mf.FolderID);
                }
            }
        }

        /// <summary>
        /// Erstellt die Ordner-Datenstruktur in der Datenbank für da übergebene Konto
        /// </summary>
        /// <param name="accountId">Zu prüfendes Konto</param>
        internal static void SetupImapFolders(int accountId)
        {
            // Kept outside the using block so that finally can call Disconnect even after the
            // using block has already disposed the connection.
            Imap imap = null;

            MailAccount account = DataHandling.getAccountById(accountId);
            if (!account.IsImap)
                return;

            try
            {
                IOMaster.createImapRootFolder(account.MailAddress);

                using (ImapEx imap2 = EmailApp.GetImap(account))
                {
                    imap = imap2;
                    createImapFolders(imap, account);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::Utility::SetupImapFolders::EX: "+ex.ToString());
            }
            finally
            {
                if (imap != null)
                    imap.Disconnect();
            }
        }

        /// <summary>
        /// Erstellt alle Unterordner in der Datenstruktur
        /// </summary>
        /// <param name="imap">Aktuelle Instanz der Imapverbindung</param>
        /// <param name="account">Das zu prüfende Konto</param>
        private static void createImapFolders(Imap imap, MailAccount account)
        {
            MailFolder mfNew = new MailFolder();
            mfNew.FolderName = account.MailAddress;
            mfNew.DisplayName = account.MailAddress;
            // The account root is placed under folder id 1.
            mfNew.ParentFolderID = 1;
            mfNew.IsImap = true;
            mfNew.IsStatic = false;
            mfNew.IsIncoming = false;
            mfNew.AccountID = account.AccountId;

            // Create returns the new id, which becomes the parent of top-level server folders.
            int mfNewParentId = mfNew.Create(EmailApp.Instance.DataAccess);

            ImapFolderCollection ifc = safeGetImapFolderColliction(imap);

            foreach (ImapFolder folder in ifc)
            {
                int parentId = getParentFolderId(folder.Name, account.ImapDelimiter, account.AccountId);
                if (parentId == -1)
                    parentId = mfNewParentId;

                MailFolder mf = new MailFolder();
                mf.AccountID = account.AccountId;
                mf.DisplayName = stripDisplayName(folder.Name, account.ImapDelimiter);
                mf.FolderName = folder.Name;
                mf.IsImap = true;
                mf.IsIncoming = checkIsIncoming(folder.Name, account);
                mf.ParentFolderID = parentId;

                mf.Create(EmailApp.Instance.DataAccess);
            }
        }

        /// <summary>
        /// Ermittelt die FolderId des in der Datenbank vorhandenen Elternordners und gibt diese als integer zurück
        /// </summary>
        /// <param name="folderName">Ordnername</param>
        /// <param name="delimiter">Delimiter des Kontos</param>
        /// <param name="accountId">AccountId des Kontos</param>
        /// <returns>Parent-FolderId oder -1, wenn kein Elternordner gefunden wurde</returns>
        private static int getParentFolderId(string folderName, string delimiter, int accountId)
        {
            int index = folderName.LastIndexOf(delimiter);
            // A result of 0 (delimiter at the start) counts as no parent, just like -1.
            if (index > 0)
            {
                string tmp = folderName.Substring(0, index);
                MailFolder mf = DataHandling.getFolderByName(tmp, accountId);
                if (mf != null)
                    return mf.FolderID;
            }
            return -1;
        }

        /// <summary>
        /// Eventuell ordnerinhalte nachladen
        /// </summary>
        /// <param name="imap">Aktuelle Imapverbindung</param>
        /// <returns>Liste aller Ordner</returns>
        internal static ImapFolderCollection safeGetImapFolderColliction(Imap imap)
        {
            // If the full list comes back empty, the subscribed list is tried instead.
            ImapFolderCollection ifc = imap.GetFolderList("", ImapFolderListMode.All, true);
            if (ifc == null || ifc.Count == 0)
                ifc = imap.GetFolderList("", ImapFolderListMode.Subscribed, true);
            return ifc;
        }

        internal static void ClearTempFolder(EmailApp instance)
        {
            try
            {
                //Temp-Ordner säubern
                string[] tmpDirs = Directory.GetDirectories(instance.MailTemp);
                foreach (string s in tmpDirs)
                    Directory.Delete(s, true);

                string[] tmpFiles = Directory.GetFiles(instance.MailTemp);
                foreach (string s in tmpFiles)
                    File.Delete(s);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("Nichtmal beim Initialisieren der EmailApp kann der Tmp-Ordner gelöscht werden!: \r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// "0" ist false, alles andere ist true
        /// </summary>
        /// <param name="charstring">0 oder 1</param>
        /// <returns>false bei "0", true bei allem anderen</returns>
        internal static bool getBoolFromChar(string charstring)
        {
            bool retVal = false;
            if (charstring == "0")
                retVal = false;
            else
                retVal = true;

            return retVal;
        }

        /// <summary>
        /// Einheitliche Methode zur Bestimmung der Mailgrößenanzeige. Runden auf 1 Dezimalstelle.
        /// </summary>
        internal static float calcMailSize(long filesize)
        {
            // Bytes to kilobytes rounded to one decimal, e.g. 1536 gives 1.5.
            float calcFilesize = filesize / 1024f;
            return (float)Math.Round(calcFilesize, 1);
        }

        /// <summary>
        /// Baut aus den übergebenen Daten ein String für eine In Query der Art:
        /// WHERE ... IN (...,...,...,...)
        /// </summary>
        /// <param name="rows">Liste mit zu zählenden Zeilen</param>
        /// <returns>Commaseparierter String der oben beschriebenen Art</returns>
        internal static string buildInArgument(List<System.Data.DataRowView> rows)
        {
            // With no rows the result is "", which would leave an empty "IN ()" in a query.
            string inArgument = "";
            int id;
            foreach (DataRowView drv in rows)
            {
                id = (int)drv["EMAILID"];
                inArgument += id + ",";
            }
            if (inArgument.Length > 0)
                inArgument = inArgument.Substring(0, inArgument.Length - 1);

            return inArgument;
        }

        /// <summary>
        /// Baut aus den übergebenen Emails ein String für eine In Query der Art:
        /// WHERE ... IN (...,...,...,...)
        /// </summary>
        /// <param name="emailIds">Liste mit zu zählenden Zeilen</param>
        /// <returns>Commaseparierter String der oben beschriebenen Art</returns>
        internal static string buildInArgument(IEnumerable<int> emailIds)
        {
            return String.Join(",", emailIds);
        }

        /// <summary>
        /// Baut aus den übergebenen Emails ein String für eine In Query der Art:
        /// WHERE ... IN (...,...,...,...)
        /// </summary>
        /// <param name="mails">Liste mit zu zählenden E-Mails</param>
        /// <returns>Commaseparierter String der oben beschriebenen Art</returns>
        internal static string buildInArgument(List<Email> mails)
        {
            string inArgument = "";
            int id;
            foreach (Email mail in mails)
            {
                id = mail.EmailId;
                inArgument += id + ",";
            }
            if (inArgument.Length > 0)
                inArgument = inArgument.Substring(0, inArgument.Length - 1);
            return inArgument;
        }

        /// <summary>
        /// Prüft ob der Absender eine Empfangsbestätigung angefordert hat oder nicht
        /// </summary>
        /// <param name="msg">MailMessage Objekt</param>
        /// <returns>true bei Rückmeldung wunsch, false bei Keiner</returns>
        internal static bool requestsReceipt(MailMessage msg)
        {
            foreach (MimeHeader mh in msg.Headers)
            {
                // Either header counts as a receipt request; the header value is not checked.
                if (mh.Name == "Return-Receipt-To" || mh.Name == "Disposition-Notification-To")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
