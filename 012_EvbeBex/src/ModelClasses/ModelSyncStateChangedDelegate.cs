using System;

namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Delegate used to be notified when some change in synchronization occurs.
	/// </summary>
	/// <remarks>
	/// ModelSyncStateChangedDelegate makes it simple for clients to update their GUI or take some other action
	/// when synchronization events occur.
	/// </remarks>
	public delegate void ModelSyncStateChangedDelegate();
}
