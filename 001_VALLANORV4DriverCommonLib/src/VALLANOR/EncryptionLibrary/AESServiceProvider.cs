/*
 * Runs AES in CBC mode with no padding over a whole buffer, in either direction, for
 * EncryptionProxy, which adds and strips its own padding around these calls.
 */
using System.IO;
using System.Security.Cryptography;

namespace VALLANOR.EncryptionLibrary
{
    internal class AESServiceProvider
    {
        /// <summary>
        /// apply Aes-CBC Mode encryption 
        /// </summary>
        /// <param name="source">source data for encrypt.</param>
        /// <param name="keyValue">key value.</param>
        /// <param name="IV">Initial Vector Value.</param>
        /// <param name="result">Encrypted data.</param>
        internal void ApplyAesCBCEncryption(byte[] source, byte[] keyValue, byte[] IV, out byte[] result)
        {
            using (Aes rijndael = Aes.Create())
            {
                rijndael.Key = keyValue;
                rijndael.IV = IV;
                rijndael.Mode = CipherMode.CBC;
                // With PaddingMode.None the source length must be a multiple of 16 bytes or
                // closing the stream throws CryptographicException; the key must be 16, 24 or 32
                // bytes and the IV 16 bytes, or the setters throw.
                rijndael.Padding = PaddingMode.None;

                ICryptoTransform transform = rijndael.CreateEncryptor();
                MemoryStream mStream = new MemoryStream();
                CryptoStream crypStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write);

                crypStream.Write(source, 0, source.Length);
                // Closing the CryptoStream flushes the final block into mStream and closes it;
                // ToArray still works on a closed MemoryStream, so the result is read afterwards.
                crypStream.Close();

                result = mStream.ToArray();
                mStream.Close();
                transform.Dispose();
            }
        }

        /// <summary>
        /// Mirrors the encryption path; the output is as long as the input because no padding is
        /// removed here.
        /// </summary>
        internal void ApplyAesCBCDecryption(byte[] source, byte[] keyValue, byte[] IV, out byte[] result)
        {
            using (Aes rijndael = Aes.Create())
            {
                rijndael.Key = keyValue;
                rijndael.IV = IV;
                rijndael.Mode = CipherMode.CBC;
                rijndael.Padding = PaddingMode.None;

                ICryptoTransform transform = rijndael.CreateDecryptor();
                MemoryStream mStream = new MemoryStream();
                CryptoStream crypStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write);

                crypStream.Write(source, 0, source.Length);
                crypStream.Close();
                result = mStream.ToArray();
                mStream.Close();
                transform.Dispose();
            }
        }

    }
}
