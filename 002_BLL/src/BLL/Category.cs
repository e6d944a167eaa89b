/*
 * Holds a synchronizable category: a name, a color, a folder type, an optional parent category and
 * a picture that is loaded lazily. Setting Parent recomputes ORDERCOL as the number of ancestors.
 * For exchange, ToMimeString copies the parent's OID into DesiredParentOid and serializes the
 * object to Base64-encoded XML. Once a copy has been rebuilt from that XML, SetDesiredReferences
 * turns the OID back into a Parent through App.Instance. Reload copies the fields of a changed
 * copy into this instance between BeginLoad and EndLoad.
 */
using System;
using DevExpress.Data.Filtering;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

using BLL.Trace;
using BLL.LowLevelTools;
using System.Drawing;
using System.Xml;
namespace BLL
{
    public class Category : SyncronizableItem
    {
        #region Backfields
        bool isDefaultCategory;
        string name;
        internal bool pictureRequested; // lazy load picture
        Bitmap colorPicture; // simple color picture if no Picture is loaded
        /// <summary>
        /// Depth in the parent chain, kept in step with Parent by its setter.
        /// </summary>
        int ordercol;
        Color color;
        FolderTypes folderType;
        /// <summary>
        /// The parent's OID as carried through XML, since Parent itself is marked XmlIgnore.
        /// </summary>
        Guid desiredParentOid;
        
