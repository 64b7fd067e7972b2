using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 画像寄り単位
    /// </summary>
    public sealed class IMAGE_SHIFT_UNIT
    {

        #region 変数

        /// <summary>
        /// 画像寄り単位ノード名
        /// </summary>
        public const String NAME = "ns0000:JobImageShiftUnit";

        /// <summary>
        /// ミリメートル
        /// </summary>
        public const String MILLIMETER = "ns0000:MM";

        /// <summary>
        /// インチ
        /// </summary>
        public const String INCH = "ns0000:inch";

        #endregion
    }
}
