/*
 * Event arguments that hand agenda handlers either a task item or the integer id of an email.
 */
using System;

namespace StandardModules
{
    public class TaskEventArgs : EventArgs
    {
        public BLL.FolderTaskItem Task;

        public TaskEventArgs(BLL.FolderTaskItem task)
            : base()
        {
            Task = task;
        }
    }

    public class MailEventArgs : EventArgs
    {
        public int EmailId;

        public MailEventArgs(int emailId)
            : base()
        {
            EmailId = emailId;
        }
    }
}
