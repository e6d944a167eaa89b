/*
 * Sorts two collections into items only in the old one (deleted), only in the new one (new), and
 * in both. The caller builds a comparer from the old and new collections and then reads its lists.
 * ListComparer<T> matches items by their default equality. ListComparerById matches by OID and
 * ListComparerByIdentifying matches by Id; both keep each matched pair as a ComparedObjects and
 * can filter those pairs to the ones whose two sides differ. The constructor fills every list, so
 * the results are fixed when construction finishes. Each input is enumerated more than once, so a
 * lazily produced sequence is evaluated again on each pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Utilities
{
    public class ListComparer<T>
    {
        public List<T> NewItems { get; set; }
        public List<T> DeletedItems { get; set; }
        List<T> OtherItems { get; set; }

        public ListComparer(IEnumerable<T> oldList, IEnumerable<T> newList)
        {
            Compare(oldList, newList);
        }

        void Compare(IEnumerable<T> oldList, IEnumerable<T> newList)
        {
            NewItems = new List<T>();
            DeletedItems = new List<T>();
            OtherItems = new List<T>();

            // The hash sets are built only for membership tests. The loops below still walk the
            // original sequences, so an item that appears twice in oldList and is missing from
            // newList is added to DeletedItems twice.
            HashSet<T> set1 = new HashSet<T>(oldList);
            HashSet<T> set2 = new HashSet<T>(newList);

            foreach (T item1 in oldList)
            {
                // This tests membership against the other list's set, not against this list. For
                // example, old {1,2} and new {2,3} give Deleted {2→no: 1}, that is Deleted {1},
                // Other {2} and New {3}.
                if (set2.Contains(item1))
                {
                    OtherItems.Add(item1);
                }
                else
                {
                    DeletedItems.Add(item1);
                }
            }

            foreach (T item2 in newList)
            {
                if (!set1.Contains(item2))
                {
                    NewItems.Add(item2);
                }
            }
        }
    }

    public class ComparedObjects
    {
        public object StoreObject { get; set; }
        public object ModifiedTempObject { get; set; }
    }

    /// <summary>
    /// The old item is stored as StoreObject and the matching new item as ModifiedTempObject. This
    /// lets a caller tell whether a record that exists on both sides was edited.
    /// </summary>
    public class ListComparerById<T> where T : SyncronizableItem
    {
        public List<T> NewItems { get; set; }
        public List<T> DeletedItems { get; set; }
        public List<ComparedObjects> ItemsInBoth { get; set; }

        public ListComparerById(IEnumerable<T> oldList, IEnumerable<T> newList)
        {
            Compare(oldList, newList);
        }

        void Compare(IEnumerable<T> oldList, IEnumerable<T> newList)
        {
            NewItems = new List<T>();
            DeletedItems = new List<T>();
            ItemsInBoth = new List<ComparedObjects>();

            // ToDictionary throws when two items in the same list share an OID, so each input must
            // have unique OIDs.
            var set1 = oldList.Select(t => new { oid = t.OID, t }).ToDictionary(t => t.oid, t => t);
            var set2 = newList.Select(t => new { oid = t.OID, t }).ToDictionary(t => t.oid, t => t);

            foreach (T item1 in oldList)
            {
                if (set2.ContainsKey(item1.OID))
                {
                    // ItemsInBoth follows the order of oldList. The new-side partner is found
                    // through its OID, so it can sit anywhere in newList.
                    ItemsInBoth.Add(new ComparedObjects { StoreObject = item1, ModifiedTempObject = set2[item1.OID].t });
                }
                else
                {
                    DeletedItems.Add(item1);
                }
            }

            foreach (T item2 in newList)
            {
                if (!set1.ContainsKey(item2.OID))
                {
                    NewItems.Add(item2);
                }
            }
        }
         
        /// <summary>
        /// A pair counts as changed when the two items are not equal by SyncronizableItem.Equals.
        /// The result is therefore only as fine as that Equals override, and with only reference
        /// equality every pair would be reported.
        /// </summary>
        public IEnumerable<ComparedObjects> GetChangedItemsAsComparedObjects()
        {
            List<ComparedObjects> itemsAsOutput = new List<ComparedObjects>();
            foreach (ComparedObjects pair in ItemsInBoth)
            {
                SyncronizableItem storeItem = (SyncronizableItem)pair.StoreObject;
                SyncronizableItem modifiedTempItem = (SyncronizableItem)pair.ModifiedTempObject;
                if (!modifiedTempItem.Equals(storeItem))
                {
                    itemsAsOutput.Add(pair); 
                }                
            }
            return itemsAsOutput;
        }
    }

    public class ListComparerByIdentifying<T> where T : IIdentifying
    {
        public List<T> NewItems { get; set; }
        public List<T> DeletedItems { get; set; }
        public List<ComparedObjects> ItemsInBoth { get; set; }

        public ListComparerByIdentifying(IEnumerable<T> oldList, IEnumerable<T> newList)
        {
            Compare(oldList, newList);
        }

        void Compare(IEnumerable<T> oldList, IEnumerable<T> newList)
        {
            NewItems = new List<T>();
            DeletedItems = new List<T>();
            ItemsInBoth = new List<ComparedObjects>();

            foreach (T itemOld in oldList)
            {
                // Each old item scans the whole newList, so the cost grows with the product of the
                // two lengths. If Ids repeat, only the first match is used.
                T itemNew = newList.Where(i => i.Id == itemOld.Id).FirstOrDefault();

                if (itemNew != null)
                {
                    ItemsInBoth.Add(new ComparedObjects { StoreObject = itemOld, ModifiedTempObject = itemNew });
                }
                else
                {
                    DeletedItems.Add(itemOld);
                }
            }

            foreach (T itemNew in newList)
            {
                // This is a separate scan, so with repeated Ids an item can be counted as "in
                // both" here while a different duplicate is paired in the first loop.
                T itemOld = oldList.Where(i => i.Id == itemNew.Id).FirstOrDefault();

                if (itemOld == null)
                {
                    NewItems.Add(itemNew);
                }
            }
        }

        public IEnumerable<ComparedObjects> GetChangedItemsAsComparedObjects()
        {
            List<ComparedObjects> itemsAsOutput = new List<ComparedObjects>();
            foreach (ComparedObjects pair in ItemsInBoth)
            {
                IIdentifying storeItem = (IIdentifying)pair.StoreObject;
                IIdentifying modifiedTempItem = (IIdentifying)pair.ModifiedTempObject;
                
                // Changes are judged by IIdentifying.IsEqual, called on the new item with the
                // stored item as its argument.
                if (!modifiedTempItem.IsEqual(storeItem))
                {
                    itemsAsOutput.Add(pair);
                }
            }
            return itemsAsOutput;
        }
    }   
}
