/*
 * Zip turns text into UTF-8 bytes, gzips them and returns Base64; UnZip undoes those steps in
 * reverse order, so UnZip(Zip(s)) gives back s.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class StringCompressor
    {
        static public string Zip(string value)
        {
            byte[] data = Encoding.GetEncoding("UTF-8").GetBytes(value);
            string base64_encoded = "";

            using (MemoryStream outStream = new MemoryStream())
            {
                using (GZipStream tinyStream = new GZipStream(outStream, CompressionMode.Compress))
                {
                    tinyStream.Write(data, 0, data.Length);
                }
                // ToArray runs only after the GZipStream has been disposed, which flushes the last
                // compressed block and the gzip trailer; reading earlier would give truncated
                // data.
                data = outStream.ToArray();
                base64_encoded = Convert.ToBase64String(data);
            }

            return base64_encoded;
        }
        static public string UnZip(string value)
        {
            // Null or empty input yields an empty string; any other text that is not valid Base64
            // makes FromBase64String throw FormatException.
            if (string.IsNullOrEmpty(value))
                return "";

            byte[] data = Convert.FromBase64String(value);

            using (MemoryStream outStream = new MemoryStream(data))
            {
                using (GZipStream gzipStream = new GZipStream(outStream, CompressionMode.Decompress))
                {
                    MemoryStream mem = new MemoryStream();
                    gzipStream.CopyTo(mem);
                    byte[] unData = mem.ToArray();
                    return Encoding.GetEncoding("UTF-8").GetString(unData, 0, unData.Length);
                }
            }
        }
    }
}
