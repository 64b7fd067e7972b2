using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// インボックス折り設定
    /// </summary>
    public sealed class INBOX_FOLD
    {
        #region 変数

        /// <summary>
        ///  折りノード名
        /// </summary>
        public const String NAME = "ns0000:DocumentFold";

        /// <summary>
        /// なし
        /// </summary>
        public const String NONE = "ns0000:None";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// 中とじ
        /// </summary>
        public const String STITCH = "ns0000:Stitch";

        /// <summary>
        /// 半分二つ折り
        /// </summary>
        public const String HALF_FOLD = "ns0000:HalfFold";

        /// <summary>
        /// レター三つ折り
        /// </summary>
        public const String TRI_FOLD = "ns0000:TriFold";

        /// <summary>
        /// Z折り
        /// </summary>
        public const String Z_FOLD1 = "ns0000:ZFold1";

        /// <summary>
        /// 逆Z折り
        /// </summary>
        public const String Z_FOLD2 = "ns0000:ZFold2";

        #endregion

    }
}
