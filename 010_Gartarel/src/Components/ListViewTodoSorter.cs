using System;
using System.Collections;
using System.Windows.Forms;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
	/// <summary>
	/// Summary description for ListViewSorter.
	/// </summary>
	public class ListViewTodoSorter : IComparer
	{
		#region Fields and Constructor
		/// <summary>
		/// Index into SubItems; a value beyond the columns of an item makes Compare throw, since
		/// this sorter has no catch.
		/// </summary>
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;

		public ListViewTodoSorter()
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
			int compareResult;

			ListViewItem listviewX, listviewY;
      
			// Cast the objects to be compared to ListViewItem objects
			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;

			// Tags muessen gesetzt sein, vorher geht gar nichts
			Todo todoX = listviewX.Tag as Todo;
			Todo todoY = listviewY.Tag as Todo;

			// Calculate correct return value based on object comparison
			if (todoX == null || todoY == null) 
			{
				compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, 
					listviewY.SubItems[ColumnToSort].Text);					
			} 
			else if (this.ColumnToSort == 0) // Titel immer normal
			{
				compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, 
					listviewY.SubItems[ColumnToSort].Text);
			}
			else if (this.ColumnToSort == 1) // Priorität ist int
			{
				// Compares numerically so that for example 10 sorts after 9, which text comparison
				// would not do.
				compareResult = todoX.Priority.CompareTo(todoY.Priority);
			} 
			else if (this.ColumnToSort == 2) // Deadline
			{
				DateTime dateX = todoX.Deadline;
				DateTime dateY = todoY.Deadline;
				// Compares the DateTime values rather than the displayed text, so the order is
				// independent of the date format.
				compareResult = (dateX.CompareTo(dateY));
			} 
			else if (this.ColumnToSort == 4) // Done - auch string
			{
				compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, 
					listviewY.SubItems[ColumnToSort].Text);					
			} 
			else 
			{
				compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, 
					listviewY.SubItems[ColumnToSort].Text);					
			}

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
