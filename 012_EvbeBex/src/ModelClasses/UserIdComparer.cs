using System;
using System.Collections;
using System.Collections.Generic;


namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Compares dictionary entries holding users by the item id of the user.
	/// </summary>
	public class UserIdComparer: IComparer {

		public UserIdComparer() {
		}
		  
		// Implement the IComparer interface. 
		public int Compare(Object x, Object y) {
			// Both arguments must be DictionaryEntry values whose Value is a User; anything else
			// throws InvalidCastException instead of being ordered.
			DictionaryEntry kvx = (DictionaryEntry)x;
			User userX = (User)kvx.Value;
			User userY = (User)((DictionaryEntry)y).Value;
			return userX.ItemId.CompareTo(userY.ItemId);
		}
	}
}
