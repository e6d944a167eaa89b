// Stands in for DevExpress (namespace DevExpress.XtraEditors.Drawing): holds only the members this project calls.
// Painters of editor cells: DrawContent fills the cell with its appearance; subclasses draw on top.
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Cache = cache;
            Bounds = bounds;
        }

        public BaseEditViewInfo ViewInfo { get; private set; }
        public GraphicsCache Cache { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
    }

    public class BaseEditPainter
    {
        public void Draw(ControlGraphicsInfoArgs info) { DrawContent(info); }

        protected virtual void DrawContent(ControlGraphicsInfoArgs info)
        {
            info.ViewInfo.PaintAppearance.FillRectangle(info.Cache, info.Bounds);
            info.ViewInfo.PaintAppearance.DrawString(info.Cache, info.ViewInfo.Item.GetDisplayText(info.ViewInfo.EditValue), info.Bounds);
        }
    }

    public class TextEditPainter : BaseEditPainter
    {
    }

    public class ButtonEditPainter : TextEditPainter
    {
    }
}
