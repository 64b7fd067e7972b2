namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// This class is public but not sealed, unlike the other keyword classes, and it has no
    /// summary. Its members are only string constants. Several of them hold the same text as
    /// constants in COPY_SECURITY: PATTERN, COLOR and TEXT_SIZE. Both sets must change together, or
    /// the two settings will stop naming the same print-ticket node.
    /// </summary>
    public class COPY_PROTECT
    {
        ///コピープロテクトノード
        public const string NAME = "ns0000:JobCopyProtect";

        ///パターン ノード値
        public const string PATTERN = "ns0000:JobCopyProtectPattern";

        ///重ねて印刷 方法 ノード値
        public const string PATTERN_OVERWRITE = "ns0000:JobCopyProtectPatternOverwrite";

        ///背景模様 ノード値
        public const string BG_PATTERN = "ns0000:JobCopyProtectBackgroundPattern";

        ///色指定 条件 ノード値
        public const string COLOR = "ns0000:JobCopyProtectColor";

        ///文字数 ノード値
        public const string CHARACTERS = "ns0000:JobCopyProtectCharacters";

        ///指定文字列 ノード値
        public const string CUSTOM_TEXT = "ns0000:JobCopyProtectCustomText";

        ///フォント
        public const string FONT = "ns0000:JobCopyProtectFont";

        ///文字サイズ ノード値
        public const string TEXT_SIZE = "ns0000:JobCopyProtectTextSize";
    }

    /// <summary>
    /// These are the selectable values of the node named by COPY_PROTECT.PATTERN. The values are
    /// written in upper case, and an XML name compare is exact, so "ns0000:EmbossText" would not
    /// match.
    /// </summary>
    public class COPY_PROTECT_PATTERN
    {
        //パターン 選択項目 文字を浮き出し表示
        public const string EMBOSS_TEXT = "ns0000:EMBOSSTEXT";
        //パターン 選択項目 背景を浮き出し表示
        public const string EMBOSS_BACKGROUND = "ns0000:EMBOSSBACKGROUND";
    }

    /// <summary>
    /// These are the values of COPY_PROTECT.PATTERN_OVERWRITE. They are upper case, while
    /// OVERLAY.BACK is "ns0000:Back". The two spellings are different names and are not
    /// interchangeable.
    /// </summary>
    public class COPY_PROTECT_PATTERN_OVERWRITE
    {
        //重ねて印刷 選択項目 表
        public const string FRONT = "ns0000:FRONT";
        //重ねて印刷 選択項目 裏
        public const string BACK = "ns0000:BACK";
    }

    /// <summary>
    /// These are the eight values of COPY_PROTECT.BG_PATTERN. They are numbered 1 to 8 with no zero
    /// entry. Code that builds one of these names from a number must start from 1.
    /// </summary>
    public class COPY_PROTECT_BG_PATTERN
    {
        //背景模様 選択項目 模様1
        public const string PATTERN1 = "ns0000:PATTERN1";
        //背景模様 選択項目 模様2
        public const string PATTERN2 = "ns0000:PATTERN2";
        //背景模様 選択項目 模様3
        public const string PATTERN3 = "ns0000:PATTERN3";
        //背景模様 選択項目 模様4
        public const string PATTERN4 = "ns0000:PATTERN4";
        //背景模様 選択項目 模様5
        public const string PATTERN5 = "ns0000:PATTERN5";
        //背景模様 選択項目 模様6
        public const string PATTERN6 = "ns0000:PATTERN6";
        //背景模様 選択項目 模様7
        public const string PATTERN7 = "ns0000:PATTERN7";
        //背景模様 選択項目 模様8
        public const string PATTERN8 = "ns0000:PATTERN8";
    }
}
