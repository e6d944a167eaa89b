using System.Collections.Generic;

namespace BLL.Utilities
{
    /// <summary>
    /// builds a list
    /// </summary>
    public static class ListBuilder
    {
        /// <summary>
        /// produces a list, containing only one item
        /// </summary>
        /// <typeparam name="T">data item which shell be put into the collection</typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        
            public static IEnumerable<T> FromSingleItem<T>(T item)
            {
                // The item is yielded even when it is null, so the sequence always holds exactly
                // one element.
                yield return item;            
            }
    }
}
