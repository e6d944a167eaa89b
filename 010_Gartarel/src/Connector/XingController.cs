/*
 * Runs a step-by-step wizard in one dlgXing window that links a Xing account to a Gartarel contact
 * folder and copies Xing contacts into it. A lazily created singleton owns the stored
 * XingConnection and the open dialog, and RunManually starts either first-time setup or the
 * connected view. In first-time setup the user reads a start page, gives consent, which yields an
 * access token pair, and picks a folder; the connected view offers sync or disconnect. Each step
 * is an event chain: the handler detaches from the control that fired, updates the connection, and
 * shows the next control. A sync runs XingLoader, lets the user match new Xing contacts to
 * existing ones, and then writes each contact and four custom values.
 */
using BLL;
using BLL.Trace;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Forms;

namespace Gartarel.Connector
{
    /// <summary>
    /// Handlers call m_dialog without a null check, so they expect the window to still be open when
    /// a step control raises its event.
    /// </summary>
    public class XingController
    {
        public static string ConsumerKey = "YOUR_CONSUMER_KEY";
        public static string ConsumerSecret = "YOUR_CONSUMER_SECRET";

        /// <summary>
        /// Stored connection state: the access token pair, the target folder id and the IsComplete
        /// flag that chooses between first-time setup and the connected view.
        /// </summary>
        XingConnection m_connection = null;
        /// <summary>
        /// The open wizard window, or null when none is shown; RunManually uses it to keep a single
        /// window, and m_dialog_FormClosed resets it.
        /// </summary>
        dlgXing m_dialog = null;

        static XingController instance = null;

