using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// DocuWorks 用の印刷指示書カラー裏表紙設定
    /// </summary>
    public sealed class PI_BACK_COVER
    {
        #region 変数

        /// <summary>
        /// 印刷指示書カラー裏表紙設定名
        /// </summary>
        public const String NAME = "ns0000:JobPIBack";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// 印刷指示書カラー表紙，カラー裏表紙，挿入用紙をここから給紙
        /// </summary>
        public const String PI_TRAY1 = "ns0000:PITRAY1";

        /// <summary>
        /// 印刷指示書カラー表紙，カラー裏表紙，挿入用紙をここから給紙2
        /// </summary>
        public const String PI_TRAY2 = "ns0000:PITRAY2";

        #endregion
    }
}
