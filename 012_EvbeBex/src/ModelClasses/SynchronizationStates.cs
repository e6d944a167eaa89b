namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Valid Synchronization states.
	/// </summary>
	public enum SynchronizationStates {
		/// <summary>
		/// There is no synchronization task running.
		/// </summary>
		Ready,
		/// <summary>
		/// A synchronization task is checking the sites. Calling Model.Sync will cause no action.
		/// </summary>
		Checking,
		/// <summary>
		/// A synchronization task is writing and/or updating sites. Calling Model.Sync will cause no action.
		/// </summary>
		Syncing
	}

}
