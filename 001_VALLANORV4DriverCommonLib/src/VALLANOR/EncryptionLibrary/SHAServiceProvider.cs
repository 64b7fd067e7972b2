using System.Security.Cryptography;

namespace VALLANOR.EncryptionLibrary
{
    /// <summary>
    /// keyBuf needs at least 20 bytes. Bytes 0-9 hash to the 32-byte key, giving AES-256, and bytes
    /// 10-19 hash to the IV.
    /// </summary>
    internal class SHAServiceProvider
    {
        /// <summary>
        /// SHA-256 digest generation.
        /// set generated Hashed value to encKey and IV.
        /// </summary>
        /// <param name="keyBuf">key value.</param>
        /// <param name="encKey">Encrypted Key.</param>
        /// <param name="IV">Initial Vector.</param>
        internal void SetHashedValueToEncKeyAndIV(byte[] keyBuf, ref byte[] encKey, ref byte[] IV)
        {
            // Hash value of first 10 bytes.
            encKey = new System.Security.Cryptography.SHA256Managed().ComputeHash(keyBuf, 0, 10);

            // Hash value of last 10 bytes.
            byte[] hashOfLast10Bytes = new SHA256Managed().ComputeHash(keyBuf, 10, 10);

            // Truncate to 16 bytes.
            IV = new byte[16];
            // SHA-256 gives 32 bytes, and only the first 16 are kept for the block-sized IV.
            System.Array.Copy(hashOfLast10Bytes, 0, IV, 0, 16);
        }
    }
}
