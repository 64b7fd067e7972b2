using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 製本設定 - 綴じ代の量を表裏同じにする
    /// </summary>
    public sealed class BINDING_MARGIN_LENGTH_SAME
    {

        #region 変数

        /// <summary>
        /// 製本設定 - 綴じ代の量を表裏同じにするノード名
        /// </summary>
        public const String NAME = "ns0000:JobBSSame";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        #endregion

    }
}
