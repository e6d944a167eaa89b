using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    /// <summary>
    /// The category box of the editors: its items are ComboItems whose Tag is the Category; each is
    /// drawn with the category's image and, in the open list, indented by the category's level.
    /// </summary>
    public class CategorieComboBoxNG : ComboBoxEx
    {
        private readonly Size iconSize = new Size(16, 16);

        public CategorieComboBoxNG()
        {
            DrawItem += new DrawItemEventHandler(CategorieComboBoxNG_DrawItem);
        }

        private void CategorieComboBoxNG_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (!DisableInternalDrawing || e.Index < 0)
                return;
            ComboItem item = Items[e.Index] as ComboItem;
            if (item == null)
                return;
            e.DrawBackground();
            Category category = item.Tag as Category;
            int left = e.Bounds.X + 3;
            if (category != null && DroppedDown && (e.State & DrawItemState.ComboBoxEdit) == 0)
                left += category.Indentation * iconSize.Width;
            Image image = item.Image ?? (category != null ? category.Image : null);
            if (image != null)
                e.Graphics.DrawImage(image, left, e.Bounds.Y + (e.Bounds.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
            TextRenderer.DrawText(e.Graphics, item.Text, e.Font, new Rectangle(left + iconSize.Width + 2, e.Bounds.Y, Math.Max(0, e.Bounds.Right - left - iconSize.Width - 2), e.Bounds.Height),
                e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }
    }
}
