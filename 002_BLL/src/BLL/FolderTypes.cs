namespace BLL
{
    /// <summary>
    /// Kinds of folders and of the items they hold; stored as its integer value
    /// (CustomField.FolderItemType, Category.FolderType: 1 is a contact category).
    /// </summary>
    public enum FolderTypes
    {
        Appointment = 0,
        Contact = 1,
        Task = 2,
        Note = 3,
        General = 4,
        AppointmentFolder = 5,
        ContactFolder = 6,
        TaskFolder = 7,
        NoteFolder = 8,
        Appointments = 9,
        Contacts = 10,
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