        #endregion
        #region Public Properties
        public bool IsDefaultCategory
        {
            get { return isDefaultCategory; }
            set
            {
                // An unchanged value returns early, so SetPropertyValue is called only on a real
                // change; the other setters follow the same pattern.
                if (isDefaultCategory == value) return;
                SetPropertyValue<bool>("IsDefaultCategory", ref isDefaultCategory, value);
            }
        }
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value) return;
                // The comparison uses the value as given, while the stored value is first cut by
                // Truncate300.
                SetPropertyValue<string>("Name", ref name, SyncronizableItem.Truncate300(value));
            }
        }
        public Image Picture
        {
            get
            {
                // The first read asks App.Instance for the picture once and marks it as requested.
                // This read returns whatever is stored at that moment, which may be null.
                if (!pictureRequested)
                {
                    App.Instance.RequestCategoryPicture(this);
                    pictureRequested = true;
                }
                return base.GetPropertyValue<Image>("Picture");
            }
            set 
            {
                // Marking the picture as requested here stops a later read from issuing its own
                // request.
                pictureRequested = true;
                SetPropertyValue<Image>("Picture", value);
            }
        }

        [XmlElement("PictureByteArray")]
        public byte[] PictureByteArray
        {
            // Reading goes through Picture, so it can start the lazy request. The image is turned
            // into bytes by the type converter of its runtime type.
            get
            {
                if (Picture != null)
                {
                    System.ComponentModel.TypeConverter t = TypeDescriptor.GetConverter(Picture.GetType());
                    return (byte[])t.ConvertTo(Picture, typeof(byte[]));
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null)
                {
                    // The MemoryStream is left open, because GDI+ needs the source stream for the
                    // whole lifetime of the bitmap.
                    Picture = new Bitmap(new MemoryStream(value));
                }
                else
                {
                    Picture = null;
                }

            }
        }
        public Image PictureOrColor
        {
            get
            {
                // With no picture, a small square painted in Color is returned instead.
                if (this.Picture != null)
                {
                    return Picture;
                }
                else
                {
                    Bitmap p = GetColorPicture();
                    return p;
                }
            }
        }

        // resourcewise better use specialized method than PictureOrColor to create a simple color picture
        public Bitmap GetColorPicture()
        {
            // Created once and cached: a 16x16 bitmap drawn by the 4-argument
            // PaintRoundFilledSquare at (3,3). A later change of Color does not repaint it.
            if (colorPicture == null)
            {
                Bitmap bm = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bm))
                {
                    PaintUtils.PaintRoundFilledSquare(g, this.Color, 3,3);
                }
                colorPicture = bm;
            }
            return colorPicture;
        }
        /// <summary>
        /// Color is left out of the XML; ColorOle below carries it as an OLE color integer instead.
        /// </summary>
        [XmlIgnore]
        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value) return;
                SetPropertyValue<Color>("Color", ref color, value);
            }

        }
        public int ColorOle
        {
            get { return ColorTranslator.ToOle(this.Color); }
            set { this.Color = ColorTranslator.FromOle(value); }
        }
        public FolderTypes FolderType
        {
            get { return folderType; }
            set
            {
                if (folderType == value) return;
                SetPropertyValue<FolderTypes>("FolderType", ref folderType, value);
            }
        }
        public bool IsAppointmentCategory
        {
            get
            {
                // Note and task folders count as appointment categories too.
                return FolderType == FolderTypes.AppointmentFolder ||
                    FolderType == FolderTypes.NoteFolder ||
                    FolderType == FolderTypes.TaskFolder;
            }
        }
        public bool IsContactCategory
        {
            get { return FolderType == FolderTypes.ContactFolder; }
        }
        public Guid ParentOid
        {
            get
            {
                // A root category reports Guid.Empty.
                if (this.Parent != null)
                {
                    return Parent.OID;
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
        }

        #region References
        [XmlIgnore]
        public Category Parent
        {
            get { return GetPropertyValue<Category>("Parent"); }
            set
            {
                if (Parent == value) return;
                // The new parent is stored first so that CalcOrderCol walks the new chain. For
                // example, a category whose parent itself has a parent gets ORDERCOL 2.
                SetPropertyValue<Category>("Parent", value);
                this.ORDERCOL = this.CalcOrderCol();
            }
        }

        #endregion References
        public int ORDERCOL
        {
            get { return ordercol; }
            set
            {
                if (value == ordercol) return;
                SetPropertyValue<int>("ORDERCOL", ref ordercol, value);
            }
        }

        /// <summary>
        /// Counts ancestors by recursion, so a root gives 0 and its child gives 1. If reading a
        /// Parent throws, the error is traced and the count reached so far is returned.
        /// </summary>
        private int CalcOrderCol()
        {
            int depth = 0;
            this.CalcOderCol(this, ref depth);
            return depth;
        }
        private void CalcOderCol(Category cat, ref int depth)
        {
            try
            {
                if (cat.Parent != null)
                {
                    depth++;
                    CalcOderCol(cat.Parent, ref depth);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Filter operands for DevExpress criteria on these properties. Each access builds a new
        /// OperandProperty, and the private constructor keeps the class from being instantiated.
        /// </summary>
        public class Fields
        {
            private Fields() { }
            public static OperandProperty OID { get { return new OperandProperty("OID"); } }
            public static OperandProperty IsAppointmentCategory { get { return new OperandProperty("IsAppointmentCategory"); } }
            public static OperandProperty IsContactCategory { get { return new OperandProperty("IsContactCategory"); } }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public Category() { }

        public Guid DesiredParentOid
        {
            get { return desiredParentOid; }
            set { desiredParentOid = value; }
        }
        #region XmlSerialization
        public override string ToMimeString(string mimeType)
        {
            // The OID is refreshed from the current Parent so the serialized text names the right
            // parent. Any mime type other than text/xml throws NotImplementedException.
            DesiredParentOid = (Parent != null) ? Parent.OID : Guid.Empty;
            switch (mimeType)
            {
                case "text/xml":
                    return this.ToXMLString();
                default:
                    throw new NotImplementedException("ToMimeString not implemented for specified ContentType.");
            }
        }
        /// <summary>
        /// Shared by all instances, and created on first use from the runtime type of the first
        /// instance that serializes.
        /// </summary>
        static XmlSerializer xmlSerializer;

        /// <summary>
        /// Serializes the object to XML text, then Base64-encodes its UTF-8 bytes through
        /// Tools.EncodeTo64. Any exception is traced and null is returned.
        /// </summary>
        public string ToXMLString()
        {
            try
            {
                if (xmlSerializer == null)
                {
                    xmlSerializer = new XmlSerializer(this.GetType());
                }
                TextWriter strWriter = new StringWriter();
                xmlSerializer.Serialize(strWriter, this);
                string xml = strWriter.ToString();
                string retVal = BLL.LowLevelTools.Tools.EncodeTo64(xml);
                return retVal;

            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, null);
                return null;
            }
        }
        #endregion XmlSerialization

        public override void SetDesiredReferences()
        {
            // Resolves the OID read from XML into a Parent, and the Parent setter then recomputes
            // ORDERCOL.
            Parent = App.Instance.GetCatergoryById(DesiredParentOid);

        }
        public override void Reload(SyncronizableItem changedCategoryItem)
        {
            // The cast sits outside the try, so an argument that is not a Category throws before
            // BeginLoad, and EndLoad is never reached.
            Category newModel = (Category)changedCategoryItem;
            try
            {
                // Backing fields are written directly, so these copies skip the property setters.
                // Only Parent goes through its setter.
                this.BeginLoad();
                color = newModel.Color;
                desiredParentOid = newModel.DesiredParentOid;
                Category parent = App.Instance.GetCatergoryById(newModel.DesiredParentOid);
                this.Parent =parent;
                folderType = newModel.FolderType;
                isDefaultCategory = newModel.IsDefaultCategory;
                name = newModel.Name;
                // Assigned after Parent, so the incoming ORDERCOL replaces the value the Parent
                // setter has just computed.
                ordercol = newModel.ORDERCOL;

                // lazy load picture
                if (pictureRequested)
                    this.Picture = App.Instance.RequestCategoryPictureSyncronous(this);
            }
            finally
            {
                // EndLoad runs even if a step throws, and LastModified is then taken from the
                // changed copy in every case. The picture is fetched synchronously above only if
                // it had already been requested, so pictures that were never read stay lazy.
                this.EndLoad();
                LastModified = newModel.LastModified;
            }
        }
    }
}
