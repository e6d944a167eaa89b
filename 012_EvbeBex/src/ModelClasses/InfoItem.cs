/*
 * Abstract base for stored items. It holds the id, creator, last modifier, timestamp, content hash
 * and the deleted and archived flags. Subclasses supply BuildContentHash and the Deleted and
 * Archived properties. CreateId builds an id from the current tick count followed by a counter,
 * and CreationDateTime reads the first 18 digits back as ticks.
 */
using System;
using System.Windows.Forms;

namespace EvbeBex.ModelClasses
{
	[Serializable]
	public abstract class InfoItem
	{
		public enum InfoItemTypes
		{
			Appointment,
			Contact,
			Todo
		}

		public delegate void ContentHashChangedDelegate();

		protected string itemId;
		protected string createdByUserId;
		protected string lastModifiedByUserId;
		protected DateTime timestamp;
		protected HashObject contentHash;
		protected bool deleted;
		protected bool archived;

		public abstract void BuildContentHash(bool forceSubItemUpdate, User actingUser);
		public abstract bool Deleted
		{
			get;
			set;
		}

		public abstract bool Archived
		{
			get;
			set;
		}

		public string ItemId
		{
			get { return itemId; }
		}

		public DateTime TimeStamp
		{
			get
			{
				return timestamp;
			}
			set
			{
				timestamp = value;
			}
		}

		public HashObject ContentHash
		{
			get
			{
				return contentHash;
			}
		}

		public string CreatedByUserId
		{
			get
			{
				return createdByUserId;
			}
			set
			{
				createdByUserId = value;
			}
		}

		public DateTime CreationDateTime
		{
			get
			{
				try
				{
					// For present-day dates DateTime.Ticks has 18 digits, so the first 18
					// characters of a CreateId value are the creation ticks. An id shorter than 18
					// characters, or one with non-digits there, throws, and the property returns
					// DateTime.MinValue.
					string ticksString = itemId.Substring(0, 18);
					long ticks = Convert.ToInt64(ticksString);
					DateTime creationTime = new DateTime(ticks);
					return creationTime;
				}
				catch (Exception ex)
				{
					Debug.WriteLogLine(ex);
					return DateTime.MinValue;
				}
			}
		}

		public string LastModifiedByUserId
		{
			get
			{
				return lastModifiedByUserId;
			}
			set
			{
				lastModifiedByUserId = value;
			}
		}

		/// <summary>
		/// Static, so it is shared by all item types in the process and only ever grows.
		/// </summary>
		private static int createIndex;

		public static string CreateId()
		{
			// Appending the counter makes ids generated within the same tick value differ, for
			// example tick T gives "T1" then "T2".
			createIndex ++;
			string sortableNumber = "" + DateTime.Now.Ticks + createIndex;
			return sortableNumber;
		}

		/// <summary>
		/// Wraps non-empty values in double quotes for CSV, embedded quotes doubled; null or empty
		/// yields an empty string.
		/// </summary>
		protected static string MaskField(object content)
		{
			try
			{
				if (!string.IsNullOrEmpty("" + content))
				{
					return "\"" + ("" + content).Replace("\"", "\"\"") + "\"";
				}
				return "";
			}
			catch (Exception ex)
			{
				Debug.WriteLogLine(ex);
				return "";
			}
		}
	}
}
