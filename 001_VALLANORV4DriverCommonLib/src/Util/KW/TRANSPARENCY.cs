using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// DocuWorks 用の印刷指示書OHP 差込設定
    /// </summary>
    public sealed class TRANSPARENCY
    {
        #region 変数

        /// <summary>
        /// 印刷指示書OHP 差込設定名
        /// </summary>
        public const String NAME = "ns0000:JobOHPInter";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// 白紙
        /// </summary>
        public const String BLANK = "ns0000:BLANK";

        /// <summary>
        /// OHP 差込用紙をここから給紙
        /// </summary>
        public const String INTERLEAVE_TRAY = "ns0000:JobOHPOpTray";

        /// <summary>
        /// トレイ 1
        /// </summary>
        public const String TRAY1 = "ns0000:Tray1";

        #endregion
    }
}
