using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Threading;
using System.Web;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using BLL;
using SFClient;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using DotNetOpenAuth.Messaging;
using DotNetOpenAuth.OAuth.ChannelElements;
using DotNetOpenAuth.OAuth.Messages;
using DotNetOpenAuth.OAuth;
using DotNetOpenAuth.Samples.OAuthConsumerWpf;


using System.Text.RegularExpressions;
using System.Runtime.InteropServices;


namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>

    public partial class UserControl1 : UserControl
    {
        private BackgroundWorker mWorker;
        /// <summary>
        /// Holds the consumer key and secret plus the request and access tokens with their secrets.
        /// linkedin_connect_Click and GetManualData each create a new one, and ClickOkay reads the
        /// access token secret from it so it can be stored.
        /// </summary>
        private InMemoryTokenManager tokenManager;
        /// <summary>
        /// Folder selector captured by ComboBox_Loaded. save, addContacts and addDoubleContacts
        /// read or change its selection, so the Loaded event must have fired before any of them
        /// runs.
        /// </summary>
        private ComboBox comboBox;

        /// <summary>
        /// Access token of the current session, set either by setVerifier after the PIN exchange or
        /// by GetManualData from the stored config; it signs the contacts request and ClickOkay
        /// persists it.
        /// </summary>
        internal string AccessToken { get; set; }
        /// <summary>
        /// Written only by testResult, from the count showResult.checkContacts returns.
        /// </summary>
        private int countContacts;
        /// <summary>
        /// OAuth consumer shared by the PIN exchange in setVerifier and the signed contact
        /// requests; auth3 and GetManualData are the two places that assign it.
        /// </summary>
        private DotNetOpenAuth.OAuth.DesktopConsumer consumer;
        /// <summary>
        /// Filled through the out parameter of the authorization callback in auth3; setVerifier
        /// needs this same value to trade the PIN for an access token, so a new connect attempt
        /// replaces the one from an earlier attempt.
        /// </summary>
        private string requestToken;
        /// <summary>
        /// The contacts.users array of the last contacts response. checkContacts walks it, and the
        /// tokens it links to stored contacts gain an oid property in place, inside this array.
        /// </summary>
        private JToken ContactsData;
        /// <summary>
        /// Incremented once per partial-match row built by checkContacts and never reset in this
        /// class, so it grows across runs.
        /// </summary>
        private int ContactExistCount;

        /// <summary>
        /// Contacts endpoint of the signed-in user. user_fields lists every JSON property the
        /// mapping code below reads, and limit=100 caps one response at 100 users; only one request
        /// is made, so a larger network is imported only up to that first batch.
        /// </summary>
        Uri XingDataLink = new Uri("https://api.xing.com/v1/users/me/contacts?user_fields=id,display_name,first_name,last_name,permalink,gender,birth_date,active_email,private_address,business_address,professional_experience,photo_urls&limit=100");

        private bool value = true;

        /// <summary>
        /// Copy of AccessToken taken by setVerifier.
        /// </summary>
        private string accessToken = "";

        /// <summary>
        /// Items behind comboBox: display name in _Key and the folder OID as a string in _Value.
        /// ComboBox_Loaded fills it and save appends newly created folders.
        /// </summary>
        private List<ComboBoxPairs> DataCombo = new List<ComboBoxPairs>();

        List<List<String>> _pimerocontacts = new List<List<String>>();

        /// <summary>
        /// Xing contacts with no stored counterpart, kept from checkContacts until ClickOkay
        /// creates them in the chosen folder.
        /// </summary>
        List<JToken> cachContacts = new List<JToken>();
        /// <summary>
        /// Partially matched Xing contacts waiting for confirmation. Each token carries an oid
        /// naming the stored contact it will update, and its list index equals the number n in the
        /// row's change link and combo box name, which comboBoxSelectionChanged relies on.
        /// </summary>
        List<JToken> ContactExists = new List<JToken>();
        List<Control> uiEle = new List<Control>();
        /// <summary>
        /// Row controls keyed by row number n: "xchange"+n is the TextBlock with the matched
        /// contact's name and "change"+n the TextBlock holding the ändern link. Keys must be unique
        /// per run, so ClickOkay and Cancel_Navigate clear it before checkContacts may run again.
        /// </summary>
        Dictionary<string, TextBlock> dict = new Dictionary<string, TextBlock>();


#pragma warning disable 67, 169
        /// <summary>
        /// Row panel most recently built by checkContacts or addContactsToList; Cancel_Navigate
        /// clears its children.
        /// </summary>
        DockPanel dcPanel = new DockPanel();

        /// <summary>
        /// Step that obtains a request token through the out parameter and returns the address of
        /// the provider's authorization page; auth3 calls it synchronously.
        /// </summary>
        internal delegate Uri FetchUri(DesktopConsumer consumer, out string requestToken);

        /// <summary>
        /// Total contact count as reported by the API, inserted into the folder question text.
        /// </summary>
        string anzahl = "";

        /// <summary>
        /// Consumer key and secret copied into every InMemoryTokenManager created here; OAuth
        /// signatures need them together with the token secret.
        /// </summary>
        string ConsumerKey = "YOUR_XING_CONSUMER_KEY";
        string ConsumerSecret = "YOUR_XING_CONSUMER_SECRET";


        /// <summary>
        /// Only wires the Loaded handler; the choice between start page and summary page needs the
        /// stored config and is made there.
        /// </summary>
        public UserControl1()
        {
            InitializeComponent();
            this.Loaded += UserControl1_Loaded;

        }



        /// <summary>
        /// A stored access token together with its secret counts as an existing connection: the
        /// summary page is shown and page_one toggles the start page, hiding it when it is fully
        /// visible.
        /// </summary>
        private void UserControl1_Loaded(object sender, RoutedEventArgs e)
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            if (xingConfig.XingAccessToken != null && xingConfig.XingAccessTokenSecret != null)
            {
                this.startLastPage();
                page_one();
            }
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        void DoubleAnimation_Completed(object sender, EventArgs e)
        {
            // Animation completion handler that reveals the embedded browser.
            browser.Visibility = Visibility.Visible;
        }

        void Browser_Completed(object sender, EventArgs e)
        {
            // Completion handler that collapses the embedded browser again.
            browser.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Plays the sbhide storyboard and shows the browser panel; any exception from these steps
        /// is only written to the console with its source, and the UI stays as it is.
        /// </summary>
        private void xing_connect_Click(object sender, RoutedEventArgs e)
        {
            hide();
            value = true;
            try
            {
                auth();
                setAct();
            }
            catch (Exception ex)
            {
                Console.WriteLine("IOException source: {0}", ex.Source);
            }
        }

        /// <summary>
        /// Starts the Xing OAuth 1.0a PIN flow: sets the progress bar to 20, toggles the start
        /// page, cancel link, browser and progress panels, then describes the provider and hands a
        /// new DesktopConsumer to auth3.
        /// </summary>
        private void linkedin_connect_Click(object sender, RoutedEventArgs e)
        {
            prog.Value = 20;
            // The progress caption moves right with each step: 70 here, then 160, 260, 360 and 440
            // as the bar goes to 40, 60, 80 and 100.
            progtxt.Margin = new Thickness(70, 0, 0, 0);
            page_one();
            cancel();
            brows();
            progress();
            try
            {
                // Request and access token are fetched by POST and the user authorization page by
                // GET; requests are signed with HMAC-SHA1 as OAuth 1.0a requires.
                DotNetOpenAuth.OAuth.ServiceProviderDescription p = new DotNetOpenAuth.OAuth.ServiceProviderDescription
                {
                    RequestTokenEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/request_token", DotNetOpenAuth.Messaging.HttpDeliveryMethods.PostRequest),

                    UserAuthorizationEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/authorize", DotNetOpenAuth.Messaging.HttpDeliveryMethods.GetRequest),

                    AccessTokenEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/access_token", DotNetOpenAuth.Messaging.HttpDeliveryMethods.PostRequest),

                    TamperProtectionElements = new DotNetOpenAuth.Messaging.ITamperProtectionChannelBindingElement[] { new DotNetOpenAuth.OAuth.ChannelElements.HmacSha1SigningBindingElement() },
                    ProtocolVersion = DotNetOpenAuth.OAuth.ProtocolVersion.V10a,
                };
                // A fresh token manager per attempt, so tokens from an earlier attempt are not
                // mixed into this one.
                tokenManager = new InMemoryTokenManager();
                tokenManager.ConsumerKey = ConsumerKey;
                tokenManager.ConsumerSecret = ConsumerSecret;

                // The consumer reads consumer credentials and token secrets from tokenManager
                // whenever it signs a request.
                DesktopConsumer cons = new DesktopConsumer(p, tokenManager);
                // The callback field is static, so it is created on the first connect and reused
                // by every later attempt and every instance.
                if (requestAuthorizationCallback == null)
                {
                    requestAuthorizationCallback = new FetchUri(RequestAuthorization);
                }
                // A ProtocolException from the request-token call is caught below and ignored, so
                // the panels stay as toggled and nothing further happens.
                auth3(cons, requestAuthorizationCallback);
            }
            catch (DotNetOpenAuth.Messaging.ProtocolException)
            {
            }
        }

        /// <summary>
        /// Stores the consumer for setVerifier and getXingData, then gets the request token and
        /// authorization address synchronously on the UI thread and opens that address in the
        /// embedded browser, where the user logs in and is shown a PIN.
        /// </summary>
        private void auth3(DesktopConsumer consumer, FetchUri fetchUriCallback)
        {
            this.consumer = consumer;
            Cursor original = this.Cursor;
            // The restore below is posted from a pool thread with BeginInvoke, but it can only run
            // once the UI thread is free, which is after the blocking fetch below returns, so the
            // wait cursor covers the request-token call.
            this.Cursor = Cursors.Wait;
            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.Cursor = original;
                }));
            });
            // Fills the requestToken field through the out parameter; setVerifier later needs
            // exactly this value.
            Uri authorizeUri = fetchUriCallback(this.consumer, out requestToken);
            browser.Navigate(authorizeUri.AbsoluteUri);
        }

        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reveals the embedded browser.
        /// </summary>
        public void setAct()
        {
            browser.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the sign-up page in the system's default browser rather than in the embedded one.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.xing.com/app/signup");
        }

        /// <summary>
        /// Records the count that showResult.checkContacts derives from ContactsData, then shows
        /// the dialog modally.
        /// </summary>
        void testResult()
        {
            showResult show = new showResult();
            countContacts = show.checkContacts(ContactsData);
            show.ShowDialog();
        }
        


        /// <summary>
        /// Toggles the new-folder box and the folder picker together.
        /// </summary>
        void ordner_Click(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            ordner();
            combobox();
        }

        void speichern_Click(object sender, RoutedEventArgs e)
        {
            save();
        }

        /// <summary>
        /// Creates a contact folder named by neuinput for the acting user and selects it in the
        /// picker. An empty name only shows the meldung warning and creates nothing.
        /// </summary>
        void save()
        {
            if (neuinput.Text == string.Empty)
            {
                meldung.Visibility = Visibility.Visible;
            }
            else
            {
                meldung.Visibility = Visibility.Hidden;
                BLL.User u = BLL.App.Instance.GetActingUser();
                BLL.ContactFolder newfolder = (ContactFolder)BLL.ObjectFactory.CreateFolder(BLL.FolderTypes.Contacts, neuinput.Text, u);
                // The add is waited on, blocking the UI thread, so the folder is stored before it
                // is offered in the picker.
                var task = BLL.App.Instance.AddFolder(newfolder);
                task.Wait();
                DataCombo.Add(new ComboBoxPairs(newfolder.Name, newfolder.OID.ToString()));
                // DataCombo is a plain List with no change notification and assigning the same
                // instance again would not refresh the control, so the source is swapped out
                // briefly to make the combo box reload and show the new folder.
                comboBox.ItemsSource = "";
                comboBox.ItemsSource = DataCombo;
                // The new folder is the last item, so Count - 1 selects it as the import target.
                comboBox.SelectedIndex = DataCombo.Count - 1;
                ordner();
                combobox();

            }

        }


        /// <summary>
        /// Closes the result step and returns to the summary page.
        /// </summary>
        void close(object sender, RoutedEventArgs e)
        {
            progress();
            ende();
            this.startLastPage();
        }

        /// <summary>
        /// Makes the summary page visible, toggles it in and fills its text from the stored config.
        /// </summary>
        public void startLastPage()
        {
            afterConnect.Visibility = Visibility.Visible;
            page_last();
            setTextLastPage();
        }

        /// <summary>
        /// Builds the German summary from the stored connection and last-update times, each shown
        /// as day.month.two-digit-year plus 24-hour time, so a connection at 9:05 in the morning
        /// reads "um 09:05 Uhr".
        /// </summary>
        public void setTextLastPage()
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            DateTime ConnectDate = xingConfig.XingConnectedTime;
            DateTime ConnectDateNew = new DateTime(ConnectDate.Year, ConnectDate.Month, ConnectDate.Day);

            DateTime LastUpdate = xingConfig.XingAccessTokenLastUpdateTime;
            DateTime LastUpdateNew = new DateTime(LastUpdate.Year, LastUpdate.Month, LastUpdate.Day);
            xing.Text = "Verbunden am " + xingConfig.XingConnectedTime.ToString("dd.MM.yy") + " um " + xingConfig.XingConnectedTime.ToString("HH:mm") + " Uhr"
            + "\n\n" + "Zuletzt Aktualisiert am " + xingConfig.XingAccessTokenLastUpdateTime.ToString("dd.MM.yy") + " um " + xingConfig.XingAccessTokenLastUpdateTime.ToString("HH:mm") + " Uhr";
            // The auto-sync box mirrors the stored XingAutoSynch flag.
            checkLoad.IsChecked = xingConfig.XingAutoSynch;
        }

        /// <summary>
        /// Verify button for the PIN typed into verifinput.
        /// </summary>
        void veri_Click(object sender, RoutedEventArgs e)
        {
            setVerifier();
        }

        /// <summary>
        /// Runs after each page load in the embedded browser and reacts to the provider's pages by
        /// looking at the markup of the focused element: an Allow or Erlauben button means the
        /// consent page, the text PIN means the page that shows the code.
        /// </summary>
        void browser_Complete(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The /continue path hides the consent hint and shows the login info; the handler does
            // not return here and still inspects the document below.
            if (e.Uri.AbsolutePath == "/continue")
            {
                Storyboard sb = (Storyboard)this.TryFindResource("allowhide");
                sb.Begin();
                allowapp.Visibility = Visibility.Collapsed;
                infologin.Visibility = Visibility.Visible;
            }
            else if (e.Uri.AbsoluteUri == "about:blank") { return; }

            // about:blank, used to clear the browser, and the logout page end the handler before
            // the document is inspected.
            if (e.Uri.AbsoluteUri == "https://www.xing.com/app/startpage?op=logout") { return; }

            // The document is read through the mshtml COM interop types; activeElement is whatever
            // has focus once the page has loaded.
            mshtml.HTMLDocument doc = ((WebBrowser)sender).Document as mshtml.HTMLDocument;

            if (doc.activeElement.innerHTML.Contains("Allow") || doc.activeElement.innerHTML.Contains("Erlauben"))
            {
                infologin.Visibility = Visibility.Collapsed;
                string output = "";
                // Only cultures whose Windows three-letter language name is exactly ENG get the
                // English button label in the hint; every other culture is told to click Erlauben.
                if (CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName.ToString().Equals("ENG"))
                {
                    output = "Allow";
                }
                else
                {
                    output = "Erlauben";
                }
                allowapp.Text = "Bitte akzeptieren Sie die App, indem Sie runter scrollen\nund auf '" + output + "' klicken.";
                // Toggles the hint, so it appears when it was hidden.
                allowtxt();
            }
            else if (doc.activeElement.innerHTML.Contains("PIN"))
            {
                // On the PIN page the consent hint is toggled away, progress goes to 40 and the
                // verifier input is toggled in.
                allowtxt();
                prog.Value = 40;
                progtxt.Margin = new Thickness(160, 0, 0, 0);
                ver();
                var t = browser.Document;
            }

        }

        /// <summary>
        /// Accepts exactly four characters that are all decimal digits: "0427" passes, while "427",
        /// "12a4" and "12345" fail, and so does an empty string.
        /// </summary>
        private bool checkInput(string verifier_string)
        {
            bool b = true;
            if (verifier_string.Length == 4)
            {
                foreach (char c in verifier_string)
                {
                    if (!Char.IsDigit(c) || c == '.')
                        b = false;
                }

                if (!b)
                    return false;
                else
                    return true;
            }
            return false;
        }




        /// <summary>
        /// Trades the request token from auth3 plus the typed PIN for an access token, clears the
        /// input and loads the contacts. A PIN that fails checkInput does nothing; one the provider
        /// rejects raises ProtocolException, which is swallowed, so the text stays in the box for
        /// another try.
        /// </summary>
        private void setVerifier()
        {
            string s = verifinput.Text;
            bool b = checkInput(s);
            if (b)
            {
                try
                {
                    // The consumer sends the signed access-token request and stores the returned
                    // token and its secret in tokenManager, where ClickOkay later finds the
                    // secret.
                    var access_response = consumer.ProcessUserAuthorization(requestToken, verifinput.Text);
                    verifinput.Text = "";
                    this.AccessToken = access_response.AccessToken;
                    accessToken = this.AccessToken;

                    // Must follow the exchange, because the contacts request is signed with the
                    // token obtained here.
                    getXingData();
                }
                catch (DotNetOpenAuth.Messaging.ProtocolException)
                {
                }
            }
        }

        /// <summary>
        /// Sends a GET to XingDataLink signed with the consumer and AccessToken, parses the JSON,
        /// keeps contacts.users in ContactsData and contacts.total in anzahl, then moves the UI to
        /// the folder choice.
        /// </summary>
        public void getXingData()
        {
            HttpDeliveryMethods method = HttpDeliveryMethods.GetRequest;
            MessageReceivingEndpoint endpoint = new MessageReceivingEndpoint(XingDataLink, method);

            string responseString = "";
            // The response is disposed when the block ends, so everything needed is read from it
            // inside.
            using (IncomingWebResponse Response = consumer.PrepareAuthorizedRequestAndSend(endpoint, AccessToken))
            {
                responseString = Response.GetResponseReader().ReadToEnd();
                JObject val = JObject.Parse(responseString);
                // anzahl is the server's total, which can be larger than the users array because
                // the request asks for at most 100.
                anzahl = ((object)val["contacts"]["total"]).ToString();
                ContactsData = val["contacts"]["users"];

                // Hides and clears the browser and shows the folder picker before the question
                // text is set.
                verbunden_Click();

                con.Text = "In welchen Kontaktordner sollen die " + anzahl + "\r\ngefundenen Xing Kontakte gelegt werden?";
            }

        }

        /// <summary>
        /// Compares every Xing contact in ContactsData with every stored contact and sorts it three
        /// ways. A stored contact whose TwitterId equals the Xing id is a full match and is updated
        /// at once through addXingContacts. Otherwise an equal email, then equal first and last
        /// name, then equal last name alone make a partial match, shown as a review row and queued
        /// in ContactExists. Anything else is new, listed by addContactsToList and kept in
        /// cachContacts. Last, an Okay button is appended that commits both queues.
        /// </summary>
        public void checkContacts()
        {
            // Read once; the inner loop enumerates this sequence again for each Xing contact.
            IEnumerable<FolderContactItem> oldContacts = BLL.App.Instance.GetContactsReadable();
            // Emptied so the indexes of this run start at 0 and line up with changeIndex.
            this.ContactExists.Clear();
            List<TestObject> data_ = new List<TestObject>();
            List<TestObject> data = new List<TestObject>();
            List<List<String>> allCorrect = new List<List<string>>();
            List<List<String>> someCorrect = new List<List<string>>();
            List<List<String>> someCorrect2 = new List<List<string>>();
            List<List<String>> someCorrect3 = new List<List<string>>();
            List<JToken> XingContacts = new List<JToken>();
            List<JToken> XingContactsUpdate = new List<JToken>();

            bool IgnoreThis = false;
            // This local bool hides the list field of the same name, which is therefore written as
            // this.ContactExists further down.
            bool ContactExists = false;
            bool xingIDexists = false;
            // Counts review rows across the whole run and numbers both the dict keys and the
            // ContactExists entries.
            int changeIndex = 0;
            foreach (JToken cur in ContactsData)
            {
                xingIDexists = false;
                IgnoreThis = false;
                // The tier lists collect candidates for one Xing contact only, so they start empty
                // for each.
                someCorrect.Clear();
                someCorrect2.Clear();
                someCorrect3.Clear();
                // Used only to number the row panels of this Xing contact.
                int i = 1;
                foreach (FolderContactItem old in oldContacts)
                {
                    bool email1 = false;
                    bool email2 = false;
                    bool email3 = false;
                    bool lastname = false;
                    bool firstname = false;
                    bool xingId = false;

                    // A stored contact that already carries a TwitterId is compared by id only, so
                    // it is never offered as an email or name match for a different Xing contact.
                    if (!string.IsNullOrEmpty(old.TwitterId))
                    {
                        xingId = old.TwitterId.Equals(cur["id"].ToString());
                    }
                    else
                    {
                        if (old.Email1Address != null)
                        {
                            // An empty active_email never counts as a match, so two contacts that
                            // both lack an email are not linked by that.
                            email1 = cur["active_email"].ToString() != "" && old.Email1Address.Equals(cur["active_email"].ToString());
                        }
                        if (old.Email2Address != null)
                        {
                            email2 = cur["active_email"].ToString() != "" && old.Email2Address.Equals(cur["active_email"].ToString());
                        }
                        if (old.Email3Address != null)
                        {
                            email3 = cur["active_email"].ToString() != "" && old.Email3Address.Equals(cur["active_email"].ToString());
                        }
                        // Same rule for the last name: an empty Xing last name matches nothing.
                        if (old.Lastname != null)
                        {
                            lastname = cur["last_name"].ToString() != "" && old.Lastname.Equals(cur["last_name"].ToString());
                        }
                        // First names are compared without an empty check, but they only count
                        // together with a matching non-empty last name.
                        if (old.Firstname != null)
                        {
                            firstname = old.Firstname.Equals(cur["first_name"].ToString());
                        }
                    }


                    // A full match ends the search at once; partial candidates already gathered
                    // for this Xing contact are then ignored, because ContactExists takes the
                    // other branch below.
                    if (xingId)
                    {
                        ContactExists = true;
                        xingIDexists = true;
                        List<string> tmp = new List<string>();
                        tmp.Add(old.Firstname);
                        tmp.Add(old.Lastname);
                        tmp.Add(old.Email1Address);
                        tmp.Add(old.OID.ToString());
                        // Entry layout shared by all tier lists: first name, last name, first
                        // email, OID as string; index 3 is what becomes the token's oid.
                        allCorrect.Add(tmp);


                        break;
                    }
                    else if (email1 || email2 || email3)
                    {
                        IgnoreThis = true;
                        List<string> tmp = new List<string>();
                        tmp.Add(old.Firstname);
                        tmp.Add(old.Lastname);
                        tmp.Add(old.Email1Address);
                        tmp.Add(old.OID.ToString());
                        someCorrect.Add(tmp);
                    }
                    else if (lastname && firstname)
                    {
                        IgnoreThis = true;
                        List<string> tmp = new List<string>();
                        tmp.Add(old.Firstname);
                        tmp.Add(old.Lastname);
                        tmp.Add(old.Email1Address);
                        tmp.Add(old.OID.ToString());
                        someCorrect2.Add(tmp);
                    }
                    else if (lastname)
                    {
                        IgnoreThis = true;
                        List<string> tmp = new List<string>();
                        tmp.Add(old.Firstname);
                        tmp.Add(old.Lastname);
                        tmp.Add(old.Email1Address);
                        tmp.Add(old.OID.ToString());
                        someCorrect3.Add(tmp);
                    }

                }


                // No full match: either a partial match gets a review row or the contact is new.
                if (!ContactExists)
                {
                    if (!IgnoreThis)
                    {
                        // No tier matched at all, so the contact is new.
                        XingContacts.Add(cur);

                    }
                    else
                    {
                        // result gets a new name scope before each row because every row registers
                        // its border under the same name "border"; registering a name twice in one
                        // scope throws, so only the latest border stays registered.
                        NameScope.SetNameScope(result, new NameScope());
                        dcPanel = new DockPanel();
                        NameScope.SetNameScope(dcPanel, new NameScope());

                        dcPanel.Name = "panel" + i;

                        Border b = new Border();
                        b.Name = "border";
                        BrushConverter bc = new BrushConverter();
                        b.BorderBrush = (Brush)bc.ConvertFrom("#F9F9F9");
                        b.BorderThickness = new Thickness(0, 1, 0, 0);
                        // Docked at the top so the rows stack downward inside result.
                        DockPanel.SetDock(b, Dock.Top);

                        b.Child = dcPanel;

                        i++;

                        if (!xingIDexists)
                        {
                            Image img = new Image();
                            BitmapImage imgtube = new BitmapImage();
                            imgtube.BeginInit();
                            // WPF fetches the thumbnail from its absolute URL; the row is built
                            // without waiting for the image.
                            imgtube.UriSource = new Uri(((object)cur["photo_urls"]["thumb"]).ToString(), UriKind.Absolute);
                            imgtube.EndInit();
                            img.Stretch = Stretch.Fill;
                            img.Width = 30;
                            img.Height = 40;
                            img.Margin = new Thickness(10, 0, 0, 0);
                            img.Source = imgtube;


                            dcPanel.Children.Add(img);

                            StackPanel con_ = new StackPanel();

                            TextBlock tsm = new TextBlock();
                            tsm.Height = 24;
                            tsm.Width = 190;
                            tsm.Padding = new Thickness(10, 5, 0, 0);
                            tsm.Text = ((object)cur["first_name"]).ToString() + " " + ((object)cur["last_name"]).ToString();
                            tsm.FontSize = 14;
                            tsm.HorizontalAlignment = HorizontalAlignment.Left;
                            tsm.VerticalAlignment = VerticalAlignment.Center;
                            con_.Children.Add(tsm);

                            TextBlock tsj = new TextBlock();
                            tsj.Height = 18;
                            tsj.Width = 190;
                            tsj.Padding = new Thickness(10, 0, 0, 0);
                            // Company name taken from the primary company of the professional
                            // experience.
                            tsj.Text = ((object)cur["professional_experience"]["primary_company"]["name"]).ToString();
                            tsj.FontSize = 10;
                            tsj.HorizontalAlignment = HorizontalAlignment.Left;
                            tsj.VerticalAlignment = VerticalAlignment.Center;
                            con_.Children.Add(tsj);

                            dcPanel.Children.Add(con_);

                            TextBlock tsk = new TextBlock();
                            tsk.Height = 18;
                            tsk.Width = 80;
                            tsk.Padding = new Thickness(10, 0, 0, 0);
                            // Marks a row that will update the stored contact named next to it.
                            tsk.Text = "verknüpft";
                            tsk.FontSize = 14;
                            tsk.HorizontalAlignment = HorizontalAlignment.Left;
                            tsk.VerticalAlignment = VerticalAlignment.Center;
                            dcPanel.Children.Add(tsk);

                            TextBlock tsl = new TextBlock();
                            tsl.Name = "namechange" + i;
                            tsl.Height = 18;
                            tsl.Width = 160;
                            tsl.Padding = new Thickness(10, 0, 0, 0);
                            string fr = "";
                            // The best non-empty tier decides: email over full name over last
                            // name. The chosen OID is written into the token itself, so the same
                            // JToken inside ContactsData now carries it. Example: a Xing contact
                            // whose email equals one stored contact's Email2Address and whose last
                            // name equals another's gets the first one's OID, because someCorrect
                            // is tested first.
                            if (!IsEmpty(someCorrect))
                            {
                                cur["oid"] = someCorrect[0][3];
                                this.ContactExists.Add(cur);
                                fr = someCorrect[0][0] + " " + someCorrect[0][1];
                            }
                            else if (!IsEmpty(someCorrect2))
                            {
                                cur["oid"] = someCorrect2[0][3];
                                this.ContactExists.Add(cur);
                                fr = someCorrect2[0][0] + " " + someCorrect2[0][1];
                            }
                            else if (!IsEmpty(someCorrect3))
                            {
                                cur["oid"] = someCorrect3[0][3];
                                this.ContactExists.Add(cur);
                                fr = someCorrect3[0][0] + " " + someCorrect3[0][1];
                            }

                            // Counted once per review row.
                            ContactExistCount++;
                            tsl.Text = fr;
                            tsl.FontSize = 14;

                            // The "xchange" key lets the change link and its combo box find this
                            // TextBlock again; Add throws if dict still holds keys from an earlier
                            // run.
                            dict.Add("xchange" + changeIndex, tsl);

                            tsl.HorizontalAlignment = HorizontalAlignment.Left;
                            tsl.VerticalAlignment = VerticalAlignment.Center;

                            dcPanel.Children.Add(tsl);

                            TextBlock ek = new TextBlock();
                            ek.Height = 18;
                            ek.Width = 50;
                            ek.Padding = new Thickness(10, 0, 0, 0);
                            ek.FontSize = 10;
                            ek.HorizontalAlignment = HorizontalAlignment.Left;
                            ek.VerticalAlignment = VerticalAlignment.Center;
                            Run run_s = new Run("ändern");
                            Hyperlink run_sl = new Hyperlink(run_s);
                            // The link is named "change"+n and its holder stored under the same
                            // key; ClickEventChange prefixes "x" to reach the name TextBlock of
                            // the same row.
                            run_sl.Name = "change" + changeIndex;
                            run_sl.Click += ClickEventChange;
                            ek.Inlines.Add(run_sl);
                            dict.Add("change" + changeIndex, ek);
                            // Advanced once per row, in step with this.ContactExists.Add above,
                            // which keeps link numbers and list indexes equal: the third review
                            // row is "change2" and ContactExists[2].
                            changeIndex++;
                            dcPanel.Children.Add(ek);
                            // Emptied so the next Xing contact starts with no leftover candidates.
                            someCorrect.Clear();
                            someCorrect2.Clear();
                            someCorrect3.Clear();
                        }

                        // The border is registered in the fresh name scope and the row is appended
                        // to the result list.
                        result.RegisterName(b.Name, b);
                        result.Children.Add(b);
                    }
                    IgnoreThis = false;
                }
                else if (!IsEmpty(allCorrect))
                {
                    cur["oid"] = allCorrect[0][3];
                    XingContactsUpdate.Add(cur);
                    allCorrect.Clear();
                }

                ContactExists = false;
            }

            // Full matches are written to storage here, before the user confirms anything on the
            // review page.
            addXingContacts(XingContactsUpdate);
            XingContactsUpdate.Clear();
            // New contacts are listed after the partial rows, each with the label neu.
            addContactsToList(XingContacts);
            // Kept for ClickOkay, which adds these contacts to the folder chosen in comboBox.
            cachContacts = XingContacts;

            Button ok = new Button();

            // The button style comes from this control's resources; the as cast leaves it null if
            // the key is missing.
            Style resources = this.Resources["ButtonStyle"] as Style;
            ok.Style = resources;
            ok.Height = 32;
            ok.Width = 80;
            ok.Name = "OkayBtn";
            ok.HorizontalAlignment = HorizontalAlignment.Right;
            ok.FontSize = 16;
            ok.Margin = new Thickness(0, 0, 40, 0);
            ok.Content = "Okay";
            ok.Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#018CE3"); ;
            ok.BorderBrush = Brushes.White;
            ok.Foreground = Brushes.White;
            ok.BorderThickness = new Thickness(0);

            ok.Click += ClickOkay;
            // Appended as the third child of resultshow; ClickOkay and Cancel_Navigate remove it
            // again by index 2.
            resultshow.Children.Add(ok);
        }

        /// <summary>
        /// Replaces the proposed match of one row with a combo box so the user can pick another
        /// stored contact or none. The hyperlink name "change"+n leads to dict["xchange"+n], the
        /// name TextBlock, which is collapsed; its parent DockPanel receives the new combo box.
        /// </summary>
        void ClickEventChange(object sender, RoutedEventArgs e)
        {
            Hyperlink me = (Hyperlink)sender;
            TextBlock subB = (TextBlock)me.Parent;
            string text3 = "x" + me.Name.ToString();
            if (dict.ContainsKey(text3))
            {
                TextBlock b = dict[text3];
                b.Visibility = Visibility.Collapsed;

                DockPanel d = (DockPanel)b.Parent;

                // The combo box takes the link's name, so comboBoxSelectionChanged can rebuild
                // both dict keys and the ContactExists index from it.
                ComboBox c = new ComboBox();
                NameScope.SetNameScope(c, new NameScope());
                c.Name = me.Name;
                c.Height = 22;
                c.Width = 120;
                c.FontSize = 14;
                c.Padding = new Thickness(7, 0, 0, 0);

                // Tag "0" marks the prompt entry and tag "1" marks keiner, which addDoubleContacts
                // treats as creating a new contact instead of updating one.
                ComboBoxItem _c = new ComboBoxItem();
                _c.Content = "Bitte wählen";
                _c.Tag = "0";
                c.Items.Add(_c);

                _c = new ComboBoxItem();
                _c.Content = "keiner";
                _c.Tag = "1";
                c.Items.Add(_c);

                // Read fresh on each click, so the list reflects contacts stored since
                // checkContacts ran.
                IEnumerable<FolderContactItem> contacts = BLL.App.Instance.GetContactsReadable();

                foreach (FolderContactItem contact in contacts)
                {
                    // Only stored contacts without a TwitterId are offered, matching the rule that
                    // linked contacts are compared by id only.
                    if (contact.TwitterId == "" || contact.TwitterId == null)
                    {
                        _c = new ComboBoxItem();
                        _c.Content = contact.Firstname + " " + contact.Lastname;
                        _c.Tag = contact.OID;
                        c.Items.Add(_c);
                    }
                }

                // The first entry is selected before SelectionChanged is attached, so this initial
                // selection is not handled as a choice.
                c.SelectedIndex = 0;
                c.HorizontalAlignment = HorizontalAlignment.Center;
                c.VerticalAlignment = VerticalAlignment.Center;
                c.SelectionChanged += comboBoxSelectionChanged;

                // The link holder is taken out and added back after the combo box, so the combo
                // box sits before it in the panel; the holder is then collapsed until a choice is
                // made.
                d.Children.Remove(subB);
                d.Children.Add(c);
                d.Children.Add(subB);
                subB.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Applies the user's pick for row n: shows the chosen display name in place of the old
        /// one, writes the item's Tag into the row's token as oid, hides the combo box and brings
        /// the ändern link back. Example: combo box "change3" reaches dict["xchange3"], Regex.Split
        /// on "change" yields "" and "3", and ContactExists[3] gets the new oid.
        /// </summary>
        void comboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox thisone = (ComboBox)sender;
            string text3 = "x" + thisone.Name.ToString();
            if (dict.ContainsKey(text3))
            {
                TextBlock subB = dict[text3];
                subB.Visibility = Visibility.Visible;
                string name = ((ComboBoxItem)thisone.SelectedItem).Content.ToString();
                // The Tag is the stored contact's OID, or "0" or "1" for the two fixed entries.
                string id = ((ComboBoxItem)thisone.SelectedItem).Tag.ToString();
                string[] values = Regex.Split(thisone.Name, "change");
                JToken conda = ContactExists[Convert.ToInt32(values[1])];
                conda["oid"] = id;
                // The oid edit above already changed the token held in the list; storing it back
                // puts the same reference in the same slot.
                ContactExists[Convert.ToInt32(values[1])] = conda;
                subB.Text = name;
                thisone.Visibility = Visibility.Collapsed;

                // Found under the combo box's own name, "change"+n, which is the link holder
                // collapsed by ClickEventChange.
                TextBlock text = dict[thisone.Name];
                text.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Treats null the same as an empty sequence, so callers need no separate null check.
        /// </summary>
        public bool IsEmpty<T>(IEnumerable<T> source)
        {
            if (source == null)
                return true;
            return !source.Any();
        }

        /// <summary>
        /// Commits the review page: new contacts from cachContacts go into the folder chosen in
        /// comboBox, partial matches in ContactExists update their chosen stored contacts, then the
        /// access token, its secret and the connection times are saved.
        /// </summary>
        void ClickOkay(object sender, RoutedEventArgs e)
        {
            result.Children.Clear();
            // Index 2 is the Okay button appended by checkContacts, and index 0 of resulttxt is
            // the info text added by laden_Click2 or loadData.
            resultshow.Children.RemoveAt(2);
            resulttxt.Children.RemoveAt(0);
            // Cleared so the next checkContacts run can add the same keys again.
            dict.Clear();
            prog.Value = 100;
            progtxt.Margin = new Thickness(440, 0, 0, 0);

            if (!IsEmpty(cachContacts))
            {
                string folder = "";

                // An empty folder string makes addContacts use the folder selected in comboBox.
                addContacts(cachContacts, folder);
            }

            if (!IsEmpty(ContactExists))
            {
                // Rows switched to keiner are created as new contacts inside this call.
                addDoubleContacts(ContactExists);
            }
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            xingConfig.XingAccessToken = this.AccessToken;
            // The secret comes from the token manager, which received it during the PIN exchange
            // or from the stored config in GetManualData.
            xingConfig.XingAccessTokenSecret = this.tokenManager.GetTokenSecret(this.AccessToken);
            // Only new contacts from cachContacts raise the stored count; updated contacts do not.
            xingConfig.XingCountContacts += cachContacts.Count();

            // DateTime.MinValue means never connected, the value disconnectConnection writes, so
            // the first successful import sets the connection time and later ones keep it.
            if (xingConfig.XingConnectedTime == DateTime.MinValue)
            {
                xingConfig.XingConnectedTime = DateTime.Now;
            }

            xingConfig.XingAccessTokenLastUpdateTime = DateTime.Now;
            // The save is started without waiting; the UI updates below run at once.
            xingConfig.SaveAsync();

            contxt.Visibility = Visibility.Visible;
            contxt.Text = "Xing Kontakte wurden verbunden.";

            resultsh();
            ende();
            // The cancel link is toggled away only when it is fully visible.
            if (cancel2.Opacity == 1)
            {
                cancel();
            }
        }


        /// <summary>
        /// Appends one review row per new Xing contact to result: thumbnail, name, primary company
        /// and the label neu. Unlike the partial rows these have no change link and register no
        /// name.
        /// </summary>
        public void addContactsToList(List<JToken> ContactAdd)
        {
            foreach (JToken con in ContactAdd)
            {
                dcPanel = new DockPanel();
                NameScope.SetNameScope(dcPanel, new NameScope());

                Border b = new Border();
                b.Name = "border2";
                BrushConverter bc = new BrushConverter();
                b.BorderBrush = (Brush)bc.ConvertFrom("#F9F9F9");
                b.BorderThickness = new Thickness(0, 1, 0, 0);
                DockPanel.SetDock(b, Dock.Top);

                b.Child = dcPanel;
                Image img = new Image();
                BitmapImage imgtube = new BitmapImage();
                imgtube.BeginInit();
                imgtube.UriSource = new Uri(((object)con["photo_urls"]["thumb"]).ToString(), UriKind.Absolute);
                imgtube.EndInit();
                img.Stretch = Stretch.Fill;
                img.Width = 30;
                img.Height = 40;
                img.Margin = new Thickness(10, 0, 0, 0);
                img.Source = imgtube;


                dcPanel.Children.Add(img);

                StackPanel con_ = new StackPanel();

                TextBlock tsm = new TextBlock();
                tsm.Height = 24;
                tsm.Width = 190;
                tsm.Padding = new Thickness(10, 5, 0, 0);
                tsm.Text = ((object)con["first_name"]).ToString() + " " + ((object)con["last_name"]).ToString();
                tsm.FontSize = 14;
                tsm.HorizontalAlignment = HorizontalAlignment.Left;
                tsm.VerticalAlignment = VerticalAlignment.Center;
                con_.Children.Add(tsm);

                TextBlock tsj = new TextBlock();
                tsj.Height = 18;
                tsj.Width = 190;
                tsj.Padding = new Thickness(10, 0, 0, 0);
                tsj.Text = ((object)con["professional_experience"]["primary_company"]["name"]).ToString();
                tsj.FontSize = 10;
                tsj.HorizontalAlignment = HorizontalAlignment.Left;
                tsj.VerticalAlignment = VerticalAlignment.Center;
                con_.Children.Add(tsj);

                dcPanel.Children.Add(con_);

                TextBlock tsk = new TextBlock();
                tsk.Height = 18;
                tsk.Width = 80;
                tsk.Padding = new Thickness(10, 0, 0, 0);
                tsk.Text = "neu";
                tsk.FontSize = 14;
                tsk.HorizontalAlignment = HorizontalAlignment.Left;
                tsk.VerticalAlignment = VerticalAlignment.Center;
                dcPanel.Children.Add(tsk);


                result.Children.Add(b);
            }

        }

        /// <summary>
        /// Creates a stored contact for each Xing token and adds it to one folder. Each contact is
        /// mapped field by field, given the large photo when its address is https, saved, put into
        /// the folder, read back and then given the five Xing custom values. Every storage call is
        /// waited on, so the import blocks the UI thread contact by contact.
        /// </summary>
        void addContacts(List<JToken> ContactAdd, string folders)
        {

            Guid contactFol;

            // A non-empty folders string names the target folder; only the part before the first
            // comma is used, so a list of several OIDs still targets the first one.
            if (folders != "")
            {
                string[] split = folders.Split(',');
                string id = split[0];
                contactFol = new Guid(id);
            }
            else
            {
                // With an empty string the target is the OID in the selected ComboBoxPairs, so
                // comboBox must have a selection.
                ComboBoxPairs TT = (ComboBoxPairs)comboBox.SelectedItem;
                string _K = TT._Key;
                string _v = TT._Value;
                contactFol = new System.Guid(_v);
            }

            int current_in = 0;

            foreach (JToken cur in ContactAdd)
            {
                FolderContactItem c = BLL.ObjectFactory.CreateFolderContactItem();
                c.Firstname = ((object)cur["first_name"]).ToString();
                c.Lastname = ((object)cur["last_name"]).ToString();
                c.Email1Address = ((object)cur["active_email"]).ToString();
                // The Xing user id is kept in the TwitterId field; checkContacts matches on it
                // later to recognise the same person again.
                c.TwitterId = ((object)cur["id"]).ToString();

                // Any gender other than m or f, including an empty one, becomes Undefined.
                if (((object)cur["gender"]).ToString().Equals("m"))
                {
                    c.Gender = BLL.FolderContactItem.Genders.Male;
                }
                else if (((object)cur["gender"]).ToString().Equals("f"))
                {
                    c.Gender = BLL.FolderContactItem.Genders.Female;
                }
                else
                {
                    c.Gender = BLL.FolderContactItem.Genders.Undefined;
                }

                // The birthday is set only when year, month and day are all non-empty; a JSON null
                // turns into an empty string through JValue.ToString, so missing parts skip this.
                if (((object)cur["birth_date"]["year"]).ToString() != "" && ((object)cur["birth_date"]["month"]).ToString() != "" && ((object)cur["birth_date"]["day"]).ToString() != "")
                {
                    c.Birthday = new DateTime(Convert.ToInt32(((object)cur["birth_date"]["year"]).ToString()), Convert.ToInt32(((object)cur["birth_date"]["month"]).ToString()), Convert.ToInt32(((object)cur["birth_date"]["day"]).ToString()));
                }

                // Private address fields are copied as they come, including empty strings.
                c.HomeAddressCity = ((object)cur["private_address"]["city"]).ToString();
                c.HomeAddressCountry = ((object)cur["private_address"]["country"]).ToString();
                c.HomeAddressPostalCode = ((object)cur["private_address"]["zip_code"]).ToString();
                c.HomeAddressStreet = ((object)cur["private_address"]["street"]).ToString();
                c.HomePhone = ((object)cur["private_address"]["phone"]).ToString();
                c.HomeFax = ((object)cur["private_address"]["fax"]).ToString();
                c.HomeAddressState = ((object)cur["private_address"]["province"]).ToString();
                c.HomeMobilePhone = ((object)cur["private_address"]["mobile_phone"]).ToString();

                // The private email is kept as a second address only when it differs from
                // active_email, which is already Email1.
                if (!(((object)cur["active_email"]).ToString() == ((object)cur["private_address"]["email"]).ToString()))
                {
                    c.Email2Address = ((object)cur["private_address"]["email"]).ToString();
                }

                c.BusinessAddressCity = ((object)cur["business_address"]["city"]).ToString();
                c.BusinessAddressCountry = ((object)cur["business_address"]["country"]).ToString();
                c.BusinessAddressPostalCode = ((object)cur["business_address"]["zip_code"]).ToString();
                c.BusinessAddressStreet = ((object)cur["business_address"]["street"]).ToString();
                c.BusinessPhone = ((object)cur["business_address"]["phone"]).ToString();
                c.BusinessFax = ((object)cur["business_address"]["fax"]).ToString();
                c.BusinessAddressState = ((object)cur["business_address"]["province"]).ToString();
                c.BusinessMobilePhone = ((object)cur["business_address"]["mobile_phone"]).ToString();

                // A distinct business email fills Email2 when it is still null, otherwise Email3.
                // Example: active a, private b, business c gives Email1 a, Email2 b, Email3 c; if
                // private equals a, then c becomes Email2.
                if (!(((object)cur["active_email"]).ToString() == ((object)cur["business_address"]["email"]).ToString()))
                {
                    if (c.Email2Address == null)
                    {
                        c.Email2Address = ((object)cur["business_address"]["email"]).ToString();
                    }
                    else
                    {
                        c.Email3Address = ((object)cur["business_address"]["email"]).ToString();
                    }
                }

                string url_ = ((object)cur["photo_urls"]["large"]).ToString();
                Uri uriResult = null;
                // Only an absolute https address is downloaded; any other value leaves the contact
                // without a picture.
                if (Uri.TryCreate(url_, UriKind.Absolute, out uriResult)
                    && uriResult.Scheme == Uri.UriSchemeHttps)
                {
                    WebClient webClient = new WebClient();
                    // The download runs synchronously on the calling thread.
                    byte[] picData = webClient.DownloadData(((object)cur["photo_urls"]["large"]).ToString());


                    BitmapImage image = new BitmapImage();

                    MemoryStream ms = new MemoryStream(picData);

                    try
                    {
                        ms.Position = 0;
                        image.BeginInit();
                        image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        // OnLoad decodes the whole image during EndInit, which is what allows the
                        // stream to be disposed right after in the finally block.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.UriSource = null;
                        image.StreamSource = ms;
                        image.EndInit();
                    }
                    finally
                    {
                        if (ms != null)
                            ms.Dispose();
                    }
                    // Freezing makes the decoded bitmap read-only.
                    image.Freeze();
                    ImageSourceConverter imsc = new ImageSourceConverter();
                    Image pic = new Image();
                    pic.Source = image;


                    // The decoded frame is re-encoded as BMP into memory and read back with
                    // System.Drawing, since the contact's Picture holds a System.Drawing image.
                    MemoryStream memStream = new System.IO.MemoryStream();
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(pic.Source as BitmapSource));
                    encoder.Save(memStream);
                    memStream.Flush();
                    c.Picture = System.Drawing.Image.FromStream(memStream);
                }
                var addI = BLL.App.Instance.AddContact(c);
                // The contact must be stored before it can be added to the folder.
                addI.Wait();

                // Resolved again for every contact from the OID worked out at the start.
                BLL.ContactFolder people = (ContactFolder)BLL.App.Instance.GetFolderById(contactFol);

                var newContactIn = BLL.App.Instance.AddContactToFolder(c, people);
                newContactIn.Wait();

                // The contact is read back by OID, and that instance is the FolderItem of the
                // custom values below.
                BLL.FolderContactItem savedContact = BLL.App.Instance.GetContactById(c.OID, true);

                // The field list is read once per contact; a field definition created while
                // handling one contact is therefore found when the next contact reads the list.
                IEnumerable<BLL.CustomField> customFields = BLL.App.Instance.GetCustomFields(BLL.FolderTypes.Contacts);

                // Each of the five Xing custom fields follows the same pattern: if the field
                // definition is missing it is created and this contact's value added; if it
                // exists, a value of that field name is overwritten only when it differs, and a
                // value is added when the contact has none.
                BLL.CustomField customFieldXing = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Link"));
                if (customFieldXing == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Link";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    // The profile permalink from the JSON.
                    xingWebsite.Value = ((object)cur["permalink"]).ToString();
                    xingWebsite.FolderItem = savedContact;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    // All custom values of the contact are scanned and matched by exact field
                    // name.
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(savedContact);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Link"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)cur["permalink"]).ToString()))
                            {
                                cur_.Value = ((object)cur["permalink"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXing);
                        xingWebsite.Value = ((object)cur["permalink"]).ToString();
                        xingWebsite.FolderItem = savedContact;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                // Primary company name, with the same create-or-update steps as the link.
                BLL.CustomField customFieldXingCompanyName = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Companyname"));
                if (customFieldXingCompanyName == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Companyname";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["name"]).ToString();
                    xingWebsite.FolderItem = savedContact;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(savedContact);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Companyname"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)cur["professional_experience"]["primary_company"]["name"]).ToString()))
                            {
                                cur_.Value = ((object)cur["professional_experience"]["primary_company"]["name"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyName);
                        xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["name"]).ToString();
                        xingWebsite.FolderItem = savedContact;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                // Job title at the primary company, same steps.
                BLL.CustomField customFieldXingCompanyTitle = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Companytitle"));
                if (customFieldXingCompanyTitle == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Companytitle";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["title"]).ToString();
                    xingWebsite.FolderItem = savedContact;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(savedContact);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Companytitle"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)cur["professional_experience"]["primary_company"]["title"]).ToString()))
                            {
                                cur_.Value = ((object)cur["professional_experience"]["primary_company"]["title"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyTitle);
                        xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["title"]).ToString();
                        xingWebsite.FolderItem = savedContact;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                // Start date at the primary company, stored as its JSON text.
                BLL.CustomField customFieldXingCompanyBeginn = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Companybeginn"));
                if (customFieldXingCompanyBeginn == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Companybeginn";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["begin_date"]).ToString();
                    xingWebsite.FolderItem = savedContact;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(savedContact);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Companybeginn"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)cur["professional_experience"]["primary_company"]["begin_date"]).ToString()))
                            {
                                cur_.Value = ((object)cur["professional_experience"]["primary_company"]["begin_date"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyBeginn);
                        xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["begin_date"]).ToString();
                        xingWebsite.FolderItem = savedContact;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                // Form of employment at the primary company, same steps.
                BLL.CustomField customFieldXingCompanyFormOfEmployment = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Company form of employment"));
                if (customFieldXingCompanyFormOfEmployment == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Company form of employment";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                    xingWebsite.FolderItem = savedContact;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(savedContact);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Company form of employment"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)cur["professional_experience"]["primary_company"]["form_of_employment"]).ToString()))
                            {
                                cur_.Value = ((object)cur["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyFormOfEmployment);
                        xingWebsite.Value = ((object)cur["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                        xingWebsite.FolderItem = savedContact;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }
                current_in += 1;
            }
        }

        /// <summary>
        /// Updates stored contacts recognised by their Xing id, each token's oid naming the
        /// contact. Fields are compared with the stored values and trigger records whether
        /// SaveObject is needed; the picture is filled only when the contact has none. The five
        /// custom values are then brought in line exactly as in addContacts.
        /// </summary>
        void addXingContacts(List<JToken> ContactAdd)
        {
            foreach (JToken con_ in ContactAdd)
            {

                // oid was set by checkContacts from the full-match entry.
                Guid id = new System.Guid(((object)con_["oid"]).ToString());
                FolderContactItem savedContact = BLL.App.Instance.GetContactById(id, true);
                bool trigger = false;
                // A null stored value counts as different, so the Xing value is written then.
                if (savedContact.Email1Address == null || !savedContact.Email1Address.Equals(((object)con_["active_email"]).ToString()))
                {
                    savedContact.Email1Address = ((object)con_["active_email"]).ToString();
                    trigger = true;
                }
                if (savedContact.TwitterId == null || !savedContact.TwitterId.Equals(((object)con_["id"]).ToString()))
                {
                    savedContact.TwitterId = ((object)con_["id"]).ToString();
                    trigger = true;
                }


                if (((object)con_["gender"]).ToString().Equals("m"))
                {
                    savedContact.Gender = BLL.FolderContactItem.Genders.Male;
                }
                else if (((object)con_["gender"]).ToString().Equals("f"))
                {
                    savedContact.Gender = BLL.FolderContactItem.Genders.Female;
                }
                else
                {
                    savedContact.Gender = BLL.FolderContactItem.Genders.Undefined;
                }

                if (((object)con_["birth_date"]["year"]).ToString() != "" && ((object)con_["birth_date"]["month"]).ToString() != "" && ((object)con_["birth_date"]["day"]).ToString() != "")
                {
                    DateTime xingDate = new DateTime(Convert.ToInt32(((object)con_["birth_date"]["year"]).ToString()), Convert.ToInt32(((object)con_["birth_date"]["month"]).ToString()), Convert.ToInt32(((object)con_["birth_date"]["day"]).ToString()));
                    // The birthday is replaced only when it differs; when Xing gives no complete
                    // date the stored one stays.
                    if (DateTime.Compare(savedContact.Birthday, xingDate) != 0)
                    {

                        savedContact.Birthday = new DateTime(Convert.ToInt32(((object)con_["birth_date"]["year"]).ToString()), Convert.ToInt32(((object)con_["birth_date"]["month"]).ToString()), Convert.ToInt32(((object)con_["birth_date"]["day"]).ToString()));
                        trigger = true;
                    }
                }

                // The street acts as the key of the whole private address: when it differs, city,
                // country, postal code, phone, fax, province and mobile are replaced together;
                // when only another part changed, nothing is copied.
                if (savedContact.HomeAddressStreet == null || !(savedContact.HomeAddressStreet).Equals(((object)con_["private_address"]["street"]).ToString()))
                {
                    savedContact.HomeAddressCity = ((object)con_["private_address"]["city"]).ToString();
                    savedContact.HomeAddressCountry = ((object)con_["private_address"]["country"]).ToString();
                    savedContact.HomeAddressPostalCode = ((object)con_["private_address"]["zip_code"]).ToString();
                    savedContact.HomeAddressStreet = ((object)con_["private_address"]["street"]).ToString();
                    savedContact.HomePhone = ((object)con_["private_address"]["phone"]).ToString();
                    savedContact.HomeFax = ((object)con_["private_address"]["fax"]).ToString();
                    savedContact.HomeAddressState = ((object)con_["private_address"]["province"]).ToString();
                    savedContact.HomeMobilePhone = ((object)con_["private_address"]["mobile_phone"]).ToString();
                    trigger = true;
                }
                // The private email goes to Email2 when it differs from active_email and from the
                // stored Email2.
                if (!(((object)con_["active_email"]).ToString() == ((object)con_["private_address"]["email"]).ToString()))
                {
                    if (!(savedContact.Email2Address == ((object)con_["private_address"]["email"]).ToString()))
                    {
                        savedContact.Email2Address = ((object)con_["private_address"]["email"]).ToString();
                    }
                }

                // Same street-keyed replacement for the business address.
                if (savedContact.BusinessAddressStreet == null || !savedContact.BusinessAddressStreet.Equals(((object)con_["business_address"]["street"]).ToString()))
                {
                    savedContact.BusinessAddressCity = ((object)con_["business_address"]["city"]).ToString();
                    savedContact.BusinessAddressCountry = ((object)con_["business_address"]["country"]).ToString();
                    savedContact.BusinessAddressPostalCode = ((object)con_["business_address"]["zip_code"]).ToString();
                    savedContact.BusinessAddressStreet = ((object)con_["business_address"]["street"]).ToString();
                    savedContact.BusinessPhone = ((object)con_["business_address"]["phone"]).ToString();
                    savedContact.BusinessFax = ((object)con_["business_address"]["fax"]).ToString();
                    savedContact.BusinessAddressState = ((object)con_["business_address"]["province"]).ToString();
                    savedContact.BusinessMobilePhone = ((object)con_["business_address"]["mobile_phone"]).ToString();
                    trigger = true;
                }
                // A business email that differs from active_email goes to Email2 only if Email2 is
                // exactly the empty string, otherwise to Email3 unless Email3 already holds it.
                // Example: stored Email2 b, Email3 null, business c sets Email3 to c.
                if (!(((object)con_["active_email"]).ToString() == ((object)con_["business_address"]["email"]).ToString()))
                {
                    if (savedContact.Email2Address =="")
                    {
                        savedContact.Email2Address = ((object)con_["business_address"]["email"]).ToString();
                    }
                    else if (!(savedContact.Email3Address == ((object)con_["business_address"]["email"]).ToString()))
                    {
                        savedContact.Email3Address = ((object)con_["business_address"]["email"]).ToString();
                    }
                    trigger = true;
                }

                string url_ = ((object)con_["photo_urls"]["large"]).ToString();
                Uri uriResult = null;
                // An existing picture is never replaced; only a contact without one gets the https
                // photo.
                if (savedContact.Picture == null && Uri.TryCreate(url_, UriKind.Absolute, out uriResult) && uriResult.Scheme == Uri.UriSchemeHttps)
                {
                    WebClient webClient = new WebClient();
                    byte[] picData = webClient.DownloadData(url_);


                    BitmapImage image = new BitmapImage();

                    MemoryStream ms = new MemoryStream(picData);

                    try
                    {
                        ms.Position = 0;
                        image.BeginInit();
                        image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.UriSource = null;
                        image.StreamSource = ms;
                        image.EndInit();
                    }
                    finally
                    {
                        if (ms != null)
                            ms.Dispose();
                    }
                    image.Freeze();
                    ImageSourceConverter imsc = new ImageSourceConverter();
                    Image pic = new Image();
                    pic.Source = image;


                    MemoryStream memStream = new System.IO.MemoryStream();
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(pic.Source as BitmapSource));
                    encoder.Save(memStream);
                    memStream.Flush();
                    savedContact.Picture = System.Drawing.Image.FromStream(memStream);
                }
                // Stored only when one of the compared fields changed.
                if (trigger)
                {
                    BLL.App.Instance.SaveObject(savedContact).Wait();
                }

                // Read back after the save; the custom values below are attached to this copy.
                FolderContactItem poo = BLL.App.Instance.GetContactById(savedContact.OID, true);

                IEnumerable<BLL.CustomField> customFields = BLL.App.Instance.GetCustomFields(BLL.FolderTypes.Contacts);

                BLL.CustomField customFieldXing = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Link"));
                if (customFieldXing == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Link";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)con_["permalink"]).ToString();
                    xingWebsite.FolderItem = poo;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Link"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)con_["permalink"]).ToString()))
                            {
                                cur_.Value = ((object)con_["permalink"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXing);
                        xingWebsite.Value = ((object)con_["permalink"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                BLL.CustomField customFieldXingCompanyName = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Companyname"));
                if (customFieldXingCompanyName == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Companyname";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["name"]).ToString();
                    xingWebsite.FolderItem = poo;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Companyname"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)con_["professional_experience"]["primary_company"]["name"]).ToString()))
                            {
                                cur_.Value = ((object)con_["professional_experience"]["primary_company"]["name"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyName);
                        xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["name"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                BLL.CustomField customFieldXingCompanyTitle = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Companytitle"));
                if (customFieldXingCompanyTitle == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Companytitle";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["title"]).ToString();
                    xingWebsite.FolderItem = poo;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Companytitle"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)con_["professional_experience"]["primary_company"]["title"]).ToString()))
                            {
                                cur_.Value = ((object)con_["professional_experience"]["primary_company"]["title"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyTitle);
                        xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["title"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                BLL.CustomField customFieldXingCompanyBeginn = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Companybeginn"));
                if (customFieldXingCompanyBeginn == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Companybeginn";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["begin_date"]).ToString();
                    xingWebsite.FolderItem = poo;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Companybeginn"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)con_["professional_experience"]["primary_company"]["begin_date"]).ToString()))
                            {
                                cur_.Value = ((object)con_["professional_experience"]["primary_company"]["begin_date"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyBeginn);
                        xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["begin_date"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }

                BLL.CustomField customFieldXingCompanyFormOfEmployment = customFields.FirstOrDefault<BLL.CustomField>(cf
                => cf.FieldName.Equals("Xing Company form of employment"));
                if (customFieldXingCompanyFormOfEmployment == null)
                {
                    BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                    newCustomField.FieldName = "Xing Company form of employment";
                    newCustomField.FieldType = typeof(string);
                    newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                    newCustomField.Rows = 1;

                    BLL.App.Instance.AddCustomField(newCustomField).Wait();
                    BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                    xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                    xingWebsite.FolderItem = poo;
                    BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                }
                else
                {
                    IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                    bool exists_ = false;

                    foreach (CustomValue cur_ in customValues)
                    {
                        if (cur_.CustomField.FieldName.Equals("Xing Company form of employment"))
                        {
                            exists_ = true;
                            if (!cur_.Value.Equals(((object)con_["professional_experience"]["primary_company"]["form_of_employment"]).ToString()))
                            {
                                cur_.Value = ((object)con_["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                                BLL.App.Instance.SaveObject(cur_).Wait();
                            }
                        }
                    }

                    if (!exists_)
                    {
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyFormOfEmployment);
                        xingWebsite.Value = ((object)con_["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                    }

                    exists_ = false;

                }
            }

        }

        /// <summary>
        /// Commits the reviewed partial matches. Tokens whose oid is a stored contact's OID update
        /// that contact as addXingContacts does; tokens whose oid is "1", the keiner choice, are
        /// gathered and created as new contacts in the selected folder through addContacts.
        /// </summary>
        void addDoubleContacts(List<JToken> ContactAdd)
        {
            ComboBoxPairs TT = (ComboBoxPairs)comboBox.SelectedItem;
            string _K = TT._Key;
            string _v = TT._Value;

            // The selected picker entry must hold a folder OID string, or the Guid parse throws.
            Guid contactFol = new System.Guid(_v);

            List<JToken> InformationUpdate = new List<JToken>();

            foreach (JToken con in ContactAdd)
            {
                // Any other oid must parse as a GUID of a stored contact.
                if (((object)con["oid"]).ToString() != "1")
                {
                    Guid id = new System.Guid(((object)con["oid"]).ToString());
                    FolderContactItem savedContact = BLL.App.Instance.GetContactById(id, true);
                    bool trigger = false;
                    // String == treats a null stored email as different from any Xing text, so it
                    // is overwritten.
                    if (!(savedContact.Email1Address == ((object)con["active_email"]).ToString()))
                    {
                        savedContact.Email1Address = ((object)con["active_email"]).ToString();
                        trigger = true;
                    }
                    if (!(savedContact.TwitterId == ((object)con["id"]).ToString()))
                    {
                        savedContact.TwitterId = ((object)con["id"]).ToString();
                        trigger = true;
                    }

                    if (((object)con["gender"]).ToString().Equals("m"))
                    {
                        savedContact.Gender = BLL.FolderContactItem.Genders.Male;
                    }
                    else if (((object)con["gender"]).ToString().Equals("f"))
                    {
                        savedContact.Gender = BLL.FolderContactItem.Genders.Female;
                    }
                    else
                    {
                        savedContact.Gender = BLL.FolderContactItem.Genders.Undefined;
                    }

                    // As elsewhere, the birthday changes only when Xing gives a complete date that
                    // differs from the stored one.
                    if (((object)con["birth_date"]["year"]).ToString() != "" && ((object)con["birth_date"]["month"]).ToString() != "" && ((object)con["birth_date"]["day"]).ToString() != "")
                    {
                        DateTime xingDate = new DateTime(Convert.ToInt32(((object)con["birth_date"]["year"]).ToString()), Convert.ToInt32(((object)con["birth_date"]["month"]).ToString()), Convert.ToInt32(((object)con["birth_date"]["day"]).ToString()));
                        if (DateTime.Compare(savedContact.Birthday, xingDate) != 0)
                        {

                            savedContact.Birthday = new DateTime(Convert.ToInt32(((object)con["birth_date"]["year"]).ToString()), Convert.ToInt32(((object)con["birth_date"]["month"]).ToString()), Convert.ToInt32(((object)con["birth_date"]["day"]).ToString()));
                            trigger = true;
                        }
                    }

                    // The street decides whether the whole private address is replaced; == also
                    // treats a null stored street as different.
                    if (!(savedContact.HomeAddressStreet == ((object)con["private_address"]["street"]).ToString()))
                    {
                        savedContact.HomeAddressCity = ((object)con["private_address"]["city"]).ToString();
                        savedContact.HomeAddressCountry = ((object)con["private_address"]["country"]).ToString();
                        savedContact.HomeAddressPostalCode = ((object)con["private_address"]["zip_code"]).ToString();
                        savedContact.HomeAddressStreet = ((object)con["private_address"]["street"]).ToString();
                        savedContact.HomePhone = ((object)con["private_address"]["phone"]).ToString();
                        savedContact.HomeFax = ((object)con["private_address"]["fax"]).ToString();
                        savedContact.HomeAddressState = ((object)con["private_address"]["province"]).ToString();
                        savedContact.HomeMobilePhone = ((object)con["private_address"]["mobile_phone"]).ToString();
                        trigger = true;
                    }
                    if (!(((object)con["active_email"]).ToString() == ((object)con["private_address"]["email"]).ToString()))
                    {
                        if (!(savedContact.Email2Address == ((object)con["private_address"]["email"]).ToString()))
                        {
                            savedContact.Email2Address = ((object)con["private_address"]["email"]).ToString();
                        }
                    }

                    // Same street-keyed rule for the business address.
                    if (!(savedContact.BusinessAddressStreet == ((object)con["business_address"]["street"]).ToString()))
                    {
                        savedContact.BusinessAddressCity = ((object)con["business_address"]["city"]).ToString();
                        savedContact.BusinessAddressCountry = ((object)con["business_address"]["country"]).ToString();
                        savedContact.BusinessAddressPostalCode = ((object)con["business_address"]["zip_code"]).ToString();
                        savedContact.BusinessAddressStreet = ((object)con["business_address"]["street"]).ToString();
                        savedContact.BusinessPhone = ((object)con["business_address"]["phone"]).ToString();
                        savedContact.BusinessFax = ((object)con["business_address"]["fax"]).ToString();
                        savedContact.BusinessAddressState = ((object)con["business_address"]["province"]).ToString();
                        savedContact.BusinessMobilePhone = ((object)con["business_address"]["mobile_phone"]).ToString();
                        trigger = true;
                    }
                    // Same Email2/Email3 placement for the business email as in addXingContacts.
                    if (!(((object)con["active_email"]).ToString() == ((object)con["business_address"]["email"]).ToString()))
                    {
                        if (savedContact.Email2Address == "")
                        {
                            savedContact.Email2Address = ((object)con["business_address"]["email"]).ToString();
                        }
                        else if (!(savedContact.Email3Address == ((object)con["business_address"]["email"]).ToString()))
                        {
                            savedContact.Email3Address = ((object)con["business_address"]["email"]).ToString();
                        }
                        trigger = true;
                    }

                    string url_ = ((object)con["photo_urls"]["large"]).ToString();
                    Uri uriResult = null;
                    // Only a contact without a picture gets the https photo.
                    if (savedContact.Picture == null && Uri.TryCreate(url_, UriKind.Absolute, out uriResult) && uriResult.Scheme == Uri.UriSchemeHttps)
                    {
                        WebClient webClient = new WebClient();
                        byte[] picData = webClient.DownloadData(url_);


                        BitmapImage image = new BitmapImage();

                        MemoryStream ms = new MemoryStream(picData);

                        try
                        {
                            ms.Position = 0;
                            image.BeginInit();
                            image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.UriSource = null;
                            image.StreamSource = ms;
                            image.EndInit();
                        }
                        finally
                        {
                            if (ms != null)
                                ms.Dispose();
                        }
                        image.Freeze();
                        ImageSourceConverter imsc = new ImageSourceConverter();
                        Image pic = new Image();
                        pic.Source = image;


                        MemoryStream memStream = new System.IO.MemoryStream();
                        BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(pic.Source as BitmapSource));
                        encoder.Save(memStream);
                        memStream.Flush();
                        savedContact.Picture = System.Drawing.Image.FromStream(memStream);
                    }
                    if (trigger)
                    {
                        BLL.App.Instance.SaveObject(savedContact).Wait();
                    }

                    // Read back so the custom values attach to the saved state.
                    FolderContactItem poo = BLL.App.Instance.GetContactById(savedContact.OID, true);

                    // The same five custom fields, handled by the same create-or-update pattern as
                    // in addContacts.
                    IEnumerable<BLL.CustomField> customFields = BLL.App.Instance.GetCustomFields(BLL.FolderTypes.Contacts);

                    BLL.CustomField customFieldXing = customFields.FirstOrDefault<BLL.CustomField>(cf
                    => cf.FieldName.Equals("Xing Link"));
                    if (customFieldXing == null)
                    {
                        BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                        newCustomField.FieldName = "Xing Link";
                        newCustomField.FieldType = typeof(string);
                        newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                        newCustomField.Rows = 1;

                        BLL.App.Instance.AddCustomField(newCustomField).Wait();
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                        xingWebsite.Value = ((object)con["permalink"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                    }
                    else
                    {
                        IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                        bool exists_ = false;

                        foreach (CustomValue cur_ in customValues)
                        {
                            if (cur_.CustomField.FieldName.Equals("Xing Link"))
                            {
                                exists_ = true;
                                if (!cur_.Value.Equals(((object)con["permalink"]).ToString()))
                                {
                                    cur_.Value = ((object)con["permalink"]).ToString();
                                    BLL.App.Instance.SaveObject(cur_).Wait();
                                }
                            }
                        }

                        if (!exists_)
                        {
                            BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXing);
                            xingWebsite.Value = ((object)con["permalink"]).ToString();
                            xingWebsite.FolderItem = poo;
                            BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                        }

                        exists_ = false;

                    }

                    BLL.CustomField customFieldXingCompanyName = customFields.FirstOrDefault<BLL.CustomField>(cf
                    => cf.FieldName.Equals("Xing Companyname"));
                    if (customFieldXingCompanyName == null)
                    {
                        BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                        newCustomField.FieldName = "Xing Companyname";
                        newCustomField.FieldType = typeof(string);
                        newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                        newCustomField.Rows = 1;

                        BLL.App.Instance.AddCustomField(newCustomField).Wait();
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                        xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["name"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                    }
                    else
                    {
                        IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                        bool exists_ = false;

                        foreach (CustomValue cur_ in customValues)
                        {
                            if (cur_.CustomField.FieldName.Equals("Xing Companyname"))
                            {
                                exists_ = true;
                                if (!cur_.Value.Equals(((object)con["professional_experience"]["primary_company"]["name"]).ToString()))
                                {
                                    cur_.Value = ((object)con["professional_experience"]["primary_company"]["name"]).ToString();
                                    BLL.App.Instance.SaveObject(cur_).Wait();
                                }
                            }
                        }

                        if (!exists_)
                        {
                            BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyName);
                            xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["name"]).ToString();
                            xingWebsite.FolderItem = poo;
                            BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                        }

                        exists_ = false;

                    }

                    BLL.CustomField customFieldXingCompanyTitle = customFields.FirstOrDefault<BLL.CustomField>(cf
                    => cf.FieldName.Equals("Xing Companytitle"));
                    if (customFieldXingCompanyTitle == null)
                    {
                        BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                        newCustomField.FieldName = "Xing Companytitle";
                        newCustomField.FieldType = typeof(string);
                        newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                        newCustomField.Rows = 1;

                        BLL.App.Instance.AddCustomField(newCustomField).Wait();
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                        xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["title"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                    }
                    else
                    {
                        IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                        bool exists_ = false;

                        foreach (CustomValue cur_ in customValues)
                        {
                            if (cur_.CustomField.FieldName.Equals("Xing Companytitle"))
                            {
                                exists_ = true;
                                if (!cur_.Value.Equals(((object)con["professional_experience"]["primary_company"]["title"]).ToString()))
                                {
                                    cur_.Value = ((object)con["professional_experience"]["primary_company"]["title"]).ToString();
                                    BLL.App.Instance.SaveObject(cur_).Wait();
                                }
                            }
                        }

                        if (!exists_)
                        {
                            BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyTitle);
                            xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["title"]).ToString();
                            xingWebsite.FolderItem = poo;
                            BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                        }

                        exists_ = false;

                    }

                    BLL.CustomField customFieldXingCompanyBeginn = customFields.FirstOrDefault<BLL.CustomField>(cf
                    => cf.FieldName.Equals("Xing Companybeginn"));
                    if (customFieldXingCompanyBeginn == null)
                    {
                        BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                        newCustomField.FieldName = "Xing Companybeginn";
                        newCustomField.FieldType = typeof(string);
                        newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                        newCustomField.Rows = 1;

                        BLL.App.Instance.AddCustomField(newCustomField).Wait();
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                        xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["begin_date"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                    }
                    else
                    {
                        IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                        bool exists_ = false;

                        foreach (CustomValue cur_ in customValues)
                        {
                            if (cur_.CustomField.FieldName.Equals("Xing Companybeginn"))
                            {
                                exists_ = true;
                                if (!cur_.Value.Equals(((object)con["professional_experience"]["primary_company"]["begin_date"]).ToString()))
                                {
                                    cur_.Value = ((object)con["professional_experience"]["primary_company"]["begin_date"]).ToString();
                                    BLL.App.Instance.SaveObject(cur_).Wait();
                                }
                            }
                        }

                        if (!exists_)
                        {
                            BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyBeginn);
                            xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["begin_date"]).ToString();
                            xingWebsite.FolderItem = poo;
                            BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                        }

                        exists_ = false;

                    }

                    BLL.CustomField customFieldXingCompanyFormOfEmployment = customFields.FirstOrDefault<BLL.CustomField>(cf
                    => cf.FieldName.Equals("Xing Company form of employment"));
                    if (customFieldXingCompanyFormOfEmployment == null)
                    {
                        BLL.CustomField newCustomField = BLL.ObjectFactory.CreateCustomField();
                        newCustomField.FieldName = "Xing Company form of employment";
                        newCustomField.FieldType = typeof(string);
                        newCustomField.FolderItemType = BLL.FolderTypes.Contacts;
                        newCustomField.Rows = 1;

                        BLL.App.Instance.AddCustomField(newCustomField).Wait();
                        BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(newCustomField);
                        xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                        xingWebsite.FolderItem = poo;
                        BLL.App.Instance.AddCustomValue(xingWebsite).Wait();

                    }
                    else
                    {
                        IEnumerable<CustomValue> customValues = BLL.App.Instance.GetCustomValueForItem(poo);

                        bool exists_ = false;

                        foreach (CustomValue cur_ in customValues)
                        {
                            if (cur_.CustomField.FieldName.Equals("Xing Company form of employment"))
                            {
                                exists_ = true;
                                if (!cur_.Value.Equals(((object)con["professional_experience"]["primary_company"]["form_of_employment"]).ToString()))
                                {
                                    cur_.Value = ((object)con["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                                    BLL.App.Instance.SaveObject(cur_).Wait();
                                }
                            }
                        }

                        if (!exists_)
                        {
                            BLL.CustomValue xingWebsite = BLL.ObjectFactory.CreateCustomValue(customFieldXingCompanyFormOfEmployment);
                            xingWebsite.Value = ((object)con["professional_experience"]["primary_company"]["form_of_employment"]).ToString();
                            xingWebsite.FolderItem = poo;
                            BLL.App.Instance.AddCustomValue(xingWebsite).Wait();
                        }

                        exists_ = false;

                    }
                }
                else
                {
                    // keiner rows are not updates; they become new contacts.
                    InformationUpdate.Add(con);
                }

            }

            // Created only after all updates; the empty folder string makes addContacts use the
            // folder in comboBox.
            if (InformationUpdate.Any())
            {
                string folder = "";
                addContacts(InformationUpdate, folder);
            }
        }

        /// <summary>
        /// Toggles the start page: fully opaque counts as visible, so pageonehide plays, and any
        /// other opacity plays pageonevis. Opacity.ToString() gives "1" only for exactly 1.0, so a
        /// page caught mid-animation is shown again. Like every toggle here, the storyboard key
        /// must exist, or TryFindResource returns null and Begin throws.
        /// </summary>
        public void page_one()
        {
            Storyboard sb;
            if (this.page1.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("pageonehide");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("pageonevis");
            }
            sb.Begin();
        }

        /// <summary>
        /// Same opacity toggle for the summary page.
        /// </summary>
        public void page_last()
        {
            Storyboard sb;
            if (this.afterConnect.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("pagelasthide");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("pagelastvis");
            }
            sb.Begin();
        }

        /// <summary>
        /// Toggles the consent hint and sets its Visibility right away, without waiting for the
        /// animation to finish.
        /// </summary>
        public void allowtxt()
        {
            Storyboard sb;
            if (this.allowapp.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("allowhide");
                sb.Begin();
                allowapp.Visibility = Visibility.Collapsed;
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("allowvis");
                sb.Begin();
                allowapp.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same opacity toggle for the browser panel; the current opacity is also written to the
        /// console.
        /// </summary>
        void brows()
        {
            Console.WriteLine(grid.Opacity);
            Storyboard sb;
            if (this.grid.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("browshide");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("browsvis");
            }
            sb.Begin();
        }

        /// <summary>
        /// Works in the opposite sense to the other toggles: a fully opaque progress_ plays
        /// progressvis, any other value progresshide.
        /// </summary>
        void progress()
        {
            Storyboard sb;
            if (this.progress_.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("progressvis");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("progresshide");
            }
            sb.Begin();
        }



        /// <summary>
        /// Toggles the folder picker, judged by the opacity of ordner_block.
        /// </summary>
        void combobox()
        {
            Storyboard sb;
            if (ordner_block.Opacity == 1)
            {
                sb = (Storyboard)this.TryFindResource("combobox_close");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("combobox");
            }
            sb.Begin();
        }

        /// <summary>
        /// Toggles the result panel.
        /// </summary>
        private void resultsh()
        {
            Storyboard sb;
            if (this.resultshow.Opacity == 1)
            {
                sb = (Storyboard)this.TryFindResource("resulthide");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("resultvis");
            }
            sb.Begin();
        }

        /// <summary>
        /// Toggles the new-folder input.
        /// </summary>
        void ordner()
        {
            Storyboard sb;
            if (this.neu_ordner.Opacity == 1)
            {
                sb = (Storyboard)this.TryFindResource("neucancel");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("neu");
            }
            sb.Begin();
        }

        /// <summary>
        /// Toggles the end message panel.
        /// </summary>
        void ende()
        {
            Storyboard sb;
            if (this.end.Opacity == 1)
            {
                sb = (Storyboard)this.TryFindResource("endehide");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("endevis");
            }
            sb.Begin();
        }

        /// <summary>
        /// Toggles the PIN input: verif_ when it is fully visible, otherwise verif.
        /// </summary>
        void ver()
        {
            Storyboard sb;
            if (this.verifier.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("verif_");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("verif");
            }
            sb.Begin();
        }

        /// <summary>
        /// Toggles the cancel link: cancel when fully visible, otherwise cancel_.
        /// </summary>
        private void cancel()
        {
            Storyboard sb;
            if (this.cancel2.Opacity.ToString() == "1")
            {
                sb = (Storyboard)this.TryFindResource("cancel");
            }
            else
            {
                sb = (Storyboard)this.TryFindResource("cancel_");
            }
            sb.Begin();
        }


        public void auth()
        {
        }

        public void auth2()
        {
        }

        /// <summary>
        /// Plays its storyboard unconditionally, without the opacity check of the toggles.
        /// </summary>
        void hide()
        {
            Storyboard sb = (Storyboard)this.TryFindResource("sbhide");
            sb.Begin();
        }

        void vis()
        {
            Storyboard sb = (Storyboard)this.TryFindResource("vis");
            sb.Begin();
        }

        void sbvis()
        {
            Storyboard sb = (Storyboard)this.TryFindResource("sbvis");
            sb.Begin();
        }

        /// <summary>
        /// Restores the first screen and empties the embedded browser by loading about:blank, which
        /// browser_Complete ignores.
        /// </summary>
        void cancel_Click(object sender, RoutedEventArgs e)
        {
            sbvis();
            vis();

            Storyboard sb = (Storyboard)this.TryFindResource("ordner");
            sb.Begin();

            Storyboard sb2 = (Storyboard)this.TryFindResource("okay");
            sb2.Begin();
            browser.Navigate("about:blank");

        }

        /// <summary>
        /// Step after a successful PIN exchange: hides and clears the browser, sets progress to 60,
        /// toggles the folder picker in and the verifier input away.
        /// </summary>
        void verbunden_Click()
        {
            brows();

            browser.Navigate("about:blank");
            prog.Value = 60;
            progtxt.Margin = new Thickness(260, 0, 0, 0);
            combobox();
            ver();
        }

        /// <summary>
        /// Fills DataCombo with contact folders returned for the Write and Read rights and keeps
        /// the sender as comboBox for later folder reads; items display _Key and select _Value.
        /// </summary>
        void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            IEnumerable<BLL.Folder> allFolder = BLL.App.Instance.GetFoldersWithTypeAndRight(typeof(BLL.ContactFolder), BLL.App.AccessRightTypes.Write, BLL.App.AccessRightTypes.Read);

            int count = 0;
            foreach (ContactFolder f in allFolder)
            {

                // The first folder in the returned order is left out of the list.
                if (count != 0)
                {
                    string name_ = f.Name;
                    System.Guid oid_ = f.OID;
                    DataCombo.Add(new ComboBoxPairs(name_, oid_.ToString()));
                }
                count++;
            }
            comboBox = sender as ComboBox;
            comboBox.DisplayMemberPath = "_Key";
            comboBox.SelectedValuePath = "_Value";
            comboBox.ItemsSource = DataCombo;
            // Index 0 is preselected, so an import has a target folder as long as the list holds
            // at least one folder.
            comboBox.SelectedIndex = 0;
        }



        /// <summary>
        /// Requires a folder name before playing the loa, ordner and neucancel storyboards; the
        /// folder itself is created by save.
        /// </summary>
        void laden_Click(object sender, RoutedEventArgs e)
        {
            if (neuinput.Text == string.Empty)
            {
                MessageBox.Show("Das Feld darf nicht leer sein!");
            }
            else
            {

                Storyboard sb = (Storyboard)this.TryFindResource("loa");

                Storyboard sb2 = (Storyboard)this.TryFindResource("ordner");
                Storyboard sb3 = (Storyboard)this.TryFindResource("neucancel");

                sb.Begin();
                sb2.Begin();
                sb3.Begin();
            }

        }

        /// <summary>
        /// Shows the review page: adds the info text at index 0 of resulttxt, which ClickOkay
        /// removes again, toggles the result panel, then runs checkContacts at progress 80.
        /// </summary>
        void laden_Click2(object sender, RoutedEventArgs e)
        {
            TextBlock b = new TextBlock();
            b.Height = 50;
            b.Width = 400;
            b.Name = "textInfo";
            b.Text = "Der Connector hat folgende Zuweisungen erkannt.\nBitte überprüfen Sie diese und passen Sie die ggf. an.";
            b.FontSize = 14;
            b.FontWeight = FontWeights.Black;
            b.HorizontalAlignment = HorizontalAlignment.Center;
            b.VerticalAlignment = VerticalAlignment.Center;
            resulttxt.Children.Add(b);
            resultsh();

            prog.Value = 80;
            // checkContacts already writes full matches to storage and builds the review rows.
            checkContacts();
            progtxt.Margin = new Thickness(360, 0, 0, 0);
            combobox();
            contxt.Visibility = Visibility.Hidden;


        }

        /// <summary>
        /// Re-import with the stored token: fetches contacts through GetManualData, hides the
        /// summary page, shows the result panel with the info text and runs checkContacts at
        /// progress 80.
        /// </summary>
        public void loadData()
        {


            GetManualData();
            afterConnect.Visibility = Visibility.Collapsed;
            Storyboard sb2 = (Storyboard)this.TryFindResource("pagelasthide");
            sb2.Begin();
            Storyboard sb4 = (Storyboard)this.TryFindResource("resultvis");
            sb4.Begin();


            TextBlock b = new TextBlock();
            b.Height = 50;
            b.Width = 400;
            b.Name = "textInfo";
            b.Text = "Der Connector hat folgende Zuweisungen erkannt.\nBitte überprüfen Sie diese und passen Sie die ggf. an.";
            b.FontSize = 14;
            b.FontWeight = FontWeights.Black;
            b.HorizontalAlignment = HorizontalAlignment.Center;
            b.VerticalAlignment = VerticalAlignment.Center;
            resulttxt.Children.Add(b);


            prog.Value = 80;
            checkContacts();
            progtxt.Margin = new Thickness(360, 0, 0, 0);
            contxt.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Aborts the flow from any step. With a stored connection it returns to the summary page,
        /// otherwise to the start page; either way it plays the hide storyboards of browser, folder
        /// picker, new-folder box, verifier and result panel, hides the consent hint and clears
        /// dict so checkContacts can run again.
        /// </summary>
        private void Cancel_Navigate(object sender, RoutedEventArgs e)
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            if (xingConfig.XingAccessToken != null && xingConfig.XingAccessTokenSecret != null)
            {
                dict.Clear();
                Storyboard sb = (Storyboard)this.TryFindResource("verif");
                sb.Begin();
                this.startLastPage();
                sb = (Storyboard)this.TryFindResource("browshide");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("progressvis");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("combobox_close");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("neucancel");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("verif_");
                sb.Begin();
                sb = (Storyboard)this.TryFindResource("resulthide");
                sb.Begin();
                cancel();

                sb = (Storyboard)this.TryFindResource("allowhide");
                sb.Begin();
                allowapp.Visibility = Visibility.Collapsed;
            }
            else
            {
                dict.Clear();
                Storyboard sb = (Storyboard)this.TryFindResource("pageonevis");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("verif");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("browshide");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("progressvis");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("combobox_close");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("neucancel");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("verif_");
                sb.Begin();

                sb = (Storyboard)this.TryFindResource("resulthide");
                sb.Begin();

                cancel();
                sb = (Storyboard)this.TryFindResource("allowhide");
                sb.Begin();

                allowapp.Visibility = Visibility.Collapsed;

            }

            // The info text and review rows are removed; the Okay button goes only when it is
            // present as the third child.
            resulttxt.Children.Clear();

            dcPanel.Children.Clear();
            result.Children.Clear();

            if (resultshow.Children.Count == 3)
            {
                resultshow.Children.RemoveAt(2);
            }
        }

        /// <summary>
        /// Enter in the PIN box submits it like the verify button.
        /// </summary>
        private void veri_Enter(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                setVerifier();
            }
        }

        /// <summary>
        /// Enter in the folder name box creates the folder like the save button.
        /// </summary>
        private void ordner_Enter(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "Return")
            {
                save();
            }
        }

        /// <summary>
        /// Persists the auto-sync choice at once; the save is not awaited.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            xingConfig.XingAutoSynch = true;

            xingConfig.SaveAsync();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            xingConfig.XingAutoSynch = false;

            xingConfig.SaveAsync();
        }

        /// <summary>
        /// Forgets the connection: token, secret and count are cleared and both times reset to
        /// DateTime.MinValue, the value ClickOkay reads as never connected. Contacts imported
        /// earlier stay in storage.
        /// </summary>
        private void disconnectConnection(object sender, RoutedEventArgs e)
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            xingConfig.XingAccessToken = null;
            xingConfig.XingAccessTokenSecret = null;
            xingConfig.XingCountContacts = 0;
            xingConfig.XingConnectedTime = DateTime.MinValue;
            xingConfig.XingAccessTokenLastUpdateTime = DateTime.MinValue;

            xingConfig.SaveAsync();

            Storyboard sb = (Storyboard)this.TryFindResource("pageonevis");
            sb.Begin();
            afterConnect.Visibility = Visibility.Collapsed;
            this.page_last();
        }
        /// <summary>
        /// Starts a re-import with the stored token from the summary page: hides the start page if
        /// it is fully visible, shows the progress bar at 60 and the folder picker, then fetches
        /// contacts with GetManualData.
        /// </summary>
        private void manualConnect(object sender, RoutedEventArgs e)
        {
            if (this.page1.Opacity.ToString() == "1")
            {
                this.page_one();
            }
            cancel();
            this.page_last();
            progress();
            prog.Visibility = Visibility.Visible;
            prog.Value = 60;
            progtxt.Margin = new Thickness(260, 0, 0, 0);
            afterConnect.Visibility = Visibility.Collapsed;
            combobox();
            GetManualData();
        }

        /// <summary>
        /// Rebuilds the OAuth consumer from the token and secret saved in the local config, so no
        /// browser login or PIN is needed, then fetches the contacts like getXingData but without
        /// moving the UI. Without a stored token and secret it does nothing and ContactsData keeps
        /// whatever it held.
        /// </summary>
        private void GetManualData()
        {
            BLL.Config.UserLocalConfig xingConfig = BLL.App.Instance.GetUserLocalConfig();
            if (xingConfig.XingAccessToken != null && xingConfig.XingAccessTokenSecret != null)
            {
                // Same provider description as in linkedin_connect_Click, so tokens from either
                // path sign requests the same way.
                DotNetOpenAuth.OAuth.ServiceProviderDescription p = new DotNetOpenAuth.OAuth.ServiceProviderDescription
                {
                    RequestTokenEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/request_token", DotNetOpenAuth.Messaging.HttpDeliveryMethods.PostRequest),

                    UserAuthorizationEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/authorize", DotNetOpenAuth.Messaging.HttpDeliveryMethods.GetRequest),

                    AccessTokenEndpoint = new DotNetOpenAuth.Messaging.MessageReceivingEndpoint("https://api.xing.com/v1/access_token", DotNetOpenAuth.Messaging.HttpDeliveryMethods.PostRequest),

                    TamperProtectionElements = new DotNetOpenAuth.Messaging.ITamperProtectionChannelBindingElement[] { new DotNetOpenAuth.OAuth.ChannelElements.HmacSha1SigningBindingElement() },
                    ProtocolVersion = DotNetOpenAuth.OAuth.ProtocolVersion.V10a,
                };
                tokenManager = new InMemoryTokenManager();
                tokenManager.ConsumerKey = ConsumerKey;
                tokenManager.ConsumerSecret = ConsumerSecret;
                // The consumer signs with the token secret it finds in the token manager, so the
                // stored pair is registered there before any request.
                tokenManager.SetTokenSecretWithoutLogin(xingConfig.XingAccessToken, xingConfig.XingAccessTokenSecret);
                this.AccessToken = xingConfig.XingAccessToken;

                consumer = new DesktopConsumer(p, tokenManager);

                MessageReceivingEndpoint endpoint = new MessageReceivingEndpoint(this.XingDataLink, HttpDeliveryMethods.GetRequest);

                string json = "";

                using (IncomingWebResponse Response = ((ConsumerBase)consumer).PrepareAuthorizedRequestAndSend(endpoint, xingConfig.XingAccessToken))
                {
                    json = Response.GetResponseReader().ReadToEnd();
                    JObject val = JObject.Parse(json);
                    anzahl = ((object)val["contacts"]["total"]).ToString();
                    // Replaces the previous contact data; checkContacts reads it next.
                    ContactsData = val["contacts"]["users"];

                    con.Text = "In welchen Kontaktordner sollen die " + anzahl + "\r\ngefundenen Xing Kontakte gelegt werden?";
                }
            }

        }

        private void test_(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Re-applies script-error suppression after every navigation.
        /// </summary>
        private void browser_nav(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            HideScriptErrors(browser, true);
        }

        /// <summary>
        /// Reaches the ActiveX browser behind the WPF WebBrowser through the non-public field
        /// _axIWebBrowser2 and sets its Silent property by late binding, which stops script error
        /// dialogs. If the field is absent or the ActiveX object is not created yet, it returns
        /// without effect.
        /// </summary>
        public void HideScriptErrors(WebBrowser wb, bool Hide)
        {
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
                return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }

        /// <summary>
        /// Static, so one callback is shared by every instance; linkedin_connect_Click creates it
        /// on first use.
        /// </summary>
        static FetchUri requestAuthorizationCallback;

        /// <summary>
        /// Asks the provider for a request token and returns the user authorization address; null
        /// for both dictionaries adds no extra request or redirect parameters.
        /// </summary>
        private static Uri RequestAuthorization(DesktopConsumer c, out string requestToken)
        {
            return c.RequestUserAuthorization(null, null, out requestToken);
        }
    }

}
