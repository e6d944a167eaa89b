/*
 * Opens, wires and tracks the controller's secondary windows and dialogs, and sends the resulting
 * model edits to the network. Each Init method builds a form, subscribes controller handlers to
 * its events, records it in a per-kind list or field, and shows it. The edit, delete and user
 * dialogs read from Model.Instance and check the acting user's rights. They then call a Local
 * model method that returns a ModelContent change set, which goes to UpdateNetwork. UpdateNetwork
 * either adds the set to all pots when this machine is the local server, or starts a client update
 * session. Several methods re-run themselves on the UI thread through mainView.Invoke, and
 * HandleModelChanged fans one model change out to every open view.
 */
namespace Gartarel
{
    public partial class Controller
    {
        /// <summary>
        /// Opens a contact form in the requested mode and shows it owned by mainMessageLoopForm, so
        /// it stays above that form and minimizes with it; the import overload below repeats the
        /// same event wiring, so a handler added here must be added there too.
        /// </summary>
        private Gartarel.Views.ContactViewNG InitContactView(EvbeBex.ModelClasses.Contact contact, Gartarel.Views.ContactViewNG.ContactViewModes viewMode)
        {
            Gartarel.Views.ContactViewNG view = new Gartarel.Views.ContactViewNG(contact, viewMode);
            view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleContactViewClosed);
            view.applyChanges += new Gartarel.Views.ContactViewNG.ContactViewDelegate(HandleContactViewApplyChanges);
            view.ButtonBirthdayClicked += new Gartarel.Views.ContactViewNG.ContactViewDelegate(HandleContactViewButtonBirthday);
            view.EditCustomFieldsClicked += new System.EventHandler(HandleContactViewEditCustomsClicked);
            // Being in contactViews is what lets HandleCustomContactFieldsFormClosed refresh this
            // form after custom fields change.
            contactViews.Add(view);
            view.Show(mainMessageLoopForm);
            return view;
        }

