/*
 * Prepares a CSV import: the user picks a file, the item type, separator, qualifier and whether
 * the first row holds column names, then maps each member of the chosen item type to a file
 * column. Load fills the list of saved setting names and the defaults. Every change of file (via
 * the button), type, separator, qualifier or header checkbox calls UpdateView, which rebuilds the
 * grid from the type's member names and the file's first line, preselecting any remembered
 * mappings. Picking a saved setting pushes it into the controls through SetDataImportCsvSettings,
 * and DataImportCsvSetting reads the controls back into a settings object for saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Gartarel.Resources;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Dialogs
{
    public partial class ImportPrepGenericCsv : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Mappings waiting to be shown, keyed by member name; UpdateView only reads them and
        /// applies a value only if it is still one of the current choices. The ColumnMappings
        /// getter reads the grid instead, so the two can differ.
        /// </summary>
        OrderedDictionary columnMappings = new OrderedDictionary();
        /// <summary>
        /// Attached to the file button: cleared when a file is picked or the path is edited, and
        /// set with the exception message when the file cannot be read.
        /// </summary>
        ErrorProvider epFile = new ErrorProvider();
        /// <summary>
        /// Set once settings have been applied; DisplayDefaultValues then still refills the setting
        /// names but no longer overwrites the type, separator and qualifier with defaults.
        /// </summary>
        private bool formValuesSet = false;

        public ImportPrepGenericCsv()
        {
            InitializeComponent();
        }

        private void DisplayDefaultValues()
        {
            try
            {
                // The name list is rebuilt on every call, so repeated loads add no duplicates.
                comboBoxSettingsName.Items.Clear();


                foreach (string setting in Model.Instance.GetCustomImportSettings(Controller.dataBasedir))
                {
                    comboBoxSettingsName.Items.Add(setting);

                }

                if (formValuesSet)
                    return;

                // Each assignment fires its SelectedIndexChanged handler, so UpdateView runs here
                // with whatever file name is already set.
                comboBoxImportType.SelectedIndex = 0;
                comboBoxSeparator.SelectedIndex = 0;
                comboBoxTextQualifier.Text = "\"";

            }
            catch (Exception ex)
            { Debug.WriteLogLine(ex); }
        }

        private void ImportPrepGenericCsv_Load(object sender, EventArgs e)
        {
            DisplayDefaultValues();
        }

        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            epFile.SetError(buttonSelectFile, "");

            // The dialog opens on the current path, and its filter offers both .CSV and .TXT
            // files.
            OpenFileDialog f = new OpenFileDialog();
            f.FileName = FileName;
            f.Filter = Strings.CSV_FILES + "(*.CSV;*.TXT)|*.CSV;*.TXT;";
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.FileName = f.FileName;
                // Setting FileName only changes the text box, whose TextChanged handler does not
                // rebuild the grid, so the rebuild is called here.
                UpdateView();
            }

        }

        private void textBoxImportFile_TextChanged(object sender, EventArgs e)
        {
            epFile.SetError(buttonSelectFile, "");
        }

        private void comboBoxSettingsName_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Looked up by the displayed name; a null result leaves the form as it is.
            DataImportCsvSettings setting = Model.Instance.LoadDataImportCsvSetting(comboBoxSettingsName.Text, Controller.dataBasedir);

            if (setting != null)
                SetDataImportCsvSettings(setting);


        }



        private void comboBoxImportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void buttonSaveSettings_Click(object sender, EventArgs e)
        {



            // Saves a fresh snapshot of the current controls under the name typed or selected in
            // the settings combo box.
            Model.Instance.SaveCustomDataImportCsvSettings(this.DataImportCsvSetting, Controller.dataBasedir);
        }
        #region PUBLIC METHODS

        public void UpdateView()
        {
            try
            {
                // Rows are cleared first, so for an unknown type, no file or an unreadable file
                // the grid stays empty.
                dataGridViewColumnMapping.Rows.Clear();

                System.Collections.Generic.List<string> names = null;

                if (ImportType == InfoItem.InfoItemTypes.Appointment)
                    names = EvbeBex.ModelClasses.Appointment.MemberNames;

                else if (ImportType == InfoItem.InfoItemTypes.Contact)
                    names = EvbeBex.ModelClasses.Contact.GetMemberNames(true, true);

                else if (ImportType == InfoItem.InfoItemTypes.Todo)
                    names = EvbeBex.ModelClasses.Todo.MemberNames;

                if (null == names)
                    return;

                string[] columnNames = GetCsvFileColumnNames();

                if (columnNames == null)
                    return;

                List<string> csvList = new List<string>();
                // A list copy of the choices, used only for the Contains check below.
                csvList.AddRange(columnNames);
                ((DataGridViewComboBoxColumn)dataGridViewColumnMapping.Columns[1]).DataSource = columnNames;


                // Adds one row per member name at once; the loop fills them in the same order
                // through the count index.
                dataGridViewColumnMapping.Rows.Add(names.Count);
                int count = 0;



                foreach (string name in names)
                {
                    dataGridViewColumnMapping.Rows[count].Cells[0].Value = name;

                    if (columnMappings.Contains(name))
                    {
                        string value = (string)columnMappings[name];

                        // Only exact matches are preselected: a saved "Name [0]" applies only if
                        // the file's first field is still "Name" under the current separator,
                        // qualifier and header setting; otherwise the cell stays empty.
                        if (csvList.Contains(value))
                            ((DataGridViewComboBoxCell)dataGridViewColumnMapping.Rows[count].Cells[1]).Value = value;
                    }

                    count++;

                }


            }
            catch (Exception ex)
            { Debug.WriteLogLine(ex); }
        }

        public void SetDataImportCsvSettings(DataImportCsvSettings setting)
        {
            try
            {
                if (setting == null)
                    return;

                // Anything other than comma or semicolon selects the third entry, which
                // SplitString reads back as a tab.
                if (setting.separator == ",")
                    comboBoxSeparator.SelectedIndex = 0;
                else if (setting.separator == ";")
                    comboBoxSeparator.SelectedIndex = 1;
                else
                    comboBoxSeparator.SelectedIndex = 2;

                // Mappings must be stored before the type is set, because changing the type index
                // fires UpdateView, which reads them.
                this.ColumnMappings = setting.columnMappings;
                this.ImportType = setting.importType;
                this.FileName = setting.fileName;

                this.FirstRowColumnNames = setting.firstRowContainsColumnNames;
                this.Qualifier = setting.qualifier;

                this.SettingsName = setting.settingName;


                formValuesSet = true;

                // Earlier setters may already have rebuilt the grid with a partly updated form;
                // this final rebuild uses all the loaded values.
                UpdateView();


            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }

        }
        #endregion
        #region PUBLIC PROPERTIES

        public string FileName
        {
            get { return textBoxImportFile.Text; }
            set { textBoxImportFile.Text = value; }
        }

        public string SettingsName
        {
            get { return comboBoxSettingsName.Text; }
            set { comboBoxSettingsName.Text = value; }
        }
        /// <summary>
        /// The combo's index is cast straight to the enum and back, so the item order in the
        /// resources must match the enum numbering.
        /// </summary>
        public InfoItem.InfoItemTypes ImportType
        {
            get
            {

                return (InfoItem.InfoItemTypes)comboBoxImportType.SelectedIndex;
            }
            set
            { comboBoxImportType.SelectedIndex = (int)value; }
        }

        public OrderedDictionary ColumnMappings
        {
            get
            {
                // Built anew on each read from the grid rows: key is the member name, value is the
                // chosen "name [index]" string, or null where nothing was chosen. A duplicate
                // member name would make Add throw.
                OrderedDictionary dic = new OrderedDictionary();

                foreach (DataGridViewRow row in dataGridViewColumnMapping.Rows)
                {
                    dic.Add((string)row.Cells[0].Value, (string)row.Cells[1].Value);
                }

                return dic;
            }
            // Only stores the dictionary; the grid shows it after the next UpdateView.
            set
            { columnMappings = value; }
        }

        public bool FirstRowColumnNames
        {
            get { return checkBoxFirstRowColumnNames.Checked; }
            set { checkBoxFirstRowColumnNames.Checked = value; }
        }

        public string Qualifier
        {
            // The combo box is editable, so any other typed text is returned as the qualifier as
            // it stands.
            get
            {
                //Speciall case, no qualifier
                if (comboBoxTextQualifier.SelectedIndex == 2)
                    return "";

                return comboBoxTextQualifier.Text;
            }
            set
            {
                comboBoxTextQualifier.Text = value;
            }
        }
        public string SplitString
        {
            // Index 0 gives a comma and 1 a semicolon; every other index, including -1 for no
            // selection, gives a tab.
            get
            {
                //Comma
                if (comboBoxSeparator.SelectedIndex == 0)
                    return ",";
                else if (comboBoxSeparator.SelectedIndex == 1)
                    return ";";

                //Tab
                else
                    return "\t";
            }
        }

        public DataImportCsvSettings DataImportCsvSetting
        {
            get
            {
                try
                {
                    // A new object is built on each read; any exception is logged and null is
                    // returned.
                    DataImportCsvSettings result = new DataImportCsvSettings(this.SettingsName);

                    result.columnMappings = this.ColumnMappings;
                    result.fileName = this.FileName;
                    result.firstRowContainsColumnNames = this.FirstRowColumnNames;
                    result.importType = this.ImportType;
                    result.separator = this.SplitString;
                    result.qualifier = this.Qualifier;

                    return result;

                }
                catch (Exception ex)
                {
                    Debug.WriteLogLine(ex);
                    return null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Separator, qualifier and header setting all change how the first line is split and
        /// labelled, so the choices and preselections must be rebuilt.
        /// </summary>
        private void comboBoxSeparator_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void comboBoxTextQualifier_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        private void checkBoxFirstRowColumnNames_CheckedChanged(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// The choices of the mapping column, each "name [index]" as the import reads them back: "don't use" [-1]
        /// first, then one per field of the file's first line, split as EvbeBex's CSV import splits it (qualifiers
        /// kept, as the saved settings hold them); without a header row the columns are numbered. No file gives
        /// null; a file that cannot be read gives null and marks the file button with the reason.
        /// </summary>
        private string[] GetCsvFileColumnNames()
        {
            if (String.IsNullOrEmpty(FileName))
                return null;
            try
            {
                string firstLine;
                // Only the first line is read, using the system's default encoding; the reader is
                // closed before splitting. An empty file gives a null line and so no choices.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(FileName, System.Text.Encoding.Default))
                    firstLine = reader.ReadLine();
                if (firstLine == null)
                    return null;

                string[] fields = new DataImport().SplitWithQualifier(firstLine, SplitString, Qualifier, true);
                // One slot more than the fields for the do-not-use entry: a first line
                // "Name,Phone" with the header box checked gives the do-not-use text with " [-1]",
                // then "Name [0]" and "Phone [1]"; unchecked, the last two become the default
                // header text followed by " 1 [0]" and " 2 [1]".
                string[] result = new string[fields.Length + 1];
                result[0] = Strings.CSV_IMPORT_DONOTUSE + " [-1]";
                for (int i = 0; i < fields.Length; i++)
                    result[i + 1] = (FirstRowColumnNames ? fields[i] : Strings.DefaultCSVColHeader + " " + (i + 1)) + " [" + i + "]";
                return result;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                epFile.SetError(buttonSelectFile, ex.Message);
                return null;
            }
        }
    }
}
