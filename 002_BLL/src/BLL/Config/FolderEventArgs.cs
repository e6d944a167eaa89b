/*
 * Carries identifiers for folder and user events: folder events hold an OID string and the
 * folder's Type, given directly or resolved from a type name, while user events hold only an OID
 * string.
 */
using System;
namespace BLL.Config
{
    //为文件夹事件，传递文件夹的OID、文件夹类型
    public class FolderEventArgs : EventArgs
    {
        public string oidString;
        public Type folderType;
        public FolderEventArgs(string oidString, Type folderType)
        {
            this.oidString = oidString;
            this.folderType = folderType;
        }
        public FolderEventArgs(string oidString, string folderTypeName)
        {
            // Only these four exact, case-sensitive names resolve; any other name, such as
            // "taskfolder", leaves folderType null.
            if (folderTypeName == "TaskFolder")
                folderType = typeof(TaskFolder);
            else if (folderTypeName == "ContactFolder")
                folderType = typeof(ContactFolder);
            else if (folderTypeName == "NoteFolder")
                folderType = typeof(NoteFolder);
            else if (folderTypeName == "ApptFolder")
                folderType = typeof(ApptFolder);
            this.oidString = oidString;
        }
    }
    //为用户事件，传递用户的OID
    public class UserEventArgs : EventArgs
    {
        public string oidString;
        public UserEventArgs(string oidString)
        {
            this.oidString = oidString;
        }
    }
}
