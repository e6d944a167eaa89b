namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Stored as an integer, so reordering the members changes how existing values are read.
	/// </summary>
	public enum TodoClassification { TodoUrgent, TodoNormal, TodoDone,
		// The older screens' names for the same stored values (the task map's open, private and finished lists).
		Active = TodoUrgent, Secret = TodoNormal, Done = TodoDone };

}
