/*
 * Models a folder in a parent/child tree that is kept in the base class's property store and
 * synchronized as XML. Parent and Owner are object references mirrored by Guid ids: the ids are
 * written before serialization and resolved back to objects in SetDesiredReferences. Changing
 * Parent recomputes ORDERCOL as the folder's depth. Images are cached per requested size.
 * Permission checks combine the public and all-users flags, the acting user and an access matrix
 * taken from App.Instance.
 */
using System.Xml.Serialization;
using System ;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Drawing ;
using BLL.LowLevelTools;
using BLL.Trace;

using DevExpress.Data.Filtering;
using FB = FirebirdSql.Data.FirebirdClient ;

namespace BLL
{
	/// <summary>
	/// 
	/// Summary description for FolderBase.
	/// 
	/// </summary>
	public class Folder : SyncronizableItem {

		public bool IsDefaultFolder
		{
			get { return this.GetPropertyValue<bool>("IsDefaultFolder"); }
			set { this.SetPropertyValue<bool>("IsDefaultFolder", value); }
		}

		public string Name {
			get { return this.GetPropertyValue<string>("Name"); }
			set { this.SetPropertyValue<string>("Name", Truncate400(value)); }
		}
		private string name;

		public System.Drawing.Color Color {
			get { return this.GetPropertyValue<Color>("Color"); }
			set {
				// Setting an equal color returns early so the cached color squares are kept. A
				// real change clears them, so GetColorThumb redraws with the new color.
				if (this.Color.Equals(value)) return;
				this.SetPropertyValue<Color>("Color", value);
				colorThumbImages.Clear();
			}
		}
		private System.Drawing.Color color = System.Drawing.Color.White;

		public int ColorOle {
			get {
				return System.Drawing.ColorTranslator.ToOle(this.Color); ;
			}
			set {
				// This routes through Color, so an OLE value also clears the color-square cache.
				Color = System.Drawing.ColorTranslator.FromOle(value);
			}
		}
		internal bool pictureRequested = false;
		public System.Drawing.Image Picture {
			get {
				// The first read asks App.Instance for the picture once and then returns whatever
				// the property store holds, which may still be null.
				if (!pictureRequested) {
					App.Instance.RequestFolderPicture(this);
					pictureRequested = true;
				}
				return this.GetPropertyValue<System.Drawing.Image>("Picture");
			}
			set {
				this.SetPropertyValue<System.Drawing.Image>("Picture", value);
				// Marking the picture as requested here stops a later read from asking the app to
				// fetch over an explicitly set value.
				pictureRequested = true;
			}
		}


		/// <summary>
		/// This is the byte form used in XML. The getter converts the image with its type
		/// converter, and the setter rebuilds a Bitmap from the bytes. Null maps to null in both
		/// directions.
		/// </summary>
		[XmlElement("PictureByteArray")]
		public byte[] PictureByteArray {
			get {
				if (Picture != null) {
					TypeConverter converter = TypeDescriptor.GetConverter( Picture.GetType() );
					return (byte[])converter.ConvertTo( Picture, typeof(byte[]) );
				} else {
					return null;
				}
			}
			set {
				if( value != null ) {
					System.IO.MemoryStream ms = new System.IO.MemoryStream( value );
					Picture = new Bitmap( ms );
				} else {
					Picture = null;
				}
			}
		}
		Dictionary<int, Image> typedThumbnailImages = new Dictionary<int, Image>();
		public Image GetTypedThumbnailImage( int size) {
			// Each size is computed once and kept. The folder's own picture is tried first, then a
			// calendar icon for appointment folders, then a generic files icon.
			if (typedThumbnailImages.ContainsKey(size))
				return typedThumbnailImages[size];

			Image img = null;
			if (Picture != null)
				img = Picture.GetThumbnailImage( size, size, null, IntPtr.Zero );
			else if (this is ApptFolder)
				img = Resources.Images.CALENDAR31_16;
			else
				img = Resources.Images.FILES_16;

			typedThumbnailImages.Add(size, img);
			return img;
		}

