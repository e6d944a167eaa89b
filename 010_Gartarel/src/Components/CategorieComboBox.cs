/*
 * Draws a drop-down list of Category items itself, each as an optional icon followed by its text,
 * so that categories can be shown indented by level. The constructor switches the box to owner
 * drawing and hooks three handlers: one sizing each row, one painting each row, and one enlarging
 * the drop-down when it opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvbeBex.ModelClasses;
using Gartarel.Resources;

namespace Gartarel.Components
{
    public class CategorieComboBox : ComboBox
    {
        private Size iconSize;
        private Color selectionBackcolor;

        public CategorieComboBox()
        {
            iconSize = new Size(16, 16);
            selectionBackcolor = Color.LightGray;
            DropDownStyle = ComboBoxStyle.DropDownList;
            // OwnerDrawVariable makes the box raise MeasureItem for each item, so row heights come
            // from the measure handler.
            DrawMode = DrawMode.OwnerDrawVariable;
            MeasureItem += new MeasureItemEventHandler(CategoryComboBox_MeasureItem);
            DrawItem += new DrawItemEventHandler(CategoryComboBox_DrawItem);
            DropDown += CategorieComboBox_DropDown;
        }

        void CategorieComboBox_DropDown(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            cb.DropDownHeight = 600;
            cb.DropDownWidth = 200;
        }

        private void CategoryComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // The row fits the taller of icon and font plus 3 pixels: a 16-pixel icon with a
            // 13-pixel font gives max(19, 16) = 19.
            e.ItemHeight = System.Math.Max(iconSize.Height + 3, this.Font.Height + 3);
        }

        private void CategoryComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            if (e.Index < 0) return;
            Category c = (Category)Items[e.Index];
            if (c == null) return;
            SolidBrush backBrush;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backBrush = new SolidBrush(selectionBackcolor);
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }
            else
            {
                backBrush = new SolidBrush(BackColor);
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }

            int textTop, iconTop, offset;

            textTop = e.Bounds.Y;
            iconTop = e.Bounds.Y;
            if (this.Font.Height < iconSize.Height)
            {
                // This centres the text against the taller icon: a 16-pixel icon and a 13-pixel
                // font give 8 - 6 - 1 = 1 pixel down.
                textTop += iconSize.Height / 2 - this.Font.Height / 2 - 1;
            }
            else
            {
                iconTop += this.Font.Height / 2 - iconSize.Height / 2;
            }

            offset = 0;
            // Indentation is applied only to rows in the open list, not to the edit area. Level 2
            // with 16-pixel icons shifts the row right by 32.
            if (e.State != DrawItemState.ComboBoxEdit && DroppedDown)
                offset += c.Indentation * iconSize.Width;
            if (c.Image != null)
            {
                // The image is always drawn at 16 by 16, whatever iconSize holds.
                g.DrawImage(c.Image, 3 + offset, iconTop, 16, 16);
            }
            // The text starts after the icon slot: 16 + 5 + offset, so 21 pixels for an unindented
            // row.
            g.DrawString(c.ToString(), Font, Brushes.Black, iconSize.Width + 5 + offset, textTop);
        }
    }
}
