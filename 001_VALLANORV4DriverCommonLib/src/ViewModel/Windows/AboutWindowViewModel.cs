/*
 * Builds the read-only text of an About window once, in the constructor. It takes the printer's
 * driver name from the current print settings and fetches localized labels through
 * ILocalizedStringLookup. Each display line joins a label to a value from PrintHelper. The model
 * name is found indirectly: the current model is turned into a localization key, and that key is
 * looked up. The two image paths are fixed resource paths returned on every read. The
 * auto-property setters raise no change notification, so values assigned after construction are
 * not pushed to a bound view by this class.
 */
using System;
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Model.Schema;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class AboutWindowViewModel : WindowViewModel
    {
        public const String WINDOW_ID = "ABOUT_WINDOW";

        public AboutWindowViewModel() : base(WINDOW_ID)
        {
            PrinterName = PrintSettingsManager.GetInstance().CurrentPrintSettings.DriverName;
            Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_ABOUT_TITLE");
            DriverVersionLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("About_Version");
            SeriesLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("About_Series");
            ModelLabel = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("About_Model");            
            // The version line joins its label and value with a single space, while the series and
            // model lines below use ": " as the separator.
            DriverVersion = DriverVersionLabel + " " + PrintHelper.GetInstance().GetDriverInfo("DriverVersion");
            Series = SeriesLabel + ": " + PrintHelper.GetInstance().GetSeriesDisplayName();
            // ToUpperInvariant keeps the key independent of the current culture; for a current
            // model "ab1" the key looked up is "LABEL_DEVOPT_MACHINE_AB1".
            String MachineNameKey = "LABEL_DEVOPT_MACHINE_" + PrintHelper.GetInstance().CurrentModel.ToUpperInvariant();            
            String model = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString(MachineNameKey);
            this.Model = ModelLabel + ": " + model;
            Copyright = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("LABEL_COPYRIGHT");
        }

        public string IconImagePath
        {
            get
            {
                return "/VALLANOR.V4PrinterExtension;Component/Resources\\ico\\icon\\i_app_b.ico";
            }
        }

        public string LogoImagePath
        {
            get
            {
                return "/VALLANOR.V4PrinterExtension;Component/Resources\\png\\VALLANOR-Logo.png";
            }
        }

        public string PrinterName { get; set; }
        public string DriverVersion { get; set; }
        public string Model { get; set; }
        public string Series { get; set; }
        public string DriverVersionLabel { get; set; }
        public string SeriesLabel { get; set; }
        public string ModelLabel { get; set; }
        public string Copyright { get; set; }
    }
}
