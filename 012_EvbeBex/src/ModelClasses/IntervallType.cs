namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Existing values depend on the order of the members; append new ones at the end.
	/// </summary>
	public enum IntervallType {NDays, NMonths, NYears, SomeWeekdays,
		// The older screens' names for the same stored values, by position (their lists read days, months, years).
		Days = NDays, Weeks = NMonths, Months = NYears, Weekday = SomeWeekdays}
}
