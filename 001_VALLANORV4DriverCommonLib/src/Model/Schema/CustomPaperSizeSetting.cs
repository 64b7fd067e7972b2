/*
 * A custom value setting that saves its value as an integer init parameter through PrintHelper, or
 * removes that parameter when the value is null. Clone keeps the subclass type by going through
 * the copy constructor.
 */
using VALLANOR.V4DriverCommonLib.Util;
using System;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class CustomPaperSizeSetting : CustomValueSetting
    {
        public CustomPaperSizeSetting(string name)
            : base(name)
        {
        }

        public CustomPaperSizeSetting(string name, ValueDataType type)
            : base(name, type)
        {
        }

        public CustomPaperSizeSetting(CustomPaperSizeSetting propertyToCopy)
            : base(propertyToCopy)
        {
        }

        #region publics

        public override void Save(PrintHelper helper)
        {
            // A non-nullable setting with a null value throws here instead of removing its
            // parameter.
            if (!IsNullable && Value == null)
            {
                throw new Exception("Saving a null value to a non-nullable property! " + Name);
            }

            if (Value == null)
            {
                // Removal goes through the PrintHelper singleton and not through the helper that
                // was passed in.
                PrintHelper.GetInstance().RemoveParameterInit(Name);
            }
            else
            {
                helper.SetParameterInitValue(Name, Value.ToString(), "xsd:integer");
            }
        }

        public override PrinterSetting Clone()
        {
            return new CustomPaperSizeSetting(this);
        }

        #endregion publics
    }
}
