// Stand-in for the DotNetBar items (BaseItem, ButtonItem, LabelItem, TabItem, ComboBoxItem, Bar, and
// BubbleBar/BubbleButton, the base of 010's TextBubble in ContactComponents/Cards.cs): holds only the
// members this project calls (010 designer and view code).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class BaseItem : Component
    {
        public string Name { get; set; }
        public virtual string Text { get; set; }
        public bool GlobalItem { get; set; }

        public event EventHandler Click;

        internal void PerformClick()
        {
            var handler = Click;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    public class ButtonItem : BaseItem
    {
        public eButtonStyle ButtonStyle { get; set; }
        public Image Image { get; set; }
        public int ImagePaddingHorizontal { get; set; }
    }

    public class LabelItem : BaseItem
    {
        /// <summary>Draws a divider line before the label.</summary>
        public bool DividerStyle { get; set; }
    }

    public class TabItem : BaseItem
    {
        private Control attachedControl;

        public TabItem(IContainer container)
        {
            if (container != null) container.Add(this);
        }

        internal TabControl Owner { get; set; }
        public Image Image { get; set; }

        /// <summary>The panel shown while this tab is selected.</summary>
        public Control AttachedControl
        {
            get { return attachedControl; }
            set { attachedControl = value; if (Owner != null) Owner.UpdateTabs(); }
        }
    }

    /// <summary>An entry of a combo box keeping a key and the text shown.</summary>
    public class ComboBoxItem : BaseItem
    {
        public ComboBoxItem(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>A tool bar: its items become tool strip buttons and labels once initialization ends.</summary>
    public class Bar : ToolStrip, ISupportInitialize
    {
        private readonly SubItemsCollection items = new SubItemsCollection();

        public new SubItemsCollection Items { get { return items; } }
        public bool Stretch { get; set; }
        public new eDotNetBarStyle Style { get; set; }

        void ISupportInitialize.BeginInit() { }

        /// <summary>
        /// Items become tool strip items only here. Items added to or removed from Items after
        /// initialization ends are not shown until EndInit runs again, whereas a DotNetBar bar
        /// shows changes to its Items.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            base.Items.Clear();
            foreach (BaseItem item in items)
            {
                BaseItem target = item;
                var label = item as LabelItem;
                if (label != null)
                {
                    if (label.DividerStyle) base.Items.Add(new ToolStripSeparator());
                    base.Items.Add(new ToolStripLabel(item.Text));
                    continue;
                }
                var button = item as ButtonItem;
                var strip = new ToolStripButton(item.Text, button != null ? button.Image : null, delegate { target.PerformClick(); });
                if (button != null && button.ButtonStyle == eButtonStyle.ImageAndText) strip.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                base.Items.Add(strip);
            }
        }
    }

    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    public class ClickEventArgs : EventArgs
    {
    }

    public class BubbleButton : BaseItem
    {
    }

    public class BubbleBarTabColors
    {
        public Color BorderColor { get; set; }
    }

    /// <summary>A row of buttons (Buttons); a click on one raises ButtonClick with that BubbleButton as sender.</summary>
    public class BubbleBar : Control, ISupportInitialize
    {
        private readonly ElementStyle buttonBackAreaStyle = new ElementStyle();
        private readonly BubbleBarTabColors mouseOverTabColors = new BubbleBarTabColors(), selectedTabColors = new BubbleBarTabColors();
        private readonly FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public BubbleBar()
        {
            Buttons = new SubItemsCollection();
            Controls.Add(row);
        }

        public event ClickEventHandler ButtonClick;

        public SubItemsCollection Buttons { get; private set; }
        /// <summary>
        /// Alignment, AntiAlias, the image and text sizes, the tab colours and ButtonBackAreaStyle
        /// are only stored. Nothing in this stub reads them, so unlike the library they do not
        /// change how the row of buttons looks or grows under the mouse.
        /// </summary>
        public eBubbleButtonAlignment Alignment { get; set; }
        public bool AntiAlias { get; set; }
        public ElementStyle ButtonBackAreaStyle { get { return buttonBackAreaStyle; } }
        public Size ImageSizeLarge { get; set; }
        public Size ImageSizeNormal { get; set; }
        public string LicenseKey { get; set; }
        public BubbleBarTabColors MouseOverTabColors { get { return mouseOverTabColors; } }
        public BubbleBarTabColors SelectedTabColors { get { return selectedTabColors; } }
        public bool TabsVisible { get; set; }
        public int TextHeightLarge { get; set; }
        public int TextHeightNormal { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { RefreshButtons(); }

        /// <summary>Shows one flat button per entry of Buttons.</summary>
        public void RefreshButtons()
        {
            row.Controls.Clear();
            foreach (BaseItem item in Buttons)
            {
                BaseItem target = item;
                var button = new Button { Text = item.Text ?? item.Name, FlatStyle = FlatStyle.Flat, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = Padding.Empty };
                button.Click += delegate
                {
                    var handler = ButtonClick;
                    if (handler != null) handler(target, new ClickEventArgs());
                };
                row.Controls.Add(button);
            }
        }
    }
}
