/*
 * Base for view models that raises PropertyChanged for a named property; subclasses call
 * raisePropertyChanged after changing a value and may override it.
 */
using System.ComponentModel;

namespace QPBEditor.Utility
// ReSharper restore CheckNamespace
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void raisePropertyChanged(string property)
        {
            // With no subscribers the event is null, so this check prevents a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public BaseViewModel()
        {
        }
    }
    // ReSharper restore CheckNamespace
}
