/*
 * Raises collection-change notifications so that each subscriber runs on the thread it needs. The
 * class declares its own CollectionChanged event, and OnCollectionChanged walks that event's
 * handlers one at a time. When a handler's target is a DispatcherObject owned by another thread,
 * the call is sent through that object's Dispatcher at DataBind priority. Any other handler is
 * called directly on the thread that changed the collection.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Gartarel.StandardModules.Agenda.Utils
{
    public class ObservableCollectionTS<T> : ObservableCollection<T>
    {
        /// <summary>
        /// This override has its own storage, separate from the base class event, and
        /// OnCollectionChanged reads only this one.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        public ObservableCollectionTS(): base()
        {
            
        }
        public ObservableCollectionTS(IEnumerable<T> collection)
            : base(collection)
        {

        }
        public ObservableCollectionTS(List<T> collection)
            : base(collection)
        { }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // BlockReentrancy marks a notification as in progress until the using block ends.
            using (BlockReentrancy())
            {
                if (this.CollectionChanged != null)
                {
                    foreach (NotifyCollectionChangedEventHandler item in this.CollectionChanged.GetInvocationList())
                    {
                        // Static handlers, and handlers whose target is not a DispatcherObject,
                        // get null or a failed cast here and take the direct-call branch.
                        DispatcherObject dispObj = item.Target as DispatcherObject;
                        if (dispObj != null && !dispObj.CheckAccess())
                            dispObj.Dispatcher.Invoke(DispatcherPriority.DataBind, item, this, e);
                        else
                            item(this, e);
                    }
                }
            }

        }

    }
}
