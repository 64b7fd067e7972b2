using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 印刷指示書折り設定
    /// </summary>
    public sealed class FOLD
    {
        #region 変数

        /// <summary>
        /// 折りノード名
        /// </summary>
        public const String NAME = "ns0000:JobFolding";

        /// <summary>
        /// Off
        /// </summary>
        public const String NONE = "ns0000:Off";

        /// <summary>
        /// 半分 外折り
        /// </summary>
        public const String HALF_FOLD_OUT = "ns0000:HFOLDO";

        /// <summary>
        /// 半分 外折り 1つ折り
        /// </summary>
        public const String HALF_FOLD_OUT_ONE = "ns0000:HFOLDOONE";

        /// <summary>
        /// 半分 外折り 折り部数指定
        /// </summary>
        public const String HALF_FOLD_OUT_SELECT = "ns0000:HFOLDOSEL";

        /// <summary>
        /// レター内折り
        /// </summary>
        public const String LETTER_FOLD_IN = "ns0000:LFOLDI";

        /// <summary>
        /// レター内折り 1つ折り
        /// </summary>
        public const String LETTER_FOLD_IN_ONE = "ns0000:LFOLDIONE";

        /// <summary>
        /// レター内折り 折り部数指定
        /// </summary>
        public const String LETTER_FOLD_IN_SELECT = "ns0000:LFOLDISEL";

        /// <summary>
        /// Z折り
        /// </summary>
        public const String Z_FOLD1 = "ns0000:Z_FOLD1";

        /// <summary>
        /// 逆Z折り
        /// </summary>
        public const String Z_FOLD2 = "ns0000:Z_FOLD2";

        /// <summary>
        /// 折りページ設定サブ画面表示ノード名
        /// </summary>
        public const String PAGE_FOLD_SETTING = "ns0000:JobFoldPages";

        #endregion
    }
}
