using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// インボックスパンチ設定
    /// </summary>
    public sealed class INBOX_PUNCH
    {
        #region 変数

        /// <summary>
        ///  パンチ
        /// </summary>
        public const String NAME = "ns0000:DocumentPunch";

        /// <summary>
        /// なし
        /// </summary>
        public const String NONE = "ns0000:None";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// 2穴
        /// </summary>
        public const String TWO_HOLES = "ns0000:_2holes";

        /// <summary>
        /// 3穴
        /// </summary>
        public const String THREE_HOLES = "ns0000:_3holes";

        /// <summary>
        /// 4穴
        /// </summary>
        public const String FOUR_HOLES = "ns0000:_4holes";

        #endregion

    }
}
