/*
 * Base item for folder contents, built on SyncronizableItem. Its state-changing setters route
 * through SetPropertyValue, while category links live behind App.Instance and are not held in
 * fields. The Add/Remove methods, the category CSV properties and the drawing helpers all read or
 * change those links through App.Instance calls. Until the item is a store item, CategoryIDsCSV
 * only buffers text locally. The drawing helpers render category colours or icons with names into
 * bitmaps, and the folder-related members are virtual and return empty values here.
 */
namespace BLL
{
    using BLL.LowLevelTools;
    using BLL.Resources;
    using BLL.Trace;
    using BLL.Utilities;
    using DevExpress.Data.Filtering;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Text;
    using System.Xml.Serialization;

    public class FolderItem : SyncronizableItem
    {
        public static int CatHeight = 16;
        /// <summary>
        /// Shared font that CategoryImage draws with. It is static, so changing it affects every
        /// item.
        /// </summary>
        public static Font CatFont = new Font("Arial", 10f, FontStyle.Regular);
        protected StringFormat leftMiddleTrunc = new StringFormat();
        private string desiredCatIds;
        /// <summary>
        /// Outlook EntryID of the contact this item was imported from. It stays empty for items
        /// that were not imported.
        /// </summary>
        protected string localOutlookEntryId = "";
        private bool isPrivate;
        private string subject;
        private int label;
        private string description;
        /// <summary>
        /// Holds CategoryIDsCSV text while the item is not yet a store item, because category links
        /// can only be made through App.Instance.
        /// </summary>
        private string tempCategoryIDsCSV = "";

        /// <summary>
        /// Sets leftMiddleTrunc to draw text left-aligned, vertically centred and cut with an
        /// ellipsis when it is too wide.
        /// </summary>
        public FolderItem()
        {
            this.leftMiddleTrunc.Alignment = StringAlignment.Near;
            this.leftMiddleTrunc.LineAlignment = StringAlignment.Center;
            this.leftMiddleTrunc.Trimming = StringTrimming.EllipsisCharacter;
        }

        /// <summary>
        /// Blocks until App.Instance has linked the category. Because Task.Wait is used, a failure
        /// surfaces here wrapped in an AggregateException.
        /// </summary>
        public void AddCategoryToItem(Category cat)
        {
            App.Instance.AddCategoryToItem(this, cat).Wait();
        }

        /// <summary>
        /// Draws one equal-width colour bar per category, sorted by name, inside a 2-pixel border.
        /// For width 100 and 3 categories: innerWidth 96, segment 32, bars at x 2, 34 and 66.
        /// Integer division can leave a remainder unfilled, for example 1 pixel at width 101. Each
        /// GetCategories call queries App.Instance again.
        /// </summary>
        public void DrawCategoryImage(Graphics g, int width, int height)
        {
            if (this.GetCategories().Any<Category>())
            {
                g.FillRectangle(new SolidBrush(Color.Transparent), new Rectangle(0, 0, width, height));
                int innerWidth = width - 4;
                int innerHeight = height - 4;
                int segmentWidth = innerWidth / this.GetCategories().Count<Category>();
                int index = 0;
                foreach (Category category in this.GetCategories().OrderBy<Category, string>(c => c.Name))
                {
                    Color color = category.Color;
                    g.FillRectangle(new SolidBrush(color), new Rectangle((index * segmentWidth) + 2, 2, segmentWidth, innerHeight));
                    index++;
                }
            }
        }

        /// <summary>
        /// Each category takes 21 horizontal pixels: a 16-pixel slot, 1 pixel of gap and 4 more
        /// pixels. The slot holds the category picture, or a rounded colour square when the
        /// category has none. The comma-joined names are drawn after the last slot, so 3 categories
        /// put the text at x 63, vertically centred by font height.
        /// </summary>
        public static void DrawCategoryImagesAndTexts(Graphics g, int width, int height, Font font, System.Drawing.Color backColor, IEnumerable<Category> cats)
        {
            if (cats.Any<Category>())
            {
                using (SolidBrush brush = new SolidBrush(backColor))
                {
                    g.FillRectangle(brush, new Rectangle(0, 0, width, height));
                    int imgHeight = 0x10;
                    int imgWidth = 0x10;
                    int x = 0;
                    string names = "";
                    int textTop = (height / 2) - (font.Height / 2);
                    foreach (Category category in cats)
                    {
                        if (category.Picture == null)
                        {
                            int y = (height - 10) / 2;
                            Color color = category.Color;
                            PaintUtils.PaintRoundFilledSquare(g, color, x + 3, y + 1);
                        }
                        else
                        {
                            int imageTop = (height - imgHeight) / 2;
                            g.DrawImage(category.Picture, new Rectangle(x, imageTop, imgWidth, imgHeight));
                        }
                        x += imgWidth + 1;
                        names = names + category.Name + ", ";
                        x += 4;
                    }
                    if (names.EndsWith(", "))
                    {
                        names = names.Substring(0, names.Length - 2);
                    }
                    g.DrawString(names, font, Brushes.Black, (float) x, (float) textTop);
                }
            }
        }

