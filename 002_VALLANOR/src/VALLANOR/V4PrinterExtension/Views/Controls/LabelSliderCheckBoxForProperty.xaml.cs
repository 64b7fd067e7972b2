/*
 * Labelled slider check box whose header string and boolean value bind two-way. It raises a
 * PropertyChanged notification named Changed whenever the value is set through the CLR property or
 * changes through the dependency property.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
    /// <summary>
    /// LabelSliderCheckBoxForProperty.xaml の相互作用ロジック
    /// </summary>
    public partial class LabelSliderCheckBoxForProperty : UserControl, INotifyPropertyChanged
    {
        public LabelSliderCheckBoxForProperty()
        {
            InitializeComponent();
        }

        public static DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "HeaderString",
                typeof(string),
                typeof(LabelSliderCheckBoxForProperty),
                new FrameworkPropertyMetadata(
                    "",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnHeaderStringChanged));

        public string HeaderString
        {
            get { return (string)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Writes the value back through the CLR setter. Being equal to the stored value, it causes
        /// no further change.
        /// </summary>
        public static void OnHeaderStringChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelSliderCheckBoxForProperty)obj).HeaderString
                = (string)e.NewValue;
        }

        /// <summary>
        /// Raised only from the ValueBool setter, always with the name Changed rather than the name
        /// of a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public static DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "ValueBool",
                typeof(bool),
                typeof(LabelSliderCheckBoxForProperty),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueChanged));

        public bool ValueBool
        {
            get { return (bool)this.GetValue(ValueProperty); }
            set {
                // Setting a new value here triggers OnValueChanged, which calls this setter again.
                // The inner SetValue then changes nothing, but both calls reach OnPropertyChanged,
                // so a listener gets Changed twice. Assigning the current value gives one
                // notification, and so does a change made straight through SetValue, such as from
                // a binding.
                this.SetValue(ValueProperty, value);
                OnPropertyChanged("Changed");
            }
        }

        public static void OnValueChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            ((LabelSliderCheckBoxForProperty)obj).ValueBool
                = (bool)e.NewValue;
        }
    }
}
