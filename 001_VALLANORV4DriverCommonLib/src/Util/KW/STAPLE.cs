using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 印刷指示書ステープル設定
    /// </summary>
    public sealed class STAPLE
    {
        #region 変数

        /// <summary>
        /// ステープル
        /// </summary>
        public const String NAME = "psk:JobStapleAllDocuments";

        /// <summary>
        /// なし
        /// </summary>
        public const String NONE = "psk:None";

        /// <summary>
        /// 左上
        /// </summary>
        public const String TOP_LEFT = "psk:StapleTopLeft";

        /// <summary>
        /// 左上 50%定位置
        /// </summary>
        public const String TOP_LEFT_ZERO = "ns0000:StapleTopLeftZero";

        /// <summary>
        /// 右上
        /// </summary>
        public const String TOP_RIGHT = "psk:StapleTopRight";

        /// <summary>
        /// 右上 50%定位置
        /// </summary>
        public const String TOP_RIGHT_ZERO = "ns0000:StapleTopRightZero";


        /// <summary>
        /// ダブル左
        /// </summary>
        public const String DUAL_LEFT = "psk:StapleDualLeft";

        /// <summary>
        /// ダブル右
        /// </summary>
        public const String DUAL_RIGHT = "psk:StapleDualRight";

        /// <summary>
        /// ダブル上
        /// </summary>
        public const String DUAL_TOP = "psk:StapleDualTop";

        /// <summary>
        ///  本体と同様のステープル
        /// </summary>
        public const String SAME_AS_BODY_PPS = "ns0000:SameAsBody";

        #endregion

    }
}