        /// <summary>
        /// Not cached, so every call asks App.Instance again and reflects the current links.
        /// </summary>
        public IEnumerable<Category> GetCategories()
        {
            return App.Instance.GetCategoriesForItem(this);
        }

        /// <summary>
        /// Returns a new bitmap of the given size tagged with this item. It stays blank when the
        /// item has no categories.
        /// </summary>
        public System.Drawing.Image GetCategoryImage(int width, int height)
        {
            System.Drawing.Image result;
            System.Drawing.Image image = new Bitmap(width, height);
            image.Tag = this;
            if (!this.GetCategories().Any<Category>())
            {
                result = image;
            }
            else
            {
                Graphics g = Graphics.FromImage(image);
                this.DrawCategoryImage(g, width, height);
                result = image;
            }
            return result;
        }

        /// <summary>
        /// Tags the bitmap with the given item so a consumer can map the image back to it. Drawing
        /// errors are logged, and the possibly partly drawn image is still returned.
        /// </summary>
        public static System.Drawing.Image GetCategoryImagesAndTexts(int width, int height, Font font, System.Drawing.Color backColor, IEnumerable<Category> cats, FolderItem tag)
        {
            System.Drawing.Image image = new Bitmap(width, height);
            image.Tag = tag;
            try
            {
                Graphics g = Graphics.FromImage(image);
                if (!cats.Any<Category>())
                {
                    return image;
                }
                DrawCategoryImagesAndTexts(g, width, height, font, backColor, cats);
            }
            catch (Exception exception)
            {
                Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error, null);
            }
            return image;
        }

