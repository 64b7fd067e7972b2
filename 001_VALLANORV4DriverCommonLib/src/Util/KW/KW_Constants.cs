using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// Constants for BLACK_OVER_PRINT type
    /// </summary>
    public static class BLACK_OVER_PRINT
    {
        /// <summary>
        /// value : JobBopMode
        /// </summary>
        public const string NAME = "ns0000:JobBopMode";

        /// <summary>
        /// value : JobBopModeIntent
        /// </summary>
        public const string INTENT = "ns0000:JobBopModeIntent";

        /// <summary>
        /// value : JobBopModeTRUE
        /// </summary>
        public const string TRUE = "ns0000:On";

        /// <summary>
        /// value : JobBopModeOFF
        /// </summary>
        public const string OFF = "ns0000:Off";
    }
    /// <summary>
    /// Constants for Auto Trapping
    /// </summary>
    public static class AUTO_TRAPPING
    {
        /// <summary>
        /// Opnename of autotrap in the Java Script
        /// </summary>
        public const string NAME = "ns0000:JobAutoTrapMode";
        /// <summary>
        /// Constant used for the "off" platform value
        /// </summary>
        public const string OFF = "ns0000:Off";
        /// <summary>
        /// Constant used for the "on" platform value
        /// </summary>
        public const string ON = "ns0000:On";
    }
    /// <summary>
    /// Constants for the Custom Paper settings
    /// </summary>
    public static class CUSTOM_PAPER_DETAILS
    {
        /// <summary>
        /// Name of the paper detail
        /// </summary>
        public const string IN = "ns0000:JobCustomInPaperDetails";

        /// <summary>
        /// Name of the paper detail
        /// </summary>
        public const string OUT = "ns0000:JobCustomOutPaperDetails";

        /// <summary>
        /// Consts for the paper types
        /// </summary>
        public const string CUSTOM_PAPER_TYPES = "CustomPaperTypes";
    }

    /// <summary>
    /// Added constants for localization of strings used in the DEV UI
    /// </summary>
    public static class DEV_ERROR_MESSAGES
    {
        /// <summary>
        /// Constant for empty/null string errors
        /// </summary>
        public const string LOCALIZATION_STRING_ERR = "## Error!! String Not Found!##";
    }

    /// <summary>
    /// Key names stored in the per-user property bag; renaming one orphans values already saved
    /// under the old name.
    /// </summary>
    public static class UPB
    {
        // Keys for locale registry
        public const string KEY_PREV_OS_CULTURE_INFO = "PreviousOSCultureInfo";
        /// <summary>
        /// Holds the UI language chosen by the user, compared against the stored previous OS
        /// culture.
        /// </summary>
        public const string KEY_SELECTED_UI_LANGUAGE = "SelectedUILanguage";
        public const string KEY_IS_PNP_DEFAULTS_SET = "IsPnPDefaultsSet";
        public const string OPENED_BY_PE = "OpenedByPE";

        // Opened by WSDA so that we can read printer related UPB settings
        public const string OPENED_BY_WSDA = "OpenedByWSDA";

        /// <summary>
        /// Registry key name only; its stored value format is not fixed here.
        /// </summary>
        static public class KEY_AUTO_FLOW_DIRECTION
        {
            public const string NAME = "AutoFlowDirection";
        }

        /// <summary>
        /// Values stored under FlowDirection; AUTO is the empty string, so a missing or blank entry
        /// reads the same as automatic.
        /// </summary>
        static public class KEY_FLOW_DIRECTION
        {
            public const string NAME = "FlowDirection";
            public const string RTL = "RTL";
            public const string LTR = "LTR";
            public const string AUTO = "";
        }

        /// <summary>
        /// Kept apart from FlowDirection so the last explicit direction survives a switch to
        /// automatic.
        /// </summary>
        static public class KEY_PREV_FLOW_DIRECTION
        {
            public const string NAME = "PreviousFlowDirection";
        }
    }
}
