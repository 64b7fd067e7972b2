using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// DocuWorks 用のコピーセキュリティ設定
    /// </summary>
    public sealed class COPY_SECURITY
    {

        #region 変数

        /// <summary>
        /// コピーセキュリティノード名
        /// </summary>
        public const String NAME = "ns0000:JobCopySecurity";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// コピー制御種類：リピート可能な透かし
        /// </summary>
        public const String STAMP_REPEAT = "ns0000:RepeatableStamp";

        /// <summary>
        /// コピー制御種類：コピープロテクト
        /// </summary>
        public const String COPY_PROTECT = "ns0000:CopyProtect";

        /// <summary>
        /// コピー制御種類：コピーガード
        /// </summary>
        public const String COPY_GUARD = "ns0000:CopyGuard";

        /// <summary>
        /// コピー制御種類：パスワードコピー
        /// </summary>
        public const String PASSWORD_COPY = "ns0000:PasswordCopy";

        /// <summary>
        ///   コピーセキュリティオプション
        /// </summary>
        public const String OPTION = "ns0000:JobCopySecurityOption";

        /// <summary>
        ///   文字列
        /// </summary>
        public const String STRING = "ns0000:JobCopyProtectString";

        /// <summary>
        ///   文字列の種類
        /// </summary>
        public const String STRING_TYPE = "ns0000:JobCopyProtectStringType";

        /// <summary>
        ///   コピー禁止語
        /// </summary>
        public const String INVALID_COPY = "ns0000:InvalidCopy";

        /// <summary>
        /// 日時 フィールド
        /// </summary>
        public const String DATE_TIME = "ns0000:JobCopyProtectDateTime";

        /// <summary>
        /// 日時 UPB 年月日の表記方法
        /// </summary>
        public const String DATE_FORMAT = "ns0000:JobCopyProtectDateTimeDateFormat";

        /// <summary>
        /// 日時 UPB 時の表記方法
        /// </summary>
        public const String TIME_CHECK = "ns0000:JobCopyProtectDateTimeTimeCheck";

        /// <summary>
        /// 日時 UPB 分の表記方法
        /// </summary>
        public const String TIME_FORMAT = "ns0000:JobCopyProtectDateTimeTimeFormat";

        /// <summary>
        /// シリアル番号
        /// </summary>
        public const String SERIAL_NUMBER = "ns0000:JobCopyProtectSerialNumber";

        /// <summary>
        /// シリアル番号 配布番号
        /// </summary>
        public const String DISTRIBUTION_NUMBER = "ns0000:JobCopyProtectDistributionNumber";

        /// <summary>
        /// シリアル番号 配布番号 開始番号の設定
        /// </summary>
        public const String START_NUMBER_TYPE = "ns0000:JobCopyProtectDistributionNumberStartNumberType";

        /// <summary>
        /// シリアル番号 配布番号 開始番号の設定 足りない桁は、左側を０で埋める
        /// </summary>
        public const String PUT_ZEROS = "ns0000:Fixed";

        /// <summary>
        /// 以下、 UPB 日時 印字設定
        /// </summary>
        public const String DATE1 = "ns0000:Date1";   // 日
        /// <summary>
        /// 以下、 UPB 日時 印字設定
        /// </summary>
        public const String TIME1 = "ns0000:Time1";   // 時刻
        /// <summary>
        /// 以下、 UPB 日時 印字設定
        /// </summary>
        public const String NUMBER = "ns0000:Number";   // ジョブ番号

        /// <summary>
        ///文字列の配色 ／ 色指定 （コピー制御種類毎に共通）
        /// </summary>
        public const String BLACK = "ns0000:Black";
        
        /// <summary>
        ///   ジョブ番号
        /// </summary>
        public const String JOB_NUMBER = "ns0000:JobCopyProtectJobNumber";

        /// <summary>
        ///   文字列の斜め配置
        /// </summary>
        public const String TEXT_ANGLE = "ns0000:JobCopyProtectTextAngle";

        /// <summary>
        ///  P45
        /// </summary>
        public const String P45 = "ns0000:P45";
        /// <summary>
        ///  NONE
        /// </summary>
        public const String NONE = "ns0000:None";
        /// <summary>
        ///  M45
        /// </summary>
        public const String M45 = "ns0000:M45";

        /// <summary>
        ///   文字列の大きさ UPB フォントサイズ
        /// </summary>
        public const String TEXT_SIZE = "ns0000:JobCopyProtectTextSize";
        /// <summary>
        /// 以下 コピー制御種類毎に共通
        /// </summary>
        public const String NORMAL = "ns0000:Normal";

        /// <summary>
        /// 文字列の色
        /// </summary>
        public const String COLOR = "ns0000:JobCopyProtectColor";

        /// <summary>
        /// 配色パターンの配置方法
        /// </summary>
        public const String PLACEMENT = "ns0000:JobCopyProtectPlacement";
        /// <summary>
        /// 構成１
        /// </summary>
        public const String COMPOSITION1 = "ns0000:Composition1";
        /// <summary>
        /// 構成２
        /// </summary>
        public const String COMPOSITION2 = "ns0000:Composition2";


        /// <summary>
        /// 配色パターンの詳細
        /// </summary>
        public const String PATTERN = "ns0000:JobCopyProtectPattern";
        /// <summary>
        /// 種類１
        /// </summary>
        public const String PATTERN1 = "ns0000:Type1";

        /// <summary>
        /// ボカしの効果（ガード系の場合）
        /// </summary>
        public const String EFFECT = "ns0000:JobCopyProtectEffect";
        /// <summary>
        /// EFFECT1 and EFFECT2 are the values of the EFFECT node. Like P45, M45, Composition1 and
        /// Type1 above, they are written with an "ns0000:" prefix and must match the printer's name
        /// exactly. Some constants here hold the same text as other classes: STRING_TYPE, COLOR,
        /// TEXT_SIZE and PATTERN match names in COPY_PROTECT, and PATTERN has that same text. Some
        /// values repeat across classes too: NONE, NORMAL and BLACK are also used elsewhere with
        /// the same text. A value name that is shared, such as "ns0000:None", can only be told
        /// apart by which option node it sits under. It cannot be told apart by the string alone.
        /// </summary>
        public const String EFFECT1 = "ns0000:Effect1";
        /// <summary>
        /// The last member of each set of values stands next to the next node name without any
        /// separator. When you add a value, keep it beside the node it belongs to. PASSWORD
        /// ("ns0000:JobPWDCOPYKEY") and PASSWORD_DISPLAY are different nodes: the first is the
        /// option itself and the second is its display-name node. Each of the *_DISPLAY constants
        /// and BUTTON is, likewise, a name for the user interface and not a print setting.
        /// MACHINE_SETTINGS has no JobCopy prefix, so it is not grouped by name with the
        /// JobCopyProtect options.
        /// </summary>
        public const String EFFECT2 = "ns0000:Effect2";

        /// <summary>
        /// PASSWORD
        /// </summary>
        public const String PASSWORD = "ns0000:JobPWDCOPYKEY";

        /// <summary>
        /// コピーセキュリティ - デバイストーンオーバーレイの濃度
        /// </summary>
        public const String DENSITY = "ns0000:JobCopyProtectDensity";

        /// <summary>
        /// コピーセキュリティ - 背景模様のコントラスト
        /// </summary>
        public const String CONTRAST = "ns0000:JobCopyProtectPatternContrast";

        /// <summary>
        /// コピーセキュリティ - 開始番号
        /// </summary>
        public const String START_NUMBER = "ns0000:JobCopyProtectDistributionNumberStartNumber";

        /// <summary>
        /// 表示名
        /// </summary>
        public const String DISPLAY_NAME = "ns0000:JobCopySecurityDisplayName";
        /// <summary>
        /// 編集ボタン
        /// </summary>
        public const String BUTTON = "ns0000:CopySecurityEdit";
        /// <summary>
        /// 開始番号 名称用
        /// </summary>
        public const String STARTING_NUMBER_DISPLAY = "ns0000:CopySecurityStartNumber";
        /// <summary>
        /// 濃度 名称用
        /// </summary>
        public const String DENSITY_DISPLAY = "ns0000:CopySecurityDensity";
        /// <summary>
        /// 背景模様 名称用
        /// </summary>
        public const String CONTRAST_DISPLAY = "ns0000:CopySecurityPatternContrast";
        /// <summary>
        /// パスワード 名称用
        /// </summary>
        public const String PASSWORD_DISPLAY = "ns0000:CopySecurityPassword";
        /// <summary>
        /// 配色を調整 名称用
        /// </summary>
        public const String ADJUST_COLOR_DISPLAY = "ns0000:CopySecurityAdjustColor";
        /// <summary>
        /// 印字項目 名称用
        /// </summary>
        public const String PRINT_ITEM = "ns0000:CopySecurityPrintItem";
        /// <summary>
        /// 詳細設定 名称用
        /// </summary>
        public const String DETAIL_SETTINGS = "ns0000:CopySecurityDetailSettings";
        /// <summary>
        /// 本体の設定 名称用
        /// </summary>
        public const String MACHINE_SETTINGS = "ns0000:MachineSetting";

        #endregion
    }
}
