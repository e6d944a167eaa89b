// Stands in for DevExpress (namespace DevExpress.LookAndFeel): holds only the members this project calls.
// Skin settings are kept; the stand-in controls draw as plain WinForms controls.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        public UserLookAndFeel(object owner) { Owner = owner; UseDefaultLookAndFeel = true; SkinName = "DevExpress Style"; }

        public object Owner { get; private set; }
        public string SkinName { get; set; }
        public LookAndFeelStyle Style { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
        public bool UseWindowsXPTheme { get; set; }

    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { LookAndFeel = new UserLookAndFeel(this); }
        public DefaultLookAndFeel(IContainer container) : this() { if (container != null) container.Add(this); }

        public UserLookAndFeel LookAndFeel { get; private set; }
    }
}
