/*
 * Describes printer models for device selection, plus model, series and option-order lookup data.
 * DeviceModel composes a localized function label from its PrinterType and Color and notifies
 * bindings when that label changes. DeviceModelList rebuilds the label on every model after a
 * language change. The remaining classes are plain property holders.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class DeviceModel : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string ModelName { get; set; }

        public string PrinterType { get; set; }

        public string Function { get; set; }

        public string Color { get; set; }

        private string _LocalizedFunction;
        /// <summary>
        /// The setter builds its text from PrinterType and Color through the localized string
        /// service, not from the assigned value. For example, PrinterType "MFP" with Color "Color"
        /// gives the MFP string, a slash and the COLOR string; any other values give the PRINTER
        /// and BW strings. Both comparisons are exact and case-sensitive.
        /// </summary>
        public string LocalizedFunction
        {
            get
            {
                return _LocalizedFunction;
            }
            set
            {
                string printStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_PRINTER");
                if (this.PrinterType == "MFP")
                {
                    printStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_MFP");
                }
                string copyStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_BW");
                if (this.Color == "Color")
                {
                    copyStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_COLOR");
                }
                String str = printStr + "/" + copyStr;
                _LocalizedFunction = str;
                OnPropertyChanged("LocalizedFunction");
            }
        }
        
        public string A3Printing { get; set; }

        public string Port { get; set; }

        /// <summary>
        /// Builds the same label and assigns it through LocalizedFunction, so bindings get a change
        /// notification. The label is not recomputed on its own, so this must be called again after
        /// PrinterType, Color or the UI language changes.
        /// </summary>
        public void SetLocalizedFunction()
        {
            string printStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_PRINTER");
            if (this.PrinterType == "MFP")
            {
                printStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_MFP");
            }
            string copyStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_BW");
            if (this.Color == "Color")
            {
                copyStr = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("DEV_SELECT_NETWORK_SEARCH_COLOR");
            }
            String str = printStr + "/" + copyStr;
            this.LocalizedFunction = str;
        }

        /// <summary>
        /// Raises PropertyChanged only when there is a subscriber.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ModelClass
    {
        public string Model { get; set; }

        public string Series { get; set; }

        public string ReferenceSeries { get; set; }

        public string EncryptionID { get; set; }

        public string ModelName { get; set; }

        public string OAPIVersion { get; set; }

        public string PrinterMfp { get; set; }
    }

    public class SeriesClass
    {
        public string Name { get; set; }

        public string SeriesName { get; set; }

        public string Converter { get; set; }

        public PrinterType PrinterType { get; set; }

        public int InchDecimalPlaces { get; set; }

        public int MMDecimalPlaces { get; set; }
    }

    public class OptionOrderList
    {
        public string Name { get; set; }

        public string Options { get; set; }
    }

    public class DeviceModelList
    {
        public List<DeviceModel> Models { get; set; }

        /// <summary>
        /// Refreshes every model's localized label after the UI language changes; Models must be
        /// set before this is called.
        /// </summary>
        public void ResetLanguage()
        {
            foreach (DeviceModel model in Models)
            {
                model.SetLocalizedFunction();
            }
        }
    }
}
