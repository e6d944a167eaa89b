/*
 * Carries a folder id to an event handler, which sets IsInList to report that the folder is
 * already present.
 */
using System;

namespace UIControls
{
	public class QueryFolderEventArgs : EventArgs
	{
		public Guid FolderId;
		public bool IsInList;

		public QueryFolderEventArgs(Guid folderId, bool isInList)
		{
			this.FolderId = folderId;
			this.IsInList = isInList;
		}
	}
}
