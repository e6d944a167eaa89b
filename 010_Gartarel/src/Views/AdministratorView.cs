/*
 * Edits the administrator settings and the user list, and shows the hosts found on the LAN. When
 * the form loads it shows the user panel, copies every setting from Controller.ConfigGlobal into
 * the controls, and fills the user and host lists from Model.Instance and
 * Controller.LocalEnvironment. The toolbar buttons switch which of the four stacked panels is
 * visible, and the radio buttons and backup checkbox enable or disable dependent controls. The
 * class writes no configuration itself: it hands user actions and the OK click to the public
 * delegate fields, and the OK handler reads the typed values back through the read-only
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using Gartarel.Network;
using DevComponents.DotNetBar;

namespace Gartarel.Views
{
    /// <summary>
    /// <para>Dieses Formular ermöglicht dem Administrator oder einem vom Administrator
    /// delegierten Benutzer die Verwaltung von Benutzern. Außerdem kann
    /// hier die Installation von Gartarel als Einzelinstallation
    /// oder Netzwerkinstallation konfiguriert werden. Desweitern können hier
    /// weitere Netzwerk-Einstellungen vorgenommen werden. Zusätzlich
    /// bekommt der Benutzer alle im LAN entdeckten Sessions angezeigt.</para>
    /// </summary>
    public partial class AdministratorView : Office2007Form
    {
        #region CTors

        /// <summary>
        /// Der Standard-CTor
        /// </summary>
        public AdministratorView()
        {
            // Creates the controls and attaches every event handler used below; the configuration
            // values are loaded later, in AdministratorOptions_Load.
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Hilfsmethode setzt Inital-Konfigurationswerte
        /// </summary>
        private void FillInitialValues()
        {
            // Ports and the hop count are written as text and become the NumericUpDown value
            // within the designer ranges (0 to 65535 for ports, 0 to 10 for hops). Only the static
            // listen port is filled, because the static and dynamic listen-port controls copy each
            // other's value in their ValueChanged handlers.
            textBoxMulticastAddress.Text = Controller.ConfigGlobal.MulticastAddress.ToString();
            numericUpDownListenServerPortWhenStatic.Text = Controller.ConfigGlobal.LanServerListenPort.ToString();
            textBoxConnectToServerName.Text = Controller.ConfigGlobal.LanClientConnectToHostName;
            numericUpDownConnectToServerPort.Text = Controller.ConfigGlobal.LanClientConnectToHostPort.ToString();
            // The priority goes straight into Value, which throws ArgumentOutOfRangeException for
            // a number outside the designer range of 0 to 255.
            numericUpDownPriority.Value = Controller.ConfigGlobal.HostPrio;
            numericUpDownRouterHops.Text = Controller.ConfigGlobal.MaxRouterHops.ToString();
            numericUpDownMulticastPort.Text = Controller.ConfigGlobal.HelloTestPort.ToString();
            // For an enum value not listed here, the radio buttons keep their designer defaults:
            // network installation and dynamic servers checked.
            switch (Controller.ConfigGlobal.InstallationType)
            {
                case ConfigurationGlobal.InstallationTypes.SingleInstallation:
                    // Checking a radio button raises CheckedChanged, which ends in
                    // UpdateControlEnableStates, so the enabled panels follow the loaded setting.
                    radioButtonSingleInstallation.Checked = true;
                    break;
                case ConfigurationGlobal.InstallationTypes.NetworkInstallation:
                    radioButtonNetInstallation.Checked = true;
                    break;
            }
            switch (Controller.ConfigGlobal.LanServerSetting)
            {
                case ConfigurationGlobal.LanServerSettings.Dynamic:
                    radioButtonDynamicServers.Checked = true;
                    break;
                case ConfigurationGlobal.LanServerSettings.StaticServer:
                    radioButtonLocalServer.Checked = true;
                    break;
                case ConfigurationGlobal.LanServerSettings.StaticClient:
                    radioButtonLocalClient.Checked = true;
                    break;
            }
            textBoxSmtpHost.Text = Controller.ConfigGlobal.SmtpHost;
            textBoxSmtpAccount.Text = Controller.ConfigGlobal.SmtpAccount;
            textBoxSmtpPassword.Text = Controller.ConfigGlobal.SmtpPassword;
            textBoxBackupFolder.Text = Controller.ConfigGlobal.BackupFolder;
            checkBoxDoPeriodicalBackups.Checked = Controller.ConfigGlobal.DoPeriodicalBackups;
            // The stored TimeSpan is shown in minutes, e.g. 1.5 hours gives 90; Value throws if
            // the result lies outside 1 to 1440.
            numericUpDownBackupPeriod.Value = (decimal)Controller.ConfigGlobal.BackupPeriod.TotalMinutes;
            // The ring size must lie between 1 and 1000, the designer range, or Value throws.
            numericUpDownBackupRingSize.Value = Controller.ConfigGlobal.BackupRingSize;
            // Converts the stored milliseconds to the seconds shown in the form, e.g. 30000
            // becomes 30; the result must fall between 10 and 86400.
            numericUpDownNewsTimerIntervall.Value = Controller.ConfigGlobal.NewsTimerIntervallMillis / 1000;
            // If the stored flag equals the checkbox's current state, no CheckedChanged event
            // fires. Calling the handler directly brings the backup controls' enabled state in
            // line with the checkbox in every case; the handler ignores both arguments, so null is
            // harmless.
            checkBoxDoPeriodicalBackups_CheckedChanged(this, null);
        }

        /// <summary>
        /// Hilfsmethode - holt selektierte User aus dem UI
        /// </summary>
        /// <returns></returns>
        private List<User> GetSelectedUsers()
        {
            // Builds the list from the User objects stored in each selected item's Tag. An empty
            // selection gives an empty list; any exception is logged and gives null, which is what
            // the delete delegate then receives.
            try
            {
                List<User> selectedUsers = new List<User>(userListBox.SelectedItems.Count);
                foreach (ListViewItem lvi in userListBox.SelectedItems)
                {
                    // The Tag holds the User placed there by UpdateUserList.
                    User selectedUser = (User)lvi.Tag;
                    selectedUsers.Add(selectedUser);
                }
                return selectedUsers;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Hilfsmethode - holt ersten selektierten User aus dem UI
        /// </summary>
        /// <returns></returns>
        private User GetFirstSelectedUser()
        {
            try
            {
                // Returns a user only when exactly one row is selected; with none or with several
                // rows selected, the result is null.
                User user = null;
                if (userListBox.SelectedItems.Count == 1)
                {
                    user = (User)userListBox.SelectedItems[0].Tag;
                }
                return user;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Behandelt das Klicken eines ToolStripButtons - schaltet Panels um
        /// </summary>
        private void ToolStripButtonClicked(object sender, EventArgs e)
        {
            // Only the four toolbar buttons are wired to this handler, so the cast holds for every
            // caller.
            ToolStripButton toolStripButton = (ToolStripButton)sender;
            Panel panel = null;
            // Matches on the Name strings set in the designer; a button whose name is not listed
            // leaves panel null, and the method returns without changing anything.
            switch (toolStripButton.Name)
            {
                case ("toolStripButtonUser"):
                    panel = panelUser;
                    break;
                case ("toolStripButtonNetwork"):
                    panel = panelNetwork;
                    break;
                case ("toolStripButtonMisc"):
                    panel = panelMisc;
                    break;
                case ("toolStripButtonActiveHosts"):
                    panel = panelActiveHosts;
                    break;
            }
            if (panel == null)
            {
                return;
            }
            toolStripButton.Checked = true;
            // All four panels sit in the same ContentPanel, so the chosen one is moved to the
            // origin and stretched over the whole content area.
            panel.Location = new System.Drawing.Point(0, 0);
            panel.Size = toolStripContainer.ContentPanel.Size;
            panel.Visible = true;
            // Hides every other panel and unchecks its button, so exactly one panel is visible and
            // one button checked afterwards.
            if (panel != panelUser)
            {
                panelUser.Visible = false;
                toolStripButtonUser.Checked = false;
            }
            if (panel != panelNetwork)
            {
                panelNetwork.Visible = false;
                toolStripButtonNetwork.Checked = false;
            }
            if (panel != panelMisc)
            {
                panelMisc.Visible = false;
                toolStripButtonMisc.Checked = false;
            }
            if (panel != panelActiveHosts)
            {
                panelActiveHosts.Visible = false;
                toolStripButtonActiveHosts.Checked = false;
            }
        }

        /// <summary>
        /// Behandelt AdministratorOptions.Load
        /// </summary>
        private void AdministratorOptions_Load(object sender, EventArgs e)
        {
            // Every load starts on the user panel, whatever panel was shown before.
            panelUser.Visible = true;
            toolStripButtonUser.Checked = true;
            panelNetwork.Visible = false;
            toolStripButtonNetwork.Checked = false;
            panelMisc.Visible = false;
            toolStripButtonMisc.Checked = false;
            panelActiveHosts.Visible = false;
            toolStripButtonActiveHosts.Checked = false;
            // The settings are filled first, then the user and host lists are refreshed.
            FillInitialValues();
            UpdateView();
        }

        /// <summary>
        /// Behandelt addUser.Click
        /// </summary>
        private void buttonAddUser_Click(object sender, EventArgs e)
        {
            // The delegate fields are assigned from outside; when a field is unassigned, the click
            // does nothing.
            if (adminViewAddUserClicked != null)
            {
                adminViewAddUserClicked();
            }
        }

        /// <summary>
        /// Behandelt editUser.Click
        /// </summary>
        private void buttonEditUser_Click(object sender, EventArgs e)
        {
            if (adminViewEditUserClicked != null)
            {
                // Passes null unless exactly one user is selected.
                adminViewEditUserClicked(GetFirstSelectedUser());
            }
        }

        /// <summary>
        /// Behandelt deleteUser.Click
        /// </summary>
        private void buttonDeleteUser_Click(object sender, EventArgs e)
        {
            if (adminViewDeleteUserClicked != null)
            {
                // The list may be empty, or null if reading the selection failed.
                adminViewDeleteUserClicked(GetSelectedUsers());
            }
        }

        /// <summary>
        /// Behandelt radioButtonNetInstallation.CheckedChanged, radioButtonSingleInstallation.CheckedChanged und radioButtonDynamicServers.CheckedChanged,
        /// radioButtonLocalServer.CheckedChanged und radioButtonLocalClient.CheckedChanged
        /// </summary>
        private void HandleRadioButtons(object sender, EventArgs e)
        {
            // All five radio buttons share this handler. A switch raises it for both the button
            // that was checked and the one that was cleared, and each call only recomputes the
            // enabled states.
            UpdateControlEnableStates();
        }

        /// <summary>
        /// Behandelt listenPortNum.ValueChanged
        /// </summary>
        private void numericUpDownListenServerPortWhenStatic_ValueChanged(object sender, EventArgs e)
        {
            // anpassen ...
            numericUpDownListenServerPortWhenDynamic.Value = numericUpDownListenServerPortWhenStatic.Value;
        }

        /// <summary>
        /// Behandelt listenPortNum.ValueChanged
        /// </summary>
        private void numericUpDownListenServerPortWhenDynamic_ValueChanged(object sender, EventArgs e)
        {
            // anpassen ...
            numericUpDownListenServerPortWhenStatic.Value = numericUpDownListenServerPortWhenDynamic.Value;
        }

        /// <summary>
        /// Behandelt buttonRefreshHosts.Click
        /// </summary>
        private void buttonRefreshHosts_Click(object sender, EventArgs e)
        {
            // Refreshes the host list only; the user list is left as it is.
            UpdateHostList();
        }

        /// <summary>
        /// A double-click behaves like the edit button and passes null unless exactly one row is
        /// selected.
        /// </summary>
        private void userListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (adminViewEditUserClicked != null)
            {
                adminViewEditUserClicked(GetFirstSelectedUser());
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without invoking adminViewApplyChangesClicked, so the values typed into the
            // form are not handed back. User changes already raised through the other delegates
            // are not undone here.
            this.Close();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (adminViewApplyChangesClicked != null)
            {
                // Runs before Close, so the handler can read this view's properties while the
                // controls still exist.
                adminViewApplyChangesClicked(this);
            }
            this.Close();
        }

        #endregion

        #region interface

        /// <summary>
        /// Callback signatures for the actions this view passes out: add, edit and delete users,
        /// apply settings, change the admin password and change the network adapter.
        /// </summary>
        public delegate void AdminViewAddUserClickedDelegate();
        public delegate void AdminViewEditUserClickedDelegate(User user);
        public delegate void AdminViewDeleteUserClickedDelegate(List<User> selectedUsers);
        public delegate void AdminViewApplyChangesClicked(AdministratorView adminView);
        public delegate void AdminViewChangeAdminPassword();
        public delegate void AdminViewChangeAdapter();

        // so kann man von ausserhalb events hinzufügen
        public AdminViewAddUserClickedDelegate adminViewAddUserClicked;
        /// <summary>
        /// These are public fields rather than events: assigning with = replaces any handler
        /// already set, while += adds another one.
        /// </summary>
        public AdminViewEditUserClickedDelegate adminViewEditUserClicked;
        public AdminViewDeleteUserClickedDelegate adminViewDeleteUserClicked;
        public AdminViewApplyChangesClicked adminViewApplyChangesClicked;
        public AdminViewChangeAdminPassword adminViewChangeAdminPassword;
        public AdminViewChangeAdapter adminViewChangeAdapter;

        /// <summary>
        /// <para>Hilfsmethode die die View aktualisiert.</para>
        /// </summary>
        internal void UpdateView()
        {
            // UpdateHostList catches its own exceptions, but UpdateUserList does not. If the user
            // list fails, the exception is logged here and the host list is not refreshed.
            try
            {
                UpdateUserList();
                UpdateHostList();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// <para>Hilfsmethode zur Aktualisierung der Host-Liste.</para>
        /// </summary>
        private void UpdateHostList()
        {
            try
            {
                // The list is rebuilt from scratch each time; it stays empty when there is no
                // local environment.
                listViewActiveHosts.Items.Clear();
                if (Controller.LocalEnvironment == null)
                {
                    return;
                }
                // Each row fills the columns in order: host IP, seconds since the last hello,
                // server and user.
                foreach (Host h in Controller.LocalEnvironment.ActiveHostsSorted)
                {
                    ListViewItem lvi = new ListViewItem(h.IPAddress.ToString());
                    // Appends the unit to the value, e.g. 5 becomes "5sec".
                    lvi.SubItems.Add(h.LastHello + "sec");
                    // An elected server takes precedence over a configured one; with neither, the
                    // server column shows "-".
                    if (h.ElectedServer != null)
                    {
                        lvi.SubItems.Add(h.ElectedServer.IPAddress.ToString());
                    }
                    else if (h.ConfiguredServer != null)
                    {
                        lvi.SubItems.Add(h.ConfiguredServer.IPAddress.ToString());
                    }
                    else
                    {
                        lvi.SubItems.Add("-");
                    }
                    if (h.ActingUserId != null)
                    {
                        // If no user is found for the id, no sub-item is added and the user column
                        // stays blank for that row.
                        User user = Model.Instance.GetUserForId(h.ActingUserId);
                        if (user != null)
                        {
                            lvi.SubItems.Add(user.ToString());
                        }
                    }
                    else if (h.IPAddress.ToString() == Controller.LocalEnvironment.LocalHost.IPAddress.ToString())
                    {
                        // Reached for the local host, which is recognised by comparing IP address
                        // strings; its user comes from the running session rather than from the
                        // host record.
                        if (Controller.ApplicationSession.ActingUser != null)
                        {
                            lvi.SubItems.Add(Controller.ApplicationSession.ActingUser.ToString());
                        }
                    }
                    else // e.g. unsynchro hosts
                    {
                        lvi.SubItems.Add("-");
                    }
                    listViewActiveHosts.Items.Add(lvi);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// <para>Hilfsmethode zur Aktualisierung der User-Liste.</para>
        /// </summary>
        private void UpdateUserList()
        {
            // Updates the list in place rather than rebuilding it, using the user's ItemId as the
            // item key, so rows that already exist are not created again.
            InfoItemCollection users = Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses);
            foreach (User user in users.Values)
            {
                // Deleted users get no row; any row they already have is removed in the pass at
                // the end.
                if (user.Deleted)
                {
                    continue;
                }
                ListViewItem lvi = null;
                // Items are looked up by Name, which is set to the ItemId below.
                if (!userListBox.Items.ContainsKey(user.ItemId))
                {
                    lvi = new ListViewItem(user.RealName);
                    lvi.SubItems.Add(user.Login);
                    lvi.SubItems.Add(user.Email);
                    lvi.Name = user.ItemId;
                    lvi.Tag = user;
                    // The check state mirrors whether the user is among the users shown in the
                    // main view.
                    if (Model.Instance.MainViewDisplayedUsers.Contains(user.ItemId))
                    {
                        lvi.Checked = true;
                    }
                    else
                    {
                        lvi.Checked = false;
                    }
                    userListBox.Items.Add(lvi);
                }
                else
                {
                    // An existing row is updated in place; SubItems 1 and 2 exist because the row
                    // was created with login and email.
                    lvi = userListBox.Items[user.ItemId];
                    lvi.Text = user.RealName;
                    lvi.SubItems[1].Text = user.Login;
                    lvi.SubItems[2].Text = user.Email;
                    if (Model.Instance.MainViewDisplayedUsers.Contains(user.ItemId))
                    {
                        lvi.Checked = true;
                    }
                    else
                    {
                        lvi.Checked = false;
                    }
                }
                // Image index 1 is the online icon and 0 the offline one, following the key order
                // in imageListUserIcons. Without a local environment the icon is left unchanged.
                if (Controller.LocalEnvironment != null)
                {
                    if (Controller.LocalEnvironment.IsUserActive(user.ItemId))
                    {
                        lvi.ImageIndex = 1;
                    }
                    else
                    {
                        lvi.ImageIndex = 0;
                    }
                }
            }
            // Removes rows whose user is no longer returned, or whose stored User has since been
            // marked deleted.
            foreach (ListViewItem lvi in userListBox.Items)
            {
                if (!users.Contains(lvi.Name) || ((User)lvi.Tag).Deleted)
                {
                    lvi.Remove();
                }
            }
        }

        /// <summary>
        /// Hilfsmethode die je nach Installationsart die UI-Controls de/aktiviert.
        /// </summary>
        private void UpdateControlEnableStates()
        {
            // The three server panels sit inside groupBoxNetInstallation, so a single installation
            // disables them all whatever their own setting.
            groupBoxNetInstallation.Enabled = radioButtonNetInstallation.Checked;
            panelDynmicServers.Enabled = radioButtonDynamicServers.Checked;
            panelStaticServer.Enabled = radioButtonLocalServer.Checked;
            panelConnectToServer.Enabled = radioButtonLocalClient.Checked;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gibt die in der View eingetragene Multicastadresse zurück
        /// </summary>
        public System.Net.IPAddress MulticastAddress
        {
            get
            {
                try
                {
                    // Text that does not parse, including an empty box, gives the default
                    // multicast address instead of an exception.
                    return System.Net.IPAddress.Parse(textBoxMulticastAddress.Text);
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefMulticastAddress;
                }
            }
        }

        /// <summary>
        /// Gibt den in der View eingetragenen MulticastGruppenPort zurück
        /// </summary>
        public int HelloTestPort
        {
            get
            {
                try
                {
                    // The designer range of 0 to 65535 fits in an int, so the cast keeps the shown
                    // value.
                    return (int)numericUpDownMulticastPort.Value;
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefHelloTestPort;
                }
            }
        }

        /// <summary>
        /// Gibt den in der View eingetragenen LAN-Server-Port zurück
        /// </summary>
        public int LanServerPort
        {
            get
            {
                try
                {
                    // Reads the static control only; the dynamic one holds the same value because
                    // the two controls copy each other.
                    return (int)numericUpDownListenServerPortWhenStatic.Value;
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefLanServerPort;
                }
            }
        }

        /// <summary>
        /// Gibt den in der View eingetragenen Server-Namen zurück
        /// </summary>
        public string LanClientConnectToServerHostName
        {
            get
            {
                return textBoxConnectToServerName.Text;
            }
        }

        /// <summary>
        /// Gibt den in der View eingetragenen Server-Port zurück
        /// </summary>
        public int LanClientConnectToServerPort
        {
            get
            {
                try
                {
                    return (int)numericUpDownConnectToServerPort.Value;
                }
                catch (Exception)
                {
                    // A failure falls back to the default LAN server port, the same default used
                    // for the listen port.
                    return ConfigurationGlobal.DefLanServerPort;
                }
            }
        }

        /// <summary>
        /// Gibt die in der View eingetragene Host-Priorität zurück
        /// </summary>
        public byte HostPrio
        {
            get
            {
                try
                {
                    // The cast to byte keeps the value, because the designer limits priority to 0
                    // to 255.
                    return (byte)numericUpDownPriority.Value;
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefHostPrio;
                }
            }
        }

        /// <summary>
        /// Gibt die in der View eingetragenen Anzahl Router-Skips zurück
        /// </summary>
        public int MaxRouterHops
        {
            get
            {
                try
                {
                    return (int)numericUpDownRouterHops.Value;
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefMaxRouterHops;
                }
            }
        }

        /// <summary>
        /// Gibt zurück in welchem Installationsmodus Gartarel laufen soll
        /// </summary>
        public ConfigurationGlobal.InstallationTypes InstallationType
        {
            get
            {
                try
                {
                    // Any state other than single installation counts as a network installation.
                    if (radioButtonSingleInstallation.Checked)
                    {
                        return ConfigurationGlobal.InstallationTypes.SingleInstallation;
                    }
                    else
                    {
                        return ConfigurationGlobal.InstallationTypes.NetworkInstallation;
                    }
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefInstallationType;
                }
            }
        }

        /// <summary>
        /// Gibt zurück wie sich der Systemverwalter diesen Host "eintragen" läßt
        /// </summary>
        public ConfigurationGlobal.LanServerSettings LanServerSetting
        {
            get
            {
                try
                {
                    // Checked in the order local server, local client; when neither is checked,
                    // the setting is Dynamic.
                    if (radioButtonLocalServer.Checked)
                    {
                        return ConfigurationGlobal.LanServerSettings.StaticServer;
                    }
                    else if (radioButtonLocalClient.Checked)
                    {
                        return ConfigurationGlobal.LanServerSettings.StaticClient;
                    }
                    else
                    {
                        return ConfigurationGlobal.LanServerSettings.Dynamic;
                    }
                }
                catch (Exception)
                {
                    return ConfigurationGlobal.DefLanServerSetting;
                }
            }
        }

        public string SmtpHost
        {
            get
            {
                return textBoxSmtpHost.Text;
            }
        }

        public string SmtpAccount
        {
            get
            {
                return textBoxSmtpAccount.Text;
            }
        }

        public string SmtpPassword
        {
            get
            {
                // Returns the password exactly as typed, as plain text.
                return textBoxSmtpPassword.Text;
            }
        }

        public bool DoPeriodicalBackups
        {
            get
            {
                return checkBoxDoPeriodicalBackups.Checked;
            }
        }

        public TimeSpan BackupPeriod
        {
            get
            {
                // Converts the minutes shown back into a TimeSpan, e.g. 90 gives 1 hour 30
                // minutes.
                return TimeSpan.FromMinutes((double)numericUpDownBackupPeriod.Value);
            }
        }

        public int BackupRingSize
        {
            get
            {
                return (int)numericUpDownBackupRingSize.Value;
            }
        }

        public string BackupFolder
        {
            get
            {
                return textBoxBackupFolder.Text;
            }
        }

        public int NewsTimerIntervall
        {
            get
            {
                // Returns seconds, not the milliseconds FillInitialValues read, e.g. 30 for a
                // stored 30000; the caller must convert it back.
                return (int)numericUpDownNewsTimerIntervall.Value;
            }
        }

        #endregion

        private void checkBoxDoPeriodicalBackups_CheckedChanged(object sender, EventArgs e)
        {
            // The folder, period and ring-size controls are usable only while periodic backups are
            // switched on.
            textBoxBackupFolder.Enabled = checkBoxDoPeriodicalBackups.Checked;
            buttonSelectBackupFolder.Enabled = checkBoxDoPeriodicalBackups.Checked;
            numericUpDownBackupPeriod.Enabled = checkBoxDoPeriodicalBackups.Checked;
            numericUpDownBackupRingSize.Enabled = checkBoxDoPeriodicalBackups.Checked;
        }

        private void buttonSelectBackupFolder_Click(object sender, EventArgs e)
        {
            // The dialog opens on the folder currently typed in the box; cancelling leaves the
            // text unchanged.
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = BackupFolder;
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                textBoxBackupFolder.Text = fbd.SelectedPath;
            }
        }

        private void buttonChangeAdminPassword_Click(object sender, EventArgs e)
        {
            // The password change is left entirely to the assigned delegate; when none is
            // assigned, the button does nothing.
            if (this.adminViewChangeAdminPassword != null)
            {
                this.adminViewChangeAdminPassword();
            }
        }

        private void buttonChangeNetworkAdapter_Click(object sender, EventArgs e)
        {
            // As with the password button, the adapter change is done by outside code; this
            // handler only invokes the delegate.
            if (this.adminViewChangeAdapter != null)
            {
                this.adminViewChangeAdapter();
            }
        }
    }
}
