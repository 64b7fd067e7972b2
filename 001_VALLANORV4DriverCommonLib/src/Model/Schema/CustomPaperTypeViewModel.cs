/*
 * Pairs the name and type PrinterSettings of one custom paper slot with its slot number;
 * GetCustomPapers creates these with slots starting at 1. Only the five-argument constructor fills
 * PaperTypeFeature. It builds a new Feature from the one passed in and selects the named option on
 * that new Feature, so the passed Feature's own selection is left as it was.
 */
using System;

namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public class CustomPaperTypeViewModel
    {

        public PrinterSetting CustomPaperName { get; set; }
        public PrinterSetting CustomPaperType { get; set; }        
        public int CustomPaperNumber { get; set; }

        public CustomPaperTypeViewModel()
        { 
        
        }

        /// <summary>
        /// Constructor with paper name, paper type and paper number
        /// </summary>
        /// <param name="CustomPaperName">
        /// Paper Name
        /// </param>
        /// <param name="CustomPaperType">
        /// Paper Type
        /// </param>
        /// <param name="CustomPaperNumber">
        /// Index for all custom paper type
        /// </param>
        public CustomPaperTypeViewModel(PrinterSetting CustomPaperName, PrinterSetting CustomPaperType,int CustomPaperNumber)
        {
            this.CustomPaperName = CustomPaperName;
            this.CustomPaperType = CustomPaperType;            
            this.CustomPaperNumber = CustomPaperNumber;
        }

        public CustomPaperTypeViewModel(PrinterSetting CustomPaperName, PrinterSetting CustomPaperType,Feature PaperTypeSetting, int CustomPaperNumber,string selectedOptionName)
        {
            this.CustomPaperName = CustomPaperName;
            this.CustomPaperType = CustomPaperType;            
            this.CustomPaperNumber = CustomPaperNumber;
            PaperTypeFeature = new Feature(PaperTypeSetting);
            PaperTypeFeature.SetCurrentOption(selectedOptionName);
            
            
        }

        /// <summary>
        /// Stays null when the object is built with either of the other two constructors.
        /// </summary>
        public Feature PaperTypeFeature { get; set; }
    

     
    }
}