        /// <summary>
        /// Created on first access; later calls return the same object, so the connection is loaded
        /// only once.
        /// </summary>
        public static XingController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new XingController();
                }
                return instance;
            }
        }

        private XingController()
        {
            // Loads the saved connection or starts a fresh one.
            m_connection = XingConnection.LoadOrCreateNew();
            // A connection is usable only if its folder still exists and accepts content;
            // otherwise IsComplete is cleared and saved so the next RunManually starts setup again
            // instead of syncing.
            var folder = App.Instance.GetFolderById(m_connection.GartarelFolderId);
            if (folder == null || folder.CanWriteContent == false)
            {
                m_connection.IsComplete = false;
                m_connection.Save();
            }
        }

        public void RunManually()
        {
            // A second call while the window is open only brings it forward.
            if (m_dialog != null)
            {
                m_dialog.BringToFront();
                return;
            }
            m_dialog = new dlgXing();
            // Subscribed before Show, so closing the window by any route clears m_dialog and the
            // next call builds a fresh window.
            m_dialog.FormClosed += new FormClosedEventHandler(m_dialog_FormClosed);
            m_dialog.Show();

            // IsComplete becomes true only in newCtrl_FolderSelected and is cleared on disconnect
            // or an unusable folder, so it decides which step sequence starts.
            if (m_connection.IsComplete)
            {
                RunManually_Again();
            }
            else
            {
                RunManually_FirstTime();
            }
        }

        void m_dialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                m_dialog = null;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
            }
        }

        private void RunManually_FirstTime()
        {
            ShowStartInfoCtrl();
        }

        /// <summary>
        /// Step 1-1; also reused after a disconnect to restart setup in the same window.
        /// </summary>
        private void ShowStartInfoCtrl()
        {
            //############## Step 1-1 #################
            ctrlXingStartInfo ctrl = new ctrlXingStartInfo();
            // The control is shown first and then wired; its StartConnection event leads to
            // ctrl_StartConnection.
            m_dialog.ShowStep(ctrl);
            ctrl.StartConnection += new EventHandler(ctrl_StartConnection);
        }

        private void RunManually_Again()
        {
            // Shows the current connection; SyncNowClicked starts a sync with the stored data,
            // TrennenClicked leads to ctrl_TrennenClicked.
            ctrlXingConnectionInfo ctrl = new ctrlXingConnectionInfo(m_connection);
            m_dialog.ShowStep(ctrl);
            ctrl.SyncNowClicked += new EventHandler(ctrl_SyncNowClicked);
            ctrl.TrennenClicked += new EventHandler(ctrl_TrennenClicked);
        }

        void ctrl_TrennenClicked(object sender, EventArgs e)
        {
            try
            {
                // Both events are detached from the sender first, so another click on this control
                // no longer reaches the controller. A new EventHandler removes the earlier one
                // because delegates compare equal by target and method.
                ctrlXingConnectionInfo ctrl = sender as ctrlXingConnectionInfo;
                ctrl.SyncNowClicked -= new EventHandler(ctrl_SyncNowClicked);
                ctrl.TrennenClicked -= new EventHandler(ctrl_TrennenClicked);
                // Only the flag is cleared and saved; token pair and folder id stay in
                // m_connection until the next setup overwrites them.
                m_connection.IsComplete = false;
                m_connection.Save();

                ctrlXingSimpleMessage msg = new ctrlXingSimpleMessage();
                msg.MessageText = "Ihr XING Verbindung wurde getrennt. Sie können jetzt eine neue Verbindung einrichten oder das Fenster schließen.";
                // ProceedControl is a marker read by nextCtrl_OkClicked:
                // typeof(ctrlXingConnectionInfo) means go on to a fresh setup, null means close
                // the window.
                msg.ProceedControl = typeof(ctrlXingConnectionInfo);
                msg.OkClicked += new EventHandler(nextCtrl_OkClicked);
                m_dialog.ShowStep(msg);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                m_dialog.ShowError(ex.Message);
            }
        }

        void nextCtrl_OkClicked(object sender, EventArgs e)
        {
            try
            {
                // Shared by the disconnect message and the final sync message; the handler is
                // removed from the message before the next step is chosen.
                ctrlXingSimpleMessage msg = sender as ctrlXingSimpleMessage;
                msg.OkClicked -= nextCtrl_OkClicked;
                if (msg.ProceedControl == typeof(ctrlXingConnectionInfo))
                {
                    ShowStartInfoCtrl();
                }
                else
                {
                    m_dialog.Close();
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                m_dialog.ShowError(ex.Message);
            }
        }

        void ctrl_SyncNowClicked(object sender, EventArgs e)
        {
            try
            {
                ctrlXingConnectionInfo ctrl = sender as ctrlXingConnectionInfo;
                ctrl.SyncNowClicked -= new EventHandler(ctrl_SyncNowClicked);
                ctrl.TrennenClicked -= new EventHandler(ctrl_TrennenClicked);
                // Setup is skipped; the loader reuses the stored tokens and folder.
                RunLoaderWithGUI();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                m_dialog.ShowError(ex.Message);
            }
        }

        private void RunLoaderWithGUI()
        {
            // Shows a progress step and starts the loader on the stored connection; its
            // TaskCompleted event leads to loader_TaskCompleted, which reads loader.Result.
            ctrlXingProgress ctrlProgress = new ctrlXingProgress();
            m_dialog.ShowStep(ctrlProgress);
            XingLoader loader = new XingLoader(m_connection);
            loader.LoadContacts();
            loader.TaskCompleted += new EventHandler(loader_TaskCompleted);
        }

        void ctrl_StartConnection(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor covers only building and starting the consent step; the finally
                // block restores it even when ShowStep or Run throws.
                m_dialog.UseWaitCursor = true;

                ctrlXingStartInfo ctrl = sender as ctrlXingStartInfo;
                ctrl.StartConnection -= new EventHandler(ctrl_StartConnection);

                // Step 1-2: the consent control reports success through GotNewAccessToken and
                // failure through StoppedWithError.
                ctrlXingGetUserConsent newctrl = new ctrlXingGetUserConsent();
                newctrl.GotNewAccessToken += new EventHandler(newCtrl_GotNewAccessToken);
                newctrl.StoppedWithError += new EventHandler(newCtrl_StoppedWithError);
                m_dialog.ShowStep(newctrl);
                newctrl.Run();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                m_dialog.ShowError(ex.Message);
            }
            finally
            {
                m_dialog.UseWaitCursor = false;
            }
        }

        void newCtrl_StoppedWithError(object sender, EventArgs e)
        {
            // Shared by the consent step and the folder step through IXingCtrl; it stays attached
            // and only shows the error text, so the same control can report again.
            IXingCtrl ctrl = sender as IXingCtrl;
            m_dialog.ShowError(ctrl.ErrorMessage);
        }

        void newCtrl_GotNewAccessToken(object sender, EventArgs e)
        {
            try
            {
                ctrlXingGetUserConsent getctrl = sender as ctrlXingGetUserConsent;
                getctrl.GotNewAccessToken -= new EventHandler(newCtrl_GotNewAccessToken);
                getctrl.StoppedWithError -= new EventHandler(newCtrl_StoppedWithError);
                // The token pair is held in memory only; nothing is saved before a folder is
                // picked in newCtrl_FolderSelected.
                m_connection.AccessToken = getctrl.AccessToken;
                m_connection.AccessTokenSecret = getctrl.AccessTokenSecret;

                //############## Step 1-3 #################
                ctrlXingGartarelFolder ctrl2 = new ctrlXingGartarelFolder();
                ctrl2.StoppedWithError += new EventHandler(newCtrl_StoppedWithError);
                ctrl2.FolderSelected += new EventHandler(newCtrl_FolderSelected);
                m_dialog.ShowStep(ctrl2);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                m_dialog.ShowError(ex.Message);
            }
        }

        void newCtrl_FolderSelected(object sender, EventArgs e)
        {
            try
            {
                ctrlXingGartarelFolder ctrl2 = sender as ctrlXingGartarelFolder;
                ctrl2.FolderSelected -= new EventHandler(newCtrl_FolderSelected);
                ctrl2.StoppedWithError -= new EventHandler(newCtrl_StoppedWithError);
                // Folder id, IsComplete and the token pair set earlier are saved together here,
                // before the first sync starts.
                m_connection.GartarelFolderId = ctrl2.Folder.OID;
                m_connection.IsComplete = true;
                m_connection.Save();

                RunLoaderWithGUI();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                m_dialog.ShowError(ex.Message);
            }
        }

        void loader_TaskCompleted(object sender, EventArgs e)
        {
            try
            {
                // Detaching first means a later TaskCompleted from this loader no longer reaches
                // the controller.
                XingLoader loader = sender as XingLoader;
                loader.TaskCompleted -= new EventHandler(loader_TaskCompleted);

                // A loader failure is logged and shown and ends the sync before any contact is
                // written.
                if (loader.Result.Exception != null)
                {
                    Tracer.Instance.WriteLine(loader.Result.Exception.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                    m_dialog.ShowError(loader.Result.Exception.Message);
                    return;
                }

                // NewContacts are Xing JSON entries without a Gartarel partner and need the
                // matching step; ConnectedContacts already pair a FolderContactItem with its Xing
                // JSON and, when there are no new ones, go straight to the update.
                if (loader.Result.NewContacts.Any())
                {
                    var app = BLL.App.Instance;
                    //load all existing gartarel contacts to offer them as possibly existing
                    var gartarelContacts = app.GetContacts(m_connection.GartarelFolderId.ToString());

                    var proposalList = new List<ContactProposal>();
                    // Entry 0 is the "create new" choice, with a null GartarelContact. The fallback
                    // below and the check in CreateAndUpdateContacts both depend on it being first
                    // with a null contact.
                    proposalList.Add(new ContactProposal { DisplayName = "Neu", GartarelContact = null });
                    // Existing contacts follow the create-new entry in name order, so the choice
                    // list reads alphabetically.
                    foreach (var item in gartarelContacts.OrderBy(c => c.Fullname))
                    {
                        proposalList.Add(new ContactProposal { DisplayName = item.Fullname, GartarelContact = item });
                    }

                    var newContactConnections = new List<ContactConnection>();
                    foreach (JToken jcontact in loader.Result.NewContacts)
                    {
                        // Xing email and names are lowercased once; on the Gartarel side only the
                        // names are lowercased, and the three email fields are compared as stored,
                        // so a stored address with capitals does not match.
                        string xingEmail = jcontact["active_email"].ToString().ToLower();
                        string xingLastName = jcontact["last_name"].ToString().ToLower();
                        string xingFirstName = jcontact["first_name"].ToString().ToLower();
                        //check if there is a gartarel contact with same email address or name
                        var proposedContact = proposalList.Where(c => (c.GartarelContact != null &&
                            (c.GartarelContact.Email1Address == xingEmail ||
                             c.GartarelContact.Email2Address == xingEmail ||
                             c.GartarelContact.Email3Address == xingEmail ||
                             (c.GartarelContact.Lastname.ToLower() == xingLastName &&
                              c.GartarelContact.Firstname.ToLower() == xingFirstName)))).FirstOrDefault();

                        if (proposedContact == null)
                        {
                            //NO matching gartarel contact, so set default value to "Neu"
                            proposedContact = proposalList[0];
                        }
                        // Each connection carries the Xing JSON, the full choice list and the
                        // preselected entry; the user may change the choice, and
                        // CreateAndUpdateContacts later reads SelectedProposal.
                        var newContactConnection = new ContactConnection(jcontact, proposalList, proposedContact);

                        newContactConnections.Add(newContactConnection);
                    }

                    //############## Step 2-1 #################
                    ctrlXingMatching ctrl = new ctrlXingMatching();
                    ctrl.AssignNewContactsClicked += new EventHandler(ctrl_AssignNewContactsClicked);
                    ctrl.CancelClicked += new EventHandler(ctrl_CancelClicked);
                    m_dialog.ShowStep(ctrl);
                    // New contacts are listed sorted by their Xing display name.
                    ctrl.NewContacts = newContactConnections.OrderBy(c => c.XingDisplayName).ToList();
                    // The linked pairs travel through the matching control so they come back
                    // together with the new ones when the user confirms.
                    ctrl.ConnectedContacts = loader.Result.ConnectedContacts;
                }
                else
                {
                    // Without new contacts only the linked pairs are updated; the null list is
                    // handled by CreateAndUpdateContacts.
                    CreateAndUpdateContacts(loader.Result.ConnectedContacts, null);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                m_dialog.ShowError(ex.Message);
            }
        }

        void ctrl_CancelClicked(object sender, EventArgs e)
        {
            try
            {
                ctrlXingMatching ctrl = sender as ctrlXingMatching;
                ctrl.AssignNewContactsClicked -= new EventHandler(ctrl_AssignNewContactsClicked);
                ctrl.CancelClicked -= new EventHandler(ctrl_CancelClicked);
                // Cancel closes the window without writing any contact.
                m_dialog.Close();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                m_dialog.ShowError(ex.Message);
            }
        }

        void ctrl_AssignNewContactsClicked(object sender, EventArgs e)
        {
            try
            {
                ctrlXingMatching ctrl = sender as ctrlXingMatching;
                ctrl.AssignNewContactsClicked -= new EventHandler(ctrl_AssignNewContactsClicked);
                ctrl.CancelClicked -= new EventHandler(ctrl_CancelClicked);

                // Reads both lists back from the control, including any proposals the user
                // changed.
                CreateAndUpdateContacts(ctrl.ConnectedContacts, ctrl.NewContacts);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Xing Exception");
                m_dialog.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Updates each linked contact and each matched new contact one after another on the
        /// calling thread, then shows a summary. Either list may be null. An exception from one
        /// contact propagates to the calling handler's catch, which logs and shows it; contacts
        /// already processed stay saved and later ones are skipped.
        /// </summary>
        private void CreateAndUpdateContacts(List<Tuple<FolderContactItem, JToken>> connectedContacts, List<ContactConnection> newContacts)
        {
            //############## Step 3-1 #################
            ctrlXingUpdateProgress ctrl = new ctrlXingUpdateProgress();
            // MaxStep is the total of both lists, e.g. 5 linked plus 3 new gives 8;
            // UpdateGartarelContact raises CurrentStep by one per contact.
            ctrlXingUpdateProgressViewModel vm = new ctrlXingUpdateProgressViewModel();
            if (connectedContacts != null)
            {
                vm.MaxStep = connectedContacts.Count;
            }
            if (newContacts != null)
            {
                vm.MaxStep += newContacts.Count;
            }
            ctrl.ViewModel = vm;
            m_dialog.ShowStep(ctrl);

            List<Task> asyncTasks = new List<Task>();

            if (connectedContacts != null && connectedContacts.Any())
            {
                foreach (var connectcontact in connectedContacts)
                {
                    // Linked contacts are updated in place and never created, so no folder is
                    // passed.
                    asyncTasks.Add(UpdateGartarelContact(false, null, connectcontact.Item1, connectcontact.Item2, vm));
                }
            }
            if (newContacts != null && newContacts.Any())
            {
                // The target folder is looked up once for all new contacts; it is used only when a
                // contact is created.
                var folder = App.Instance.GetFolderById(m_connection.GartarelFolderId);
                foreach (var contact in newContacts)
                {
                    // A null GartarelContact means the create-new entry, proposalList[0], is
                    // selected; any other entry updates the chosen existing contact.
                    if (contact.SelectedProposal.GartarelContact == null)
                    {
                        //create new gartarel contact
                        var newpimercontact = ObjectFactory.CreateFolderContactItem();
                        asyncTasks.Add(UpdateGartarelContact(true, folder, newpimercontact, contact.XingContact, vm));
                    }
                    else
                    {
                        //update connected gartarel contact with xing contact
                        asyncTasks.Add(UpdateGartarelContact(false, null, contact.SelectedProposal.GartarelContact, contact.XingContact, vm));
                    }
                }
            }

            //############## Step 3-2 #################
            ctrlXingSimpleMessage msg = new ctrlXingSimpleMessage();
            // The count is the planned total MaxStep, so contacts whose data did not change are
            // included.
            msg.MessageText = "Fertig. Es wurden " + vm.MaxStep + " Kontakte aktualisiert.";
            msg.ProceedControl = null;
            // A null ProceedControl makes nextCtrl_OkClicked close the window.
            msg.OkClicked += new EventHandler(nextCtrl_OkClicked);
            m_dialog.ShowStep(msg);
        }

        bool contactChanged = false;
        void nc_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var propertyname = e.PropertyName;
            contactChanged = true;
        }

        /// <summary>
        /// Copies one Xing contact's JSON onto nc, stores it and maintains four Xing custom values
        /// for it. A new contact also gets its picture and is added and linked to folder; an
        /// existing one is saved only if its LastModified advanced. It runs on the UI thread, waits
        /// on each BLL task and calls Application.DoEvents between steps. A missing JSON key makes
        /// the indexer chain or ToString throw NullReferenceException, which reaches the caller.
        /// </summary>
        private Task UpdateGartarelContact(bool isNewContact, Folder folder, FolderContactItem nc, JToken contact, ctrlXingUpdateProgressViewModel vm)
        {
            //update Gartarel contact
            TaskScheduler uischeduler = TaskScheduler.FromCurrentSynchronizationContext();
            // Captured before any field is written so the save check below can tell whether
            // writing the fields advanced LastModified.
            DateTime beforeModified = nc.LastModified;
            // Subscribed while the fields are written and detached again at the end of the method.
            nc.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(nc_PropertyChanged);

            // The progress view shows the thumbnail, company and "Last, First" of the contact
            // being processed; a thumbnail URL that is not absolute makes the Uri constructor
            // throw.
            vm.CurrentStep++;
            vm.ThumbUri = new Uri(contact["photo_urls"]["thumb"].ToString(), UriKind.Absolute);
            vm.DisplayCompany = contact["professional_experience"]["primary_company"]["name"].ToString();
            vm.DisplayName = contact["last_name"] + ", " + contact["first_name"];

            // Lets the dialog repaint with the new progress values before the blocking work.
            Application.DoEvents();

            // The Xing id goes into the TwitterId field; matching in loader_TaskCompleted uses
            // email and name, not this id.
            nc.TwitterId = contact["id"].ToString();
            nc.Firstname = contact["first_name"].ToString();
            nc.Lastname = contact["last_name"].ToString();
            nc.Email1Address = contact["active_email"].ToString();
            // Pauses about 100 milliseconds per contact in ten 10 ms slices, pumping messages
            // between them.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // "m" maps to MALE, "f" to FEMALE, anything else, including an empty value, to
            // UNKNOWN.
            if (contact["gender"].ToString().Equals("m"))
            {
                nc.Gender = FolderContactItem.Genders.MALE;
            }
            else if (contact["gender"].ToString().Equals("f"))
            {
                nc.Gender = FolderContactItem.Genders.FEMALE;
            }
            else
            {
                nc.Gender = FolderContactItem.Genders.UNKNOWN;
            }
            // Birthday is set only when year, month and day are all non-empty; otherwise an
            // earlier birthday on nc stays. A non-numeric part or an impossible date such as month
            // 13 throws from Convert.ToInt32 or the DateTime constructor.
            if (contact["birth_date"]["year"].ToString() != "" && contact["birth_date"]["month"].ToString() != "" && contact["birth_date"]["day"].ToString() != "")
            {
                nc.Birthday = new DateTime(Convert.ToInt32(contact["birth_date"]["year"].ToString()), Convert.ToInt32(contact["birth_date"]["month"].ToString()), Convert.ToInt32(contact["birth_date"]["day"].ToString()));
            }

            // Address fields are overwritten with the Xing values even when those are empty.
            nc.HomeAddressCity = contact["private_address"]["city"].ToString();
            nc.HomeAddressCountry = contact["private_address"]["country"].ToString();
            nc.HomeAddressPostalCode = contact["private_address"]["zip_code"].ToString();
            nc.HomeAddressStreet = contact["private_address"]["street"].ToString();
            nc.HomeAddressState = contact["private_address"]["province"].ToString();
            // The private and business emails go to Email2 and Email3 only when they differ from
            // active_email; when equal, that slot keeps its old value.
            if (contact["active_email"].ToString() != contact["private_address"]["email"].ToString()) nc.Email2Address = contact["private_address"]["email"].ToString();

            nc.CompanyName = contact["professional_experience"]["primary_company"]["name"].ToString();
            nc.BusinessAddressCity = contact["business_address"]["city"].ToString();
            nc.BusinessAddressCountry = contact["business_address"]["country"].ToString();
            nc.BusinessAddressPostalCode = contact["business_address"]["zip_code"].ToString();
            nc.BusinessAddressStreet = contact["business_address"]["street"].ToString();
            nc.BusinessAddressState = contact["business_address"]["province"].ToString();
            if (contact["active_email"].ToString() != contact["business_address"]["email"].ToString()) nc.Email3Address = contact["business_address"]["email"].ToString();
            // Each phone value is formatted by Phonefy; an empty result also overwrites the field.
            nc.HomePhone = Phonefy(contact["private_address"]["phone"]);
            nc.HomeFax = Phonefy(contact["private_address"]["fax"]);
            nc.HomeMobilePhone = Phonefy(contact["private_address"]["mobile_phone"]);
            nc.BusinessMobilePhone = Phonefy(contact["business_address"]["mobile_phone"]);
            nc.BusinessPhone = Phonefy(contact["business_address"]["phone"]);
            nc.BusinessFax = Phonefy(contact["business_address"]["fax"]);
            
            if (isNewContact)
            {
                Application.DoEvents();
                //try to load the picture (don't care if its not working)
                try
                {
                    var picurl = contact["photo_urls"]["large"].ToString();
                    Uri uriResult = null;
                    // Only an absolute https URL is downloaded; any other scheme or a malformed
                    // URL leaves the picture unchanged without an error.
                    if (Uri.TryCreate(picurl, UriKind.Absolute, out uriResult)
                        && uriResult.Scheme == Uri.UriSchemeHttps)
                    {
                        WebClient webClient = new WebClient();
                        // The download blocks the UI thread until it finishes.
                        byte[] data = webClient.DownloadData(contact["photo_urls"]["large"].ToString());
                        BitmapImage bi = new BitmapImage();

                        using (var memeStream = new MemoryStream(data))
                        {
                            memeStream.Position = 0;
                            bi.BeginInit();
                            bi.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                            // OnLoad decodes the whole image during EndInit, so the stream can be
                            // disposed when the using block ends.
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            bi.UriSource = null;
                            bi.StreamSource = memeStream;
                            bi.EndInit();
                        }

                        // Frozen so the decoded bitmap is read-only and usable from any thread.
                        bi.Freeze();
                        var ic = new System.Windows.Media.ImageSourceConverter();
                        var image = new Image();
                        image.Source = bi;

                        var mstream = new MemoryStream();
                        var bmpBitmapEncoder= new BmpBitmapEncoder();
                        // The WPF bitmap is re-encoded as BMP into a memory stream so
                        // System.Drawing.Image can read it into nc.Picture.
                        bmpBitmapEncoder.Frames.Add(BitmapFrame.Create(image.Source as BitmapSource));
                        bmpBitmapEncoder.Save(mstream);
                        mstream.Flush();

                        nc.Picture = System.Drawing.Image.FromStream(mstream);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while fetching or converting the picture is logged and ignored;
                    // the contact is still stored.
                    Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, ex.Message);
                }
                Application.DoEvents();
            }

            if (isNewContact)
            {
                // A new contact is stored first and then linked to the folder chosen at setup;
                // both calls are waited on before going on.
                App.Instance.AddContact(nc).Wait();
                App.Instance.AddContactToFolder(nc, (ContactFolder)folder).Wait();
            }
            else if (nc.LastModified > beforeModified)
            {
                // An existing contact is saved only when LastModified moved past the value
                // captured at entry; if writing the fields left it unchanged, no save happens.
                App.Instance.SaveObject(nc);
            }

            Application.DoEvents();

            // Custom fields are read fresh for every contact, so a field created while handling
            // one contact is found for the next.
            var customfields = App.Instance.GetCustomFields(FolderTypes.GLOBAL_CONTACTS);

            // Each of the four Xing custom fields follows one pattern: a missing field is created
            // for global contacts as a one-row string field and gets a new value for nc; otherwise
            // nc's values are searched by field name, a differing value is overwritten and saved,
            // and a value is added only when none exists.
            var xingLinkCF = customfields.FirstOrDefault(cf => cf.FieldName.Equals("Xing Link"));
            if (xingLinkCF == null)
            {
                var newCF = ObjectFactory.CreateCustomField();
                newCF.FieldName = "Xing Link";
                newCF.FieldType = typeof(string);
                newCF.FolderItemType = FolderTypes.GLOBAL_CONTACTS;
                newCF.Rows = 1;
                App.Instance.AddCustomField(newCF).Wait();

                var newVal = ObjectFactory.CreateCustomValue(newCF);
                newVal.Value = contact["permalink"].ToString();
                newVal.FolderItem = nc;
                App.Instance.AddCustomValue(newVal).Wait();
            }
            else
            {
                // All of nc's custom values are scanned, so several values with this field name
                // would all be set.
                var customvalues = App.Instance.GetCustomValueForItem(nc);
                bool contains = false;
                foreach (var customvalue in customvalues)
                {
                    if (customvalue.CustomField.FieldName.Equals("Xing Link"))
                    {
                        contains = true;
                        if (!customvalue.Value.Equals(contact["permalink"].ToString()))
                        {
                            customvalue.Value = contact["permalink"].ToString();
                            App.Instance.SaveObject(customvalue).Wait();
                        }
                    }
                }
                if (!contains)
                {
                    var newVal = ObjectFactory.CreateCustomValue(xingLinkCF);
                    newVal.Value = contact["permalink"].ToString();
                    newVal.FolderItem = nc;
                    App.Instance.AddCustomValue(newVal).Wait();
                }
                contains = false;
            }

            // Same pattern for the primary company's title.
            var companyTitleCF = customfields.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companytitle"));
            if (companyTitleCF == null)
            {
                var newCF = ObjectFactory.CreateCustomField();
                newCF.FieldName = "Xing Companytitle";
                newCF.FieldType = typeof(string);
                newCF.FolderItemType = FolderTypes.GLOBAL_CONTACTS;
                newCF.Rows = 1;
                App.Instance.AddCustomField(newCF).Wait();

                var newVal = ObjectFactory.CreateCustomValue(newCF);
                newVal.Value = contact["professional_experience"]["primary_company"]["title"].ToString();
                newVal.FolderItem = nc;
                App.Instance.AddCustomValue(newVal).Wait();
            }
            else
            {
                var customvalues = App.Instance.GetCustomValueForItem(nc);
                bool contains = false;
                foreach (var customvalue in customvalues)
                {
                    if (customvalue.CustomField.FieldName.Equals("Xing Companytitle"))
                    {
                        contains = true;
                        if (!customvalue.Value.Equals(contact["professional_experience"]["primary_company"]["title"].ToString()))
                        {
                            customvalue.Value = contact["professional_experience"]["primary_company"]["title"].ToString();
                            App.Instance.SaveObject(customvalue).Wait();
                        }
                    }
                }
                if (!contains)
                {
                    var newVal = ObjectFactory.CreateCustomValue(companyTitleCF);
                    newVal.Value = contact["professional_experience"]["primary_company"]["title"].ToString();
                    newVal.FolderItem = nc;
                    App.Instance.AddCustomValue(newVal).Wait();
                }
                contains = false;
            }

            // Same pattern for the primary company's begin_date, stored as the JSON text.
            var companybeginnCF = customfields.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companybeginn"));
            if (companybeginnCF == null)
            {
                var newCF = ObjectFactory.CreateCustomField();
                newCF.FieldName = "Xing Companybeginn";
                newCF.FieldType = typeof(string);
                newCF.FolderItemType = FolderTypes.GLOBAL_CONTACTS;
                newCF.Rows = 1;
                App.Instance.AddCustomField(newCF).Wait();

                var newVal = ObjectFactory.CreateCustomValue(newCF);
                newVal.Value = contact["professional_experience"]["primary_company"]["begin_date"].ToString();
                newVal.FolderItem = nc;
                App.Instance.AddCustomValue(newVal).Wait();
            }
            else
            {
                var customvalues = App.Instance.GetCustomValueForItem(nc);
                bool contains = false;
                foreach (var customvalue in customvalues)
                {
                    if (customvalue.CustomField.FieldName.Equals("Xing Companybeginn"))
                    {
                        contains = true;
                        if (!customvalue.Value.Equals(contact["professional_experience"]["primary_company"]["begin_date"].ToString()))
                        {
                            customvalue.Value = contact["professional_experience"]["primary_company"]["begin_date"].ToString();
                            App.Instance.SaveObject(customvalue).Wait();
                        }
                    }
                }
                if (!contains)
                {
                    var newVal = ObjectFactory.CreateCustomValue(companybeginnCF);
                    newVal.Value = contact["professional_experience"]["primary_company"]["begin_date"].ToString();
                    newVal.FolderItem = nc;
                    App.Instance.AddCustomValue(newVal).Wait();
                }
                contains = false;
            }

            // Same pattern for the primary company's form_of_employment.
            var companyemploymentCF = customfields.FirstOrDefault(cf => cf.FieldName.Equals("Xing Company form of employment"));
            if (companyemploymentCF == null)
            {
                var newCF = ObjectFactory.CreateCustomField();
                newCF.FieldName = "Xing Company form of employment";
                newCF.FieldType = typeof(string);
                newCF.FolderItemType = FolderTypes.GLOBAL_CONTACTS;
                newCF.Rows = 1;
                App.Instance.AddCustomField(newCF).Wait();

                var newVal = ObjectFactory.CreateCustomValue(newCF);
                newVal.Value = contact["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                newVal.FolderItem = nc;
                App.Instance.AddCustomValue(newVal).Wait();
            }
            else
            {
                var customvalues = App.Instance.GetCustomValueForItem(nc);
                bool contains = false;
                foreach (var customvalue in customvalues)
                {
                    if (customvalue.CustomField.FieldName.Equals("Xing Company form of employment"))
                    {
                        contains = true;
                        if (!customvalue.Value.Equals(contact["professional_experience"]["primary_company"]["form_of_employment"].ToString()))
                        {
                            customvalue.Value = contact["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                            App.Instance.SaveObject(customvalue).Wait();
                        }
                    }
                }
                if (!contains)
                {
                    var newVal = ObjectFactory.CreateCustomValue(companyemploymentCF);
                    newVal.Value = contact["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                    newVal.FolderItem = nc;
                    App.Instance.AddCustomValue(newVal).Wait();
                }
                contains = false;
            }

            // A new delegate removes the handler added at entry; contactChanged is reset for the
            // next contact.
            nc.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(nc_PropertyChanged);
            contactChanged = false;

            //finished
            return null;
        }

        /// <summary>
        /// Turns Xing's "|"-separated phone text into a display string: the token is made text with
        /// string.Concat, split on "|" with empty parts dropped, and formatted by the number of
        /// parts.
        /// </summary>
        private string Phonefy(JToken jToken)
        {
            var parts = string.Concat(jToken).Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            var str = "";
            //preferred format: "+49 89 123 123", ansonsten "0 PHONE"
            if (parts.Length == 3)
            {
                // Three parts are country, area and number: "49|089|123456" gives "+49 89 123456",
                // with the area's leading zeros removed.
                str = "+" + parts[0] + " " + parts[1].TrimStart('0') + " " + parts[2];
            }
            else if (parts.Length == 2)
            {
                // Two parts get a single leading zero: "089|123456" and "89|123456" both give "089
                // 123456".
                str = "0" + parts[0].TrimStart('0') + " " + parts[1];
            }
            else if (parts.Length == 1)
            {
                // One part is returned unchanged.
                str = parts[0];
            }
            // No parts or more than three return an empty string.
            return str;
        }
    }
}
