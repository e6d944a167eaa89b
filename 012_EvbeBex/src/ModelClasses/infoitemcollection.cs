using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Specialized;
using System.IO;

namespace EvbeBex.ModelClasses {
	/// <summary>
	/// Summary description for InfoItemCollection.
	/// </summary>
	[Serializable()]
	public class InfoItemCollection : OrderedDictionary, ISerializable, ICloneable {
		public delegate void ContentHashChangedDelegate();

		// the hashtable will be used to store the container items by id
		private HashObject contentHash;
		// this is the contianer item hash before this last update
		private HashObject prevContentHash;
		// a descriptive name for the container
		private string name;
		// a delegate to prevent running in inconsitent states
		private ContentHashChangedDelegate contentChangedDelegate;
		// this is the time the container was bieing read into memory
		private DateTime baseTime = DateTime.MinValue;

		/// <summary>
		/// Constructor, so we can deserialize properly.
		/// </summary>
		/// <param name="info"><see cref="SerializationInfo" /> object.</param>
		/// <param name="context"><see cref="StreamingContext" /> object.</param>
		protected InfoItemCollection(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.name = info.GetString("name");
			this.contentHash = (HashObject)info.GetValue("contentHash", typeof(HashObject));
			this.baseTime = (DateTime)info.GetValue("baseTime", typeof(DateTime));
			this.prevContentHash = (HashObject)info.GetValue("prevContentHash", typeof(HashObject));
		}

		public InfoItemCollection(string name) {
			this.name = name;
			this.contentHash = new HashObject();
		}

		public DateTime BaseTime {
			get {
				return this.baseTime;
			}
		}

		public HashObject ContentHash {
			get {
				return this.contentHash;
			}
		}

		public HashObject PrevContentHash {
			get {
				return this.prevContentHash;
			}
		}

		/// <summary>
		/// Adds an infoitem to the container
		/// </summary>
		/// <param name="infoItem">Item to be added</param>
		public void AddInfoItemSort(InfoItem infoItem, bool rebuildContentHash, User actingUser) {
			// An id that is already present is not replaced; the stored item is only undeleted and
			// the content hash is left unchanged.
			if (Contains(infoItem.ItemId)) {
				((InfoItem)this[infoItem.ItemId]).Deleted = false;
				return;
			}
			// The item is inserted in sorted position, so the content hash does not depend on
			// insertion order.
			if (Count == 0) {
				Add(infoItem.ItemId, infoItem);
			} else {
				AddInfoItemBetweenIndices(0, Count - 1, infoItem);
			}
			if (rebuildContentHash) {
				BuildContentHash(false, actingUser);
			}
		}

		/// <summary>
		/// Use a divide and conquer approach to sort this new element between already sorted items
		/// </summary>
		/// <param name="lowerIndex"></param>
		/// <param name="upperIndex"></param>
		/// <param name="infoItem"></param>
		private void AddInfoItemBetweenIndices(int lowerIndex, int upperIndex, InfoItem infoItem) {
			// Expects a non-empty range sorted by ItemId, with upperIndex as the last valid index;
			// ties go before the existing item. Example: for ids 2, 5, 9 and new id 6, middle
			// index 1 holds 5 < 6, so the search moves to index 2, where 9 >= 6 inserts at index
			// 2.
			if (lowerIndex == upperIndex) {
				if (((InfoItem)this[lowerIndex]).ItemId.CompareTo(infoItem.ItemId) >= 0) {
					this.Insert(lowerIndex, infoItem.ItemId, infoItem);
				} else {
					this.Insert(lowerIndex + 1, infoItem.ItemId, infoItem);
				}
			} else {
				int middleIndex = lowerIndex + (upperIndex - lowerIndex) / 2;
				if (((InfoItem)this[middleIndex]).ItemId.CompareTo(infoItem.ItemId) >= 0) {
					AddInfoItemBetweenIndices(lowerIndex, middleIndex, infoItem);
				} else {
					AddInfoItemBetweenIndices(middleIndex + 1, upperIndex, infoItem);
				}
			}
		}

		/// <summary>
		/// Recalculate the hash of this container, which can be used to identify changes quickly
		/// Attention: the elements have to be order to guarantee the same hashObject for
		/// containers with the same content
		/// </summary>
		public void BuildContentHash(bool forceSubItemUpdate, User actingUser) {
			StringBuilder sb = new StringBuilder();
			foreach (InfoItem infoItem in this.Values) {
				// With forceSubItemUpdate each item rehashes itself first; otherwise its stored
				// hash, possibly stale, is used.
				if (forceSubItemUpdate) {
					infoItem.BuildContentHash(forceSubItemUpdate, actingUser);
				}
				// Items without a hash add nothing, so they cannot be told apart from a missing
				// item.
				if (infoItem.ContentHash != null && infoItem.ContentHash.array != null) {
					sb.Append(Encoding.ASCII.GetString(infoItem.ContentHash.array));
				}
			}
			// prevContentHash keeps the previous HashObject and contentHash gets a new one.
			this.prevContentHash = this.contentHash;
			this.contentHash = new HashObject();
			this.contentHash.array = Utilities.MD5Hasher.ComputeHash(Encoding.ASCII.GetBytes(sb.ToString()));
		}

