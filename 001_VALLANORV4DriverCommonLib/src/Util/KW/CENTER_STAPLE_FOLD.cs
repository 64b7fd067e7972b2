using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 中とじ同時折り
    /// </summary>
    public sealed class CENTER_STAPLE_FOLD
    {
        #region 変数

        /// <summary>
        /// 中とじ同時折りノード名
        /// </summary>
        public const String NAME = "ns0000:JobCStapleFold";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        #endregion
    }
}
