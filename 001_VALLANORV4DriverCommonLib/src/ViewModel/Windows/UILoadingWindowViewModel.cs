/*
 * Supplies a loading window's id and a localized connecting message. A non-blank suffix extends
 * the id, so "2" gives "UI_LOADING_WINDOW_2", while null, empty or whitespace keeps
 * "UI_LOADING_WINDOW".
 */
namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    using VALLANOR.V4DriverCommonLib.Util;

    public class UILoadingWindowViewModel : WindowViewModel
    {
        /// <summary>
        /// Window Id
        /// </summary>
        public const string WINDOW_ID = "UI_LOADING_WINDOW";

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public UILoadingWindowViewModel(string windowIdSuffix = "") : base(WINDOW_ID + (string.IsNullOrWhiteSpace(windowIdSuffix) ? "" : "_" + windowIdSuffix))
        {
            this.LoadingMessage = ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("MSG_PRINTERS_CONNECTING_BIDI");
        }

        /// <summary>
        /// Settable, so callers can replace the looked-up message after construction.
        /// </summary>
        public string LoadingMessage { get; set; }

    }
}