		Dictionary<int, Image> colorThumbImages = new Dictionary<int, Image>();

		/// <summary>
		/// Creates the color square for Color combobox.
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		public Image GetColorThumb(int size) {
			// Cached by the requested size. The drawn square is filled with the current Color, and
			// the cache is cleared when Color changes.
			if (colorThumbImages.ContainsKey(size))
				return colorThumbImages[size];

			var img = new Bitmap(16,16);
			using (var graph = Graphics.FromImage(img)) {
				PaintUtils.PaintRoundFilledSquare(graph, this.Color, 1, 1, 13);
			}

			colorThumbImages.Add(size, img);
			return img;

		}

		Dictionary<int, Image> thumbnailImages = new Dictionary<int, Image>();
		public Image GetThumbnailImage( int size) {
			if (thumbnailImages.ContainsKey(size))
				return thumbnailImages[size];

			Image img = null;
			// The fallback order is the folder picture, then the owner's picture, then a male-user
			// icon for an owned folder, then a group icon for a public folder.
			if (Picture != null)
				img = Picture.GetThumbnailImage( size, size, null, IntPtr.Zero );
			else if (Owner != null) {
				if (Owner.Picture != null)
					img = Owner.Picture.GetThumbnailImage(size, size, null, IntPtr.Zero);
				else
					img = Resources.Images.gender_male.GetThumbnailImage(size, size, null, IntPtr.Zero);
			} else
				img = Resources.Images.GROUP_32s.GetThumbnailImage(size, size, null, IntPtr.Zero);

			thumbnailImages.Add(size, img);
			return img;
		}

		#region Non persistant properties or methods


		[XmlIgnore]
		public bool IsRoot { get { return (Parent == null);} }

		public System.Guid ParentOid {
			get {
				// A root folder reports Guid.Empty as its parent id.
				if (Parent != null)
					return Parent.OID;
				else
					return System.Guid.Empty;
			}
		}


		public string ParentName {
			get {
				if (Parent != null)
					return Parent.Name;
				else
					return null;
			}
		}


		[XmlIgnore]
		public bool IsPublic {
			// A folder with no owner counts as public, and every permission check grants access to
			// it.
			get { return Owner == null; }
		}

		[XmlIgnore]
		public string OwnerDisplayName {
			get {
				if (IsPublic)
					return Resources.Strings.PUBLIC;
				else
					return Owner.FullName;
			}
		}

		[XmlIgnore]
		public string ResourceDisplayName {
			get {
				// The default calendar folder shows only its owner, or the public prefix. Other
				// folders append their name, e.g. an owner "Ann" and folder "Work" give "Ann:
				// Work".
				if (Name == Resources.Strings.DEF_FODER_CAL)
					if (IsPublic)
						return Resources.Strings.FOLDER_PUBLIC_PREFIX;
					else
						return OwnerDisplayName;
				else
					if (IsPublic)
						return BLL.Resources.Strings.FOLDER_PUBLIC_PREFIX + ": " + this.Name;
					else
						return OwnerDisplayName + ": " + this.Name;
			}
		}

		public string SortName {
			get {
				// Public folders get a "0 " prefix so they group ahead of owner-based names under
				// ordinal sorting.
				if (IsPublic)
					return "0 " + Name;
				else
					return ResourceDisplayName;
			}
		}


		/// <summary>
		/// The path to this folder composed of all level Folder names devided by '/'.
		/// </summary>
		[XmlIgnore]
		public string Path{
			get {
				// The loop walks up and prepends each parent name, e.g. Root > A > B gives
				// "Root/A/B". The self-parent check stops a one-step cycle, and any exception
				// yields an empty string.
				try{
					Folder c = this;
					string child = c.Name;
					while( c.Parent != null ) {
						child = c.Parent.Name + "/" + child;
						c = c.Parent;
						if (c == c.Parent)
							break;
					}
					return child;
				}catch( Exception ) {
					return "";
				}
			}
		}





