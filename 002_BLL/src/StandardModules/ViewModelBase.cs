using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace StandardModules
{
    /// <summary>
    /// Base class (defines INotifyPropertyChanged)
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Equal values, by the type's default equality, skip both hooks and the event and
            // return false.
            if (!EqualityComparer<T>.Default.Equals(backingStore, newValue)) {
                // Runs before the assignment, so an override still sees the old value in the
                // field.
                OnPropertyChanging(propertyName, backingStore, newValue);
                backingStore = newValue;
                // Listeners are notified after the write, so reading the property returns the new
                // value; the after-change hook runs only then.
                FirePropertyChanged(propertyName);
                OnPropertyChanged(propertyName, newValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// May be overridden by child class to add specific behavior before the property is changed
        /// </summary>
        /// <param name="propertyName">Name of the property to change</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value to set for the property</param>
        protected virtual void OnPropertyChanging(string propertyName, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// May be overridden by child class to add specific behavior after the property has been changed
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed</param>
        /// <param name="newValue">New value of the property</param>
        protected virtual void OnPropertyChanged(string propertyName, object newValue)
        {
        }

        protected void FirePropertyChanged(string propertyName)
        {
            // Null while nothing has subscribed.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
