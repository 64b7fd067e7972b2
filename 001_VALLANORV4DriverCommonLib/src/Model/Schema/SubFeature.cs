/*
 * A Feature that also records the name of its parent feature. It saves its selected option under
 * that parent through PrintHelper, and clones keep the parent name.
 */
using System.Windows;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class SubFeature : Feature
    {
        private string _parentFeatureName;
        private SubFeature(string parentFeatureName, string featureName)
            : base(featureName)
        {
            _parentFeatureName = parentFeatureName;
        }
        private SubFeature(SubFeature copy)
            : base(copy)
        {
            _parentFeatureName = copy._parentFeatureName;
        }
        /// <summary>
        /// Any exception from either write is swallowed, so a failed save leaves no trace for the
        /// caller.
        /// </summary>
        public override void Save(VALLANOR.V4DriverCommonLib.Util.PrintHelper helper)
        {
            try
            {
                if (SaveType == SaveTypeEnum.USER_PROPBAG)
                {
                    helper.SetUserPropertyBagString(this.Name, this.CurrentlySelectedOption.OptionName, false, false);
                }
                // Runs for every save type. GetCurrentValue must return a string here because of
                // the direct cast.
                helper.SetSubFeatureSelectedOption(_parentFeatureName, Name, (string)GetCurrentValue());
            }
            catch
            {

            }
        }
        public override PrinterSetting Clone()
        {
            return new SubFeature(this);
        }
    }
}
