namespace EvbeBex.ModelClasses
{
    using System;
    using System.Text;
    using System.Xml;
    using System.IO;
    using System.Windows.Forms;
    using System.Globalization;
    
    public partial class Model : IXmlIO
    {
        /// <summary>
        /// A fixed en-US culture that does not depend on the machine's regional settings.
        /// </summary>
        public static CultureInfo CurrentCulture = new CultureInfo("en-US");

        #region Singleton

        /// <summary>
        /// Created once, when the Model type is initialized. DataExport reaches it through
        /// Model.Instance.
        /// </summary>
        private static readonly Model instance = new Model(); 

        #endregion  

        #region Implementation of the IXmlIO Interface

        /// <summary>
        /// The update delegate is accepted here, but progress reporting stays with the caller. An
        /// exception is logged and ends the export, and the caller is not told about it.
        /// </summary>
        public void WriteXml(string path, DataExport.StatusUpdateDelegate update, DataExport.ExportTypes exportType, bool exportAllUsers)
        {
            try
            {
                InfoItemCollection users = null;
                if (exportAllUsers)
                {
                    users = GetReadEnabledUsers(false, Int32.MaxValue);
                }
                else
                {
                    // In single-user mode a new collection holds only the acting user, keyed by
                    // its ItemId, so the loops below run exactly once.
                    users = new InfoItemCollection("xmlUsers");
                    users.Add(ActingUser.ItemId, ActingUser);
                }
                // XmlTextWriter creates or overwrites the file and declares the same encoding it
                // writes with, which here is the system's ANSI code page.
                XmlTextWriter xml = new XmlTextWriter(path, Encoding.Default);
                xml.Formatting = Formatting.Indented;
                xml.WriteStartDocument();
                xml.WriteStartElement("GartarelStore");
                if (exportType == DataExport.ExportTypes.GartarelXml ||
                    exportType == DataExport.ExportTypes.GartarelContactsXML)
                {
                    xml.WriteStartElement("ContactStore");
                    foreach (User u in users.Values)
                    {
                        InfoItemCollection contacts = new InfoItemCollection("");
                        // The returned collection is the one that gets written, not the one passed
                        // by ref. A null result skips this user.
                        InfoItemCollection tmp = u.GetContacts(ActingUser, "", false, ref contacts, null);

                        if (tmp != null)
                        {
                            foreach (Contact c in tmp.Values)
                            {
                                xml.WriteStartElement("Item");
                                xml.WriteElementString("ID", c.ItemId);
                                xml.WriteElementString("UserID", u.ItemId);
                                // Time stamps and birthdays are written as DateTime.Ticks, which
                                // counts 100-nanosecond intervals. A reader has to rebuild them
                                // with new DateTime(ticks).
                                xml.WriteElementString("Time", "" + c.TimeStamp.Ticks);
                                // Fields without a source are still written as empty elements, so
                                // every contact Item has the same set of children.
                                xml.WriteElementString("Anniversary", "");
                                xml.WriteElementString("Birthday", "" + c.Birthday.Ticks);
                                xml.WriteElementString("Name", c.LastName);
                                xml.WriteElementString("FirstName", c.FirstName);
                                xml.WriteElementString("FirstName2", "");
                                xml.WriteElementString("Salutation", c.Salutation);
                                xml.WriteElementString("Titel", c.Title);
                                xml.WriteElementString("Adr1Street", c.PrivateAddressStreet);
                                xml.WriteElementString("Adr1Zip", c.PrivateAddressPostalCode);
                                xml.WriteElementString("Adr1City", c.PrivateAddressCity);
                                xml.WriteElementString("Adr1Country", c.PrivateAddressCountry);
                                xml.WriteElementString("Adr1State", c.PrivateAddressState);
                                xml.WriteElementString("Adr2Street", "");
                                xml.WriteElementString("Adr2Zip", "");
                                xml.WriteElementString("Adr2City", "");
                                xml.WriteElementString("Adr2Country", "");
                                xml.WriteElementString("Adr2State", "");
                                xml.WriteElementString("BusinessAdrStreet", c.BusinessAddressStreet);
                                xml.WriteElementString("BusinessAdrZip", c.BusinessAddressPostalCode);
                                xml.WriteElementString("BusinessAdrCity", c.BusinessAddressCity);
                                xml.WriteElementString("BusinessAdrCountry", c.BusinessAddressCountry);
                                xml.WriteElementString("BusinessAdrState", c.BusinessAddressState);
                                xml.WriteElementString("Company", c.CompanyName);
                                xml.WriteElementString("Department", c.Department);
                                xml.WriteElementString("JobTitel", c.JobTitle);
                                xml.WriteElementString("EMail1", c.Email1Address);
                                xml.WriteElementString("EMail2", c.Email2Address);
                                xml.WriteElementString("EMail3", c.Email3Address);
                                xml.WriteElementString("OfficeFax", c.BusinessFaxNumber);
                                xml.WriteElementString("OfficeTel1", c.BusinessTelephoneNumber);
                                xml.WriteElementString("OfficeTel2", "");
                                xml.WriteElementString("PrivateFax", "");
                                xml.WriteElementString("PrivateTel1", c.PrimaryTelephoneNumber);
                                xml.WriteElementString("PrivateTel2", c.PrivatePhoneNumber);
                                xml.WriteElementString("Secretariat", "");
                                xml.WriteElementString("SecretariatTel", "");
                                xml.WriteElementString("MobilePhone1", c.BusinessMobileTelephoneNumber);
                                xml.WriteElementString("MobilePhone2", c.PrivateMobileTelephoneNumber);
                                xml.WriteElementString("CarPhone", c.CarTelephoneNumber);
                                xml.WriteElementString("Pager", c.PagerNumber);
                                xml.WriteElementString("Children", "");
                                xml.WriteElementString("Partner", "");
                                xml.WriteElementString("Office", "");
                                Category cat = GetContactCategory(c.CategoryId);
                                // An unknown category id gives an empty Category element rather
                                // than leaving the element out.
                                xml.WriteElementString("Category", (cat != null) ? cat.Name : "");
                                xml.WriteElementString("Memo", c.Body);
                                xml.WriteEndElement(); // Item
                            }
                        }
                    }
                    xml.WriteEndElement(); // ContactStore
                }

                if (exportType == DataExport.ExportTypes.GartarelXml ||
                    exportType == DataExport.ExportTypes.GartarelAppointmentsXML)
                {
                    xml.WriteStartElement("AppointmentStore");
                    foreach (User u in users.Values)
                    {
                        // Only appointments from the start of today onward are exported. Earlier
                        // ones are left out.
                        InfoItemCollection appos = u.GetAppointments(DateTime.Today, DateTime.MaxValue, false, ActingUser, null);
                        if (appos != null)
                        {
                            foreach (Appointment a in appos.Values)
                            {
                                xml.WriteStartElement("Item");
                                xml.WriteElementString("ID", a.ItemId);
                                xml.WriteElementString("UserID", u.ItemId);
                                xml.WriteElementString("Time", "" + a.TimeStamp.Ticks);
                                xml.WriteEndElement(); //Item
                            }
                        }
                    }
                    xml.WriteEndElement(); // AppointmentStore
                }

                if (exportType == DataExport.ExportTypes.GartarelXml ||
                    exportType == DataExport.ExportTypes.GartarelTodosXML)
                {
                    xml.WriteStartElement("TodoStore");
                    foreach (User u in users.Values)
                    {
                        InfoItemCollection todos = u.GetTodos(true, true, true, ActingUser, null);
                        if (todos != null)
                        {
                            foreach (Todo t in todos.Values)
                            {
                                xml.WriteStartElement("Item");
                                xml.WriteElementString("ID", t.ItemId);
                                xml.WriteElementString("UserID", u.ItemId);
                                xml.WriteElementString("Time", "" + t.TimeStamp.Ticks);
                                xml.WriteEndElement(); // Item
                            }
                        }
                    }
                    xml.WriteEndElement(); // TodoStore
                }
                
                // Closes the root. WriteEndDocument and Flush then make sure all pending output
                // reaches the file before it is closed.
                xml.WriteEndElement(); // GartarelStore
           
                xml.WriteEndDocument();

                xml.Flush();
                xml.Close();    
            }
            catch(Exception e) 
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Scans the whole document and hands each ContactStore element to ReadContactStore. Every
        /// other element is passed over.
        /// </summary>
        public void ReadXml(string path)
        {
            try
            {
                StreamReader stream = File.OpenText(path);
                XmlTextReader reader = new XmlTextReader(stream.BaseStream);
                // With no resolver, external DTDs and entities are never fetched while the file is
                // read.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    XmlNodeType type = reader.NodeType;
                    if (type == XmlNodeType.Element)
                    {
                        if(reader.Name == "ContactStore")
                        {
                            ReadContactStore(reader);
                        }
                    }
                }
                reader.Close();
                stream.Close();
            }
            catch (Exception e) 
            {
                Debug.WriteLogLine(e);
            }
        }

