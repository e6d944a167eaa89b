/*
 * Runs a setup wizard whose pages let the user pick a single install without sync, a single
 * install with sync, or a team setup, and then collect network passphrases, a server port or host,
 * and a local account. An event handler hit-tests the cursor against enabled buttons inside the
 * form's child containers and passes the first match to HandleButtonClicked. A companion handler
 * uses the same test to show a hand cursor. HandleButtonClicked writes choices into
 * Controller.ConfigGlobal and Controller.ApplicationSession, creates users through Model.Instance
 * and moves on with GotoPage. Its Next buttons first call CheckPageValuesBeforeLeaving with
 * currentPage, which marks the first bad field through the shared ErrorProvider and keeps the
 * wizard on that page. The final pages of each path lead to StartGartarel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.Win32;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using Gartarel.Resources;


namespace Gartarel.Dialogs
{
    public partial class SetuptWizard : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// One provider is shared by every page; each failed check in CheckPageValuesBeforeLeaving
        /// attaches its message to the offending text box through it.
        /// </summary>
        private ErrorProvider errorProvider = new ErrorProvider();
        /// <summary>
        /// Initial value is DateTime.MaxValue, later than any real clock reading.
        /// </summary>
        private DateTime networkingStartedAt = DateTime.MaxValue;

        // constructor
        //########################################################################

        public SetuptWizard(Controller controller)
        {
            this.controller = controller;
            InitializeComponent();

            // Runs after InitializeComponent so the form's controls already exist when the Office
            // 2007 black color scheme is applied to this form.
            DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(this, DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black);
        }

        // eventhandler
        //########################################################################

        private void InvokeMatchingButtonEvent(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates; PointToClient converts it to this form's
            // client coordinates before it is compared with button bounds, since EventArgs carries
            // no click position.
            Point formPos = this.PointToClient(System.Windows.Forms.Cursor.Position);

            // Only two levels are searched: the form's direct children, such as the page panels,
            // and their children. A button nested any deeper is not found.
            foreach (Control c in this.Controls)
            {
                foreach (Control b in c.Controls)
                {
                    string n = b.Name;
                    // The exact-type test matches only plain Button instances; a control whose
                    // class derives from Button fails it.
                    if (b.GetType() == typeof(Button))
                    {
                        // Control.Enabled also reads false when a parent is disabled, so buttons
                        // on panels switched off by DisableAllPanels are skipped. Returning on the
                        // first hit means one click triggers at most one button, even where bounds
                        // overlap.
                        if (b.Bounds.Contains(formPos) && b.Enabled)
                        {
                            HandleButtonClicked((Button)b);
                            return;
                        }
                    }
                }
            }
        }

        private void TestMouseCursor(object sender, MouseEventArgs e)
        {
            // Uses the same hit-test as InvokeMatchingButtonEvent, so the hand cursor shows
            // exactly over the buttons that a click at that spot would trigger.
            Point formPos = this.PointToClient(System.Windows.Forms.Cursor.Position);

            foreach (Control c in this.Controls)
            {
                foreach (Control b in c.Controls)
                {
                    string n = b.Name;
                    if (b.GetType() == typeof(Button))
                    {
                        if (b.Bounds.Contains(formPos) && b.Enabled)
                        {
                            this.Cursor = System.Windows.Forms.Cursors.Hand;
                            return;
                        }
                    }
                }

            }
            // Reached only when no enabled button lies under the cursor; resetting here drops the
            // hand shape once the pointer leaves a button.
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Maps a button to its page's action. Each page section is its own if/else chain, and a
        /// button equals at most one field, so one branch runs per call. Next buttons validate with
        /// CheckPageValuesBeforeLeaving(currentPage), which relies on currentPage being the page
        /// that shows the clicked button; on failure nothing else happens and the wizard stays put.
        /// </summary>
        private void HandleButtonClicked(Button button)
        {
            // 1. page
            if(button == buttonInstallTypeSingleNoSync)
            {
                // The installation type is set at once, before any page check, so going back and
                // picking another type simply overwrites it.
                Controller.ConfigGlobal.InstallationType = ConfigurationGlobal.InstallationTypes.SingleInstallation;
                // This path has no passphrase page, so the session network password is derived
                // from an empty input.
                Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword("");
                GotoPage(Pages.SingleUserNoSyncNewUser);
            }
            else if (button == buttonInstallTypeSingleSync)
            {
                // Both the single-with-sync and the team choice record NetworkInstallation; they
                // differ only in the page that follows.
                Controller.ConfigGlobal.InstallationType = ConfigurationGlobal.InstallationTypes.NetworkInstallation;
                GotoPage(Pages.SingleUserSyncSelect);
            }
            else if (button == buttonInstallTypeTeam)
            {
                Controller.ConfigGlobal.InstallationType = ConfigurationGlobal.InstallationTypes.NetworkInstallation;
                GotoPage(Pages.TeamNetType);
            }

            // 2. page - SingleUserNoSyncNewUser
            if (button == buttonSingleUserNoSyncNewUserNext)
            {
                // The user is created only after validation passes. It gets empty strings for two
                // further fields, the two true flags, the default time-span CSV and a random
                // color, the same arguments the other account pages pass.
                if (CheckPageValuesBeforeLeaving(currentPage))
                {
                    // create user
                    Model.Instance.CreateLocalUser(
                        textBoxSingleUserNoSyncLoginName.Text, 
                        textBoxSingleUserNoSyncPassword.Text,
                        textBoxSingleUserNoSyncName.Text,
                        textBoxSingleUserNoSyncEmail.Text,
                        "",
                        "",
                        true,
                        true,
                        EvbeBex.ModelClasses.User.DefaultTimeSpansCsv,
                        EvbeBex.Utilities.GetRandomColor());
                    // The success label on the next page is filled after GotoPage, formatting
                    // SETUP_USER_SUCCESS with the display name just entered.
                    GotoPage(Pages.SingleUserNoSyncLogin);
                    labelSingleUserNoSyncLoginSuccessMsg.Text = string.Format(Gartarel.Resources.Strings.SETUP_USER_SUCCESS, textBoxSingleUserNoSyncName.Text);
                }
            }
            else if (button == buttonSingleUserNoSyncNewUserPrev)
            {
                // Going back leaves InstallationType as set; the next choice on the install type
                // page replaces it.
                GotoPage(Pages.InstallType);
            }

            // 3. page - SingleUserNoSyncLogin
            if (button == buttonSingleUserNoSyncLoginNext)
            {
                GotoPage(Pages.StartGartarel);
            }

            //4. page - SingleUserSyncSelect
            if (button == buttonSingleUserSyncSelectPrev)
            {
                GotoPage(Pages.InstallType);
            }
            else if (button == buttonSingleUserSyncSelectNewNetPass)
            {
                GotoPage(Pages.SingleUserSyncNewNetPass);
            }
            else if (button == buttonSingleUserSyncSelectEnterNetPass)
            {
                GotoPage(Pages.SingleUserSyncEnterNetPass);
            }

            // 5. page - SingleUserSyncNewNetPass
            if (button == buttonSingleUserSyncNewNetPassNext)
            {
                // This page only requires the entry and its repeat to match, so an empty
                // passphrase typed twice passes and is handed to CreateNetPassword.
                if (CheckPageValuesBeforeLeaving(currentPage))
                {
                    // The derived password is kept in the application session, not in
                    // ConfigGlobal.
                    Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword(textBoxSingleUserSyncNewNetPass.Text);
                    GotoPage(Pages.SingleUserSyncNewUser);
                }
            }
            else if (button == buttonSingleUserSyncNewNetPassPrev)
            {
                GotoPage(Pages.SingleUserSyncSelect);
            }

            // 6. page - SingleUserSyncNewUser
            if (button == buttonSingleUserSyncNewUserPrev)
            {
                GotoPage(Pages.SingleUserSyncNewNetPass);
            }
            else if (button == buttonSingleUserSyncNewUserNext && CheckPageValuesBeforeLeaving(currentPage))
            {
                // create user
                Model.Instance.CreateLocalUser(
                    textBoxSingleUserSyncNewUserLogin.Text,
                    textBoxSingleUserSyncNewUserPassword.Text,
                    textBoxSingleUserSyncNewUserName.Text,
                    textBoxSingleUserSyncNewUserEmail.Text,
                    "",
                    "",
                    true,
                    true,
                    EvbeBex.ModelClasses.User.DefaultTimeSpansCsv,
                    EvbeBex.Utilities.GetRandomColor());
                // Reached only when the button matched and validation passed. If validation fails,
                // the && makes the branch false, the chain finds no other match and the page does
                // not change.
                GotoPage(Pages.SingleUserSyncLogin);
                labelSingleUserSyncLoginSuccesMsg.Text = string.Format(Gartarel.Resources.Strings.SETUP_USER_SUCCESS, textBoxSingleUserSyncNewUserName.Text);
            }

            // 7. page - SingleUserSyncLogin
            if (button == buttonSingleUserSyncLoginNext)
            {
                GotoPage(Pages.StartGartarel);
            }

            // 8. Page - SingleUserSyncEnterNetPass
            if (button == buttonSingleUserSyncEnterNetPassNext)
            {
                if (CheckPageValuesBeforeLeaving(currentPage))
                {
                    // The check for this page has nothing to test and returns true, so any entry,
                    // including an empty one, becomes the session password before the connect page
                    // opens.
                    Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword(textBoxSingleUserSyncEnterNetPass.Text);
                    GotoPage(Pages.SingleUserSyncConnect);
                }
            }
            else if (button == buttonSingleUserSyncEnterNetPassPrev)
            {
                GotoPage(Pages.SingleUserSyncSelect);
            }

            // 9. Page - SingleUserSyncConnect
            else if (button == buttonSingleUserSyncConnectPrev)
            {
                // The timer and the pending single-user connection attempt are both stopped before
                // returning, so no attempt keeps running with a passphrase the user is about to
                // change.
                hourGlasTimer.Stop();
                StopTryConnectToPeerServerSingleUserSync();
                GotoPage(Pages.SingleUserSyncEnterNetPass);
            }
            else if (button == buttonSingleUserSyncConnectNext)
            {
                GotoPage(Pages.StartGartarel);
            }

            // 10. Page - TeamNetType
            if (button == buttonTeamNetTypePrev)
            {
                GotoPage(Pages.InstallType);
            }
            else if (button == buttonTeamNetTypePeer)
            {
                // Peer and client/server teams branch into separate sequences: the TeamPeer pages
                // versus the TeamCS, TeamServer and TeamClient pages.
                GotoPage(Pages.TeamPeerSelect);
            }
            else if (button == buttonTeamNetTypeClientServer)
            {
                GotoPage(Pages.TeamCSSelect);
            }

            // 11. Seite - TeamPeerSelect

            if (button == buttonTeamPeerSelectPrev)
            {
                GotoPage(Pages.TeamNetType);
            }
            else if (button == buttonTeamPeerSelectNew)
            {
                GotoPage(Pages.TeamPeerNewNetPass);
            }
            else if (button == buttonTeamPeerSelectEnter)
            {
                GotoPage(Pages.TeamPeerEnterNetPass);
            }

            // 12. Page - TeamPeerNewNetPass

            if (button == buttonTeamPeerNewNetPassPrev)
            {
                GotoPage(Pages.TeamPeerSelect);
            }
            else if (button == buttonTeamPeerNewNetPassNext && CheckPageValuesBeforeLeaving(currentPage))
            {
                // Same pattern as the single-user passphrase page: the passphrase is derived and
                // stored only after the equality check passes.
                Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword(textBoxTeamPeerNewNetPass.Text);
                GotoPage(Pages.TeamPeerNewUser);
            }

            // 13. Page - TeamPeerNewUser

            if (button == buttonTeamPeerNewUserPrev)
            {
                GotoPage(Pages.TeamPeerNewNetPass);
            }
            else if (button == buttonTeamPeerNewUserNext && CheckPageValuesBeforeLeaving(currentPage))
            {
                // create new local user
                Model.Instance.CreateLocalUser(
                    textBoxTeamPeerNewUserLogin.Text,
                    textBoxTeamPeerNewUserPass.Text,
                    textBoxTeamPeerNewUserName.Text,
                    textBoxTeamPeerNewUserEmail.Text,
                    "",
                    "",
                    true,
                    true,
                    EvbeBex.ModelClasses.User.DefaultTimeSpansCsv,
                    EvbeBex.Utilities.GetRandomColor());
                // The account is created before the page change, and the confirmation label is
                // then filled from the name box of the page just left.
                GotoPage(Pages.TeamPeerLogin);
                labelTeamPeerLoginSuccessMsg.Text = string.Format(Gartarel.Resources.Strings.SETUP_USER_SUCCESS, textBoxTeamPeerNewUserName.Text);
            }

            // 14. Page TeamPeerLogin
            if (button == buttonTeamPeerLoginNext)
            {
                GotoPage(Pages.StartGartarel);
            }


            // 15 Page - TeamPeerEnterNetPass
            if (button == buttonTeamPeerEnterNetPassPrev)
            {
                GotoPage(Pages.TeamPeerSelect);
            }
            else if (button == buttonTeamPeerEnterNetPassNext)
            {
                // Unlike most Next buttons, this one calls no page check.
                // CheckPageValuesBeforeLeaving has no case for TeamPeerEnterNetPass, so its
                // default would accept the page anyway.
                Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword(textBoxTeamPeerEnterNetPass.Text);
                GotoPage(Pages.TeamPeerConnect);
            }

            // 16. Page TeamPeerConnect
            else if (button == buttonTeamPeerConnectPrev)
            {
                // Mirrors the single-user connect page: stop the timer and the team peer
                // connection attempt before going back to passphrase entry.
                hourGlasTimer.Stop();
                StopTryConnectToPeerServerTeam();
                GotoPage(Pages.TeamPeerEnterNetPass);
            }
            else if (button == buttonTeamPeerConnectNext)
            {
                GotoPage(Pages.StartGartarel);
            }

            // 17. Page TeamCSSelect
            if (button == buttonTeamCSSelectPrev)
            {
                GotoPage(Pages.TeamNetType);
            }
            else if (button == buttonTeamCSSelectServer)
            {
                // Choosing server leads to a verify page first; LanServerSetting is set only once
                // that page confirms the role.
                GotoPage(Pages.TeamServerVerify);
            }
            else if (button == buttonTeamCSSelectClient)
            {
                // Choosing client sets StaticClient immediately and then asks for confirmation on
                // TeamClientVerify.
                Controller.ConfigGlobal.LanServerSetting = ConfigurationGlobal.LanServerSettings.StaticClient;
                GotoPage(Pages.TeamClientVerify);
            }

            // 18. Page TeamServerVerify
            if (button == buttonTeamServerVerifyPrev)
            {
                GotoPage(Pages.TeamCSSelect);
            }
            else if (button == buttonTeamServerVerifyServer)
            {
                // The verify page can still switch the role. Server records StaticServer and goes
                // on to passphrase setup; Client records StaticClient and skips to the server
                // connection data page.
                Controller.ConfigGlobal.LanServerSetting = ConfigurationGlobal.LanServerSettings.StaticServer;
                GotoPage(Pages.TeamServerNewNetPass);
            }
            else if (button == buttonTeamServerVerifyClient)
            {
                Controller.ConfigGlobal.LanServerSetting = ConfigurationGlobal.LanServerSettings.StaticClient;
                GotoPage(Pages.TeamClientServerData);
            }


            // 19. Page TeamServerNewNetPass
            if (button == buttonTeamServerNewNetPassPrev)
            {
                GotoPage(Pages.TeamServerVerify);
            }
            else if (button == buttonTeamServerNewNetPassNext && CheckPageValuesBeforeLeaving(currentPage))
            {
                Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword(textBoxTeamServerNewNetPass.Text);
                GotoPage(Pages.TeamServerPort);
            }
            // 20. Page TeamServerPort
            if (button == buttonTeamServerPortPrev)
            {
                GotoPage(Pages.TeamServerNewNetPass);
            }
            else if (button == buttonTeamServerPortNext)
            {
                if (CheckPageValuesBeforeLeaving(currentPage))
                {
                    // Int32.Parse cannot throw here because the check just parsed the same text
                    // with TryParse and required 1 to 65535. For example "8080" is stored as 8080,
                    // while "0", "70000" or "abc" stop at validation.
                    Controller.ConfigGlobal.LanServerListenPort = Int32.Parse(textBoxTeamServerPort.Text);
                    GotoPage(Pages.TeamServerWithAccount);
                }
            }

            // 21. Page TeamServerWithAccount
            if (button == buttonTeamServerWithAccountPrev)
            {
                GotoPage(Pages.TeamServerPort);
            }
            else if (button == buttonTeamServerWithAccountNo)
            {
                // Without an account the server path goes straight to the start page; with one it
                // first creates a local user on TeamServerNewUser.
                GotoPage(Pages.TeamServerStart);
            }
            else if (button == buttonTeamServerWithAccountYes)
            {
                GotoPage(Pages.TeamServerNewUser);
            }

            // 22. Page TeamServerStart
            if (button == buttonTeamServerStart)
            {
                GotoPage(Pages.StartGartarel);
            }

            // 23. Page TeamServerNewUser
            if (button == buttonTeamServerNewUserPrev)
            {
                GotoPage(Pages.TeamServerWithAccount);
            }
            else if (button == buttonTeamServerNewUserNext)
            {
                if (CheckPageValuesBeforeLeaving(currentPage))
                {
                    // create new local user
                    Model.Instance.CreateLocalUser(
                        textBoxTeamServerNewUserLogin.Text,
                        textBoxTeamServerNewUserPass.Text,
                        textBoxTeamServerNewUserName.Text,
                        textBoxTeamServerNewUserEmail.Text,
                        "",
                        "",
                        true,
                        true,
                        EvbeBex.ModelClasses.User.DefaultTimeSpansCsv,
                        EvbeBex.Utilities.GetRandomColor());
                    // As on the other account pages, the user exists before the login page
                    // appears, and the label names the display name entered.
                    GotoPage(Pages.TeamServerLogin);
                    labelTeamServerLoginSuccessMsg.Text = string.Format(Gartarel.Resources.Strings.SETUP_USER_SUCCESS, textBoxTeamServerNewUserName.Text);
                }
            }

            // 24. Page TeamServerLogin
            if (button == buttonTeamServerLogin)
            {
                GotoPage(Pages.StartGartarel);
            }

            // 25. Page TeamClientVerify
            if (button == buttonTeamClientVerifyPref)
            {
                GotoPage(Pages.TeamCSSelect);
            }
            else if (button == buttonTeamClientVerifyNext)
            {
                GotoPage(Pages.TeamClientServerData);
            }


            // 26. Page TeamClientServerData
            if (button == buttonTeamClientServerDataPrev)
            {
                GotoPage(Pages.TeamClientVerify);
            }
            else if (button == buttonTeamClientServerDataNext)
            {
                if (CheckPageValuesBeforeLeaving(currentPage))
                {
                    // Host, port and passphrase are written only after the page check passes, so a
                    // failed check keeps the previous values. The port parse cannot fail for the
                    // same reason as on the server port page.
                    Controller.ConfigGlobal.LanClientConnectToHostName = textBoxTeamClientServerDataHost.Text;
                    Controller.ConfigGlobal.LanClientConnectToHostPort = Int32.Parse(textBoxTeamClientServerDataPort.Text);
                    Controller.ApplicationSession.NetworkPassword = EvbeBex.Utilities.CreateNetPassword(textBoxTeamClientServerDataNetPass.Text);
                    GotoPage(Pages.TeamClientConnect);
                }
            }

            // 27. Page TeamClientConnect
            else if (button == buttonTeamClientConnectPrev)
            {
                GotoPage(Pages.TeamClientServerData);
            }
            else if (button == buttonTeamClientConnectNext)
            {
                GotoPage(Pages.StartGartarel);
            }
        }

        /// <summary>
        /// Returns whether the given page may be left. Checks run in field order and stop at the
        /// first failure, which gets its message through errorProvider; later fields are not
        /// examined. Pages without a case return true, and an exception is logged and yields false,
        /// which keeps the user on the page.
        /// </summary>
        private bool CheckPageValuesBeforeLeaving(Pages page)
        {
            try
            {
                switch (page)
                {
                    // SingleUserNoSyncNewUser
                    case Pages.SingleUserNoSyncNewUser:

                        // Name is required
                        if (this.textBoxSingleUserNoSyncName.Text == "")
                        {
                            // The order is name, login, password, repeat. With both name and login
                            // empty, only the name error is set. Only the exact empty string is
                            // rejected.
                            errorProvider.SetError(this.textBoxSingleUserNoSyncName, Gartarel.Resources.Strings.SETUP_ENTER_NAME);
                            return false;
                        }

                        // Loginname is required
                        if (this.textBoxSingleUserNoSyncLoginName.Text == "")
                        {
                            errorProvider.SetError(this.textBoxSingleUserNoSyncLoginName, Gartarel.Resources.Strings.SETUP_ENTER_LOGIN_NAME);
                            return false;
                        }

                        // Password required
                        if (this.textBoxSingleUserNoSyncPassword.Text == "")
                        {
                            errorProvider.SetError(this.textBoxSingleUserNoSyncPassword, Gartarel.Resources.Strings.SETUP_ENTER_PASSWORD);
                            return false;
                        }

                        // Check both passwords eqialy
                        if (this.textBoxSingleUserNoSyncPassword.Text != this.textBoxSingleUserNoSyncPasswordRepeat.Text)
                        {
                            // String != is an ordinal comparison, so case and spacing must match
                            // exactly between password and repeat.
                            errorProvider.SetError(this.textBoxSingleUserNoSyncPasswordRepeat, Gartarel.Resources.Strings.SETUP_PASSWORD_REPEAT);
                            return false;
                        }
                        return true;

                    // SingleUserSyncNetPass
                    case Pages.SingleUserSyncNewNetPass:

                        // Check both passwords eqialy
                        if (this.textBoxSingleUserSyncNewNetPass.Text != this.textBoxSingleUserSyncNewNetPassRepeat.Text)
                        {
                            // Net passphrase pages only compare the entry with its repeat; both
                            // left empty are accepted.
                            errorProvider.SetError(this.textBoxSingleUserSyncNewNetPassRepeat, Gartarel.Resources.Strings.SETUP_NETPASS_REPEAT);
                            return false;
                        }
                        return true;

                    // SingleUserSyncNewUser
                    case Pages.SingleUserSyncNewUser:

                        // Name is required
                        if (this.textBoxSingleUserSyncNewUserName.Text == "")
                        {
                            errorProvider.SetError(this.textBoxSingleUserSyncNewUserName, Gartarel.Resources.Strings.SETUP_ENTER_NAME);
                            return false;
                        }

                        // Loginame is required
                        if (this.textBoxSingleUserSyncNewUserLogin.Text == "")
                        {
                            errorProvider.SetError(this.textBoxSingleUserSyncNewUserLogin, Gartarel.Resources.Strings.SETUP_ENTER_LOGIN_NAME);
                            return false;
                        }

                        // Password required
                        if (this.textBoxSingleUserSyncNewUserPassword.Text == "")
                        {
                            errorProvider.SetError(this.textBoxSingleUserSyncNewUserPassword, Gartarel.Resources.Strings.SETUP_ENTER_PASSWORD);
                            return false;
                        }

                        // Check both passwords eqialy
                        if (this.textBoxSingleUserSyncNewUserPassword.Text != this.textBoxSingleUserSyncNewUserPasswordRepeat.Text)
                        {
                            errorProvider.SetError(this.textBoxSingleUserSyncNewUserPasswordRepeat, Gartarel.Resources.Strings.SETUP_PASSWORD_REPEAT);
                            return false;
                        }
                        return true;

                    // SingleUserSyncEnterNetPass
                    case Pages.SingleUserSyncEnterNetPass:

                        // there is no value to check
                        return true;

                    // TeamPeerNewNetPass
                    case Pages.TeamPeerNewNetPass:

                        // Check both passwords eqialy
                        if (this.textBoxTeamPeerNewNetPass.Text != this.textBoxTeamPeerNewNetPassRepeat.Text)
                        {
                            // Same rule as the single-user passphrase page: only a mismatch
                            // between entry and repeat fails.
                            errorProvider.SetError(this.textBoxTeamPeerNewNetPassRepeat, Gartarel.Resources.Strings.SETUP_NETPASS_REPEAT);
                            return false;
                        }
                        return true;


                    // TeamPeerNewUser
                    case Pages.TeamPeerNewUser:

                        // Name is required
                        if (this.textBoxTeamPeerNewUserName.Text == "")
                        {
                            errorProvider.SetError(this.textBoxTeamPeerNewUserName, Gartarel.Resources.Strings.SETUP_ENTER_NAME);
                            return false;
                        }

                        // Loginame is required
                        if (this.textBoxTeamPeerNewUserLogin.Text == "")
                        {
                            errorProvider.SetError(this.textBoxTeamPeerNewUserLogin, Gartarel.Resources.Strings.SETUP_ENTER_LOGIN_NAME);
                            return false;
                        }

                        // Password required
                        if (this.textBoxTeamPeerNewUserPass.Text == "")
                        {
                            errorProvider.SetError(this.textBoxTeamPeerNewUserPass, Gartarel.Resources.Strings.SETUP_ENTER_PASSWORD);
                            return false;
                        }

                        // Check both passwords eqialy
                        if (this.textBoxTeamPeerNewUserPass.Text != this.textBoxTeamPeerNewUserPassRepeat.Text)
                        {
                            errorProvider.SetError(this.textBoxTeamPeerNewUserPassRepeat, Gartarel.Resources.Strings.SETUP_PASSWORD_REPEAT);
                            return false;
                        }

                        return true;


                    // TeamServerNewNetPass
                    case Pages.TeamServerNewNetPass:

                        // Check both passwords eqialy
                        if (this.textBoxTeamServerNewNetPass.Text != this.textBoxTeamServerNewNetPassRepeat.Text)
                        {
                            // The server passphrase follows the same equality-only rule as the
                            // other passphrase pages.
                            errorProvider.SetError(this.textBoxTeamServerNewNetPassRepeat, Gartarel.Resources.Strings.SETUP_NETPASS_REPEAT);
                            return false;
                        }
                        return true;

                    // TeamServerPort
                    case Pages.TeamServerPort:

                        // is number
                        Int32 port=11202;

                        // port is declared in this case and reused by the TeamClientServerData
                        // case, since switch sections share one scope. TryParse overwrites the
                        // initial value either way, with 0 on failure. Example: "65535" returns
                        // true; "65536", "0", "-1" or "12a" fall through to the error.
                        if(Int32.TryParse(textBoxTeamServerPort.Text, out port))
                        {
                            if(port > 0 && port < 65536)
                            {
                                return true;
                            }
                        }
                        
                        errorProvider.SetError(this.textBoxTeamServerPort, "Bitte geben Sie eine gültige Port-Nummer ein.");
                        return false;

                    // TeamServerNewUser
                    case Pages.TeamServerNewUser:

                        // Name is required
                        if (this.textBoxTeamServerNewUserName.Text == "")
                        {
                            errorProvider.SetError(this.textBoxTeamServerNewUserName, Gartarel.Resources.Strings.SETUP_ENTER_NAME);
                            return false;
                        }

                        // Loginame is required
                        if (this.textBoxTeamServerNewUserLogin.Text == "")
                        {
                            errorProvider.SetError(this.textBoxTeamServerNewUserLogin, Gartarel.Resources.Strings.SETUP_ENTER_LOGIN_NAME);
                            return false;
                        }

                        // Password required
                        if (this.textBoxTeamServerNewUserPass.Text == "")
                        {
                            errorProvider.SetError(this.textBoxTeamServerNewUserPass, Gartarel.Resources.Strings.SETUP_ENTER_PASSWORD);
                            return false;
                        }

                        // Check both passwords eqialy
                        if (this.textBoxTeamServerNewUserPass.Text != this.textBoxTeamServerNewUserPassRepeat.Text)
                        {
                            errorProvider.SetError(this.textBoxTeamServerNewUserPassRepeat, Gartarel.Resources.Strings.SETUP_PASSWORD_REPEAT);
                            return false;
                        }
                        return true;

                    // TeamClientServerData
                    case Pages.TeamClientServerData:

                        // has Hostname?
                        if (this.textBoxTeamClientServerDataHost.Text == "")
                        {
                            // The host is only tested for being non-empty; its form is not checked
                            // here.
                            errorProvider.SetError(this.textBoxTeamClientServerDataHost, Gartarel.Resources.Strings.SETUP_ENTER_HOST);
                            return false;

                        }

                        // is number
                        port = 11202;

                        // Reached only after the host check passed. It applies the same range as
                        // the server port, 1 through 65535.
                        if (Int32.TryParse(textBoxTeamClientServerDataPort.Text, out port))
                        {
                            if (port > 0 && port < 65536)
                            {
                                return true;
                            }
                        }

                        errorProvider.SetError(this.textBoxTeamClientServerDataPort, Gartarel.Resources.Strings.SETUP_ENTER_PORT);
                        return false;

                    // Pages without input, such as selection, login and connect pages, fall here
                    // and can always be left.
                    default:
                        return true;
                }

            }
            catch (Exception e)
            {
                // An exception from any check is logged, then control falls to the return false
                // below.
                EvbeBex.Debug.WriteLogLine(e);
            }
            return false;
        }

        /// <summary>
        /// Disables each direct child of the form whose exact type is Panel; derived panel types
        /// and nested panels are untouched. A disabled panel also makes its buttons report Enabled
        /// as false, which the cursor hit-tests rely on.
        /// </summary>
        private void DisableAllPanels()
        {
            foreach (Control p in this.Controls)
            {
                if (p.GetType() == typeof(Panel))
                {
                    p.Enabled = false;
                }
            }
        }
    }
}
