using System;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// A named group of users; folder rights can be given to a group (GroupRight).
    /// </summary>
    public class Group : SyncronizableItem
    {
        private string name;
        private string desiredUserIds;

        public Group()
        {
        }

        public string Name
        {
            get { return name; }
            set { SetPropertyValue("Name", ref name, Truncate400(value)); }
        }

        /// <summary>
        /// The OIDs of the group's users, each followed by ";" (column DesiredUserIds).
        /// </summary>
        public string DesiredUserIds
        {
            get { return desiredUserIds; }
            set { desiredUserIds = value; }
        }

        /// <summary>
        /// Builds DesiredUserIds from the store's user-to-group links.
        /// </summary>
        public string GetDesiredUserIds()
        {
            return string.Concat(App.Instance.GetUsers2Groups().Where(u2g => u2g.Item2 == OID).Select(u2g => u2g.Item1 + ";"));
        }

        public override void SetDesiredReferences()
        {
        }

        public override string ToMimeString(string mimeType)
        {
            throw new Exception("ToMimeString not implemented for specified ContentType.");
        }

        public override void Reload(SyncronizableItem reloadedItem)
        {
            var reloadedGroup = (Group)reloadedItem;
            try
            {
                BeginLoad();
                Name = reloadedGroup.Name;
                DesiredUserIds = reloadedGroup.DesiredUserIds;
            }
            finally
            {
                EndLoad();
                LastModified = reloadedGroup.LastModified;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
