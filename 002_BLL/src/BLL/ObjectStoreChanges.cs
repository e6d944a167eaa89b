/*
 * Bundles the objects added, changed and removed in one kind of store, tagged with an
 * ObjectStoreTypes value, and carries that bundle in event arguments with a flag marking self-made
 * changes. The three collections are created empty on first read, so callers never get null from
 * them, while the Has checks read the fields and create nothing. Typed helpers cast the changed
 * pairs to a caller-chosen type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BLL.Utilities;

namespace BLL
{
	public class ObjectStoreChangedEventArgs: EventArgs
	{
		public bool IsSelfMadeChange { get; set; }
		public ObjectStoreChanges Changes { get; set; }

		public ObjectStoreChangedEventArgs(bool isSelfMadeChange, ObjectStoreChanges changes)
		{
			IsSelfMadeChange = isSelfMadeChange;
			Changes = changes;
		}
	}

	public class ObjectStoreChanges
	{
		public enum ObjectStoreTypes
		{
			Appt, ApptReminder, Task, TaskReminder, Contact, Note, Category, Appt2Cat, Appt2Folder, Task2Cat, Task2Folder,
			User, Group, Folder, PhoneNumber, UserRight, GroupRight, User2Group, Contact2Cat, Contact2Folder, Note2Folder,
			CustomField, CustomValue, Note2Cat
		}

		public ObjectStoreTypes StoreType { get; set; }

		IEnumerable addedObjects;
		public IEnumerable AddedObjects
		{
			get
			{
				if (addedObjects == null) addedObjects = new ArrayList();
				return addedObjects;
			}
			set
			{
				addedObjects = value;
			}
		}

		IEnumerable<ComparedObjects> changedObjects;
		public IEnumerable<ComparedObjects> ChangedObjects
		{
			get
			{
				if (changedObjects == null) changedObjects = new List<ComparedObjects>();
				return changedObjects;
			}
			set
			{
				changedObjects = value;
			}
		}

		IEnumerable removedObjects;
		public IEnumerable RemovedObjects
		{
			get
			{
				if (removedObjects == null) removedObjects = new ArrayList();
				return removedObjects;
			}
			set
			{
				removedObjects = value;
			}
		}

		public ObjectStoreChanges(ObjectStoreTypes type)
		{
			StoreType = type;
		}

		/// <summary>
		/// Each non-null item becomes a one-element list; a null leaves that collection unset. For
		/// example (Note, n, null, null) gives HasAddedItems true and HasChangedItems false.
		/// </summary>
		public ObjectStoreChanges(ObjectStoreTypes type, object addedSingleItem, object changedSingleItem, object removedSingleItem)
		{
			StoreType = type;

			if (addedSingleItem != null)
			{
				ArrayList list = new ArrayList();
				list.Add(addedSingleItem);

				AddedObjects = list;
			}

			if (changedSingleItem != null)
			{
				List<ComparedObjects> list = new List<ComparedObjects>();
				// The one changed object fills both sides of the pair, so its old and new states
				// are the same reference.
				list.Add(new ComparedObjects {StoreObject = changedSingleItem, ModifiedTempObject = changedSingleItem});

				ChangedObjects = list;
			}

			if (removedSingleItem != null)
			{
				ArrayList list = new ArrayList();
				list.Add(removedSingleItem);

				RemovedObjects = list;
			}
		}

		private bool IsEmpty(IEnumerable en)
		{
			// Returns on the first element, so at most one step of the enumeration runs.
			foreach (var _ in en)
				return false;
			return true;
		}

		public bool HasItems
		{
			get { return HasAddedItems || HasChangedItems || HasDeletedItems; }
		}

		public bool HasAddedItems
		{
			// Reads the field, not the property, so checking never allocates an empty list.
			get { return addedObjects != null && ! IsEmpty(addedObjects); }
		}

		public bool HasDeletedItems
		{
			get { return removedObjects != null && ! IsEmpty(removedObjects); }
		}

		public bool HasChangedItems
		{
			get { return changedObjects != null && ! IsEmpty(changedObjects); }
		}

		public IEnumerable<Tuple<T1,T1>> ChangedObjectsAsTupel<T1>()
		{
			List<Tuple<T1, T1>> list = new List<Tuple<T1, T1>>();

			foreach (ComparedObjects item in ChangedObjects)
			{
				// Both objects must cast to T1; otherwise an InvalidCastException is thrown.
				Tuple<T1, T1> tuple = new Tuple<T1, T1>((T1) item.StoreObject, (T1) item.ModifiedTempObject);
				list.Add(tuple);
			}

			return list;
		}

		public IEnumerable<T1> ChangeObjectsAsList<T1>()
		{
			List<T1> list = new List<T1>();

			foreach (ComparedObjects item in ChangedObjects)
			{
				// Only the stored side is returned; the modified side is dropped.
				list.Add( (T1) item.StoreObject);
			}

			return list;
		}
	}
}
