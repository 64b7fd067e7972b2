/*
 * Backs a confirmation message box, carrying the message text, an Answer flag that starts false, a
 * localized title and a fixed icon resource path.
 */
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    public class ConstraintMsgBoxWindowViewModel : WindowViewModel
    {
        public const string WINDOW_ID = "CONSTRAINT_WINDOW";       

        public string Message { get; set; }

        /// <summary>
        /// Left false unless something sets it after construction.
        /// </summary>
        public bool Answer { get; set; }

        public ConstraintMsgBoxWindowViewModel() : base(WINDOW_ID)
        {
            this.Answer = false;
            this.Title = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("TITLE_CONS_CONFIRM");
        }

        public string IconImagePath
        {
            get { return "/VALLANOR.V4PrinterExtension;Component/Resources\\png\\New_AfterSep2016\\i_control\\i_dialog_confirm_n.png"; }
        }
    }
}
