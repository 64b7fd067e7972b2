using System;

namespace VALLANOR.EncryptionLibrary
{
    /// <summary>
    /// Result codes are 0 for success, 100xx for encryption and 110xx for decryption. 10020 means
    /// no key seed and is used by both.
    /// </summary>
    internal class EncryptionProxy
    {
        /// <summary>
        /// Method for print configuration API encryption.
        /// </summary>
        /// <param name="puc_InputData">Plaintext data.</param>
        /// <param name="puc_KeyInfo">AES key.</param>
        /// <returns>Result code.</returns>
        internal int AesEncryption(ref byte[] puc_InputData, bool isAlreadyPadded, byte[] puc_KeyInfo, int EncKeyID, int ModelID)
        {
            // Input value check.
            if (puc_InputData == null)
            {
                return 10001;
            }
            if (puc_KeyInfo == null)
            {
                return 10002;
            }
            // Pre-padded input goes to the cipher unchanged, so it must be whole 16-byte blocks.
            if ((isAlreadyPadded) && (puc_InputData.Length % 16) != 0)
            {
                return 10010;
            }

            byte[] keyBuf;

            // Get encryption key seed.
            if ((keyBuf = this.GetEncryptionKeySeed(EncKeyID, ModelID, puc_KeyInfo)) == null)
            {
                return 10020;
            }

            // Set hased value.
            byte[] encKey = null;
            byte[] IV = null;
            // Key and IV are both derived from the seed, so encryption and decryption get the same
            // pair from the same key ID, model ID and key info.
            new SHAServiceProvider().SetHashedValueToEncKeyAndIV(keyBuf, ref encKey, ref IV);

            // Apply AES CBC mode encryption.
            int retResult = this.KM_MES_AES_CBC_Encrypt(ref puc_InputData, isAlreadyPadded, encKey, IV);

            return retResult;
        }

        /// <summary>
        /// Replaces plainText with the ciphertext and always returns 0.
        /// </summary>
        internal int KM_MES_AES_CBC_Encrypt(ref byte[] plainText, bool isAlreadyPadded, byte[] keyValue, byte[] IV)
        {
            byte[] paddedInput = null;

            if (!isAlreadyPadded)
            {
                // Adjust padding to inputData.
                paddedInput = this.AdjustPaddingOfPlainText(plainText);
            }
            else
            {
                paddedInput = plainText;
            }

            byte[] encResult = null;
            // Apply AES CBC mode encryption.
            new AESServiceProvider().ApplyAesCBCEncryption(paddedInput, keyValue, IV, out encResult);

            plainText = encResult;
            return 0;
        }

        /// <summary>
        /// Method for print configuration API decryption.
        /// </summary>
        /// <param name="puc_InputData">Original data.</param>
        /// <param name="puc_KeyInfo">AES key.</param>
        /// <returns>Result code.</returns>
        internal int AesDecryption(ref byte[] puc_InputData, byte[] puc_KeyInfo, int EncKeyID, int ModelID)
        {
            // Input value check.
            if (puc_InputData == null)
            {
                return 11001;
            }
            if (puc_KeyInfo == null)
            {
                return 11002;
            }
            // An empty array passes this block check because 0 % 16 is 0, so the next test catches
            // it and returns 11030.
            if (puc_InputData.Length % 16 != 0)
            {
                return 11010;
            }
            if (puc_InputData.Length == 0)
            {
                return 11030;
            }

            byte[] keyBuf;

            // Get encryption key seed.
            if ((keyBuf = this.GetEncryptionKeySeed(EncKeyID, ModelID, puc_KeyInfo)) == null)
            {
                return 10020;
            }

            // Set hased value.
            byte[] encKey = null;
            byte[] IV = null;
            new SHAServiceProvider().SetHashedValueToEncKeyAndIV(keyBuf, ref encKey, ref IV);

            // Apply AES CBC mode decryption to ciphertext
            int retResult = this.KM_MES_AES_CBC_Decrypt(ref puc_InputData, encKey, IV);

            return retResult;
        }

        internal int KM_MES_AES_CBC_Decrypt(ref byte[] puc_InputData, byte[] keyValue, byte[] IV)
        {
            byte[] decResult = null;
            // Apply AES CBC mode decryption.
            new AESServiceProvider().ApplyAesCBCDecryption(puc_InputData, keyValue, IV, out decResult);
            // Padding is removed only after the whole buffer is decrypted.
            byte[] unpaddedResult = this.RemovePaddingAfterDecryption(decResult);
            puc_InputData = unpaddedResult;

            return 0;
        }

