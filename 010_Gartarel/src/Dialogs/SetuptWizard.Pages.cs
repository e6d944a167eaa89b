/*
 * Runs the setup wizard's page navigation and the three pages that wait for a network connection.
 * GotoPage shows one panel per Pages value. On a connect page it resets the status display, starts
 * an hourglass timer and starts a background thread that initialises local networking and
 * subscribes that page's view-update method to model and LAN events. Those update methods marshal
 * themselves onto the UI thread, tick the three check marks and enable Next once an enabled user
 * account exists. The timer animates the hourglass and gives up 30 seconds after the thread has
 * recorded networkingStartedAt. The fields networkingStarted, networkingStartedAt, currentPage,
 * dropFrames and hourGlasTimer are shared by all of this.
 */
#region Using directives

using System;
using System.Net;
using System.Threading;
using DevComponents.DotNetBar;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using System.Resources;
using System.Net.Sockets;
using Gartarel.Configuration;
using Gartarel.Network;
using Gartarel.Views;
using EvbeBex;
using EvbeBex.ModelClasses;
using EvbeBex.Shared;
using Gartarel.Properties;
using System.Runtime.Remoting;

#endregion

namespace Gartarel.Dialogs
{
    /// <summary>
    /// Dialog for entering setup information
    /// </summary>
    public partial class SetuptWizard : Office2007Form
    {
        /// <summary>
        /// Parameterless delegate through which the Update...View methods re-run themselves on the
        /// UI thread with Control.Invoke.
        /// </summary>
        private delegate void UpdateDelegate();
        
        /// <summary>
        /// One value per wizard panel. Values are numbered from 0 in declaration order, so
        /// SingleUserSyncConnect is 8, TeamPeerConnect is 15 and TeamClientConnect is 26, matching
        /// the region titles further down.
        /// </summary>
        public enum Pages
        {
            InstallType,
            SingleUserNoSyncNewUser,
            SingleUserNoSyncLogin,
            SingleUserSyncSelect,
            SingleUserSyncNewNetPass,
            SingleUserSyncNewUser,
            SingleUserSyncLogin,
            SingleUserSyncEnterNetPass,
            SingleUserSyncConnect,
            TeamNetType,
            TeamPeerSelect,
            TeamPeerNewNetPass,
            TeamPeerNewUser,
            TeamPeerLogin,
            TeamPeerEnterNetPass,
            TeamPeerConnect,
            TeamCSSelect,
            TeamServerVerify,
            TeamServerNewNetPass,
            TeamServerPort,
            TeamServerWithAccount,
            TeamServerStart,
            TeamServerNewUser,
            TeamServerLogin,
            TeamClientVerify,
            TeamClientServerData,
            TeamClientConnect,
            StartGartarel
        }


        #region GotoPage

