namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    public enum PrinterSettingType
    {
        /// <summary>
        /// DEFAULT is 0, and later members count up from it in declaration order.
        /// </summary>
        DEFAULT = 0,
        USER_FEATURE,
        DEVMODE_FEATURE,
        DEVICE_SETTING,
        COMPUTED_SETTING // The value is always computed at the run time
    }
}
