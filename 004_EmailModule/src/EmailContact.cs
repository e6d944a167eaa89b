using BLL.Trace;
using System;


namespace EmailModule
{
	[Serializable]
	public class EmailContact : IEquatable<EmailContact>
	{
		public EmailContact(string address)
		{
			Address = address;
		}

		public EmailContact(string address, string name)
		{
			Address = address;
			Name = name;
		}

		public string Address
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public override string ToString()
		{
			string returnString;
			if(String.IsNullOrEmpty(Name))
			{
				returnString = Address;
			}
			else
			{
				returnString = String.Format("{0} <{1}>", Name, Address);
			}
			return returnString;
		}

		/// <summary>
		/// Equals wäre hier reicht für Address oder für Name und Address
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(EmailContact other)
		{
			if(Object.ReferenceEquals(other, null))
			{
				return false;
			}
			else if(Object.ReferenceEquals(this, other))
			{
				return true;
			}
			else
			{
				// Address is compared case-sensitively, and a null Address on this instance
				// throws.
				return Address.Equals(other.Address) && String.Equals(Name, other.Name);
			}
		}

		/// <summary>
		/// ist für DISTINCT oder andere Methoden nötig
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			int name = Name == null ? 0 : Name.GetHashCode();
			int address = Address.GetHashCode();
			// Consistent with Equals, since equal contacts hash their name and address alike. A
			// null Address throws.
			return name ^ address;
		}
	}
}
