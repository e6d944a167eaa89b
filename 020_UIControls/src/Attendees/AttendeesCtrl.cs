/*
 * A user control that shows two grids of BLL.Folder rows, one bound to an attending list and one
 * to a not-attending list, each sorted ascending by SortName. Left-clicking the action cell of a
 * selected, focused row moves every selected folder to the other list, raises AttendeeRemoved or
 * AttendeeAdded once per moved folder, refreshes both grids and recomputes column widths. Cells
 * are owner-drawn by one handler shared by both views. The fonts and string formats that handler
 * uses are created in the Load handler, so Load must run before cells are drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Attendees
{
    public partial class AttendeesCtrl : XtraUserControl
    {
        /// <summary>
        /// Holds the caller's list as passed to LoadData, which is also the grid data source, so
        /// moves between grids change the caller's lists directly.
        /// </summary>
        List<BLL.Folder> foldersAttending;
        List<BLL.Folder> foldersNotAttending;
        /// <summary>
        /// text1Format puts the owner name at the bottom of the cell's upper half and text2Format
        /// puts the folder name at the top of the lower half; both stay on one line and end in an
        /// ellipsis.
        /// </summary>
        StringFormat text1Format;
        StringFormat text2Format;

        Font userFont;
        Font folderFont;

        public List<BLL.Folder> FoldersAttending
        {
            get { return foldersAttending; }
        }
        public List<BLL.Folder> FoldersNotAttending
        {
            get { return foldersNotAttending; }
        }
        /// <summary>
        /// Raised after the folder has already been moved between the lists, so handlers see the
        /// updated lists.
        /// </summary>
        public event EventHandler<AttendeesArgs> AttendeeAdded;
        public event EventHandler<AttendeesArgs> AttendeeRemoved;

        /// <summary>
        /// Pixel size used both to request each folder thumbnail and to draw it.
        /// </summary>
        int imgSize = 32;

        public AttendeesCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both grids show these lists and sort them on display. Until this is called,
        /// CalcColumnWidths returns without doing anything.
        /// </summary>
        public void LoadData(List<BLL.Folder> atts, List<BLL.Folder> noAtts)
        {
            foldersAttending = atts;
            foldersNotAttending = noAtts;

            gridControlAtendees.DataSource = FoldersAttending;
            gridControlNot.DataSource = FoldersNotAttending;
        }

        private void AttendeesCtrl_Load(object sender, EventArgs e)
        {
            text1Format = new StringFormat();
            text1Format.Alignment = StringAlignment.Near;
            text1Format.LineAlignment = StringAlignment.Far;
            text1Format.FormatFlags = StringFormatFlags.NoWrap;
            text1Format.Trimming = StringTrimming.EllipsisCharacter;

            text2Format = new StringFormat();
            text2Format.Alignment = StringAlignment.Near;
            text2Format.LineAlignment = StringAlignment.Near;
            text2Format.FormatFlags = StringFormatFlags.NoWrap;
            text2Format.Trimming = StringTrimming.EllipsisCharacter;

            userFont = new Font(Font, FontStyle.Regular);
            folderFont = new Font(Font, FontStyle.Regular);
        }

        /// <summary>
        /// Every visibility change moves the splitter by one more pixel, so repeated show and hide
        /// shifts it further each time.
        /// </summary>
        private void AttendeesCtrl_VisibleChanged(object sender, EventArgs e)
        {
            splitter1.SplitPosition += 1;
        }

        /// <summary>
        /// Reserves 18 pixels for a vertical scrollbar when the rows do not fit. For example,
        /// height 200 and RowHeight 36 give 5 rows by integer division, so 6 folders trigger the
        /// reserve. With width 300 and caption text 60 wide, the action column is 80 and the folder
        /// column is 300 - 18 - 80 = 202.
        /// </summary>
        private void CalcColumnWidths()
        {
            // Guards the Count reads below, which need both lists to be set.
            if (gridControlAtendees.DataSource == null || gridControlNot.DataSource == null)
            {
                return;
            }
            
            using (Graphics g = this.CreateGraphics())
            {
                int width = gridControlAtendees.Width; ;
                if (gridControlAtendees.Height / gridViewAttendees.RowHeight < FoldersAttending.Count)
                {
                    width -= 18;
                }
                gridColumnAttAction.Width = (int)g.MeasureString(UIControls.Resources.Strings.ATT_UNINVITE, Font).Width + 20;
                gridColumnAttFolder.Width = width - gridColumnAttAction.Width;

                width = gridControlNot.Width;
                if (gridControlNot.Height / gridViewNot.RowHeight < FoldersNotAttending.Count)
                {
                    width -= 18;
                }
                gridColumnNotAction.Width = (int)g.MeasureString(UIControls.Resources.Strings.ATT_INVITE, Font).Width + 20;
                gridColumnNotFolder.Width = width - gridColumnNotAction.Width;
            }
        }

        /// <summary>
        /// Folder cells get a vertically centred thumbnail, the owner name in the upper half and
        /// the folder name in the lower half. Action cells get an icon and an invite or uninvite
        /// caption, depending on which view is being painted.
        /// </summary>
        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = e.Column.View as GridView;
            if (e.Column == gridColumnAttFolder || e.Column == gridColumnNotFolder)
            {
                BLL.Folder f = e.Column.View.GetRow(e.RowHandle) as BLL.Folder;
                if (f == null)
                {
                    return;
                }
                Image iUser = f.GetThumbnailImage(imgSize);
                // Offset that centres the thumbnail vertically. For example, a 36-pixel row and a
                // 32-pixel image give 18 - 16 = 2. The same value also serves as the gap between
                // the image and the text.
                int middle = e.Bounds.Height / 2 - iUser.Height / 2;
                e.Graphics.DrawImage(iUser, new Rectangle(e.Bounds.X, e.Bounds.Top + middle, imgSize, imgSize));

                Rectangle recUserText = new Rectangle(e.Bounds.X + middle + iUser.Width + 2, e.Bounds.Top, e.Bounds.Width - middle - iUser.Width - 2, e.Bounds.Height /2);
                // Starts one pixel below the owner-name rectangle and takes the rest of the cell
                // height.
                Rectangle recFolderText = new Rectangle(recUserText.X, recUserText.Bottom + 1, recUserText.Width, e.Bounds.Height - recUserText.Height);

                string strUser = f.OwnerDisplayName;
                string strFolder = f.Name;

                e.Appearance.DrawString(e.Cache, strUser, recUserText, userFont, e.Appearance.GetForeBrush(e.Cache), text1Format);
                if (view.IsRowSelected(e.RowHandle))
                {
                    e.Appearance.DrawString(e.Cache, strFolder, recFolderText, folderFont, e.Appearance.GetForeBrush(e.Cache), text2Format);
                }
                else
                {
                    // Unselected rows draw the folder name in gray at the vertical centre of its
                    // rectangle, shifted 2 pixels left, rather than through the appearance.
                    e.Graphics.DrawString(strFolder, folderFont, Brushes.Gray, recFolderText.X-2, recFolderText.Top + recFolderText.Height/2 - folderFont.Height/2 - 1);
                }
                // Clearing the display text keeps the grid's own bound text from being drawn over
                // the custom content.
                e.DisplayText = null;
            }
            else if (e.Column == gridColumnAttAction || e.Column == gridColumnNotAction)
            {
                // Unselected rows use the black-and-white icon and light-gray text. Selected rows
                // switch to the coloured icon and the appearance's own colours. The width of
                // delete_16 sets the text offset for both icons.
                Image iAction = BLL.Resources.Images.delete_BW16;
                string strAction = UIControls.Resources.Strings.ATT_UNINVITE;
                if (view == gridViewNot)
                {
                    strAction = UIControls.Resources.Strings.ATT_INVITE;
                    iAction = BLL.Resources.Images.ADD_BW16;
                }
                if (view.IsRowSelected(e.RowHandle))
                {
                    if (view == gridViewAttendees)
                    {
                        iAction = BLL.Resources.Images.delete_16;
                    }
                    else
                    {
                        iAction = BLL.Resources.Images.ADD_16;
                    }
                    e.Appearance.DrawString(e.Cache, strAction, new Rectangle(e.Bounds.Left + 4 + BLL.Resources.Images.delete_16.Width, e.Bounds.Top, e.Bounds.Width - BLL.Resources.Images.delete_16.Width - 4, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(strAction, Font, Brushes.LightGray, e.Bounds.Left + 2 + BLL.Resources.Images.delete_16.Width, e.Bounds.Top + e.Bounds.Height / 2 - Font.Height / 2);
                }
                // Centres the 16x16 icon vertically at the left edge of the cell.
                int middle = e.Bounds.Height / 2 - BLL.Resources.Images.delete_16.Height / 2;
                e.Graphics.DrawImage(iAction, e.Bounds.Left, e.Bounds.Top + middle, 16, 16);

            }

        }

        /// <summary>
        /// Wired to SizeChanged on both grids, so resizing either one recalculates the widths of
        /// both.
        /// </summary>
        private void gridControlAtendees_SizeChanged(object sender, EventArgs e)
        {
            CalcColumnWidths();
        }

        private void gridViewAttendees_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            // All four conditions must hold. Any other click, including a click on an unselected
            // row or a right click, leaves both lists unchanged.
            if (e.Column == gridColumnAttAction &&
                e.Button == MouseButtons.Left &&
                gridViewAttendees.IsRowSelected(e.RowHandle) &&
                e.RowHandle == gridViewAttendees.FocusedRowHandle)
            {
                // Folders are gathered before any list is changed, because removing items from the
                // bound list shifts the row handles that GetRow resolves.
                List<int> lhSelected = new List<int>(gridViewAttendees.GetSelectedRows());
                List<BLL.Folder> lFoldSel = new List<BLL.Folder>(lhSelected.Count);
                foreach (int row in lhSelected)
                {
                    lFoldSel.Add(gridViewAttendees.GetRow(row) as BLL.Folder);
                }
                foreach (BLL.Folder f in lFoldSel)
                {
                    // Rows that are not a BLL.Folder are skipped.
                    if (f != null)
                    {
                        FoldersAttending.Remove(f);
                        FoldersNotAttending.Add(f);

                        if (AttendeeRemoved != null)
                        {
                            AttendeeRemoved(this, new AttendeesArgs(f));
                        }
                    }
                }


                // Refresh Grids
                gridControlAtendees.RefreshDataSource();
                // RefreshDataSource re-reads the changed lists and Refresh repaints. Widths are
                // then recomputed because the row counts changed, which can add or remove the
                // scrollbar reserve.
                gridControlAtendees.Refresh();

                gridControlNot.RefreshDataSource();
                gridControlNot.Refresh();

                CalcColumnWidths();
            }
        }

        /// <summary>
        /// Mirrors the attendee handler in the other direction, moving selected folders into the
        /// attending list and raising AttendeeAdded for each.
        /// </summary>
        private void gridViewNot_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Column == gridColumnNotAction &&
                e.Button == MouseButtons.Left &&
                gridViewNot.IsRowSelected(e.RowHandle) &&
                e.RowHandle == gridViewNot.FocusedRowHandle)
            {
                List<int> lhSelected = new List<int>(gridViewNot.GetSelectedRows());
                List<BLL.Folder> lFoldSel = new List<BLL.Folder>(lhSelected.Count);
                foreach (int row in lhSelected)
                {
                    lFoldSel.Add(gridViewNot.GetRow(row) as BLL.Folder);
                }
                foreach (BLL.Folder f in lFoldSel)
                {
                    if (f != null)
                    {
                        FoldersAttending.Add(f);
                        FoldersNotAttending.Remove(f);

                        if (AttendeeAdded != null)
                        {
                            AttendeeAdded(this, new AttendeesArgs(f));
                        }
                    }
                }

                // Refresh Grids
                gridControlAtendees.RefreshDataSource();
                gridControlAtendees.Refresh();

                gridControlNot.RefreshDataSource();
                gridControlNot.Refresh();

                CalcColumnWidths();

            }
        }
    }

    /// <summary>
    /// Carries the single folder that was moved, one instance per event.
    /// </summary>
    public class AttendeesArgs : EventArgs
    {
        public BLL.Folder Attendee;

        public AttendeesArgs(BLL.Folder att) { Attendee = att; }
    }
}
