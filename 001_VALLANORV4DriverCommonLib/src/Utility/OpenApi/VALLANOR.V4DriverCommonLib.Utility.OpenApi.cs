using System;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    /*
     * ICC input text parameter
     */
    public struct IccInput
    {
        /* ICC(Text)rofileId */
        public Text_input text;
        /* ICC(Photo)profileId */
        public Photo_input photo;
        /* ICC(Graphic)profileId */
        public Graphic_input graphic;
    }

    /*
     * ICC profile parameter
     */
    public struct IccOutput
    {
        /* ICC(Text)Profile Name */
        public Text_output text;
        /* ICC(Photo)Profile Name*/
        public Photo_output photo;
        /* ICC(Graphic)Profile Name*/
        public Graphic_output graphic;
    }

    /*
     * ICC profile parameter
     */
    public struct IccProfile
    {
        /* ICCInputInfo*/
        public IccInput input;
        /* ICCOutputInfo*/
        public IccOutput output;
        /* SimulationmodeInfo*/
        public Simulation simulation;
    }

    /// <summary>
    /// The profile array is fixed at 20 entries by the marshaller, so only the first arraySize
    /// entries hold device data. arraySize must stay between 0 and 20, and the unused slots are
    /// padding.
    /// </summary>
    public struct IccProfileList
    {
        /* size */
        public short arraySize;
        /* ICCProfile */
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 20)]
        public IccProfile_in_IccProfileList[] IccProfile;
    }

    /// <summary>
    /// The list number is carried as exactly 8 raw bytes, not as a string, so the marshalled array
    /// must always be 8 long or the layout will not match.
    /// </summary>
    public struct Icon
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]public byte[] no;  // リスト No.
    }

    /*
     * 画像サイズ構造体
     */
    public struct ImageSize
    {
        /* 幅*/
        public uint width;
        /* 高さ*/
        public uint height;
    }

    /// <summary>
    /// The range is only used when ObtainCondition.type is kIndexList, and both ends are unsigned
    /// list numbers.
    /// </summary>
    public struct IndexRange
    {
        /* 開始番号*/
        public uint start;  // 開始番号
        /* 終了番号*/
        public uint end;    // 終了番号
    }

    /// <summary>
    /// The values are passed by position to the connection layer, so inserting a member before
    /// kInternetOpenTypeDirect would renumber it.
    /// </summary>
    internal enum InetAccessType
    {
        kInternetOpenTypePreconfig = 0,
        kInternetOpenTypeDirect
    }

    /*
     * InitToken information parameter
     */
    public struct InitToken
    {
        /* Token data size*/
        public short tokenSize;
        /* Token data*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24000)]
        public string tokenData;
    }

    /*
     * Reserved
     */
    public struct Input
    {
        /* Tray List*/
        public TrayList trayList;
    }

    /// <summary>
    /// JobList and JobHistoryList both embed this layout element for element, so a field change
    /// here alters the native size of every array slot.
    /// </summary>
    public struct Job
    {
        /* Kind of job*/
        public KindOfJob kindOfJob;
        /* Common information*/
        public JobCommonMode jobCommonMode;
    }

    /// <summary>
    /// The name buffer is 257 characters, which allows a 256-character name plus its terminator; a
    /// longer name is cut off when marshalled.
    /// </summary>
    public struct JobCommonMode
    {
        /* Job Name*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public string jobName;
        /* Transaction number*/
        public uint transactionNo;
    }

    /// <summary>
    /// The layout is identical to Job but kept as a separate type so that the getJobList overloads
    /// can tell a history request from a current-job request.
    /// </summary>
    public struct JobHistory
    {
        /* Kind of job*/
        public KindOfJob kindOfJob;
        /* Common information*/
        public JobCommonMode jobCommonMode;
    }

    /// <summary>
    /// At most 100 history entries fit in one call, so larger histories need further calls with an
    /// advanced ObtainCondition range.
    /// </summary>
    public struct JobHistoryList
    {
        /* Size*/
        public short arraySize;
        /* JobHistory*/
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 100)]
        public JobHistory[] jobHistory;
    }

    /// <summary>
    /// The fixed array holds 100 entries and only the first arraySize are valid; an empty result
    /// has arraySize 0, and the array still has 100 slots.
    /// </summary>
    public struct JobList
    {
        /* Size*/
        public short arraySize;
        /* Job*/
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 100)]
        public Job[] job;
    }

    /// <summary>
    /// jobType chooses the category, while obtainCondition limits which entries come back and how
    /// they are sorted.
    /// </summary>
    public struct JobListCondition
    {
        /* job list type*/
        public JobType jobType;
        /* Job list acquisition range*/
        public ObtainCondition obtainCondition;
    }
    /// <summary>
    /// These values are sent to the device as integers, so the declaration order is part of the
    /// protocol; kReqJobTypeAll is 6.
    /// </summary>
    public enum JobType
    {
        /// <summary>
        /// The entry comment repeats the enum name for print jobs.
        /// </summary>
        kReqJobTypePrint = 0,	//Print
        kReqJobTypeFaxSend,	//FAX Send
        kReqJobTypeFaxReceive,	//FAX Receive
        kReqJobTypeScan,		//Scan
        kReqJobTypeBox,		    //Box
        kReqJobTypeSend,		//Send
        kReqJobTypeAll,		    //All
    }

    /// <summary>
    /// Each entry's transactionNo is the key that links this journal record to the matching
    /// JobCommonMode.transactionNo.
    /// </summary>
    public struct Journal
    {
        /* Transaction number*/
        public uint transactionNo;
        /* Transmit date and time*/
        public StartTime startTime;
        /* Communication time*/
        public CommunicationTime communicationTime;
        /* Page information*/
        public PageInfo pageInfo;
        /* Destination*/
        public SendDestination sendDestination;
    }

    /// <summary>
    /// A single response holds at most 100 journal records; page through longer journals with
    /// obtainCondition.
    /// </summary>
    public struct JournalList
    {
        /* Size*/
        public short arraySize;
        /* Journal*/
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 100)]
        public Journal[] journal;
    }

    /// <summary>
    /// communicationMode filters the journal and obtainCondition sets the window, in the same way
    /// as JobListCondition.
    /// </summary>
    public struct JournalListCondition
    {
        /* Communication mode*/
        public CommunicationMode communicationMode;
        /* list range*/
        public ObtainCondition obtainCondition;
    }
    /// <summary>
    /// The byte count allows up to 255, but the marshalled array holds only 3 entries, so arraySize
    /// must not go above 3.
    /// </summary>
    public struct LinkButtonList
    {
        /* size*/
        public byte arraySize;
        /* Indicates the drawing order from the left. If arraySize=1, "Draw from left+1". */
        /* Indicates the type of button (reset,mobile connect) */
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 3)]
        public LinkButton[] linkButton;
    }

    /*
     * 容量
     */
    public struct Memory
    {
        /* 有無*/
        [MarshalAs(UnmanagedType.I1)]
        public bool installed;
        /* 容量(MB)*/
        public uint capacity;
    }

    /*
     * MicToken information parameter
     */
    public struct MicToken
    {
        /* Token data size*/
        public short tokenSize;
        /* Token data*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24000)]
        public string tokenData;
    }
    /// <summary>
    /// Ordinal values are used, so none = 0, NW1 = 1 and NW2 = 2.
    /// </summary>
    public enum NetworkType
    {
        none,
        NW1,
        NW2
    }

    /*
     * 数値入力制御設定
     */
    public struct NumericControl
    {
        /* 初期値*/
        public int value;
        /* 表示形態*/
        public byte displayType;
        /* 入力形態*/
        public byte inputType;
        /* 最小値*/
        public int min;
        /* 最大値*/
        public int max;
    }
    /// <summary>
    /// The numeric values are part of the protocol, so reordering these members would change what
    /// the device receives; kAttributeUnidentified is 7.
    /// </summary>
    public enum OAPIAttribute
    {
        kAttributePublic            = 0,
        kAttributePrivate,
        kAttributePrivateAndPublic,
        kAttributeAllAttribute,
        kAttributeGroup,
        kAttributeGroupAndPublic,
        kAttributeGroupAndPrivate,
        kAttributeUnidentified
    }
    /// <summary>
    /// kOAPINoErr must stay at 0 so that callers can test for success against zero; the remaining
    /// codes are numbered by position, from 1 up to 10.
    /// </summary>
    public enum OAPIErr
    {
        kOAPINoErr = 0,
        kOAPIUnknownErr,        // 不明なエラー	
	    kOAPIOpenAPIOff,        // OpenAPI無効
	    kOAPIInvalidVersion,    // 指定バージョン不一致
        kOAPIOpenAPIErr,        // OpenAPI側エラー
        kOAPIIllegalRequest,    // 無効なリクエスト
        kOAPIInternetTimeout,   // InternetTimeout
        kOAPIInternetNameNotResolved,   //InternetNameNotResolved
        kOAPIInternetCannotConnect,     //InternetCannotConnect
        kOAPIHTTPInvalidServerResponse, //HTTPInvalidServerResponse
        kOAPIVersionNotSupported        //VersionNotSupported
    }
    /// <summary>
    /// These are implicitly numbered from 0 to 8, and the order must match the device's box type
    /// codes.
    /// </summary>
    public enum OAPIType
    {
        kTypeRevivalSend            = 0,
        kTypePollingSend,
        kTypeConfirmationPrint,
        kTypeSecretDocuments,
        kTypeForceMemoryReceive,
        kTypeConfidential,
        kTypeUser,
        kTypeRelay,
        kTypeBulletinBoard
    }
    /// <summary>
    /// Only one range field is read, chosen by type: offsetRange for 0, specifiedNo for 1 and
    /// indexRange for 2. The other range fields are ignored but are still marshalled.
    /// </summary>
    public struct ObtainCondition
    {
        /* 一覧取得制御方法*/
        public ObtainType type;
        /* 一覧取得範囲 type=0の場合有効*/
        public OffsetRange offsetRange;
        /* 一覧取得範囲 type=2の場合有効*/
        public IndexRange indexRange;
        /* 指定番号一覧取得範囲 type=1の場合有効*/
        public uint specifiedNo;
        /* ソート*/
        public SortInfo sortInfo;
    }
    /// <summary>
    /// The values 0, 1 and 2 are the selectors that ObtainCondition's field comments rely on.
    /// </summary>
    public enum ObtainType
    {
        kOffsetList = 0,	//位置指定
	    kSpecifiedNo,		//特定番号指定
	    kIndexList			//番号指定
    }
    /// <summary>
    /// start is unsigned, so it cannot actually hold the negative value that its comment describes.
    /// </summary>
    public struct OffsetRange
    {
        /* 開始位置 < 0:まで/> 0:から*/
        public uint start;
        /* 取得個数*/
        public uint length;
    }
    /// <summary>
    /// Ascending is 0, so a default-initialised SortInfo sorts in ascending order.
    /// </summary>
    public enum Order
    {
        kOrderAscending = 0,
        kOrderDescending
    }

    /*
     * Overlay structure parameters
     */
    public struct OverlayList
    {
        /* size*/
        public short arraySize;
        /* Overlay*/
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst =100)]
        public Overlay_in_OverlayList[] Overlay;
    }
    /// <summary>
    /// transferPage can be lower than documentPage when a transmission stops partway through.
    /// </summary>
    public struct PageInfo
    {
        /* The total number of pages for which the device actually sent data.*/
        public short transferPage;
        /* number of pages of the document*/
        public short documentPage;
    }
    /*
     * ICC Image processing input Photoparameter
     */
    public struct Photo_input
    {
        /*ICC Photo profileID*/
        public short profileID;
    }

    /// <summary>
    /// The two corrections are independent structures, one horizontal and one vertical.
    /// </summary>
    public struct PositionAdjust
    {
        /* Horizontal Misalignment Correction Values*/
        public Horizontal horizontal;
        /* Vertical misalignment correction value*/
        public Vertical vertical;
    }

    /**
     * Print information parameter
     */
    public struct Print
    {
        /* General*/
        public GeneralSetting generalSetting;
        /* PrintscriptLanguage settings*/
        public PsSetting psSetting;
        /* UsbPrint*/
        public UsbPrint usbPrint;
    }

    /// <summary>
    /// The data is marshalled inline as a fixed buffer of 16384 characters, and size gives the
    /// meaningful length within it.
    /// </summary>
    public struct PriorityDetail
    {
        /* size*/
        public int size;
        /* No.*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16384)]
        public string data;
    }

    /// <summary>
    /// This has the same fixed 16384-character layout as PriorityDetail.
    /// </summary>
    public struct PrioritySmooth
    {
        /* size*/
        public int size;
        /* No.*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16384)]
        public string data;
    }

    /// <summary>
    /// This has the same fixed 16384-character layout as PriorityDetail.
    /// </summary>
    public struct PriorityUltraDetail
    {
        /* size*/
        public int size;
        /* No.*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16384)]
        public string data;
    }
    /// <summary>
    /// The bool is marshalled as one byte, using I1, so that it matches the native layout rather
    /// than the default four-byte BOOL.
    /// </summary>
    public struct PsSetting
    {
        /* Whether color conversion errors occur by the printer controller when output is attempted by the selected profile */
        [MarshalAs(UnmanagedType.I1)]
        public bool psErrorPrint;
        /* PostScriptICCProfile*/
        public IccProfile iccProfile;
    }
    /// <summary>
    /// The explicit hex values are the request codes that identify each category on the wire, so
    /// they must not be renumbered.
    /// </summary>
    public enum RequestItem
    {
        kReqItemNone                    = 0x00000000,
        kReqItemSystem                  = 0x00000001,
        kReqItemOption                  = 0x00000002,
        kReqItemAuthentication          = 0x00000003,
        kReqItemPrint                   = 0x00000004,
        kReqItemHeaderFooter            = 0x00000005,
        kReqItemTintBlock               = 0x00000006,
        kReqItemStamp                   = 0x00000007,
        kReqItemIccProfile              = 0x00000008,
        kReqItemOverlay                 = 0x00000009,
        kReqItemSecurity                = 0x0000000A,
        kReqItemJobList                 = 0x0000000B,
        kReqItemJobHistory              = 0x0000000C
    }

    /*
     * ResponseToken information
     */
    public struct ResponseToken
    {
        /*Token Data */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24000)]
        public string tokenData;
    }
    /// <summary>
    /// These are implicitly numbered from 0 to 18, and the position is the code sent for the
    /// address-book index tab.
    /// </summary>
    public enum SearchKey
    {
        kNone = 0,      // 未選択
	    kAa,            // ア行
	    kKa,            // カ行
	    kSa,            // サ行
	    kTa,            // タ行
	    kNa,            // ナ行
	    kHa,            // ハ行
	    kMa,            // マ行
	    kYa,            // ヤ行
	    kRaWa,          // ラ行・ワ
	    kAbc,           // ABC
	    kDef,           // DEF
	    kGhi,           // GHI
	    kJkl,           // JKL
	    kMno,           // MNO
	    kPqrs,          // PQRS
	    kTuv,           // TUV
	    kWxyz,          // WXYZ
	    kOther          // その他
    }

    /*
     * 文字列入力制御設定
     */
    public struct SearchStringControl
    {
        /* 初期値*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] value;
        /* リスト種別*/
        public byte listType;
        /* リストボタン*/
        public ListButton listButton;
        /* キーボード検索分類*/
        public byte keyBoardType;
        /* 最小文字数*/
        public byte min;
        /* 最大文字数*/
        public byte max;
    }

    /// <summary>
    /// The list holds up to 20 selections, and arraySize must not exceed 20.
    /// </summary>
    public struct SelectionList
    {
        /* size*/
        public byte arraySize;
        /* Indicates the drawing order from the left. If arraySize = 1 is"Draw from left+1".*/
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 20)]
        public Selection[] selection;
    }

    /// <summary>
    /// The buffer sizes of 32, 152 and 36 are character counts that include the terminator; longer
    /// text is truncated.
    /// </summary>
    public struct SendDestination
    {
        /* Send destination1*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string multiDestination;
        /* Send destination2*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 152)]
        public string destination;
        /* Jobs Status*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
        public string status;
    }

    /// <summary>
    /// defaultServer is a short that comes before nested structures, so the order of the fields
    /// decides the padding in the native layout.
    /// </summary>
    public struct ServerSetting
    {
        /* default server*/
        public short defaultServer;
        /// <summary>
        /// This holds the authentication servers that defaultServer refers to.
        /// </summary>
        public AuthenticationServerInfoList authenticationServerInfoList;
        public FunctionLimit functionLimit;
    }

    /*
     * ICC Simulationmode
     */
    public struct Simulation
    {
        /*ICC SimulationProfileID*/
        public short profileID;
    }

    /*
     * Single sign-on information
     */
    public struct SingleSignOnInfo
    {
        /* Authentication and Authorization Session ID*/
        public uint securityContexId;
        /* Authentication and Authorization Data Body*/
        public ResponseToken responseToken;
        /* MIC information*/
        public WrapToken wrapToken;
    }

    /// <summary>
    /// Sorting applies to whichever range ObtainCondition chooses.
    /// </summary>
    public struct SortInfo
    {
        /* Sort condition*/
        public Condition condition;
        /* Sort Order*/
        public Order order;
    }

    /// <summary>
    /// Only 8 stamps fit in each response, and each slot reuses the tint-block element layout.
    /// </summary>
    public struct StampList
    {
        /* Size*/
        public short arraySize;
        /* Stamp*/
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 8)]
        public TintBlock_in_TintBlockList[] stamp;
    }

    /// <summary>
    /// valueList and selectionList are nested inline, so together they make up most of this
    /// structure's native size.
    /// </summary>
    public struct StaticMultipleSelectionControl
    {
        /* 値一覧*/
        public ValueList valueList;
        /* リスト種別*/
        public byte listType;
        /* 選択肢リスト*/
        public SelectionList selectionList;
    }
    
}
