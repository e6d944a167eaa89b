/*
 * Holds one appointment's layout state in a calendar view: item and occurrence ids, drawn and real
 * rectangles, lane, selection flag and user.
 */
namespace Gartarel.CalendarComponents
{
    using System.Drawing;
    using EvbeBex.ModelClasses;

    public class AppointmentView
	{
        public string itemId;
        public string originalOccurenceId;
        public Rectangle rect = new Rectangle();
        public Rectangle realRect = new Rectangle();
        public int lane;
        public bool selected=false;
        public User user ;
    }

    
}
