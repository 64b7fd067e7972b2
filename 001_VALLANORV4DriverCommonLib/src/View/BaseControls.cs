/*
 * Supplies the change notification shared by the screen controls. BaseControl raises
 * PropertyChanged through OnPropertyChanged on every set of its own properties, even when the
 * value is unchanged. The check box, text input and selector add a typed change event of their
 * own. For their main value, both events fire only when the value really changes, with
 * PropertyChanged raised before the typed event.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VALLANOR.V4DriverCommonLib.View
{
    /// <summary>
    /// The plain implementation of IControl that the view models hand to the screens.
    /// </summary>
    public class BaseControl : IControl
    {
        /// <summary>
        /// A new control starts visible and enabled, so it needs no setup to show and take input;
        /// its display name starts as null.
        /// </summary>
        private bool _isVisible = true;
        private bool _isEnabled = true;
        private string _displayName;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setter raises PropertyChanged even when the value does not change.
        /// </summary>
        public virtual bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public virtual string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so that a listener unsubscribing between
            // the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class BaseCheckBox : BaseControl, ICheckBox
    {
        private bool _isChecked;

        public event CheckedChangedHandler CheckedChanged;

        /// <summary>
        /// Setting it from the screen tells the CheckedChanged listeners.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetChecked(value, true); }
        }

        /// <summary>
        /// Sets the check; with notify false the CheckedChanged listeners are not told, so a view
        /// model can show a value it loaded without reacting to it.
        /// </summary>
        public void SetChecked(bool value, bool notify)
        {
            // The early return means repeating a value notifies no one, so SetChecked(x, true)
            // straight after SetChecked(x, false) raises nothing.
            if (_isChecked == value)
            {
                return;
            }
            _isChecked = value;
            // PropertyChanged is raised even when notify is false, so the screen still redraws the
            // loaded value.
            OnPropertyChanged("IsChecked");
            CheckedChangedHandler handler = CheckedChanged;
            if (notify && handler != null)
            {
                // Listeners get only the sender and read IsChecked for the new state.
                handler(this);
            }
        }
    }

    public class BaseTextInput : BaseControl, ITextInput
    {
        private string _value;
        private int _maxLength;
        private bool _isLabelTooltipVisible;

        public event TextChangedHandler TextChanged;

        public string Value
        {
            get { return _value; }
            set
            {
                // String == compares content, so setting the same text again raises nothing, while
                // changing null to "" counts as a change.
                if (_value == value)
                {
                    return;
                }
                _value = value;
                OnPropertyChanged("Value");
                TextChangedHandler handler = TextChanged;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }

        /// <summary>
        /// MaxLength is only stored and announced; this class does not trim Value to it.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                _maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        public bool IsLabelTooltipVisible
        {
            get { return _isLabelTooltipVisible; }
            set
            {
                _isLabelTooltipVisible = value;
                OnPropertyChanged("IsLabelTooltipVisible");
            }
        }
    }

    public class BaseSelector<T> : BaseControl, ISelector<T>
    {
        private T _selectedItem;
        private IList<T> _items;

        public event SelectionChangedHandler<T> SelectionChanged;

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // EqualityComparer<T>.Default uses T's Equals; for a class that does not override
                // Equals, a different instance with the same data still counts as a change and
                // notifies.
                if (EqualityComparer<T>.Default.Equals(_selectedItem, value))
                {
                    return;
                }
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
                SelectionChangedHandler<T> handler = SelectionChanged;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }

        public IList<T> Items
        {
            get { return _items; }
            set
            {
                // Replacing Items leaves SelectedItem as it was, even if the old item is not in
                // the new list.
                _items = value;
                OnPropertyChanged("Items");
            }
        }
    }
}
