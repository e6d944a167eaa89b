/*
 * Holds contact and phone number records as exchanged in JSON. Contact.ToString concatenates the
 * contact fields into the fingerprint string that HashHelper hashes. It then appends each phone
 * number's own ToString in an order set by type, so a change to a phone number also changes the
 * hash. PhoneType holds an id and two name fields, and PhoneNumber refers to its contact through
 * the contact field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorvaTro.Classes.JSON
{
    public class Contact
    {
        public String id;
        public String[] folder;

        public String FacebookId;
        public String LinkedinId;
        public String TwitterId;

        public byte[] Picture;

        public String Salutation;
        public String Title;
        public String Firstname;
        public String Middlename;
        public String Lastname;
        public String Suffix;
        public String AssistantName;

        public String CompanyName;
        public String Department;
        public String JobTitle;
        public String OfficeLocation;

        public String Email1Address;
        public String Email2Address;
        public String Email3Address;
        
        public String WebPage;

        public UTCTime Birthday;
        public UTCTime Anniversary;
        public String Spouse;
        public String Children;

        public String CustomerID;
        public int Gender;
        public String Hobby;
        
        public String Language;

        public String HomeAddressStreet;
        public String HomeAddressCity;
        public String HomeAddressState;
        public String HomeAddressPostalCode;
        public String HomeAddressPostOfficeBox;
        public String HomeAddressCountry;

        public String OtherAddressStreet;
        public String OtherAddressCity;
        public String OtherAddressState;
        public String OtherAddressPostalCode;
        public String OtherAddressPostOfficeBox;
        public String OtherAddressCountry;

        public String BusinessAddressStreet;
        public String BusinessAddressCity;
        public String BusinessAddressState;
        public String BusinessAddressPostalCode;
        public String BusinessAddressPostOfficeBox;
        public String BusinessAddressCountry;

        public PhoneNumber[] PhoneNumbers;

        public Boolean deleted;

        public override string ToString()
        {
            // Null strings add nothing, a null folder array adds "null", and the picture counts
            // only by its byte length, so a different image of the same size keeps the
            // fingerprint. The deleted flag is left out, and Birthday and Anniversary go through
            // UTCTime.ToString, which drops seconds.
            string s = id + (folder == null ? "null" : String.Join("--f--", folder)) + FacebookId + LinkedinId + TwitterId + 
                ( Picture == null ? 0 : Picture.Length) + Salutation + Title + Firstname + Middlename +
                Lastname + Suffix + AssistantName + CompanyName + Department + JobTitle + OfficeLocation + 
                Email1Address + Email2Address + Email3Address + WebPage + Birthday + Anniversary + Spouse + Children + CustomerID + Gender + Hobby +
                Language + HomeAddressCity + HomeAddressCountry + HomeAddressPostalCode + HomeAddressPostOfficeBox + HomeAddressState + HomeAddressStreet +
                OtherAddressCity + OtherAddressCountry + OtherAddressPostalCode + OtherAddressPostOfficeBox + OtherAddressState + OtherAddressStreet +
                BusinessAddressCity + BusinessAddressCountry + BusinessAddressPostalCode + BusinessAddressPostOfficeBox + BusinessAddressState + BusinessAddressStreet;

            if (PhoneNumbers != null)
            {
                List<PhoneNumber> pn = new List<PhoneNumber>(PhoneNumbers);

                // Sorting a copy by descending type leaves the array untouched and makes the
                // incoming order irrelevant: types 1, 3, 2 are appended as 3, 2, 1. Numbers of
                // equal type have no guaranteed order, since List.Sort is not stable.
                pn.Sort((a, b) => { return b.type - a.type; });

                foreach (PhoneNumber p in pn)
                {
                    s += p.ToString();
                }
            }
            return s;
       }
    }

    public class PhoneType
    {
        public String id;
        public String name_en;
        public String name_de;
    }

    public class PhoneNumber
    {
        public String id;
        public String number;
        /// <summary>
        /// Used by Contact.ToString as the sort key for phone numbers.
        /// </summary>
        public int type;
        public String  contact;

        public override string ToString()
        {
            return id + number + type + contact;
        }
    }
}
