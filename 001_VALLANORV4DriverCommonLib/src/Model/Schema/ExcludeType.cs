namespace VALLANOR.V4DriverCommonLib.Model.Schema
{
    /// <summary>
    /// The match types used to test lists of strategies against. Use equals for fully-qualified strategies exclusion.
    /// </summary>
    internal enum ExcludeType
    {
        /// <summary>
        /// CONTAINS_EXCLUDE is 0, so an unset ExcludeType means a contains match.
        /// </summary>
        CONTAINS_EXCLUDE,
        EQUALS_EXCLUDE
    }
}
