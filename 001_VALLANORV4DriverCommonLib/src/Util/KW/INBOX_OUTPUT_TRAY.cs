using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// インボックス排紙トレイ設定
    /// </summary>
    public sealed class INBOX_OUTPUT_TRAY
    {
        #region 変数

        /// <summary>
        /// 排紙トレイ
        /// </summary>
        public const String NAME = "psk:JobOutputBin";

        /// <summary>
        /// 自動
        /// </summary>
        public const String AUTO = "psk:Auto";

        /// <summary>
        /// メインスタック
        /// </summary>
        public const String TRAY1 = "ns0000:Tray1";

        /// <summary>
        /// メインプルーフ
        /// </summary>
        public const String TRAY1P = "ns0000:Tray1P";

        /// <summary>
        /// サブスタック
        /// </summary>
        public const String TRAY2 = "ns0000:Tray2";

        /// <summary>
        /// サブプルーフ
        /// </summary>
        public const String TRAY2P = "ns0000:Tray2P";

        /// <summary>
        /// ファイナルトレイ
        /// </summary>
        public const String TRAY3 = "ns0000:Tray3";

        /// <summary>
        /// ファイナルプルーフ
        /// </summary>
        public const String TRAY3P = "ns0000:Tray3P";

        /// <summary>
        /// 表紙
        /// </summary>
        public const String TRAY4 = "ns0000:Tray4";

        /// <summary>
        /// 表紙/キュー
        /// </summary>
        public const String TRAY4P = "ns0000:Tray4P";

        /// <summary>
        /// 集約(バリアブル)
        /// </summary>
        public const String TRAYLCT = "ns0000:LCT";

        /// <summary>
        /// ポストスクリプト連動
        /// </summary>
        public const String TRAY1MANUAL = "ns0000:Tray1Manual";

        /// <summary>
        /// MBD
        /// </summary>
        public const String MANUAL_FEED = "psk:ManualFeed";

        #endregion
    }
}