        /// <summary>
        /// Joins category.ToString() values and trims the trailing separator. With ";" two
        /// categories give "A;B", and no categories give "".
        /// </summary>
        public static string GetCategoriesCSV(IEnumerable<Category> categories, string seperator)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Category category in categories)
            {
                builder.Append(category.ToString()).Append(seperator);
            }
            if (builder.Length > 0)
            {
                builder.Remove(builder.Length - seperator.Length, seperator.Length);
            }
            return (builder.ToString() ?? "");
        }

        public string GetCategoriesCSV(string seperator)
        {
            return GetCategoriesCSV(this.GetCategories(), seperator);
        }

        /// <summary>
        /// Same joining as GetCategoriesCSV, but over folder OidString values.
        /// </summary>
        public static string GetFolderIDsCSV(IEnumerable<Folder> folders, string seperator)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Folder folder in folders)
            {
                builder.Append(folder.OidString).Append(seperator);
            }
            if (builder.Length > 0)
            {
                builder.Remove(builder.Length - seperator.Length, seperator.Length);
            }
            return (builder.ToString() ?? "");
        }

        /// <summary>
        /// The base versions of these folder members draw nothing and return null or "". Subclasses
        /// can override them.
        /// </summary>
        public virtual System.Drawing.Image GetFolderImagesAndTexts(int width, int height, Font font, System.Drawing.Color backColor)
        {
            return null;
        }

        public virtual void DrawFolderImagesAndTexts(Graphics g, int width, int height, Font font, System.Drawing.Color backColor)
        {
        }

        public virtual string GetFolderNamesCSV(string separator = ", ")
        {
            return "";
        }

        public virtual string GetFoldersCSV(string separator = ";")
        {
            return "";
        }

        public IEnumerable<CustomValue> GetCustomValues()
        {
            return App.Instance.GetCustomValueForItem(this);
        }

        /// <summary>
        /// The base class supports no MIME type, so every call throws.
        /// </summary>
        public override string ToMimeString(string mimeType)
        {
            throw new Exception("ToMimeString not implemented for specified ContentType.");
        }

        /// <summary>
        /// Returns Subject, which is null until a subject is set.
        /// </summary>
        public override string ToString()
        {
            return this.Subject;
        }

        public void RemoveCategoryFromItem(Category cat)
        {
            App.Instance.RemoveCategoryFromItem(this, cat).Wait();
        }

        public override void SetDesiredReferences()
        {
        }

        public virtual bool UserCanSeeDetails(User actingUser)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// XmlIgnore keeps the Outlook EntryID out of XML serialization. Exceptions from
        /// SetPropertyValue are swallowed, so the Outlook import is not interrupted by them.
        /// </summary>
        [XmlIgnore]
        public string LocalOutlookEntryId
        {
            get
            {
                return this.localOutlookEntryId;
            }
            set
            {
                try
                {
                    base.SetPropertyValue<string>("LocalOutlookEntryId", ref this.localOutlookEntryId, value);
                }
                catch (Exception)
                {
                }
            }
        }

        public virtual FolderTypes FolderType
        {
            get
            {
                return FolderTypes.General;
            }
        }

        /// <summary>
        /// For store items the getter builds the text from the current links as category OIDs, each
        /// followed by ";" (for example "a;b;"). Otherwise it returns the buffered text.
        /// </summary>
        public string CategoryIDsCSV
        {
            get
            {
                if (base.IsStoreItem)
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (Category category in this.GetCategories())
                    {
                        builder.Append(category.OID).Append(";");
                    }
                    return builder.ToString();
                }
                return this.tempCategoryIDsCSV;
            }
            set
            {
                // The setter compares with the current text first. "a;b" differs from "a;b;" as
                // text, but the diff below then finds nothing to change.
                if (this.CategoryIDsCSV != value)
                {
                    if (!base.IsStoreItem)
                    {
                        this.tempCategoryIDsCSV = value;
                    }
                    else
                    {
                        // For store items the setter applies only the difference. Starting from
                        // current "a;b;" and given "b;c", it adds c and removes a.
                        string[] currentIdArray = this.CategoryIDsCSV.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        List<string> currentIds = new List<string>(currentIdArray.Length);
                        foreach (string id in currentIdArray)
                        {
                            currentIds.Add(id);
                        }
                        List<string> idsToRemove = new List<string>(currentIds.Count);
                        foreach (string id in currentIds)
                        {
                            idsToRemove.Add(id);
                        }
                        // For store items a null value is treated as empty, which removes every
                        // linked category. For other items the null is stored as given.
                        if (value == null)
                        {
                            value = "";
                        }
                        string[] newIdArray = value.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        List<string> newIds = new List<string>(newIdArray.Length);
                        foreach (string id in newIdArray)
                        {
                            newIds.Add(id);
                        }
                        // Each ID must be a Guid string, otherwise new Guid throws
                        // FormatException. IDs that App.Instance does not know are ignored.
                        foreach (string id in newIds)
                        {
                            idsToRemove.Remove(id);
                            if (!currentIds.Contains(id))
                            {
                                Category categoryToAdd = App.Instance.GetCatergoryById(new Guid(id));
                                if (categoryToAdd != null)
                                {
                                    this.AddCategoryToItem(categoryToAdd);
                                }
                            }
                        }
                        foreach (string id in idsToRemove)
                        {
                            Category categoryToRemove = App.Instance.GetCatergoryById(new Guid(id));
                            if (categoryToRemove != null)
                            {
                                this.RemoveCategoryFromItem(categoryToRemove);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Provides DevExpress criteria operands for filtering on this type. The private
        /// constructor leaves only the static members usable.
        /// </summary>
        public class Fields
        {
            private Fields()
            {
            }

            public static OperandProperty OID
            {
                get
                {
                    return new OperandProperty("OID");
                }
            }
        }

        /// <summary>
        /// Names each followed by ";", trailing one included, in the order App.Instance returns
        /// them.
        /// </summary>
        public string CategoryNamesCSV
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                foreach (Category category in this.GetCategories())
                {
                    builder.Append(category.Name).Append(";");
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Names sorted alphabetically and joined with ", ", without a trailing separator.
        /// </summary>
        public string CategoryNamesCSV2
        {
            get
            {
                return string.Join(", ", from c in this.GetCategories() orderby c.Name select c.Name);
            }
        }

        /// <summary>
        /// The item's OID under the names that the lists' Folders and Categories columns bind: their editors take
        /// it and show the item's folder and category names.
        /// </summary>
        public Guid OIDCopy { get { return base.OID; } }

        /// <summary>
        /// Returns the same OID as OIDCopy.
        /// </summary>
        public Guid OIDCopy2 { get { return base.OID; } }

        /// <summary>
        /// Builds a new 1000 by 18 bitmap with a white background on every read, using CatFont.
        /// </summary>
        public System.Drawing.Image CategoryImage
        {
            get
            {
                return GetCategoryImagesAndTexts(0x3e8, 0x12, CatFont, Color.White, this.GetCategories(), this);
            }
        }

        public string Subject
        {
            get
            {
                return this.subject;
            }
            set
            {
                // The value passes through SyncronizableItem.Truncate300 before it is stored.
                base.SetPropertyValue<string>("Subject", ref this.subject, SyncronizableItem.Truncate300(value));
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                base.SetPropertyValue<string>("Description", ref this.description, value);
            }
        }

        public int Label
        {
            get
            {
                return this.label;
            }
            set
            {
                base.SetPropertyValue<int>("Label", ref this.label, value);
            }
        }

        /// <summary>
        /// Assigned directly, unlike the other properties, which go through SetPropertyValue.
        /// </summary>
        public string DesiredCatIds
        {
            get
            {
                return this.desiredCatIds;
            }
            set
            {
                this.desiredCatIds = value;
            }
        }

        public bool IsPrivate
        {
            get
            {
                return this.isPrivate;
            }
            set
            {
                base.SetPropertyValue<bool>("IsPrivate", ref this.isPrivate, value);
            }
        }
    }
}
