// Stands in for DevExpress (namespace DevExpress.XtraEditors.ViewInfo): holds only the members this project calls.
// The painting data of an editor cell, handed to a painter.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
            Appearance = item != null ? item.Appearance : new AppearanceObject();
            PaintAppearance = new AppearanceObject();
            PaintAppearance.Combine(Appearance);
        }

        public RepositoryItem Item { get; private set; }
        public ObjectState State { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject PaintAppearance { get; private set; }
        public object Tag { get; set; }
        public object EditValue { get; set; }
        public Rectangle Bounds { get; set; }
    }

    public class TextEditViewInfo : BaseEditViewInfo
    {
        public TextEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class ButtonEditViewInfo : TextEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class PopupBaseEditViewInfo : ButtonEditViewInfo
    {
        public PopupBaseEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class PopupContainerEditViewInfo : PopupBaseEditViewInfo
    {
        public PopupContainerEditViewInfo(RepositoryItem item) : base(item) { }
    }
}
