/*
 * Shows one phone entry as a type drop-down plus a number box, and switches it between a read-only
 * view and an edit view. In the read-only view a label shows the type and the icons are hidden. In
 * the edit view a new icon or a delete icon is shown, depending on whether a number is present.
 * SetNumber fills both fields by mapping 1-based type ids onto the 0-based drop-down index, and
 * TypeOID maps them back. The isInEditMode flag is shared by every handler: new and delete clicks
 * and text dropped on the info label only act and raise events while it is set. Each edit of the
 * number is written back to a SimplePhoneNumber held in Tag.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using BLL.Trace;
using Tracer = BLL.Trace.Tracer;
using System.Drawing;
using BLL;

namespace UIControls
{
    /// <summary>
    /// This object is used for SimplePhoneNumber. Based on TextEdit control of DevExpress.
    /// </summary>
    public partial class PhoneNumberControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Starts false, so the handlers ignore input and SetNumber hides an empty control until
        /// SetInEditMode has been called.
        /// </summary>
        private bool isInEditMode;
        private Color origBackColor_Combo;
        private Color origBackColor_Text;

        public PhoneNumberControl()
        {
            InitializeComponent();
            origBackColor_Combo = comboBoxEditType.BackColor;
            // Read after InitializeComponent so the designer colour is kept; SetInEditMode
            // restores it after SetInReadOnlyMode has painted the box with the caller's colour.
            origBackColor_Text = textEditNum.BackColor;

            // Any culture whose name starts with "de" gets the German labels and every other
            // culture gets English. Both lists hold 11 entries in the same order, so an index
            // means the same type in either language and TypeOID runs from 1 to 11.
            if (Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
            {
                this.comboBoxEditType.Properties.Items.Add("Telefon Geschäftlich"); //0
                this.comboBoxEditType.Properties.Items.Add("Telefon Geschäftlich 2");//1
                this.comboBoxEditType.Properties.Items.Add("Telefon Geschäftlich Mobil");//2
                this.comboBoxEditType.Properties.Items.Add("Fax Geschäftlich");
                this.comboBoxEditType.Properties.Items.Add("Telefon Privat");
                this.comboBoxEditType.Properties.Items.Add("Telefon Privat 2");
                this.comboBoxEditType.Properties.Items.Add("Telefon Privat Mobil");
                this.comboBoxEditType.Properties.Items.Add("Fax Privat");
                this.comboBoxEditType.Properties.Items.Add("Autotelefon");
                this.comboBoxEditType.Properties.Items.Add("Pager");
                this.comboBoxEditType.Properties.Items.Add("Skype");
            }
            else
            {
                this.comboBoxEditType.Properties.Items.Add("Business Phone"); //0
                this.comboBoxEditType.Properties.Items.Add("Business Phone 2");//1
                this.comboBoxEditType.Properties.Items.Add("Business Mobile Phone");//2
                this.comboBoxEditType.Properties.Items.Add("Business Fax");
                this.comboBoxEditType.Properties.Items.Add("Home Phone");
                this.comboBoxEditType.Properties.Items.Add("Home Phone 2");
                this.comboBoxEditType.Properties.Items.Add("Home Mobile Phone");
                this.comboBoxEditType.Properties.Items.Add("Home Fax");
                this.comboBoxEditType.Properties.Items.Add("Car Phone");
                this.comboBoxEditType.Properties.Items.Add("Pager");
                this.comboBoxEditType.Properties.Items.Add("Skype");
            }

        }
    
        #region events

        public event EventHandler NewButtonClicked;
        public event EventHandler DeleteButtonClicked;
        public event EventHandler TextDroppedOverNew;

        #endregion

        #region properties

        public string Number
        {
            get
            {
                return textEditNum.Text;
            }
        }

        /// <summary>
        /// Returns the user readable name of the phone type
        /// </summary>
        public string TypeName
        {
            get
            {
                // SelectedIndex is -1 when nothing is chosen, and IsEmpty relies on the null
                // returned here.
                if (comboBoxEditType.SelectedIndex < 0)
                {
                    return null;
                }
                else
                {
                    return comboBoxEditType.Text;
                }
            }
        }

        /// <summary>
        /// Returns the type as Oid. Starts at 1, while SelectedIndex starts at 0
        /// </summary>
        public int TypeOID
        {
            get
            {
                // With nothing selected this yields 0; for example, index 4 ("Home Phone") gives
                // 5.
                return comboBoxEditType.SelectedIndex + 1; // careful: we start with 0 in the control, not with 1!!
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Empty only when no type is selected and the number is blank; a chosen type with
                // no number still counts as filled.
                if ((TypeName == null)
                    && (string.IsNullOrEmpty(Number)))
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Changes the setting if in editmode or not..
        /// </summary>
        /// <param name="c"></param>
        public void SetInReadOnlyMode(Color c)
        {

            comboBoxEditType.Visible = false;
            // The drop-down is replaced by a label holding its text plus a colon, for example
            // "Home Phone:".
            labelPhoneType.Text = comboBoxEditType.Text + ":";
            labelPhoneType.Visible = true;
            textEditNum.BackColor = c;
            textEditNum.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            textEditNum.Properties.ReadOnly = true;
            this.pictureBoxNew.Visible = false;
            this.pictureBoxDel.Visible = false;
            // Only hides the control; a non-empty control keeps whatever visibility it already
            // had.
            if (this.IsEmpty)
            {
                this.Visible = false;
            }
            isInEditMode = false;
        }

        public void SetInEditMode()
        {
            // The drop-down is hidden only when the number is empty and the type text begins with
            // "<".
            comboBoxEditType.Visible = (!string.IsNullOrEmpty(textEditNum.Text) || !comboBoxEditType.Text.StartsWith("<"));
            labelPhoneType.Visible = false;
            textEditNum.BackColor = origBackColor_Text;
            textEditNum.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            textEditNum.Properties.ReadOnly = false;
            // The new and delete icons are mutually exclusive and are decided by whether the
            // number box is empty.
            this.pictureBoxNew.Visible = textEditNum.Text == "";	// if the passed number is empty -> set as new
            this.pictureBoxDel.Visible = !(textEditNum.Text == "");	// delete icon is only necessary if the number is there!
            this.Visible = true;
            isInEditMode = true;
        }

        #region handlers

        private void PhoneNumberControl_Load(object sender, EventArgs e)
        {

        }


        public void SetNumber(int typeOid, string num)
        {
            labelInfo.Visible = false;	// label may only be given before SimplePhoneNumber is given
            pictureBoxNew.Visible = false;	// since the current Number is set, new number will be offered on Save..
            pictureBoxDel.Visible = true;

            // A typeOid below 1 leaves the current selection untouched; the drag-drop handler
            // passes -1 for this reason. For example, typeOid 5 selects index 4.
            if (typeOid >= 1)
            {
                comboBoxEditType.SelectedIndex = typeOid - 1;	// note: we start with 0 in the control, not with 1!!
            }

            // note: working with this.Text would lead to "this" being null, when set in an object grid action
            textEditNum.Text = num;

            comboBoxEditType.Visible = true;
            textEditNum.Visible = true;
            // In edit mode the control always stays visible so the user can fill it; outside edit
            // mode it shows only when IsEmpty is false.
            if (isInEditMode)
            {
                this.Visible = true;
            }
            else
            {
                this.Visible = !(this.IsEmpty);
            }
        }

        void pictureBoxNew_Click(object sender, EventArgs e)
        {
            HandleNewClick();
        }

        private void labelInfo_Click(object sender, EventArgs e)
        {
            HandleNewClick();
        }

        /// <summary>
        /// Shared by the new icon and the info label, so both act the same way.
        /// </summary>
        private void HandleNewClick()
        {
            if (!isInEditMode)
            {
                return;
            }
            labelInfo.Visible = false;
            pictureBoxNew.Visible = false;
            pictureBoxDel.Visible = true;
            comboBoxEditType.Visible = true;
            textEditNum.Visible = true;

            // Raised after the editors are made visible, so subscribers see the control already in
            // its filled layout.
            if (this.NewButtonClicked != null)
            {
                this.NewButtonClicked(this, new EventArgs());
            }
        }

        void pictureBoxDel_Click(object sender, EventArgs e)
        {
            if (!isInEditMode)
            {
                return;
            }
            // Only raises the event; clearing or removing the entry is left to subscribers.
            if (this.DeleteButtonClicked != null)
            {
                this.DeleteButtonClicked(this, new EventArgs());
            }
        }

        private void labelInfo_DragEnter(object sender, DragEventArgs e)
        {
            if (!isInEditMode)
            {
                return;
            }
            // The Move effect is granted only for text data; any other drag keeps the default
            // effect, so the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void labelInfo_DragDrop(object sender, DragEventArgs e)
        {
            if (!isInEditMode)
            {
                return;
            }
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // Appending "" turns null data into an empty string, and -1 keeps the selected
                // type, so only the number is replaced.
                this.SetNumber(-1, e.Data.GetData(DataFormats.Text) + "");
                if (this.TextDroppedOverNew != null)
                {
                    this.TextDroppedOverNew(this, new EventArgs());
                }
            }
        }

        private void textEditNum_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on every change to the number, so the SimplePhoneNumber in Tag always holds
                // the current text. A Tag of any other type is ignored, and an exception from the
                // setter is traced rather than rethrown.
                SimplePhoneNumber spn = this.Tag as SimplePhoneNumber;
                if (spn != null)
                {
                    spn.Number = textEditNum.Text;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Exception);
            }
        }


        #endregion
    }
}
