// Stand-in for DevExpress.XtraRichEdit (+ .API.Native, .UI, .Design, .Services, .Export, .Import):
// holds only the members this project calls. A RichEditControl is a RichTextBox; its Document
// reads and changes the text by character positions, and keeps the HTML it was given (plain text
// is written as HTML once it has been edited). An inserted picture stands in the text as one mark
// character (the box draws no pictures) and is written as an image into the HTML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Export;
using DevExpress.XtraRichEdit.Import;

namespace DevExpress.XtraRichEdit.Export
{
    public class DocumentExporterOptions
    {
        public Encoding Encoding { get; set; }
    }

    public class HtmlDocumentExporterOptions : DocumentExporterOptions { }
    public class PlainTextDocumentExporterOptions : DocumentExporterOptions { }
}

namespace DevExpress.XtraRichEdit.Import
{
    public class DocumentImporterOptions
    {
        public Encoding Encoding { get; set; }
    }

    public class HtmlDocumentImporterOptions : DocumentImporterOptions { }
    public class PlainTextDocumentImporterOptions : DocumentImporterOptions { }
}

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Mht, WordML, Doc }
    public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point }
    public enum RichEditViewType { Simple, Draft, PrintLayout }
    public enum RichEditScrollbarVisibility { Auto, Visible, Hidden }

    public class BeforeExportEventArgs : EventArgs
    {
        public BeforeExportEventArgs(DocumentFormat format, DocumentExporterOptions options) { DocumentFormat = format; Options = options; }
        public DocumentFormat DocumentFormat { get; private set; }
        public DocumentExporterOptions Options { get; private set; }
    }
    public delegate void BeforeExportEventHandler(object sender, BeforeExportEventArgs e);

    public class BeforeImportEventArgs : EventArgs
    {
        public BeforeImportEventArgs(DocumentFormat format, DocumentImporterOptions options) { DocumentFormat = format; Options = options; }
        public DocumentFormat DocumentFormat { get; private set; }
        public DocumentImporterOptions Options { get; private set; }
    }
    public delegate void BeforeImportEventHandler(object sender, BeforeImportEventArgs e);

    public class RichEditPopupMenu : DevExpress.Utils.Menu.DXPopupMenu { }

    public class PreparePopupMenuEventArgs : EventArgs
    {
        public PreparePopupMenuEventArgs(RichEditPopupMenu menu) { Menu = menu; }
        public RichEditPopupMenu Menu { get; set; }
    }
    public delegate void PreparePopupMenuEventHandler(object sender, PreparePopupMenuEventArgs e);

    public class RichEditControlOptions
    {
        public RichEditControlOptions() { VerticalScrollbar = new ScrollbarOptions(); HorizontalScrollbar = new ScrollbarOptions(); }
        public ScrollbarOptions VerticalScrollbar { get; private set; }
        public ScrollbarOptions HorizontalScrollbar { get; private set; }
    }

    public class ScrollbarOptions
    {
        public RichEditScrollbarVisibility Visibility { get; set; }
    }

    public class RichEditAppearance
    {
        public RichEditAppearance() { Text = new DevExpress.Utils.AppearanceObject(); }
        public DevExpress.Utils.AppearanceObject Text { get; private set; }
    }

    /// <summary>
    /// Unlike the DevExpress RichEditControl, which is a control of its own built on a document
    /// model, this class inherits every RichTextBox member. Code here can therefore reach members
    /// that the real class does not have.
    /// </summary>
    public class RichEditControl : RichTextBox
    {
        public RichEditControl()
        {
            Document = new Document(this);
            Options = new RichEditControlOptions();
            Appearance = new RichEditAppearance();
        }

        public Document Document { get; private set; }
        public RichEditControlOptions Options { get; private set; }
        public RichEditAppearance Appearance { get; private set; }
        public RichEditViewType ActiveViewType { get; set; }
        public object SpellChecker { get; set; }
        public DevExpress.XtraBars.BarManager MenuManager { get; set; }

        public event BeforeExportEventHandler BeforeExport;
        public event BeforeImportEventHandler BeforeImport;
        public event PreparePopupMenuEventHandler PreparePopupMenu;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right) return;
            var menu = new RichEditPopupMenu();
            menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Cut", (s, a) => Cut()));
            menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Copy", (s, a) => Copy()));
            menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Paste", (s, a) => Paste()));
            var args = new PreparePopupMenuEventArgs(menu);
            if (PreparePopupMenu != null) PreparePopupMenu(this, args);
            if (args.Menu != null) args.Menu.ShowPopup(this, e.Location);
        }

        /// <summary>Inserts a picture chosen in a file dialog at the caret.</summary>
        internal void InsertPicture()
        {
            using (var dialog = new OpenFileDialog { Filter = "Pictures|*.png;*.jpg;*.jpeg;*.gif;*.bmp" })
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    using (Image file = Image.FromFile(dialog.FileName)) Document.InsertImage(new Bitmap(file));
        }

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            using (Stream s = File.OpenRead(fileName)) LoadDocument(s, format);
        }

        /// <summary>Reads text, RTF or HTML (the HTML is kept; its text is shown).</summary>
        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            // Rtf gets PlainTextDocumentImporterOptions here, whereas DevExpress hands
            // BeforeImport an RtfDocumentImporterOptions. Every format other than Html and Rtf,
            // such as OpenXml, Doc or Mht, is read as plain text, whereas DevExpress parses each
            // one in its own format.
            var options = format == DocumentFormat.Html ? (DocumentImporterOptions)new HtmlDocumentImporterOptions() : new PlainTextDocumentImporterOptions();
            if (BeforeImport != null) BeforeImport(this, new BeforeImportEventArgs(format, options));
            string content = new StreamReader(stream, options.Encoding ?? Encoding.UTF8, true).ReadToEnd();
            if (format == DocumentFormat.Html) Document.HtmlText = content;
            else if (format == DocumentFormat.Rtf) Document.RtfText = content;
            else Document.Text = content;
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            using (Stream s = File.Create(fileName)) SaveDocument(s, format);
        }

        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            var options = format == DocumentFormat.Html ? (DocumentExporterOptions)new HtmlDocumentExporterOptions() : new PlainTextDocumentExporterOptions();
            if (BeforeExport != null) BeforeExport(this, new BeforeExportEventArgs(format, options));
            // OpenXml, Doc, Mht and every other format besides Html and Rtf are written as plain
            // text here, whereas DevExpress writes each one in its own format. Rtf likewise gets
            // PlainTextDocumentExporterOptions rather than an RTF options class.
            string content = format == DocumentFormat.Html ? Document.HtmlText : format == DocumentFormat.Rtf ? Rtf : Text;
            byte[] bytes = (options.Encoding ?? new UTF8Encoding(false)).GetBytes(content);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace DevExpress.XtraRichEdit.Services
{
    /// <summary>Gives the URIs under which an HTML export refers to images and styles.</summary>
    public interface IUriProvider
    {
        string CreateImageUri(string rootUri, Image image, string relativeUri);
        string CreateCssUri(string rootUri, string styleText, string relativeUri);
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum SearchOptions { None = 0, CaseSensitive = 1, WholeWord = 2 }
    public enum StrikeoutType { None, Single, Double }
    public enum UnderlineType { None, Single, Double, Dotted }
    public enum ParagraphAlignment { Left, Right, Center, Justify }

    public class DocumentPosition
    {
        private readonly int position;
        public DocumentPosition(int position) { this.position = position; }
        public int ToInt() { return position; }
        public override string ToString() { return position.ToString(); }
    }

    public class DocumentRange
    {
        public DocumentRange(int start, int length) { Start = new DocumentPosition(start); End = new DocumentPosition(start + length); }
        public DocumentPosition Start { get; private set; }
        public DocumentPosition End { get; private set; }
        public int Length { get { return End.ToInt() - Start.ToInt(); } }
    }

    public class CharacterProperties
    {
        internal DocumentRange Range;
        public string FontName { get; set; }
        public float? FontSize { get; set; }
        public bool? Bold { get; set; }
        public bool? Italic { get; set; }
        public bool? Hidden { get; set; }
        public bool? Subscript { get; set; }
        public bool? Superscript { get; set; }
        public StrikeoutType? Strikeout { get; set; }
        public UnderlineType? Underline { get; set; }
        public Color? ForeColor { get; set; }
        public Color? BackColor { get; set; }
    }

    public class ParagraphProperties
    {
        internal DocumentRange Range;
        public ParagraphAlignment? Alignment { get; set; }
        public float? LeftIndent { get; set; }
        public float? RightIndent { get; set; }
    }

    public class SectionMargins
    {
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }

    public class Section
    {
        public Section() { Margins = new SectionMargins(); }
        public SectionMargins Margins { get; private set; }
    }

    /// <summary>The text of a RichEditControl, addressed by character positions.</summary>
    public class Document
    {
        private readonly RichTextBox box;
        private readonly Dictionary<char, Image> images = new Dictionary<char, Image>();
        private string html;
        private string textOfHtml;

        internal Document(RichTextBox box)
        {
            this.box = box;
            Sections = new List<Section> { new Section() };
            Links = new List<DocumentRange>();
        }

        public DocumentUnit Unit { get; set; }
        public List<Section> Sections { get; private set; }
        public List<DocumentRange> Links { get; private set; }
        public DocumentRange Range { get { return new DocumentRange(0, box.TextLength); } }

        public DocumentPosition CaretPosition
        {
            get { return new DocumentPosition(box.SelectionStart); }
            set { box.Select(Clamp(value.ToInt()), 0); }
        }

        private int Clamp(int pos) { return Math.Max(0, Math.Min(pos, box.TextLength)); }

        public DocumentPosition CreatePosition(int start) { return new DocumentPosition(Clamp(start)); }
        public DocumentRange CreateRange(int start, int length) { return new DocumentRange(Clamp(start), Math.Max(0, Math.Min(length, box.TextLength - Clamp(start)))); }
        public DocumentRange CreateRange(DocumentPosition start, int length) { return CreateRange(start.ToInt(), length); }

        public string Text
        {
            get { return box.Text; }
            set { box.Text = value ?? ""; }
        }

        public string RtfText
        {
            get { return box.Rtf; }
            set { box.Rtf = value; }
        }

        /// <summary>The HTML the document was loaded from while its text is unchanged; else its text written as HTML.</summary>
        public string HtmlText
        {
            get { return GetHtmlText(Range, null); }
            set
            {
                box.Text = HtmlToText(value ?? "");
                html = value;
                textOfHtml = box.Text;
            }
        }

        /// <summary>
        /// Both methods are empty here, so each change reaches the box at once. In DevExpress,
        /// BeginUpdate holds back layout and redrawing until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        public string GetText(DocumentRange range)
        {
            int start = Clamp(range.Start.ToInt());
            return box.Text.Substring(start, Math.Max(0, Math.Min(range.Length, box.TextLength - start)));
        }

        /// <summary>The range as HTML, its pictures under the provider's URIs (without one, inline as data).</summary>
        public string GetHtmlText(DocumentRange range, Services.IUriProvider provider)
        {
            string text = GetText(range);
            if (html != null && text == textOfHtml) return html;
            string body = TextToHtml(text);
            foreach (KeyValuePair<char, Image> picture in images)
                body = body.Replace(WebUtility.HtmlEncode(picture.Key.ToString()), "<img src=\"" + (provider != null ? provider.CreateImageUri("", picture.Value, "") : DataUri(picture.Value)) + "\">");
            return body;
        }

        private static string DataUri(Image image)
        {
            using (var png = new MemoryStream())
            {
                image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                return "data:image/png;base64," + Convert.ToBase64String(png.ToArray());
            }
        }

        /// <summary>Puts the picture's mark (a character of the private use area) in place of the selection.</summary>
        internal void InsertImage(Image image)
        {
            char mark = (char)(0xE000 + images.Count);
            images.Add(mark, image);
            box.SelectedText = mark.ToString();
        }

        public DocumentRange InsertText(DocumentPosition pos, string text)
        {
            int p = Clamp(pos.ToInt());
            text = (text ?? "").Replace("\r\n", "\n");
            box.Select(p, 0);
            box.SelectedText = text;
            return new DocumentRange(p, text.Length);
        }

        /// <summary>Inserts RTF at the position; text that is not RTF is inserted as it is.</summary>
        public DocumentRange InsertRtfText(DocumentPosition pos, string rtfText)
        {
            if (rtfText == null || !rtfText.TrimStart().StartsWith(@"{\rtf")) return InsertText(pos, rtfText);
            int p = Clamp(pos.ToInt()), before = box.TextLength;
            box.Select(p, 0);
            try { box.SelectedRtf = rtfText; }
            catch (ArgumentException) { return InsertText(pos, rtfText); }
            return new DocumentRange(p, box.TextLength - before);
        }

        public void Delete(DocumentRange range)
        {
            DocumentRange r = CreateRange(range.Start, range.Length);
            box.Select(r.Start.ToInt(), r.Length);
            box.SelectedText = "";
        }

        public DocumentRange[] FindAll(string text, SearchOptions options)
        {
            if (string.IsNullOrEmpty(text)) return new DocumentRange[0];
            string pattern = Regex.Escape(text);
            if ((options & SearchOptions.WholeWord) != 0) pattern = @"\b" + pattern + @"\b";
            return FindAll(new Regex(pattern, (options & SearchOptions.CaseSensitive) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase));
        }

        public DocumentRange[] FindAll(Regex regex)
        {
            return regex.Matches(box.Text).Cast<Match>().Select(m => new DocumentRange(m.Index, m.Length)).ToArray();
        }

        public int ReplaceAll(string find, string replaceWith, SearchOptions options)
        {
            DocumentRange[] found = FindAll(find, options);
            foreach (DocumentRange r in found.Reverse())
            {
                box.Select(r.Start.ToInt(), r.Length);
                box.SelectedText = replaceWith ?? "";
            }
            return found.Length;
        }

        public CharacterProperties BeginUpdateCharacters(DocumentRange range) { return new CharacterProperties { Range = range }; }

        /// <summary>Applies the set font, style and colours to the range (hidden text stays shown).</summary>
        public void EndUpdateCharacters(CharacterProperties cp)
        {
            DocumentRange r = CreateRange(cp.Range.Start, cp.Range.Length);
            int selStart = box.SelectionStart, selLength = box.SelectionLength;
            box.Select(r.Start.ToInt(), r.Length);
            Font current = box.SelectionFont ?? box.Font;
            FontStyle style = current.Style;
            Func<FontStyle, bool?, FontStyle> set = (flag, on) => on == null ? style : on.Value ? style | flag : style & ~flag;
            style = set(FontStyle.Bold, cp.Bold);
            style = set(FontStyle.Italic, cp.Italic);
            // Any underline or strikeout type other than None becomes the font's single line, so
            // Double and Dotted show as single lines here, unlike DevExpress. Subscript and
            // Superscript are never applied either, although DevExpress applies them.
            if (cp.Underline != null) style = set(FontStyle.Underline, cp.Underline != UnderlineType.None);
            if (cp.Strikeout != null) style = set(FontStyle.Strikeout, cp.Strikeout != StrikeoutType.None);
            box.SelectionFont = new Font(cp.FontName ?? current.FontFamily.Name, cp.FontSize ?? current.Size, style);
            if (cp.ForeColor != null) box.SelectionColor = cp.ForeColor.Value;
            if (cp.BackColor != null) box.SelectionBackColor = cp.BackColor.Value;
            box.Select(selStart, selLength);
        }

        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range) { return new ParagraphProperties { Range = range }; }

        public void EndUpdateParagraphs(ParagraphProperties pp)
        {
            // Unlike DevExpress, this leaves the range selected afterwards. The indents are also
            // taken as pixels whatever Document.Unit says, whereas DevExpress reads them in that
            // unit.
            box.Select(pp.Range.Start.ToInt(), pp.Range.Length);
            if (pp.LeftIndent != null) box.SelectionIndent = (int)pp.LeftIndent.Value;
            if (pp.RightIndent != null) box.SelectionRightIndent = (int)pp.RightIndent.Value;
            if (pp.Alignment == null) return;
            // Justify falls back to Left here, because HorizontalAlignment has no justified value.
            // DevExpress justifies the text.
            box.SelectionAlignment = pp.Alignment == ParagraphAlignment.Center ? HorizontalAlignment.Center
                : pp.Alignment == ParagraphAlignment.Right ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        internal static string TextToHtml(string text)
        {
            string body = WebUtility.HtmlEncode(text ?? "").Replace("\r\n", "\n").Replace("\n", "<br>\r\n");
            return "<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\r\n</head>\r\n<body>\r\n" + body + "\r\n</body>\r\n</html>";
        }

        internal static string HtmlToText(string html)
        {
            string s = Regex.Replace(html, @"<(script|style|head)[^>]*>.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\s*\r?\n\s*", " ");
            s = Regex.Replace(s, @"<br\s*/?>|</p\s*>|</div\s*>|</tr\s*>|</li\s*>|</h[1-6]\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            return WebUtility.HtmlDecode(s).Trim('\n', ' ');
        }
    }
}

namespace DevExpress.XtraRichEdit.Design
{
    public class RepositoryItemRichEditFontSizeEdit : DevExpress.XtraEditors.Repository.RepositoryItemComboBox
    {
        public RichEditControl Control { get; set; }
    }
}

namespace DevExpress.XtraRichEdit.UI
{
    /// <summary>Connects the editing bar items to a RichEditControl.</summary>
    public class RichEditBarController : Component, ISupportInitialize
    {
        public RichEditBarController() { BarItems = new List<DevExpress.XtraBars.BarItem>(); }
        public RichEditControl RichEditControl { get; set; }
        public List<DevExpress.XtraBars.BarItem> BarItems { get; private set; }
        public void BeginInit() { }

        /// <summary>Joins the items to the editor joined at the time of a click (none: they do nothing).</summary>
        public void EndInit()
        {
            foreach (DevExpress.XtraBars.BarItem item in BarItems) item.ItemClick += (s, e) => Run(item);
        }

        private void Run(DevExpress.XtraBars.BarItem item)
        {
            RichEditControl editor = RichEditControl;
            if (editor == null) return;
            // Only these four item types do anything here. The font, paragraph, list and field
            // items are hooked to clicks but run nothing, whereas in DevExpress each item runs its
            // own command.
            if (item is CutItem) editor.Cut();
            else if (item is CopyItem) editor.Copy();
            else if (item is PasteItem) editor.Paste();
            else if (item is InsertPictureItem) editor.InsertPicture();
        }
    }

    public class ClipboardRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
    public class FontRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
    public class ParagraphRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
    public class IllustrationsRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
    public class MailMergeRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }

    public class CutItem : DevExpress.XtraBars.BarButtonItem { }
    public class CopyItem : DevExpress.XtraBars.BarButtonItem { }
    public class PasteItem : DevExpress.XtraBars.BarButtonItem { }
    public class ClearFormattingItem : DevExpress.XtraBars.BarButtonItem { }
    public class FontSizeIncreaseItem : DevExpress.XtraBars.BarButtonItem { }
    public class FontSizeDecreaseItem : DevExpress.XtraBars.BarButtonItem { }
    public class IncreaseIndentItem : DevExpress.XtraBars.BarButtonItem { }
    public class DecreaseIndentItem : DevExpress.XtraBars.BarButtonItem { }
    public class ShowFontFormItem : DevExpress.XtraBars.BarButtonItem { }
    public class ShowParagraphFormItem : DevExpress.XtraBars.BarButtonItem { }
    public class InsertPictureItem : DevExpress.XtraBars.BarButtonItem { }
    public class InsertMergeFieldItem : DevExpress.XtraBars.BarButtonItem { }
    public class ShowAllFieldCodesItem : DevExpress.XtraBars.BarButtonItem { }
    public class ShowAllFieldResultsItem : DevExpress.XtraBars.BarButtonItem { }
    public class ChangeFontColorItem : DevExpress.XtraBars.BarButtonItem { }
    public class ChangeFontBackColorItem : DevExpress.XtraBars.BarButtonItem { }
    public class ToggleFontBoldItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontItalicItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontUnderlineItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontDoubleUnderlineItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontStrikeoutItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontDoubleStrikeoutItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontSuperscriptItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleFontSubscriptItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleParagraphAlignmentLeftItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleParagraphAlignmentCenterItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleParagraphAlignmentRightItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleParagraphAlignmentJustifyItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleNumberingListItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleBulletedListItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleMultiLevelListItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleShowWhitespaceItem : DevExpress.XtraBars.BarCheckItem { }
    public class ToggleViewMergedDataItem : DevExpress.XtraBars.BarCheckItem { }
    public class ChangeFontNameItem : DevExpress.XtraBars.BarEditItem { }
    public class ChangeFontSizeItem : DevExpress.XtraBars.BarEditItem { }
}
