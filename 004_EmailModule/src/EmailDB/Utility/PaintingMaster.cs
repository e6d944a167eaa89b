/*
 * Shared layout numbers, fonts and brushes for painting mail list rows, plus helpers that measure
 * text and shorten it to fit a rectangle. All members are static, so every painted row shares the
 * same Font and Brush instances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BLL.Trace;

namespace EmailModule.EmailDB.Utility
{
    static class PaintingMaster
    {
        internal static int indentFrom = 10;
        internal static int indentSubject = 11;
        internal static int indentPreview = 11;
        internal static int indentSubjectTreeView = 51;
        internal static int topIndent = 3;
        internal static int heightFrom = 25;
        internal static int heightSubject = 18;

        internal static Font fontFrom = new System.Drawing.Font("Segoe UI", 10F, FontStyle.Bold);
        internal static Font fontDate = new System.Drawing.Font("Segoe UI", 8F, FontStyle.Bold);
        internal static Font fontSubject = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold);
        internal static Font fontPreview = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);

        internal static Font fontFromNotUnread = new System.Drawing.Font("Segoe UI", 10F, FontStyle.Regular);
        internal static Font fontSubjectNotUnread = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);

        internal static SolidBrush brushFocusedText = new SolidBrush(Color.Black);
        internal static SolidBrush brushFocusedBackground = new SolidBrush(Color.FromArgb(34, 34, 34));
        internal static SolidBrush brushRegularDateText = new SolidBrush(Color.FromArgb(24, 74, 123));
        internal static SolidBrush brushRegularText = new SolidBrush(Color.Black);
        internal static SolidBrush brushRegularBackground = new SolidBrush(Color.White);

        internal static Color groupRowFontColor = Color.FromArgb(53, 90, 136);


        internal static int getTextWidth(string text, Font f, Graphics gfx)
        {
            SizeF size = gfx.MeasureString(text, f);
            // Truncates the measured width and adds one pixel, so the result is never narrower
            // than the text.
            int textWidth = (int)size.Width + 1;
            return textWidth;
        }

        /// <summary>
        /// Measures the current text and, while it is at least as wide as r, replaces it with a
        /// shorter prefix followed by " ...". For a 10-character text, the first step tests the
        /// whole text. If that is too wide, the next candidate is the first 7 characters plus "
        /// ...", then 6, and so on. Text of one character or less is returned unchanged.
        /// </summary>
        internal static string clipString(string text, Font f, Graphics gfx, Rectangle r)
        {
            string cliptext = text;

            for (int i = (text.Length - 1); i > 0; i--)
            {
                SizeF size = gfx.MeasureString(cliptext, f);
                int textWidth = (int)size.Width;

                if (textWidth < r.Width)
                    break;

                // The prefix is two characters shorter than the loop index to leave room for the
                // added " ...". Math.Max keeps the length from going negative near the end.
                cliptext = text.Substring(0, Math.Max(i - 2, 0)) + " ...";
            }

            return cliptext;
        }
    }
}
