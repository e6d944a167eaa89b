// Stand-in for DevExpress.Xpo (+ .Metadata): holds only the members this project calls.
// Persistent objects keep their values in memory; a Session knows the objects created in it,
// and an XPCollection is the objects of a type in a session that match a criteria.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class PersistentAttribute : Attribute
    {
        public PersistentAttribute() { }
        public PersistentAttribute(string mapTo) { MapTo = mapTo; }
        public string MapTo { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class NonPersistentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute() { }
        public KeyAttribute(bool autoGenerate) { AutoGenerate = autoGenerate; }
        public bool AutoGenerate { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SizeAttribute : Attribute
    {
        public const int Unlimited = -1;
        public SizeAttribute(int size) { Size = size; }
        public int Size { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute(string name) { Name = name; }
        public AssociationAttribute(string name, Type elementType) { Name = name; ElementType = elementType; }
        public string Name { get; private set; }
        public Type ElementType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AggregatedAttribute : Attribute { }

    /// <summary>The objects created in one unit of work.</summary>
    public class Session
    {
        private readonly List<object> objects = new List<object>();

        /// <summary>True while objects are being loaded into the session.</summary>
        public bool IsObjectsLoading { get; set; }

        internal void Register(object obj)
        {
            if (!objects.Contains(obj)) objects.Add(obj);
        }

        /// <summary>Objects of type T in this session that the criteria (null: all) accepts.</summary>
        public IEnumerable<T> GetObjects<T>(CriteriaOperator criteria)
        {
            foreach (object o in objects.ToArray())
                if (o is T && (ReferenceEquals(criteria, null) || criteria.Fit(o)))
                    yield return (T)o;
        }
    }

    /// <summary>Base of persistent objects: a property bag with change notification.</summary>
    public abstract class PersistentBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, object> collections = new Dictionary<string, object>();

        protected PersistentBase() { }

        protected PersistentBase(Session session)
        {
            Session = session;
            if (session != null) session.Register(this);
        }

        public Session Session { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnSaving() { }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            T old = propertyValueHolder;
            propertyValueHolder = newValue;
            OnChanged(propertyName, old, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue)
        {
            object old;
            values.TryGetValue(propertyName, out old);
            if (Equals(old, newValue)) return false;
            values[propertyName] = newValue;
            OnChanged(propertyName, old, newValue);
            return true;
        }

        protected object GetPropertyValue(string propertyName)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? value : null;
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            object value = GetPropertyValue(propertyName);
            return value is T ? (T)value : default(T);
        }

        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            object c;
            if (!collections.TryGetValue(propertyName, out c))
                collections[propertyName] = c = new XPCollection<T>(Session, false);
            return (XPCollection<T>)c;
        }
    }

    public abstract class XPBaseObject : PersistentBase
    {
        protected XPBaseObject() { }
        protected XPBaseObject(Session session) : base(session) { }
    }

    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject() { }
        protected XPCustomObject(Session session) : base(session) { }
    }

    /// <summary>Persistent object with an auto-numbered integer key.</summary>
    public abstract class XPObject : XPCustomObject
    {
        private static int lastOid;

        /// <summary>
        /// The key comes from one counter shared by every XPObject type and is set as soon as the
        /// object is built, whereas XPO gives a new object its key from the data store when it is
        /// saved.
        /// </summary>
        protected XPObject() { Oid = System.Threading.Interlocked.Increment(ref lastOid); }
        protected XPObject(Session session) : base(session) { Oid = System.Threading.Interlocked.Increment(ref lastOid); }

        [Key(true)]
        public int Oid { get; private set; }
    }

    /// <summary>
    /// A collection of persistent objects. Built with a criteria it is the session's objects of
    /// type T that match it, read when first used; otherwise a plain list (an association).
    /// </summary>
    public class XPCollection<T> : IList<T>, IList
    {
        private readonly Session session;
        private readonly CriteriaOperator criteria;
        private List<T> items;

        public XPCollection(Session session) : this(session, (CriteriaOperator)null) { }

        public XPCollection(Session session, CriteriaOperator theCriteria)
        {
            this.session = session;
            criteria = theCriteria;
        }

        internal XPCollection(Session session, bool load)
        {
            this.session = session;
            if (!load) items = new List<T>();
        }

        public Session Session { get { return session; } }
        public CriteriaOperator Criteria { get { return criteria; } }

        private List<T> Items
        {
            get
            {
                if (items == null)
                    items = session == null ? new List<T>() : new List<T>(session.GetObjects<T>(criteria));
                return items;
            }
        }

        /// <summary>
        /// The next read takes the session's in-memory objects of T that fit the criteria, even for
        /// a collection that began as an association list; XPO reloads from the data store instead.
        /// </summary>
        public void Reload() { items = null; }

        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } set { Items[index] = value; } }
        public bool IsReadOnly { get { return false; } }
        public void Add(T item) { Items.Add(item); }
        public void Clear() { Items.Clear(); }
        public bool Contains(T item) { return Items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public void Insert(int index, T item) { Items.Insert(index, item); }
        public bool Remove(T item) { return Items.Remove(item); }
        public void RemoveAt(int index) { Items.RemoveAt(index); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }

        object IList.this[int index] { get { return Items[index]; } set { Items[index] = (T)value; } }
        bool IList.IsFixedSize { get { return false; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        int IList.Add(object value) { Items.Add((T)value); return Items.Count - 1; }
        bool IList.Contains(object value) { return value is T && Items.Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? Items.IndexOf((T)value) : -1; }
        void IList.Insert(int index, object value) { Items.Insert(index, (T)value); }
        void IList.Remove(object value) { if (value is T) Items.Remove((T)value); }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
    }
}

namespace DevExpress.Xpo.Metadata
{
    /// <summary>Converts a property's value to the value stored in the database and back.</summary>
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }
}
