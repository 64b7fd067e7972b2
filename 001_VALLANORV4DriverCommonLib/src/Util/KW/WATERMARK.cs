using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// 透かし設定
    /// </summary>
    public sealed class WATERMARK
    {
        #region 変数

        /// <summary>
        /// 透かし合成ノード名
        /// </summary>
        public const String NAME = "ns0000:JobWatermark";

        /// <summary>
        /// OFFノード名
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// Onノード名
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// 透かしノード名
        /// </summary>
        public const String INDEX = "ns0000:JobWmIndex";

        /// <summary>
        /// 透かし名ノード値
        /// </summary>
        public const String WATERMARK_NAME = "ns0000:JobWmName";

        /// <summary>
        /// 透かし文字ノード名
        /// </summary>
        public const String WATERMARK_TEXT = "ns0000:JobWmText";

        /// <summary>
        /// 透かしリストノード名
        /// </summary>
        public const String LIST = "ns0000:JobWatermarkList";

        /// <summary>
        /// 透かし判別用ノード名
        /// </summary>
        public const String ID = "ns0000:JobWatermarkID";

        /// <summary>
        /// X方向の位置ノード名
        /// </summary>
        public const String POS_X = "ns0000:JobWmPosX";

        /// <summary>
        /// Y方向の位置ノード名
        /// </summary>
        public const String POS_Y = "ns0000:JobWmPosY";

        /// <summary>
        /// 透かしの角度ノード名
        /// </summary>
        public const String ANGLE = "ns0000:JobWmAngle";

        /// <summary>
        /// 透けるフォント名ノード名
        /// </summary>
        public const String FONT_NAME = "ns0000:JobWmFont";
        
        /// <summary>
        /// インストール済みフォント名ノード名
        /// </summary>
        public const String INSTALLED_FONT_NAME = "ns0000:JobWatermarkTextInstalledFontName";

        /// <summary>
        /// 文字スタイルノード名
        /// </summary>
        public const String FONT_STYLE = "ns0000:JobWmStyle";
        /// <summary>
        /// 標準
        /// </summary>
        public const String FONT_STYLE_REG = "ns0000:Regular";
        /// <summary>
        /// 太字
        /// </summary>
        public const String FONT_STYLE_BOLD = "ns0000:Bold";
        /// <summary>
        /// 斜体
        /// </summary>
        public const String FONT_STYLE_ITALIC = "ns0000:Italic";
        /// <summary>
        /// 太字&amp;斜体
        /// </summary>
        public const String FONT_STYLE_BOLDITALIC = "ns0000:BoldItalic";

        /// <summary>
        /// 文字サイズノード名
        /// </summary>
        public const String FONT_SIZE = "ns0000:JobWmSize";
        /// <summary>
        /// 文字の色ノード名
        /// </summary>
        public const String FONT_COLOR = "ns0000:JobWmColor";
        /// <summary>
        /// RGBノード名（赤）
        /// </summary>
        public const String FONT_COLOR_R = "ns0000:JobWmColorR";
        /// <summary>
        /// RGBノード名（緑）
        /// </summary>
        public const String FONT_COLOR_G = "ns0000:JobWmColorG";
        /// <summary>
        /// RGBノード名（青）
        /// </summary>
        public const String FONT_COLOR_B = "ns0000:JobWmColorB";
        /// <summary>
        /// 文字の色リストノード名
        /// </summary>
        public const String FONT_COLOR_LIST = "ns0000:JobWmColor";
        /// <summary>
        /// 文字ノード値（赤）
        /// </summary>
        public const String FONT_COLOR_RED = "ns0000:Red";
        /// <summary>
        /// 文字ノード値（黄）
        /// </summary>
        public const String FONT_COLOR_YELLOW = "ns0000:Yellow";
        /// <summary>
        /// 文字ノード値（青）
        /// </summary>
        public const String FONT_COLOR_BLUE = "ns0000:Blue";
        /// <summary>
        /// 文字ノード値（緑）
        /// </summary>
        public const String FONT_COLOR_GREEN = "ns0000:Green";
        /// <summary>
        /// 文字ノード値（紫）
        /// </summary>
        public const String FONT_COLOR_MAGENTA = "ns0000:Magenta";
        /// <summary>
        /// 文字ノード値（水色）
        /// </summary>
        public const String FONT_COLOR_CYAN = "ns0000:Cyan";
        /// <summary>
        /// 文字ノード値（黒）
        /// </summary>
        public const String FONT_COLOR_BLACK = "ns0000:Black";
        /// <summary>
        /// 文字ノード値（その他）
        /// </summary>
        public const String FONT_COLOR_OTHER = "ns0000:Other";

        /// <summary>
        /// 透かしの透過度ノード名
        /// </summary>
        public const String TRANSPARENT = "ns0000:JobWmTrans";

        /// <summary>
        /// 文字の透過度（パーセント）ノード名
        /// </summary>
        public const String TRANSPARENT_PERCENT = "ns0000:JobWmTransP";

        /// <summary>
        /// 透かしを繰り返し印刷ノード名
        /// </summary>
        public const String REPEAT = "ns0000:JobWmRepeat";

        /// <summary>
        /// 1ページ目だけ印刷ノード名
        /// </summary>
        public const String FIRST_PAGE_ONLY = "ns0000:JobWm1stPOnly";

        /// <summary>
        /// 文字の囲みノード名
        /// </summary>
        public const String TEXT_FONT_BOX = "ns0000:JobWmTextBox";

        /// <summary>
        /// 文字の囲み（なし）ノード値
        /// </summary>
        public const String TEXT_FONT_BOX_NONE = "ns0000:None";

        /// <summary>
        /// 文字の囲み（円）ノード値
        /// </summary>
        public const String TEXT_FONT_BOX_CIRCLE = "ns0000:Circle";

        /// <summary>
        /// 文字の囲み（四角）ノード値
        /// </summary>
        public const String TEXT_FONT_BOX_SQUARE = "ns0000:Square";

        /// <summary>
        /// 透かしを共有ノード名
        /// </summary>
        public const String SHARING = "ns0000:JobWmSharing";

        /// <summary>
        /// 表示名
        /// </summary>
        public const String DISPLAY_NAME = "JobWatermarkSettingsDisplayName";

        /// <summary>
        /// 印刷位置
        /// </summary>
        public const String POSITION_TITLE = "ns0000:PositionTitle";

        /// <summary>
        /// 文字ノード値（なし）
        /// </summary>
        public const String NONE = "ns0000:None";

        /// <summary>
        /// ARIAL has no namespace prefix, unlike the ns0000 option names in this class, so it can
        /// only match a value compared as plain text, such as a font name. Adding "ns0000:" to it
        /// would stop it from matching that text. It holds the same text as
        /// PER_PAGE_SETTING.DEFAULT_ARIAL, but the two constants are separate, so changing one does
        /// not change the other.
        /// </summary>
        public const String ARIAL = "Arial";
        /// <summary>
        /// ADD has no "ns0000:" prefix, and neither has DISPLAY_NAME above. So neither is a
        /// qualified element name like NAME, INDEX or LIST, and code that looks them up must not
        /// add the prefix. Also, FONT_COLOR and FONT_COLOR_LIST hold the same string
        /// "ns0000:JobWmColor", and NAME_SETTINGS in IMAGE_SHIFT repeats its NAME in the same way.
        /// Any lookup by these strings cannot tell such pairs apart, so renaming one of them alone
        /// changes which node the other finds.
        /// </summary>
        public const String ADD = "JobWatermarkAdd"; 

        #endregion
    }
}
