/*
 * Carries a loader's status object together with the name of the property that changed, so
 * handlers receive both at once.
 */
using System;

namespace EmailModule.Networking
{
    public class AccountLoaderStatusEventArgs : EventArgs
    {
        public AccountLoaderStatus Status { get; set; }
        public string PropertyName { get; set; }

        public AccountLoaderStatusEventArgs(AccountLoaderStatus status, string propertyName)
        {
            this.Status = status;
            this.PropertyName = propertyName;
        }
        
    }
}
