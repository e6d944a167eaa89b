using System;
using System.Collections;
using System.Windows.Forms;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
	/// <summary>
	/// Summary description for ListViewSorter.
	/// </summary>
	public class ListViewContactSorter : IComparer
	{
		#region Fields and Constructor
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;

		public ListViewContactSorter()
		{
			ColumnToSort = 0;
			OrderOfSort = SortOrder.None;
			ObjectCompare = new CaseInsensitiveComparer();
		}
		#endregion

		// Implemented using the IComparer interface.
		#region Compare
		public int Compare(object x, object y)
		{
			try
			{
				int compareResult;

				ListViewItem listviewX, listviewY;
      
				// Cast the objects to be compared to ListViewItem objects
				listviewX = (ListViewItem)x;
				listviewY = (ListViewItem)y;

				// Erster Versuch alles normal sortieren:

				// Calculate correct return value based on object comparison
					compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, 
															listviewY.SubItems[ColumnToSort].Text);					

				// Calculate correct return value based on object comparison
				if (OrderOfSort == SortOrder.Ascending)
				{
					// Ascending sort is selected, return normal result of compare operation
					return compareResult;
				}
				else if (OrderOfSort == SortOrder.Descending)
				{
					// Descending sort is selected, return negative result of compare operation
					return (-compareResult);
				}
				else
				{
					// Return '0' to indicate that they are equal
					return 0;
				}
			} 
			catch (Exception e)
			{
				// Returning 1 for any pair that fails makes the comparison inconsistent, so the
				// resulting order of such items is not defined.
				Debug.WriteLogLine(e);
				return 1;
			}
		}
		#endregion

		#region Properties
		public int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}
			get
			{
				return ColumnToSort;
			}
		}

		public SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}
		#endregion
	}
}
