/*
 * A Feature with a single selected option whose save, copy, set and revert operations do nothing,
 * and whose current value is always empty.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    // need to create a feature with no model, no attributes, and only one option

    public class DummyPrinterSetting : Feature
    {
        /// <summary>
        /// The name and display name are the same string.
        /// </summary>
        public DummyPrinterSetting(string dummyName) : base(dummyName)
        {
            this.DisplayName = dummyName;
        }

        /// <summary>
        /// Replaces any earlier options, so after each call the feature holds exactly this one
        /// option, visible, enabled and selected.
        /// </summary>
        public  void AddDummyOption(string dummyOptionName)
        {
            this.OptionList = new List<Option>();
            var option = new Option(dummyOptionName, dummyOptionName, null);
            option.IsVisible = true;
            option.IsEnabled = true;
            this.AddOption(option);

            
            this.CurrentlySelectedOption = option;
        }

        public override Option CurrentlySelectedOption
        {
            get
            {
                return base.CurrentlySelectedOption;
            }

            set
            {
                base.CurrentlySelectedOption = value;
            }
        }

        public override void Save(PrintHelper helper)
        {
        }

        public override PrinterSetting Clone()
        {
            // Cloning yields a new InvalidPrinterSetting, not a copy of this feature.
            return new InvalidPrinterSetting();
        }

        public override void CopySetting(PrinterSetting setting)
        {
        }

        public override object GetCurrentValue()
        {
            // Always the empty string, whichever option is selected.
            return string.Empty;    // there is no value for this control!!!
        }

        public override void SetCurrentValue(object value)
        {
            // do nothing
        }

        public override void Revert()
        {
            // do nothing
        }
    }
}