        /// <summary>
        /// Key ID 0 uses the caller's 20 bytes as the seed, the same array rather than a copy. Any
        /// other ID looks up a table key and reorders it with KeyDecode.
        /// </summary>
        internal byte[] GetEncryptionKeySeed(int EncKeyID, int ModelID, byte[] puc_KeyInfo)
        {
            byte[] keyBuf = new byte[20];
            // Get AES key from prepared data.
            if (EncKeyID == 0)
            {
                if (puc_KeyInfo.Length != 20)
                {
                    return null;
                }
                keyBuf = puc_KeyInfo;
            }
            // Get hard coded Aes key.
            else
            {
                
                byte[] tempbuf = new KeyIDTbs().GetAesKey(EncKeyID, ModelID);
                KeyDecode(tempbuf, keyBuf);
            }

            return keyBuf;
        }

        /// <summary>
        /// Key decode method
        /// </summary>
        /// <param name="inputBuf">Key encoding input data.</param>
        /// <param name="outputBuf">Decoded output data storage destination.</param>
        /// <exception cref="ArgumentException" />
        internal void KeyDecode(byte[] inputBuf, byte[] outputBuf)
        {
            // Only 20-byte input is reordered; other lengths leave outputBuf as it was. Byte i
            // goes to positions taken alternately from the front and the back: 0, 19, 1, 18, and
            // so on. An outputBuf shorter than 20 surfaces as ArgumentException.
            if (inputBuf.Length == 20)
            {
                int[] outputPos = { 0, 19, 1, 18, 2, 17, 3, 16, 4, 15, 5, 14, 6, 13, 7, 12, 8, 11, 9, 10 };
                for (int i = 0; i < 20; i++)
                {
                    try
                    {
                        outputBuf[outputPos[i]] = inputBuf[i];
                    }
                    catch
                    {
                        throw new System.ArgumentException("Data size is invalid");
                    }
                }
            }
        }

        /// <summary>
        /// Adjust padding of plan input.
        /// </summary>
        /// <param name="plainText">Plain text data.</param>
        /// <returns>Adjusted data.</returns>
        internal byte[] AdjustPaddingOfPlainText(byte[] plainText)
        {
            int outputPlainSize = 0;
            // Always adds 1 to 16 bytes, each holding the count minus one. 20 bytes become 32,
            // with twelve bytes of 11; 16 bytes become 32, with sixteen bytes of 15.
            outputPlainSize = ((plainText.Length / 16) + 1) * 16;

            //inputLength/16 + 1 = paddingNum
            //output length = paddingNum * 16 (default setting of the api)

            byte[] paddingPlainOut = new byte[outputPlainSize];

            for (int i = 0; i < plainText.Length; i++)
            {
                paddingPlainOut[i] = plainText[i];
            }
            int paddingVal = outputPlainSize - plainText.Length - 1;
            for (int i = 0; i < outputPlainSize - plainText.Length; i++)
            {
                paddingPlainOut[outputPlainSize - 1 - i] = (byte)paddingVal;
            }

            return paddingPlainOut;
        }

        /// <summary>
        /// Remove padding after decryption.
        /// </summary>
        /// <param name="decOutput">Decrypted data.</param>
        /// <returns>Adjusted data.</returns>
        internal byte[] RemovePaddingAfterDecryption(byte[] decOutput)
        {
            
            // When the final byte v is at most 15 and the last v+1 bytes all equal v, those bytes
            // are stripped; otherwise the input is returned as is. Example: 32 bytes ending in
            // twelve 11s gives 20. Empty input would throw here, which AesDecryption prevents.
            int inputSize = decOutput.Length;
            int paddingVal = decOutput[inputSize - 1];

            byte[] result = null;

            // padding check
            if (paddingVal > 15)
            {
                result = decOutput;
            }
            else if (paddingVal < 0)
            {
                result = decOutput;
            }
            else
            {
                byte flag = 0x00;
                for (int i = 0; i <= paddingVal; i++)
                {
                    if (decOutput[inputSize - 1 - i] != paddingVal)
                    {
                        flag = 0x01;
                        break;
                    }
                }
                //Padding judgment
                if (flag != 0)
                {
                    result = decOutput;
                }
            }

            if (result == null)
            {
                result = new byte[inputSize - paddingVal - 1];
                for (int i = 0; i < inputSize - paddingVal - 1; i++)
                {
                    result[i] = decOutput[i];
                }
            }
            return result;
        }
    }
}
