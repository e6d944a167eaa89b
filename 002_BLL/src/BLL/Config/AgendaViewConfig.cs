/*
 * Plain configuration records for the agenda's columns. A common base holds the name, color,
 * shortcut and minimized state. Folder-based columns list folder Guids, an appointment variant
 * adds a range of days, and a mail variant is tied to one account and uses integer folder ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BLL.Config
{
    /// <summary>
    /// The KnownType list lets instances of the three derived types sit in a list typed as the base
    /// class and still round-trip.
    /// </summary>
    [Serializable()]
    // UserLocalConfig keeps the agenda's columns in one list of this type and saves it with a DataContractSerializer.
    [KnownType(typeof(AgendaFolderItemConfig)), KnownType(typeof(AgendaApptViewConfig)), KnownType(typeof(AgendaMailViewConfig))]
    public class AgendaViewConfig
    {
        public string Name { get; set; }
        public string Color { get; set; }
        public string ShortCut { get; set; }
        public bool IsMinimized { get; set; }
    }

    [Serializable()]
    public class AgendaFolderItemConfig : AgendaViewConfig
    {
        public AgendaFolderItemConfig() : base()
        {
            // The list starts empty for instances built with new.
            FolderIds = new List<Guid>();
        }

        public List<Guid> FolderIds { get; set; }
    }

    [Serializable()]
    public class AgendaApptViewConfig : AgendaFolderItemConfig
    {
        public int ShowNextDays { get; set; }
    }

    [Serializable()]
    public class AgendaMailViewConfig : AgendaViewConfig
    {
        public AgendaMailViewConfig() : base()
        {
            // Mail folders are identified by integers within AccountId, unlike the Guid folder ids
            // of the other column types.
            FolderIds = new List<int>();
           
        }

        public int AccountId { get; set; }
        public List<int> FolderIds { get; set; }
        public bool ShowReadMails { get; set; }

    }

   
}
