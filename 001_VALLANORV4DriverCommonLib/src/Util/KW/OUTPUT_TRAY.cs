using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// ページ排紙先設定
    /// </summary>
    public sealed class OUTPUT_TRAY
    {
        #region 変数

        /// <summary>
        /// ページ排紙先ノード名
        /// </summary>
        public const String NAME = "psk:PageOutputBin";

        /// <summary>
        /// 自動 ノード名
        /// </summary>
        public const String AUTO = "ns0000:Auto";

        /// <summary>
        /// トレイ1 ノード名
        /// </summary>
        public const String BIN1 = "ns0000:Bin1";

        /// <summary>
        /// トレイ2 ノード名
        /// </summary>
        public const String BIN2 = "ns0000:Bin2";

        /// <summary>
        /// トレイ3 ノード名
        /// </summary>
        public const String BIN3 = "ns0000:Bin3";

        /// <summary>
        /// トレイ4 ノード名
        /// </summary>
        public const String BIN4 = "ns0000:Bin4";

        #endregion
    }
}
