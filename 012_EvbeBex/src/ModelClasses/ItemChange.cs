/*
 * Pairs an item with the local time at which this change object was constructed.
 */
using System;

namespace EvbeBex.ModelClasses
{
	public class ItemChange
	{
		public DateTime changeReceived;
		public InfoItem item;

		public ItemChange(InfoItem item)
		{
			this.item = item;
			this.changeReceived = DateTime.Now;
		}
	}
}
