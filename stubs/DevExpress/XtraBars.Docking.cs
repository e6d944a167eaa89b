// Stands in for DevExpress (namespace DevExpress.XtraBars.Docking): holds only the members this project calls.
// Dock panels are WinForms panels docked to a side of their form; the layout (visibility, size, text of each
// panel, by ID) is saved to and restored from XML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraBars.Docking
{
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public class ControlContainer : Panel
    {
    }

    public class DockPanel : Panel
    {
        private DockVisibility visibility;

        public DockPanel() { ID = Guid.NewGuid(); }

        public Guid ID { get; set; }
        public ControlContainer ControlContainer { get; set; }

        public DockVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; Visible = value == DockVisibility.Visible; }
        }

        /// <summary>A panel shown or hidden through Visible takes that visibility too, so a saved layout keeps it.</summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            if (value) visibility = DockVisibility.Visible;
            else if (visibility == DockVisibility.Visible) visibility = DockVisibility.Hidden;
        }
    }

    public class DockPanelCollection : List<DockPanel>
    {
        public DockPanel this[Guid id] { get { return Find(p => p.ID == id); } }
        public DockPanel this[string name] { get { return Find(p => p.Name == name); } }
    }

    public class DockManager : Component, ISupportInitialize
    {
        public DockManager() { Panels = new DockPanelCollection(); }
        public DockManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public DockPanelCollection Panels { get; private set; }
        public ContainerControl Form { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { }
        public void EndUpdate() { }

        /// <summary>Called by the project through reflection: switches layout of the control off and on.</summary>
        private void SetRedraw(Control control, bool redraw)
        {
            if (redraw) control.ResumeLayout(); else control.SuspendLayout();
        }

        public void RemovePanel(DockPanel panel)
        {
            Panels.Remove(panel);
            if (panel.Parent != null) panel.Parent.Controls.Remove(panel);
        }

        public void SaveLayoutToStream(Stream stream) { Layout().Save(stream); }
        public void SaveLayoutToXml(string path) { Layout().Save(path); }

        public void RestoreLayoutFromXml(string path) { Apply(XDocument.Load(path)); }

        private XDocument Layout()
        {
            XElement root = new XElement("DockLayout");
            foreach (DockPanel p in Panels)
                root.Add(new XElement("Panel", new XAttribute("ID", p.ID), new XAttribute("Visibility", p.Visibility),
                    new XAttribute("Width", p.Width), new XAttribute("Height", p.Height), new XAttribute("Text", p.Text ?? "")));
            return new XDocument(root);
        }

        private void Apply(XDocument doc)
        {
            foreach (XElement e in doc.Root.Elements("Panel"))
            {
                DockPanel p = Panels[new Guid((string)e.Attribute("ID"))];
                if (p == null) continue;
                DockVisibility v;
                if (Enum.TryParse((string)e.Attribute("Visibility"), out v)) p.Visibility = v;
                p.Width = (int)e.Attribute("Width");
                p.Height = (int)e.Attribute("Height");
                p.Text = (string)e.Attribute("Text");
            }
        }
    }
}