        /// <summary>
        /// Every case except StartGartarel brings its panel to the front and enables it, so the
        /// page on top is the only one taking input. The three connect cases also start a
        /// connection attempt. StartGartarel closes the dialog instead of showing a panel.
        /// </summary>
        private void GotoPage(Pages page)
        {
            // Clears input on the page being left. That panel stays behind the new one rather than
            // being hidden, so without this it could still take focus.
            DisableAllPanels();

            switch (page)
            {
                case Pages.InstallType:
                    panelInstallType.BringToFront();
                    panelInstallType.Enabled = true;
                    break;

                case Pages.SingleUserNoSyncNewUser:
                    panelSingleUserNoSyncNewUser.BringToFront();
                    panelSingleUserNoSyncNewUser.Enabled = true;
                    break;

                case Pages.SingleUserNoSyncLogin:
                    panelSingleUserNoSyncLogin.BringToFront();
                    panelSingleUserNoSyncLogin.Enabled = true;
                    break;

                case Pages.SingleUserSyncSelect:
                    panelSingleUserSyncSelect.BringToFront();
                    panelSingleUserSyncSelect.Enabled = true;
                    break;

                case Pages.SingleUserSyncNewNetPass:
                    panelSingleUserSyncNewNetPass.BringToFront();
                    panelSingleUserSyncNewNetPass.Enabled = true;
                    break;

                case Pages.SingleUserSyncNewUser:
                    panelSingleUserSyncNewUser.BringToFront();
                    panelSingleUserSyncNewUser.Enabled = true;
                    break;

                case Pages.SingleUserSyncLogin:
                    panelSingleUserSyncLogin.BringToFront();
                    panelSingleUserSyncLogin.Enabled = true;
                    // The firewall dialog is modal when shown, so this page becomes usable only
                    // after the user closes it.
                    DisplayFirewallHelp();
                    break;

                case Pages.SingleUserSyncEnterNetPass:
                    panelSingleUserSyncEnterNetPass.BringToFront();
                    panelSingleUserSyncEnterNetPass.Enabled = true;
                    break;

                case Pages.SingleUserSyncConnect:
                    panelSingleUserSyncConnect.BringToFront();
                    panelSingleUserSyncConnect.Enabled = true;
                    // Next stays disabled until the view update sees at least one enabled user.
                    // The button image follows the configured culture: German for de-DE, English
                    // for every other culture.
                    buttonSingleUserSyncConnectNext.Enabled = false;
                    if (Controller.ConfigLocal.CurrentCulture.ToString() == "de-DE")
                    {
                        buttonSingleUserSyncConnectNext.Image = Resources.Setup.de_weiter_disabled;
                    }
                    else
                    {
                        buttonSingleUserSyncConnectNext.Image = Resources.Setup.en_weiter_disabled;
                    }
                    // The labels and all three check marks are reset on every entry, so a repeat
                    // visit does not show an earlier attempt's results.
                    labelSingleUserSyncConnectNetworkState.Text = Resources.Strings.SETUP_NO_CONNECTION;
                    labelSingleUserSyncConnectSyncState.Text = "...";
                    labelSingleUserSyncConnectUserCount.Text = "...";
                    pictureBoxSingleUserSyncConnectOk1.Visible = false;
                    pictureBoxSingleUserSyncConnectOk2.Visible = false;
                    pictureBoxSingleUserSyncConnectOk3.Visible = false;
                    labelSingleUserSyncConnectWaitMsg.Text = Resources.Strings.SETUP_WAIT_FOR_ACCOUNTS;
                    // With MaxValue, DateTime.Now minus this value is negative, so the 30-second
                    // check in hourGlasTimer_Tick cannot fire until the background thread stores
                    // the real start time.
                    networkingStartedAt = DateTime.MaxValue;
                    // The timer starts before the firewall dialog. The modal dialog keeps pumping
                    // messages, so the timer keeps ticking while it is open.
                    StartHourGlasses();
                    DisplayFirewallHelp();
                    // The attempt runs on a background thread so InitLocalNetworking does not
                    // block the UI. IsBackground lets the process exit without waiting for it. The
                    // thread only starts after DisplayFirewallHelp has returned.
                    Thread tryConnectToPeerServerSingleUserSyncThread = new Thread(new ThreadStart(TryConnectToPeerServerSingleUserSync));
                    tryConnectToPeerServerSingleUserSyncThread.IsBackground = true;
                    tryConnectToPeerServerSingleUserSyncThread.Start();
                    break;

                case Pages.TeamNetType:
                    panelTeamNetType.BringToFront();
                    panelTeamNetType.Enabled = true;
                    break;

                case Pages.TeamPeerSelect:
                    panelTeamPeerSelect.BringToFront();
                    panelTeamPeerSelect.Enabled = true;
                    break;

                case Pages.TeamPeerNewNetPass:
                    panelTeamPeerNewNetPass.BringToFront();
                    panelTeamPeerNewNetPass.Enabled = true;
                    break;

                case Pages.TeamPeerNewUser:
                    panelTeamPeerNewUser.BringToFront();
                    panelTeamPeerNewUser.Enabled = true;
                    break;

                case Pages.TeamPeerLogin:
                    panelTeamPeerLogin.BringToFront();
                    panelTeamPeerLogin.Enabled = true;
                    DisplayFirewallHelp();
                    break;

                case Pages.TeamPeerEnterNetPass:
                    panelTeamPeerEnterNetPass.BringToFront();
                    panelTeamPeerEnterNetPass.Enabled = true;
                    break;

                case Pages.TeamPeerConnect:
                    panelTeamPeerConnect.BringToFront();
                    panelTeamPeerConnect.Enabled = true;
                    // Same sequence as SingleUserSyncConnect, but with the TeamPeer controls. The
                    // thread runs TryConnectToPeerServerTeam.
                    buttonTeamPeerConnectNext.Enabled = false;
                    if (Controller.ConfigLocal.CurrentCulture.ToString() == "de-DE")
                    {
                        buttonTeamPeerConnectNext.Image = Resources.Setup.de_weiter_disabled;
                    }
                    else
                    {
                        buttonTeamPeerConnectNext.Image = Resources.Setup.en_weiter_disabled;
                    }
                    labelTeamPeerConnectNetState.Text = Resources.Strings.SETUP_NO_CONNECTION;
                    labelTeamPeerConnectSyncState.Text = "...";
                    labelTeamPeerConnectUserAccounts.Text = "...";
                    pictureBoxTeamPeerConnectOk1.Visible = false;
                    pictureBoxTeamPeerConnectOk2.Visible = false;
                    pictureBoxTeamPeerConnectOk3.Visible = false;
                    labelTeamPeerConnectWaitMsg.Text = Resources.Strings.SETUP_WAIT_FOR_ACCOUNTS;
                    networkingStartedAt = DateTime.MaxValue;
                    StartHourGlasses();
                    DisplayFirewallHelp();
                    Thread tryConnectToPeerServerTeamThreadL = new Thread(new ThreadStart(TryConnectToPeerServerTeam));
                    tryConnectToPeerServerTeamThreadL.IsBackground = true;
                    tryConnectToPeerServerTeamThreadL.Start();
                    break;


                case Pages.TeamCSSelect:
                    panelTeamCSSelect.BringToFront();
                    panelTeamCSSelect.Enabled = true;
                    break;

                case Pages.TeamServerVerify:
                    panelTeamServerVerify.BringToFront();
                    panelTeamServerVerify.Enabled = true;
                    break;

                case Pages.TeamServerNewNetPass:
                    panelTeamServerNewNetPass.BringToFront();
                    panelTeamServerNewNetPass.Enabled = true;
                    break;

                case Pages.TeamServerPort:
                    panelTeamServerPort.BringToFront();
                    panelTeamServerPort.Enabled = true;
                    break;

                case Pages.TeamServerWithAccount:
                    panelTeamServerWithAccount.BringToFront();
                    panelTeamServerWithAccount.Enabled = true;
                    break;

                case Pages.TeamServerStart:
                    panelTeamServerStart.BringToFront();
                    panelTeamServerStart.Enabled = true;
                    DisplayFirewallHelp();
                    break;

                case Pages.TeamServerNewUser:
                    panelTeamServerNewUser.BringToFront();
                    panelTeamServerNewUser.Enabled = true;
                    break;

                case Pages.TeamServerLogin:
                    panelTeamServerLogin.BringToFront();
                    panelTeamServerLogin.Enabled = true;
                    DisplayFirewallHelp();
                    break;

                case Pages.TeamClientVerify:
                    panelTeamClientVerify.BringToFront();
                    panelTeamClientVerify.Enabled = true;
                    break;

                case Pages.TeamClientServerData:
                    panelTeamClientServerData.BringToFront();
                    panelTeamClientServerData.Enabled = true;
                    break;

                case Pages.TeamClientConnect:
                    panelTeamClientConnect.BringToFront();
                    panelTeamClientConnect.Enabled = true;
                    // Same sequence again with the TeamClient controls. The thread runs
                    // TryConnectToStaticServerTeam, whose view update tests for a static server
                    // connection instead of an elected LAN server.
                    buttonTeamClientConnectNext.Enabled = false;
                    if (Controller.ConfigLocal.CurrentCulture.ToString() == "de-DE")
                    {
                        buttonTeamClientConnectNext.Image = Resources.Setup.de_weiter_disabled;
                    }
                    else
                    {
                        buttonTeamClientConnectNext.Image = Resources.Setup.en_weiter_disabled;
                    }
                    labelTeamClientConnectNetState.Text = Resources.Strings.SETUP_NO_CONNECTION;
                    labelTeamClientConnectSyncState.Text = "...";
                    labelTeamClientConnectUserAccounts.Text = "...";
                    pictureBoxTeamClientConnectOk1.Visible = false;
                    pictureBoxTeamClientConnectOk2.Visible = false;
                    pictureBoxTeamClientConnectOk3.Visible = false;
                    labelTeamClientConnectWaitMsg.Text = Resources.Strings.SETUP_WAIT_FOR_ACCOUNTS;
                    networkingStartedAt = DateTime.MaxValue;
                    StartHourGlasses();
                    DisplayFirewallHelp();
                    Thread tryConnectToPeerServerTeamThread = new Thread(new ThreadStart(TryConnectToStaticServerTeam));
                    tryConnectToPeerServerTeamThread.IsBackground = true;
                    tryConnectToPeerServerTeamThread.Start();
                    break;

                case Pages.StartGartarel:
                    // networking has to be initialized for a network installation
                    if (Controller.ConfigGlobal.InstallationType == ConfigurationGlobal.InstallationTypes.NetworkInstallation && networkingStarted == false)
                    {
                        // Networking is initialised here only when no connect page has left it
                        // running. networkingStarted stays true after a TryConnect method unless a
                        // Stop method has since cleared it.
                        controller.InitLocalNetworking(true);
                    }

                    // On a form shown with ShowDialog, setting DialogResult closes it and returns
                    // OK to the caller. currentPage is still assigned below.
                    DialogResult = DialogResult.OK;
                    break;
            }

            // currentPage is assigned only after the switch. Timer ticks that run while this
            // call's firewall dialog is open still see the previous page, so the new page's
            // hourglass branch starts once the dialog closes.
            currentPage = page;

            // Keeps the online-help icon above whichever panel was just brought to the front.
            pictureBoxOnlineHelp.BringToFront();
        }

