using System;

namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    /// <summary>
    /// DocuWorks 用の印刷指示書ページ毎設定（見出し貼り設定）
    /// </summary>
    public sealed class PER_PAGE_SETTING
    {
        #region 変数

		/// <summary>
        /// 見出し貼り設定 ノード名
        /// </summary>
        public const String NAME = "ns0000:JobPerPageSetting";

        /// <summary>
        /// Off
        /// </summary>
        public const String OFF = "ns0000:Off";

        /// <summary>
        /// On
        /// </summary>
        public const String ON = "ns0000:On";

        /// <summary>
        /// デフォルト設定 見出し貼り用紙サイズ(米国系) ノード名
        /// </summary>
        public const String DEFAULT_PAPERSIZE_AMERICAN = "ns0000:Letter";

        /// <summary>
        /// デフォルト設定 見出し貼り用紙サイズ(米国系以外) ノード名
        /// </summary>
        public const String DEFAULT_PAPERSIZE_NONAMERICAN = "ns0000:A4";

        /// <summary>
        /// デフォルト設定 見出し貼り タブ数 ノード名
        /// </summary>
        public const String DEFAULT_TABS = "ns0000:5";

        /// <summary>
        /// デフォルト設定 見出し貼り上部スペース(米国系) ノード名
        /// </summary>
        public const String DEFAULT_SPACE_AMERICAN = "15";

        /// <summary>
        /// デフォルト設定 見出し貼り上部スペース(米国系以外) ノード名
        /// </summary>
        public const String DEFAULT_SPACE_NONAMERICAN = "34";

        /// <summary>
        /// デフォルト設定 見出し貼りタブ間スペース(米国系) ノード名
        /// </summary>
        public const String DEFAULT_GAP_AMERICAN = "5";

        /// <summary>
        /// デフォルト設定 見出し貼りタブ間スペース(米国系以外) ノード名
        /// </summary>
        public const String DEFAULT_GAP_NONAMERICAN = "10";

        /// <summary>
        /// デフォルト設定 見出し貼りからのプリントページ数 ノード名
        /// </summary>
        public const String DEFAULT_POSITION = "0";

        /// <summary>
        /// デフォルト設定 見出し貼りテキスト種類(普通) ノード名
        /// </summary>
        public const String DEFAULT_NORMAL = "ns0000:Normal";

        /// <summary>
        /// デフォルト設定 見出し貼りフォント名(普通) ノード名
        /// </summary>
        public const String DEFAULT_ARIAL = "Arial";

        /// <summary>
        /// デフォルト設定 見出し貼りテキスト横置き(センタリング) ノード名
        /// </summary>
        public const String DEFAULT_CENTER = "ns0000:Center";

        /// <summary>
        /// デフォルト設定 色指定(黒) ノード名
        /// </summary>
        public const String DEFAULT_BLACK = "ns0000:Black";

        /// <summary>
        /// デフォルト設定 フォント種類1(レギュラー) ノード名
        /// </summary>
        public const String DEFAULT_REGULAR = "ns0000:Regular";

        /// <summary>
        /// デフォルト設定 フォントサイズ(12) ノード名
        /// </summary>
        public const String DEFAULT_FONTSIZE = "12";

        /// <summary>
        /// 貼付位置 上 ノード名
        /// </summary>
        public const String POSITION_TOP = "Top";

        /// <summary>
        /// 貼付位置 下 ノード名
        /// </summary>
        public const String POSITION_BOTTOM = "Bottom";

        /// <summary>
        /// 貼付位置 右 ノード名
        /// </summary>
        public const String POSITION_RIGHT = "Right";

        /// <summary>
        /// 貼付位置 左 ノード名
        /// </summary>
        public const String POSITION_LEFT = "Left";

        /// <summary>
        /// 見出し一覧設定リスト ノード名
        /// </summary>
        public const String UPB_LIST = "ns0000:JobPerPageLISTALL";

        /// <summary>
        /// 見出しページ設定リスト ノード名
        /// </summary>
        public const String UPB_PAGES = "ns0000:JobPerPagePAGEALL";

        /// <summary>
        /// 見出し一覧設定 ノード名
        /// </summary>
        public const String LIST = "ns0000:JobPerPageSettingList";

        /// <summary>
        /// 見出し一覧設定1 ノード名
        /// </summary>
        public const String LIST1 = "ns0000:List1";

        /// <summary>
        /// 見出し一覧設定詳細 表示名
        /// </summary>
        public const String LIST_NAME = "ns0000:JobPerPageListName";

        /// <summary>
        /// 見出し一覧設定詳細 見出し貼り用紙サイズ ノード名
        /// </summary>
        public const String LIST_PAPER_SIZE = "ns0000:JobPerPageSettingListPaperSize";

        /// <summary>
        /// 見出し一覧設定詳細 見出し貼りタブ数 ノード名
        /// </summary>
        public const String LIST_PAPER_NUMBER_OF_TABS = "ns0000:JobPerPageSettingListPaperNumberOfTabs";

        /// <summary>
        /// 見出し一覧設定詳細 見出し貼りタブ数 id
        /// </summary>
        public const String NUMBER_OF_TABS_HOLDER = "ns0000:";

        /// <summary>
        /// 見出し一覧設定詳細 見出し貼り上部スペース ノード名
        /// </summary>
        public const String LIST_POSITION_SPACE_ABOVE = "ns0000:JobPerPageListPositionSpaceAbove";

        /// <summary>
        /// 見出し一覧設定詳細 見出し貼り下部スペース ノード名
        /// </summary>
        public const String LIST_POSITION_SPACE_BELOW = "ns0000:JobPerPageListPositionSpaceBelow";

        /// <summary>
        /// 見出し一覧設定詳細 見出し貼りタブ間スペース ノード名
        /// </summary>
        public const String LIST_POSITION_GAP = "ns0000:JobPerPageListPositionGap";
        
        /// <summary>
        /// 見出し一覧設定詳細 見出し貼りからのプリントページ数 ノード名
        /// </summary>
        public const String LIST_POSITION_TEXT = "ns0000:JobPerPageListPositionText";

        /// <summary>
        /// 見出し一覧設定詳細 詳細設定 ノード名
        /// </summary>
        public const String LIST_DETAILS = "ns0000:JobPerPageListDetails";

        /// <summary>
        /// UPB ページ設定 ノード名
        /// </summary>
        public const String PAGE_DETAILS = "ns0000:JobPerPagePageDetails";

        /// <summary>
        /// UPB ページ設定 ページ設定 ページ番号 ノード名
        /// </summary>
        public const String PAGE_PAGE_NUMBER = "ns0000:JobPerPageSettingPagePageNumber";

        /// <summary>
        /// UPB ページ設定 ページ設定 複数ページ番号 ノード名
        /// </summary>
        public const String PAGE_MULTI_PAGE_NUMBER = "ns0000:JobPerPageSettingPageMultiplePageNumber";

        /// <summary>
        /// UPB ページ設定 ページ設定 印刷方法 ノード名
        /// </summary>
        public const String PAGE_PRINT_TYPE = "ns0000:JobPerPageSettingPagePrintType";
        
        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙 ノード名
        /// </summary>
        public const String PAGE_TAB_PAPER = "ns0000:JobPerPageSettingPageTabPaper";

        /// <summary>
        /// UPB ページ設定 ページ設定 給紙トレイ ノード名
        /// </summary>
        public const String PAGE_PAPER_TRAY = "ns0000:JobPerPageSettingPagePaperTray";

        /// <summary>
        /// UPB ページ設定 ページ設定 ステープル設定 ノード名
        /// </summary>
        public const String PAGE_STAPLE = "ns0000:JobPerPageSettingPageStaple";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り位置 ノード名
        /// </summary>
        public const String PAGE_TAB_POSITION = "ns0000:JobPerPageSettingPageTabPosition";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼りテキスト ノード名
        /// </summary>
        public const String PAGE_TEXT_ON_TAB = "ns0000:JobPerPageSettingPageTextOnTab";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 テキスト提示部 見出し貼りテキスト種類 ノード名
        /// </summary>
        public const String TAB_TEXT_ORIENTATION = "ns0000:JobPerPageSettingTabOrientation";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 テキスト提示部 見出し貼りテキスト 縦 ノード名
        /// </summary>
        public const String TAB_TEXT_VERTICAL = "ns0000:JobPerPageSettingTabVertical";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 テキスト提示部 見出し貼りテキスト 横 ノード名
        /// </summary>
        public const String TAB_TEXT_HORIZONTAL = "ns0000:JobPerPageSettingTabHorizontal";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント名 ノード名
        /// </summary>
        public const String TAB_TEXT_FONT_NAME = "ns0000:JobPerPageSettingTabFontName";
        
        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント スタイル ノード名
        /// </summary>
        public const String TAB_TEXT_FONT_STYLE = "ns0000:JobPerPageSettingTabFontStyle";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 ノード名
        /// </summary>
        public const String TAB_TEXT_FONT_TEXT_COLOR = "ns0000:JobPerPageSettingTabFontColor";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント サイズ ノード名
        /// </summary>
        public const String TAB_TEXT_FONT_SIZE = "ns0000:JobPerPageSettingTabFontSize";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 黒
        /// </summary>
        public const String COLOR_BLACK = "Black";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 シルバー
        /// </summary>
        public const String COLOR_SILVER = "Silver";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 グレー
        /// </summary>
        public const String COLOR_GRAY = "Gray";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 マルーン
        /// </summary>
        public const String COLOR_MAROON = "Maroon";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 赤
        /// </summary>
        public const String COLOR_RED = "Red";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 紫
        /// </summary>
        public const String COLOR_PURPLE = "Purple";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 マゼンダ
        /// </summary>
        public const String COLOR_MAGENTA = "Magenta";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 緑
        /// </summary>
        public const String COLOR_GREEN = "Green";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 黄緑
        /// </summary>
        public const String COLOR_LIME = "Lime";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 オリーブ
        /// </summary>
        public const String COLOR_OLIVE = "Olive";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 黄
        /// </summary>
        public const String COLOR_YELLOW = "Yellow";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 青
        /// </summary>
        public const String COLOR_BLUE = "Blue";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 紺
        /// </summary>
        public const String COLOR_NAVY = "Navy";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 ティール
        /// </summary>
        public const String COLOR_TEAL = "Teal";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 色指定 水色
        /// </summary>
        public const String COLOR_CYAN = "Cyan";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント スタイル 標準
        /// </summary>
        public const String STYLE_REGULAR = "Regular";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント スタイル 太字
        /// </summary>
        public const String STYLE_BOLD = "Bold";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント スタイル 斜体
        /// </summary>
        public const String STYLE_ITALIC = "Italic";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 フォント スタイル 太字＆斜体
        /// </summary>
        public const String STYLE_BOLDITALIC = "Bold Italic";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 テキスト種類 普通
        /// </summary>
        public const String ANGLE_NORMAL = "Normal";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 テキスト種類 反転
        /// </summary>
        public const String ANGLE_FLIPPED = "Flipped";

        /// <summary>
        /// UPB 見出し貼り設定 見出し貼りテキスト設定 テキスト種類 縦
        /// </summary>
        public const String ANGLE_VERTICAL = "Vertical";

        /// <summary>
        /// UPB ページ設定 ページ設定 印刷方法 印刷して差し込み ノード名
        /// </summary>
        public const String PRINT_TYPE_PRINT_INSERT = "ns0000:PrintInsert";

        /// <summary>
        /// UPB ページ設定 ページ設定 印刷方法 見出し貼り用紙を差し込み ノード名
        /// </summary>
        public const String PRINT_TYPE_BLANK = "ns0000:InsertBlankSheet";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙・給紙トレイ・ステープル設定のプルダウン 使用する ノード名
        /// </summary>
        public const String TAB_USE = "ns0000:Use";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙・給紙トレイ・ステープル設定のプルダウン 使用しない ノード名
        /// </summary>
        public const String TAB_DO_NOT_USE = "ns0000:DoNotUse";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙・給紙トレイ・ステープル設定のプルダウン 本体と同様 ノード名
        /// </summary>
        public const String SAME_AS_BODY = "ns0000:SameAsBody";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙・給紙トレイ・ステープル設定のプルダウン 集約 ノード名
        /// </summary>
        public const String TRAY_LCT = "ns0000:LCT";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙・給紙トレイ・ステープル設定のプルダウン 印刷指示書 カラー給紙トレイ1 ノード名
        /// </summary>
        public const String TRAY_PI1 = "ns0000:PITray1";

        /// <summary>
        /// UPB ページ設定 ページ設定 見出し貼り用紙・給紙トレイ・ステープル設定のプルダウン 印刷指示書 カラー給紙トレイ2 ノード名
        /// </summary>
        public const String TRAY_PI2 = "ns0000:PITray2";

        /// <summary>
        /// UPB 貼り付け禁止位置設定 貼り付け禁止の上限 ノード名
        /// </summary>
        public const String CONTINUE = "ns0000:Continue";

        #endregion

    }
}
