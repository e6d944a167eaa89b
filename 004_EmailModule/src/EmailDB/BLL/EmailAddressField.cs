/*
 * Holds the list of mail contacts for a From or To field. It is built empty, from one address
 * string, or from a Rebex address collection, and prints the contacts joined by semicolons.
 */
using System.Collections.Generic;

namespace EmailModule.EmailDB.BLL
{
    public class EmailAddressField
    {
        private List<EmailContact> contacts;

        public EmailAddressField()
		{
            this.contacts = new List<EmailContact>();
        }

        public EmailAddressField( string MailAddress )
        {
            this.contacts = new List<EmailContact>();
            this.contacts.Add( new EmailContact( MailAddress ) );
        }

        /// <summary>
        /// A null collection leaves the list empty instead of failing.
        /// </summary>
        public EmailAddressField( Rebex.Mime.Headers.MailAddressCollection col )
        {
            contacts = new List<EmailContact>();

            if( col != null )
            {
                foreach( Rebex.Mime.Headers.MailAddress address in col )
                {
                    contacts.Add( new EmailContact( address.Address, address.DisplayName ) );
                }
            }
        }

        public List<EmailContact> Contacts
        {
            get { return contacts; }
        }

        public override string ToString()
        {
            string ret = "";
            if( contacts != null && contacts.Count > 0 )
            {
                foreach( EmailContact contact in contacts )
                {
                    ret += contact.ToString() + "; ";
                }
                // Cuts off the trailing "; " left by the loop, so two contacts print as "x; y". An
                // empty list prints as an empty string.
                ret = ret.Substring( 0, ret.Length - 2 );
            }
            return ret;
        }
    }
}
