using System;
using VALLANOR.EncryptionLibrary;
using System.Text;

namespace VALLANOR.V4DriverCommonLib.Util
{
    // this is the class that will make calls to native encryption library
    public class EncryptionPInvoke
    {
        private static string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private static int encKeyId = 0;

        /// <summary>
        /// A null input is encrypted as an empty string. The result is the wrapper's output bytes
        /// written as hex text.
        /// </summary>
        public static string EncryptString(string stringToEncrypt)
        {
            byte[] content = Encoding.UTF8.GetBytes(stringToEncrypt == null ? string.Empty : stringToEncrypt);
            byte[] key = Encoding.UTF8.GetBytes(encryptionKey);
            int keyId = encKeyId;  // encryption key id.  this is a reserve value for future use.  we pass in 0 as of now.
            int index = 0;  // this is the index.  0 for as of now as we're looping through each string to be encrypted as a whole

            // content is passed by ref, so the hex below is built from whatever buffer the wrapper
            // leaves in it.
            new EncDLLWrapper().AesEncryptionWrapper(ref content, false, key, keyId, index);

            string encryptedSetting = StringEncodingUtils.ConvertByteArrayToHexString(content);
            
            return encryptedSetting;
        }

        /// <summary>
        /// Any exception, including malformed hex or failed decryption, yields an empty string. A
        /// caller cannot tell that apart from an empty original.
        /// </summary>
        public static string DecryptString(string encryptedString)
        {
            try
            {
                byte[] encryptedContent = StringEncodingUtils.ConvertHexStringToByteArray(encryptedString == null ? string.Empty : encryptedString);
                byte[] key = Encoding.UTF8.GetBytes(encryptionKey);
                int keyId = encKeyId;  // encryption key id.  this is a reserve value for future use.  we pass in 0 as of now.
                int index = 0;  // this is the index.  0 for as of now as we're looping through each string to be encrypted as a whole

                new EncDLLWrapper().AesDecryptionWrapper(ref encryptedContent, key, keyId, index);

                return Encoding.UTF8.GetString(encryptedContent, 0, encryptedContent.Length);
            }

            catch (Exception)
            {
                return string.Empty;
            }
        }
    }

}