        #endregion

        #region DisplayFirewallHelp

        /// <summary>
        /// Shows FirewallHelp modally only when FindFirewall reports something other than
        /// NoFirewall. The instance is returned either way, and the calls in GotoPage ignore it.
        /// </summary>
        private static FirewallHelp DisplayFirewallHelp()
        {
            FirewallHelp firewallHelp = new FirewallHelp();
            if (firewallHelp.FindFirewall() != FirewallHelp.FirewallTypes.NoFirewall)
            {
                firewallHelp.ShowDialog();
            }

            return firewallHelp;
        }

        #endregion

        #region StartHourGlasses

        /// <summary>
        /// Creates a new WinForms timer and assigns it to hourGlasTimer; it ticks on the UI thread
        /// every 100 ms. Tag holds the last drawn frame index and starts at 0, so the first drawn
        /// frame is 1. The view updates and the error handlers stop this timer.
        /// </summary>
        void StartHourGlasses()
        {
            hourGlasTimer = new System.Windows.Forms.Timer();
            hourGlasTimer.Interval = 100;
            hourGlasTimer.Tag = 0;
            hourGlasTimer.Tick += new EventHandler(hourGlasTimer_Tick);
            hourGlasTimer.Start();
        }

        #endregion

        #region hourGlasTimer_Tick

