// Stands in for DevExpress (namespaces DevExpress.Utils and DevExpress.Utils.Drawing): holds only the members this
// project calls. Appearances, formats and super tool tips are plain data that the WinForms
// stand-in controls apply where a WinForms control has the matching property.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
    public enum ToolTipType { Default, Standard, SuperTip }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    /// <summary>Display/edit format of a value: FormatType chooses how FormatString is applied.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        public string GetDisplayText(object val)
        {
            if (val == null || val == DBNull.Value) return "";
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && val is IFormattable)
                return ((IFormattable)val).ToString(FormatString, null);
            return val.ToString();
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>Colours, font and text layout of a painted element.</summary>
    public class AppearanceObject
    {
        private Font font;
        private Color foreColor, backColor;

        public AppearanceObject() { Options = new AppearanceOptions(); TextOptions = new TextOptions(); }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }
        public Color BorderColor { get; set; }
        public Color BackColor2 { get; set; }
        public Image Image { get; set; }

        public Font Font
        {
            get { return font ?? Control.DefaultFont; }
            set { font = value; Options.UseFont = value != null; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        protected void OnChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        /// <summary>Takes over the values that this appearance does not set itself.</summary>
        public void Combine(AppearanceObject other)
        {
            if (other == null) return;
            if (!Options.UseFont && other.Options.UseFont) Font = other.Font;
            if (!Options.UseForeColor && other.Options.UseForeColor) ForeColor = other.ForeColor;
            if (!Options.UseBackColor && other.Options.UseBackColor) BackColor = other.BackColor;
        }

        public Brush GetBackBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor);
        }

        public Brush GetForeBrush(GraphicsCache cache)
        {
            return cache.GetSolidBrush(ForeColor.IsEmpty ? SystemColors.WindowText : ForeColor);
        }

        public void DrawBackground(GraphicsCache cache, Rectangle bounds)
        {
            cache.Graphics.FillRectangle(GetBackBrush(cache), bounds);
        }

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            DrawBackground(cache, bounds);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            cache.Graphics.DrawString(text, Font, GetForeBrush(cache), bounds);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, Font font, Brush foreBrush, StringFormat format)
        {
            cache.Graphics.DrawString(text, font, foreBrush, bounds, format);
        }

        /// <summary>Puts the set values on a WinForms control.</summary>
        internal void ApplyTo(Control control)
        {
            if (font != null) control.Font = font;
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
            if (!backColor.IsEmpty && backColor != Color.Transparent) control.BackColor = backColor;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; private set; }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public Font Font { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class ToolTipItemCollection : List<ToolTipItem>
    {
        public ToolTipItem Add(string text)
        {
            ToolTipItem item = new ToolTipItem { Text = text };
            Add(item);
            return item;
        }

        public ToolTipTitleItem AddTitle(string text)
        {
            ToolTipTitleItem item = new ToolTipTitleItem { Text = text };
            Add(item);
            return item;
        }
    }

    public class SuperToolTipSetupArgs
    {
        public ToolTipItem Title { get; } = new ToolTipTitleItem();
        public ToolTipItem Contents { get; } = new ToolTipItem();
        public ToolTipItem Footer { get; } = new ToolTipItem();
        public bool ShowFooterSeparator { get; set; }
    }

    /// <summary>A tool tip made of items (title, text); shown as plain text by the stand-in controls.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        /// <summary>
        /// ShowFooterSeparator is ignored here, while DevExpress adds a separator item above the
        /// footer when it is set.
        /// </summary>
        public void Setup(SuperToolTipSetupArgs args)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.Add(args.Title);
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(args.Contents);
            if (!string.IsNullOrEmpty(args.Footer.Text)) Items.Add(args.Footer);
        }

        public override string ToString()
        {
            List<string> lines = new List<string>();
            foreach (ToolTipItem item in Items)
                if (!string.IsNullOrEmpty(item.Text)) lines.Add(item.Text);
            return string.Join(Environment.NewLine, lines);
        }
    }

    public class LayoutUpgradeEventArgs : EventArgs
    {
        public LayoutUpgradeEventArgs(string previousVersion) { PreviousVersion = previousVersion; }
        public string PreviousVersion { get; private set; }
    }

    public delegate void LayoutUpgradeEventHandler(object sender, LayoutUpgradeEventArgs e);

    /// <summary>Shows the tool tips of the controls it is set on.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip();

        public ToolTipController() { }
        public ToolTipController(IContainer container) : this() { if (container != null) container.Add(this); }

        public event ToolTipControllerShowEventHandler BeforeShow;

        /// <summary>The object under the mouse that the shown tool tip is about.</summary>
        public object ActiveObject { get; private set; }

        public bool Active { get { return toolTip.Active; } set { toolTip.Active = value; } }
        public int AutoPopDelay { get { return toolTip.AutoPopDelay; } set { toolTip.AutoPopDelay = value; } }

        /// <summary>For the stand-in controls: shows a tool tip about an object at a control's point, after BeforeShow may fill it.</summary>
        internal void ShowHint(Control control, object activeObject, Point point)
        {
            ActiveObject = activeObject;
            ToolTipControllerShowEventArgs e = new ToolTipControllerShowEventArgs();
            if (BeforeShow != null) BeforeShow(this, e);
            string text = e.SuperTip != null ? e.SuperTip.ToString() : e.ToolTip;
            if (!string.IsNullOrEmpty(text)) toolTip.Show(text, control, point, AutoPopDelay);
        }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipType ToolTipType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
        public string Title { get; set; }
    }

    public delegate void ToolTipControllerShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
            : base(button, clicks, x, y, delta) { }

        public bool Handled { get; set; }

        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    /// <summary>A Graphics with a cache of solid brushes.</summary>
    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

        public GraphicsCache(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; private set; }

        public Brush GetSolidBrush(Color color)
        {
            SolidBrush brush;
            if (!brushes.TryGetValue(color, out brush))
                brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public void FillRectangle(Brush brush, Rectangle rect) { Graphics.FillRectangle(brush, rect); }

        public void Dispose()
        {
            foreach (SolidBrush b in brushes.Values) b.Dispose();
            brushes.Clear();
        }
    }
}
