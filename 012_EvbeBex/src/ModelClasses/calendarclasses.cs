namespace EvbeBex.ModelClasses {
	#region TimeProposals
	#endregion
}
