using System;
using System.Drawing;

namespace NorvaTro.Classes
{
    /// <summary>
    /// Static helper class for handling Gartarel database logic.
    /// </summary>
    public static class LegacyHelper
    {
        /// <summary>
        /// Converts a OLE based color to a .net <see cref="Color"/> value.
        /// </summary>
        /// <param name="ole">OLE based color value.</param>
        /// <returns></returns>
        public static Color Color(Int32 ole)
        {
            // OLE colours store red in the low byte, so 0x0000FF yields pure red.
            return System.Drawing.ColorTranslator.FromOle(ole); ;
        }
    }
}