        /// <summary>
        /// Imports a contact from a vCard file for the acting user and returns null without opening
        /// anything when FromVcfFile yields null, so callers must check the result. The form always
        /// opens in EditNew mode, so the imported contact is handled as a new entry until applied.
        /// </summary>
        private Gartarel.Views.ContactViewNG InitContactView(string importFileName)
        {
            EvbeBex.ModelClasses.Contact contact = EvbeBex.ModelClasses.Contact.FromVcfFile(importFileName, ApplicationSession.ActingUser);
            if (contact == null)
            {
                return null;
            }
            Gartarel.Views.ContactViewNG view = new Gartarel.Views.ContactViewNG(contact, Gartarel.Views.ContactViewNG.ContactViewModes.EditNew);
            view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleContactViewClosed);
            view.applyChanges += new Gartarel.Views.ContactViewNG.ContactViewDelegate(HandleContactViewApplyChanges);
            view.ButtonBirthdayClicked += new Gartarel.Views.ContactViewNG.ContactViewDelegate(HandleContactViewButtonBirthday);
            view.EditCustomFieldsClicked += new System.EventHandler(HandleContactViewEditCustomsClicked);
            contactViews.Add(view);
            view.Show(mainMessageLoopForm);
            return view;
        }

        /// <summary>
        /// Opens a contact filter window with no owner, so it is independent of the main form. Any
        /// exception while building or showing it is logged and swallowed, and the caller gets no
        /// sign that nothing opened.
        /// </summary>
        private void InitContactFilterView()
        {
            try
            {
                Gartarel.Views.ContactFilterView view = new Gartarel.Views.ContactFilterView();
                view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleContactFilterViewClosed);
                view.ResultContactDoubleClicked += new System.EventHandler(HandleContactFilterViewContact);
                contactFilterViews.Add(view);
                view.Show();
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Opens a mail merge window; its request for a new contact filter goes back to the
        /// controller through HandleMailMergeViewNew. Failures are only logged.
        /// </summary>
        private void InitMailMergeView()
        {
            try
            {
                Gartarel.Views.MailMergeView view = new Gartarel.Views.MailMergeView();
                view.CreateNewContactFilterClicked += new System.EventHandler(HandleMailMergeViewNewFilter);
                view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleMailMergeViewClosed);
                mailMergeViews.Add(view);
                view.Show();
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Opens the custom contact field editor. Each add, edit or delete raised by the editor
        /// goes straight to the model through the three handlers below, and from there to the
        /// network.
        /// </summary>
        private void InitCustomContactFieldsView()
        {
            try
            {
                Gartarel.Views.CustomContactFieldsView view = new Gartarel.Views.CustomContactFieldsView();
                view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleCustomContactFieldsFormClosed);
                view.FieldAdded += new Gartarel.Views.CustomContactFieldsView.FieldEventHandler(HandleCustomContactFieldAdded);
                view.FieldEdited += new Gartarel.Views.CustomContactFieldsView.FieldEventHandler(HandleCustomContactFieldEdited);
                view.FieldDeleted += new Gartarel.Views.CustomContactFieldsView.FieldEventHandler(HandleCustomContactFieldDeleted);
                customContactFieldsViews.Add(view);
                view.Show(mainMessageLoopForm);
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void HandleCustomContactFieldAdded(EvbeBex.ModelClasses.CustomContactField field)
        {
            // The model creates the field locally and returns the changes to distribute; a null
            // result means there is nothing to send.
            EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.CreateLocalCustomContactField(field);
            if (changes != null)
            {
                UpdateNetwork(changes);
            }
        }

        private void HandleCustomContactFieldEdited(EvbeBex.ModelClasses.CustomContactField field)
        {
            // The new values are read back from the same field object the view raised, so the view
            // must already have written its edits into that object before raising FieldEdited.
            EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.ChangeLocalCustomContactField(field, field.Name, field.Type, field.DisplayIndex, field.Description, field.Deleted, field.Archived, field.Rows, field.Decimals);
            if (changes != null)
            {
                UpdateNetwork(changes);
            }
        }

        private void HandleCustomContactFieldDeleted(EvbeBex.ModelClasses.CustomContactField field)
        {
            // Deletion goes through the model like the other field operations, and a null change
            // set skips the network update.
            EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.DeleteLocalCustomContactField(field);
            if (changes != null)
            {
                UpdateNetwork(changes);
            }
        }

        private void HandleCustomContactFieldsFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // The as-cast yields null for any sender that is not a CustomContactFieldsView, so the
            // Contains guard makes removal a no-op in that case.
            if (customContactFieldsViews.Contains(sender as Gartarel.Views.CustomContactFieldsView))
            {
                customContactFieldsViews.Remove(sender as Gartarel.Views.CustomContactFieldsView);
            }
            // Every open contact form is refreshed so it reflects field additions, edits and
            // deletions made while the editor was open.
            foreach (Gartarel.Views.ContactViewNG contactView in contactViews)
            {
                contactView.UpdateView();
            }
        }

        /// <summary>
        /// Creates a chat window on the UI thread and returns it. Off that thread, the method calls
        /// itself again through mainView.Invoke, which blocks until the UI thread has run it and
        /// passes back the created view, so the caller gets the same result either way.
        /// </summary>
        private Gartarel.Views.ChatView InitChatView()
        {
            Gartarel.Views.ChatView view = null;
            if (mainView.InvokeRequired)
            {
                InitChatViewDelegate initDelegate = new InitChatViewDelegate(InitChatView);
                view = (Gartarel.Views.ChatView)mainView.Invoke(initDelegate);
            }
            else
            {
                view = new Gartarel.Views.ChatView();
                // Setting TopMost before Show and clearing it afterwards brings the new window to
                // the front once without keeping it pinned above other windows.
                view.TopMost = true;
                view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleChatViewClosed);
                chatViews.Add(view);
                view.Show();
                view.TopMost = false;
            }
            return view;
        }

        /// <summary>
        /// Opens a reminder window, marshalling to the UI thread first when needed. The early
        /// return after Invoke matters, because the invoked call has already built the view and
        /// falling through would create a second one on the wrong thread.
        /// </summary>
        private void InitReminderView()
        {
            if (mainView.InvokeRequired)
            {
                InitViewDelegate initDelegate = new InitViewDelegate(InitReminderView);
                mainView.Invoke(initDelegate);
                return;
            }
            Gartarel.Views.ReminderView view = new Gartarel.Views.ReminderView();
            view.applyItemChanges += new Gartarel.Views.ReminderView.ApplyItemChangesDelegate(HandleReminderApplyChanges);
            view.pauseReminding += new Gartarel.Views.ReminderView.PauseRemindingDelegate(HandleReminderViewPauseReminding);
            view.InfoItemDoubleCliked += new System.EventHandler(HandleReminderItemDoubleClicked);
            view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleReminderViewClosed);
            reminderViews.Add(view);
            view.Show();
        }

        /// <summary>
        /// Opens the changes window and stores it as the single changesView, replacing any earlier
        /// reference. It is not added to a list, so callers such as HandleTrayIconMouseClick check
        /// changesView for null before calling this.
        /// </summary>
        private void InitChangesView()
        {
            if (mainView.InvokeRequired)
            {
                InitViewDelegate initDelegate = new InitViewDelegate(InitChangesView);
                // Invoke is synchronous, so changesView is already set when this call returns to a
                // caller on another thread.
                mainView.Invoke(initDelegate);
                return;
            }
            Gartarel.Views.ChangesView view = new Gartarel.Views.ChangesView();
            view.TopMost = true;
            view.itemDoubleClicked += new Gartarel.Views.ChangesView.ItemDoubleClickedDelegate(HandleChangesViewItemDoubleClicked);
            view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleChangesViewClosed);
            changesView = view;
            view.Show();
            view.TopMost = false;
        }

        /// <summary>
        /// Keeps at most one filter window. It opens one when filterView is null and otherwise
        /// brings the existing one to the front.
        /// </summary>
        private void InitFilterView()
        {
            if (mainView.InvokeRequired)
            {
                InitViewDelegate initDelegate = new InitViewDelegate(InitFilterView);
                mainView.Invoke(initDelegate);
                return;
            }
            // Rectangle.Empty means no bounds were ever saved; the fallback places the window at
            // 100,100 with a size of 214 by 584.
            if (EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewBounds == System.Drawing.Rectangle.Empty)
            {
                EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewBounds = new System.Drawing.Rectangle(100, 100, 214, 584);
            }
            if (filterView == null)
            {
                Gartarel.Views.FilterView view = new Gartarel.Views.FilterView();
                view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleFilterViewClosed);
                view.FilterChanged += new System.EventHandler(HandleFilterViewChanged);
                filterView = view;
                // Marks the filter window as open in the shared main view state, next to the
                // bounds it uses.
                EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewOpen = true;
                // Location and size are applied both before and after Show, so the saved bounds
                // win even if showing the form applies its own start position.
                filterView.Location = EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewBounds.Location;
                filterView.Size = EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewBounds.Size;
                view.Show(mainMessageLoopForm);
                filterView.Location = EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewBounds.Location;
                filterView.Size = EvbeBex.ModelClasses.Model.Instance.MainViewState.filterViewBounds.Size;
                return;
            }
            filterView.BringToFront();
        }

        /// <summary>
        /// Opens an existing appointment for editing. It returns silently, with no message, when
        /// the id is unknown, when the acting user may not write for the users linked to the item,
        /// or when the appointment is private-protected from the acting user.
        /// </summary>
        private void DisplayEditAppointment(string originalOccurrenceId)
        {
            EvbeBex.ModelClasses.Appointment appointment = EvbeBex.ModelClasses.Model.Instance.GetAppointmentForId(originalOccurrenceId, false);
            if (appointment == null)
            {
                return;
            }
            System.Collections.Generic.List<EvbeBex.ModelClasses.User> participants = null;
            // The out parameter supplies the participant list that is preset on the form, while
            // userIds drives the write check.
            string[] userIds = EvbeBex.ModelClasses.Model.Instance.GetUsersForItemId(originalOccurrenceId, true, false, false, out participants);
            bool mayWrite = EvbeBex.ModelClasses.Model.Instance.MayUserWrite(ApplicationSession.ActingUser, userIds);
            if (!mayWrite)
            {
                return;
            }
            if (appointment.PrivateProtected(ApplicationSession.ActingUser, EvbeBex.ModelClasses.Model.Instance))
            {
                return;
            }
            // Passing the id puts the form in edit mode; OK is routed to
            // HandleAppointmentViewEdit, unlike the new-appointment path, which uses
            // HandleAppointmentViewNew.
            Gartarel.Views.AppointmentViewNG view = new Gartarel.Views.AppointmentViewNG(originalOccurrenceId);
            view.PresetParticipants = participants;
            view.PresetTemplate = appointment;
            view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleAppointmentViewClosed);
            view.OnOk += new System.EventHandler(HandleAppointmentViewEdit);
            view.Show(mainMessageLoopForm);
            appoViews.Add(view);
        }

        /// <summary>
        /// Builds an unsaved appointment with a fresh id, starting at start, lasting
        /// ConfigLocal.newAppoDuration minutes, with a reminder 30 minutes before the start. For
        /// example, a 09:00 start with a 60-minute duration ends at 10:00 and reminds at 08:30. The
        /// reminder only fires if the DoRemind default is set.
        /// </summary>
        private EvbeBex.ModelClasses.Appointment CreateNewAppointment(System.DateTime start)
        {
            EvbeBex.ModelClasses.Appointment appointment = new EvbeBex.ModelClasses.Appointment(EvbeBex.ModelClasses.InfoItem.CreateId(), true, ApplicationSession.ActingUser);
            appointment.Start = start;
            appointment.End = start.AddMinutes(ConfigLocal.newAppoDuration);
            appointment.RemindTime = start.AddMinutes(-30d);
            appointment.DoRemind = ConfigLocal.newAppoDoRemind;
            appointment.IsPrivate = ConfigLocal.newAppoAndTodoIsPrivate;
            return appointment;
        }

        /// <summary>
        /// Opens a blank appointment form, with a null id marking it as new, preset with the given
        /// participants and optional template. It silently does nothing when the acting user may
        /// not write for those participants.
        /// </summary>
        private void DisplayNewAppointment(System.Collections.Generic.List<EvbeBex.ModelClasses.User> participants, EvbeBex.ModelClasses.Appointment presetTemplate)
        {
            bool mayWrite = EvbeBex.ModelClasses.Model.Instance.MayUserWrite(ApplicationSession.ActingUser, participants);
            if (!mayWrite)
            {
                return;
            }
            Gartarel.Views.AppointmentViewNG view = new Gartarel.Views.AppointmentViewNG(null);
            view.PresetParticipants = participants;
            view.PresetTemplate = presetTemplate;
            view.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleAppointmentViewClosed);
            view.OnOk += new System.EventHandler(HandleAppointmentViewNew);
            view.Show(mainMessageLoopForm);
            appoViews.Add(view);
        }

        /// <summary>
        /// Deletes an appointment for chosen users. With more than one participant, a dialog lets
        /// the user pick whose calendars lose it. With one participant, that owner is used only if
        /// the acting user may write for them. An empty participant array makes the index below
        /// throw, and the catch logs it.
        /// </summary>
        private void DisplayDeleteAppointment(System.Collections.Generic.List<EvbeBex.ModelClasses.User> calendarUsers, EvbeBex.ModelClasses.Appointment appo)
        {
            try
            {
                System.Collections.Generic.List<EvbeBex.ModelClasses.User> selectedUsers = new System.Collections.Generic.List<EvbeBex.ModelClasses.User>();
                if (EvbeBex.ModelClasses.Model.Instance.GetParticipatingUserIds(appo).Length > 1)
                {
                    Gartarel.Dialogs.SelectUsersDialogNG dialog = new Gartarel.Dialogs.SelectUsersDialogNG();
                    dialog.FillWithParticipatingUsers(EvbeBex.ModelClasses.Model.Instance, EvbeBex.ModelClasses.Model.Instance.GetParticipatingUserIds(appo), calendarUsers);
                    dialog.HeadText = Gartarel.Resources.Strings.DLG_USER_SELECT_CAPTION;
                    dialog.Explanation = Gartarel.Resources.Strings.DLG_USER_SELECT_EXPL;
                    // A cancelled dialog leaves selectedUsers empty, so nothing is deleted; only
                    // checked rows whose Tag holds a User count.
                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        foreach (System.Windows.Forms.ListViewItem item in dialog.ListView.CheckedItems)
                        {
                            EvbeBex.ModelClasses.User user = item.Tag as EvbeBex.ModelClasses.User;
                            if (user != null)
                            {
                                selectedUsers.Add(user);
                            }
                        }
                    }
                }
                else
                {
                    EvbeBex.ModelClasses.User owner = EvbeBex.ModelClasses.Model.Instance.GetUserForId(EvbeBex.ModelClasses.Model.Instance.GetParticipatingUserIds(appo)[0]);
                    if (owner != null)
                    {
                        if (owner.MayUserWrite(ApplicationSession.ActingUser))
                        {
                            selectedUsers.Add(owner);
                        }
                        else
                        {
                            // The single owner's calendar is not writable by the acting user, so
                            // the user is told and selectedUsers stays empty.
                            DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.MSG_NO_RIGHTS, Gartarel.Resources.Strings.MSG_NO_RIGHT_CAPTION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        }
                    }
                }
                // Deletion happens only for the users collected above, and the returned change set
                // is passed to UpdateNetwork, which ignores null.
                if (selectedUsers.Count > 0)
                {
                    EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.DeleteLocalAppointment(selectedUsers, appo);
                    UpdateNetwork(changes);
                }
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void DisplayDeleteTodo(System.Collections.Generic.List<EvbeBex.ModelClasses.User> calendarUsers, EvbeBex.ModelClasses.Todo todo)
        {
            try
            {
                System.Collections.Generic.List<EvbeBex.ModelClasses.User> selectedUsers = new System.Collections.Generic.List<EvbeBex.ModelClasses.User>();
                if (EvbeBex.ModelClasses.Model.Instance.GetParticipatingUserIds(todo).Length > 1)
                {
                    Gartarel.Dialogs.SelectUsersDialogNG dialog = new Gartarel.Dialogs.SelectUsersDialogNG();
                    dialog.FillWithParticipatingUsers(EvbeBex.ModelClasses.Model.Instance, EvbeBex.ModelClasses.Model.Instance.GetParticipatingUserIds(todo), calendarUsers);
                    dialog.HeadText = Gartarel.Resources.Strings.DLG_USER_SELECT_CAPTION;
                    dialog.Explanation = Gartarel.Resources.Strings.DLG_USER_SELECT_EXPL;
                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        foreach (System.Windows.Forms.ListViewItem item in dialog.ListView.CheckedItems)
                        {
                            EvbeBex.ModelClasses.User user = item.Tag as EvbeBex.ModelClasses.User;
                            if (user != null)
                            {
                                selectedUsers.Add(user);
                            }
                        }
                    }
                }
                else
                {
                    EvbeBex.ModelClasses.User owner = EvbeBex.ModelClasses.Model.Instance.GetUserForId(EvbeBex.ModelClasses.Model.Instance.GetParticipatingUserIds(todo)[0]);
                    if (owner != null)
                    {
                        if (owner.MayUserWrite(ApplicationSession.ActingUser))
                        {
                            selectedUsers.Add(owner);
                        }
                        else
                        {
                            DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.MSG_NO_RIGHTS, Gartarel.Resources.Strings.MSG_NO_RIGHT_CAPTION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        }
                    }
                }
                if (selectedUsers.Count > 0)
                {
                    // Only the selected users' copies are deleted through the model, and the
                    // resulting changes are distributed.
                    EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.DeleteLocalTodo(selectedUsers, todo);
                    UpdateNetwork(changes);
                }
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Edits a user in a modal editor preloaded with that user's data and rights. A null user
        /// returns at once. On OK every editor value is written back through ChangeLocalUser and
        /// distributed; any other result discards the edits.
        /// </summary>
        private void DisplayEditUser(EvbeBex.ModelClasses.User selectedUser, bool adminIsEditing)
        {
            try
            {
                if (selectedUser == null)
                {
                    return;
                }
                // The existing password is handed to the editor; DisplayNewUser passes an empty
                // one and true for the second argument.
                Gartarel.Dialogs.UserEditor editor = new Gartarel.Dialogs.UserEditor(selectedUser.Password, false, adminIsEditing);
                EvbeBex.ModelClasses.InfoItemCollection users = EvbeBex.ModelClasses.Model.Instance.GetEnabledUsers(ProductInfo.EffectiveLicenses);
                editor.Login = selectedUser.Login;
                editor.RealName = selectedUser.RealName;
                editor.Email = selectedUser.Email;
                editor.ReadEnableAllUsers = selectedUser.ReadEnableAllUsers;
                editor.WriteEnableAllUsers = selectedUser.WriteEnableAllUsers;
                editor.CalendarTimeSpans = selectedUser.CalendarTimeSpansCsv;
                editor.BaseColor = selectedUser.BaseColor;
                // Each non-deleted user appears in both the read and the write lists, checked when
                // their id is in the selected user's enabled ids.
                foreach (EvbeBex.ModelClasses.User user in users.Values)
                {
                    if (!user.Deleted)
                    {
                        bool readEnabled = selectedUser.ReadEnabledUserIds.Contains(user.ItemId);
                        // The user's own entry is always checked for read and write, whatever the
                        // stored id lists contain.
                        if (selectedUser.ItemId == user.ItemId)
                        {
                            readEnabled = true;
                        }
                        bool writeEnabled = selectedUser.WriteEnabledUserIds.Contains(user.ItemId);
                        if (selectedUser.ItemId == user.ItemId)
                        {
                            writeEnabled = true;
                        }
                        editor.CheckedListBoxRead.Items.Add(user, readEnabled);
                        editor.CheckedListBoxWrite.Items.Add(user, writeEnabled);
                    }
                }
                System.Windows.Forms.DialogResult result = editor.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // The two literal false arguments are fixed for this path and do not come from the
                // editor.
                EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.ChangeLocalUser(selectedUser, editor.Login, editor.Password, editor.RealName, editor.Email, editor.ReadEnabledIds, editor.WriteEnabledIds, editor.ReadEnableAllUsers, editor.WriteEnableAllUsers, editor.CalendarTimeSpans, false, false, editor.BaseColor);
                UpdateNetwork(changes);
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        private void DisplayNewUser(bool adminIsEditing)
        {
            try
            {
                // Enforces the license count: with, for example, 5 licenses and 5 enabled users,
                // no new user can be added. Yes opens the purchase page in the default browser,
                // and either answer returns without creating a user.
                if (EvbeBex.ModelClasses.Model.Instance.GetEnabledUsers(ProductInfo.EffectiveLicenses).Count >= ProductInfo.EffectiveLicenses)
                {
                    string message = string.Format(Gartarel.Resources.Strings.PURCHASE_ADDI, ProductInfo.EffectiveLicenses);
                    System.Windows.Forms.DialogResult answer = DevComponents.DotNetBar.MessageBoxEx.Show(message, "Gartarel", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (answer == System.Windows.Forms.DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start("http://www.shop.example");
                    }
                    return;
                }
                Gartarel.Dialogs.UserEditor editor = new Gartarel.Dialogs.UserEditor(string.Empty, true, adminIsEditing);
                // New users start with the default calendar time spans.
                editor.CalendarTimeSpans = EvbeBex.ModelClasses.User.DefaultTimeSpansCsv;
                EvbeBex.ModelClasses.InfoItemCollection users = EvbeBex.ModelClasses.Model.Instance.GetEnabledUsers(ProductInfo.EffectiveLicenses);
                // Picks a preset color by the current user count, clamped to the last preset. With
                // 8 presets, 3 users give index 3 and 10 users give index 7. The count includes
                // any users marked Deleted that the loop below skips.
                int colorIndex = System.Math.Min(EvbeBex.ModelClasses.User.PresetBaseColors.Length - 1, users.Count);
                editor.BaseColor = EvbeBex.ModelClasses.User.PresetBaseColors[colorIndex];
                foreach (EvbeBex.ModelClasses.User user in users.Values)
                {
                    if (!user.Deleted)
                    {
                        // A new user starts with read and write rights for every existing
                        // non-deleted user.
                        editor.CheckedListBoxRead.Items.Add(user, true);
                        editor.CheckedListBoxWrite.Items.Add(user, true);
                    }
                }
                System.Windows.Forms.DialogResult result = editor.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                // Only an OK result creates the user, and the change set is then distributed.
                EvbeBex.ModelClasses.ModelContent changes = EvbeBex.ModelClasses.Model.Instance.CreateLocalUser(editor.Login, editor.Password, editor.RealName, editor.Email, editor.ReadEnabledIds, editor.WriteEnabledIds, editor.ReadEnableAllUsers, editor.WriteEnableAllUsers, editor.CalendarTimeSpans, editor.BaseColor);
                UpdateNetwork(changes);
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Runs archiving after the dialog confirms, writing to an archive folder under dataBasedir
        /// with the network password. The result is not passed to UpdateNetwork.
        /// </summary>
        private void DisplayArchiving()
        {
            try
            {
                Gartarel.Dialogs.ArchiveDialog dialog = new Gartarel.Dialogs.ArchiveDialog();
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    EvbeBex.ModelClasses.Model.Instance.ArchiveData(dialog.ArchivingBoundary, dialog.ArchiveAppointments, dialog.ArchiveTodos, dataBasedir + "\\archive", ApplicationSession.NetworkPassword);
                }
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Distributes a local change set. It does nothing when there are no changes, no LAN server
        /// object or no local environment, so edits made then stay local only.
        /// </summary>
        private void UpdateNetwork(EvbeBex.ModelClasses.ModelContent contentChanges)
        {
            try
            {
                if (contentChanges == null || lanServer == null || LocalEnvironment == null)
                {
                    return;
                }
                // As local server, the changes are added to every pot tagged with this machine's
                // IP address; as a client, they start an update session with the server.
                if (LocalEnvironment.IAmLocalServer)
                {
                    EvbeBex.ModelClasses.Model.Instance.AddChangesToAllPots(contentChanges, LocalEnvironment.LocalIPAddress.ToString());
                }
                else
                {
                    lanClient.StartUpdateSession(contentChanges);
                }
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Refreshes the status panel after a sync state change. It reuses
        /// HandleModelChangedDelegate only because the signature matches, and does nothing before
        /// mainView exists.
        /// </summary>
        private void HandleSyncStateChanged()
        {
            try
            {
                if (mainView != null)
                {
                    if (mainView.InvokeRequired)
                    {
                        HandleModelChangedDelegate handler = new HandleModelChangedDelegate(HandleSyncStateChanged);
                        mainView.Invoke(handler);
                    }
                    else
                    {
                        mainView.UpdateStatusPanel();
                    }
                }
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Refreshes all open chat windows on a new message. If none is open, it opens one, which
        /// InitChatView does on the UI thread, and preselects the sender as receiver.
        /// </summary>
        private void HandleModelNewChatMessage(string senderId)
        {
            if (chatViews.Count > 0)
            {
                foreach (Gartarel.Views.ChatView chatView in chatViews)
                {
                    chatView.UpdateView();
                }
            }
            else
            {
                Gartarel.Views.ChatView newView = InitChatView();
                if (newView != null)
                {
                    newView.CheckReceiver(senderId);
                }
            }
        }

        /// <summary>
        /// Fans one model change out to every open view. It does nothing until both mainView and
        /// quickView exist, and off the UI thread it re-invokes itself and returns.
        /// </summary>
        private void HandleModelChanged()
        {
            if (mainView != null && quickView != null)
            {
                if (mainView.InvokeRequired)
                {
                    HandleModelChangedDelegate handler = new HandleModelChangedDelegate(HandleModelChanged);
                    mainView.Invoke(handler);
                    return;
                }
                mainView.UpdateView();
                quickView.UpdateView();
                foreach (Gartarel.Views.AdministratorView adminView in adminViews)
                {
                    adminView.UpdateView();
                }
                foreach (Gartarel.Views.CategoryView categoryView in categoryViews)
                {
                    categoryView.UpdateView();
                }
                foreach (Gartarel.Views.SearchView searchView in searchViews)
                {
                    searchView.UpdateView();
                }
                foreach (Gartarel.Views.ChatView chatView in chatViews)
                {
                    chatView.UpdateView();
                }
                // Reminder items are computed once and shared by all reminder windows.
                EvbeBex.ModelClasses.InfoItemCollection reminderItems = ApplicationSession.ActingUser.GetReminderItems(ApplicationSession.ActingUser);
                // The loop runs over a copy because Close raises FormClosed synchronously, and a
                // closed handler removing the form from reminderViews would otherwise change the
                // list mid-enumeration and throw.
                Gartarel.Views.ReminderView[] reminderViewsCopy = new Gartarel.Views.ReminderView[reminderViews.Count];
                reminderViews.CopyTo(reminderViewsCopy);
                foreach (Gartarel.Views.ReminderView reminderView in reminderViewsCopy)
                {
                    // With no pending reminders, every reminder window closes instead of showing
                    // an empty list.
                    if (reminderItems.Count == 0)
                    {
                        reminderView.Close();
                    }
                    else
                    {
                        reminderView.UpdateView(reminderItems);
                    }
                }
                // One popup per kind with a nonzero count is created, each with its own count in
                // its own argument slot. The counters are reset only here, so with popups disabled
                // they keep accumulating across changes.
                if (ConfigLocal.showPopus)
                {
                    if (EvbeBex.ModelClasses.Model.Instance.actingUsersNewEntryCount > 0)
                    {
                        Gartarel.Dialogs.PopupMessage newPopup = new Gartarel.Dialogs.PopupMessage(EvbeBex.ModelClasses.Model.Instance.actingUsersNewEntryCount, 0, 0);
                        newPopup.MouseClick += new System.Windows.Forms.MouseEventHandler(HandlePopupMessageMouseClick);
                    }
                    if (EvbeBex.ModelClasses.Model.Instance.actingUsersEditEntryCount > 0)
                    {
                        Gartarel.Dialogs.PopupMessage editPopup = new Gartarel.Dialogs.PopupMessage(0, EvbeBex.ModelClasses.Model.Instance.actingUsersEditEntryCount, 0);
                        editPopup.MouseClick += new System.Windows.Forms.MouseEventHandler(HandlePopupMessageMouseClick);
                    }
                    if (EvbeBex.ModelClasses.Model.Instance.actingUsersDeletedEntryCount > 0)
                    {
                        Gartarel.Dialogs.PopupMessage deletedPopup = new Gartarel.Dialogs.PopupMessage(0, 0, EvbeBex.ModelClasses.Model.Instance.actingUsersDeletedEntryCount);
                        deletedPopup.MouseClick += new System.Windows.Forms.MouseEventHandler(HandlePopupMessageMouseClick);
                    }
                    EvbeBex.ModelClasses.Model.Instance.actingUsersNewEntryCount = 0;
                    EvbeBex.ModelClasses.Model.Instance.actingUsersEditEntryCount = 0;
                    EvbeBex.ModelClasses.Model.Instance.actingUsersDeletedEntryCount = 0;
                }
                trayIcon.UpdateView();
                if (changesView != null)
                {
                    changesView.UpdateView();
                }
                foreach (Gartarel.Views.JournalView journalView in journalViews)
                {
                    journalView.UpdateView();
                }
            }
        }

        private void HandleTrayIconDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handles tray clicks. They are ignored during login. The phase check compares
        /// StartupPhase's underlying numbers, so renumbering that enum changes which phases
        /// respond.
        /// </summary>
        private void HandleTrayIconMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (currentStartupPhase == StartupPhase.UserLogin)
            {
                return;
            }
            if ((int)currentStartupPhase > 10 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Pending new, changed or deleted items take priority: the changes window is
                // opened or refreshed, and the main view visibility is left alone.
                if (EvbeBex.ModelClasses.Model.Instance.actingUsersChangedItems.Count > 0 || EvbeBex.ModelClasses.Model.Instance.actingUsersDeletedItems.Count > 0 || EvbeBex.ModelClasses.Model.Instance.actingUsersNewItems.Count > 0)
                {
                    if (changesView == null)
                    {
                        // InitChangesView sets changesView before it returns, including through
                        // Invoke, so the UpdateView call below has a view to use.
                        InitChangesView();
                    }
                    changesView.UpdateView();
                    return;
                }
                ToggleCurrentViewVisibility();
            }
        }

        /// <summary>
        /// Runs client startup in order: login, views, printing, holidays, then the main view. The
        /// phase is set before each step, so phase checks elsewhere see progress.
        /// </summary>
        private void ClientStartup()
        {
            try
            {
                currentStartupPhase = StartupPhase.UserLogin;
                // A failed login returns with the phase still at UserLogin, so tray clicks stay
                // ignored.
                if (!UserLogin())
                {
                    return;
                }
                currentStartupPhase = StartupPhase.InitViews;
                InitViews();
                currentStartupPhase = StartupPhase.InitPrinting;
                InitPrinting();
                currentStartupPhase = StartupPhase.InitHolidays;
                InitHolidays();
                SwitchToMainView();
            }
            catch (System.Exception ex)
            {
                EvbeBex.Debug.WriteLogLine(ex);
            }
        }
    }
}
