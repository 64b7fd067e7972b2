using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// DocuWorks 用の印刷指示書表紙設定
    /// </summary>
    public sealed class FRONT_COVER
    {
        #region 変数

        /// <summary>
        /// 表紙設定名
        /// </summary>
        public const String NAME = "ns0000:JobFCoverMode";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// 白紙
        /// </summary>
        public const String BLANK = "ns0000:BLANK";

        /// <summary>
        /// 印刷
        /// </summary>
        public const String PRINT = "ns0000:PRINT";

        /// <summary>
        /// 表紙/裏表紙をここから給紙
        /// </summary>
        public const String FRONT_COVER_TRAY = "ns0000:JobFCoverTray";

        /// <summary>
        /// トレイ 1
        /// </summary>
        public const String TRAY1 = "ns0000:Tray1";

        #endregion
    }
}
