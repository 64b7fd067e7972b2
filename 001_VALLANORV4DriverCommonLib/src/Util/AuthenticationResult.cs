/*
 * Result codes for an authentication operation: success, failure or cancellation.
 */
using System.Management;

namespace VALLANOR.V4DriverCommonLib.Util
{
    // Authentication Operation Result //
    public enum AuthenticationResult
    {
        SUCCESS = 0,
        FAILED = 1,
        CANCELLED = 2,
    }
}
