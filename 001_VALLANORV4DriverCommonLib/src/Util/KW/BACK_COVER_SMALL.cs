using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// DocuWorks 用の裏表紙設定
    /// </summary>
    public sealed class BACK_COVER_SMALL
    {
        #region 変数

		/// <summary>
        /// 裏表紙設定
        /// </summary>
        public const String NAME = "ns0000:JobBCover";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// On
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// 裏表紙設定
        /// </summary>
        public const String BACK_COVER_MODE = "ns0000:JobBCoverMode";

        /// <summary>
        /// 白紙
        /// </summary>
        public const String BACK_COVER_MODE_BLANK = "ns0000:Blank";

        /// <summary>
        /// 指定(片面)
        /// </summary>
        public const String BACK_COVER_MODE_PRINT_1SIDED = "ns0000:PrintSimplex";

        /// <summary>
        /// 指定(両面)
        /// </summary>
        public const String BACK_COVER_MODE_PRINT_2SIDED = "ns0000:PrintDuplex";

        /// <summary>
        /// 表紙/裏表紙をここから給紙
        /// </summary>
        public const String BACK_COVER_TRAY = "ns0000:JobBCoverTray";

        /// <summary>
        /// トレイ 1
        /// </summary>
        public const String TRAY1 = "ns0000:Tray1";

        #endregion
    }
}
