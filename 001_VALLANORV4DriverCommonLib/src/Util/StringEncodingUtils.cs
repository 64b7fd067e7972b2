/*
 * Conversions between text, raw bytes, uppercase hex and Base64, all going through UTF-8. The two
 * byte-level hex methods throw on bad input, while the four string wrappers catch every exception
 * and return an empty string instead, so a failed conversion looks the same as an empty input.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public static class StringEncodingUtils
    {

        public static byte[] ConvertHexStringToByteArray(string hexString)
        {
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException(
                    String.Format(CultureInfo.InvariantCulture, "The binary key cannot have an odd number of digits: {0}", hexString));
            }

            // Each pair of characters becomes one byte: "4A1f" gives two bytes, 0x4A and 0x1F; a
            // pair that is not hex makes Byte.Parse throw FormatException.
            byte[] data = new byte[hexString.Length / 2];
            for (int index = 0; index < data.Length; index++)
            {
                string byteValue = hexString.Substring(index * 2, 2);
                data[index] = Byte.Parse(byteValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return data;
        }

        public static string ConvertByteArrayToHexString(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder();
            for (int index = 0; index < bytes.Length; index++)
            {
                // X2 pads each byte to two uppercase digits, so 0x0A becomes "0A" and the output
                // is always twice the byte count, which ConvertHexStringToByteArray can read back.
                hex.Append(bytes[index].ToString("X2"));
            }

            return hex.ToString();
        }

        /// <summary>
        /// Converts a given string to a hex string using UTF8 encoding.
        /// </summary>
        /// <param name="str">The string to be converted</param>
        /// <returns>the hex string</returns>
        public static string ConvertStringToHexString(string str)
        {
            return ConvertByteArrayToHexString(Encoding.UTF8.GetBytes(str));
        }

        /// <summary>
        /// Converts back hex string using UTF8 encoding
        /// </summary>
        /// <param name="hexStr">The hex string</param>
        /// <returns>the converted string</returns>
        public static string ConvertHexStringToString(string hexStr)
        {
            try
            {
                // Odd-length or non-hex input throws in here and is caught below, giving an empty
                // string.
                byte[] bytes = ConvertHexStringToByteArray(hexStr);
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts Base64
        /// </summary>
        public static string ConvertStringToBase64String(string input)
        {
            try
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(input));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts Base64 back
        /// </summary>
        public static string ConvertBase64StringToString(string input)
        {
            try
            {
                // Invalid Base64 or null input throws and yields empty; invalid UTF-8 bytes do not
                // throw, since Encoding.UTF8 substitutes replacement characters.
                byte[] bytes = Convert.FromBase64String(input);
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            catch
            {
                return string.Empty;
            }
        }
        
    }
}