		/// <summary>
		/// Gets the display textual type name. Should get overriden by sub classes to identify the corresponding folder type.
		/// </summary>
		[XmlIgnore]
		public virtual string TypeName {
			get {return "General Folder";}
		}

		/// <summary>
		/// Gets the local display textual type name. Should get overriden by sub classes to identify the corresponding folder type.
		/// </summary>
		[XmlIgnore]
		public string LocalizedTypeName
		{
			get
			{
				// The switch is driven by FolderType, not TypeName, so subclasses get localized
				// text by overriding FolderType.
				switch (this.FolderType)
				{
					case FolderTypes.AppointmentFolder:
						return Resources.Strings.APPOINTMENT_FOLDER;

					case FolderTypes.TaskFolder:
						return Resources.Strings.TASK_FOLDER;

					case FolderTypes.ContactFolder:
						return Resources.Strings.CONTACT_FOLDER;

					case FolderTypes.NoteFolder:
						return Resources.Strings.NOTE_FOLDER;

					default:
						return Resources.Strings.GENERAL_FOLDER;
				}
			}
		}

		public virtual FolderTypes FolderType
		{
			get { return FolderTypes.General; }
		}

		public Folder() { }

		public override string ToString() {
			return this.ResourceDisplayName;
		}

		public Folder Parent {
			get { return this.GetPropertyValue<Folder>("Parent"); }
			set {
				// Assigning the same parent returns before the desired id and ORDERCOL are
				// touched. Otherwise the desired id is mirrored and the depth recalculated.
				if (this.Parent == value) return;
				this.SetPropertyValue<Folder>("Parent", value);

				if (value != null)
					desiredParentId = value.OID;
				else
					desiredParentId = System.Guid.Empty;

				//redo the orderCol
				ORDERCOL = CalcOrderCol();
			}
		}

		public int ORDERCOL {
			get { return this.GetPropertyValue<int>("ORDERCOL"); }
			set {
				if (value == ORDERCOL) return;
				this.SetPropertyValue<int>("ORDERCOL", value);
			}
		}

		/// <summary>
		/// Calculates it's OrderCol based on its parent, parents parents, etc.
		/// </summary>
		public int CalcOrderCol() {
			// Depth counts parent links up to the root. For Root > A > B, B gets 2, A gets 1 and
			// Root gets 0.
			int depth = 0;
			CalcOderCol(this, ref depth);
			return depth;
		}
		/// <summary>
		/// Recursive call to calc orderCol.
		/// </summary>
		/// <param name="cat"></param>
		/// <param name="depth"></param>
		void CalcOderCol(Folder cat, ref int depth) {
			try {
				// If a parent lookup throws, the error is traced and the depth counted so far is
				// kept.
				if (cat.Parent != null) {
					depth++;
					CalcOderCol(cat.Parent, ref depth);
				}
			} catch( Exception err ) {
                Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.Error);
			}
		}

		[XmlIgnore]
		public bool IsNewFolder { get { return this.OID == System.Guid.Empty; } }
		
		public System.Guid	DesiredParentId	{ get {return this.desiredParentId ;} set {desiredParentId = value;} }

		System.Guid desiredParentId = System.Guid.Empty;
		#endregion

		#region Persistent Properties

		/// <summary>
		/// Owner lives in a plain field rather than the property store. Each change syncs
		/// desiredOwnerId, with Guid.Empty when the owner is cleared.
		/// </summary>
		public User Owner {
			get { return owner; }
			set {
				if (value == owner) return;

				owner = value;

				if( owner == null )
					desiredOwnerId = System.Guid.Empty;
				else
					desiredOwnerId = owner.OID;
			}
		}
		User owner = null;

		public System.Guid DesiredOwnerId
		{
			get { return desiredOwnerId; }
			set { desiredOwnerId = value; }
		}
		System.Guid desiredOwnerId = System.Guid.Empty;

