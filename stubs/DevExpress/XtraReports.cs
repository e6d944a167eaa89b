// Stand-in for DevExpress.XtraReports.UI: holds only the members this project calls.
// A report is bands of placed labels; CreateDocument lays them out on the pages of its
// PrintingSystem (the detail band once per data record), which previews, prints and writes PDF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// Imitates the report classes: a report lays out the visible controls of its bands as print
    /// items on pages, with the bands in a fixed order and the detail band repeated for each record
    /// of its data source, and preview, print and PDF export each rebuild that layout before
    /// handing it to the PrintingSystem.
    /// </summary>
    public enum TextAlignment
    {
        TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight,
        TopJustify, MiddleJustify, BottomJustify
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString;
        }
        public string PropertyName { get; private set; }
        public object DataSource { get; private set; }
        public string DataMember { get; private set; }
        public string FormatString { get; private set; }
    }

    public class XRBindingCollection : List<XRBinding>
    {
        public XRBinding Add(string propertyName, object dataSource, string dataMember)
        {
            return Add(propertyName, dataSource, dataMember, null);
        }

        public XRBinding Add(string propertyName, object dataSource, string dataMember, string formatString)
        {
            var b = new XRBinding(propertyName, dataSource, dataMember, formatString);
            Add(b);
            return b;
        }
    }

    public class XRControlCollection : List<XRControl>
    {
        private readonly XRControl owner;
        internal XRControlCollection(XRControl owner) { this.owner = owner; }
        public new void Add(XRControl control) { control.Parent = owner; base.Add(control); }
        public new void AddRange(IEnumerable<XRControl> controls) { foreach (XRControl c in controls) Add(c); }
    }

    public class XRControl : Component
    {
        public XRControl()
        {
            Controls = new XRControlCollection(this);
            DataBindings = new XRBindingCollection();
            Font = new Font("Times New Roman", 9.75f);
            ForeColor = Color.Black;
            Size = new Size(100, 23);
            WordWrap = true;
            CanGrow = true;
        }

        public string Name { get; set; }
        public virtual string Text { get; set; }
        public object Tag { get; set; }
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get; private set; }
        public XRBindingCollection DataBindings { get; private set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool WordWrap { get; set; }
        public bool CanGrow { get; set; }
        public bool CanShrink { get; set; }
        public bool AutoWidth { get; set; }
        public bool Multiline { get; set; }
        public bool Visible { get; set; } = true;
        public Point Location { get; set; }
        public Size Size { get; set; }

        public PointF LocationF { get { return Location; } set { Location = Point.Round(value); } }
        public SizeF SizeF { get { return Size; } set { Size = Size.Round(value); } }
        public int Left { get { return Location.X; } set { Location = new Point(value, Location.Y); } }
        public int Top { get { return Location.Y; } set { Location = new Point(Location.X, value); } }
        public int Width { get { return Size.Width; } set { Size = new Size(value, Size.Height); } }
        public virtual int Height { get { return Size.Height; } set { Size = new Size(Size.Width, value); } }
        public int Right { get { return Location.X + Size.Width; } }
        public int Bottom { get { return Location.Y + Size.Height; } }
        public Rectangle Bounds { get { return new Rectangle(Location, Size); } set { Location = value.Location; Size = value.Size; } }

        /// <summary>Adds what the control prints within bounds (page coordinates) to the page.</summary>
        internal virtual void PrintTo(List<PrintItem> page, RectangleF bounds, object record)
        {
            // Only text, font, colors and borders are printed, unlike DevExpress: alignment, word
            // wrap and CanGrow are ignored, and a picture box prints no image.
            page.Add(new PrintItem { Text = TextFor(record), Bounds = bounds, Font = Font, ForeColor = ForeColor, BackColor = BackColor, Borders = Borders });
        }

        /// <summary>The text shown for a record: the bound member's value, else Text.</summary>
        internal string TextFor(object record)
        {
            XRBinding b = DataBindings.FirstOrDefault(x => x.PropertyName == "Text");
            if (b == null || record == null) return Text;
            string member = b.DataMember ?? "";
            // Only the part after the last dot is looked up on the record, unlike DevExpress,
            // which follows the whole data member path.
            int dot = member.LastIndexOf('.');
            if (dot >= 0) member = member.Substring(dot + 1);
            PropertyDescriptor p = TypeDescriptor.GetProperties(record).Find(member, true);
            object v = p == null ? null : p.GetValue(record);
            if (v == null || v is DBNull) return "";
            return string.IsNullOrEmpty(b.FormatString) ? v.ToString() : string.Format(b.FormatString, v);
        }
    }

    public class XRLabel : XRControl { }

    /// <summary>Starts a new page where it stands.</summary>
    public class XRPageBreak : XRControl { }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
    }

    public class Band : XRControl
    {
        public Band() { Height = 100; }
    }

    public class DetailBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }

    public class BandCollection : List<Band>
    {
        public Band GetBandByType(Type bandType) { return this.FirstOrDefault(b => bandType.IsInstanceOfType(b)); }
        public Band this[string name] { get { return this.FirstOrDefault(b => b.Name == name); } }
    }

    public class XtraReport : Component
    {
        /// <summary>
        /// The page header and page footer each print once in this order, and the margin bands
        /// never print, unlike DevExpress, which repeats page headers and footers on every page.
        /// </summary>
        private static readonly Type[] BandOrder =
            { typeof(ReportHeaderBand), typeof(PageHeaderBand), typeof(DetailBand), typeof(ReportFooterBand), typeof(PageFooterBand) };

        public XtraReport()
        {
            Bands = new BandCollection();
            PrintingSystem = new PrintingSystem();
        }

        public BandCollection Bands { get; private set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string Name { get; set; }
        public PrintingSystem PrintingSystem { get; private set; }

        public Margins Margins
        {
            get { return PrintingSystem.PageSettings.Margins; }
            set { PrintingSystem.PageSettings.Margins = value; }
        }

        public bool Landscape
        {
            get { return PrintingSystem.PageSettings.Landscape; }
            set { PrintingSystem.PageSettings.Landscape = value; }
        }

        public PaperKind PaperKind
        {
            get { return PrintingSystem.PageSettings.PaperKind; }
            set { PrintingSystem.PageSettings.PaperKind = value; }
        }

        public Size PageSize { get { return Size.Round(PrintingSystem.PageSize); } }
        /// <summary>
        /// Setting the page width or height does nothing in this stub, unlike DevExpress, where it
        /// sets the page size.
        /// </summary>
        public int PageWidth { get { return PageSize.Width; } set { } }
        public int PageHeight { get { return PageSize.Height; } set { } }

        /// <summary>Lays the bands out on pages: headers once, the detail band once per record.</summary>
        public virtual void CreateDocument()
        {
            PrintingSystem.ClearContent();
            AddPages();
        }

        /// <summary>Lays the bands out on new pages after those the document holds.</summary>
        internal void AddPages()
        {
            RectangleF area = PrintingSystem.ContentBounds;
            List<object> records = Records();
            var page = new List<PrintItem>();
            PrintingSystem.Pages.Add(page);
            float y = area.Top;
            foreach (Type type in BandOrder)
            {
                foreach (Band band in Bands.Where(b => type.IsInstanceOfType(b)))
                {
                    IEnumerable<object> passes = band is DetailBand && records.Count > 0 ? records : new List<object> { null };
                    foreach (object record in passes)
                    {
                        int height = Math.Max(band.Height, band.Controls.Count == 0 ? 0 : band.Controls.Max(c => c.Bottom));
                        if (y + height > area.Bottom && page.Count > 0)
                        {
                            page = new List<PrintItem>();
                            PrintingSystem.Pages.Add(page);
                            y = area.Top;
                        }
                        float shift = 0;
                        foreach (XRControl c in band.Controls.Where(c => c.Visible).OrderBy(c => c.Top))
                        {
                            // A page break, or a control that runs past the page, goes on to a new page.
                            if (page.Count > 0 && c.Top > shift && (c is XRPageBreak || y + c.Bottom - shift > area.Bottom))
                            {
                                page = new List<PrintItem>();
                                PrintingSystem.Pages.Add(page);
                                y = area.Top;
                                shift = c.Top;
                            }
                            if (!(c is XRPageBreak))
                                c.PrintTo(page, new RectangleF(area.Left + c.Left, y + c.Top - shift, c.Width, c.Height), record);
                        }
                        y += height - shift;
                    }
                }
            }
        }

        private List<object> Records()
        {
            object source = DataSource;
            if (source is IListSource) source = ((IListSource)source).GetList();
            IEnumerable list = source as IEnumerable;
            return list == null || source is string ? new List<object>() : list.Cast<object>().ToList();
        }

        /// <summary>
        /// Opens the modal preview, unlike DevExpress, whose ShowPreview opens a preview that is
        /// not modal.
        /// </summary>
        public void ShowPreview() { ShowPreviewDialog(); }
        public void ShowPreviewDialog() { CreateDocument(); PrintingSystem.ShowPreviewDialog(); }
        public void ShowPageSetupDialog() { PrintingSystem.PageSetup(); }
        public void Print() { CreateDocument(); PrintingSystem.Print(); }
        public void PrintDialog() { CreateDocument(); PrintingSystem.PrintDlg(); }
        public void ExportToPdf(string path) { CreateDocument(); PrintingSystem.ExportToPdf(path); }
    }

    public class ReportPrintTool : IDisposable
    {
        public ReportPrintTool(XtraReport report) { Report = report; }
        public XtraReport Report { get; private set; }
        public PrintingSystem PrintingSystem { get { return Report.PrintingSystem; } }
        public void ShowPreview() { Report.ShowPreviewDialog(); }
        public void ShowPreviewDialog() { Report.ShowPreviewDialog(); }
        public void ShowPageSetup() { Report.ShowPageSetupDialog(); }
        public void Print() { Report.Print(); }
        /// <summary>
        /// Always gives true in this stub, unlike DevExpress, which gives the result of the print
        /// dialog.
        /// </summary>
        public bool? PrintDialog() { Report.PrintDialog(); return true; }
        public void Dispose() { }
    }
}
