using System;
using System.Collections.Generic;

namespace NorvaTro.Classes.JSON
{
    /// <summary>
    /// Sync exchange for appointments: the server fills create, change and deleted, and the client
    /// echoes back what it applied in the accepted lists.
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// New appointments which have been created since last transaction.
        /// </summary>
        public List<Appointment> create;

        /// <summary>
        /// Appointments which have been changed since last transaction.
        /// </summary>
        public List<Appointment> change;

        /// <summary>
        /// List of appointment ids which have been deleted since last transaction.
        /// </summary>
        public List<String> deleted;

        /// <summary>
        /// List of created appointments which have been acknowledged by the client.
        /// </summary>
        public List<Appointment> acceptedNew;

        /// <summary>
        /// List of changed appointments which have been acknowledged by the client.
        /// </summary>
        public List<Appointment> acceptedChanges;

        /// <summary>
        /// List of appointment IDs which have been acknowledged by the client.
        /// </summary>
        public List<String> acceptedDeletions;

        /// <summary>
        /// ID of this transaction used for unique identification and has to be resent in case of errors.
        /// </summary>
        public String transactionId;
    }

    /// <summary>
    /// Same exchange shape as Transaction, applied to contacts.
    /// </summary>
    public class Transaction_Contacts
    {
        /// <summary>
        /// New contacts which have been created since last transaction.
        /// </summary>
        public List<Contact> create;

        /// <summary>
        /// Contacts which have been changed since last transaction.
        /// </summary>
        public List<Contact> change;

        /// <summary>
        /// List of contact ids which have been deleted since last transaction.
        /// </summary>
        public List<String> deleted;

        /// <summary>
        /// List of created contacts which have been acknowledged by the client.
        /// </summary>
        public List<Contact> acceptedNew;

        /// <summary>
        /// List of changed contacts which have been acknowledged by the client.
        /// </summary>
        public List<Contact> acceptedChanges;

        /// <summary>
        /// List of contact IDs which have been acknowledged by the client.
        /// </summary>
        public List<String> acceptedDeletions;

        /// <summary>
        /// ID of this transaction used for unique identification and has to be resent in case of errors.
        /// </summary>
        public String transactionId;
    }

    /// <summary>
    /// Same exchange shape as Transaction, applied to phone numbers.
    /// </summary>
    public class Transaction_Phone
    {
        /// <summary>
        /// New phone numbers which have been created since last transaction.
        /// </summary>
        public List<PhoneNumber> create;

        /// <summary>
        /// Phone numbers which have been changed since last transaction.
        /// </summary>
        public List<PhoneNumber> change;

        /// <summary>
        /// List of phone number ids which have been deleted since last transaction.
        /// </summary>
        public List<String> deleted;

        /// <summary>
        /// List of created phone numbers which have been acknowledged by the client.
        /// </summary>
        public List<PhoneNumber> acceptedNew;

        /// <summary>
        /// List of changed phone numbers which have been acknowledged by the client.
        /// </summary>
        public List<PhoneNumber> acceptedChanges;

        /// <summary>
        /// List of phone number IDs which have been acknowledged by the client.
        /// </summary>
        public List<String> acceptedDeletions;

        /// <summary>
        /// ID of this transaction used for unique identification and has to be resent in case of errors.
        /// </summary>
        public String transactionId;
    }
}
