using System;
using System.Drawing;
using BLL.Resources;
using BLL.Trace;

namespace BLL.SyncClient
{
    /// <summary>
    /// This class contains a short summary of the type and content
    /// of a SyncronizableItem
    /// </summary>
    public class ItemSummary
    {
        /// <summary>
        /// The Type of the Item
        /// </summary>
        public Type Type;
            
        /// <summary>
        /// A short representation of the content of the item
        /// </summary>
        public string Name;

        public DateTime CreationTime;
        public DateTime ModificationTime;
        
        /// <summary>
        /// True if this item relates to data for the
        /// acting user
        /// </summary>
        public bool ForActingUser;


        public string TypeString
        {
            get
            {
                // Empty if Type is null, which happens when the constructor got an unrecognised
                // type string.
                if (Type == null)
                {
                    return string.Empty;
                }
                return SyncronizableItem.LocalizedName(Type.FullName);
            }
        }

        public string NameString
        {
            get
            {
                    return Name;
            }
        }



        public Guid ItemId;

        public Image TypeIcon
        {
            get
            {

                // Unknown or null types get no icon, so callers must handle a null image.
                if (Type == typeof(FolderApptItem))
                {
                    return Resources.Images.CLOCK_16;
                }
                else if (Type == typeof(FolderTaskItem))
                {
                    return Resources.Images.DOCUMENT_16;
                }
                else if (Type == typeof(FolderNoteItem))
                {
                    return Resources.Images.NOTEPAD_16;
                }
                else if (Type == typeof(FolderContactItem))
                {
                    return Resources.Images.ADMINISTRATOR_16;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// This constructor is for use in Web Services
        /// </remarks>
        /// <param name="type">Type String</param>
        /// <param name="oID">ObjectId String</param>
        /// <param name="name">Name of item</param>
        public ItemSummary(string type, string oID, string name, bool actingUser)
        {
            // Any failure, e.g. a malformed oID in new Guid, is only traced, leaving a half-filled
            // object with an empty ItemId.
            try
            {
                // Type names are matched exactly and case-sensitively; any other string leaves
                // Type null without an error.
                if (type == "FolderApptItem")
                {
                    Type = typeof(FolderApptItem);
                }
                else if (type == "FolderTaskItem")
                {
                    Type = typeof(FolderTaskItem);

                }
                else if (type == "FolderNoteItem")
                {
                    Type = typeof(FolderNoteItem);

                }
                else if (type == "FolderContactItem")
                {
                    Type = typeof(FolderContactItem);
                }




                ItemId = new Guid(oID);
                Name = name;
                ForActingUser = actingUser;

            }
			catch (Exception exc)
            {
                Tracer.Instance.WriteLine(exc.ToString(), Tracer.MessageTypes.Error);
			}

        }


        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return (Type + " | " + Name + " | " +
                CreationTime + " | " + ModificationTime);
        }
    }

}
