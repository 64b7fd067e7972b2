/*
 * Callback signature that takes two strings and an int and returns a bool.
 */
namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public delegate bool BDCNTFYPRNTPROC(string s1, string s2, int i);
}
