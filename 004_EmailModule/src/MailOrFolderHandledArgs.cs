/*
 * Event data for a running count against a total for one account. The constructor sets all three
 * values, and the public setters let handlers change them afterwards.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using DevExpress.XtraEditors;
using StandardModules;

using Rebex.Net;

using EmailModule.EmailDB.BLL;

namespace EmailModule
{
    public class MailOrFolderHandledArgs : EventArgs
    {
        public int Total { get; set; }
        public int Current { get; set; }
        public int AccountId { get; set; }
        public MailOrFolderHandledArgs(int total, int current, int accountId)
        {
            this.Total = total;
            this.Current = current;
            this.AccountId = accountId;
        }
    }
}
