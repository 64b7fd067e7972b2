using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 合紙挿入設定
    /// </summary>
    public sealed class SEPARATOR_PAGE
    {

        #region 変数

        /// <summary>
        /// 合紙挿入ノード名
        /// </summary>
        public const String NAME = "ns0000:JobSeparatePage";

        /// <summary>
        /// ジョブ先頭に合紙挿入
        /// </summary>
        public const String HEADER_JOB = "ns0000:JobHeader";

	    /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// ページ先頭に合紙挿入
        /// </summary>
        public const String HEADER_COPY = "ns0000:CopyHeader";

        /// <summary>
        /// ページ末尾に合紙挿入
        /// </summary>
        public const String TRAILER_COPY = "ns0000:CopyTrailer";

        /// <summary>
        /// OHPかカラーかを切り替える
        /// </summary>
        public const String TYPE = "ns0000:JobSeparatePageType";

        /// <summary>
        /// 合紙挿入を給紙するトレイを変更する
        /// </summary>
        public const String TRAY = "ns0000:JobSeparatePageTray";

        #endregion
    }
}
