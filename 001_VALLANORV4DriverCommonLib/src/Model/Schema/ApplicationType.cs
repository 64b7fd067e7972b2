namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// The app that the constraint engine is running in, metro (universal) app or desktop app.
    /// </summary>
    internal enum ApplicationType
    {
        /// <summary>
        /// Numbered by declaration order, so METRO_APP is 0 and is the default value.
        /// </summary>
        METRO_APP,
        DESKTOP_APP
    }
}
