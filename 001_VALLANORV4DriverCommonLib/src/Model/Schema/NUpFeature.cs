/*
 * Saves an N-up choice under the fixed psk:JobNUpAllDocumentsContiguously feature, whatever this
 * feature's own name is.
 */
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class NUpFeature : Feature
    {
        
        public NUpFeature(string featureName): base(featureName)
        {
            
        }

        public NUpFeature(Feature copy) : base(copy)
        {
            
        }

        public override void Save(PrintHelper helper)
        {
            // Option "2" becomes the option "ns0000:_2", which is the value Feature's binding-edge
            // logic checks, and the bare "2" is written as PagesPerSheet.
            helper.SetFeatureSelectedOption("psk:JobNUpAllDocumentsContiguously", "ns0000:_" + CurrentlySelectedOption.OptionName);
            helper.SetScoredPropertyInFeature("psk:JobNUpAllDocumentsContiguously", "psk:PagesPerSheet", CurrentlySelectedOption.OptionName);
        }

        /// <summary>
        /// Returns a clone of the current object 
        /// </summary>
        public override PrinterSetting Clone()
        {
            return new NUpFeature(this);
        }
    }
}
