/*
 * A button editor that holds a duration as text such as "3 hour(s)", with up/down buttons that
 * step the number and a Minutes property that converts to and from whole minutes. The unit words
 * are German when the current culture name starts with "de", otherwise English. After each edit,
 * the text is rewritten as the digits found plus a unit picked by the first letter of the typed
 * letters, so "2w" becomes "2 week(s)". The buttons are added in OnLoaded outside design mode.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace UIControls
{
    public class DurationControl : ButtonEdit
    {
        public DurationControl()
        {
            // This must run before unit is assigned below, so the default unit is the localized
            // hours word.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
            {
                hours = "Stunde(n)";
                days = "Tag(e)";
                weeks = "Woche(n)";
            }
            this.unit = this.hours;
        }

        void Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Index == 0)
            {
                // Up adds 1 and keeps the unit. Down subtracts 1 but never goes below 0.
                this.EditValue = (Zahl + 1) + " " + unit;
            }
            else if (e.Button.Index == 1)
            {
                this.EditValue = Math.Max(0, Zahl - 1) + " " + unit;
            }
        }

        // Die Property Minutes gibt den Eingabe-Wert in ganzen MINUTEN zurück
        public int Minutes
        {
            get
            {
                // The number is multiplied by the unit, e.g. 2 days gives 2 × 24 × 60 = 2880. Any
                // unit other than days or weeks counts as hours.
                if (this.unit == days)
                {
                    return Zahl*24*60;
                }
                else if (this.unit == weeks)
                {
                    return Zahl * 7 * 24 * 60;
                }
                else
                    return Zahl * 60;
            }
            set
            {
                // Zero writes the text with no number, which Zahl reads back as 0.
                if (value == 0)
                {
                    this.EditValue = " " + hours;
                    this.Refresh();
                    return;
                }
                // min holds whole hours here, because integer division drops leftover minutes.
                // 20160 gives 336 hours, a multiple of 168, so "2 week(s)". 2880 gives 48, so "2
                // day(s)". 90 gives 1, so "1 hour(s)".
                int min = value / 60;
                if (min % (24 * 7) == 0)
                {
                    this.EditValue = (min / 24 / 7) + " " + weeks;
                }
                else if (min % 24 == 0)
                {
                    this.EditValue = (min / 24) + " " + days;
                }
                else
                {
                    this.EditValue = min + " " + hours;
                }
            }
        }
        /// <summary>
        /// All numeric characters anywhere in the text are joined, so "1.5 days" reads as 15. Up to
        /// nine digits are parsed; ten or more give Int32.MaxValue.
        /// </summary>
        private int Zahl
        {
            get
            {
                string s = this.EditValue + "";
                string num = "";
                foreach (char ch in s.ToCharArray())
                {
                    if (Char.IsNumber(ch))
                    {
                        num += ch;
                    }
                }
                if (num == "")
                    return 0;
                if (num.Length < 10)
                    return Convert.ToInt32(num);
                else
                    return Int32.MaxValue; ;
            }
        }
        /// <summary>
        /// Only letters are kept, so "3 week(s)" gives "weeks", and the unit is chosen from its
        /// first letter.
        /// </summary>
        private string InputText
        {
            get
            {
                string s = this.EditValue + "";
                string text = "";
                foreach (char ch in s.ToCharArray())
                {
                    if (Char.IsLetter(ch))
                    {
                        text += ch;
                    }
                }
                return text;
            }
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            if (!DesignMode)
            {
                // The designer buttons are replaced with up then down, which gives them indexes 0
                // and 1 as Properties_ButtonClick expects.
                this.Properties.Buttons.Clear();
                EditorButton buUp = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up);
                this.Properties.Buttons.Add(buUp);

                EditorButton buDown = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down);
                this.Properties.Buttons.Add(buDown);

                this.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(Properties_ButtonClick);
            }
        }

        /// <summary>
        /// This flag blocks re-entry while the handler rewrites EditValue itself. While it is set,
        /// the base notification is skipped too, so subscribers see only the user's change.
        /// </summary>
        bool internalChanges = false;
        
        protected override void OnEditValueChanged()
        {
            if (internalChanges)
                return;
            base.OnEditValueChanged();

            // The first letters of the unit words are matched case-insensitively. Weeks are tested
            // before days, and anything else falls back to hours.
            string h_ = hours.Substring(0, 1);
            string d_ = days.Substring(0, 1);
            string w_ = weeks.Substring(0, 1);
            unit = hours;
            if (this.InputText.ToUpper().StartsWith(w_.ToUpper()))
            {
                unit = weeks;
            } else if (this.InputText.ToUpper().StartsWith(d_.ToUpper()))
            {
                unit = days;
            }
            internalChanges = true;
            this.EditValue = Zahl + " " + unit;
            this.Invalidate();
            internalChanges = false;
        }

        string unit;
        string hours = "hour(s)";
        string days = "day(s)";
        string weeks = "week(s)";
    }
}
