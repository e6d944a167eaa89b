/*
 * Declares four serializable comparison kinds, from containment to less-than ordering.
 */
using System;

namespace EvbeBex.ModelClasses {
	[Serializable]
	public enum ComparisionTypes {Contains, IsEqual, GreaterThan, LessThan};

}
