using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    /// <summary>
    /// The task lists of the task map: a row whose task (its Tag) is done shows DoneImage before
    /// the subject, a row whose open task is past its deadline shows OverDueImage.
    /// </summary>
    public class ListViewTodo : ListViewEx
    {
        public ListViewTodo()
        {
            // OwnerDraw sends header and cell drawing through the overrides below.
            this.OwnerDraw = true;
        }

        public Image DoneImage { get; set; }

        public Image OverDueImage { get; set; }

        private Image MarkOf(Todo todo)
        {
            if (todo == null)
                return null;
            if (todo.Done)
                return DoneImage;
            // The deadline is compared with the local current time; e.g. an open task due
            // yesterday is overdue, while one due later today is not.
            return todo.Deadline < DateTime.Now ? OverDueImage : null;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Column headers are always drawn by the system.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            Image mark = e.ColumnIndex == 0 ? MarkOf(e.Item.Tag as Todo) : null;
            if (mark == null)
            {
                e.DrawDefault = true;
            }
            else
            {
                bool selected = e.Item.Selected;
                e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : new SolidBrush(e.Item.BackColor), e.Bounds);
                // The image is a square two pixels smaller than the row height. The text starts
                // after the image plus a small gap, and its width is kept from going negative in
                // narrow columns.
                int side = e.Bounds.Height - 2;
                e.Graphics.DrawImage(mark, e.Bounds.Left + 2, e.Bounds.Top + 1, side, side);
                Rectangle text = new Rectangle(e.Bounds.Left + side + 4, e.Bounds.Top, Math.Max(0, e.Bounds.Width - side - 4), e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, text, selected ? SystemColors.HighlightText : e.Item.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            base.OnDrawSubItem(e);
        }
    }
}
