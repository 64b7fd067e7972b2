using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 製本設定 - 綴じ代単位
    /// </summary>
    public sealed class BINDING_MARGIN_UNIT
    {

        #region 変数

        /// <summary>
        /// 製本設定 - 綴じ代単位ノード名
        /// </summary>
        public const String NAME = "ns0000:JobBSUnit";

        ///ミリメートルノード名
        public const String MILLIMETER = "ns0000:MM";

        ///インチノード名
        public const String INCH = "ns0000:Inch";

        #endregion
    }
}
