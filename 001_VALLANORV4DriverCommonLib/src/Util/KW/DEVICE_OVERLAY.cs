using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// デバイストーンオーバーレイ
    /// </summary>
    public sealed class DEVICE_OVERLAY
    {
        #region 変数

        /// <summary>
        /// デバイストーンオーバーレイ 表面
        /// </summary>
        public const String PRINT_ON_FRONT_SIDE = "ns0000:JobDeviceOverlayPrintOnFrontSide";

        /// <summary>
        /// デバイストーンオーバーレイ 裏面
        /// </summary>
        public const String PRINT_ON_BACK_SIDE = "ns0000:JobDeviceOverlayPrintOnBackSide";

        /// <summary>
        /// デバイストーンオーバーレイ 印刷するページ
        /// </summary>
        public const String PAGES = "ns0000:JobDeviceOverlayPages";

        /// <summary>
        /// デバイストーンオーバーレイ 表面 重ね合わせの条件
        /// </summary>
        public const String FRONT_SIDE_OVERWRITE = "ns0000:JobDeviceOverlayFrontSideOverwrite";

        /// <summary>
        /// デバイストーンオーバーレイ 裏面 重ね合わせの条件
        /// </summary>
        public const String BACK_SIDE_OVERWRITE = "ns0000:JobDeviceOverlayBackSideOverwrite";

        /// <summary>
        /// デバイストーンオーバーレイ 表面 色指定
        /// </summary>
        public const String FRONT_SIDE_COLOR = "ns0000:JobDeviceOverlayFrontSideColor";

        /// <summary>
        /// デバイストーンオーバーレイ 裏面 色指定
        /// </summary>
        public const String BACK_SIDE_COLOR = "ns0000:JobDeviceOverlayBackSideColor";

        /// <summary>
        /// デバイストーンオーバーレイ 表面 デバイストーンオーバーレイ
        /// </summary>
        public const String FRONT_SIDE_DENSITY = "ns0000:JobDeviceOverlayFrontSideDensity";

        /// <summary>
        /// デバイストーンオーバーレイ 裏面 デバイストーンオーバーレイ
        /// </summary>
        public const String BACK_SIDE_DENSITY = "ns0000:JobDeviceOverlayBackSideDensity";

        /// <summary>
        /// デバイストーンオーバーレイ 表面ID設定
        /// </summary>
        public const String FRONT_SIDE_OVERLAY_ID = "ns0000:JobDeviceOverlayFrontSideID";

        /// <summary>
        /// デバイストーンオーバーレイ 裏面ID設定
        /// </summary>
        public const String BACK_SIDE_OVERLAY_ID = "ns0000:JobDeviceOverlayBackSideID";

        /// <summary>
        /// デバイストーンオーバーレイ 裏面ページ（表面と裏面を同じにする）
        /// </summary>
        public const String SAME_BACK_AND_FRONT = "ns0000:JobDeviceOverlayBackSideSameAsFrontSide";

        #endregion
    }
}