        void hourGlasTimer_Tick(object sender, EventArgs e)
        {
            // The frame index cycles from 1 to 8. With Tag at 8 the next index is 9, which wraps
            // to 1.
            int index = (int)hourGlasTimer.Tag + 1;
            if (index > 8)
            {
                index = 1;
            }

            // The frame image is picked before the page checks. A tick that is dropped or times
            // out simply discards it.
            Image image = null;
            if (index == 1)
            {
                image = Resources.Setup.wait_1;
            }
            else if (index == 2)
            {
                image = Resources.Setup.wait_2;
            }
            else if (index == 3)
            {
                image = Resources.Setup.wait_3;
            }
            else if (index == 4)
            {
                image = Resources.Setup.wait_4;
            }
            else if (index == 5)
            {
                image = Resources.Setup.wait_5;
            }
            else if (index == 6)
            {
                image = Resources.Setup.wait_6;
            }
            else if (index == 7)
            {
                image = Resources.Setup.wait_7;
            }
            else
            {
                image = Resources.Setup.wait_8;
            }

            // Only the branch for the current connect page acts. On any other page the tick does
            // nothing, although the timer keeps running.
            if (currentPage == Pages.SingleUserSyncConnect)
            {
                // While networkingStartedAt is MaxValue the difference is negative and this never
                // triggers. Once the thread sets the start time, the page gives up after 30
                // seconds: it stops networking and shows an error. The error handler stops the
                // timer, so no further frames are drawn.
                TimeSpan difference = DateTime.Now - networkingStartedAt;
                if (difference.TotalSeconds >= 30)
                {
                    StopTryConnectToPeerServerSingleUserSync();
                    HanldleTryConnectToPeerServerSingleUserSyncError();
                    return;
                }

                // dropFrames holds the current frame without advancing Tag. It is set after frames
                // 1 and 5 are drawn, so those two stay on screen for five ticks (500 ms) and the
                // other six frames for one tick each. One full cycle is therefore 16 ticks, about
                // 1.6 s.
                if (dropFrames > 0)
                {
                    dropFrames--;
                    return;
                }

                pictureBoxSingleUserSyncConnectUserCount.Image = image;
                pictureBoxSingleUserSyncConnectUserCount.Visible = true;
                // Tag advances only when a frame is actually drawn, so dropped ticks never skip a
                // frame.
                hourGlasTimer.Tag = index;
                // dropFrames is shared by all three branches, but only the current page's branch
                // runs, so the counter belongs to that page.
                if (index == 5 || index == 1)
                {
                    dropFrames = 4;
                }
            }

            if (currentPage == Pages.TeamPeerConnect)
            {
                // Same timeout, frame-hold and drawing rules as above, applied to the
                // TeamPeerConnect controls and its error handler.
                TimeSpan difference = DateTime.Now - networkingStartedAt;
                if (difference.TotalSeconds >= 30)
                {
                    StopTryConnectToPeerServerTeam();
                    HanldleTryConnectToPeerServerTeamError();
                    return;
                }

                if (dropFrames > 0)
                {
                    dropFrames--;
                    return;
                }

                pictureBoxTeamPeerConnectWait.Image = image;
                pictureBoxTeamPeerConnectWait.Visible = true;
                hourGlasTimer.Tag = index;
                if (index == 5 || index == 1)
                {
                    dropFrames = 4;
                }
            }

            if (currentPage == Pages.TeamClientConnect)
            {
                // Same rules for TeamClientConnect. The timeout stops networking through
                // StopTryConnectToPeerServerTeam, whose body matches
                // StopTryConnectToStaticServerTeam, then reports through the client page's error
                // handler.
                TimeSpan difference = DateTime.Now - networkingStartedAt;
                if (difference.TotalSeconds >= 30)
                {
                    StopTryConnectToPeerServerTeam();
                    HanldleTryConnectToServerTeamError();
                    return;
                }

                if (dropFrames > 0)
                {
                    dropFrames--;
                    return;
                }

                pictureBoxTeamClientConnectWait.Image = image;
                pictureBoxTeamClientConnectWait.Visible = true;
                hourGlasTimer.Tag = index;
                if (index == 5 || index == 1)
                {
                    dropFrames = 4;
                }
            }
        }

