/*
 * Loads the signed-in user's Xing contacts on a background task and sorts them against the
 * contacts of one Gartarel folder. It then hands the result back on the caller's synchronization
 * context. LoadContacts builds an OAuth 1.0a consumer from the stored access token, fetches one
 * page of contacts as JSON, and passes the user array to CompareContacts. CompareContacts splits
 * it into matched and new contacts. A continuation stores the XingCompareResult in Result and
 * raises TaskCompleted. The connection's LastSync is saved only when the fetch and comparison
 * succeed. ContactConnection and ContactProposal hold display data for pairing a Xing contact with
 * candidate Gartarel contacts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DotNetOpenAuth.OAuth;
using DotNetOpenAuth.Messaging;
using Newtonsoft.Json.Linq;
using DotNetOpenAuth.Samples.OAuthConsumerWpf;
using System.Threading.Tasks;

namespace Gartarel.Connector
{
    public class XingLoader
    {
        private XingConnection m_XingConn;

        public XingCompareResult Result;

        public event EventHandler TaskCompleted;

        /// <summary>
        /// The query asks for at most 100 contacts plus the fields that CompareContacts and
        /// ContactConnection read. It is sent once, with no offset, so only that one page is
        /// loaded.
        /// </summary>
        readonly Uri XingDataLink = new Uri("https://api.xing.com/v1/users/me/contacts?user_fields=id,display_name,first_name,last_name,permalink,gender,birth_date,active_email,private_address,business_address,professional_experience,photo_urls&limit=100");

        public XingLoader(XingConnection conn)
        {
            m_XingConn = conn;
        }

        public void LoadContacts()
        {
            // The scheduler is captured before StartNew so the continuation runs on the calling
            // thread. FromCurrentSynchronizationContext throws InvalidOperationException if that
            // thread has no synchronization context.
            var taskScheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
       
                XingCompareResult result = new XingCompareResult();
                // The request is signed as OAuth 1.0a with HMAC-SHA1. No authorization round trip
                // follows, because the token manager below already holds an access token.
                DotNetOpenAuth.OAuth.ServiceProviderDescription xingDescription = new ServiceProviderDescription()
                            {
                                RequestTokenEndpoint = new MessageReceivingEndpoint("https://api.xing.com/v1/request_token", HttpDeliveryMethods.PostRequest),
                                UserAuthorizationEndpoint = new MessageReceivingEndpoint("https://api.xing.com/v1/authorize", HttpDeliveryMethods.GetRequest),
                                AccessTokenEndpoint = new MessageReceivingEndpoint("https://api.xing.com/v1/access_token", HttpDeliveryMethods.PostRequest),
                                TamperProtectionElements = new DotNetOpenAuth.Messaging.ITamperProtectionChannelBindingElement[] { new DotNetOpenAuth.OAuth.ChannelElements.HmacSha1SigningBindingElement() },
                                ProtocolVersion = DotNetOpenAuth.OAuth.ProtocolVersion.V10a
                            };

                            InMemoryTokenManager tokenManager = new InMemoryTokenManager();
                            tokenManager.ConsumerKey = XingController.ConsumerKey;
                            tokenManager.ConsumerSecret = XingController.ConsumerSecret;
                            // The access token and secret stored on the connection are registered
                            // directly, so the consumer can sign requests with them.
                            tokenManager.SetTokenSecretWithoutLogin(m_XingConn.AccessToken, m_XingConn.AccessTokenSecret);

                            var consumer = new DotNetOpenAuth.OAuth.DesktopConsumer(xingDescription, tokenManager);
                            var endpoint = new MessageReceivingEndpoint(XingDataLink, HttpDeliveryMethods.GetRequest);

                            JToken xingContacts = null;
                            using (var resp = consumer.PrepareAuthorizedRequestAndSend(endpoint, m_XingConn.AccessToken))
                            {
                                // The JSON must contain contacts.users. If either key is missing,
                                // indexing a null token throws, and the task ends up faulted.
                                xingContacts = (JToken)JObject.Parse(resp.GetResponseReader().ReadToEnd())["contacts"]["users"];
                            }
                           
                            var compareResult = CompareContacts(xingContacts);

                            //if no exception oocurred during import save last sync time
                            m_XingConn.LastSync = DateTime.Now;
                            m_XingConn.Save();

                            return compareResult; 
            }).ContinueWith(t =>
            {
                // Reading Result on a faulted task would rethrow, so an empty result is used
                // instead. Exception is set in both cases and stays null on success.
                XingCompareResult taskResult = t.IsFaulted ? new XingCompareResult() : t.Result;
                taskResult.Exception = t.Exception;
                this.Result = taskResult;

                // The event is raised after Result is assigned, so handlers can read Result from
                // the sender.
                if (TaskCompleted != null)
                    TaskCompleted(this, new EventArgs());

            }, taskScheduler);

        }

        private XingCompareResult CompareContacts(JToken contactsData)
        {
            XingCompareResult compareResult = new XingCompareResult();
            // The folder's contacts are loaded once, and each Xing contact is then matched by a
            // linear search through that list.
            var allGartarelContacts = BLL.App.Instance.GetContacts(m_XingConn.GartarelFolderId.ToString());

            foreach (JToken xingContact in contactsData)
            {
                var xingId = xingContact["id"].ToString();
                // A Xing id is matched against the Gartarel TwitterId field. If several contacts
                // share that value, the first one in the list wins.
                var gartarelContact = allGartarelContacts.Where(c => c.TwitterId == xingId).FirstOrDefault();

                //if contact exists in Gartarel - connect it by twitter id
                if (gartarelContact != null)
                    compareResult.ConnectedContacts.Add(new Tuple<BLL.FolderContactItem, JToken>(gartarelContact, xingContact));
                else
                    compareResult.NewContacts.Add(xingContact);
            }

            return compareResult;
        }



    }

    public class XingCompareResult
    {
        public List<JToken> NewContacts { get; set; }
        public List<Tuple<BLL.FolderContactItem, JToken>> ConnectedContacts { get; set; }
        public Exception Exception;

        /// <summary>
        /// Both lists start empty, never null, so callers can enumerate them even on the fault
        /// path.
        /// </summary>
        public XingCompareResult()
        {
            NewContacts = new List<JToken>();
            ConnectedContacts = new List<Tuple<BLL.FolderContactItem, JToken>>();
        }
    }





    public class ContactConnection
    {
        public JToken XingContact { get; set; }
        public string XingDisplayName { get; set; }
        public Uri ThumbUri { get; set; }
        public string XingCompany { get; set; }
        public List<ContactProposal> AllProposals { get; set; }
        public ContactProposal SelectedProposal { get; set; }


        public ContactConnection(JToken xingContact, List<ContactProposal> allProposals, ContactProposal selectedProposal)
        {
            this.XingContact = xingContact;
            // Building this display name does not throw: a missing first or last name becomes an
            // empty string, giving for example "Smith, " when first_name is absent.
            this.XingDisplayName = xingContact["last_name"] + ", " + xingContact["first_name"];
            // This throws if photo_urls or thumb is missing, or if the value is not an absolute
            // URI. The company lookup on the next line likewise needs the full
            // professional_experience.primary_company.name path.
            this.ThumbUri = new Uri(xingContact["photo_urls"]["thumb"].ToString(), UriKind.Absolute);
            this.XingCompany = xingContact["professional_experience"]["primary_company"]["name"].ToString();
            this.AllProposals = allProposals;

            this.SelectedProposal = selectedProposal;
        }
    }

    public class ContactProposal
    {
        public BLL.FolderContactItem GartarelContact { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// ToString returns DisplayName, so any default text rendering of a proposal shows that
        /// name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }


    interface IXingCtrl
    {
        string ErrorMessage { get; }
    }

}
