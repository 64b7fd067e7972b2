using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// オーバーレイ合成
    /// </summary>
    public sealed class OVERLAY
    {
        #region 変数

        /// <summary>
        /// オーバーレイ合成
        /// </summary>
        public const String NAME = "ns0000:JobOverlayPrint";

        /// <summary>
        /// オーバーレイ合成 リストノード名
        /// </summary>
        public const String OVERLAY_PRINT = "ns0000:JobOverlayPrint";

        /// <summary>
        /// オーバーレイ合成 オーバーレイID設定（選択したオーバーレイ）
        /// </summary>
        public const String OVERLAY_FILENAME = "ns0000:JobOverlayFilename";

        /// <summary>
        /// オーバーレイ合成 オーバーレイID設定2（選択した第2オーバーレイ）
        /// </summary>
        public const String OVERLAY_SECOND_OVERLAY_FILENAME = "ns0000:JobOverlaySecondOverlayFilename";

        /// <summary>
        /// オーバーレイ合成 オーバーレイID設定（オーバーレイ印刷）
        /// </summary>
        public const String OVERLAY_PRINT_PRINT = "ns0000:Host";

        /// <summary>
        /// オーバーレイ合成 オーバーレイID設定（オーバーレイとして作成する）
        /// </summary>
        public const String OVERLAY_PRINT_CREATE = "ns0000:OverlayCreate";

        /// <summary>
        /// オーバーレイ合成 オーバーレイID設定（デバイストーンオーバーレイ）
        /// </summary>
        public const String OVERLAY_PRINT_DEVICE = "ns0000:Device";

        /// <summary>
        /// オーバーレイ合成 重ね合わせの条件
        /// </summary>
        public const String OVERLAY_PAGES = "ns0000:JobOverlayPages";

        /// <summary>
        /// オーバーレイ合成 貼り位置
        /// </summary>
        public const String OVERLAY_PLACEMENT = "ns0000:JobOverlayPlacement";

        /// <summary>
        /// オーバーレイ合成 第2オーバーレイ
        /// </summary>
        public const String OVERLAY_SECOND_OVERLAY = "ns0000:JobOverlaySecondOverlay";

        /// <summary>
        /// オーバーレイ合成 オーバーレイ合成しない
        /// </summary>
        public const String OVERLAY_OFF = "ns0000:Off";

        /// <summary>
        /// オーバーレイ合成 裏ページ
        /// </summary>
        public const String BACK = "ns0000:Back";

        /// <summary>
        /// オーバーレイ合成 すべてのページ
        /// </summary>
        public const String ALL_PAGES = "ns0000:AllPage";

        #endregion
    }
}
