/*
 * Parameterless delegate types for note print and note edit notifications.
 */
namespace UIControls
{
    public delegate void NotePrintEventHandler();

    public delegate void NoteEditEventHandler();
}
