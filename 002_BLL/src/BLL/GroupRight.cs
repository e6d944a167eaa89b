/*
 * Holds one group's rights on one folder, both as an object reference and as a stored id. The id
 * is what XML serialization keeps, and SetDesiredReferences turns it back into the Group and
 * Folder objects through App.Instance.
 */
using System;
using System.Xml.Serialization;

namespace BLL
{
    /// <summary>
    /// Access rights of one group on one folder; references are resolved from stored ids after load.
    /// </summary>
    public class GroupRight : FolderRight
    {
        private Group group;
        private Guid desiredGroupId;

        public GroupRight()
        {
        }

        [XmlIgnore]
        public Group Group
        {
            get { return group; }
            set
            {
                // Assigning a group also rewrites the stored id, so id and reference stay in step.
                // Assigning null stores Guid.Empty.
                if (value == group) return;
                group = value;
                desiredGroupId = (group == null) ? Guid.Empty : group.OID;
            }
        }

        public Guid DesiredGroupId
        {
            get { return desiredGroupId; }
            // Setting the id leaves Group as it is until SetDesiredReferences runs.
            set { desiredGroupId = value; }
        }

        public override void SetDesiredReferences()
        {
            // If the lookup finds nothing while Group is already null, the setter returns early
            // and the stored id survives. If Group was set, the id becomes Guid.Empty.
            Group = App.Instance.GetGroupById(DesiredGroupId);
            Folder = App.Instance.GetFolderById(DesiredFolderId);
        }

        public override string ToString()
        {
            return String.Format("Group: {0}, Folder: {1}",
                                 (Group != null) ? Group.Name : DesiredGroupId.ToString(),
                                 (Folder != null) ? Folder.Name : DesiredFolderId.ToString());
        }

        public override void Reload(SyncronizableItem changedItem)
        {
            // The cast throws before BeginLoad if changedItem is not a GroupRight.
            var changedGroupRight = (GroupRight)changedItem;
            try
            {
                BeginLoad();
                this.Read = changedGroupRight.Read;
                this.Remove = changedGroupRight.Remove;
                this.Write = changedGroupRight.Write;
                this.Create = changedGroupRight.Create;
            }
            finally
            {
                EndLoad();
                // LastModified is copied after EndLoad, even when one of the copies above threw.
                LastModified = changedGroupRight.LastModified;
            }
        }
    }
}
