using System;
namespace VALLANOR.V4DriverCommonLib.Util
{
    //Generic function whic compares the value and then returns appropriate value
    //http://stackoverflow.com/questions/957186/how-do-i-check-that-a-number-is-in-a-given-range
    public static class ExtensionMethods
    {
        /// <summary>
        /// Expects min &lt;= max. Example: 15.Clamp(0, 10) gives 10 and (-3).Clamp(0, 10) gives 0.
        /// </summary>
        public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            else if (val.CompareTo(max) > 0) return max;
            else return val;
        }
    }
}
