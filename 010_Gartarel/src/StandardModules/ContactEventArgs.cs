/*
 * Carries a FolderContactItem as event data so handlers receive the affected contact.
 */
using System;
using BLL;

namespace StandardModules
{
    public class ContactEventArgs : EventArgs
    {
        public FolderContactItem Contact;

        public ContactEventArgs(FolderContactItem contact)
        {
            Contact = contact;
        }
    }
}
