/*
 * Holds a folder's path, id and store reference as public fields; ToString returns the path, so
 * string displays show it.
 */
using System;

#pragma warning disable 1591

namespace BLL
{
	public class OutlookFolder
	{
		public String Path;
		public String FolderId;
		public Object StoreId;

		public OutlookFolder(String path, String folderId, Object storeId)
		{
			this.Path = path;
			this.FolderId = folderId;
			this.StoreId = storeId;
		}

		public override string ToString()
		{
			return Path;
		}
	}
}
