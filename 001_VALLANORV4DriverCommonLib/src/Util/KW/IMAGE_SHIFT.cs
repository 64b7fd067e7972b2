using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 画像寄り
    /// </summary>
    public sealed class IMAGE_SHIFT
    {
        #region 変数

        /// <summary>
        /// 画像寄りノード名
        /// </summary>
        public const String NAME = "ns0000:JobImageShift";

        /// <summary>
        /// （アプリ UI項目用）表示名+値
        /// </summary>
        public const String NAME_INFO = "ns0000:JobImageShiftInfo";

        /// <summary>
        /// 画像寄り設定ノード名
        /// </summary>
        public const String NAME_SETTINGS = "ns0000:JobImageShift";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// Controllerノード名
        /// </summary>
        public const String CONTROLLER = "ns0000:Controller";

        /// <summary>
        /// 画像寄り単位ノード名
        /// </summary>
        public const String UNIT_TYPE = "ns0000:JobImageShiftUnit";

        /// <summary>
        /// すべての画像の寄り量を表裏同じにするノード名
        /// </summary>
        public const String LENGTH_SAME = "ns0000:JobImageShiftLengthSame";

        /// <summary>
        /// 寄り量(裏面)(縦)ノード名
        /// </summary>
        public const String LENGTH_BACK_VERTICAL = "ns0000:JobImageShiftLengthBackVertical";
        /// <summary>
        /// 寄り量(裏面)(横)ノード名
        /// </summary>
        public const String LENGTH_BACK_HORIZONTAL = "ns0000:JobImageShiftLengthBackHorizontal";
        /// <summary>
        /// 寄り量 間隔 (表面) ノード名
        /// </summary>
        public const String LENGTH_FRONT_INTERVAL = "ns0000:JobImageShiftLengthFrontInterval";
        /// <summary>
        /// 寄り量(表面)(縦)ノード名
        /// </summary>
        public const String LENGTH_FRONT_VERTICAL = "ns0000:JobImageShiftLengthFrontVertical";
        /// <summary>
        /// 寄り量(表面)(横)ノード名
        /// </summary>
        public const String LENGTH_FRONT_HORIZONTAL = "ns0000:JobImageShiftLengthFrontHorizontal";

        /// <summary>
        /// 表示名
        /// </summary>
        public const String DISPLAY_NAME = "ns0000:JobImageShiftSettingsDisplayName";

        #region 不足しているノード

        /// <summary>
        /// 「表」
        /// </summary>
        public const String DISPLAYNAME_FRONTSIDE = "ns0000:FrontSideTitle1";

        /// <summary>
        /// 「裏」
        /// </summary>
        public const String DISPLAYNAME_BACKSIDE = "ns0000:BackSideTitle1";

        #endregion

        #endregion
    }
}
