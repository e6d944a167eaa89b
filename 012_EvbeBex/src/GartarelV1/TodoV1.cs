/*
 * Holds a to-do entry's state, adding a completion flag, an integer priority and a due date to
 * Entry, each behind a plain get/set property with no validation.
 */
namespace EvbeBex.GartarelV1
{
	/// <summary>
	/// Summary description for TodoV1.
	/// </summary>
	public class TodoV1 : Entry
	{
		public TodoV1()
		{
		}
		#region Private Datamembers
		int _priority;
		bool _done;
		System.DateTime _todoUntil;
		#endregion

		#region Properties
		public bool Done
		{
			get { return _done; }
			set { _done = value; }
		}
		public int Priority
		{
			get {return _priority;}
			set {_priority = value; }
		}
		public System.DateTime TodoUntil
		{
			get {return _todoUntil;}
			set {_todoUntil = value;}
		}
		#endregion
	
	}
}
