/*
 * Names the regions of a calendar control and its two display modes, where Normal shares
 * Detailed's value.
 */
namespace Gartarel.CalendarComponents
{
    public enum CalendarArea
    {
        ColdArea,
        AllDayArea,
        DayPanel,
        CalendarName,
        ColumnHeader,
        LeftArrow,
        RightArrow,
        TimeLine
    }

     public enum CalendarMode
    {
        Detailed, 
        Oververview,
        Normal = Detailed // UserCalendar's name for Detailed
    }
}
