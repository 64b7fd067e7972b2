/*
 * Keys for administrator customization, the option values each customized item can take, and two
 * helpers that turn a selected option into a label and a visibility flag.
 * QPB_ADMIN_CUSTOMIZE_FEATURES lists the item keys. Several of them reappear as the key constant
 * of the class holding that item's options, so each pair must stay equal. The helpers use exact,
 * case-sensitive string equality.
 */
using System.Text;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class QPB_ADMIN_CUSTOMIZE
    {
        public const string QPB_NAME = "AdministratorCustomize";
        public const string NONE = "None";
        public const string DEFAULT = "Default";
        public const string LOCK = "Lock";

        /// <summary>
        /// Default maps to the localized AdminCtm_Title_Default string and Lock to
        /// AdminCtm_Title_Fix, both fetched through ServiceLocator on each call. None, null and any
        /// other text return an empty string, so no label is shown.
        /// </summary>
        public static string mapOptionsLabel(string selectedOption)
        {
            if (selectedOption == DEFAULT)
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Title_Default");
            }
            else if (selectedOption == LOCK)
            {
                return ServiceLocator.Default.GetService<ILocalizedStringLookup>().GetString("AdminCtm_Title_Fix");
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Only the exact text None hides the item; Default, Lock, null and any unknown value
        /// return true.
        /// </summary>
        public static bool mapOptionsVisibility(string selectedOption)
        {
            if (selectedOption == NONE)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public sealed class QPB_USER_AUTH_WIN_LOGIN
    {
        /// <summary>
        /// The option values are the strings "true" and "false", so they are compared as text, not
        /// parsed as booleans.
        /// </summary>
        public const string NAME = "ns0000:UseWindowsLoginID";
        public const string USE_WIN_LOGIN = "true";
        public const string EDIT_USER_NAME = "false";
    }

    public sealed class QPB_ADMIN_CUSTOMIZE_FEATURES
    {
        /// <summary>
        /// SELECT_COLOR_ADMIN, PRINT_TYPE_ADMIN, OUTPUT_METHOD_ADMIN and USER_TYPE equal the key
        /// constants of the option classes below; changing only one side breaks that pairing.
        /// </summary>
        public const string SELECT_COLOR_ADMIN = "AdminCtm_SelectColor";
        public const string PRINT_TYPE_ADMIN = "AdminCtm_DoubleSides";
        public const string OUTPUT_METHOD_ADMIN = "AdminCtm_OutputMethod";
        public const string SECURE_PRINT_ID_ADMIN = "AdminCtm_SecurePrintID";
        public const string SECURE_PRINT_PW_ADMIN = "AdminCtm_SecurePrintPassword";
        public const string USER_BOX_FILENAME_ADMIN = "AdminCtm_FileName";
        public const string USER_BOX_NUMBER_ADMIN = "AdminCtm_BoxNumber";
        public const string USER_TYPE = "AdminCtm_UserType";
        public const string USER_AUTH_USER_NAME = "AdminCtm_RecipientUserName";
        public const string USER_AUTH_USER_PW = "AdminCtm_RecipientPassword";
        public const string SERVER_SETTING = "AdminCtm_AuthSVSetting";
        public const string MFP_AUTH_SETTING = "AdminCtm_AuthUseEngine";
        public const string ACCT_TRACK_DEPT_NAME_ADMIN = "AdminCtm_DepartmentName";
        public const string ACCT_TRACK_PW_ADMIN = "AdminCtm_DepartmentPassword";
    }

    public sealed class QPB_ADMIN_CUSTOMIZE_COLOR
    {
        public const string NAME = "AdminCtm_SelectColor";
        public const string AUTO_COLOR = "AdminCtm_FullColor";
        public const string GRAYSCALE = "AdminCtm_Grayscale";
        public const string BLACKR = "AdminCtm_2Color_BlackRed";
        public const string BLACKG = "AdminCtm_2Color_BlackGreen";
        public const string BLACKB = "AdminCtm_2Color_BlackBlue";
        public const string BLACKCR = "AdminCtm_2Color_BlackCNRed";
        public const string BLACKC = "AdminCtm_2Color_BlackCyan";
        public const string BLACKM = "AdminCtm_2Color_BlackMagenta";
        public const string BLACKY = "AdminCtm_2Color_BlackYellow";
    }

    public sealed class QPB_ADMIN_CUSTOMIZE_PRINT_TYPE
    {
        public const string NAME = "AdminCtm_DoubleSides";
        public const string SIMPLEX = "AdminCtm_Simplex";
        public const string DUPLEX = "AdminCtm_Duplex";
        /// <summary>
        /// BOOKLET and BOOKLET_DRIVER are separate option values with different keys.
        /// </summary>
        public const string BOOKLET = "AdminCtm_Bl4in1";
        public const string BOOKLET_DRIVER = "AdminCtm_Booklet";
    }

    public sealed class QPB_ADMIN_CUSTOMIZE_OUTPUT_METHOD
    {
        public const string NAME = "AdminCtm_OutputMethod";
        public const string NORMAL_PRINT = "AdminCtm_NormalPrint";
        public const string STORE_JOB = "AdminCtm_StoreJob";
        public const string PRINT_AND_HOLD = "AdminCtm_PrintHold";
        public const string SECURITY_PRINT = "AdminCtm_SecurePrint";
        public const string STORE_IN_BOX = "AdminCtm_SaveBox";
        public const string STORE_AND_PRINT = "AdminCtm_SaveBoxAndPrint";
        public const string PROOF_PRINT = "AdminCtm_ProofAndPrint";
        public const string ID_AND_PRINT = "AdminCtm_TouchAndPrint";
    }

    public sealed class QPB_ADMIN_CUSTOMIZE_BOX_HOLD_TYPE
    {
        /// <summary>
        /// This class calls its key USER_TYPE rather than NAME, with the same value as USER_TYPE in
        /// the features class.
        /// </summary>
        public const string USER_TYPE = "AdminCtm_UserType";
        public const string PRIVATE = "AdminCtm_UserType_RecipientUser";
        public const string PUBLIC = "AdminCtm_UserType_PublicUser";
    }
}
