using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Decides which todo items are shown.
	/// </summary>
	public class TodoViewFilter  {

		// criteria for accepted priority
		public int minPriority = 0;
		/// <summary>
		/// Both bounds are inclusive, so a priority of exactly 0 or 10 is still shown.
		/// </summary>
		public int maxPriority = 10;
		// criteria for accepted date
		public DateTime todoUntil = DateTime.Now.AddDays(7);
		// filter only visible calendars
		public List<string> calCategoryIds = null;

		/// <summary>
		/// An item passes only if its priority, deadline and category all match; a null category
		/// list accepts every category.
		/// </summary>
		internal bool Match(Todo todo) {
			try {
				// check if this is a todo item of the right priority class
				if (todo.Priority < this.minPriority || todo.Priority > this.maxPriority) {
					return false;
				}

				// check if this is a todo item on the right day
				if (todo.Deadline > this.todoUntil) {
					return false;
				}
				// check if the item has a category to the visible categories for this element
				if (this.calCategoryIds != null) {
					if (!this.calCategoryIds.Contains(todo.CategoryId)) {
						return false;
					}
				}
				return true;
			} catch (Exception ex) {
				Debug.WriteLogLine(ex);
				return true;
			}
		}

	}


}
