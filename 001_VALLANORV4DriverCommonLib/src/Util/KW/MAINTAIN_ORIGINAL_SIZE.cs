using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 原稿サイズ維持
    /// </summary>
    public sealed class MAINTAIN_ORIGINAL_SIZE
    {

        #region 変数

        /// <summary>
        /// 原稿サイズ維持ノード名
        /// </summary>
        public const String NAME = "ns0000:JobMaintainOrgSize";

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
