/*
 * Holds the four access flags for one folder, plus the link to that folder. The link is kept both
 * as the Folder object and as its OID. The Folder setter keeps desiredFolderId in step. XmlIgnore
 * keeps the object out of XML, so only the OID is serialized.
 */
using System;
using System.Xml.Serialization;

namespace BLL
{
    /// <summary>
    /// Access rights (create, read, write, remove) on one folder; the folder is resolved from
    /// DesiredFolderId after load. Base of UserRight and GroupRight.
    /// </summary>
    public abstract class FolderRight : SyncronizableItem
    {
        private bool create;
        private bool read;
        private bool write;
        private bool remove;
        private Folder folder;
        private Guid desiredFolderId;

        [XmlIgnore]
        public Folder Folder
        {
            get { return folder; }
            set
            {
                // Assigning the same instance again returns early and leaves desiredFolderId
                // untouched. Assigning null sets it to Guid.Empty.
                if (value == folder) return;
                folder = value;
                desiredFolderId = (folder == null) ? Guid.Empty : folder.OID;
            }
        }

        public Guid DesiredFolderId
        {
            get { return desiredFolderId; }
            // This setter does not touch folder, so the two can disagree until the folder is
            // looked up again.
            set { desiredFolderId = value; }
        }

        public bool Create
        {
            get { return create; }
            set { SetPropertyValue("Create", ref create, value); }
        }

        public bool Read
        {
            get { return read; }
            set { SetPropertyValue("Read", ref read, value); }
        }

        public bool Write
        {
            get { return write; }
            set { SetPropertyValue("Write", ref write, value); }
        }

        public bool Remove
        {
            get { return remove; }
            set { SetPropertyValue("Remove", ref remove, value); }
        }

        public override string ToMimeString(string mimeType)
        {
            throw new Exception("ToMimeString not implemented for specified ContentType.");
        }
    }
}
