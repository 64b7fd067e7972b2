/*
 * Looks up key bytes by model key ID and model ID in a fixed list, falling back to the entry whose
 * model key ID is -1 when no pair matches.
 */
using System.Collections.Generic;

namespace VALLANOR.EncryptionLibrary
{
    internal class KeyIDTbs
    {
        private List<KeyIDTb> _keyIDList = new List<KeyIDTb>()
        {
            new KeyIDTb(-1, -1, new byte[20]),//Dummy
         };

        private List<KeyIDTb> KeyIDList
        {
            get { return this._keyIDList; }
        }

        internal byte[] GetAesKey(int ModelKeyID, int ModelID)
        {
            byte[] Aeskey = null;

            foreach (KeyIDTb keyId in KeyIDList)
            {
                // The first entry matching both IDs wins.
                if (ModelKeyID == keyId.ModelKeyID && ModelID == keyId.ModelId)
                {
                    Aeskey = keyId.AesKey;
                    break;
                }
            }

            if (Aeskey != null)
            {
                return Aeskey;
            }

            // This fallback loop does not break, so if several entries had ID -1 the last one
            // would be returned, and null is returned if there is none.
            foreach (KeyIDTb keyId in KeyIDList)
            {
                if (keyId.ModelKeyID == -1)
                {
                    Aeskey = keyId.AesKey;
                }
            }

            return Aeskey;
        }
    }
}
