/*
 * Orders folders by ResourceDisplayName, using the culture-sensitive string.CompareTo.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;

    public class FolderComparer : IComparer<Folder>
    {
        public int Compare(Folder x, Folder y)
        {
            return x.ResourceDisplayName.CompareTo(y.ResourceDisplayName);
        }
    }
}
