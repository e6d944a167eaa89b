/*
 * A ModelContent that also records the last archiving time. ClearCollections drops users and both
 * category collections but leaves customContactFields as it is.
 */
using System;

namespace EvbeBex.ModelClasses
{
	[Serializable()]
	public class ArchiveCollection : ModelContent
	{
		public DateTime lastArchiving;

		internal void ClearCollections()
		{
			this.users = null;
			this.customAppointmentCategories = null;
			this.customContactCategories = null;
		}

		public override string ToString()
		{
			return "Archive, lastArchiving = " + this.lastArchiving;
		}
	}
}
