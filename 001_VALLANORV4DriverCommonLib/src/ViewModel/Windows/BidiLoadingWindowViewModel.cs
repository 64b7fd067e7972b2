/*
 * Supplies a loading window with the printer name from PrintHelper and a localized message about
 * connecting to the printer, both read once when the view model is created.
 */
using System;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class BidiLoadingWindowViewModel : WindowViewModel
    {

        public BidiLoadingWindowViewModel()
            : base(WINDOW_ID)
        {
            PrinterName = PrintHelper.GetInstance().PrinterName;
            LoadingMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CONNECTING_BIDI");
        }

        public const String WINDOW_ID = "LOADING_WINDOW";

        public string LoadingMessage { get; set; }        

        public string PrinterName { get; set; }
    }
}
