/*
 * Holds a fixed palette of WPF colors as public fields, each parsed per instance from an #AARRGGBB
 * hex string by ColorConverter and unboxed to Color.
 */
using System.Windows.Media;

namespace WpfContactSplitView
{
    public class SkinColors
    {
        public Color BookGradientColor_0 = (Color)ColorConverter.ConvertFromString("#FFFAFAFA");
        public Color BookGradientColor_1 = (Color)ColorConverter.ConvertFromString("#FFAEAEAE");
        public Color BookGradientColor_2 = (Color)ColorConverter.ConvertFromString("#FFE7E7E7");
        public Color BookGradientColor_3 = (Color)ColorConverter.ConvertFromString("#FFD6D6D6");


        /// <summary>
        /// The leading 7F alpha byte makes this color roughly half transparent, unlike the opaque
        /// FF entries.
        /// </summary>
        public Color SimpleBorderColor = (Color)ColorConverter.ConvertFromString("#7FBABABA");
        public Color CharBoxBorderColor = (Color)ColorConverter.ConvertFromString("#FFBABABA");
        public Color CharBoxVerlaufColor_0 = (Color)ColorConverter.ConvertFromString("#7FBDC3CC");
        public Color CharBoxVerlaufColor_1 = (Color)ColorConverter.ConvertFromString("#7FBDC3CC");

        public Color NormalTextColor = (Color)ColorConverter.ConvertFromString("#FF797979");
        
    }
}
