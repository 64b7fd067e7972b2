using System;
using System.Linq;
using System.Windows.Data;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4PrinterExtension.Converters
{
    /// <summary>
    /// Maps an option item to "is this the selected option of its feature", using the converter
    /// parameter as the option ID to compare against.
    /// </summary>
    internal class SelectedOptionToBooleanConverter : IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// Convert the value from the item's datacontext to a boolean (whether this item is selected, based on the parameter)
        /// </summary>
        /// <param name="value">Expected to be the data context for the individual selection item</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">Expected to be the option ID</param>
        /// <returns>Whether this item is selected</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null data context is treated as not selected rather than failing.
            if (value == null)
                return false;

            Option currentSelectedOption = (value as Option).ParentFeature.CurrentlySelectedOption;
            // The option for the parameter ID is looked up in the feature's parent collection, so
            // the value must be an Option whose ParentFeature is a PrinterSetting.
            Option thisOption = ((PrinterSetting)(value as Option).ParentFeature).ParentCollection.GetOption(parameter as string);

            // Reference comparison: true only when both lookups return the very same Option
            // instance.
            return currentSelectedOption == thisOption;
        }

        /// <summary>
        /// Called when the UI changes the value of the item, convert the boolean to a value for the item data context
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter">Expected to be option ID</param>
        /// <returns>Option to setup</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking leaves the source untouched; checking returns the option named by the
            // parameter from the current print settings.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;
            return PrintSettingsManager.GetInstance().CurrentPrintSettings.GetOption(parameter as string);
        }

        #endregion
    }

}
