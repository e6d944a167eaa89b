using System.ComponentModel;

namespace Gartarel.Views
{
    /// <summary>
    /// This is the class which represents a csv field column respectively the match between a GartarelField and the corresponding column (only necessary for the CSV import function)
    /// </summary>
    public class CSVField : INotifyPropertyChanged
    {
        private bool importField;
        private GartarelField assignedField;

        public CSVField() { }

        /// <summary>
        /// An event fired by itself if a bound property is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public bool ImportField {
            get
            {
                return this.importField;
            }
            set
            {
                // An unchanged value returns early, so bindings get no redundant notification.
                if (this.importField == value)
                    return;

                this.importField = value;

                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ImportField"));
                }
            }
        }
        /// <summary>
        /// These auto-properties, like ColumnIndex, raise no PropertyChanged, so bound views miss
        /// later changes to them.
        /// </summary>
        public string FieldName { get; set; }
        public string FieldContentExample { get; set; }

        public GartarelField AssignedField
        {
            get
            {
                return this.assignedField;
            }
            set
            {
                if (this.assignedField == value)
                    return;

                this.assignedField = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("AssignedField"));
                }
                // A non-null field also marks the column for import, so the ImportField
                // notification fires after the AssignedField one. Setting null leaves ImportField
                // as it was.
                if (this.assignedField != null)
                    this.ImportField = true;
            }
        }

        public int ColumnIndex { get; set; }
    }
}
