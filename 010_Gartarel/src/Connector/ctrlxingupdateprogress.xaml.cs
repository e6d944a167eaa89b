/*
 * Progress view whose ViewModel property is a typed wrapper over DataContext, so markup bindings
 * see whatever view model is assigned.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gartarel.Connector
{
    /// <summary>
    /// Interaction logic for ctrlXingUpdateProgress.xaml
    /// </summary>
    public partial class ctrlXingUpdateProgress : UserControl
    {
        public ctrlXingUpdateProgress()
        {
            InitializeComponent();
        }

        public ctrlXingUpdateProgressViewModel ViewModel {
            get
            {
                // Returns null when DataContext is empty or holds another type.
                return DataContext as ctrlXingUpdateProgressViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
