using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 印刷指示書パンチ設定
    /// </summary>
    public sealed class PUNCH
    {
        #region 変数

        /// <summary>
        /// パンチノード名
        /// </summary>
        public const String NAME = "psk:JobHolePunch";

        /// <summary>
        /// パンチなし
        /// </summary>
        public const String NONE = "psk:None";

        /// <summary>
        /// 2穴左
        /// </summary>
        public const String TWO_HOLES_LEFT = "ns0000:TwoHolesLeft";

        /// <summary>
        /// 2穴右
        /// </summary>
        public const String TWO_HOLES_RIGHT = "ns0000:TwoHolesRight";

        /// <summary>
        /// 2穴上
        /// </summary>
        public const String TWO_HOLES_TOP = "ns0000:TwoHolesTop";

        /// <summary>
        /// 3穴左
        /// </summary>
        public const String THREE_HOLES_LEFT = "ns0000:ThreeHolesLeft";

        /// <summary>
        /// 3穴右
        /// </summary>
        public const String THREE_HOLES_RIGHT = "ns0000:ThreeHolesRight";

        /// <summary>
        /// 3穴上
        /// </summary>
        public const String THREE_HOLES_TOP = "ns0000:ThreeHolesTop";

        /// <summary>
        /// 4穴左
        /// </summary>
        public const String FOUR_HOLES_LEFT = "ns0000:FourHolesLeft";

        /// <summary>
        /// 4穴右
        /// </summary>
        public const String FOUR_HOLES_RIGHT = "ns0000:FourHolesRight";

        /// <summary>
        /// 4穴上
        /// </summary>
        public const String FOUR_HOLES_TOP = "ns0000:FourHolesTop";

        #endregion
    }
}
