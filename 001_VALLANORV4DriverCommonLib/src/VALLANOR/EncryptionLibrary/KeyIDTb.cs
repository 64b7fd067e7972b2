/*
 * Holds one key table entry: a model key ID and model ID pair, together with the key bytes that
 * KeyIDTbs returns for that pair.
 */
namespace VALLANOR.EncryptionLibrary
{
    /// <summary>
    /// Encryption Key ID Data Table Store class.
    /// </summary>
    internal class KeyIDTb
    {
        private int _modelKeyID;
        private int _modelID;
        private byte[] _aesKey;

        /// <summary>
        /// Stores the given array reference, and AesKey hands back that same array, so a caller's
        /// changes to it show in the table.
        /// </summary>
        internal KeyIDTb(int modelKeyID, int modelID, byte[] aesKey)
        {
            this._modelKeyID = modelKeyID;
            this._modelID = modelID;
            this._aesKey = aesKey;
        }

        internal int ModelKeyID
        {
            get { return this._modelKeyID; }
        }

        internal int ModelId
        {
            get { return this._modelID; }
        }

        internal byte[] AesKey
        {
            get { return this._aesKey; }
        }
    }
}
