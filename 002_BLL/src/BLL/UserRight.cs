/*
 * UserRight ties a User to a folder right, keeping the user both as an object and as DesiredUserId
 * so the link can be restored from the id. SetDesiredReferences resolves user and folder through
 * App.Instance, Reload copies the four permission flags from another right, and Fields builds
 * DevExpress filter operands by property name.
 */
using System;
using System.Xml.Serialization;
using EWSoftware.PDI.Objects;
using DevExpress.Data.Filtering;

namespace BLL
{
    public class UserRight : FolderRight
    {
        public UserRight()
        {}

        private User user;
        [XmlIgnore()]
        public User User
        {
            get { return user; }
            set { if (value == user) return;
                  user = value;
                  // Keeping the id in step means the right still carries the user when User is
                  // skipped by XmlSerializer; clearing User sets the id to Guid.Empty.
                  desiredUserId = ((user == null) ? Guid.Empty : user.OID);
            }
        }

        private Guid desiredUserId;
        public Guid DesiredUserId
        {
            get { return desiredUserId; }
            // Setting the id alone leaves User unchanged until SetDesiredReferences runs.
            set { desiredUserId = value; }
        }

        public override void SetDesiredReferences()
        {
            // When the lookup yields a different user, the User setter rewrites DesiredUserId from
            // it; a null result that replaces a set user resets the id to Guid.Empty.
            User = App.Instance.GetUserById(DesiredUserId);
            Folder = App.Instance.GetFolderById(DesiredFolderId);
        }

        public override string ToString()
        {
            // Unresolved references fall back to the stored ids.
            string txt = String.Format("User: {0}, Folder: {1}", 
                                        (User != null) ? User.FullName : DesiredUserId.ToString(), 
                                        (Folder != null) ? Folder.Name : DesiredFolderId.ToString());
            return txt;
        }

        public override void Reload(SyncronizableItem changedUserRightItem)
        {
            // Only Read, Remove, Write and Create are copied; User and Folder stay as they are.
            var changedUserRight = (UserRight)changedUserRightItem;

            try
            {
                BeginLoad();
                this.Read = changedUserRight.Read;
                this.Remove = changedUserRight.Remove;
                this.Write = changedUserRight.Write;
                this.Create = changedUserRight.Create;
            }
            finally 
            {
                EndLoad();
                LastModified = changedUserRight.LastModified;
            }
        }

        /// <summary>
        /// Fields eines UserRight.
        /// Zu verwenden als Values eines DevExpress SQL Filters der Datasources.
        /// </summary>
        public class Fields
        {
            private Fields() { }
            /// <summary>
            /// Each getter builds a new OperandProperty naming the persisted property.
            /// </summary>
            public static OperandProperty User { get { return new OperandProperty("User"); } }
            public static OperandProperty Folder { get { return new OperandProperty("Folder"); } }
            public static OperandProperty Create { get { return new OperandProperty("Create"); } }
            public static OperandProperty Read { get { return new OperandProperty("Read"); } }
            public static OperandProperty Write { get { return new OperandProperty("Write"); } }
            public static OperandProperty Remove { get { return new OperandProperty("Remove"); } }
        }
    }
}
