/*
 * Exposes a settable ContactSplitViewModel through the CSVM property, which stays null until
 * something assigns it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

namespace WpfContactSplitView
{
    public class ViewModelLocator
    {
        public ContactSplitViewModel CSVM { get; set; }
    }
} //Schluss von namespace WpfContactSplitView
