// Stand-in for the enums, style objects and Office 2007 colour table of DevComponents DotNetBar: holds
// only the members this project calls (010 designer code sets the styles, which the stand-in controls keep
// as plain values; 010 drawing code reads the colour table through Configuration.ConfigurationLocal.ColorTable).
using System.Collections.Generic;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    [System.Flags]
    public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8 }
    public enum eBorderType { None, SingleLine, Etched, RaisedInner }
    public enum eStyleBorderType { None, Solid }
    public enum eStyleTextAlignment { Near, Center, Far }
    public enum eCornerType { Square, Rounded }
    public enum eColorSchemePart
    {
        None, BarBackground, BarBackground2, BarDockedBorder, ItemPressedBackground, ItemPressedBackground2,
        ItemText, PanelBackground, PanelBackground2, PanelBorder, PanelText
    }
    /// <summary>
    /// Only Office2007 is defined here, while DotNetBar's enum also has older styles such as
    /// Office2003 and VS2005.
    /// </summary>
    public enum eDotNetBarStyle { Office2007 }
    public enum eButtonStyle { Default, ImageAndText }
    public enum eCheckBoxStyle { CheckBox, RadioButton }
    public enum eCollapseDirection { TopToBottom }
    public enum eBackgroundImagePosition { Tile }
    public enum eSplitterStyle { Office2007 }
    public enum eTabLayoutType { FixedWithNavigationBox }
    public enum eTabStripStyle { VS2005Dock, Office2007Document }
    public enum eTitleImagePosition { Left, Right }
    public enum eBubbleButtonAlignment { Bottom }

    /// <summary>A colour given directly or as a part of the colour scheme.</summary>
    public class ColorEx
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    /// <summary>Style of panels, titles and tab panels.</summary>
    public class ItemStyle
    {
        private readonly ColorEx backColor1 = new ColorEx(), backColor2 = new ColorEx(), borderColor = new ColorEx(), foreColor = new ColorEx();
        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get { return backColor1; } }
        public ColorEx BackColor2 { get { return backColor2; } }
        public ColorEx BorderColor { get { return borderColor; } }
        public ColorEx ForeColor { get { return foreColor; } }
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public int GradientAngle { get; set; }
        public eBackgroundImagePosition BackgroundImagePosition { get; set; }
    }

    /// <summary>Style of GroupPanel and of the bubble bar's button area.</summary>
    public class ElementStyle
    {
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingBottom { get; set; }
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        /// <summary>Name of a predefined style ("TextBoxBorder", "ListViewBorder").</summary>
        public string Class { get; set; }
    }

    public class ColorScheme
    {
        public Color ItemDesignTimeBorder { get; set; }
    }

    public class SubItemsCollection : List<BaseItem>
    {
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Black }

    public class LinearGradientColorTable
    {
        public LinearGradientColorTable(Color start, Color end)
        {
            Start = start;
            End = end;
        }

        public Color Start { get; set; }
        public Color End { get; set; }
    }

    /// <summary>The colours the Office 2007 renderer paints with; here taken from the system colours.</summary>
    public class Office2007ColorTable
    {
        /// <summary>
        /// Unlike DotNetBar, where these colours follow the chosen Office 2007 colour scheme, every
        /// colour here comes from SystemColors, so it changes with the Windows colour settings.
        /// Only the parts and states set below are non-null: for example, CheckBoxItem has only
        /// Default, and each button table has only MouseOver, Pressed and Checked. ButtonItemColors
        /// holds the single key "Office2007WithBackground", so looking up any other key with the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public Office2007ColorTable()
        {
            var light = new LinearGradientColorTable(SystemColors.ControlLightLight, SystemColors.Control);
            var dark = new LinearGradientColorTable(SystemColors.Control, SystemColors.ControlDark);
            var highlight = new LinearGradientColorTable(SystemColors.ControlLightLight, SystemColors.Highlight);
            Bar = new Office2007BarColorTable { PopupToolbarBackground = light };
            Menu = new Office2007MenuColorTable { Background = light };
            CheckBoxItem = new Office2007CheckBoxColorTable { Default = new Office2007CheckBoxStateColorTable { CheckBackground = light } };
            RibbonBar = new Office2007RibbonBarColorTable { MouseOver = new Office2007RibbonBarStateColorTable { TopBackground = highlight } };
            RibbonControl = new Office2007RibbonColorTable { PanelTopBackground = light, PanelBottomBackground = dark };
            var button = new Office2007ButtonItemColorTable
            {
                MouseOver = new Office2007ButtonItemStateColorTable { TopBackground = light, BottomBackground = highlight },
                Pressed = new Office2007ButtonItemStateColorTable { TopBackground = highlight, BottomBackground = dark },
                Checked = new Office2007ButtonItemStateColorTable { TopBackground = highlight, BottomBackground = highlight }
            };
            ButtonItemColors = new Dictionary<string, Office2007ButtonItemColorTable> { { "Office2007WithBackground", button } };
            Form = new Office2007FormColorTable
            {
                Active = new Office2007FormStateColorTable
                {
                    BorderColors = new[] { SystemColors.ActiveBorder, SystemColors.ControlDark },
                    CaptionTopBackground = new LinearGradientColorTable(SystemColors.GradientActiveCaption, SystemColors.ActiveCaption),
                    CaptionBottomBackground = new LinearGradientColorTable(SystemColors.ActiveCaption, SystemColors.GradientActiveCaption),
                    CaptionText = SystemColors.ActiveCaptionText
                },
                Inactive = new Office2007FormStateColorTable
                {
                    BorderColors = new[] { SystemColors.InactiveBorder, SystemColors.ControlDark },
                    CaptionTopBackground = new LinearGradientColorTable(SystemColors.GradientInactiveCaption, SystemColors.InactiveCaption),
                    CaptionBottomBackground = new LinearGradientColorTable(SystemColors.InactiveCaption, SystemColors.GradientInactiveCaption),
                    CaptionText = SystemColors.InactiveCaptionText
                }
            };
        }

        public Office2007BarColorTable Bar { get; set; }
        public Office2007MenuColorTable Menu { get; set; }
        public Office2007CheckBoxColorTable CheckBoxItem { get; set; }
        public Office2007RibbonBarColorTable RibbonBar { get; set; }
        public Office2007RibbonColorTable RibbonControl { get; set; }
        public Office2007FormColorTable Form { get; set; }
        public Dictionary<string, Office2007ButtonItemColorTable> ButtonItemColors { get; private set; }
    }

    public class Office2007BarColorTable { public LinearGradientColorTable PopupToolbarBackground { get; set; } }
    public class Office2007MenuColorTable { public LinearGradientColorTable Background { get; set; } }
    public class Office2007CheckBoxColorTable { public Office2007CheckBoxStateColorTable Default { get; set; } }
    public class Office2007CheckBoxStateColorTable { public LinearGradientColorTable CheckBackground { get; set; } }
    public class Office2007RibbonBarColorTable { public Office2007RibbonBarStateColorTable MouseOver { get; set; } }
    public class Office2007RibbonBarStateColorTable { public LinearGradientColorTable TopBackground { get; set; } }

    public class Office2007RibbonColorTable
    {
        public LinearGradientColorTable PanelTopBackground { get; set; }
        public LinearGradientColorTable PanelBottomBackground { get; set; }
    }

    public class Office2007ButtonItemColorTable
    {
        public Office2007ButtonItemStateColorTable MouseOver { get; set; }
        public Office2007ButtonItemStateColorTable Pressed { get; set; }
        public Office2007ButtonItemStateColorTable Checked { get; set; }
    }

    public class Office2007ButtonItemStateColorTable
    {
        public LinearGradientColorTable TopBackground { get; set; }
        public LinearGradientColorTable BottomBackground { get; set; }
    }

    public class Office2007FormColorTable
    {
        public Office2007FormStateColorTable Active { get; set; }
        public Office2007FormStateColorTable Inactive { get; set; }
    }

    public class Office2007FormStateColorTable
    {
        public Color[] BorderColors { get; set; }
        public LinearGradientColorTable CaptionTopBackground { get; set; }
        public LinearGradientColorTable CaptionBottomBackground { get; set; }
        public Color CaptionText { get; set; }
    }
}
