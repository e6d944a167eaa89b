using StandardModules;

namespace SharedComponents
{
    /// <summary>
    /// An object (a folder, a category) with a tick, for the lists in which the user ticks some of
    /// them; it shows as the object's own text.
    /// </summary>
    public class CheckableObjectViewModel : ViewModelBase
    {
        public CheckableObjectViewModel(object theObject, bool isChecked)
        {
            TheObject = theObject;
            this.isChecked = isChecked;
        }

        public object TheObject { get; private set; }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value, "IsChecked"); }
        }
    }
}
