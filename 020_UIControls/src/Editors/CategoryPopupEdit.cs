/*
 * Defines a popup editor for grid cells that paints each cell with a category image built for the
 * FolderItem bound to that cell's row. The editor class runs its repository item's registration
 * and exposes the settings with their own type. The painter draws the base content and fills the
 * bounds, then draws the category image. It draws that image only when the view info's Tag
 * identifies a grid cell whose row is a FolderItem. The view info casts its repository item once
 * and keeps it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;

using BLL;
using BLL.Trace;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace UIControls.Editors {
    /// <summary>
    /// Summary description for CategoryPopupEdit.
    /// </summary>
    public class CategoryPopupEdit : PopupContainerEdit {
        /// <summary>
        /// Runs the registration once, before any instance or static member of this class is first
        /// used.
        /// </summary>
        static CategoryPopupEdit() {
            RepositoryItemCategoryPopupEdit.RegisterCategoryPopupEdit();
        }

        /// <summary>
        /// Content serialization makes the designer write out the settings inside Properties, not a
        /// reference to them; the "as" cast gives null if the base settings are of another type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemCategoryPopupEdit Properties {
            get { return base.Properties as RepositoryItemCategoryPopupEdit; }
        }

        public override string EditorTypeName { get { return "CategoryPopupEdit"; } }
    }

    public class CategoryPopupEditPainter : ButtonEditPainter {
        protected override void DrawContent(ControlGraphicsInfoArgs info) {
            base.DrawContent(info);

            if (info.ViewInfo.State == DevExpress.Utils.Drawing.ObjectState.Normal || info.ViewInfo.State == DevExpress.Utils.Drawing.ObjectState.Hot)
                info.ViewInfo.PaintAppearance.FillRectangle(info.Cache, info.Bounds);
            else
                info.ViewInfo.PaintAppearance.FillRectangle(info.Cache, info.Bounds);


            // The cast fails if this painter is paired with any other view info type.
            CategoryPopupEditViewInfo vi = (CategoryPopupEditViewInfo)info.ViewInfo;
            // Only an editor drawn inside a grid cell carries a GridCellInfo in Tag; otherwise the
            // painter stops after the plain background.
            if (vi.Tag == null || !(vi.Tag is DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)) return;

            int rowhandle = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)vi.Tag).RowHandle;
            // The cell's column leads back to its GridView, whose GetRow maps the row handle to
            // the bound row object; a row of any other type gives null.
            FolderItem fi = ((GridView)((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo)vi.Tag).ColumnInfo.Column.View).GetRow(rowhandle) as FolderItem;

            if (fi == null) return;

            // The image is built at exactly the cell's width and height, with the painted font and
            // back colour, so drawing it unscaled at the top-left corner covers the whole cell.
            Image categoryImage = FolderItem.GetCategoryImagesAndTexts(info.Bounds.Width, info.Bounds.Height,
                info.ViewInfo.PaintAppearance.Font, info.ViewInfo.PaintAppearance.BackColor, fi.GetCategories(), fi);

            info.Graphics.DrawImageUnscaled(categoryImage, info.Bounds.Location);
        }
    }

    /// <summary>
    /// Contains calculated metrics for a CategoryPopupEdit object.
    /// </summary>
    public class CategoryPopupEditViewInfo : PopupContainerEditViewInfo {
        // Fields.
        private RepositoryItemCategoryPopupEdit repositoryItem = null;

        // Constructor.
        public CategoryPopupEditViewInfo(RepositoryItem item) : base(item) { }

        // Properties.
        public RepositoryItemCategoryPopupEdit RepositoryItem {
            // The cast runs once and its result is kept; an Item of another type throws
            // InvalidCastException here.
            get {
                if (repositoryItem == null)
                    repositoryItem = (RepositoryItemCategoryPopupEdit)this.Item;
                return repositoryItem;
            }
        }
    }
}
