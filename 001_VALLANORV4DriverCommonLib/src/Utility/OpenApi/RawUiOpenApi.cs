/*
 * Declares small enumerations used as OpenAPI request and record parameters: categories, search
 * conditions, box info flags, address kinds and communication modes.
 */
using VALLANOR.V4DriverCommonLib.Util;
using VALLANOR.V4DriverCommonLib.Util.KW;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    public enum Category
    {
        kCategoryFunctional = 0,
        kCategorySystem
    }
    public enum Condition
    {
        kConditionNo = 0,
        kConditionType,
        kConditionName
    }
    public enum BoxInfoFlagEnum
    {
        kBoxInfoFlagOn =0,
        kBoxInfoFlagOff,
        kBoxInfoFlagUnidentified
    }

    /// <summary>
    /// Enum corresponding to abbr ADDRESS_KIND in OpenApi
    /// </summary>
    public enum AddressKind
    {
        /// <summary>
        /// Stored as its integer value inside the marshalled Abbr and AbbrListCondition records, so
        /// the explicit numbers must stay fixed.
        /// </summary>
        kAddressPublic = 0,
        kAddressUser = 1,
        kUnidentified = 2
    }

    /// <summary>
    /// Only the first member is numbered, so Receive is 1 and ScanSend is 2, and inserting a member
    /// would renumber those after it.
    /// </summary>
    public enum CommunicationMode
    {
        /// <summary>
        /// kReqComModeSend
        /// </summary>
        kReqComModeSend = 0,

        /// <summary>
        /// kReqComModeReceive
        /// </summary>
        kReqComModeReceive,

        /// <summary>
        /// kReqComModeScanSend
        /// </summary>
        kReqComModeScanSend,
    }
}
