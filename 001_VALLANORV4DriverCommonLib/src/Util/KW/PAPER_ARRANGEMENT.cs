using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 印刷指示書用紙配置設定
    /// </summary>
    public sealed class PAPER_ARRANGEMENT
    {
        #region 変数

        /// <summary>
        /// 用紙配置設定ノード名
        /// </summary>
        public const String NAME = "ns0000:JobEdgeMatch";

        /// <summary>
        /// 仕上がり優先
        /// </summary>
        public const String FINISH = "ns0000:Finish";

        /// <summary>
        /// スピード印刷
        /// </summary>
        public const String SPEED = "ns0000:Speed";

        #endregion

    }
}
