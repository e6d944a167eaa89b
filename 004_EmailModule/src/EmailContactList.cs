/*
 * Keeps an in-memory list of name and address pairs for address completion, filled from each
 * readable contact's up to three e-mail addresses. Load builds a fresh list and Reload refills an
 * existing one. Both drop duplicates through EmailContact equality, which compares address and
 * name, so the same address under two names is kept twice. GetMatching and Contains(string) answer
 * lookups, and the IList members expose the list for reading, while inserts, removals and the
 * indexer's setter throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BLL.Trace;


namespace EmailModule
{
	[Serializable]
	public class EmailContactList : IList
	{
		List<EmailContact> contactList;

		static internal EmailContactList Load()
		{
			EmailContactList contactList = null;
			contactList = new EmailContactList();
			contactList.contactList = new List<EmailContact>();
			var contacts = new List<BLL.FolderContactItem>(BLL.App.Instance.GetContactsReadable());
			foreach (var contact in contacts)
			{
				if (!String.IsNullOrEmpty(contact.Email1Address))
				{
					contactList.contactList.Add(new EmailContact(contact.Email1Address,contact.Fullname));
				}
				if (!String.IsNullOrEmpty(contact.Email2Address))
				{
					contactList.contactList.Add(new EmailContact(contact.Email2Address, contact.Fullname));
				}
				if (!String.IsNullOrEmpty(contact.Email3Address))
				{
					contactList.contactList.Add(new EmailContact(contact.Email3Address, contact.Fullname));
				}
			}
			contactList.contactList = contactList.contactList.Distinct().ToList();
			return contactList;
		}

		/// <summary>
		/// Ladet die Kontaktdaten erneut aus der Datenbank
		/// </summary>
		internal void Reload()
		{
			// If reading contacts throws, the error is traced and the list keeps only what was
			// added before the failure. Because the list is cleared first, that may be nothing.
			try
			{
				contactList.Clear();
				var contactsReadable = BLL.App.Instance.GetContactsReadable();
				foreach (var contact in new List<BLL.FolderContactItem>(contactsReadable))
				{
					if (!String.IsNullOrEmpty(contact.Email1Address))
					{
						contactList.Add(new EmailContact(contact.Email1Address, contact.Fullname));
					}
					if (!String.IsNullOrEmpty(contact.Email2Address))
					{
						contactList.Add(new EmailContact(contact.Email2Address, contact.Fullname));
					}
					if (!String.IsNullOrEmpty(contact.Email3Address))
					{
						contactList.Add(new EmailContact(contact.Email3Address, contact.Fullname));
					}
				}
				contactList = contactList.Distinct().ToList();
			}
			catch (Exception ex)
			{
				BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// Case-insensitive: an address must start with the typed text, while a name need only
		/// contain it. For the input "an", an address beginning with ANNA and a contact named
		/// Joanne both match. An empty string matches every contact.
		/// </summary>
		internal List<EmailContact> GetMatching(string beginning)
		{
			List<EmailContact> containsList = new List<EmailContact>();
			foreach (EmailContact emailContact in contactList)
			{
				if (emailContact.Address.ToUpper().StartsWith(beginning.ToUpper()) || (!String.IsNullOrEmpty(emailContact.Name) &&  emailContact.Name.ToUpper().Contains(beginning.ToUpper())))
				{
					containsList.Add(emailContact);
				}
			}
			return containsList;
		}

		/// <summary>
		/// Exact, case-sensitive comparison on the address alone, unlike the IList Contains, which
		/// also compares the name.
		/// </summary>
		internal bool Contains(string addressString)
		{
			foreach (EmailContact emailContact in contactList)
			{
				if (emailContact.Address == addressString)
				{
					return true;
				}
			}
			return false;
		}

		/// If the word entered is an Emailaddress, it is saved in the list
		internal void Add(string word)
		{
			// Text that fails Utility.IsValidEmail is ignored. No duplicate check is made, so
			// adding the same word again adds another entry.
			if (!Utility.IsValidEmail(word))
				return;
			contactList.Add(new EmailContact(word));
		}

		#region IList Members

		/// <summary>
		/// Always returns 0 rather than the new item's index, and a value that is not an
		/// EmailContact throws on the cast.
		/// </summary>
		public int Add(object value)
		{
			contactList.Add((EmailContact)value);
			return 0;
		}

		public void Clear()
		{
			contactList.Clear();
		}

		public bool Contains(object value)
		{
			return contactList.Contains((EmailContact)value);
		}

		public int IndexOf(object value)
		{
			return contactList.IndexOf((EmailContact)value);
		}

		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		public bool IsFixedSize
		{
			get { throw new NotSupportedException(); }
		}

		public bool IsReadOnly
		{
			get { throw new NotSupportedException(); }
		}

		public void Remove(object value)
		{
			throw new NotSupportedException();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		public object this[int index]
		{
			get
			{
				return contactList[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			throw new NotSupportedException();
		}

		public int Count
		{
			get { return contactList.Count; }
		}

		public bool IsSynchronized
		{
			get { throw new NotSupportedException(); }
		}

		public object SyncRoot
		{
			get { throw new NotSupportedException(); }
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return contactList.GetEnumerator();
		}

		#endregion
	}
}
