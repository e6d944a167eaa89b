/*
 * Option enums for printing: contact list layout, which contacts to include, and what gets
 * printed.
 */
namespace Gartarel.Printing
{
    public enum ContactListTypes
    {
        OnlyNames, Compact, Detailed
    }

    public enum Contacts
    {
        MyContacts, AllContacts
    }

    public enum PrintingTypes 
    {
        AppointmentList,
        TodoList,
        ContactList,
        CalendarPages
    }
}
