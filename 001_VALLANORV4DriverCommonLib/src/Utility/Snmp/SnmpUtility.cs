using System;
using System.Linq;

namespace VALLANOR.V4DriverCommonLib.Utility.Snmp
{
    public static class SnmpUtility
    {
        /// <summary>
        /// Dotted text of an OID held in a zero-filled block, for example {1,3,6,1,0,0} gives
        /// "1.3.6.1".
        /// </summary>
        public static string getOidString(UInt16[] oid)
        {
            if (oid == null)
            {
                return String.Empty;
            }
            int length = oid.Length;
            while (length > 0 && oid[length - 1] == 0)
            {
                length--;
            }
            return String.Join(".", oid.Take(length).Select(x => x.ToString()));
        }
    }
}
