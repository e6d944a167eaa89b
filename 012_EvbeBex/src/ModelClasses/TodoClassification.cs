namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Stored as an integer, so reordering the members changes how existing values are read.
	/// </summary>
	public enum TodoClassification { TodoUrgent, TodoNormal, TodoDone };

}
