/*
 * Runs a four-page wizard that reads a delimited text file, previews it, lets the user map its
 * columns onto the properties or custom fields of appointments, contacts, tasks or notes, and then
 * creates those items in a chosen folder. ImportToPreview parses the whole file whenever a parser
 * option changes or the preview page is entered. It fills csvData with every row as strings and
 * csvFields with one mapping entry per kept column, and CreateGartarelFields supplies the
 * selectable targets and preassigns them by name. On finish, a BackgroundWorker turns each row
 * into an item through SetItemValues, bulk-saves the items and then saves the custom values. It
 * reports progress to the UI thread, and the form closes only when the import succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BLL;
using System.Globalization;
using LumenWorks.Framework.IO.Csv;
using System.IO;
using DevExpress.XtraWizard;
using System.Data.OleDb;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using System.Reflection;
using BLL.Trace;
using Gartarel.LowLevelTools;

namespace Gartarel.Views
{
    public partial class CSVImportView3 : DevExpress.XtraEditors.XtraForm
    {
        #region Input

        /// <summary>
        /// Full path of the chosen file. It stays empty until the open dialog returns OK, and
        /// CheckPage1 keeps Next disabled while it is empty or missing on disk.
        /// </summary>
        string inputFile = "";
        /// <summary>
        /// Delimiter detection runs only on the first preview of this form. After that the
        /// delimiter box keeps whatever is selected, even if another file is chosen.
        /// </summary>
        bool isFirstImport = true;

        /// <summary>
        /// Rebuilt on every preview and bound to the field-assignment grid. Each entry keeps its
        /// original column index, so skipped columns don't shift the mapping.
        /// </summary>
        BindingList<CSVField> csvFields;
        /// <summary>
        /// Holds every parsed record as string cells. It feeds the preview grid, sets the progress
        /// maximum and supplies the rows the worker turns into items.
        /// </summary>
        DataTable csvData;
        /// <summary>
        /// Maps lower-cased category names to categories. It is refilled at the start of each
        /// import run and extended as new categories are created, so a name that appears in several
        /// rows is created only once.
        /// </summary>
        Dictionary<string, Category> catLookup;

        /// <summary>
        /// Wizard command button info captured in CustomizeCommandButtons. It is null until that
        /// event fires, which is why every use is null-checked.
        /// </summary>
        ButtonInfo finishButton;
        ButtonInfo cancelButton;

        /// <summary>
        /// Signalled by the worker when it stops on cancellation; the cancel button handler waits
        /// on it.
        /// </summary>
        System.Threading.AutoResetEvent resetEvent = new System.Threading.AutoResetEvent(false);

        public CSVImportView3()
        {
            InitializeComponent();

            // Add all available date and time formats (windows culture settings + auto) to the date picker
            CultureInfo[] CInfo = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
            // One short date plus short time pattern is collected per installed culture, and
            // duplicates are dropped because many cultures share the same pattern.
            var dateTimeStringSet = new List<string>();
            foreach (var info in CInfo)
            {
                var dateTimeString = info.DateTimeFormat.ShortDatePattern + " " + info.DateTimeFormat.ShortTimePattern;
                if (!dateTimeStringSet.Contains(dateTimeString)) dateTimeStringSet.Add(dateTimeString);
            }
            // "Auto" is inserted first, so index 0 means automatic parsing in
            // GetDateTimeFromString. Any other index uses the box text as an exact pattern.
            comboBoxEditDateTimeFormat.Properties.Items.Add("Auto");
            comboBoxEditDateTimeFormat.Properties.Items.AddRange(dateTimeStringSet);
            comboBoxEditDateTimeFormat.Text = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            // Selecting index 0 replaces the text set just above, so the box opens on "Auto".
            comboBoxEditDateTimeFormat.SelectedIndex = 0;

            // Next starts disabled because no type or file has been chosen yet.
            CheckPage1();
        }

        private void comboBoxEditType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                CheckPage1();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }

        private void simpleButtonChooseFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the file name is shown, in quotes; the full path goes to inputFile for
                    // reading.
                    labelControlFileName.Text = "\"" + Path.GetFileName(openFileDialog1.FileName) + "\"";
                    inputFile = openFileDialog1.FileName;
                    CheckPage1();
                }
            }

            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }

        void CheckPage1()
        {
            // Next is allowed only when an import type is chosen and the file exists. Each call
            // rechecks File.Exists, so a file deleted after choosing it blocks the page on the
            // next check.
            welcomeWizardPage1.AllowNext = comboBoxEditType.SelectedIndex >= 0 && !string.IsNullOrEmpty(inputFile) && File.Exists(inputFile);
        }

        void CheckPagePreview()
        {
            // The assignment page needs at least one data row. A file holding only a header line
            // yields zero rows and keeps Next disabled.
            wizardPagePreview.AllowNext = dataGridView1.RowCount > 0;
        }

        void CheckImport()
        {
            // Finish is shown only once a target folder is selected, because the worker casts that
            // selection to a Folder and uses its OidString for every item.
            if (finishButton != null) // For some reason the complete button is not initialized when selecting 
                finishButton.Visible = lookUpEditTargetFolder.EditValue != null; // the complete page. Maybe bug?

        }

        private void checkEditFirstLineIsHeader_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ImportToPreview();
            }
            catch (IOException ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }

        /// <summary>
        /// Shared by the delimiter, quote, escape, comment, encoding and date format boxes, so
        /// changing any of these options re-parses the whole file.
        /// </summary>
        private void comboBoxEditDelimiter_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ImportToPreview();
            }
            catch (IOException ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }

        void ImportToPreview()
        {
            // The old preview is unbound and the counter reset first, so a failed parse leaves an
            // empty grid rather than stale rows.
            dataGridView1.DataSource = null;
            labelControlPreviewCount.Text = string.Format(labelControlPreviewCount.Tag.ToString(), 0);

            labelControlReading.Visible = true;
            labelControlPreviewCount.Visible = false;
            // Lets the "reading" label paint before the synchronous read and parse block the UI
            // thread.
            Application.DoEvents();
            try
            {
                // Index 0, and any index not listed, falls back to Encoding.Default. Indexes 1 to
                // 5 select the encodings below in that order.
                Encoding encoding = Encoding.Default;
                if (comboBoxEditEncoding.SelectedIndex == 1)
                    encoding = Encoding.ASCII;
                else if (comboBoxEditEncoding.SelectedIndex == 2)
                    encoding = Encoding.Unicode;
                else if (comboBoxEditEncoding.SelectedIndex == 3)
                    encoding = Encoding.UTF7;
                else if (comboBoxEditEncoding.SelectedIndex == 4)
                    encoding = Encoding.UTF8;
                else if (comboBoxEditEncoding.SelectedIndex == 5)
                    encoding = Encoding.UTF32;

                // The whole file is read into memory once and parsed from a StringReader, so the
                // file's size bounds memory use.
                var inputFileContent = File.ReadAllText(inputFile, encoding);
                if (isFirstImport)
                {
                    // The flag is cleared before the delimiter box changes, because that change
                    // can raise TextChanged and call this method again. The nested call then skips
                    // detection.
                    isFirstImport = false;
                    // Picks the delimiter by counting tabs, commas and semicolons over the whole
                    // text; ties go to tab first, then comma. Example: 40 tabs, 40 commas and 5
                    // semicolons give maxCount 40, which equals tabCount, so index 2 is selected.
                    var tabCount = inputFileContent.Count(c => c == '\t');
                    var commaCount = inputFileContent.Count(c => c == ',');
                    var semiCount = inputFileContent.Count(c => c == ';');
                    int maxCount = Math.Max(Math.Max(tabCount, commaCount), semiCount);
                    if (maxCount == tabCount)
                        comboBoxEditDelimiter.SelectedIndex = 2;
                    else if (maxCount == commaCount)
                        comboBoxEditDelimiter.SelectedIndex = 1;
                    else if (maxCount == semiCount)
                        comboBoxEditDelimiter.SelectedIndex = 0;
                }

                // Only the first character of each option box is used, and a delimiter text
                // starting with 'T' becomes a tab character. Empty boxes fall back to the defaults
                // set here, with '\0' for the comment character.
                char delimiter = ';';
                if (comboBoxEditDelimiter.Text.Length > 0)
                    delimiter = comboBoxEditDelimiter.Text[0];
                if (delimiter == 'T') delimiter = '\t';

                char quote = ' ';
                if (comboBoxEditQuote.Text.Length > 0) quote = comboBoxEditQuote.Text[0];
                
                char scape = '"';
                if (comboBoxEditScape.Text.Length > 0) scape = comboBoxEditScape.Text[0];

                char comment = '\0';
                if (comboBoxEditComment.Text.Length > 0) comment = comboBoxEditComment.Text[0];

                csvFields = new BindingList<CSVField>();
                // The cached reader keeps the records it has read. This lets the example loop
                // below index earlier records as cCsv[l, i] after the reading loop has finished.
                using (CachedCsvReader cCsv = new CachedCsvReader(new StringReader(inputFileContent), checkEditFirstLineIsHeader.Checked, delimiter, quote, scape, comment, ValueTrimmingOptions.None))
                {
                    // Malformed records raise ParseError instead of throwing. csv_ParseError then
                    // skips to the next line, so bad lines are left out of both the preview and
                    // the import.
                    cCsv.DefaultParseErrorAction = ParseErrorAction.RaiseEvent;
                    cCsv.ParseError += new EventHandler<ParseErrorEventArgs>(csv_ParseError);
                    cCsv.DefaultHeaderName = Resources.Strings.DefaultCSVColHeader;

                    var headers = cCsv.GetFieldHeaders();

                    // First read the whole csv-file to a datatable:
                    csvData = new DataTable();

                    // All data table columns are strings. Without a header line they take the
                    // reader's default header name plus a 1-based number, such as "<default> 1"
                    // and "<default> 2".
                    if (cCsv.HasHeaders)
                    {
                        foreach (var header in headers)
                            csvData.Columns.Add(header, typeof(string));
                    }
                    else
                    {
                        for (int i = 0; i < cCsv.FieldCount; i++)
                            csvData.Columns.Add(cCsv.DefaultHeaderName + " " + (i + 1), typeof(string));
                    }

                    // FieldCount is read once and used for every record, so each row gets exactly
                    // that many cells.
                    int fieldCount = cCsv.FieldCount;
                    while (cCsv.ReadNextRecord())
                    {
                        var r = csvData.NewRow();
                        for (int i = 0; i < fieldCount; i++)
                            r[i] = cCsv[i];
                        csvData.Rows.Add(r);
                    }

                    // When "first line is header" is checked, the header line is not a row here,
                    // which matches the label's format text.
                    int c = csvData.Rows.Count;
                    labelControlPreviewCount.Text = string.Format(labelControlPreviewCount.Tag.ToString(), c);
                    // Mapping entries and target fields are built only when there is data.
                    // Otherwise csvFields stays empty and the assignment grid shows no rows.
                    if (c > 0)
                    {
                        dataGridView1.DataSource = csvData;

                        // Then iterate over all columns:
                        for (int i = 0; i < cCsv.FieldCount; i++)
                        {
                            var f = new CSVField();

                            // Header names are used when the reader returns enough of them.
                            // Otherwise the column gets the same generated name as its data table
                            // column.
                            if (headers.Length > i)
                                f.FieldName = headers[i];
                            else
                                f.FieldName = cCsv.DefaultHeaderName + " " + (i + 1);

                            // Columns whose names end in a space plus one of the metadata suffixes
                            // get no mapping entry. Their index is still used up, so the
                            // ColumnIndex of later columns stays aligned with the data table.
                            if (f.FieldName.EndsWith(" " + Resources.Strings.FIELD_COMMENT) || f.FieldName.EndsWith(" " + Resources.Strings.FIELD_NAME) ||
                                f.FieldName.EndsWith(" " + Resources.Strings.FIELD_ROWS) || f.FieldName.EndsWith(" " + Resources.Strings.FIELD_TYPE))
                                continue; // This is a (meta) info column, lets skip it!

                            // A value suffix is cut off together with its leading space, so the
                            // remaining name can match a target field by name in
                            // CreateGartarelFields.
                            if (f.FieldName.EndsWith(" " + Resources.Strings.FIELD_VALUE))
                                f.FieldName = f.FieldName.Substring(0, f.FieldName.Length - Resources.Strings.FIELD_VALUE.Length - 1);

                            // Read first (NonEmpty(!)) 3 lines:
                            int c_nonEmpty = 0;
                            // Collects up to three non-empty sample values for the grid's preview
                            // row. Example: a column holding "", "a", "b", "", "c", "d" builds "a,
                            // b, c, ", and the trailing separator is then cut to give "a, b, c".
                            for (int l = 0; l < c; l++)
                                if (csvData.Rows[l][i] + "" != "")
                                {
                                    f.FieldContentExample += cCsv[l, i] + ", ";
                                    c_nonEmpty++;
                                    if (c_nonEmpty >= 3) break;
                                }

                            // The null check covers columns with no non-empty value, whose example
                            // is never set.
                            if (f.FieldContentExample != null && f.FieldContentExample.EndsWith(", "))
                                f.FieldContentExample = f.FieldContentExample.Substring(0, f.FieldContentExample.Length - 2);

                            // ColumnIndex is the column's position in csvData, which SetItemValues
                            // reads as row[ColumnIndex].
                            f.ColumnIndex = i;
                            csvFields.Add(f);
                        }

                        // Runs only after csvFields is complete, because preassignment walks every
                        // entry.
                        CreateGartarelFields();
                    }
                    gridControlFields.DataSource = csvFields;

                    CheckPagePreview();
                }
                // The folder picker on the completion page is refilled on every preview. Changing
                // the import type on the first page and returning here therefore lists that type's
                // folders.
                IEnumerable<Folder> targetFolders = null;

                switch (ImportTargetFolderType)
                {
                    case FolderTypes.Appointment:
                        targetFolders = App.Instance.GetApptFoldersWithCreateRights();
                        break;
                    case FolderTypes.Task:
                        targetFolders = App.Instance.GetTaskFoldersWithCreateRight();
                        break;
                    case FolderTypes.Note:
                        targetFolders = App.Instance.GetNoteFoldersWithCreateRight();
                        break;
                    case FolderTypes.Contact:
                        targetFolders = App.Instance.GetContactFoldersWithCreateRight();
                        break;
                }
                lookUpEditTargetFolder.Properties.DataSource = new List<Folder>(targetFolders);

            }
            finally
            {
                // Runs even when reading or parsing throws, so the "reading" label never stays
                // visible.
                labelControlReading.Visible = false;
                labelControlPreviewCount.Visible = true;
            }
        }

        /// <summary>
        /// Fills the assign fields grid 
        /// </summary>
        private void CreateGartarelFields()
        {
            // Each built-in target pairs a PropertyInfo, looked up by nameof so a missing member
            // fails to compile, with a localized label. That label is both shown in the dropdown
            // and compared against CSV column names.
            List<GartarelField> fields = new List<GartarelField>();

            if (ImportTargetFolderType == FolderTypes.Contact)
            {
                Type t = typeof(FolderContactItem);
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Birthday)), Resources.Strings.BIRTHDAY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessAddressCity)), Resources.Strings.BUSINESS_ADDRESS_CITY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessAddressCountry)), Resources.Strings.BUSINESS_ADDRESS_COUNTRY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessAddressPostalCode)), Resources.Strings.BUSINESS_ADDRESS_PLZ));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessAddressPostOfficeBox)), Resources.Strings.BUSINESS_ADDRESS_POSTBOX));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessAddressState)), Resources.Strings.BUSINESS_ADDRESS_STATE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessAddressStreet)), Resources.Strings.BUSINESS_ADDRESS_STREET));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessFax)), Resources.Strings.BUSINESS_FAX));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessMobilePhone)), Resources.Strings.BUSINESS_MOBILE_PHONE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessPhone)), Resources.Strings.BUSINESS_PHONE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.BusinessPhone2)), Resources.Strings.BUSINESS_PHONE2));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.CarPhone)), Resources.Strings.CAR_PHONE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.CategoryIDsCSV)), Resources.Strings.CSV_CATEGORYNAMESCSV));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.CompanyName)), Resources.Strings.COMPANY_NAME));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Department)), Resources.Strings.DEPARTMENT));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Description)), Resources.Strings.DESCRIPTION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Email1Address)), Resources.Strings.EMAIL_ADDRESS_1));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Email2Address)), Resources.Strings.EMAIL_ADDRESS_2));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Email3Address)), Resources.Strings.EMAIL_ADDRESS_3));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Firstname)), Resources.Strings.FIRSTNAME));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.GenderString)), Resources.Strings.GENDER));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeAddressCity)), Resources.Strings.HOME_ADDRESS_CITY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeAddressCountry)), Resources.Strings.HOME_ADDRESS_COUNTRY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeAddressPostalCode)), Resources.Strings.HOME_ADDRESS_PLZ));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeAddressState)), Resources.Strings.HOME_ADDRESS_STATE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeAddressStreet)), Resources.Strings.HOME_ADDRESS_STREET));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeFax)), Resources.Strings.HOME_FAX));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomeMobilePhone)), Resources.Strings.HOME_MOBILE_PHONE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomePhone)), Resources.Strings.HOME_PHONE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.HomePhone2)), Resources.Strings.HOME_PHONE2));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.JobTitle)), Resources.Strings.JOB_TITLE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Language)), Resources.Strings.LANGUAGE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Lastname)), Resources.Strings.LASTNAME));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Pager)), Resources.Strings.PAGER));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Salutation)), Resources.Strings.SALUTATION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Skype)), Resources.Strings.SKYPE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.Title)), Resources.Strings.TITLE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderContactItem.WebPage)), Resources.Strings.WEBPAGE));
            }
            else if (ImportTargetFolderType == FolderTypes.Appointment)
            {
                Type t = typeof(FolderApptItem);
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.AllDay)), Resources.Strings.ALL_DAY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.Start)), Resources.Strings.START));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.End)), Resources.Strings.END));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.Subject)), Resources.Strings.SUBJECT));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.Description)), Resources.Strings.DESCRIPTION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.Location)), Resources.Strings.LOCATION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderApptItem.CategoryIDsCSV)), Resources.Strings.CSV_CATEGORYNAMESCSV));
            }
            else if (ImportTargetFolderType == FolderTypes.Task)
            {
                Type t = typeof(FolderTaskItem);
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Subject)), Resources.Strings.SUBJECT));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Description)), Resources.Strings.DESCRIPTION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Location)), Resources.Strings.LOCATION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Deadline)), Resources.Strings.DEADLINE));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Finished)), Resources.Strings.FINISHED));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Priority)), Resources.Strings.PRIORITY));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.Progress)), Resources.Strings.PROGRESS));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderTaskItem.CategoryIDsCSV)), Resources.Strings.CSV_CATEGORYNAMESCSV));
            }
            else if (ImportTargetFolderType == FolderTypes.Note)
            {
                Type t = typeof(FolderTaskItem);
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderNoteItem.Description)), Resources.Strings.DESCRIPTION));
                fields.Add(new GartarelField(t.GetProperty(nameof(FolderNoteItem.CategoryIDsCSV)), Resources.Strings.CSV_CATEGORYNAMESCSV));
            }

            // Now add custom fields
            var customFields = App.Instance.GetCustomFields(ImportTargetFolderType);
            // Custom fields get a null property. SetItemValues checks CustomField before it
            // touches Property, so that null is never dereferenced.
            foreach (var customField in customFields)
            {
                var p = new GartarelField(null, customField.FieldName);
                p.CustomField = customField;
                fields.Add(p);

            }

            // Preassign the fields whose name matches a csv column
            foreach (var field in csvFields)
            {
                // Preassignment compares display names without regard to case and takes the first
                // match. Example: a column named "subject" matches a field labelled "Subject".
                foreach (var gartarelField in fields)
                    if (gartarelField.FieldDisplayName.ToLower() == field.FieldName.ToLower())
                    {
                        field.AssignedField = gartarelField;
                        break;
                    }
            }

            // The sorted copy only orders the dropdown; assignments refer to the same
            // GartarelField objects.
            var fieldsSorted = new List<GartarelField>(from f in fields orderby f.FieldDisplayName select f);
            repositoryItemLookUpEdit1.DataSource = fieldsSorted;
        }

        void csv_ParseError(object sender, ParseErrorEventArgs e)
        {
            // Makes the reader drop the faulty record and continue instead of failing the whole
            // parse.
            e.Action = ParseErrorAction.AdvanceToNextLine;
        }
        #endregion

        #region Import

        private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            try
            {
                // Only starts the background work; this returns before any item has been created.
                ImportToGartarel();
                e.Cancel = true; // We'll close in the RunWorkerCompleted event
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }
        private void ImportToGartarel()
        {
            // The page switches from choosing a folder to showing progress. Finish and cancel are
            // hidden so the running worker can't be started a second time, which RunWorkerAsync
            // would reject.
            labelControl15.Visible = false;
            labelControlDestinationFolder.Visible = false;
            lookUpEditTargetFolder.Visible = false;
            progressBarControl1.Visible = true;
            labelControlProgress.Visible = true;
            simpleButtonCancel.Visible = false;
            if (finishButton != null)
                finishButton.Visible = false;
            if (cancelButton != null)
                cancelButton.Visible = false;

            progressBarControl1.Properties.Minimum = 0;
            // One step per data row, matching the Index+1 positions that the progress handler
            // sets.
            progressBarControl1.Properties.Maximum = csvData.Rows.Count;
            progressBarControl1.Properties.Step = 1;

            backgroundWorkerImport.RunWorkerAsync();

        }

        private void wizardControl1_CancelClick(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Carries worker state to the UI thread through ReportProgress. Only State and Index are
        /// read by the progress handler.
        /// </summary>
        private class ProgressObject
        {
            public enum States
            {
                CreatingObjects,
                Committing
            }

            public States State { get; set; }
            public string UserMsg { get; set; }
            public double Percentage { get; set; }
            public int Index { get; set; }
        }
        /// <summary>
        /// Collects Gartarel Objects
        /// </summary>
        private void backgroundWorkerImport_DoWork(object sender, DoWorkEventArgs e)
        {
            // Counts processed rows and becomes ProgressObject.Index, so the first row reports 0.
            int colCounter = 0;
            // The lookup is keyed by lower-cased name and keeps the first category when two names
            // differ only by case.
            catLookup = new Dictionary<string, Category>();
            foreach (var c in App.Instance.GetCategories(ImportTargetFolderType == FolderTypes.Contact))
                if (!catLookup.ContainsKey(c.Name.ToLower()))
                    catLookup.Add(c.Name.ToLower(), c);

            // Read once; every created item is placed in this folder.
            var targetFolder = (Folder)lookUpEditTargetFolder.EditValue;

            var folderItems = new List<FolderItem>();
            var customValues = new List<CustomValue>();

            foreach (DataRow row in csvData.Rows)
            {
                // Cancellation is checked once per row, before the item is built. Returning
                // without setting e.Result makes RunWorkerCompleted show the cancelled message,
                // and nothing has been saved yet because saving starts after the loop.
                if (e.Cancel || backgroundWorkerImport.CancellationPending)
                {
                    // Releases the cancel button handler, which is waiting on resetEvent.
                    resetEvent.Set();
                    return;
                }

                if (ImportTargetFolderType == FolderTypes.Contact)
                {
                    // Each item type follows the same steps: create it through the factory and
                    // fill it from the row. Then copy the target folder id and the category OIDs
                    // written by SetItemValues into the desired ids.
                    var newFolderContactItem = ObjectFactory.CreateFolderContactItem();
                    SetItemValues(row, newFolderContactItem, ref customValues);
                    newFolderContactItem.DesiredFolderIds = targetFolder.OidString;
                    newFolderContactItem.DesiredCatIds = newFolderContactItem.CategoryIDsCSV;
                    folderItems.Add(newFolderContactItem);
                }
                else if (ImportTargetFolderType == FolderTypes.Appointment)
                {
                    var newFolderApptItem = ObjectFactory.CreateFolderApptItem();
                    newFolderApptItem.Status = 2;
                    SetItemValues(row, newFolderApptItem, ref customValues);
                    newFolderApptItem.DesiredFolderIds = targetFolder.OidString;
                    newFolderApptItem.DesiredCatIds = newFolderApptItem.CategoryIDsCSV;
                    folderItems.Add(newFolderApptItem);
                }
                else if (ImportTargetFolderType == FolderTypes.Task)
                {
                    var newFolderTaskItem = ObjectFactory.CreateFolderTaskItem();
                    SetItemValues(row, newFolderTaskItem, ref customValues);
                    newFolderTaskItem.DesiredFolderIds = targetFolder.OidString;
                    newFolderTaskItem.DesiredCatIds = newFolderTaskItem.CategoryIDsCSV;
                    folderItems.Add(newFolderTaskItem);
                }
                else if (ImportTargetFolderType == FolderTypes.Note)
                {
                    var newFolderNoteItem = ObjectFactory.CreateFolderNoteItem();
                    SetItemValues(row, newFolderNoteItem, ref customValues);
                    newFolderNoteItem.DesiredFolderIds = targetFolder.OidString;
                    newFolderNoteItem.DesiredCatIds = newFolderNoteItem.CategoryIDsCSV;
                    folderItems.Add(newFolderNoteItem);
                }
                var progressObject = new ProgressObject();
                progressObject.State = ProgressObject.States.CreatingObjects;
                progressObject.Index = colCounter;
                // Reported for every row; the handler itself limits how often it repaints.
                backgroundWorkerImport.ReportProgress(1, progressObject);
                colCounter++;
            }

            // Now add the objects in a bulk:
            if (ImportTargetFolderType == FolderTypes.Appointment)
                App.Instance.AddAppointmentsBulk(folderItems).Wait();
            else if (ImportTargetFolderType == FolderTypes.Contact)
                App.Instance.AddContactsBulk(folderItems).Wait();
            else if (ImportTargetFolderType == FolderTypes.Task)
                App.Instance.AddTasksBulk(folderItems).Wait();
            else if (ImportTargetFolderType == FolderTypes.Note)
                App.Instance.AddNotesBulk(folderItems).Wait();

            // Custom values are saved one at a time, and only after the bulk add has completed,
            // each save waited on in turn. Each value refers to its item through FolderItem.
            if (customValues.Any()) // if there are custom values ...
            {
                foreach (var customValue in customValues)
                {
                    App.Instance.AddCustomValue(customValue).Wait();
                }
            }

            // Sent after all saving has finished; the UI then shows the saving text.
            var progressObject2 = new ProgressObject();
            progressObject2.State = ProgressObject.States.Committing;
            backgroundWorkerImport.ReportProgress(1, progressObject2);
            // A non-null result is how RunWorkerCompleted tells success apart from cancellation.
            e.Result = true;
        }

        /// <summary>
        /// Fills one item from one row using the mappings in the assignment grid. Values are set
        /// through the assigned field's PropertyInfo, while custom-field values are collected into
        /// newCustomValues instead of being set on the item.
        /// </summary>
        private void SetItemValues(DataRow row, FolderItem folderItem, ref List<CustomValue> newCustomValues)
        {
            // Reads the grid's data source, which ImportToPreview binds to csvFields.
            foreach (var column in (BindingList<CSVField>)gridControlFields.DataSource)
            {
                // Columns left unchecked for import, or without an assigned field, are ignored.
                if (column.ImportField && column.AssignedField != null)
                {
                    // Concatenating with "" turns DBNull and null into an empty string. Empty
                    // cells are skipped, so the property keeps the value the factory gave it.
                    var val = row[column.ColumnIndex] + "";
                    if (!string.IsNullOrEmpty(val))
                    {
                        // Custom fields are tested first because their Property is null.
                        if (column.AssignedField.CustomField != null)
                        {
                            CustomValue newCustomValue = ObjectFactory.CreateCustomValue(column.AssignedField.CustomField);
                            newCustomValue.Value = val;
                            newCustomValue.FolderItem = folderItem;
                            newCustomValues.Add(newCustomValue);
                        }
                        else if (column.AssignedField.FieldDisplayName == Resources.Strings.CSV_CATEGORYNAMESCSV)
                        {
                            //Categories are comma or semicolon seperated
                            var catNames = val.Split(';', ',');
                            // Example: "Work;Home" gives two names. Each known name yields its
                            // category's OID, and each unknown one is created, saved and cached;
                            // the OIDs are then joined as "oid1;oid2". Names aren't trimmed, so
                            // "Work, Home" looks up " Home" with its leading space. Empty pieces
                            // from doubled separators are skipped.
                            List<string> catIdOids = new List<string>();
                            foreach (var cat in catNames)
                            {
                                if (string.IsNullOrEmpty(cat)) continue;
                                string oid = "";
                                if (catLookup.ContainsKey(cat.ToLower()))
                                    oid = catLookup[cat.ToLower()].OID.ToString();
                                else
                                {
                                    // First create the category if this has not been done earlier in this import suite

                                    Category newCategory = ObjectFactory.CreateCategory();
                                    newCategory.Name = cat;
                                    newCategory.FolderType = ImportTargetFolderType;
                                    // Saved synchronously on the worker thread so that the new OID
                                    // can be written into this row and reused by later rows
                                    // through catLookup.
                                    App.Instance.AddCategorie(newCategory).Wait();
                                    catLookup.Add(cat.ToLower(), newCategory);
                                    oid = newCategory.OID.ToString();
                                }

                                catIdOids.Add(oid);
                            }
                            var cats = string.Join(";", from x in catIdOids select x);
                            column.AssignedField.Property.SetValue(folderItem, cats, null);

                        }
                        else if (column.AssignedField.FieldDisplayName == Resources.Strings.PRIORITY)
                        {
                            int prio = 0;
                            // Priority is set only for whole numbers from 0 to 10; anything else
                            // leaves the default.
                            if (int.TryParse(val, out prio) && prio >= 0 && prio <= 10)
                                column.AssignedField.Property.SetValue(folderItem, prio, null);
                        }
                        else if (column.AssignedField.FieldDisplayName == Resources.Strings.PROGRESS)
                        {
                            int prog = 0;
                            // Progress accepts only whole numbers from 0 to 100; anything else
                            // leaves the default.
                            if (int.TryParse(val, out prog) && prog >= 0 && prog <= 100)
                                column.AssignedField.Property.SetValue(folderItem, prog, null);
                        }
                        else if (column.AssignedField.Property.PropertyType == typeof(Boolean))
                        {
                            Boolean boolean = false;
                            // The word checks ignore case, so "YES" counts as true. Any other
                            // non-empty text, such as "no" or "0", sets false explicitly.
                            if (val.ToLower() == "true" || val.ToLower() == "yes" || val.ToLower() == "ja" || val == "1" || val == "-1")
                                boolean = true;
                            column.AssignedField.Property.SetValue(folderItem, boolean, null);
                        }
                        else if (column.AssignedField.Property.PropertyType == typeof(DateTime))
                        {
                            DateTime time = GetDateTimeFromString(val);
                            // MinValue marks a failed parse, so an unparseable date leaves the
                            // property unchanged.
                            if (time != DateTime.MinValue)
                                column.AssignedField.Property.SetValue(folderItem, time, null);
                        }
                        else
                            column.AssignedField.Property.SetValue(folderItem, val, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue for any value that can't be parsed, which the caller treats as
        /// no value.
        /// </summary>
        DateTime GetDateTimeFromString(string date)
        {
            try
            {
                // Any index other than 0 treats the box text as an exact pattern.
                if (comboBoxEditDateTimeFormat.SelectedIndex != 0)
                {
                    var rawString = date;
                    // The value is cut to the pattern's length before parsing. Example: a
                    // 19-character value against a 16-character pattern is parsed from its first
                    // 16 characters only.
                    if (comboBoxEditDateTimeFormat.Text.Length < date.Length) // Needs to be shortened?
                        rawString = date.Substring(0, comboBoxEditDateTimeFormat.Text.Length);

                    // A null provider makes ParseExact use the current culture. A value that
                    // doesn't fit the pattern throws and ends in the catch below.
                    return DateTime.ParseExact(rawString, comboBoxEditDateTimeFormat.Text, null);
                }
                else
                {
                    Gartarel.LowLevelTools.DateTimeRoutines.DateTimeFormat format = DateTimeRoutines.DateTimeFormat.UK_DATE;
                    // Auto mode uses the UK_DATE format unless the current culture name is exactly
                    // "en-US", in which case it uses USA_DATE.
                    if (CultureInfo.CurrentCulture.ToString() == "en-US") format = DateTimeRoutines.DateTimeFormat.USA_DATE;

                    DateTime dt;
                    if (DateTimeRoutines.TryParseDateTime(date, format, out dt)) return dt;
                    return DateTime.MinValue;
                }

            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(), Tracer.MessageTypes.FATAL_ERROR); //return std. value
                return DateTime.MinValue;
            }
        }


        /// <summary>
        /// Runs on the UI thread, so it can touch the controls directly.
        /// </summary>
        private void backgroundWorkerImport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var po = e.UserState as ProgressObject;
            if (po.State == ProgressObject.States.CreatingObjects)
            {
                // Repaints only for rows whose index is a multiple of 20. The position shows a
                // 1-based count, so indexes 0, 20 and 40 display 1, 21 and 41 of the maximum.
                if (po.Index % 20 == 0) // refresh after 20 entries
                // Only call the time consuming Update()-method each X-th step!
                {
                    progressBarControl1.Position = po.Index + 1;
                    progressBarControl1.Update();
                   
                    labelControlProgress.Text = string.Format(Resources.Strings.CSV_CREATING_OBJECTS, po.Index + 1, progressBarControl1.Properties.Maximum);
                    labelControlProgress.Refresh();
                    return;
                }
            }
            else if (po.State == ProgressObject.States.Committing)
            {
                // Once saving has started, the worker is past its cancellation checks, so the
                // cancel button is hidden.
                simpleButtonCancel.Visible = false;
                labelControlProgress.Text = Resources.Strings.CSV_SAVING;
                labelControlProgress.Refresh();
            }

        }

        /// <summary>
        /// Handles three outcomes: an exception thrown in DoWork, a null result from a cancelled
        /// run, or success, which closes the form.
        /// </summary>
        private void backgroundWorkerImport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The buttons come back in every outcome, so after an error or cancellation the
                // user can finish again or leave.
                if (finishButton != null)
                    finishButton.Visible = true;
                if (cancelButton != null)
                    cancelButton.Visible = true;
                if (e.Error != null)
                {
                    labelControlProgress.Text = Resources.Strings.CSV_AN_ERROR + e.Error.Message;
                    progressBarControl1.Visible = false;
                    simpleButtonCancel.Visible = false;
                    Tracer.Instance.WriteLine(e.Error, e.Error.Message, Tracer.MessageTypes.FATAL_ERROR);
                }
                else if (e.Result == null)
                {
                    labelControlProgress.Text = Resources.Strings.CSV_CANCELLED;
                    progressBarControl1.Visible = false;
                    simpleButtonCancel.Visible = false;
                }
                else
                {
                    // The final position is set here because the throttled updates can stop up to
                    // 19 rows short of the maximum.
                    progressBarControl1.Position = csvData.Rows.Count;
                    labelControlProgress.Text = Resources.Strings.CSV_COMPLETE;
                    XtraMessageBox.Show(Resources.Strings.CSV_COMPLETE_SUCCESS);
                    Close();
                }

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }
        #endregion

        #region Analyze
        private void wizardControl1_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            try
            {
                if (e.Page == wizardPagePreview)
                {
                    try
                    {
                        // Entering the preview always re-parses, so a new file or import type
                        // chosen on the first page takes effect.
                        ImportToPreview();
                    }

                    catch (IOException guiEx)
                    {
                        XtraMessageBox.Show(guiEx.Message);
                    }
                    catch (Exception ex)
                    {
                        Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
                    }
                    CheckPagePreview();
                }
                else if (e.Page == completionWizardPage1)
                {
                    // Resets the page to folder selection; the progress controls stay hidden until
                    // an import starts.
                    labelControlDestinationFolder.Visible = true;
                    lookUpEditTargetFolder.Visible = true;
                    progressBarControl1.Visible = false;
                    labelControlProgress.Visible = false;
                    simpleButtonCancel.Visible = false;
                    CheckImport();
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            // Does nothing when no import is running. Otherwise it blocks the UI thread until the
            // worker reaches its next per-row check and sets resetEvent.
            if (backgroundWorkerImport.IsBusy)
            {
                backgroundWorkerImport.CancelAsync();
                resetEvent.WaitOne();
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Maps the type box's index onto a folder type. With no selection (index -1) the getter
        /// throws, and the calling event handlers catch and trace that.
        /// </summary>
        public FolderTypes ImportTargetFolderType
        {
            get
            {
                if (comboBoxEditType.SelectedIndex == 0)
                    return FolderTypes.Appointment;
                else if (comboBoxEditType.SelectedIndex == 1)
                    return FolderTypes.Contact;
                else if (comboBoxEditType.SelectedIndex == 2)
                    return FolderTypes.Task;
                else if (comboBoxEditType.SelectedIndex == 3)
                    return FolderTypes.Note;
                else
                    throw new Exception("Unknown import type");
            }
        }

        void lookUpEditTargetFolder_EditValueChanged(object sender, EventArgs e)
        {
            CheckImport();
        }

        /// <summary>
        /// Fires when the wizard lays out its command buttons. The captured ButtonInfo objects let
        /// the other methods hide or show Finish and Cancel.
        /// </summary>
        private void wizardControl1_CustomizeCommandButtons(object sender, CustomizeCommandButtonsEventArgs e)
        {
            //Copy the buttons to allow access
            finishButton = e.FinishButton;
            cancelButton = e.CancelButton;

            CheckImport(); //Check also here, because sometimes wizard state changed event is not fired
        }

        private void repositoryItemLookUpEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // Commits the chosen field to the bound CSVField right away, so the page-change check
            // sees it even if the user never leaves the cell.
            this.gridViewFields.PostEditor();
        }

        private void wizardControl1_SelectedPageChanging(object sender, WizardPageChangingEventArgs e)
        {
            try
            {
                // Only forward moves off the assignment page are checked; moving back is never
                // blocked.
                if (e.PrevPage == wizardPageAssignFields && e.Direction == Direction.Forward)
                {
                    // Example: with three columns checked for import, two of them unassigned, the
                    // message shows 2 and the user stays on the page.
                    var unassignedFields = from f in csvFields where f.AssignedField == null && f.ImportField == true select f;
                    if (unassignedFields.Any())
                    {
                        XtraMessageBox.Show(string.Format(Resources.Strings.CSV_UNASSIGNED_FIELDS, unassignedFields.Count()));
                        e.Cancel = true;
                    }
                }
            }

            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex, ex.Message, Tracer.MessageTypes.FATAL_ERROR);
            }
        }
        #endregion
    }
}