		public bool AllUsersCanCreate
		{
			get { return this.GetPropertyValue<bool>("AllUsersCanCreate"); }
			set { this.SetPropertyValue<bool>("AllUsersCanCreate", value); }
		}

		public bool AllUsersCanRead
		{
			get { return this.GetPropertyValue<bool>("AllUsersCanRead"); }
			set { this.SetPropertyValue<bool>("AllUsersCanRead", value); }
		}

		public bool AllUsersCanWrite
		{
			get { return this.GetPropertyValue<bool>("AllUsersCanWrite"); }
			set { this.SetPropertyValue<bool>("AllUsersCanWrite", value); }
		}

		public bool AllUsersCanRemove
		{
			get { return this.GetPropertyValue<bool>("AllUsersCanRemove"); }
			set { this.SetPropertyValue<bool>("AllUsersCanRemove", value); }
		}

		#endregion Persistent Properties

		#region folder permission properties
		[XmlIgnore]
		public bool CanCreateContent {
			get {
				// Access is granted in this order: the folder is public or has the all-users flag,
				// the acting user is the owner, or the folder's OID string is in the access matrix
				// row for this right. Without an acting user access is denied. The other three
				// checks follow the same order with their own flag and row.
				if (IsPublic || AllUsersCanCreate)
					return true;

				var user = App.Instance.GetActingUser(true);
				if (user == null)
					return false;

				if (user == this.Owner)
					return true;

				var list = App.Instance.GetFolderAccessMatrix()[(int)App.AccessRightTypes.Create];
				return list.Contains(this.OidString);
			}
		}

		[XmlIgnore]
		public bool CanReadContent {
			get { 
				if (IsPublic || AllUsersCanRead)
					return true;

				var user = App.Instance.GetActingUser(true);
				if (user == null)
					return false;

				if (user == this.Owner)
					return true;

				var list = App.Instance.GetFolderAccessMatrix()[(int)App.AccessRightTypes.Read];
				return list.Contains(this.OidString);
			}
		}

		[XmlIgnore]
		public bool CanWriteContent {
			get {
				if (IsPublic || AllUsersCanWrite)
					return true;

				var user = App.Instance.GetActingUser(true);
				if (user == null)
					return false;

				if (user == this.Owner)
					return true;

				var list = App.Instance.GetFolderAccessMatrix()[(int)App.AccessRightTypes.Write];
				return list.Contains(this.OidString);
			}
		}

		[XmlIgnore]
		public bool CanRemoveContent {
			get {
				if (IsPublic || AllUsersCanRemove)
					return true;

				var user = App.Instance.GetActingUser(true);
				if (user == null)
					return false;

				if (user == this.Owner)
					return true;

				var list = App.Instance.GetFolderAccessMatrix()[(int)App.AccessRightTypes.Delete];
				return list.Contains(this.OidString);
			}
		}
		#endregion perioperty

		#region syncronizable item ovverrides
		[XmlIgnore]
		private string PathWithoutRoot {
			get {
				Folder c = this;
				string child = c.Name;
				// Stops once the parent is the root, so the root name is left out, e.g. Root > A >
				// B gives "A/B".
				while( c.Parent != null && c.Parent.Parent != null) {
					child = c.Parent.Name + "/" + child;
					c = c.Parent;
				}
				return child;
			}
		}

		public override string ToMimeString(string mimeType) {
			//fake them to make sure they're up to date!
			this.DesiredOwnerId = (this.Owner != null) ? this.Owner.OID : Guid.Empty;
			this.DesiredParentId = (this.Parent != null) ? this.Parent.OID : Guid.Empty;

			switch( mimeType ) {
				case "text/xml":
					return this.ToXMLString();
				default:
					throw new System.NotImplementedException("ToMimeString not implemented for specified ContentType.");
			}
		}

