using VALLANOR.V4DriverCommonLib.Utility;
namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// Explicit values keep stored numbers stable if members move. NONE is 0, the default.
    /// </summary>
    public enum AdminCustomizeMode
    {        
        NONE = 0, //the default one. Nothing make any force change based on admin customization
        LOCK = 1, //This need to be the first one in ModeValue while working with ConstraintHelper applying auto trigger constraints. Admin customization Lock
        DEFAULT = 2 //Admin customization as Default value
    }

    public enum SettingTabType
    {
        /// <summary>
        /// UNKNOWN is 0, so an unset tab type reads as unknown.
        /// </summary>
        UNKNOWN = 0, 
        BASIC = 1, 
        LAYOUT = 2, 
        FINISHING = 3, 
        COVERMODE = 4,
        STAMP = 5, 
        QUALITY = 6, 
        OTHER = 7,
        FLEXI = 8
    }
    /// <summary>
    /// Provides the necessary metadata to created a widget that displays the setting value from this control type.
    /// </summary>
    public enum SettingControlType
    {        
        /// <summary>
        /// Numbered by declaration order, so inserting a member shifts every later value.
        /// </summary>
        LABEL_FEATURE_COMBO_BOX, //PrintButtonCombo
        LABEL_IMAGE_CHECK_BOX, //CheckBox or PrintButtonCombo CheckBoxBorderUserControl.xaml.cs //We use checkbox for now
        LABEL_NUMERIC_UP_DOWN, //NumericTextBoxUserControl.xaml.cs
        LABEL_PASSWORD_BOX, //PasswordUserControl.xaml
        LABEL_RADIO_LIST_BOX, //PrintButtonCombo -> RadioList
        RADIO_LIST, //RadioButtonList.xml
        LABEL_REGEX_TEXT_BOX, //RegexTextBoxUserControl
        USER_SETTINGS,
        PAGE_COLOR
    }
    /// <summary>
    /// Persistence methods for saving job settings.
    /// </summary>
    public enum SaveTypeEnum
    {
        /// <summary>
        /// Full setting saved in the feature schema XML
        /// </summary>
        FEATURE,
        
        /// <summary>
        /// Initial setting values.. Current Value and Initial Value are different
        /// </summary>
        PARAMETER_INIT,
        
        /// <summary>
        /// User property bag setting only, has no value in feature schema XML
        /// </summary>
        USER_PROPBAG,

        /// <summary>
        /// Driver or queue property bag setting only, has no value in feature schema XML and is not saved by the user
        /// </summary>
        QUEUE_PROPBAG,

        /// <summary>
        /// Full setting saved in the feature schema XML but the UI does not display this setting
        /// </summary>
        USER_PROPBAG_ONLY
    }
}
