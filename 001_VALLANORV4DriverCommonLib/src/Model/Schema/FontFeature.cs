/*
 * Saves a font selection as a string parameter-init value in the print ticket rather than as a
 * feature option, optionally hex-encoding the text first.
 */
using VALLANOR.V4DriverCommonLib.Util;


namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class FontFeature : Feature
    {
        private bool _saveAsHexString;

        public FontFeature(string featureName, bool saveAsHexString = false) : base(featureName)
        {
            _saveAsHexString = saveAsHexString;
        }

        public FontFeature(Feature copy) : base(copy)
        {
            
        }

        /// <summary>
        /// Ignores SaveType and always writes a parameter init, so none of the base Feature save
        /// paths are used.
        /// </summary>
        public override void Save(PrintHelper helper)
        {
            if (!_saveAsHexString)
            {
                helper.SetParameterInitValue(Name, GetCurrentValue().ToString(), "xsd:string");
            }
            else
            {
                helper.SetParameterInitValue(Name, StringEncodingUtils.ConvertStringToHexString(GetCurrentValue().ToString()), "xsd:string");
            }
        }

        /// <summary>
        /// Returns a clone of the current object 
        /// </summary>
        public override PrinterSetting Clone()
        {
            var clone = new FontFeature(this);
            // The Feature copy constructor leaves the hex flag false, so it has to be copied here
            // explicitly.
            clone._saveAsHexString = _saveAsHexString;
            return clone;
        }
    }
}
