/*
 * Builds fixed, ordered tables of print-setting features for a settings window. Each entry pairs a
 * feature name, prefixed psk: or ns0000:, with a layout kind from featureType and an indent level.
 * The same class plays two roles: a single entry filled by the three-argument constructor, and a
 * container whose Add methods append entries to one list per group (basic, layout, finish, cover
 * mode, stamp, quality, and a combined flexible list). A caller creates a container with the
 * parameterless constructor and then calls the Add methods it needs; nothing clears a list, so
 * calling a method twice appends every entry again. dictFeatureSubList pairs a parent feature name
 * with the name of the option feature that goes with it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VALLANOR.V4DriverCommonLib.ViewModel.Windows
{
    /// <summary>
    /// An instance is either one table row or a holder of the lists below. Field initializers run
    /// for every constructor, so each row object also gets its own copy of dictFeatureSubList and
    /// seven empty lists, which no method here ever fills for a row.
    /// </summary>
    public class FeatureDetails
    {
        /// <summary>
        /// 特性名
        /// </summary>
        public string   Name;
        /// <summary>
        /// 特性類型
        /// </summary>
        public featureType   Type;
        /// <summary>
        /// Indent level of the row within its list. Every entry here uses 1, 2 or 3, and higher
        /// levels are placed after the level-1 row they belong under, e.g.
        /// JobNUpAllDocumentsContiguously at 1 followed by PresentationDirection and JobNupBorder
        /// at 2. Levels can jump by more than one: in FlexiList, JobCopyProtectString at 3 comes
        /// right after JobCopySecurity at 1.
        /// </summary>
        public int      IndentStyle;

        /// <summary>
        /// 特性間の従属関係を定義
        ///     Key ： 従属先の機能名
        ///     Val ： オプション先の機能名
        /// </summary>
        public Dictionary<string, string>   dictFeatureSubList   = new Dictionary<string, string>(){
            { "ns0000:PageScaling", "ns0000:PageScalingVal" },
            { "ns0000:JobCopySecurity", "ns0000:JobCopySecurityOption" },
            { "ns0000:JobCopyProtectString", "ns0000:JobCopyProtectStringType" },
            { "ns0000:JobCopyProtectDateTime", "ns0000:JobCopyProtectDateTimeDateFormat" },
            { "ns0000:JobCopyProtectDistributionNumber", "ns0000:JobCopyProtectDistributionNumberStartNumber" },
            { "ns0000:JobCopyProtectJobNumber", "ns0000:JobCopyProtectJobNumber" },    // 機能を持たない文字列設定のみの機能
            { "ns0000:JobPerPageSetting", "ns0000:JobPerPageSettingList" },
            { "ns0000:JobPageNumberCoverMode", "ns0000:JobPageNumberCover" },
            { "ns0000:JobHeaderPageNumber", "ns0000:JobFooterStartNumberType" },
            { "ns0000:JobWatermark", "ns0000:JobWmName" },  // 機能を持たない文字列設定のみの機能
        };

        /// <summary>
        /// Rows for the basic group, appended by AddBasicSetting in list order.
        /// </summary>
        public List<FeatureDetails>            BasicList        = new List<FeatureDetails>();
        /// <summary>
        /// Rows for the layout group, appended by AddLayoutSetting.
        /// </summary>
        public List<FeatureDetails>            LayoutList       = new List<FeatureDetails>();
        /// <summary>
        /// Rows for the finishing group, appended by AddFinishSetting.
        /// </summary>
        public List<FeatureDetails>            FinishList       = new List<FeatureDetails>();
        /// <summary>
        /// Rows for the cover mode group, appended by AddCoverModeSetting.
        /// </summary>
        public List<FeatureDetails>            CoverModeList    = new List<FeatureDetails>();
        /// <summary>
        /// Rows for the stamp group, appended by AddStampSetting.
        /// </summary>
        public List<FeatureDetails>            StampList        = new List<FeatureDetails>();
        /// <summary>
        /// Rows for the image quality group, appended by AddQualitySetting.
        /// </summary>
        public List<FeatureDetails>            QualityList      = new List<FeatureDetails>();
        /// <summary>
        /// Rows for the combined list, appended by AddFlexiSetting. That method repeats most rows
        /// of the other groups and adds many more, so this list is independent of the other six and
        /// none of them feed into it.
        /// </summary>
        public List<FeatureDetails>            FlexiList        = new List<FeatureDetails>();

        /// <summary>
        /// Creates an empty container: Name stays null, Type stays 0 and IndentStyle stays 0. A
        /// Type of 0 is not one of the named featureType values, which start at 1, so such an
        /// object is not meant to be used as a row.
        /// </summary>
        public FeatureDetails ()
        {

        }

        /// <summary>
        /// Creates one row. The parameters share the field names, so the this. prefix is what makes
        /// each assignment go to the field rather than back to the parameter.
        /// </summary>
        public FeatureDetails ( string Name, featureType Type, int IndentStyle )
        {
            this.Name           = Name;
            // The type decides how the row is laid out. The enum runs from type1 to type7; type3,
            // type5, type6 and type7 each open a further settings area or list, and every row of
            // those types in these tables has a key in dictFeatureSubList.
            this.Type           = Type;
            this.IndentStyle    = IndentStyle;
        }

        /// <summary>
        /// フィーチャーの型
        /// </summary>
        public enum featureType
        {
            /// <summary>
            /// リストボックス型（横並び）
            /// </summary>
            type1   = 1,
            /// <summary>
            /// 文字列フィールド型（横並び）（コンボボックスが推奨）
            /// </summary>
            type2   = 2,
            /// <summary>
            /// カスタム設定画面展開型（横並び）
            /// </summary>
            type3   = 3,
            /// <summary>
            /// ON/OFF型（CheckBox）（横並び）
            /// </summary>
            type4   = 4,
            /// <summary>
            /// カスタム設定画面展開型（CheckBox）（縦並び）
            /// </summary>
            type5   = 5,
            /// <summary>
            /// CheckBox型（横並び）
            /// </summary>
            type6   = 6,
            /// <summary>
            /// リストボックス型（縦並び）
            /// </summary>
            type7   = 7,
        }

        /// <summary>
        /// 基本設定の機能を追加する
        /// </summary>
        public void AddBasicSetting ()
        {
            // Appends nine rows, all at indent 1. All of them are type1 except two: PageScaling is
            // type3, and JobCopiesAllDocuments is a type2 text field.
            BasicList.Add( new FeatureDetails( "psk:PageOrientation", featureType.type1, 1 ) );
            BasicList.Add( new FeatureDetails( "psk:PageMediaSize", featureType.type1, 1 ) );
            BasicList.Add( new FeatureDetails( "ns0000:PageOutPSize", featureType.type1, 1 ) );
            // Type3 opens a custom settings screen. Its key in dictFeatureSubList points to
            // PageScalingVal as the option feature.
            BasicList.Add( new FeatureDetails( "ns0000:PageScaling", featureType.type3, 1 ) );
            BasicList.Add( new FeatureDetails( "psk:PageInputBin", featureType.type1, 1 ) );
            BasicList.Add( new FeatureDetails( "psk:PageMediaType", featureType.type1, 1 ) );
            // Type2 is a text field, which suits a copy count entered as a number.
            BasicList.Add( new FeatureDetails( "psk:JobCopiesAllDocuments", featureType.type2, 1 ) );
            BasicList.Add( new FeatureDetails( "psk:DocumentCollate", featureType.type1, 1 ) );
            BasicList.Add( new FeatureDetails( "ns0000:JobOffset", featureType.type1, 1 ) );
        }

        /// <summary>
        /// レイアウトの機能を追加する
        /// </summary>
        public void AddLayoutSetting ()
        {
            // Appends sixteen rows. Indent-2 rows follow the indent-1 row they belong under. For
            // example, JobBindShift at 1 is followed by six JobBS rows at 2. JobRotate180 and
            // JobDelBlkPaper stand alone at indent 1.
            LayoutList.Add( new FeatureDetails( "psk:JobNUpAllDocumentsContiguously", featureType.type1, 1 ) );
            LayoutList.Add( new FeatureDetails( "psk:PresentationDirection", featureType.type1, 2 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:JobNupBorder", featureType.type1, 2 ) );

            LayoutList.Add( new FeatureDetails( "psk:PagePoster", featureType.type1, 1 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:PagePostMargin", featureType.type1, 2 ) );

            LayoutList.Add( new FeatureDetails( "ns0000:JobRotate180", featureType.type4, 1 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:JobDelBlkPaper", featureType.type4, 1 ) );    // 余白除去

            LayoutList.Add( new FeatureDetails( "psk:JobDuplexAllDocumentsContiguously", featureType.type1, 1 ) );
            // JobMaintainOrgSize appears only in this list; AddFlexiSetting has no row for it.
            LayoutList.Add( new FeatureDetails( "ns0000:JobMaintainOrgSize", featureType.type4, 2 ) );
            LayoutList.Add( new FeatureDetails( "psk:DocumentBinding", featureType.type1, 1 ) );

            LayoutList.Add( new FeatureDetails( "ns0000:JobBindShift", featureType.type4, 1 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:JobBSMode", featureType.type1, 2 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:JobBSUnit", featureType.type1, 2 ) );
            // Front and back are type2 text fields for entered values, while JobBSSame is a type4
            // on/off check box.
            LayoutList.Add( new FeatureDetails( "ns0000:JobBSFront", featureType.type2, 2 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:JobBSBack", featureType.type2, 2 ) );
            LayoutList.Add( new FeatureDetails( "ns0000:JobBSSame", featureType.type4, 2 ) );
        }

        /// <summary>
        /// 仕上げの機能をを追加する
        /// </summary>
        public void AddFinishSetting ()
        {
            // Appends six rows, all type1 at indent 1. AddFlexiSetting lists the same names in a
            // different order, with HolePunch before Folding. It also adds JobFoldPages and makes
            // JobCStapleFold type4, so the two lists differ in order, in count and in one type.
            FinishList.Add( new FeatureDetails( "psk:JobStapleAllDocuments", featureType.type1, 1 ) );  // ホチキス
            FinishList.Add( new FeatureDetails( "ns0000:JobFolding", featureType.type1, 1 ) );         // 紙折り
            FinishList.Add( new FeatureDetails( "psk:JobHolePunch", featureType.type1, 1 ) );          // 穴あけ
            FinishList.Add( new FeatureDetails( "ns0000:JobCStapleFold", featureType.type1, 1 ) );
            FinishList.Add( new FeatureDetails( "psk:PageOutputBin", featureType.type1, 1 ) );         // 排出トレイ
            FinishList.Add( new FeatureDetails( "ns0000:JobEdgeMatch", featureType.type1, 1 ) );        // 縁の位置合わせ
        }

        /// <summary>
        /// 表紙モードの機能を追加する
        /// </summary>
        public void AddCoverModeSetting ()
        {
            // Appends eight type1 rows. Each front or back cover mode at indent 1 is followed by
            // its tray at indent 2, and the same holds for JobOHPInter and JobOHPOpTray.
            // JobPIFront and JobPIBack have no indent-2 row.
            CoverModeList.Add( new FeatureDetails( "ns0000:JobFCoverMode", featureType.type1, 1 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobFCoverTray", featureType.type1, 2 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobBCoverMode", featureType.type1, 1 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobBCoverTray", featureType.type1, 2 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobPIFront", featureType.type1, 1 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobPIBack", featureType.type1, 1 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobOHPInter", featureType.type1, 1 ) );
            CoverModeList.Add( new FeatureDetails( "ns0000:JobOHPOpTray", featureType.type1, 2 ) );
        }

        /// <summary>
        /// 合成の機能を追加する
        /// </summary>
        public void AddStampSetting ()
        {
            // Appends fifteen rows. JobWatermark is an indent-1 on/off row, and its settings
            // follow at indent 2. The position rows JobWmPosX and JobWmPosY sit at indent 3.
            // JobWatermark is a key in dictFeatureSubList whose option feature, JobWmName, is the
            // next row here.
            StampList.Add( new FeatureDetails( "ns0000:JobWatermark", featureType.type4, 1 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmName", featureType.type2, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmText", featureType.type2, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmFont", featureType.type2, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmStyle", featureType.type1, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmColor", featureType.type1, 2 ) );
            // JobWmDensity appears only in this list; the stamp section of AddFlexiSetting has no
            // density row.
            StampList.Add( new FeatureDetails( "ns0000:JobWmDensity", featureType.type2, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmSize", featureType.type2, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmTextBox", featureType.type1, 2 ) );
            // X and Y are type2 text fields at indent 3, placed one level below the text box row
            // before them.
            StampList.Add( new FeatureDetails( "ns0000:JobWmPosX", featureType.type2, 3 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmPosY", featureType.type2, 3 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmAngle", featureType.type2, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmTrans", featureType.type4, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWm1stPOnly", featureType.type4, 2 ) );
            StampList.Add( new FeatureDetails( "ns0000:JobWmRepeat", featureType.type4, 2 ) );
        }

        /// <summary>
        /// 画質の機能を追加する
        /// </summary>
        public void AddQualitySetting ()
        {
            // Appends four rows. JobTColorType at indent 2 follows PageOutputColor at indent 1.
            // JobTonerSave is the only type4 on/off row in this group.
            QualityList.Add( new FeatureDetails( "psk:PageOutputColor", featureType.type1, 1 ) );
            QualityList.Add( new FeatureDetails( "ns0000:JobTColorType", featureType.type1, 2 ) );

            QualityList.Add( new FeatureDetails( "psk:PageResolution", featureType.type1, 1 ) );

            QualityList.Add( new FeatureDetails( "ns0000:JobTonerSave", featureType.type4, 1 ) );
        }

        /// <summary>
        /// 基本設定＋カスタマイズ用
        /// </summary>
        public void AddFlexiSetting ()
        {
            //------- BasicList -------
            FlexiList.Add( new FeatureDetails( "psk:PageOrientation", featureType.type1, 1 ) );
            // Fills FlexiList in one pass. The sections marked by the comments repeat rows of the
            // other Add methods and insert further rows between them, so FlexiList is not the
            // concatenation of the other lists. Some repeated names take a different type here.
            // The method touches only FlexiList, and a second call appends every row again.
            FlexiList.Add( new FeatureDetails( "psk:PageMediaSize", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:PageOutPSize", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:PageScaling", featureType.type3, 1 ) );
            FlexiList.Add( new FeatureDetails( "psk:PageInputBin", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "psk:PageMediaType", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "psk:JobCopiesAllDocuments", featureType.type2, 1 ) );
            // DocumentCollate and JobOffset are type4 check boxes here, while AddBasicSetting
            // makes the same names type1. A lookup by name gets a different layout depending on
            // which list it searches.
            FlexiList.Add( new FeatureDetails( "psk:DocumentCollate", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobOffset", featureType.type4, 1 ) );

            //------- LayoutList -------
            FlexiList.Add( new FeatureDetails( "psk:JobNUpAllDocumentsContiguously", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "psk:PresentationDirection", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobNupBorder", featureType.type1, 2 ) );

            FlexiList.Add( new FeatureDetails( "psk:PagePoster", featureType.type1, 1 ) );
            // PagePostMargin is type4 here but type1 in LayoutList.
            FlexiList.Add( new FeatureDetails( "ns0000:PagePostMargin", featureType.type4, 2 ) );

            FlexiList.Add( new FeatureDetails( "ns0000:JobRotate180", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDelBlkPaper", featureType.type4, 1 ) );    // 余白除去
            // JobChapterMode, JobChapter, JobLayout, JobBooklet, PageBlType and PageBlBorder
            // appear only in this list, not in LayoutList.
            FlexiList.Add( new FeatureDetails( "ns0000:JobChapterMode", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobChapter", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobLayout", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBooklet", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:PageBlType", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:PageBlBorder", featureType.type1, 2 ) );

            FlexiList.Add( new FeatureDetails( "psk:JobDuplexAllDocumentsContiguously", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "psk:DocumentBinding", featureType.type1, 1 ) );

            FlexiList.Add( new FeatureDetails( "ns0000:JobBindShift", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBSMode", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBSUnit", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBSFront", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBSBack", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBSSame", featureType.type4, 2 ) );

            // The image shift block has an on/off row at indent 1 and a unit list at 2. Four type2
            // length fields follow at 3, and then JobImageShiftLengthSame, an on/off row at 2,
            // comes after the lengths.
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShift", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShiftUnit", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShiftLengthFrontHorizontal", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShiftLengthFrontVertical", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShiftLengthBackHorizontal", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShiftLengthBackVertical", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobImageShiftLengthSame", featureType.type4, 2 ) );

            //------- FinishList ---------
            FlexiList.Add( new FeatureDetails( "psk:JobStapleAllDocuments", featureType.type1, 1 ) );  // ホチキス
            FlexiList.Add( new FeatureDetails( "psk:JobHolePunch", featureType.type1, 1 ) );          // 穴あけ
            FlexiList.Add( new FeatureDetails( "ns0000:JobFolding", featureType.type1, 1 ) );         // 紙折り
            // JobCStapleFold is type4 here but type1 in FinishList. JobFoldPages on the next line
            // is a type2 text field found only in this list.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCStapleFold", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobFoldPages", featureType.type2, 1 ) );
            FlexiList.Add( new FeatureDetails( "psk:PageOutputBin", featureType.type1, 1 ) );         // 排出トレイ
            FlexiList.Add( new FeatureDetails( "ns0000:JobEdgeMatch", featureType.type1, 1 ) );        // 縁の位置合わせ

            //------- CoverModeList -------
            FlexiList.Add( new FeatureDetails( "ns0000:JobFCoverMode", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobFCoverTray", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBCoverMode", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBCoverTray", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPIFront", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPIBack", featureType.type1, 1 ) );

            // A type5 row whose key in dictFeatureSubList points to JobPerPageSettingList. The ten
            // JobPerPageListName rows after it sit at indent 2, numbered 1 to 10.
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageSetting", featureType.type5, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName1", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName2", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName3", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName4", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName5", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName6", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName7", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName8", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName9", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPerPageListName10", featureType.type1, 2 ) );

            // These two rows close the cover mode section, in the same mode-then-tray pattern as
            // CoverModeList.
            FlexiList.Add( new FeatureDetails( "ns0000:JobOHPInter", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobOHPOpTray", featureType.type1, 2 ) );

            //------- IssueReportList -------
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopy", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyOriginalCopy", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyType", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyTray1", featureType.type4, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyTray2", featureType.type4, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyTray3", featureType.type4, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyTray4", featureType.type4, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyTrayLCT", featureType.type4, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCarbonCopyTrayManual", featureType.type4, 3 ) );

            //------- StampList -------
            FlexiList.Add( new FeatureDetails( "ns0000:JobWatermark", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmName", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmText", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmFont", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmStyle", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmColor", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmSize", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmTextBox", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmPosX", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmPosY", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmAngle", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmTrans", featureType.type4, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWm1stPOnly", featureType.type4, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobWmRepeat", featureType.type4, 2 ) );

            // JobOverlayPrint is a type1 list at indent 1. Front and back each have an on/off row
            // at indent 2, followed by color, density and overwrite rows at indent 3.
            // JobDeviceOverlayPages closes the block at indent 2.
            FlexiList.Add( new FeatureDetails( "ns0000:JobOverlayPrint", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayPrintOnFrontSide", featureType.type4, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayFrontSideColor", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayFrontSideDensity", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayFrontSideOverwrite", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayPrintOnBackSide", featureType.type4, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayBackSideColor", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayBackSideDensity", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayBackSideOverwrite", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDeviceOverlayPages", featureType.type1, 2 ) );

            // JobCopySecurity is type5 at indent 1, and its option JobCopySecurityOption is in
            // dictFeatureSubList. Every row from here down to JobCopyProtectEffect sits at indent
            // 3, with no indent-2 row between.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopySecurity", featureType.type5, 1 ) );
            // JobCopyProtectString and JobCopyProtectDateTime are both type5. Their keys point to
            // JobCopyProtectStringType and JobCopyProtectDateTimeDateFormat.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectString", featureType.type5, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectDateTime", featureType.type5, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectSerialNumber", featureType.type4, 3 ) );
            // This is the only type6 row in any list. Its key in dictFeatureSubList points to
            // JobCopyProtectDistributionNumberStartNumber.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectDistributionNumber", featureType.type6, 3 ) );
            // This row is type4. Its key in dictFeatureSubList maps to its own name.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectJobNumber", featureType.type4, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectTextSize", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectTextAngle", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectColor", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectDensity", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectPatternContrast", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectPlacement", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectPattern", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectEffect", featureType.type1, 3 ) );
            // JobCopyProtect is an on/off row at indent 1 that starts a second group, whose
            // settings sit at indent 2.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtect", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectPatternOverwrite", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectBackgroundPattern", featureType.type1, 2 ) );
            // The name JobCopyProtectColor already appears at indent 3 earlier in this list. A
            // search that stops at the first match returns that earlier row.
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectColor", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectCharacters", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCopyProtectFont", featureType.type2, 2 ) );

            // The date-time block has an on/off row at indent 1, followed by four type1 lists at
            // indent 2.
            FlexiList.Add( new FeatureDetails( "ns0000:JobDateTime", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDateTimeDateFormat", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDateTimePages", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDateTimeColor", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobDateTimePosition", featureType.type1, 2 ) );

            // The page number block has an on/off row at indent 1, two type2 text fields at 2, a
            // type5 cover-mode row at 2 and two type1 lists at 2.
            FlexiList.Add( new FeatureDetails( "ns0000:JobPageNumber", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPageNumberStartingPage", featureType.type2, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPageNumberStartingPageNumber", featureType.type2, 2 ) );
            // Type5 row whose key in dictFeatureSubList points to JobPageNumberCover.
            FlexiList.Add( new FeatureDetails( "ns0000:JobPageNumberCoverMode", featureType.type5, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPageNumberColor", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPageNumberPosition", featureType.type1, 2 ) );

            // The header and footer block has an on/off row at indent 1. All of its settings
            // follow at indent 2, including separate header and footer check boxes.
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderFooter", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderFooterFormatType", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderFooterPrintHeader", featureType.type4, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderFooterPrintFooter", featureType.type4, 2 ) );
            // This is the only type7 row, a vertical list box. Its key in dictFeatureSubList
            // points to JobFooterStartNumberType.
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderPageNumber", featureType.type7, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderFooterPages", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobHeaderFooterColor", featureType.type1, 2 ) );

            //------- QualityList -------
            FlexiList.Add( new FeatureDetails( "psk:PageOutputColor", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobTColorType", featureType.type1, 2 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobPrintWithBlack", featureType.type1, 2 ) );

            // JobQualityAdjustMode at indent 1 is followed by four sets of adjustment rows at
            // indent 3: one set with no suffix and sets with suffixes 1, 2 and 3. Each set has a
            // color matching list, type2 fields for brightness, contrast, chroma, Yellow, Magenta,
            // Cyan and Black, and type1 rows for Neugray and Screen. Smoothing appears in the
            // unsuffixed set and in sets 2 and 3, but not in set 1.
            FlexiList.Add( new FeatureDetails( "ns0000:JobQualityAdjustMode", featureType.type1, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobColorMatching", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBrightness", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobContrast", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobChroma", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobYellow", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobMagenta", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCyan", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBlack", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobNeugray", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobScreen", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobSmoothing", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobColorMatching1", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBrightness1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobContrast1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobChroma1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobYellow1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobMagenta1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCyan1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBlack1", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobNeugray1", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobScreen1", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobColorMatching2", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBrightness2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobContrast2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobChroma2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobYellow2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobMagenta2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCyan2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBlack2", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobNeugray2", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobScreen2", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobSmoothing2", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobColorMatching3", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBrightness3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobContrast3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobChroma3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobYellow3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobMagenta3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobCyan3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobBlack3", featureType.type2, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobNeugray3", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobScreen3", featureType.type1, 3 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobSmoothing3", featureType.type1, 3 ) );
            // JobExposure returns to indent 1 and ends the adjustment block.
            FlexiList.Add( new FeatureDetails( "ns0000:JobExposure", featureType.type1, 1 ) );

            // Resolution, print quality pattern and output quality follow as separate type1 lists
            // at indent 1.
            FlexiList.Add( new FeatureDetails( "psk:PageResolution", featureType.type1, 1 ) );

            FlexiList.Add( new FeatureDetails( "ns0000:JobPrintQualityPattern", featureType.type1, 1 ) );

            FlexiList.Add( new FeatureDetails( "psk:PageOutputQuality", featureType.type1, 1 ) );

            // JobGlossyMode is a single on/off row at indent 1.
            FlexiList.Add( new FeatureDetails( "ns0000:JobGlossyMode", featureType.type4, 1 ) );

            // Every row from here to the end sits at indent 1. JobEdgeStrength is an on/off row,
            // and JobConvertToGrayScaleThreshold is a type2 text field placed after its on/off
            // row.
            FlexiList.Add( new FeatureDetails( "ns0000:JobTonerSave", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobEdgeEnhancement", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobEdgeStrength", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobConvertToGrayScale", featureType.type4, 1 ) );
            FlexiList.Add( new FeatureDetails( "ns0000:JobConvertToGrayScaleThreshold", featureType.type2, 1 ) );
        }
    }
}
