using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 製本設定（綴じ代の量）
    /// </summary>
    public sealed class BINDING_MARGIN
    {
        #region 変数

        /// <summary>
        /// 製本設定（綴じ代の量）ノード名
        /// </summary>
        public const String NAME = "ns0000:JobBindShift";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// 長さ(平行モードの場合)(裏面)ノード名
        /// </summary>
        public const String LENGTH_BACK = "ns0000:JobBSBack";
        
        /// <summary>
        /// 長さ(平行モードの場合)(表面)ノード名
        /// </summary>
        public const String LENGTH_FRONT = "ns0000:JobBSFront";

        /// <summary>
        /// 表示名
        /// </summary>
        public const String DISPLAY_NAME = "ns0000:JobBindShiftDisplayName";

        #region 不足しているノード

        ///「表」
        public const String FRONT = "ns0000:Front1";

        ///「裏」
        public const String BACK = "ns0000:Back1";

        #endregion

        #endregion

    }
}
