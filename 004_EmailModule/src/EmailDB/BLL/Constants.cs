using BLL;

namespace EmailModule.EmailDB.BLL
{
	class Constants
	{
		// only used for retrieving a message list of all accounts, etc.
		internal const int AllAccountsId = -1111;
		// used only for retrieving the root folder of mails that were imported using the ImportExportWizard
		internal const int ImportedAccountId = 9999;
		internal static MailAccount DummyAccount
		{
			get { return new MailAccount { AccountId = AllAccountsId }; }
        }

		internal static string ProgramName
		{
			get
			{
				switch (global::BLL.Management.Info.Instance.ProductVariant)
				{
					case global::BLL.Management.ProductVariantDefs.Free:
						return "Gartarel Free Edition";
					case global::BLL.Management.ProductVariantDefs.Plugin:
					case global::BLL.Management.ProductVariantDefs.NotConnectedPlugin:
						return "Gartarel Standard";
					case global::BLL.Management.ProductVariantDefs.Professional:
					case global::BLL.Management.ProductVariantDefs.TrialProfessional:
						return "Gartarel Professional";
				}
				return "Gartarel";
			}
        }

		/// <summary>
		/// Result-size limits for message lists and folder queries.
		/// </summary>
		internal const int TopSelectList = 500;
		internal const int TopSelectFolders = 300;

		/// <summary>
		/// Negative ids mark virtual folders that have no stored folder row.
		/// </summary>
		internal const int vRootFolderId = -100;
		internal const int vUnreadFolderId = -99;
        internal const int vInboxFolderId = -98;
	}
}
