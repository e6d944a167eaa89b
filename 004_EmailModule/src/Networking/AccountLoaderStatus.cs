/*
 * Holds one account's loading progress as bindable properties for a view. Each property except
 * AccountId stores its value through ViewModelBase.SetProperty, passing its own name as a string.
 * AccountLoader writes the header and body mail counts and the full-server-list flag. It keeps one
 * instance per loader, built from the account's id.
 */
using System;
using StandardModules;

namespace EmailModule.Networking
{
    /// <summary>
    /// Progress comes in three groups, full server list checks, header loading and body loading,
    /// and each has a flag, an index and count pair and a folder name.
    /// </summary>
    public class AccountLoaderStatus : ViewModelBase
    {
        private bool isIdling;
        private bool isCheckingFullServerLists;
        private Int32 checkingFSLFolderIndex;
        private Int32 checkingFSLFolderCount;
        private string checkingFSLFolderName;
        private bool isLoadingHeaders;
        private int loadingHeaderMailIndex;
        private int loadingHeaderMailCount;
        private string loadingHeaderFolderName;
        private bool isLoadingBodies;
        private int loadingBodyMailIndex;
        private int loadingBodyMailCount;
        private string loadingBodyFolderName;

        public AccountLoaderStatus(int accountId)
        {
            // The id is set once here so a view can tell which account the status belongs to.
            this.AccountId = accountId;
        }

        /// <summary>
        /// AccountId is a plain auto-property and does not go through SetProperty, unlike every
        /// other property here.
        /// </summary>
        public int AccountId { get; set; }
        public bool IsIdling { get { return isIdling; } set { SetProperty(ref isIdling, value, "IsIdling"); } }
        public bool IsCheckingFullServerLists
        {
            get
            {
                return isCheckingFullServerLists;
            }
            set
            {
                // Set to true by AccountLoader.CheckFullServer; this class never clears it by
                // itself.
                SetProperty(ref isCheckingFullServerLists, value, "IsCheckingFullServerLists");
            }
        }
        /// <summary>
        /// The name string passed to SetProperty must match the property name exactly, so renaming
        /// a property means renaming the string as well.
        /// </summary>
        public int CheckingFSLFolderIndex { get { return checkingFSLFolderIndex; } set { SetProperty(ref checkingFSLFolderIndex, value, "CheckingFSLFolderIndex"); } }
        public int CheckingFSLFolderCount { get { return checkingFSLFolderCount; } set { SetProperty(ref checkingFSLFolderCount, value, "CheckingFSLFolderCount"); } }
        public string CheckingFSLFolderName { get { return checkingFSLFolderName; } set { SetProperty(ref checkingFSLFolderName, value, "CheckingFSLFolderName"); } }
        public bool IsLoadingHeaders { get { return isLoadingHeaders; } set { SetProperty(ref isLoadingHeaders, value, "IsLoadingHeaders"); } }
        public int LoadingHeaderMailIndex { get { return loadingHeaderMailIndex; } set { SetProperty(ref loadingHeaderMailIndex, value, "LoadingHeaderMailIndex"); } }
        /// <summary>
        /// AccountLoader sets this to its running total of queued header mails, which only grows
        /// until the next StartTimer.
        /// </summary>
        public int LoadingHeaderMailCount { get { return loadingHeaderMailCount; } set { SetProperty(ref loadingHeaderMailCount, value, "LoadingHeaderMailCount"); } }
        public string LoadingHeaderFolderName { get { return loadingHeaderFolderName; } set { SetProperty(ref loadingHeaderFolderName, value, "LoadingHeaderFolderName"); } }
        public bool IsLoadingBodies { get { return isLoadingBodies; } set { SetProperty(ref isLoadingBodies, value, "IsLoadingBodies"); } }
        public int LoadingBodyMailIndex { get { return loadingBodyMailIndex; } set { SetProperty(ref loadingBodyMailIndex, value, "LoadingBodyMailIndex"); } }
        public int LoadingBodyMailCount { get { return loadingBodyMailCount; } set { SetProperty(ref loadingBodyMailCount, value, "LoadingBodyMailCount"); } }
        public string LoadingBodyFolderName { get { return loadingBodyFolderName; } set { SetProperty(ref loadingBodyFolderName, value, "LoadingBodyFolderName"); } }

    }
}
