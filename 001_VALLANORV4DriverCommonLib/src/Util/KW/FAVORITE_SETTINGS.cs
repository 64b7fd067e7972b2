/*
 * String constants for the favorite-settings feature: setting keys, show and hide list options,
 * and resource keys for titles, buttons, restore options and import and export dialogs. Being
 * const, the values are copied into callers at compile time, so changing one requires rebuilding
 * those callers.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public class FAVORITE_SETTINGS
    {
        public const string NAME = "JobFavoriteSettingsDisplayName";
        public const string EDIT_BUTTON = "FavoriteSettingsButtonEdit";
        /// <summary>
        /// Only this key and the three ns0000: keys after it carry a prefix, like print-schema
        /// names; the rest are plain keys, and every match uses the exact string.
        /// </summary>
        public const string SHOW_HIDE_LIST = "ns0000:JobFavoriteSettingShowHideList";
        public const string SHOW_LIST = "ns0000:FavoriteSettingsButtonEditShowSettingList";
        public const string HIDE_LIST = "ns0000:FavoriteSettingsButtonEditHideSettingList";

        public const string CONTROL_NAME = "FavoriteSettingsControlNameTitle";
        public const string SETTINGS1 = "FavoriteSettingsSettings1Title";
        public const string SETTINGS2 = "FavoriteSettingsSettings2Title";
        public const string SELECTED_INDEX = "ns0000:JobSelectedFSIndex";

        public const string UNTITLED = "FavoriteSettingsUntitled";
        public const string TITLE = "FavoriteSettingsTitle";
        public const string EDIT_TITLE = "FavoriteSettingsEditTitle";
        public const string ADD_TITLE = "FavoriteSettingsAddTitle";

        public const string SETTINGS_NAME = "FavoriteSettingsName";
        public const string ICON = "FavoriteSettingsIcon";
        public const string SHARING = "FavoriteSettingsSharing";
        public const string COMMENT = "FavoriteSettingsComment";
        public const string RESTORE = "FavoriteSettingsRestore";
        /// <summary>
        /// Constant names and values do not always line up; for example, RESTORE_SIZE_COPIES holds
        /// the copies key. Code compares the value, so the name is only a handle.
        /// </summary>
        public const string RESTORE_SIZE_ORIENTAION = "FavoriteSettingsRestoreSizeOrientation";
        public const string RESTORE_SIZE_COPIES = "FavoriteSettingsRestoreCopies";
        public const string RESTORE_SIZE_PAPERTYPE = "FavoriteSettingsRestorePaperType";
        public const string RESTORE_SIZE_OVERLAY = "FavoriteSettingsRestoreOverlay";
        public const string RESTORE_SIZE_PERPAGE = "FavoriteSettingsRestorePerPage";
        public const string RESTORE_SIZE_WATERMARK = "FavoriteSettingsRestoreWatermark";
        public const string RESTORE_SIZE_WATERMARK_COMMON = "FavoriteSettingsRestoreWatermarkCommon";

        public const string SELECT_ALL_BUTTON = "FavoriteSettingsButtonSelectAll";
        public const string RESTORE_TITLE = "FavoriteSettingsRestoreWindowTitle";

        public const string EDIT_OPTION_BUTTON = "FavoriteSettingsButtonEditOption";
        public const string EDIT_IMPORT_BUTTON = "FavoriteSettingsButtonEditImport";
        public const string EDIT_EXPORT_BUTTON = "FavoriteSettingsButtonEditExport";
        /// <summary>
        /// EDIT_LIST_BUTTON and EDIT_MAX_LIST_BUTTON hold keys ending in Title despite their BUTTON
        /// names.
        /// </summary>
        public const string EDIT_LIST_BUTTON = "FavoriteSettingsButtonEditListTitle";
        public const string EDIT_MAX_LIST_BUTTON = "FavoriteSettingsButtonEditMaxTitle";
        public const string ADD_BUTTON = "FavoriteSettingsButtonAdd";

        public const string FILE_FILTER = "FavoriteSettingsImportExportFilter";
        public const string EXPORT_TITLE = "FavoriteSettingsExportWindowTitle";
        public const string IMPORT_TITLE = "FavoriteSettingsImportWindowTitle";
        public const string RESTORE_PRESET_TITLE = "FavoriteSettingsRestorePreset";
        public const string RESTORE_OPTION_TITLE = "FavoriteSettingsOptionRestore";

        /// <summary>
        /// DEFAULT and UNTITLED_ID are identifiers, distinct from the UNTITLED resource key above,
        /// so the two untitled strings must not be swapped.
        /// </summary>
        public const string MAIN_FEATURES = "JobFSMainFeatures";
        public const string DEFAULT = "DefaultFS0";
        public const string UNTITLED_ID = "UntitledFS";
    }
}