		/// <summary>
		/// Read/Write property for the changed delegate
		/// </summary>
		public ContentHashChangedDelegate ContentHashChanged {
			set {
				this.contentChangedDelegate = value;
			}
			get {
				return this.contentChangedDelegate;
			}
		}

		/// <summary>
		/// Intended to compare this collection with a second one; currently it only updates
		/// the BaseTime property of the collection
		/// </summary>
		/// <param name="otherItems">the collection to compare</param>
		/// <param name="localChangedItems">the items in this container that are newer than the ones in the other container</param>
		/// <param name="otherChangedItems">the items in the other container that are newer than the ones in this container</param>
		/// <param name="acuracy">how precise differences in modification date can be up to this acurary and will 
		/// then be considered equal</param>
		public void Compare(InfoItemCollection otherItems, ref InfoItemCollection localChangedItems, ref InfoItemCollection otherChangedItems, int acuracy) {
			// None of the other parameters are read and the ref collections are left as they were.
			this.baseTime = DateTime.Now;
			this.baseTime = DateTime.Now;
			return;
		}

		/// <summary>
		/// Serialize this object to a byte array in memory.
		/// </summary>
		/// <returns></returns>
		public byte[] ToByteArray() {
			try {
				IFormatter formatter = new BinaryFormatter();
				MemoryStream mStream = new MemoryStream();
				// Closing a MemoryStream still allows ToArray, so the serialized bytes are
				// returned after Close.
				formatter.Serialize(mStream, this);
				mStream.Close();
				return mStream.ToArray();
			} catch (Exception ex) {
				// Serialization errors are logged and null is returned, so callers must check for
				// null.
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Returns a deep copy of the InfoItemCollection
		/// </summary>
		/// <param name="original">object to be cloned</param>
		/// <returns>cloned object</returns>
		public static InfoItemCollection CloneDeep(InfoItemCollection original) {
			try {
				IFormatter formatter = new BinaryFormatter();
				MemoryStream mStream = new MemoryStream();
				// Write to the temp memory stream.
				formatter.Serialize(mStream, original);
				// remember to seek back to readposition
				mStream.Seek(0, SeekOrigin.Begin);
				// use deserializer to return cloned object
				InfoItemCollection returnValue = (InfoItemCollection)formatter.Deserialize(mStream);
				mStream.Close();
				return returnValue;
			} catch (Exception ex) {
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// Returns a shallow copy of the InfoItemCollection
		/// </summary>
		/// <returns>cloned object</returns>
		public object Clone() {
			try {
				// The copy shares contentHash, prevContentHash and the delegate with the original;
				// the entries are copied into new storage.
				InfoItemCollection returnValue = new InfoItemCollection(this.name);
				foreach (DictionaryEntry entry in this) {
					returnValue.Add(entry.Key, entry.Value);
				}
				returnValue.contentHash = this.contentHash;
				returnValue.prevContentHash = this.prevContentHash;
				returnValue.contentChangedDelegate = this.contentChangedDelegate;
				returnValue.baseTime = this.baseTime;
				return returnValue;
			} catch (Exception ex) {
				Debug.WriteLogLine(ex);
				return null;
			}
		}

		/// <summary>
		/// This method writes a container to a file. Use password for encryption.
		/// </summary>
		/// <param name="path">the complete path to the file (including extension)</param>
		public void WriteCollection(string path, string netPassword) {
			try {
				// Errors are logged and rethrown, so the caller learns that the write failed.
				Utilities.SaveDataToDisk(path, this, netPassword);
			} catch (Exception ex) {
				Debug.WriteLogLine(ex);
				throw;
			}
		}

		/// <summary>
		/// This method reads a previous written collection from file and returns it.
		/// </summary>
		/// <param name="path">the complete path to the file</param>
		/// <returns>new collection containing stored data</returns>
		public static InfoItemCollection ReadFromFile(string path, string netPassword) {
			object rVal = Utilities.ReadDataFromDisk(path, netPassword);
			// Throws InvalidCastException if the stored object is not an InfoItemCollection.
			return (InfoItemCollection)rVal;
		}

		/// <summary>
		/// Returns a description of this object.
		/// </summary>
		/// <returns>the description string</returns>
		public override string ToString() {
			if (this.contentHash == null) {
				return this.name;
			} else {
				return this.name + " [" + this.contentHash.ToString() + "]";
			}
		}

		/// <summary>
		/// The key names here must match those read in the deserialization constructor.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("name", this.name);
			info.AddValue("contentHash", this.contentHash);
			info.AddValue("baseTime", this.baseTime);
			info.AddValue("prevContentHash", this.prevContentHash);
		}
	}

}
