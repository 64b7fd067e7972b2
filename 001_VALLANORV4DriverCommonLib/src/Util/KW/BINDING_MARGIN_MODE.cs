using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 製本設定 - 綴じ代モード
    /// </summary>
    public sealed class BINDING_MARGIN_MODE
    {
        #region 変数

        /// <summary>
        /// 製本設定 - 綴じ代モードノード名
        /// </summary>
        public const String NAME = "ns0000:JobBSMode";

        /// <summary>
        /// 平行固定ノード名
        /// </summary>
        public const String PARALLEL = "ns0000:Parallel";

        /// <summary>
        /// 自動ノード名
        /// </summary>
        public const String AUTO = "ns0000:Auto";

        #endregion
    }
}
