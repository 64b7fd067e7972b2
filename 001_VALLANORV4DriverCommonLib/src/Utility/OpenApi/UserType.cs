using System;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    /// <summary>
    /// Enum define the user type.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Values are implicit, starting at zero, so inserting a member renumbers the ones after
        /// it.
        /// </summary>
        kUser,
        kAdmin,
        kPublic,
        kBoxAdmin,
        kDriverUser,
    }
}