        /// <summary>
        /// Reads forward, passing each Item element to ReadContactItem, and returns at
        /// &lt;/ContactStore&gt; so ReadXml's loop can continue after it.
        /// </summary>
        private void ReadContactStore(XmlTextReader tr)
        {
            while (tr.Read())
            {
                switch (tr.NodeType)
                {
                    case XmlNodeType.Element:
                        if (tr.Name == "Item")
                        {
                            ReadContactItem(tr);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (tr.Name == "ContactStore")
                        {
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the children of one Item and returns at its &lt;/Item&gt;. A nested
        /// &lt;/FirstName&gt; does not end the loop, because only an end tag named Item does.
        /// </summary>
        private void ReadContactItem(XmlTextReader tr)
        {
            while (tr.Read())
            {
                switch (tr.NodeType)
                {
                    case XmlNodeType.Element:
                        if (tr.Name == "FirstName")
                        {
                            // The reader stops on the text node, so the next Read reaches
                            // </FirstName>, which this loop ignores.
                            string firstname = ReadElementContent(tr);
                            MessageBox.Show("Reading " + firstname);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (tr.Name == "Item")
                        {
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the first text node inside the current element. An empty element yields null
        /// because its end tag comes first. A self-closing element also yields null, and the
        /// reader is left on it.
        /// </summary>
        private string ReadElementContent(XmlTextReader tr)
        {
            if (tr.IsEmptyElement)
            {
                return null;
            }
            // Only Text nodes count: whitespace, comments and CDATA are passed over. An element
            // holding only CDATA therefore reaches its end tag and yields null.
            while (tr.Read())
            {
                switch (tr.NodeType)
                {
                    case XmlNodeType.Text:
                        return tr.Value;
                    case XmlNodeType.EndElement:
                        return null;
                }
            }
            return null;
        }

        #endregion
    }
}
