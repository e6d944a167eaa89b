/*
 * Describes a named, serializable email address list whose members are contact ids. A static list
 * returns the id set it was given, while a dynamic list rebuilds its members on every read from
 * all readable contacts. It filters by folder first, then by optional category, company and
 * address criteria. Serialization writes every field under fixed keys, and the reading constructor
 * falls back to a static list when the dynamic-list keys are missing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Forms;
using BLL;
using DevExpress.XtraEditors;
using System.Net.Mail;
using System.Data;
using System.Xml.Serialization;

namespace EmailModule
{
    /// <summary>
    /// List of email addres
    /// </summary>
    [Serializable()]
    public class EmailAddressList : ISerializable
    {
        /// <summary>
        /// Id and name are plain stored values; contactOids holds the members returned while the
        /// list is not dynamic.
        /// </summary>
        private int id;
        private string name;
        private HashSet<Guid> contactOids;

        /// <summary>
        /// Creates an empty list
        /// </summary>
        public EmailAddressList()
        {
            // Creates the collections so the filters see empty lists rather than null;
            // CompanyType, AddrBusi and AddrPriv stay null, which applies none of those filters.
            contactOids = new HashSet<Guid>();
            this.CategoryIds = new List<Guid>();
            this.FolderIds = new List<System.Guid>();
        }

        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Name of the email address list
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Addresses in the list
        /// </summary>

        public HashSet<Guid> ContactOids
        {
            get
            {
                // Each read builds a new set, so changing the returned set does not change later
                // reads, and the stored set and setter have no effect on what is returned here.
                if (this.IsDynamicList)
                {
                    HashSet<Guid> oids = new HashSet<Guid>();
                    foreach (FolderContactItem co in BLL.App.Instance.GetContactsReadable())
                    {
                        // Skips a contact id already accepted, so a contact listed twice is
                        // evaluated only once.
                        if (!oids.Contains(co.OID))
                        {
                            bool isMatch = false;

                            //folders are evaluated first as the biggest criterea to match
                            foreach (ContactFolder folder in co.GetFolders())
                            {
                                // A contact must sit in at least one folder from FolderIds; with
                                // FolderIds empty no contact is included at all.
                                if (this.FolderIds.Contains(folder.OID))
                                {
                                    isMatch = true;
                                    break;
                                }
                            }

                            if (isMatch == true)
                            {
                                //the following filters should work using the moste restrictive criterea (OR-matching).

                                if (this.FilterByCategory)
                                {
                                    bool isCategoryMatch = false;
                                    //categories should be evaluated second as the presence of a category
                                    // is of high importance

                                    foreach (BLL.Category cat in co.GetCategories())
                                    {
                                        if (this.CategoryIds.Contains(cat.OID))
                                        {
                                            isCategoryMatch = true;
                                            break;
                                        }
                                    }

                                    if (isCategoryMatch == false)
                                        continue;

                                }
                                //Companytype
                                if (this.CompanyType == "company" && string.IsNullOrEmpty(co.CompanyName))
                                {
                                    continue;
                                }
                                if (this.CompanyType == "no_company" && !string.IsNullOrEmpty(co.CompanyName))
                                {
                                    continue;
                                }

                                if (!string.IsNullOrEmpty(this.AddrBusi))
                                {
                                    //evaluate business address
                                    string[] addrParts = this.AddrBusi.Split(",".ToCharArray());
                                    bool isAddrMatch = false;

                                    foreach (string part in addrParts)
                                    {
                                        string filter = part.Trim().ToLower();
                                        if (co.BusinessAddressCity != null && co.BusinessAddressCity.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.BusinessAddressCountry != null && co.BusinessAddressCountry.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.BusinessAddressPostalCode != null && co.BusinessAddressPostalCode.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.BusinessAddressPostOfficeBox != null && co.BusinessAddressPostOfficeBox.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.BusinessAddressState != null && co.BusinessAddressState.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.BusinessAddressStreet != null && co.BusinessAddressStreet.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                    }
                                    if (!isAddrMatch)
                                        continue;
                                }

                                if (!string.IsNullOrEmpty(this.AddrPriv))
                                {
                                    //evaluate home address
                                    string[] addrParts = this.AddrPriv.Split(",".ToCharArray());
                                    bool isAddrMatch = false;

                                    foreach (string part in addrParts)
                                    {
                                        string filter = part.Trim().ToLower();
                                        if (co.HomeAddressCity != null && co.HomeAddressCity.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.HomeAddressCountry != null && co.HomeAddressCountry.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.HomeAddressPostalCode != null && co.HomeAddressPostalCode.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.HomeAddressPostOfficeBox != null && co.HomeAddressPostOfficeBox.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.HomeAddressState != null && co.HomeAddressState.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                        if (co.HomeAddressStreet != null && co.HomeAddressStreet.ToLower().Contains(filter))
                                        {
                                            isAddrMatch = true;
                                            break;
                                        }
                                    }
                                    if (!isAddrMatch)
                                        continue;
                                }

                                // Reached only when the folder test and every filter that applies
                                // have passed.
                                oids.Add(co.OID);
                            }
                        }
                    }
                    return oids;
                }
                else
                    return contactOids;
            }
            // Stores the set used by static lists, including when IsDynamicList is true, where
            // reads ignore it.
            set { contactOids = value; }
        }

        /// <summary>
        /// determines wether the email address list is produced dynamically 
        /// based on a criterea catalog
        /// </summary>
        public bool IsDynamicList { get; set; }

        /// <summary>
        /// The folder ids for filtering, when list is dynamic
        /// </summary>
        public List<Guid> FolderIds { get; set; }

        /// <summary>
        /// The category ids for filtering, when list is dynamic
        /// </summary>
        public List<Guid> CategoryIds { get; set; }

        /// <summary>
        /// Flag, if resulting list should be filtered by category
        /// </summary>
        public bool FilterByCategory { get; set; }

        /// <summary>
        /// Determines the type of company or company less members 
        /// to be included in list
        /// </summary>
        public string CompanyType { get; set; }

        /// <summary>
        /// Filter Criterea for Contacts city, country, zip code etc.
        /// </summary>
        public string AddrPriv { get; set; }

        /// <summary>
        /// Filter Criterea for Contacts city, country, zip code etc.
        /// </summary>
        public string AddrBusi { get; set; }


        #region Serialization

        /// <summary>
        /// Needed for ISerializable
        /// </summary>
        /// <param name="info">serialization data</param>
        /// <param name="ctx">streaming context</param>
        public EmailAddressList(SerializationInfo info, StreamingContext ctx)
        {
            // Id, Name and ContactOids are read outside the try, so data lacking any of them makes
            // deserialization fail.
            id = (int)info.GetValue("Id", typeof(int));
            name = (string)info.GetValue("Name", typeof(string));
            contactOids = (HashSet<Guid>)info.GetValue("ContactOids", typeof(HashSet<Guid>));
            // The dynamic-list keys are read in order; values read before a missing key stay set
            // unless the catch below resets them.
            try
            {
                this.IsDynamicList = info.GetBoolean("IsDynamicList");
                this.FolderIds = (List<Guid>)info.GetValue("FolderIds",typeof(List<Guid>));
                this.CategoryIds = (List<Guid>)info.GetValue("CategoryIds", typeof(List<Guid>));

                this.CompanyType = info.GetString("CompanyType");
                this.AddrBusi = info.GetString("AddrBusi");
                this.AddrPriv = info.GetString("AddrPriv");

                this.FilterByCategory = info.GetBoolean("FilterByCategory");
            }
            catch
            {
                // Reading falls back to a static list with empty filter lists; CompanyType,
                // AddrBusi, AddrPriv and FilterByCategory keep whatever was read before the
                // failure, or their defaults.
                this.IsDynamicList = false;
                this.CategoryIds = new List<Guid>();
                this.FolderIds = new List<Guid>();
            }


        }

        /// <summary>
        /// Needed for ISerializable
        /// </summary>
        /// <param name="info">serialization data</param>
        /// <param name="context">streaming context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key names written here must match those the reading constructor asks for, or the
            // saved value is not restored.
            info.AddValue("Id", id);
            info.AddValue("Name", name);
            info.AddValue("ContactOids", contactOids);

            // The dynamic-list fields are always written, so data saved by this method always has
            // the keys the constructor's try block reads.
            info.AddValue("IsDynamicList", this.IsDynamicList);
            info.AddValue("FolderIds",this.FolderIds);
            info.AddValue("CategoryIds", this.CategoryIds);

            info.AddValue("CompanyType", this.CompanyType);
            info.AddValue("AddrPriv", this.AddrPriv);
            info.AddValue("AddrBusi", this.AddrBusi);

            info.AddValue("FilterByCategory", this.FilterByCategory);
        }

        #endregion
    }
}
