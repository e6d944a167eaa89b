using System;

namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Delegate used to be notified when the model changes.
	/// </summary>
	public delegate void ModelChangedDelegate();
}