        #endregion


        #region Page 8: SingleUserSyncConnect

        #region View

        /// <summary>
        /// Update the display because the database has changed 
        /// </summary>
        public void UpdateSingleUserSyncConnectView()
        {
            //
            // if we are not in the Gui thread use Invoke
            //
            if (this.InvokeRequired)
            {
                // Model and LAN events can call this from other threads. Invoke is synchronous, so
                // the raising thread waits until the UI thread has finished the update.
                UpdateDelegate updateDelegate = new UpdateDelegate(UpdateSingleUserSyncConnectView);
                this.Invoke(updateDelegate);
                return;
            }

            try
            {
                // updating the model state

                labelSingleUserSyncConnectNetworkState.Text = Controller.NetworkStatusText;
                labelSingleUserSyncConnectSyncState.Text = Model.Instance.GetSynchronizationStateText();
                // Counts users enabled under the effective licenses. The same call is repeated
                // below to decide whether setup may continue.
                labelSingleUserSyncConnectUserCount.Text = Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses).Count.ToString();

                // Update icons 
                if (Controller.LocalEnvironment != null
                && Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.Dynamic
                && Controller.LocalEnvironment.ElectedLanServer != null
                && Controller.LocalEnvironment.ElectedLanServer.IPAddress.ToString()
                    != Controller.LocalEnvironment.LocalHost.IPAddress.ToString())
                {
                    // First check mark: shown only with the Dynamic LAN server setting, when an
                    // elected LAN server exists whose IP address, compared as text, differs from
                    // the local host's. It is hidden again whenever that stops being true.
                    pictureBoxSingleUserSyncConnectOk1.Visible = true;
                }
                else
                {
                    pictureBoxSingleUserSyncConnectOk1.Visible = false;
                }
                if (Model.Instance.SynchronizationState == SynchronizationStates.Ready)
                {
                    // The second check mark is only ever turned on here. It goes back to hidden
                    // only when GotoPage re-enters the page.
                    pictureBoxSingleUserSyncConnectOk2.Visible = true;
                }
                if (Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses).Count > 0)
                {
                    // At least one enabled user is the condition to continue. Stopping the
                    // hourglass here also ends the 30-second timeout, because that check runs only
                    // in the timer tick.
                    pictureBoxSingleUserSyncConnectOk3.Visible = true;
                    hourGlasTimer.Stop();
                    pictureBoxSingleUserSyncConnectUserCount.Image = null;
                    labelSingleUserSyncConnectWaitMsg.Text = "";
                    buttonSingleUserSyncConnectNext.Enabled = true;
                    if (Controller.ConfigLocal.CurrentCulture.ToString() == "de-DE")
                    {
                        buttonSingleUserSyncConnectNext.Image = Resources.Setup.de_weiter_enabled;
                    }
                    else
                    {
                        buttonSingleUserSyncConnectNext.Image = Resources.Setup.en_weiter_enabled;
                    }
                }
                else
                {
                    pictureBoxSingleUserSyncConnectOk3.Visible = false;
                }
            }
            catch (Exception e)
            {
                // Any exception during the update is logged. Controls not yet updated keep their
                // previous state.
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Timeout handler, called from the timer tick. The message names the first missing step:
        /// no connection if the first check mark is hidden, no data if only the second is hidden.
        /// If both are shown, the wait message set by GotoPage remains.
        /// </summary>
        private void HanldleTryConnectToPeerServerSingleUserSyncError()
        {
            try
            {
                hourGlasTimer.Stop();
                pictureBoxSingleUserSyncConnectUserCount.Visible = false;
                if (!pictureBoxSingleUserSyncConnectOk1.Visible)
                {
                    labelSingleUserSyncConnectWaitMsg.Text = Resources.Strings.SETUP_ERROR_NO_CONNECTION;
                }
                else if (!pictureBoxSingleUserSyncConnectOk2.Visible)
                {
                    labelSingleUserSyncConnectWaitMsg.Text = Resources.Strings.SETUP_ERROR_NO_DATA;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        /// <summary>
        /// Stop the local networking
        /// </summary>
        private void StopTryConnectToPeerServerSingleUserSync()
        {
            // Acts only after networking was started and a LocalEnvironment exists; otherwise the
            // call does nothing. Resetting networkingStartedAt to MaxValue suspends the timeout
            // check again.
            if (networkingStarted && Controller.LocalEnvironment != null)
            {
                Controller.LocalEnvironment.StopLocalNetworking();
                Controller.LocalEnvironment = null;

                networkingStarted = false;
                networkingStartedAt = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Try to connect to the server
        /// </summary>
        private void TryConnectToPeerServerSingleUserSync()
        {
            // Runs on the thread started by GotoPage. Any networking from an earlier attempt is
            // stopped first, so a repeat visit starts from scratch.
            StopTryConnectToPeerServerSingleUserSync();
            // networkingStartedAt is recorded after InitLocalNetworking returns, so the 30-second
            // window excludes initialisation time.
            controller.InitLocalNetworking(true);
            networkingStarted = true;
            networkingStartedAt = DateTime.Now;

            // register for model events
            Model.Instance.ModelChanged += new ModelChangedDelegate(UpdateSingleUserSyncConnectView);
            Model.Instance.ModelSyncStateChanged += new ModelSyncStateChangedDelegate(UpdateSingleUserSyncConnectView);

            // LocalServerChanged can only be subscribed if InitLocalNetworking left a
            // LocalEnvironment. Without one, the page relies on the two model events alone.
            if (Controller.LocalEnvironment != null)
            {
                // register for we became the server of the lan
                Controller.LocalEnvironment.LocalServerChanged += new LocalEnvironmentChangedDelegate(UpdateSingleUserSyncConnectView);
            }
        }

        #endregion


        #region Page 15: TeamPeerConnect

        /// <summary>
        /// Stop counterpart for TeamPeerConnect, with the same guard and the same resets as the
        /// single-user version.
        /// </summary>
        private void StopTryConnectToPeerServerTeam()
        {
            if (networkingStarted && Controller.LocalEnvironment != null)
            {
                Controller.LocalEnvironment.StopLocalNetworking();
                Controller.LocalEnvironment = null;

                networkingStarted = false;
                networkingStartedAt = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Try to connect to the server
        /// </summary>
        private void TryConnectToPeerServerTeam()
        {
            // Same order as the single-user attempt: stop, initialise, record the start time, then
            // subscribe UpdateTeamPeerConnectView to all three events.
            StopTryConnectToPeerServerTeam();

            controller.InitLocalNetworking(true);

            networkingStarted = true;
            networkingStartedAt = DateTime.Now;

            // register for model events
            Model.Instance.ModelChanged += new ModelChangedDelegate(UpdateTeamPeerConnectView);
            Model.Instance.ModelSyncStateChanged += new ModelSyncStateChangedDelegate(UpdateTeamPeerConnectView);

            if (Controller.LocalEnvironment != null)
            {
                // register for we became the server of the lan
                Controller.LocalEnvironment.LocalServerChanged += new LocalEnvironmentChangedDelegate(UpdateTeamPeerConnectView);
            }
        }

        #region View

        /// <summary>
        /// Refreshes TeamPeerConnect using the single-user rules. The first check mark needs a
        /// dynamic LAN server elected at another address, the second a Ready sync state, and the
        /// third an enabled user, which also stops the hourglass and enables Next.
        /// </summary>
        public void UpdateTeamPeerConnectView()
        {
            //
            // if we are not in the Gui thread use Invoke
            //
            if (this.InvokeRequired)
            {
                // Re-enters itself on the UI thread and returns, so the body below always runs on
                // the UI thread.
                UpdateDelegate updateDelegate = new UpdateDelegate(UpdateTeamPeerConnectView);
                this.Invoke(updateDelegate);
                return;
            }

            try
            {
                // updating the model state
                labelTeamPeerConnectNetState.Text = Controller.NetworkStatusText;
                labelTeamPeerConnectSyncState.Text = Model.Instance.GetSynchronizationStateText();
                labelTeamPeerConnectUserAccounts.Text = Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses).Count.ToString();

                // Update icons 
                if (Controller.LocalEnvironment != null
                && Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.Dynamic
                && Controller.LocalEnvironment.ElectedLanServer != null
                && Controller.LocalEnvironment.ElectedLanServer.IPAddress.ToString()
                    != Controller.LocalEnvironment.LocalHost.IPAddress.ToString())
                {
                    pictureBoxTeamPeerConnectOk1.Visible = true;
                }
                else
                {
                    pictureBoxTeamPeerConnectOk1.Visible = false;
                }
                if (Model.Instance.SynchronizationState == SynchronizationStates.Ready)
                {
                    pictureBoxTeamPeerConnectOk2.Visible = true;
                }
                if (Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses).Count > 0)
                {
                    pictureBoxTeamPeerConnectOk3.Visible = true;
                    hourGlasTimer.Stop();
                    pictureBoxTeamPeerConnectWait.Image = null;
                    labelTeamPeerConnectWaitMsg.Text = "";
                    buttonTeamPeerConnectNext.Enabled = true;
                    if (Controller.ConfigLocal.CurrentCulture.ToString() == "de-DE")
                    {
                        buttonTeamPeerConnectNext.Image = Resources.Setup.de_weiter_enabled;
                    }
                    else
                    {
                        buttonTeamPeerConnectNext.Image = Resources.Setup.en_weiter_enabled;
                    }
                }
                else
                {
                    pictureBoxTeamPeerConnectOk3.Visible = false;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Timeout handler for TeamPeerConnect. It picks the message from the first hidden check
        /// mark, as the single-user handler does.
        /// </summary>
        private void HanldleTryConnectToPeerServerTeamError()
        {
            try
            {
                hourGlasTimer.Stop();
                pictureBoxTeamPeerConnectWait.Visible = false;
                if (!pictureBoxTeamPeerConnectOk1.Visible)
                {
                    labelTeamPeerConnectWaitMsg.Text = Resources.Strings.SETUP_ERROR_NO_CONNECTION;
                }
                else if (!pictureBoxTeamPeerConnectOk2.Visible)
                {
                    labelTeamPeerConnectWaitMsg.Text = Resources.Strings.SETUP_ERROR_NO_DATA;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        #endregion


        #region Page 26: TeamClientConnect

        /// <summary>
        /// Stop counterpart for TeamClientConnect, with the same guard and resets as the other two.
        /// </summary>
        private void StopTryConnectToStaticServerTeam()
        {
            if (networkingStarted && Controller.LocalEnvironment != null)
            {
                Controller.LocalEnvironment.StopLocalNetworking();
                Controller.LocalEnvironment = null;

                networkingStarted = false;
                networkingStartedAt = DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Try to connect to the server
        /// </summary>
        private void TryConnectToStaticServerTeam()
        {
            // Runs on the thread started for TeamClientConnect. It follows the same stop,
            // initialise, timestamp and subscribe order, with UpdateTeamServerConnectView as the
            // handler.
            StopTryConnectToStaticServerTeam();

            controller.InitLocalNetworking(true);

            networkingStarted = true;
            networkingStartedAt = DateTime.Now;

            // register for model events
            Model.Instance.ModelChanged += new ModelChangedDelegate(UpdateTeamServerConnectView);
            Model.Instance.ModelSyncStateChanged += new ModelSyncStateChangedDelegate(UpdateTeamServerConnectView);

            if (Controller.LocalEnvironment != null)
            {
                // register for we became the server of the lan
                Controller.LocalEnvironment.LocalServerChanged += new LocalEnvironmentChangedDelegate(UpdateTeamServerConnectView);
            }
        }

        #region View

        /// <summary>
        /// Refreshes the TeamClientConnect controls. Only the first check mark's condition differs
        /// from the other two pages; the sync-state and user-count rules are the same.
        /// </summary>
        public void UpdateTeamServerConnectView()
        {
            //
            // if we are not in the Gui thread use Invoke
            //
            if (this.InvokeRequired)
            {
                UpdateDelegate updateDelegate = new UpdateDelegate(UpdateTeamServerConnectView);
                this.Invoke(updateDelegate);
                return;
            }

            try
            {
                // updating the model state
                labelTeamClientConnectNetState.Text = Controller.NetworkStatusText;
                labelTeamClientConnectSyncState.Text = Model.Instance.GetSynchronizationStateText();
                labelTeamClientConnectUserAccounts.Text = Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses).Count.ToString();

                // Update icons 
                // On the static client: connected to the LAN Server
                if (Controller.LocalEnvironment != null &&
                    Controller.ConfigGlobal.LanServerSetting == ConfigurationGlobal.LanServerSettings.StaticClient &&
                    Controller.lanClient != null &&
                    Controller.lanClient.clientStatus == LanClient.ClientStatus.SuccesConnectedToServer)
                {
                    // On this page the first check mark needs the StaticClient setting, a
                    // lanClient instance and the status SuccesConnectedToServer. The
                    // elected-server address test used elsewhere does not apply.
                    pictureBoxTeamClientConnectOk1.Visible = true;
                }
                else
                {
                    pictureBoxTeamClientConnectOk1.Visible = false;
                }
                if (Model.Instance.SynchronizationState == SynchronizationStates.Ready)
                {
                    pictureBoxTeamClientConnectOk2.Visible = true;
                }
                if (Model.Instance.GetEnabledUsers(Controller.ProductInfo.EffectiveLicenses).Count > 0)
                {
                    pictureBoxTeamClientConnectOk3.Visible = true;
                    // The first enabled user stops the hourglass, and with it the timeout check,
                    // then enables Next with the culture-specific image.
                    hourGlasTimer.Stop();
                    pictureBoxTeamClientConnectWait.Image = null;
                    labelTeamClientConnectWaitMsg.Text = "";
                    buttonTeamClientConnectNext.Enabled = true;
                    if (Controller.ConfigLocal.CurrentCulture.ToString() == "de-DE")
                    {
                        buttonTeamClientConnectNext.Image = Resources.Setup.de_weiter_enabled;
                    }
                    else
                    {
                        buttonTeamClientConnectNext.Image = Resources.Setup.en_weiter_enabled;
                    }
                }
                else
                {
                    pictureBoxTeamClientConnectOk3.Visible = false;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Timeout handler for TeamClientConnect. With no server connection it reports no
        /// connection; with a connection but no Ready state it reports no data; otherwise it leaves
        /// the wait text.
        /// </summary>
        private void HanldleTryConnectToServerTeamError()
        {
            try
            {
                hourGlasTimer.Stop();
                pictureBoxTeamClientConnectWait.Visible = false;
                if (!pictureBoxTeamClientConnectOk1.Visible)
                {
                    labelTeamClientConnectWaitMsg.Text = Resources.Strings.SETUP_ERROR_NO_CONNECTION;
                }
                else if (!pictureBoxTeamClientConnectOk2.Visible)
                {
                    labelTeamClientConnectWaitMsg.Text = Resources.Strings.SETUP_ERROR_NO_DATA;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #endregion

        #endregion

        #region Other events

        /// <summary>
        /// Sets every panel that is a direct child of the form to the top edge, so all panels share
        /// one area and GotoPage selects one by z-order. Picture boxes that are direct children are
        /// raised above the panels. Nested controls are not visited.
        /// </summary>
        private void SetuptWizard_Load(object sender, EventArgs e)
        {
            TopMost = false;

            foreach (Control ctrl in Controls)
            {
                if (ctrl is Panel)
                {
                    ctrl.Top = 0;
                }
                else if (ctrl is PictureBox)
                {
                    ctrl.BringToFront();
                }
            }
            // start: page 1
            GotoPage(Pages.InstallType);
        }

        /// <summary>
        /// Shared event handler that clears the ErrorProvider message on the control that raised
        /// the event. sender must be a Control, or the cast throws.
        /// </summary>
        private void ResetErrorProvider(object sender, EventArgs e)
        {
            errorProvider.SetError((Control)sender, "");
        }

        private void InvokeStartThrough(object sender, EventArgs e)
        {
        }

        private void pictureBoxOnlineHelp_Click(object sender, EventArgs e)
        {
            // Opens the help view modelessly, so the wizard stays usable while it is open. Each
            // click creates another window.
            LiveHelpView liveHelpView = new LiveHelpView();
            liveHelpView.Show();
        }

        #endregion
    }
}
