using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using EvbeBex;
using EvbeBex.ModelClasses;

using Word = Microsoft.Office.Interop.Word;

namespace Gartarel.External
{
    /// <summary>
    /// The mail merge through Microsoft Word: the recipients are written to a CSV file (one column per
    /// contact data name, the merge fields) that a Word template merges into a preview, the printer or
    /// e-mails. Where Word cannot be started the constructor reports no success.
    /// </summary>
    public class MsWordInterface
    {
        private readonly Word.Application word;

        public MsWordInterface(out bool success)
        {
            try
            {
                word = new Word.Application();
                word.Visible = false;
                success = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                success = false;
            }
        }

        /// <summary>
        /// The merge field names: the names of the contact data, custom fields included.
        /// </summary>
        public static List<string> GetHeaderNames()
        {
            return Contact.GetMemberNames(true, true);
        }

        /// <summary>
        /// Writes the header names and each recipient's values in the same order.
        /// </summary>
        private static void WriteRecipients(string dataFile, List<Contact> recipients)
        {
            StringBuilder csv = new StringBuilder();
            csv.Append("\"").Append(string.Join("\",\"", GetHeaderNames().ToArray())).Append("\"").Append("\r\n");
            foreach (Contact contact in recipients)
                csv.Append(contact.GetMemberValuesCSV(true, true)).Append("\r\n");
            File.WriteAllText(dataFile, csv.ToString(), Encoding.Default);
        }

        private Word.Document OpenMerge(string templateFile, string dataFile, List<Contact> recipients)
        {
            WriteRecipients(dataFile, recipients);
            Word.Document template = word.Documents.Open(templateFile, false, true);
            template.MailMerge.OpenDataSource(dataFile);
            return template;
        }

        private string SaveAsRtf(Word.Document document)
        {
            string rtfFile = Path.GetTempFileName();
            document.SaveAs(rtfFile, Word.WdSaveFormat.wdFormatRTF);
            document.Close(false);
            string rtf = File.ReadAllText(rtfFile, Encoding.Default);
            File.Delete(rtfFile);
            return rtf;
        }

        /// <summary>
        /// Merges the template for one recipient (recordIndex counts from 0) and returns the result as RTF.
        /// </summary>
        public string GetMergeDokumentPreview(string templateFile, string dataFile, List<Contact> recipients, int recordIndex)
        {
            Word.Document template = OpenMerge(templateFile, dataFile, recipients);
            template.MailMerge.Destination = Word.WdMailMergeDestination.wdSendToNewDocument;
            template.MailMerge.DataSource.FirstRecord = recordIndex + 1;
            template.MailMerge.DataSource.LastRecord = recordIndex + 1;
            template.MailMerge.Execute(false);
            string rtf = SaveAsRtf(word.ActiveDocument);
            template.Close(false);
            return rtf;
        }

        /// <summary>
        /// Prints the template merged for every recipient.
        /// </summary>
        public void MergeDokumentToPrinter(string templateFile, string dataFile, List<Contact> recipients)
        {
            Word.Document template = OpenMerge(templateFile, dataFile, recipients);
            template.MailMerge.Destination = Word.WdMailMergeDestination.wdSendToPrinter;
            template.MailMerge.Execute(false);
            template.Close(false);
        }

        /// <summary>
        /// Sends the template merged for every recipient as an e-mail to the address in recipientField.
        /// </summary>
        public void MergeDokumentToEmail(string templateFile, string dataFile, List<Contact> recipients,
            Word.WdMailMergeMailFormat format, string subject, string recipientField)
        {
            Word.Document template = OpenMerge(templateFile, dataFile, recipients);
            template.MailMerge.Destination = Word.WdMailMergeDestination.wdSendToEmail;
            template.MailMerge.MailFormat = format;
            template.MailMerge.MailSubject = subject;
            template.MailMerge.MailAddressFieldName = recipientField;
            template.MailMerge.Execute(false);
            template.Close(false);
        }

        /// <summary>
        /// The template document as RTF.
        /// </summary>
        public string GetTemplateAsRtf(string templateFile)
        {
            return SaveAsRtf(word.Documents.Open(templateFile, false, true));
        }

        public void QuitWord()
        {
            word.Quit(false);
        }
    }
}
