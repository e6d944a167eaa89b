namespace BLL
{
    /// <summary>
    /// Kinds of folders and of the items they hold; stored as its integer value
    /// (CustomField.FolderItemType, Category.FolderType: 1 is a contact category).
    /// The callers name one kind in several ways (Contact, ContactFolder, Contacts): each name of
    /// a kind is the same value, so every caller meets the others.
    /// </summary>
    public enum FolderTypes
    {
        Appointment = 0,
        Contact = 1,
        Task = 2,
        Note = 3,
        General = 4,
        AppointmentFolder = Appointment,
        ContactFolder = Contact,
        TaskFolder = Task,
        NoteFolder = Note,
        Appointments = Appointment,
        Contacts = Contact,
        GLOBAL_CONTACTS = 11
    }

    /// <summary>
    /// Priority of a task, stored as its integer value in FolderTaskItem.Priority.
    /// </summary>
    public enum TaskItemPriority
    {
        Low = 0,
        Normal = 1,
        High = 2
    }

    /// <summary>
    /// Items that the list comparers match by id and compare by content.
    /// </summary>
    public interface IIdentifying
    {
        System.Guid Id { get; set; }
        bool IsEqual(IIdentifying other);
    }
}
