/*
 * Pulls the user's Xing contacts and merges them into the local contact store. CheckXingData signs
 * an OAuth 1.0a GET with the access token and secret saved in the user config, parses the JSON
 * reply into ContactsData and anzahl, and then calls checkContactsAfterStart. That method sorts
 * each remote user against every local contact: new, matched by the stored Xing id (kept in
 * TwitterId), or matched only by e-mail or name. When no e-mail or name match is left in
 * ContactExists, addContacts creates the new users in the first folder and addXingContacts
 * refreshes the id-matched ones; otherwise only a TestForm dialog is shown. Tokens carry an added
 * "oid" entry from sorting to updating, and both writers fill the same five "Xing …" custom
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotNetOpenAuth.OAuth;
using DotNetOpenAuth.OAuth.ChannelElements;
using DotNetOpenAuth.Samples.OAuthConsumerWpf;
using Newtonsoft.Json.Linq;
using BLL;
using DotNetOpenAuth.Messaging;
using BLL.Config;

namespace Gartarel.Connector
{
    /// <summary>
    /// Holds the state of a sync run. ContactsData and anzahl are set by CheckXingData and read by
    /// checkContactsAfterStart, so checkContactsAfterStart needs a successful CheckXingData first.
    /// ContactExists and ContactExistCount are fields, so their contents stay across calls on the
    /// same instance.
    /// </summary>
    class Test
    {
        /// <summary>
        /// Incremented once for each remote user that had no id match but matched a local contact
        /// by e-mail, by first plus last name, or by last name alone.
        /// </summary>
        private int ContactExistCount;
        /// <summary>
        /// Recreated on every CheckXingData call and loaded with the saved access token and secret.
        /// </summary>
        public InMemoryTokenManager tokenManager { get; set; }
        /// <summary>
        /// Replaced each time a dialog is opened, either by TestMe or by checkContactsAfterStart.
        /// </summary>
        private TestForm dlg;
        /// <summary>
        /// Set from contacts.total in the response and kept as text.
        /// </summary>
        public string anzahl { get; set; }
        /// <summary>
        /// The contacts.users array from the last response. checkContactsAfterStart enumerates it,
        /// and a foreach over a null value throws, so it must be set before that call.
        /// </summary>
        public JToken ContactsData { get; set; }
        /// <summary>
        /// The user_fields list decides which properties each user object carries. If a name read
        /// later (id, active_email, private_address, professional_experience and so on) is dropped
        /// from the list, data[name] returns null and the ToString call on it throws.
        /// </summary>
        private Uri XingDataLink = new Uri("https://api.xing.com/v1/users/me/contacts?user_fields=id,display_name,first_name,last_name,permalink,gender,birth_date,active_email,private_address,business_address,professional_experience,photo_urls");
        /// <summary>
        /// Remote user tokens that matched only by e-mail or name, each with an added oid. This
        /// list is never cleared, so entries from earlier runs on the same instance remain.
        /// </summary>
        private List<JToken> ContactExists = new List<JToken>();

        /// <summary>
        /// Opens a new TestForm modally; ShowDialog blocks until the form is closed.
        /// </summary>
        public void TestMe()
        {
            dlg = new TestForm();
            dlg.ShowDialog();
        }

        /// <summary>
        /// Runs the sync only when both parts of the saved token are present and automatic sync is
        /// switched on. CheckXingData repeats the token checks but ignores XingAutoSynch, so
        /// calling it directly syncs regardless of that setting.
        /// </summary>
        public void TestMe2()
        {
            UserLocalConfig config = App.Instance.GetUserLocalConfig();
           if (config.XingAccessToken != null && config.XingAccessTokenSecret != null && config.XingAutoSynch) {
                 CheckXingData();
           }
        }

        /// <summary>
        /// Does nothing when the saved token or its secret is null. Otherwise a failed request, a
        /// body that is not JSON, or a reply without a contacts object throws out of this method
        /// before any local contact is touched.
        /// </summary>
        public void CheckXingData()
        {
           UserLocalConfig config = App.Instance.GetUserLocalConfig();
             if(config.XingAccessToken != null && config.XingAccessTokenSecret != null)
             {
                 // Describes the service as OAuth 1.0a with HMAC-SHA1 request signing.
                 // DesktopConsumer is built from this description and uses it to sign the request
                 // below.
                 var real = new ServiceProviderDescription
                          {
                              RequestTokenEndpoint =
                                  new MessageReceivingEndpoint(
                                  "https://api.xing.com/v1/request_token",
                                  HttpDeliveryMethods.PostRequest),
                              UserAuthorizationEndpoint =
                                  new MessageReceivingEndpoint(
                                  "https://api.xing.com/v1/authorize",
                                  HttpDeliveryMethods.GetRequest),
                              AccessTokenEndpoint =
                                  new MessageReceivingEndpoint(
                                  "https://api.xing.com/v1/access_token",
                                  HttpDeliveryMethods.PostRequest),
                              TamperProtectionElements =
                                  new ITamperProtectionChannelBindingElement[]
                                  { new HmacSha1SigningBindingElement() },
                              ProtocolVersion = ProtocolVersion.V10a,
                          };
                  tokenManager = new InMemoryTokenManager();
                  tokenManager.ConsumerKey = "YOUR_XING_CONSUMER_KEY";
                  tokenManager.ConsumerSecret = "YOUR_XING_CONSUMER_SECRET";
                  // Puts the saved token and secret straight into the manager, so the request
                  // below is signed with an existing access token. No request-token or authorize
                  // step runs in this method.
                  tokenManager.SetTokenSecretWithoutLogin(config.XingAccessToken, config.XingAccessTokenSecret);
                  var consumer = new DesktopConsumer(real, tokenManager);
                        // The contacts list is read with a plain GET. The query string with
                        // user_fields is part of XingDataLink itself.
                        HttpDeliveryMethods method = HttpDeliveryMethods.GetRequest;

                        var endpoint = new MessageReceivingEndpoint(
                            XingDataLink,
                            method);

                        string site = String.Empty;

                        // Signs the GET with the saved access token and sends it. The response is
                        // disposed at the end of the using block, so it stays open while
                        // checkContactsAfterStart runs.
                        using (var response = consumer.PrepareAuthorizedRequestAndSend(
                            endpoint,
                            config.XingAccessToken)) {
                            site = response.GetResponseReader().ReadToEnd();
                            // JObject.Parse throws on text that is not a JSON object.
                            var data = JObject.Parse(site);

                            // Both lookups expect a top-level contacts object. If it is missing,
                            // data["contacts"] is null, and indexing into it throws.
                            anzahl = data["contacts"]["total"].ToString();
                            ContactsData = data["contacts"]["users"];

                            // Sorting, store writes and any dialog all happen inside the using
                            // block, before the response is disposed.
                            checkContactsAfterStart();
                        }
             }
        }

        /// <summary>
        /// Compares every remote user in ContactsData with every local contact. A user whose id
        /// equals a local TwitterId goes to ContactUpdate. A user with no match of any kind goes to
        /// ContactAdd. A user matched only by e-mail or name gets the chosen local OID and goes to
        /// ContactExists. Afterwards, if ContactExists holds anything, only the dialog is shown and
        /// nothing is added or updated. Otherwise additions run, then updates.
        /// </summary>
        public void checkContactsAfterStart()
        {
            IEnumerable<FolderContactItem> LocalContactsList = App.Instance.GetContactsReadable();
            // Comma-separated folder OID text that is passed to addContacts, which uses only its
            // first entry. It starts empty, so the first store folder is picked below.
            string folders = "";

            List<TestObject> ContactsMail = new List<TestObject>();
            List<TestObject> ContactsName = new List<TestObject>();

            // Each inner list holds [Firstname, Lastname, Email1Address, OID as text]. Index 3 is
            // the value later written into data["oid"].
            var ContactMatchingTwitter = new List<List<string>>();
            var ContactMatchingMail = new List<List<string>>();
            var ContactMatchingName = new List<List<string>>();
            var ContactMatchingLastname = new List<List<string>>();

            // ContactAdd collects remote users with no local match. ContactUpdate collects users
            // matched by id, each carrying an added oid.
            List<JToken> ContactAdd = new List<JToken>();
            List<JToken> ContactUpdate = new List<JToken>();

            // foundMatchingMail is set by any of the e-mail, full-name or last-name branches.
            // foundMatching is set only by the id branch. foundMatchingTwitter is reset at the end
            // of each outer pass, not at the top.
            bool foundMatchingTwitter = false;
            bool foundMatchingMail = false;
            bool foundMatching = false;

            // For each remote user the three weak-match lists are cleared first, so candidates
            // found for the previous user cannot affect this user's choice.
            foreach (JToken data in ContactsData) {
                foundMatching = false;
                foundMatchingMail = false;
                ContactMatchingMail.Clear();
                ContactMatchingName.Clear();
                ContactMatchingLastname.Clear();

                // Local contacts are scanned in the order GetContactsReadable returns them. An id
                // match ends the scan. Weak matches keep the scan going and collect every
                // candidate.
                foreach (FolderContactItem LocalContacts in LocalContactsList) {
                    // Whole values are compared, so a local value of "12345678" does not match a
                    // remote id of "1234", and an empty remote e-mail or last name matches nothing.
                    bool ContactMatchingTwitterID = LocalContacts.TwitterId.Equals(data["id"].ToString());

                    bool ContactMatchingEMail1 = data["active_email"].ToString() != "" && LocalContacts.Email1Address.Equals(data["active_email"].ToString());
                    bool ContactMatchingEMail2 = data["active_email"].ToString() != "" && LocalContacts.Email2Address.Equals(data["active_email"].ToString());
                    bool ContactMatchingEMail3 = data["active_email"].ToString() != "" && LocalContacts.Email3Address.Equals(data["active_email"].ToString());
                    bool ContactMatchingName = data["last_name"].ToString() != "" && LocalContacts.Lastname.Equals(data["last_name"].ToString());
                    // The first name is compared even when it is empty. It only counts together
                    // with a non-empty last-name match in the branch chain below.
                    bool ContactMatchingNameFirstname = LocalContacts.Firstname.Equals(data["first_name"].ToString());
                  
                    // The branch order sets precedence for one local contact: id, then any of the
                    // three e-mail slots, then first plus last name, then last name alone. A local
                    // contact lands in at most one list. For example, a contact with the same
                    // e-mail and the same last name goes only to the e-mail list.
                    if (ContactMatchingTwitterID == true) {
                        //found matching contact
                        // the contact already exists
                        foundMatchingTwitter = true;

                        foundMatching = true;
                        List<string> matchingData = new List<string>();
                        matchingData.Add(LocalContacts.Firstname);
                        matchingData.Add(LocalContacts.Lastname);
                        matchingData.Add(LocalContacts.Email1Address);
                        matchingData.Add(LocalContacts.OID.ToString());
                        ContactMatchingTwitter.Add(matchingData);

                        // The scan stops at the first id match. Weak candidates already collected
                        // for this user are not used, because the id branch below takes over.
                        break;
                    } else if (ContactMatchingEMail1 || ContactMatchingEMail2 || ContactMatchingEMail3) {
                        foundMatchingMail = true;
                        List<string> matchingData = new List<string>();
                        matchingData.Add(LocalContacts.Firstname);
                        matchingData.Add(LocalContacts.Lastname);
                        matchingData.Add(LocalContacts.Email1Address);
                        matchingData.Add(LocalContacts.OID.ToString());
                        ContactMatchingMail.Add(matchingData);
                    } else if (ContactMatchingName && ContactMatchingNameFirstname) {
                        foundMatchingMail = true;
                        List<string> matchingData = new List<string>();
                        matchingData.Add(LocalContacts.Firstname);
                        matchingData.Add(LocalContacts.Lastname);
                        matchingData.Add(LocalContacts.Email1Address);
                        matchingData.Add(LocalContacts.OID.ToString());
                        ContactMatchingName.Add(matchingData);
                    }  else if (ContactMatchingName) {
                        foundMatchingMail = true;
                        List<string> matchingData = new List<string>();
                        matchingData.Add(LocalContacts.Firstname);
                        matchingData.Add(LocalContacts.Lastname);
                        matchingData.Add(LocalContacts.Email1Address);
                        matchingData.Add(LocalContacts.OID.ToString());
                        ContactMatchingLastname.Add(matchingData);
                    }
                }

                // Chooses the bucket for this user. For example, take a user with no id match, one
                // local contact with the same first and last name, and another with only the same
                // last name. ContactMatchingName and ContactMatchingLastname each get one entry.
                // The full-name list wins, that contact's OID is written into data, and the token
                // goes to ContactExists.
                if (foundMatchingTwitter == false) {
                    if (foundMatchingMail == false) {
                        ContactAdd.Add(data);
                    }else {
                        // foundMatching is set only together with foundMatchingTwitter, so it is
                        // false whenever this branch is reached.
                        if (foundMatching == false) {
                            // Only the first candidate of the highest-priority non-empty list is
                            // used: e-mail before full name, full name before last name. Assigning
                            // data["oid"] adds a property to the JSON token itself, and that token
                            // is what ContactExists holds.
                            if (!IsEmpty(ContactMatchingMail)) {
                                data["oid"] = ContactMatchingMail[0][3];
                                ContactExists.Add(data);
                                string selectedContactName = ContactMatchingMail[0][0] + " " + ContactMatchingMail[0][1];
                            } else if (!IsEmpty(ContactMatchingName)) {
                                data["oid"] = ContactMatchingName[0][3];
                                ContactExists.Add(data);
                                string selectedContactName = ContactMatchingName[0][0] + " " + ContactMatchingName[0][1];
                            }else if (!IsEmpty(ContactMatchingLastname)) {
                                data["oid"] = ContactMatchingLastname[0][3];
                                ContactExists.Add(data);
                                string selectedContactName = ContactMatchingLastname[0][0] + " " + ContactMatchingLastname[0][1];
                            }
                            ContactExistCount++;
                        }
                        ContactMatchingMail.Clear();
                        ContactMatchingName.Clear();
                        ContactMatchingLastname.Clear();
                    }
                    foundMatchingMail = false;
                } else {
                    // Attaches the id-matched local contact's OID and queues the token for
                    // addXingContacts. The list is cleared so that the next user's id match starts
                    // from an empty list.
                    if (!IsEmpty(ContactMatchingTwitter)) {
                        data["oid"] = ContactMatchingTwitter[0][3];
                        ContactUpdate.Add(data);
                        ContactMatchingTwitter.Clear();
                    }
                }
                foundMatchingTwitter = false;
            }

            // Any entry in ContactExists sends the run to the dialog, including entries left from
            // an earlier call, since it is a field. In that case the ContactAdd and ContactUpdate
            // lists built above are dropped for this run.
            if (!IsEmpty(ContactExists)) {
                dlg = new TestForm();
                dlg.InitialResult();
                dlg.ShowDialog();
            }else {
                // folders is still empty here, so the OID of the first folder from GetFolders is
                // used. First throws if the store returns no folders.
                if (folders == "") {
                    var contactFolders = App.Instance.GetFolders();
                    Folder folder = contactFolders.First();
                    folders = folder.OID.ToString();
                }
                // Now add contacts it wasn't found
                addContacts(ContactAdd, folders);
                // Updates run after additions. New contacts get the Xing id in TwitterId, so on a
                // later run they match by id and land in ContactUpdate instead of ContactAdd.
                addXingContacts(ContactUpdate);
            }
        }

        /// <summary>
        /// Creates one local contact for each remote user, puts it in the target folder and writes
        /// the five Xing custom values for it. Then it adds the number created to XingCountContacts
        /// in the user config. Each store call is waited on before the next, so the contact is
        /// stored before it is put in a folder and before any custom value refers to it.
        /// </summary>
        private void addContacts(List<JToken> ContactAdd, string folders)
        {
            // Only the first comma-separated entry is used; for "A,B" the target is A. new Guid
            // throws a FormatException if that text is not a GUID.
            string[] folder = folders.Split(',');
            string targetFolder = folder[0];

            Guid id = new Guid(targetFolder);

            int CountAdditions = 0;

            
            foreach (JToken data in ContactAdd) {
                var contact = ObjectFactory.CreateFolderContactItem();

                // The remote id is stored in TwitterId, the same field checkContactsAfterStart
                // compares with data["id"].
                contact.Firstname = data["first_name"].ToString();
                contact.Lastname = data["last_name"].ToString();
                contact.Email1Address = data["active_email"].ToString();
                contact.TwitterId = data["id"].ToString();

                // Only the exact lowercase codes m and f map to a gender. Any other text,
                // including empty text, becomes NotSpecified.
                if (data["gender"].ToString().Equals("m")) {
                    contact.Gender = FolderContactItem.Genders.Male;
                } else if (data["gender"].ToString().Equals("f")) {
                    contact.Gender = FolderContactItem.Genders.Female;
                } else {
                    contact.Gender = FolderContactItem.Genders.NotSpecified;
                }

                // A birthday is set only when year, month and day are all non-empty. For year
                // 1975, month 6 and an empty day, Birthday stays as created. Convert.ToInt32 and
                // the DateTime constructor throw on non-numeric text or an impossible date.
                if (data["birth_date"]["year"].ToString() != "" && data["birth_date"]["month"].ToString() != "" && data["birth_date"]["day"].ToString() !="") {
                    contact.Birthday = new DateTime(Convert.ToInt32(data["birth_date"]["year"].ToString()), Convert.ToInt32(data["birth_date"]["month"].ToString()), Convert.ToInt32(data["birth_date"]["day"].ToString()));
                }

                // A null value inside an address object turns into empty text through ToString, so
                // the contact gets empty strings, not nulls.
                contact.HomeAddressCity = data["private_address"]["city"].ToString();
                contact.HomeAddressCountry = data["private_address"]["country"].ToString();
                contact.HomeAddressPostalCode = data["private_address"]["zip_code"].ToString();
                contact.HomeAddressStreet = data["private_address"]["street"].ToString();
                contact.HomePhone = data["private_address"]["phone"].ToString();
                contact.HomeFax = data["private_address"]["fax"].ToString();
                contact.HomeAddressState = data["private_address"]["province"].ToString();
                contact.HomeMobilePhone = data["private_address"]["mobile_phone"].ToString();
                // The private e-mail goes to Email2 only when it differs from active_email, so the
                // same address is not stored twice.
                if (!data["active_email"].ToString().Equals(data["private_address"]["email"].ToString())) {
                    contact.Email2Address = data["private_address"]["email"].ToString();
                }

                contact.BusinessAddressCity = data["business_address"]["city"].ToString();
                contact.BusinessAddressCountry = data["business_address"]["country"].ToString();
                contact.BusinessAddressPostalCode = data["business_address"]["zip_code"].ToString();
                contact.BusinessAddressStreet = data["business_address"]["street"].ToString();
                contact.BusinessPhone = data["business_address"]["phone"].ToString();
                contact.BusinessFax = data["business_address"]["fax"].ToString();
                contact.BusinessAddressState = data["business_address"]["province"].ToString();
                contact.BusinessMobilePhone = data["business_address"]["mobile_phone"].ToString();
                // The business e-mail fills Email2 if that slot is still null, otherwise Email3.
                // For example, with active a, an empty private e-mail and business c, the empty
                // private text differs from a, so Email2 becomes empty text rather than null, and
                // c goes to Email3.
                if (!data["active_email"].ToString().Equals(data["business_address"]["email"].ToString())) {
                    if (contact.Email2Address == null) {
                        contact.Email2Address = data["business_address"]["email"].ToString();
                    } else {
                        contact.Email3Address = data["business_address"]["email"].ToString();
                    }
                }
                

                // Waiting here makes sure the contact is stored before it is added to the folder
                // below.
                App.Instance.AddContact(contact).Wait();

                // The folder is looked up again for every contact. The cast throws if the id
                // belongs to a folder that is not a ContactFolder.
                ContactFolder folders_ = (ContactFolder)App.Instance.GetFolderById(id);
                App.Instance.AddContactToFolder(contact, folders_).Wait();

                // Reloads the stored contact. The custom values below are attached to this
                // instance, not to the object built above.
                FolderContactItem AddCont = App.Instance.GetContactById(contact.OID, true);

                // The field definitions are read once per contact, before any of the five checks.
                // A field created by one check is therefore not in this list, but each check looks
                // up only its own name, and the next contact reads the list again.
                IEnumerable<CustomField> ContactField = App.Instance.GetCustomFields(FolderTypes.Contact);
                // This pattern repeats for each of the five fields. If the definition is missing,
                // it is created as a one-row string contact field and a value is added. If it
                // exists, every value of this contact under that name is rewritten when it
                // differs, and a new value is added only when none exists.
                var ContactFieldXingLink = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Link"));
                if (ContactFieldXingLink == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Link";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["permalink"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Link")) {
                            existent = true;
                            // Equals is called on the stored value, so every stored value is
                            // expected to be non-null.
                            if (!customValue.Value.Equals(data["permalink"].ToString())) {
                                customValue.Value = data["permalink"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingLink);
                        cust.Value = data["permalink"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }
 
                // The same pattern for the primary company name.
                // professional_experience.primary_company must be an object, or the chained index
                // throws.
                var ContactFieldXingCompanyName = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companyname"));
                if (ContactFieldXingCompanyName == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Companyname";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["name"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Companyname")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["name"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["name"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyName);
                        cust.Value = data["professional_experience"]["primary_company"]["name"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same pattern for the title at the primary company.
                var ContactFieldXingCompanyTitle = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companytitle"));
                if (ContactFieldXingCompanyTitle == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Companytitle";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["title"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Companytitle")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["title"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["title"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyTitle);
                        cust.Value = data["professional_experience"]["primary_company"]["title"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same pattern for the begin date. It is stored as the text the reply carries,
                // not as a DateTime.
                var ContactFieldXingCompanyBeginn = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companybeginn"));
                if (ContactFieldXingCompanyBeginn == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Companybeginn";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["begin_date"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Companybeginn")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["begin_date"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["begin_date"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyBeginn);
                        cust.Value = data["professional_experience"]["primary_company"]["begin_date"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same pattern for the form of employment at the primary company.
                var ContactFieldXingCompanyformofemployment = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Company form of employment"));
                if (ContactFieldXingCompanyformofemployment == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Company form of employment";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Company form of employment")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["form_of_employment"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyformofemployment);
                        cust.Value = data["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }
                // Counted only after every store call for this contact has succeeded. An exception
                // ends the loop with earlier contacts already saved and the config count not
                // updated.
                CountAdditions++;
                
            }
            // The config is read again here. The count grows by the number added in this call, for
            // example 40 plus 3 new contacts gives 43, and the last-update time is set to local
            // time.
            UserLocalConfig config = App.Instance.GetUserLocalConfig();
            config.XingCountContacts += CountAdditions;

            config.XingAccessTokenLastUpdateTime = DateTime.Now;
            config.SaveAsync();
        }


        /// <summary>
        /// Refreshes each id-matched local contact from its remote data. The contact is found
        /// through the oid that checkContactsAfterStart added to the token. Fields are compared and
        /// overwritten, and the contact is saved only if updated was set. Then the five custom
        /// values are written with the same pattern as in addContacts.
        /// </summary>
        private void addXingContacts(List<JToken> ContactAdd)
        {
            foreach (JToken data in ContactAdd) {
                bool updated = false;
                // Every token in this list carries oid, set from the matched local contact's OID.
                Guid id = new Guid(data["oid"].ToString());

                FolderContactItem LocalContact = App.Instance.GetContactById(id, true);

                // Email1 and TwitterId are replaced whenever they differ. The Equals calls expect
                // these local values to be non-null.
                if (!LocalContact.Email1Address.Equals(data["active_email"].ToString())) {
                    LocalContact.Email1Address = data["active_email"].ToString();
                    updated = true;
                }

                if (!LocalContact.TwitterId.Equals(data["id"].ToString())) {
                    LocalContact.TwitterId = data["id"].ToString();
                    updated = true;
                }

                // Gender is assigned on every pass by the same m and f rule as in addContacts.
                if (data["gender"].ToString().Equals("m")) {
                    LocalContact.Gender = FolderContactItem.Genders.Male;
                } else if (data["gender"].ToString().Equals("f")) {
                    LocalContact.Gender = FolderContactItem.Genders.Female;
                } else {
                    LocalContact.Gender = FolderContactItem.Genders.NotSpecified;
                }

                // The remote date is built once for the comparison. DateTime.Compare returns 0
                // only when both values have identical ticks, so a stored birthday that includes a
                // time part counts as different and is overwritten.
                if (data["birth_date"]["year"].ToString() != "" && data["birth_date"]["month"].ToString() != "" && data["birth_date"]["day"].ToString() != "") {
                    DateTime birth = new DateTime(Convert.ToInt32(data["birth_date"]["year"].ToString()), Convert.ToInt32(data["birth_date"]["month"].ToString()), Convert.ToInt32(data["birth_date"]["day"].ToString()));

                    if (DateTime.Compare(LocalContact.Birthday, birth) != 0) {
                        LocalContact.Birthday = new DateTime(Convert.ToInt32(data["birth_date"]["year"].ToString()), Convert.ToInt32(data["birth_date"]["month"].ToString()), Convert.ToInt32(data["birth_date"]["day"].ToString()));
                        updated = true;
                    }
                }

                // The home street decides for the whole block. When it differs, all eight home
                // fields are overwritten together. When it is equal, none is touched, even if, for
                // example, the city differs.
                if (!LocalContact.HomeAddressStreet.Equals(data["private_address"]["street"].ToString())) {
                    LocalContact.HomeAddressCity = data["private_address"]["city"].ToString();
                    LocalContact.HomeAddressCountry = data["private_address"]["country"].ToString();
                    LocalContact.HomeAddressPostalCode = data["private_address"]["zip_code"].ToString();
                    LocalContact.HomeAddressStreet = data["private_address"]["street"].ToString();
                    LocalContact.HomePhone = data["private_address"]["phone"].ToString();
                    LocalContact.HomeFax = data["private_address"]["fax"].ToString();
                    LocalContact.HomeAddressState = data["private_address"]["province"].ToString();
                    LocalContact.HomeMobilePhone = data["private_address"]["mobile_phone"].ToString();
                    updated = true;
                }
                // Email2 takes the private e-mail when it differs from both active_email and the
                // current Email2.
                if (!data["active_email"].ToString().Equals(data["private_address"]["email"].ToString())) {
                    if (!LocalContact.Email2Address.Equals(data["private_address"]["email"].ToString())) {
                        LocalContact.Email2Address = data["private_address"]["email"].ToString();
                    }
                }

                // The business street decides for the eight business fields in the same way as the
                // home block above.
                if (!LocalContact.BusinessAddressStreet.Equals(data["business_address"]["street"].ToString())) {
                    LocalContact.BusinessAddressCity = data["business_address"]["city"].ToString();
                    LocalContact.BusinessAddressCountry = data["business_address"]["country"].ToString();
                    LocalContact.BusinessAddressPostalCode = data["business_address"]["zip_code"].ToString();
                    LocalContact.BusinessAddressStreet = data["business_address"]["street"].ToString();
                    LocalContact.BusinessPhone = data["business_address"]["phone"].ToString();
                    LocalContact.BusinessFax = data["business_address"]["fax"].ToString();
                    LocalContact.BusinessAddressState = data["business_address"]["province"].ToString();
                    LocalContact.BusinessMobilePhone = data["business_address"]["mobile_phone"].ToString();
                    updated = true;
                }

                // When the business e-mail differs from active_email, it goes to Email2 if that
                // slot holds empty text, otherwise to Email3 unless it is already equal there.
                // updated is set in both cases.
                if (!data["active_email"].ToString().Equals(data["business_address"]["email"].ToString())) {
                    if (LocalContact.Email2Address == "") {
                        LocalContact.Email2Address = data["business_address"]["email"].ToString();
                    } else {
                        if (!LocalContact.Email3Address.Equals(data["business_address"]["email"].ToString()))
                        LocalContact.Email3Address = data["business_address"]["email"].ToString();
                    }
                    updated = true;
                }
                // A single SaveObject per contact covers all the field changes above.
                if( updated == true)
                {
                    App.Instance.SaveObject(LocalContact).Wait();
                }

                // Reloaded after the save so the custom values refer to the stored contact.
                FolderContactItem AddCont = App.Instance.GetContactById(LocalContact.OID, true);

                // The same five-field routine as in addContacts: the definitions are read once,
                // and each named field is created, added or rewritten in place for this contact.
                IEnumerable<CustomField> ContactField = App.Instance.GetCustomFields(FolderTypes.Contact);
                var ContactFieldXingLink = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Link"));
                if (ContactFieldXingLink == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Link";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["permalink"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Link")) {
                            existent = true;
                            if(!customValue.Value.Equals(data["permalink"].ToString())){
                                customValue.Value = data["permalink"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingLink);
                        cust.Value = data["permalink"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same routine for the primary company name, read through
                // professional_experience.primary_company.
                var ContactFieldXingCompanyName = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companyname"));
                if (ContactFieldXingCompanyName == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Companyname";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["name"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Companyname")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["name"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["name"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyName);
                        cust.Value = data["professional_experience"]["primary_company"]["name"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same routine for the title at the primary company.
                var ContactFieldXingCompanyTitle = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companytitle"));
                if (ContactFieldXingCompanyTitle == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Companytitle";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["title"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Companytitle")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["title"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["title"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyTitle);
                        cust.Value = data["professional_experience"]["primary_company"]["title"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same routine for the begin date, kept as text.
                var ContactFieldXingCompanyBeginn = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Companybeginn"));
                if (ContactFieldXingCompanyBeginn == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Companybeginn";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["begin_date"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Companybeginn")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["begin_date"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["begin_date"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyBeginn);
                        cust.Value = data["professional_experience"]["primary_company"]["begin_date"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }

                // The same routine for the form of employment.
                var ContactFieldXingCompanyformofemployment = ContactField.FirstOrDefault(cf => cf.FieldName.Equals("Xing Company form of employment"));
                if (ContactFieldXingCompanyformofemployment == null) {
                    CustomField field = ObjectFactory.CreateCustomField();
                    field.FieldName = "Xing Company form of employment";
                    field.FieldType = typeof(string);
                    field.FolderItemType = FolderTypes.Contact;
                    field.Rows = 1;

                    App.Instance.AddCustomField(field).Wait();

                    CustomValue cust = ObjectFactory.CreateCustomValue(field);
                    cust.Value = data["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                    cust.FolderItem = AddCont;

                    App.Instance.AddCustomValue(cust).Wait();
                } else {
                    var custValues = App.Instance.GetCustomValueForItem(AddCont);
                    bool existent = false;

                    foreach (CustomValue customValue in custValues) {
                        if (customValue.CustomField.FieldName.Equals("Xing Company form of employment")) {
                            existent = true;
                            if (!customValue.Value.Equals(data["professional_experience"]["primary_company"]["form_of_employment"].ToString())) {
                                customValue.Value = data["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                                App.Instance.SaveObject(customValue).Wait();
                            }
                        }
                    }

                    if (existent == false) {
                        CustomValue cust = ObjectFactory.CreateCustomValue(ContactFieldXingCompanyformofemployment);
                        cust.Value = data["professional_experience"]["primary_company"]["form_of_employment"].ToString();
                        cust.FolderItem = AddCont;
                        App.Instance.AddCustomValue(cust).Wait();
                    }
                    existent = false;
                }
            }
        }


        /// <summary>
        /// Treats null as empty, so callers can test a list without a separate null check.
        /// Otherwise Any stops at the first element. For example, a new empty List&lt;JToken&gt;
        /// gives true, and a list holding one token gives false.
        /// </summary>
        public bool IsEmpty<T>(IEnumerable<T> source)
        {
            if (source == null) {
                return true;
            }
            return !source.Any();
        }
    }
}
