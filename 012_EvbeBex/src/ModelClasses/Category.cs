/*
 * A named category with a color, an optional image, an indentation and a sort order.
 * BuildContentHash concatenates these fields and the archived and deleted flags into one string
 * and stores its MD5 digest as the content hash. It then stamps the time and the acting user as
 * last modifier. Categories sort by Name.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace EvbeBex.ModelClasses
{
	[Serializable()]
	public class Category : InfoItem, IComparable
	{
		public string name;
		public Color color;
		public Image image;
		public int indentation;
		private int order;

		public Category(string itemId, string name, Color color, Image image, int indentation)
		{
			this.contentHash = new HashObject();
			this.itemId = itemId;
			this.name = name;
			this.color = color;
			this.image = image;
			this.indentation = indentation;
			// -1 marks an order that this shorter constructor did not set.
			this.order = -1;
		}

		public Category(string itemId, string name, Color color, Image image, int indentation, int order)
		{
			this.contentHash = new HashObject();
			this.itemId = itemId;
			this.name = name;
			this.color = color;
			this.image = image;
			this.indentation = indentation;
			this.order = order;
		}

		private void BuildContentHash(User actingUser)
		{
			BuildContentHash(false, actingUser);
		}

		public override void BuildContentHash(bool forceSubItemUpdate, User actingUser)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(archived);
			sb.Append(color);
			sb.Append(deleted);
			if (image != null)
			{
				// Only the image's hash code enters the content hash, not its pixels. A null image
				// adds nothing.
				sb.Append(image.GetHashCode());
			}
			sb.Append(indentation);
			sb.Append(name);
			sb.Append(order);

			// The digest depends on the append order above and on the string forms of Color and
			// bool. Changing either changes the hash of every category. Both constructors create
			// contentHash, which this line requires.
			contentHash.array = Utilities.MD5Hasher.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
			// Set on every call, even when the resulting hash equals the previous one.
			timestamp = DateTime.Now;
			if (actingUser != null)
				this.lastModifiedByUserId = actingUser.ItemId;
		}

		public override bool Deleted
		{
			get
			{
				return deleted;
			}
			set
			{
				deleted = value;
			}
		}

		public override bool Archived
		{
			get
			{
				return archived;
			}
			set
			{
				archived = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				this.name = value;
			}
		}

		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// The public field can be set to a negative value directly. The getter reports such values
		/// as 0, and the setter ignores negative input and keeps the previous value.
		/// </summary>
		public int Indentation
		{
			get
			{
				if (indentation >= 0)
				{
					return indentation;
				}
				return 0;
			}
			set
			{
				if (value >= 0)
				{
					indentation = value;
				}
			}
		}

		public int Order
		{
			get
			{
				return order;
			}
			set
			{
				this.order = value;
			}
		}

		#region ::: Implementation of IComparable :::

		/// <summary>
		/// Casts without checking, so a null or non-Category argument throws, and so does a null
		/// Name on this instance.
		/// </summary>
		public int CompareTo(object obj)
		{
			Category compareCat = (Category)obj;
			return this.Name.CompareTo(compareCat.Name);
		}
		#endregion

	}
}
