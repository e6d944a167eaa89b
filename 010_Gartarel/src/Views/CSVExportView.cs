/*
 * Runs as a one-shot form: once shown it asks for a target file, writes the export and closes
 * itself whether or not a file was chosen. The columns come from reflection over
 * FolderContactItem, so any public read-write string, DateTime or bool property becomes a column
 * without changes here.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;

namespace Gartarel.Views
{
    /// <summary>
    /// Writes the contacts the user may read to a CSV file (";"-separated, a header row with the
    /// field names, UTF-8), which the CSV import reads back.
    /// </summary>
    public class CSVExportView : XtraForm
    {
        public CSVExportView()
        {
            Text = "CSV Export";
            Shown += CSVExportView_Shown;
        }

        private void CSVExportView_Shown(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV (*.csv)|*.csv";
                dialog.FileName = "contacts.csv";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Export(dialog.FileName);
                    XtraMessageBox.Show(this, Resources.Strings.IMPORT_SUC, Text);
                }
            }
            Close();
        }

        private static void Export(string path)
        {
            // Indexers and properties that cannot be both read and written are dropped; the same
            // array drives the header and every row, so the columns stay aligned.
            PropertyInfo[] fields = typeof(FolderContactItem).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                    && (p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(bool)))
                .ToArray();
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(";", fields.Select(f => Quote(f.Name))));
            foreach (FolderContactItem contact in App.Instance.GetContactsReadable())
            {
                // Convert.ToString formats DateTime and bool values with the current culture.
                csv.AppendLine(string.Join(";", fields.Select(f => Quote(Convert.ToString(f.GetValue(contact, null))))));
            }
            File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
        }

        private static string Quote(string value)
        {
            // Every field is quoted and inner quotes are doubled, so a value holding ';', a quote
            // or a line break stays one field: a"b becomes "a""b", and null becomes "".
            return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
        }
    }
}
