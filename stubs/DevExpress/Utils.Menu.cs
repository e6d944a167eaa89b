// Stands in for DevExpress (namespace DevExpress.Utils.Menu): holds only the members this project calls.
// Menu items that a popup menu owner shows as a WinForms ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() : this("") { }
        public DXMenuItem(string caption) { Caption = caption; Enabled = true; Visible = true; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }

        public event EventHandler Click;

        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }

        public virtual void OnClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }

        /// <summary>The WinForms menu item that shows this item.</summary>
        public virtual ToolStripMenuItem CreateToolStripItem()
        {
            ToolStripMenuItem item = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            item.Click += (s, e) => OnClick();
            return item;
        }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        private bool isChecked;

        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption) : base(caption) { }

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            }
        }

        public override void OnClick()
        {
            Checked = !Checked;
            base.OnClick();
        }

        public override ToolStripMenuItem CreateToolStripItem()
        {
            ToolStripMenuItem item = base.CreateToolStripItem();
            item.Checked = Checked;
            return item;
        }
    }

    public class DXMenuItemCollection : List<DXMenuItem>
    {
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        public override ToolStripMenuItem CreateToolStripItem()
        {
            ToolStripMenuItem item = base.CreateToolStripItem();
            AddTo(item.DropDownItems, Items);
            return item;
        }

        internal static void AddTo(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (DXMenuItem i in items)
            {
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.CreateToolStripItem());
            }
        }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }

        /// <summary>Shows the items as a context menu at the point of the control.</summary>
        public void ShowPopup(Control control, Point point)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            AddTo(strip.Items, Items);
            strip.Show(control, point);
        }
    }
}
