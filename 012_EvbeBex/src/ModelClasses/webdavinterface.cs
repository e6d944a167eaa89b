/*
 * Declares two callbacks, one without arguments and one passing an error description.
 */
namespace EvbeBex.ModelClasses {
	public delegate void DownloadFinishedDelegate();
	public delegate void DownloadErrorDelegate(string errorDescription);

}
