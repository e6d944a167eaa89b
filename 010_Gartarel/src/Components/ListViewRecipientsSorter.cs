using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using EvbeBex;

namespace Gartarel.Components
{
    /// <summary>
    /// Compares list view items by the text of one column.
    /// </summary>
    public class ListViewRecipientsSorter : IComparer
    {
        /// <summary>
        /// This property holds the subitem number to sort.
        /// </summary>
        private int ColumnToSort = 0;

        /// <summary>
        /// This property holds the sort order. By default it is "SortOrder.None".
        /// </summary>
        private SortOrder OrderOfSort = SortOrder.None;

        /// <summary>
        /// This property specifies how string values are compared.
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// This is the class constructor.
        /// </summary>
        public ListViewRecipientsSorter()
        {
            // By default, the first column is sorted.
            ColumnToSort = 0;

            // Initialize the CaseInsensitiveComparer object.
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// This method compares the two given object based on the specified column.
        /// </summary>
      /// <returns>Returns a int value indicating which object was greater.</returns>
        public int Compare(object x, object y)
        {
            // Any failure, for example a row with fewer subitems than the sort column, is logged
            // and treated as x greater than y.
            try
            {
                int CompareResult;
                ListViewItem item1, item2;

                // Casting Object to ListViewItem
                item1 = (ListViewItem)x;
                item2 = (ListViewItem)y;

                // Compare the two items
                CompareResult = ObjectCompare.Compare(item1.SubItems[ColumnToSort].Text, item2.SubItems[ColumnToSort].Text);

                // Apply the sort order
                if (OrderOfSort == SortOrder.Ascending)
                   return CompareResult;
                else if (OrderOfSort == SortOrder.Descending)
                   return (-CompareResult);
                
                // With SortOrder.None every pair compares equal, leaving the order to the sort
                // algorithm.
                return 0;
            }
            catch (Exception e)
            {
                EvbeBex.Debug.WriteLogLine(e);
                return 1;
            }
          }
        #region "Properties"

      /// <summary>
      /// This property holds the subitem number to sort.
      /// </summary>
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

      /// <summary>
      /// This property holds the sort order. By default it is "SortOrder.None".
      /// </summary>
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
