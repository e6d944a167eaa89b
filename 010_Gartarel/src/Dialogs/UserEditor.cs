/*
 * Edits one user's login, real name, email, password, base color, read and write permissions on
 * other users, and a weekly schedule of typed, colored time spans. The caller fills the controls
 * through the public properties, shows the dialog modally, and reads the same properties back
 * after OK. The schedule lives in seven per-day lists, and the list view only mirrors the day
 * chosen in the combo box; it is rebuilt whenever that day changes. HandleOk validates the fields
 * and keeps the dialog open on bad input by setting DialogResult back to None.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Dialogs
{
    public partial class UserEditor : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Password handed in by the caller. The Password getter returns it for an existing user
        /// who has not chosen a new one, and it is passed on to ChangePasswordDialog.
        /// </summary>
        private string originalPassword;
        /// <summary>
        /// Set only when ChangePasswordDialog closes with OK; null or empty means the password was
        /// not changed.
        /// </summary>
        private string newPassword;
        /// <summary>
        /// Chooses between the two password flows: typed password boxes for a new user, or the
        /// change-password button for an existing one.
        /// </summary>
        private bool newUser;

        /// <summary>
        /// One ErrorProvider per validated text box, so each field's marker can be cleared on its
        /// own by that box's TextChanged handler.
        /// </summary>
        private ErrorProvider passwdRepeatErrorProvider
            = new ErrorProvider();
        private ErrorProvider realnameErrorProvider
            = new ErrorProvider();
        private ErrorProvider emailErrorProvider
            = new ErrorProvider();
        private ErrorProvider loginErrorProvider
            = new ErrorProvider();
        private ErrorProvider passwdErrorProvider
            = new ErrorProvider();

        /// <summary>
        /// Passed negated as the second argument to ChangePasswordDialog; the dialog does not use
        /// it anywhere else.
        /// </summary>
        private bool adminIsEditing;

        /// <summary>
        /// Slot index is the int value of System.DayOfWeek, so Sunday is 0 and Saturday is 6. Every
        /// slot gets a list in the constructor, and CopySettingsTo replaces a slot only with
        /// another list, so a slot is never null.
        /// </summary>
        private List<CalendarTimeSpan>[] calendarTimeSpanList
            = new List<CalendarTimeSpan>[7];

        public UserEditor(string originalPassword, bool newUser
            , bool adminIsEditing)
        {
            this.originalPassword = originalPassword;
            this.newUser = newUser;
            this.adminIsEditing = adminIsEditing;

            // The lists must exist before any handler can index calendarTimeSpanList.
            for (int i=0;i<7;++i)
            {
                calendarTimeSpanList[i]= new List<CalendarTimeSpan>();
            }

            InitializeComponent();            

            // This runs after InitializeComponent because the controls only exist from then on. An
            // existing user gets the change-password button instead of the password boxes.
            USERDLG_PASSWD.Visible = newUser;
            USERDLG_PASSWD_REPEAT.Visible = newUser;
            textBoxPasswd.Visible = newUser;
            textBoxPasswdRepeat.Visible = newUser;
            CHANGE_PWD.Visible = !newUser;
        }



        /// <summary>
        /// Joins the ItemId of each checked user with ";", for example checked ids 3 and 7 give
        /// "3;7;", which is trimmed to "3;7". No checked users gives "". The result does not depend
        /// on USERDLG_WRITEALL, so checks left in a disabled list are still reported.
        /// </summary>
        public string WriteEnabledIds
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The foreach casts each checked item to User, so the list must hold only User
                // objects.
                foreach (User user in checkedListBoxWrite.CheckedItems)
                {
                    sb.Append(user.ItemId);
                    sb.Append(";");
                }
                // Drops the trailing ";" of the last id; a single id such as "5;" has length 2 and
                // becomes "5".
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same format as WriteEnabledIds, built from the read list, e.g. ids 2 and 9 give "2;9".
        /// </summary>
        public string ReadEnabledIds
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (User user in checkedListBoxRead.CheckedItems)
                {
                    sb.Append(user.ItemId);
                    sb.Append(";");
                }
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Exposes the control so the caller can fill it with User items and set their checks.
        /// </summary>
        public CheckedListBox CheckedListBoxRead
        {
            get
            {
                return checkedListBoxRead;
            }
        }

        public CheckedListBox CheckedListBoxWrite
        {
            get
            {
                return checkedListBoxWrite;
            }
        }


        public string Login
        {
            get
            {
                return texBoxLogin.Text;
            }
            set
            {
                texBoxLogin.Text = value;
            }
        }
        public string Email
        {
            get
            {
                return textBoxEmail.Text;
            }
            set
            {
                textBoxEmail.Text = value;
            }
        }
        /// <summary>
        /// New user: returns whatever was typed in textBoxPasswd. Existing user: returns
        /// newPassword if the change dialog supplied a non-empty one, otherwise originalPassword.
        /// The setter writes only to textBoxPasswd, so for an existing user a value set here is
        /// never returned.
        /// </summary>
        public string Password
        {
            get
            {
                if (newUser)
                {
                    return textBoxPasswd.Text;
                }
                else
                {
                    if ((newPassword!=null)&&(newPassword!=""))
                    {
                        return newPassword;
                    }
                    else
                    {
                        return originalPassword;
                    }
                }
            }
            set
            {
                textBoxPasswd.Text = value;
            }
        }
        public string RealName
        {
            get
            {
                return textBoxRealName.Text;
            }
            set
            {
                textBoxRealName.Text = value;
            }
        }
        public bool ReadEnableAllUsers
        {
            get
            {
                return USERDLG_READALL.Checked;
            }
            set
            {
                USERDLG_READALL.Checked = value;
            }
        }
        public bool WriteEnableAllUsers
        {
            get
            {
                return USERDLG_WRITEALL.Checked;
            }
            set
            {
                USERDLG_WRITEALL.Checked = value;
            }
        }

        /// <summary>
        /// The getter writes each span's CsvString followed by "|", day 0 through 6 in list order.
        /// Two spans give "a|b|", with a trailing delimiter. UpdateTimeSpan and AddTimeSpan strip
        /// "|" and ";" from the type text so the type cannot break this format.
        /// </summary>
        public string CalendarTimeSpans
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < 7; ++i)
                {
                    List<CalendarTimeSpan> calendarTimeSpans
                        = calendarTimeSpanList[i];
                    foreach (CalendarTimeSpan timeSpan in calendarTimeSpans)
                    {
                        sb.Append(timeSpan.CsvString).Append("|");
                    }
                }
                return sb.ToString();
            }
            set
            {
                // Null or empty leaves the stored schedule unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                // RemoveEmptyEntries drops the empty piece after the trailing "|" that the getter
                // writes, so a value from the getter round-trips.
                string[] hmm1 = value.Split(new string[] { "|" }
                    , StringSplitOptions.RemoveEmptyEntries);
                foreach (string hmm in hmm1)
                {
                    CalendarTimeSpan hmmhm
                        = CalendarTimeSpan.FromCsvString(hmm);
                    // Each parsed span goes to the list for its own day. The lists are not cleared
                    // first, so setting the property twice appends duplicates. The property should
                    // be set before the form loads, because Load builds the first day's view from
                    // these lists.
                    calendarTimeSpanList[(int)hmmhm.DayOfWeek].Add(hmmhm);
                }
            }
        }

        /// <summary>
        /// The button's own BackColor is the stored value, so the picker result needs no separate
        /// field.
        /// </summary>
        public Color BaseColor
        {
            get
            {
                return buttonBaseColor.BackColor;
            }
            set
            {
                buttonBaseColor.BackColor = value;
            }
        }
        private void HandleOk()
        {
            // OK is set first and each failed check below resets it to None. Because buttonOk also
            // carries DialogResult.OK, that reset is what keeps the dialog open on invalid input.
            this.DialogResult = DialogResult.OK;
            //Check if fields are non-empty
            if (texBoxLogin.Text == "")
            {
                this.DialogResult = DialogResult.None;
                loginErrorProvider.SetError(texBoxLogin
                    , Gartarel.Resources.Strings.ERROR_NO_LOGIN);
                DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_NO_LOGIN);
            }
            else
            {
                // Checks run in a fixed order (login, password, password match, real name, email),
                // and the nested else blocks stop at the first failure, so only one message
                // appears per attempt.
                if (newUser && textBoxPasswd.Text == "")
                {
                    this.DialogResult = DialogResult.None;
                    passwdErrorProvider.SetError(textBoxPasswd
                        , Gartarel.Resources.Strings.ERROR_NO_PASSWORD);
                    DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_NO_PASSWORD);
                    // Both password boxes are emptied after a password failure, so the user has to
                    // type both again.
                    textBoxPasswd.Text = "";
                    textBoxPasswdRepeat.Text = "";
                }
                else
                {
                    // The match check only runs for a new user; an existing user's password comes
                    // from ChangePasswordDialog.
                    if (newUser && textBoxPasswd.Text!= textBoxPasswdRepeat.Text)
                    {
                        this.DialogResult = DialogResult.None;
                        passwdErrorProvider.SetError(textBoxPasswd
                            , Gartarel.Resources.Strings.ERROR_PASSWORD_MATCH);
                        passwdRepeatErrorProvider.SetError(textBoxPasswdRepeat
                            , Gartarel.Resources.Strings.ERROR_PASSWORD_MATCH);
                        DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_PASSWORD_MATCH);
                        textBoxPasswd.Text = "";
                        textBoxPasswdRepeat.Text = "";
                    }
                    else
                    {
                        if (textBoxRealName.Text == "")
                        {
                            this.DialogResult = DialogResult.None;
                            realnameErrorProvider.SetError(textBoxRealName
                                , Gartarel.Resources.Strings.ERROR_NO_REALNAME);
                            DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_NO_REALNAME);
                        }
                        else
                        {
                            // Email is optional: an empty box skips validation, and only non-empty
                            // text must pass IsValidEmail.
                            if (textBoxEmail.Text != "")
                            {
                                if (!EmailModule.Utility.IsValidEmail(textBoxEmail.Text))
                                {
                                    this.DialogResult = DialogResult.None;
                                    emailErrorProvider.SetError(textBoxEmail
                                        , Gartarel.Resources.Strings.ERROR_INVALID_EMAIL);
                                    DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_INVALID_EMAIL);
                                }
                            }
                        }
                    }
                }
            }
        }


        private void CHANGE_PWD_Click(object sender, EventArgs e)
        {
            ChangePasswordDialog changePwdDlg = new ChangePasswordDialog(originalPassword, !adminIsEditing);
            DialogResult res = changePwdDlg.ShowDialog();

            // Cancelling the change dialog keeps any earlier newPassword.
            if (res != DialogResult.OK)
            {
                return;
            }

            newPassword = changePwdDlg.NewPassword;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            HandleOk();
        }

        private void USERDLG_WRITEALL_CheckedChanged(object sender, EventArgs e)
        {
            // Checking "all users" only disables the list; its existing checks stay in place.
            checkedListBoxWrite.Enabled = !USERDLG_WRITEALL.Checked;
        }

        private void USERDLG_READALL_CheckedChanged(object sender, EventArgs e)
        {
            checkedListBoxRead.Enabled = !USERDLG_READALL.Checked;
        }

        private void texBoxLogin_TextChanged(object sender, EventArgs e)
        {
            // An empty message removes the error marker as soon as the user edits the field.
            loginErrorProvider.SetError(texBoxLogin, "");
        }

        private void textBoxPasswd_TextChanged(object sender, EventArgs e)
        {
            passwdErrorProvider.SetError(textBoxPasswd, "");
        }

        private void textBoxPasswdRepeat_TextChanged(object sender, EventArgs e)
        {
            passwdRepeatErrorProvider.SetError(textBoxPasswdRepeat, "");
        }

        private void textBoxRealName_TextChanged(object sender, EventArgs e)
        {
            realnameErrorProvider.SetError(textBoxRealName, "");
        }

        private void textBoxEmail_TextChanged(object sender, EventArgs e)
        {
            emailErrorProvider.SetError(textBoxEmail, "");
        }

        private void UserEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape closes the modal dialog as Cancel. Return runs the same validation as the
                // OK button.
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                if (e.KeyCode == Keys.Return)
                {
                    HandleOk();
                }
            }
        }


        /// <summary>
        /// Compares only against the items shown in listViewTimes, which hold the spans of the
        /// currently displayed day. Each item's Tag must be a CalendarTimeSpan.
        /// </summary>
        private bool IntersectsWithExisting(CalendarTimeSpan testTimeSpan)
        {
            //Test if existing time spans intersect
            foreach (ListViewItem item in listViewTimes.Items)
            {
                CalendarTimeSpan existingTimeSpan
                    = (CalendarTimeSpan)item.Tag;
                if (existingTimeSpan.Intersects(testTimeSpan))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Needs a selected item; button3_Click calls it only in that case. The selected item is
        /// taken out of the view first, so the edited span is not tested against its own old
        /// values.
        /// </summary>
        private void UpdateTimeSpan()
        {
            //Remove old time span
            CalendarTimeSpan calendarTimeSpan
                = (CalendarTimeSpan)listViewTimes.SelectedItems[0].Tag;
            ListViewItem oldItem = listViewTimes.SelectedItems[0];
            listViewTimes.Items.Remove(oldItem);

            DateTime from = dateTimePickerFrom.Value;
            DateTime until = dateTimePickerUntil.Value;
            //Make sure there are no "|" in the type,
            //because we use the "|" delimiter for the string serialization
            string type = comboBoxTimeType.Text.Replace("|", "").Replace(";","");
            Color color = buttonColor.BackColor;

            // The test span keeps the selected span's day, so an update never moves a span to
            // another day.
            CalendarTimeSpan testTimeSpan
                = new CalendarTimeSpan(
                calendarTimeSpan.DayOfWeek
                , from
                , until
                , type, color);

            if (!IntersectsWithExisting(testTimeSpan))
            {
                //Set new values
                calendarTimeSpan.From = from;
                calendarTimeSpan.Until = until;
                calendarTimeSpan.Type = type;
                calendarTimeSpan.Color = color;

                ListViewItem item;
                // Times are shown as two-digit hour and minute, for example 8:05 becomes "08:05".
                item = new ListViewItem(new string[] 
                { string.Format("{0:d2}",from.Hour)
                    + ":"
                    +string.Format("{0:d2}",from.Minute)
                    , string.Format("{0:d2}",until.Hour)
                    + ":"
                    +string.Format("{0:d2}",until.Minute)
                    , type 
                });
                item.BackColor = color;
                item.Tag = calendarTimeSpan;
                listViewTimes.Items.Add(item);
            }
            else
            {
                // On a clash the untouched old item is put back, so the view still matches the
                // stored list.
                listViewTimes.Items.Add(oldItem);
                DevComponents.DotNetBar.MessageBoxEx.Show(
                    Gartarel.Resources.Strings.USERDLG_ERROR_INTERSECTION
                    , "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// The day comes from the combo box index cast to DayOfWeek. A span is stored in the
        /// per-day list only if it passes the intersection test, so the view and the list gain the
        /// same object together.
        /// </summary>
        private void AddTimeSpan()
        {
            DateTime from = dateTimePickerFrom.Value;
            DateTime until = dateTimePickerUntil.Value;
            //Make sure there are no "|" in the type,
            //because we use the "|" delimiter for the string serialization
            string type = comboBoxTimeType.Text.Replace("|", "").Replace(";", "");
            Color color = buttonColor.BackColor;

            CalendarTimeSpan calendarTimeSpan
                = new CalendarTimeSpan(
                (DayOfWeek)comboBoxDayOfWeek.SelectedIndex
                , from
                , until
                , type, color);
            if (!IntersectsWithExisting(calendarTimeSpan))
            {
                //Add to list
                ListViewItem item;
                item = new ListViewItem(new string[] 
                { string.Format("{0:d2}",from.Hour)
                    + ":"
                    +string.Format("{0:d2}",from.Minute)
                    , string.Format("{0:d2}",until.Hour)
                    + ":"
                    +string.Format("{0:d2}",until.Minute)
                    , type 
                });
                item.BackColor = color;
                item.Tag = calendarTimeSpan;
                listViewTimes.Items.Add(item);
                calendarTimeSpanList[(int)calendarTimeSpan.DayOfWeek]
                    .Add(calendarTimeSpan);
            }
            else
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(
                    Gartarel.Resources.Strings.USERDLG_ERROR_INTERSECTION
                    , "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            AddTimeSpan();
        }

        /// <summary>
        /// Packs a color as red in the low byte, then green, then blue, which is the integer form
        /// ColorDialog.CustomColors takes. Alpha is dropped. Example: (240, 240, 240) gives 240 +
        /// 61440 + 15728640 = 15790320.
        /// </summary>
        public static int GDIColorToWinColor(Color gdiClr)
        {
            return gdiClr.R + (gdiClr.G << 8) + (gdiClr.B << 16);
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = buttonColor.BackColor;
            dlg.FullOpen = true;
            // Fourteen of the sixteen custom-color slots get preset swatches.
            int[] colors = new int[16];
            colors[0] = GDIColorToWinColor(Color.IndianRed);
            colors[1] = GDIColorToWinColor(System.Drawing.Color.LightCoral);
            colors[2] = GDIColorToWinColor(System.Drawing.Color.Linen);
            colors[3] = GDIColorToWinColor(System.Drawing.Color.AntiqueWhite);
            colors[4] = GDIColorToWinColor(System.Drawing.Color.LemonChiffon);
            colors[5] = GDIColorToWinColor(System.Drawing.Color.LightGreen);
            colors[6] = GDIColorToWinColor(System.Drawing.Color.Honeydew);
            colors[7] = GDIColorToWinColor(System.Drawing.Color.LightBlue);
            colors[8] = GDIColorToWinColor(System.Drawing.Color.AliceBlue);
            colors[9] = GDIColorToWinColor(System.Drawing.Color.LightSteelBlue);
            colors[10] = GDIColorToWinColor(System.Drawing.Color.WhiteSmoke);
            colors[11] = GDIColorToWinColor(System.Drawing.Color.FromArgb(240, 240, 240));
            colors[12] = GDIColorToWinColor(System.Drawing.Color.FromArgb(230, 230, 230));
            colors[13] = GDIColorToWinColor(Color.LightGray);
            dlg.CustomColors = colors;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The chosen color is only stored on the button; it reaches a span when Add or
                // Update is pressed next.
                buttonColor.BackColor = dlg.Color;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // With nothing selected the shared button adds a new span for the displayed day; with
            // a selection it updates that span. listViewTimes_SelectedIndexChanged switches the
            // button's label to match.
            if (listViewTimes.SelectedItems.Count == 0)
            {
                AddTimeSpan();
            }
            else
            {
                UpdateTimeSpan();
            }
        }

        private void listViewTimes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (listViewTimes.SelectedItems.Count == 0)
                {
                    buttonUpdate.Text = Gartarel.Resources.Strings.USERDLG_ADD;
                }
                else
                {
                    // Copies the selected span into the editors so Update starts from its current
                    // values.
                    buttonUpdate.Text = Gartarel.Resources.Strings.USERDLG_UPDATE;
                    CalendarTimeSpan calendarTimeSpan
                        = (CalendarTimeSpan)listViewTimes.SelectedItems[0].Tag;
                    dateTimePickerFrom.Value = calendarTimeSpan.From;
                    dateTimePickerUntil.Value = calendarTimeSpan.Until;
                    comboBoxTimeType.Text = calendarTimeSpan.Type;
                    buttonColor.BackColor = calendarTimeSpan.Color;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the dialog stays usable.
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // MultiSelect is off, so at most one item can be selected. The span is removed
                // from its day's list and from the view so the two stay in step.
                if (listViewTimes.SelectedItems.Count == 1)
                {
                    CalendarTimeSpan calendarTimeSpan
                        = (CalendarTimeSpan)listViewTimes.SelectedItems[0].Tag;
                    calendarTimeSpanList[(int)calendarTimeSpan.DayOfWeek]
                        .Remove(calendarTimeSpan);
                    listViewTimes.Items.Remove(listViewTimes.SelectedItems[0]);
                }
            }
            catch (Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void comboBoxDayOfWeek_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The view is always rebuilt from the stored list of the selected day. An index of
                // -1 throws and is caught, leaving the view empty.
                listViewTimes.Items.Clear();
                List<CalendarTimeSpan> calendarTimeSpans
                    = calendarTimeSpanList[comboBoxDayOfWeek.SelectedIndex];
                if (calendarTimeSpans != null)
                {
                    foreach (CalendarTimeSpan calendarTimeSpan in calendarTimeSpans)
                    {
                        //Add to list
                        ListViewItem item;
                        item = new ListViewItem(new string[] 
                    { string.Format("{0:d2}",calendarTimeSpan.From.Hour)
                        + ":"
                        +string.Format("{0:d2}",calendarTimeSpan.From.Minute)
                        , string.Format("{0:d2}",calendarTimeSpan.Until.Hour)
                        + ":"
                        +string.Format("{0:d2}",calendarTimeSpan.Until.Minute)
                        , calendarTimeSpan.Type 
                    });
                        item.BackColor = calendarTimeSpan.Color;
                        item.Tag = calendarTimeSpan;
                        listViewTimes.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void UserEditor_Load(object sender, EventArgs e)
        {
            // SelectedIndex starts at -1, so this change raises SelectedIndexChanged and fills the
            // view for the first day.
            comboBoxDayOfWeek.SelectedIndex = 0;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // Opens the copy menu just to the right of the button, level with its top edge.
            contextMenuStripCopyDays
                .Show(buttonCopySettings
                , buttonCopySettings.Width + 1, 0);
        }

        /// <summary>
        /// Copies every span of the displayed day into new objects for the target day and replaces
        /// the target's whole list, so the target's earlier spans are dropped. The copies are not
        /// tested for intersection, because the source spans already avoid each other.
        /// </summary>
        private void CopySettingsTo(DayOfWeek dayOfWeek)
        {
            try
            {
                List<CalendarTimeSpan> calendarTimeSpans
                    = calendarTimeSpanList[comboBoxDayOfWeek.SelectedIndex];
                List<CalendarTimeSpan> calendarTimeSpansToTransport
                    = new List<CalendarTimeSpan>(calendarTimeSpans.Count);
                if (calendarTimeSpans != null)
                {
                    foreach (CalendarTimeSpan calendarTimeSpan in calendarTimeSpans)
                    {
                        CalendarTimeSpan newTimeSpan
                            = new CalendarTimeSpan(dayOfWeek
                                , calendarTimeSpan.From
                                , calendarTimeSpan.Until
                                , calendarTimeSpan.Type
                                , calendarTimeSpan.Color);
                        calendarTimeSpansToTransport.Add(newTimeSpan);
                    }
                    calendarTimeSpanList[(int)dayOfWeek]
                        = calendarTimeSpansToTransport;
                }
            }
            catch (Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void sundayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Sunday);
        }

        private void mondayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Monday);
        }

        private void tuesdayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Tuesday);
        }

        private void wednesdaysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Wednesday);
        }

        private void thursdayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Thursday);
        }

        private void fridayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Friday);
        }

        private void saturdayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySettingsTo(System.DayOfWeek.Saturday);
        }

        /// <summary>
        /// Seeds the custom swatches from User.PresetBaseColors, taking at most 16 of them because
        /// the dialog has 16 slots. The result is kept in buttonBaseColor and read through
        /// BaseColor.
        /// </summary>
        private void buttonBaseColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = buttonBaseColor.BackColor;
            dlg.FullOpen = true;
            int[] colors = new int[16];
            for (int i = 0; i < Math.Min(16, User.PresetBaseColors.Length); ++i)
            {
                colors[i] = GDIColorToWinColor(User.PresetBaseColors[i]);
            }
            dlg.CustomColors = colors;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                buttonBaseColor.BackColor = dlg.Color;
            }
        }

    }
}
