using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// カーボンコピー設定
    /// </summary>
    public sealed class CARBON_COPY
    {
        #region 変数

        /// <summary>
        /// カーボンコピー根名
        /// </summary>
        public const String NAME = "ns0000:JobCarbonCopy";

        /// <summary>
        /// カーボンコピー根名
        /// </summary>
        public const String ORIGINALCOPY = "ns0000:JobCarbonCopyOriginalCopy";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// トレイ
        /// </summary>
        public const String TRAY = "ns0000:Tray";

        /// <summary>
        /// 原稿ページ
        /// </summary>
        public const String PAGE = "ns0000:Page";

        /// <summary>
        /// 挿入かカーボンコピーロールかを切り替える
        /// </summary>
        public const String TYPE = "ns0000:JobCarbonCopyType";

        /// <summary>
        /// トレイ1
        /// </summary>
        public const String TRAY1 = "ns0000:JobCarbonCopyTray1"; 

        /// <summary>
        /// トレイ2
        /// </summary>
        public const String TRAY2 = "ns0000:JobCarbonCopyTray2"; 

        /// <summary>
        /// トレイ3
        /// </summary>
        public const String TRAY3 = "ns0000:JobCarbonCopyTray3";
        
        /// <summary>
        /// トレイ4
        /// </summary>
        public const String TRAY4 = "ns0000:JobCarbonCopyTray4";

        /// <summary>
        /// 集約
        /// </summary>
        public const String TRAYLCT = "ns0000:JobCarbonCopyTrayLCT";

        /// <summary>
        /// 手差し
        /// </summary>
        public const String MANUAL_FEED = "ns0000:JobCarbonCopyTrayManual";

        #endregion
    }
}
