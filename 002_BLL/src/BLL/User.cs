/*
 * User holds a person's profile fields and picture, and finds its folders, rights and local
 * configuration by filtering the collections of App.Instance. The picture is loaded lazily: the
 * first read of Picture asks App.Instance to request it, and setting it resets the cached
 * thumbnails. Reload copies the fields of another User between BeginLoad and EndLoad, then takes
 * its LastModified. ToXMLString serialises the user with one shared XmlSerializer and passes the
 * XML through Tools.EncodeTo64. UserInfo pairs a display name with a User and reports that user's
 * OID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using EWSoftware.PDI.Objects;
using System.IO;
using System.ComponentModel;
using System.Linq;
using BLL.Config;
using System.Xml;
using System.Xml.Schema;
using BLL.LowLevelTools;
using BLL.Trace;

namespace BLL
{
    public class User : SyncronizableItem
    {
        internal User()
        {}

        public override string ToString()
        {
            return FullName;
        }

        [XmlIgnore]
        public Image Picture
        {
            get
            {
                // The request is made at most once per instance; a successful set of Picture also
                // marks it as done, so an explicit assignment suppresses the request.
                if (!pictureRequested)
                {
                    App.Instance.RequestUserPicture(this);
                    pictureRequested = true;
                }
                return GetPropertyValue<Image>("Picture");
            }
            // Only when SetPropertyValue returns true is the thumbnail cache replaced, because
            // thumbnails of the old picture would otherwise be served.
            set { if (SetPropertyValue("Picture", value)) { thumbnailImages = new Dictionary<int, Image>(); pictureRequested = true; } }
        }

        /// <summary>
        /// Cache of square thumbnails keyed by edge length in pixels, e.g. key 32 holds a 32x32
        /// image; replaced by an empty one whenever Picture is set.
        /// </summary>
        Dictionary<int, Image> thumbnailImages = new Dictionary<int, Image>();
        public Image GetThumbnailImage(int size)
        {
            if (thumbnailImages.ContainsKey(size))
                return thumbnailImages[size];

            Image img = null;
            // Reading Picture here can trigger the one-time picture request. Without a picture,
            // the gender_male resource is scaled instead, and that fallback is cached under the
            // size too, so a picture arriving later appears only once the Picture setter resets
            // the cache.
            if( Picture != null )
                img = Picture.GetThumbnailImage(size,size,null,IntPtr.Zero);
            else
                img = Resources.Images.gender_male.GetThumbnailImage(size, size, null, IntPtr.Zero);
            thumbnailImages.Add(size, img);
            return img;
        }

        /// <summary>
        /// Byte form of Picture for XML, since Picture itself is XmlIgnore; the getter converts
        /// through the TypeConverter of the image's runtime type, and null stands for no picture.
        /// </summary>
        [XmlElement("PictureByteArray")]
        public byte[] PictureByteArray
        {
            get
            {
                if (Picture != null)
                {
                    System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(Picture.GetType());
                    return (byte[])tc.ConvertTo(Picture, typeof(byte[]));
                }
                else return null;
            }
            set
            {
                // Decoding goes through the Picture setter, so it also resets the thumbnail cache.
                if (value != null)
                    Picture = new Bitmap(new System.IO.MemoryStream(value));
                else
                    Picture = null;
            }
        }

        public string FirstName
        {
            get { return firstName; }
            // Text fields pass through Truncate400 before being stored, while MobilePhone is cut
            // with Truncate(value, 50) and XConfigGoogle is stored as given.
            set { SetPropertyValue("FirstName", ref firstName, Truncate400(value)); }
        }

        public string LastName
        {
            get { return lastName; }
            set { SetPropertyValue("LastName", ref lastName, Truncate400(value)); }
        }

        /// <summary>
        /// FullName is "Last, First", e.g. "Doe, Jane"; FullLoginName appends the login in
        /// parentheses, e.g. "Doe, Jane (jdoe)".
        /// </summary>
        public string FullName{get{return LastName + ", " + FirstName;}}

        public string FullLoginName { get { return LastName + ", " + FirstName + " (" + Login + ")"; } }
		
		public string Login
		{
			get { return login; }
			set { SetPropertyValue("Login", ref login, Truncate400(value)); }
		}
		
		public string Email
		{
			get { return email; }
			set { SetPropertyValue("Email", ref email, Truncate400(value)); }
		}
		
		public string Password
		{
			get { return password; }
			set { SetPropertyValue("Password", ref password, Truncate400(value)); }
		}

        /// <summary>
        /// the user's cell phone number for Push Notifications (sms service)
        /// </summary>
        public string MobilePhone
        {
            get { return mobilePhone; }
            set { SetPropertyValue("MobilePhone", ref mobilePhone, Truncate(value, 50)); }
        }

        /// <summary>
        /// The user configuration for the google hosted calendar.
        /// </summary>
        public string XConfigGoogle
        {
            get { return xConfigGoogle; }
            set { SetPropertyValue("XConfigGoogle", ref xConfigGoogle, value); }
        }

        /// <summary>
        /// Any failure while parsing XConfigGoogle with GoogleUserConfig.FromCSV is traced as an
        /// error and reported as an inactive config instead of being thrown.
        /// </summary>
        public bool HasActiveGoogleConfig
        {
            get
            {
                try
                {
                    GoogleUserConfig cfg = GoogleUserConfig.FromCSV(XConfigGoogle);
                    return cfg.IsActive;
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                    return false;
                }
            }
        }

        [XmlIgnore]
        public Folder RootFolder
        {
            // Returns the first owned root folder whose Parent is null, or null when no folder
            // qualifies.
            get 
            {
            	foreach (Folder f in GetRootFolders())
            		if (f.Parent == null)
            			return f;
            	
            	return null;
            }
        }
		
		public IEnumerable<Folder> GetRootFolders()
		{
			// Each call filters the whole folder list of App.Instance again, so the result always
			// reflects the current list.
			return App.Instance.GetFolders().Where((f) => f.Owner == this && f.IsRoot );
		}

        public IEnumerable<Folder> GetAllFolders()
        {
            return App.Instance.GetFolders().Where((f) => f.Owner == this);
        }

        public Folder GetFirstFolderOfType(FolderTypes type)
        {
            // Order follows App.Instance.GetFolders(); the first folder of the requested type
            // wins, and null is returned when none matches.
            foreach (Folder f in GetAllFolders())
                if (f.FolderType == type)
                    return f;

            return null;
        }
		
        public IEnumerable<UserRight> GetUserRights()
        {
            return App.Instance.GetUserRights().Where((u) => u.User == this);
        }

        /// <summary>
        /// Gets the User Local Settings (Profile/Settings/User Settings folder)
        /// </summary>
        /// <returns></returns>
        public UserLocalConfig GetLocalConfig()
        {
            // Loaded once from the "userLocalConfig" file in this user's local settings path, then
            // reused by later calls.
            if (localConfig == null)
                localConfig = UserLocalConfig.Load(Path.Combine(App.Instance.GetLocalUserSettingsPath(this), "userLocalConfig"), this);
            return localConfig;
        }

        private string mobilePhone;
		private string xConfigGoogle;
        private string firstName;
		private string lastName;
		private string login;
		private string email;
		private string password;
        private UserLocalConfig localConfig;

        /// <summary>
        /// Set by the Picture getter and setter; setting it back to false makes the next read of
        /// Picture request the picture again.
        /// </summary>
        internal bool pictureRequested = false;

        public override string ToMimeString(string mimeType)
        {
            // Only "text/xml" is supported; any other MIME type throws NotImplementedException.
            switch (mimeType)
            {
                case "text/xml":
                    return ToXMLString();
                default:
                    throw new NotImplementedException("ToMimeString not implemented for specified ContentType.");
            }
        }

        /// <summary>
        /// Created on first use from the runtime type and then shared by every instance.
        /// </summary>
        private static XmlSerializer xmlSerializer = null;
        public string ToXMLString()
        {
            try
            {
                if (xmlSerializer == null)
                    xmlSerializer = new XmlSerializer(GetType());
                TextWriter writer = new StringWriter();
                xmlSerializer.Serialize(writer, this);
                string returnString = writer.ToString();

                // The serialised XML is passed through EncodeTo64 before it is returned; any error
                // while serialising is traced and yields null.
                string b64 = BLL.LowLevelTools.Tools.EncodeTo64(returnString);

                return b64;
            }
            catch (Exception e)
            {
                Tracer.Instance.WriteLine(e.ToString(),
                                          BLL.Trace.Tracer.MessageTypes.Error);
                return null;
            }
        }

        public override void SetDesiredReferences()
        {
        	
        }

        /// <summary>
        /// The cast throws InvalidCastException when the item is not a User. Text fields are
        /// written straight to their backing fields, bypassing SetPropertyValue and truncation,
        /// while the picture goes through PictureByteArray and therefore through the Picture
        /// setter.
        /// </summary>
        public override void Reload(SyncronizableItem reloadedUserItem)
        {
        	var reloadedUser = (User)reloadedUserItem;
            try
            {
                BeginLoad();
                
            	this.email = reloadedUser.Email;
            	this.firstName = reloadedUser.FirstName;
            	this.lastName = reloadedUser.LastName;
            	this.login = reloadedUser.Login;
            	this.mobilePhone = reloadedUser.mobilePhone;
            	this.password = reloadedUser.Password;
            	this.xConfigGoogle = reloadedUser.xConfigGoogle;
            	this.PictureByteArray = reloadedUser.PictureByteArray;
            }
            finally
            {
                // Being in finally, EndLoad and the LastModified copy still run when decoding the
                // picture throws.
                EndLoad();
                LastModified = reloadedUser.LastModified;
            }
        }
        
        /// <summary>
        /// Liste der standard Farben f√ºr die Agenden
        /// </summary>
        public static List<Color> Colors = new List<Color>()
        {
            Color.LemonChiffon, 
            Color.AliceBlue,
            Color.SeaShell,
            Color.FloralWhite, 
            Color.Cornsilk, 
            Color.WhiteSmoke,
            Color.MistyRose,
            Color.LightYellow,
            Color.Ivory, 
            Color.Honeydew, 
            Color.MintCream, 
            Color.Azure,
            Color.PowderBlue,
            Color.LightSteelBlue,
            Color.Lavender,
            Color.GhostWhite
        };
    }

    /// <summary>
    /// Einfaches info object f√ºr die Kommunikation mit dem Client.
    /// </summary>
    public class UserInfo
    {
        private Guid oid = Guid.Empty;
        public Guid OID
        {
            // Taken from the wrapped User, or Guid.Empty while no user is set.
            get {
                if (user != null)
                    return user.OID;
                return Guid.Empty;
                }
        }


        string fullName;
        public string FullName
        {
            get { return fullName; }
            // Assignment is skipped when the value is unchanged.
            set { if (value == fullName) return; fullName = value; }
        }


        public User user;
        public User User
        {
            get { return user; }
            set { if (value == user) return; user = value;}
        }



        public override string ToString()
        { return FullName;  }
    }
}
