namespace VALLANOR.EncryptionLibrary
{
    /// <summary>
    /// DLL Wrapper class for other library.
    /// </summary>
    public class EncDLLWrapper
    {
        /// <summary>
        /// Public method for print configuration API encryption.
        /// </summary>
        /// <param name="puc_InputData">Plaintext data.</param>
        /// <param name="puc_KeyInfo">AES key.</param>
        public void AesEncryptionWrapper(ref byte[] puc_InputData, bool isAlreadyPadded, byte[] puc_KeyInfo, int EncKeyID, int ModelID)
        {
            // The proxy's result code is dropped. When an input check fails, puc_InputData keeps
            // its original contents.
            EncryptionProxy encryptionProxy = new EncryptionProxy();
            encryptionProxy.AesEncryption(ref puc_InputData, isAlreadyPadded, puc_KeyInfo, EncKeyID, ModelID);
        }

        /// <summary>
        /// Public method for print configuration API decryption.
        /// </summary>
        /// <param name="puc_InputData">Original data.</param>
        /// <param name="puc_KeyInfo">AES key.</param>
        public void AesDecryptionWrapper(ref byte[] puc_InputData, byte[] puc_KeyInfo, int EncKeyID, int ModelID)
        {
            // As with encryption, the result code is dropped and a failed check leaves
            // puc_InputData unchanged.
            EncryptionProxy encryptionProxy = new EncryptionProxy();
            encryptionProxy.AesDecryption(ref puc_InputData, puc_KeyInfo, EncKeyID, ModelID);
        }
    }
}
