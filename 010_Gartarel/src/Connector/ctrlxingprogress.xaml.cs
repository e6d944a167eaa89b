using System.Windows;
using System.Windows.Controls;

namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for ctrlXingProgress.xaml
    /// </summary>
    public partial class ctrlXingProgress : UserControl
    {
        /// <summary>
        /// Display only; the info text is set from outside through the named element.
        /// </summary>
        public ctrlXingProgress()
        {
            InitializeComponent();
        }
    }
}
