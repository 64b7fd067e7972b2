using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 濃度を指定する
    /// </summary>
    public sealed class WATERMARK_DENSITY
    {
        #region 変数

        /// <summary>
        /// 濃度を指定ノード名
        /// </summary>
        public const String NAME = "ns0000:JobWmDensity";

		#endregion
	}
}
