/*
 * Saves a poster choice under psk:PagePoster, writing both the selected option and its
 * SheetsPerPage scored property.
 */
using System;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class PosterFeature : Feature
    {
        
        public PosterFeature(string featureName): base(featureName)
        {
            
        }

        public PosterFeature(Feature copy) : base(copy)
        {
            
        }

        public override void Save(PrintHelper helper)
        {
            // Expects a colon in the option name; the part after it, stripped of underscores, is
            // the sheet count, so "ns0000:_4" yields "4".
            string[] arr = this.CurrentlySelectedOption.OptionName.Split(new char[] {':'});

            helper.SetFeatureSelectedOption("psk:PagePoster", this.CurrentlySelectedOption.OptionName);
            helper.SetScoredPropertyInFeature("psk:PagePoster", "psk:SheetsPerPage", arr[1].Trim(new char[] { '_' }));
        }

        /// <summary>
        /// Returns a clone of the current object 
        /// </summary>
        public override PrinterSetting Clone()
        {
            return new PosterFeature(this);
        }
    }
}