		public virtual string ToXMLString() {
			try {
				// The serializer is created for the runtime type on each call, so every subclass
				// is serialized with a serializer built for its own type.
				XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer( this.GetType() );

				TextWriter sw = new StringWriter();
				serializer.Serialize( sw, this );

				string strXml = sw.ToString();
				string strEnc64 = Tools.EncodeTo64( strXml );

				return strEnc64;
			}catch( System.Exception err ) {
                Tracer.Instance.WriteLine(err.ToString(), Tracer.MessageTypes.Error, null);

				return null;
			}
		}



		protected override void OnSaving() {
			base.OnSaving();
		}


		public override void SetDesiredReferences() {
			try {
				// Loading mode is entered so the reference assignments count as loading. EndLoad
				// runs even if a lookup throws. Setting Parent here also recomputes ORDERCOL.
				BeginLoad();

				User fw1 = App.Instance.GetUserById( this.DesiredOwnerId );
				this.Owner = fw1;

				Folder fw2 = App.Instance.GetFolderById( this.DesiredParentId );
				this.Parent = fw2;
			} finally {
				EndLoad();
			}
		}

		public override void Reload( SyncronizableItem changedFolderItem ) {
			// The cast throws InvalidCastException for a non-Folder argument. Color goes through
			// its setter, so the color-square cache is cleared on change.
			var folderItem = (Folder)changedFolderItem;
			try {
				BeginLoad();

				this.AllUsersCanCreate = folderItem.AllUsersCanCreate;
				this.AllUsersCanRead = folderItem.AllUsersCanRead;
				this.AllUsersCanRemove = folderItem.AllUsersCanRemove;
				this.AllUsersCanWrite = folderItem.AllUsersCanWrite;
				this.Name = folderItem.Name;
				this.Color = folderItem.Color;
				this.ORDERCOL = folderItem.ORDERCOL;

			}finally{
				this.EndLoad();
				// LastModified is copied after EndLoad, so it takes the incoming value after
				// loading ends.
				this.LastModified = folderItem.LastModified;
			}
		}

		public override bool Equals(SyncronizableItem obj) {
			// Compares content fields only; OID, Owner, Parent and Picture are not part of the
			// comparison.
			var other = obj as Folder;

			if (other == null)
				return false;

			if (!AllUsersCanCreate.Equals(other.AllUsersCanCreate))
				return false;

			if (!AllUsersCanRead.Equals(other.AllUsersCanRead))
				return false;

			if (!AllUsersCanRemove.Equals(other.AllUsersCanRemove))
				return false;

			if (!AllUsersCanWrite.Equals(other.AllUsersCanWrite))
				return false;

			if (Color != other.Color)
				return false;

			if (FolderType != other.FolderType)
				return false;
			
			if (!IsDefaultFolder.Equals(other.IsDefaultFolder))
				return false;

			if (!StringEqual(this.Name, other.Name))
				return false;

			if (ORDERCOL != other.ORDERCOL)
				return false;

			return true;
		}

		#endregion




		#region Typed Filters
		/// <summary>
		/// Supplies DevExpress OperandProperty objects by property name for building filter
		/// criteria. Each access creates a new instance, and the private constructor prevents
		/// creating a Fields object.
		/// </summary>
		public class Fields {
			public static OperandProperty OID { get { return new OperandProperty("OID"); } }
			public static OperandProperty IsPublic { get { return new OperandProperty("IsPublic"); } }
			public static OperandProperty Name { get { return new OperandProperty("Name"); } }
			public static OperandProperty Owner { get { return new OperandProperty("Owner"); } }

			public static OperandProperty CanCreateContent { get { return new OperandProperty("CanCreateContent"); } }
			public static OperandProperty CanReadContent { get { return new OperandProperty("CanReadContent"); } }
			public static OperandProperty CanWriteContent { get { return new OperandProperty("CanWriteContent"); } }
			public static OperandProperty CanRemoveContent { get { return new OperandProperty("CanRemoveContent"); } }

			public static OperandProperty FolderType { get { return new OperandProperty("FolderType"); } }

			Fields() { }
		}
		#endregion
	}
}
