/*
 * Mirrors OpenAPI records as sequentially laid-out structs so that they can be marshalled to and
 * from unmanaged memory. Outer records nest inner ones by value. List records pair a short count
 * with a fixed-size inline array, so each record's native size is set at compile time. Field
 * order, one-byte bool marshalling and the fixed string and array sizes together define the byte
 * layout. Changing any of them moves every field that follows.
 */
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    /// <summary>
    /// The marshalled form always holds 20 stamp slots inline, and arraySize is set separately:
    /// nothing here derives it from the array length, so whoever fills the struct must keep the two
    /// in step.
    /// </summary>
    public struct HeaderFooterStampList
    {
        public short arraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.Struct)]
        public HeaderFooterStamp[] headerFooterStamp;
    }

    /// <summary>
    /// A single-field wrapper adds no bytes of its own but keeps the nesting of the native record.
    /// </summary>
    public struct ForcedPrintInPrinting
    {
        public TextPrintInfo textPrintInfo;
    }
    public struct HeaderFooter
    {
        public HeaderFooterStampList headerFooterStampList;
    }
    /// <summary>
    /// Same count-plus-buffer pattern with 100 inline BoxInfo slots, so this list is 100 times the
    /// size of one BoxInfo plus the count and any padding.
    /// </summary>
    public struct BoxInfoList
    {
        public short arraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.Struct)]
        public BoxInfo[] boxInfo;
    }
    public struct BoxListCondition
    {
        public SearchKey searchKey;
        /// <summary>
        /// <value>true　　: The target for searching is only box names or well-used box numbers
        /// false ： All the outcomes are targets for searching</value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool wellUse;
        /// <summary>
        /// The fields after wellUse sit at offsets that depend on wellUse staying one byte wide.
        /// </summary>
        public BoxAttribute boxAttribute;
        public ObtainCondition obtainCondition;
    }
    
    /// <summary>
    /// Twenty-slot list of server entries, kept separate from the capability variant below because
    /// their elements have different layouts.
    /// </summary>
    public struct AuthenticationServerInfoList
    {
        public short arraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.Struct)]
        public AuthenticationServerInfo[] authenticationServerInfo;
    }

    /// <summary>
    /// Same 20-slot shape, but each element is the index-and-name entry declared next.
    /// </summary>
    public struct AuthenticationServerInfoList_in_AuthCapability
    {
        public short arraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.Struct)]
        public AuthenticationServerInfo_in_AuthCapability[] authenticationServerInfo;
    }

    /// <summary>
    /// A 2-byte index followed by a 33-byte ANSI buffer gives 35 bytes, rounded up to 36 for the
    /// short's alignment.
    /// </summary>
    public struct AuthenticationServerInfo_in_AuthCapability
    {
        public short index;
        /// <summary>
        /// ByValTStr keeps room for a terminator, so at most 32 characters survive and longer names
        /// are truncated when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string serverName;
    }

    public struct AuthSetting
    {
        /// <summary>
        /// The three modes are laid out back to back in this order, so reordering them changes
        /// where each one lands in native memory.
        /// </summary>
        public CommonMode commonMode;
        public AuthMode authMode;
        public TrackMode trackMode;
    }
    
    public struct AuthMode
    {
        /// <summary>
        /// An inline 32-byte buffer holds up to 31 characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string authType;
        /// <summary>
        /// I1 makes each bool a single byte; the default four-byte Win32 BOOL would shift every
        /// field after it.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool listOn;
        public int assignedAuthUser;
        [MarshalAs(UnmanagedType.I1)]
        public bool publicUser;
        [MarshalAs(UnmanagedType.I1)]
        public bool boxAdmin;
        public ServerSetting serverSetting;
    }
    public struct GammaCorrectionTableData
    {
        /// <summary>
        /// The timestamp comes first, then the three priority tables in sequence; each table's
        /// offset depends on the size of the ones before it.
        /// </summary>
        public TimeStamp timeStamp;
        public PrioritySmooth prioritySmooth;
        public PriorityDetail priorityDetail;
        public PriorityUltraDetail priorityUltraDetail;
    }
    public struct GeneralSetting
    {
        public PrintInPrinting printInPrinting;
    }

    /// 
    /// Abbreviation Setting
    /// 
    public struct AbbrListCondition
    {
        public SearchKey searchKey;
        [MarshalAs(UnmanagedType.I1)]
        public bool wellUse;
        public ObtainCondition obtainCondition;
        [MarshalAs(UnmanagedType.I1)]
        public bool backUp;
        /// <summary>
        /// Has no MarshalAs, so unlike the inline buffers it is marshalled as a pointer to a
        /// separately allocated ANSI string, and a null string becomes a null pointer.
        /// </summary>
        public string backUpPassword;
        public AddressKind addressKind;
    }

    /// <summary>
    /// Holds 100 Abbr entries inline beside a separate count, with the same count-and-buffer rule
    /// as the other lists.
    /// </summary>
    public struct AbbrList
    {
        public short arraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.Struct)]
        public Abbr[] abbr;
    }

    /// <summary>
    /// Abrr configuration
    /// </summary>
    /// <remarks><para>ABBR_CONFIGURATION in OpenAPI</para></remarks>
    public struct AbbrConfiguration
    {
        /// <summary>
        /// <para>address type</para>
        /// </summary>
        public AddressKind addressKind;
        /// <summary>
        /// <para>Configuration of abbreviated</para>
        /// </summary>
        public AbbrConfigurationList abbrList;
        /// <summary>
        /// <para>Abbreviation group configuration</para>
        /// </summary>
        public AbbrConfigurationList groupAbbrList;
    }

    /// <summary>
    /// Abbr configuration setting
    /// </summary>
    /// <remarks><para>ABBR_CONFIGURATION_LIST in OpenAPI</para></remarks>
    public struct AbbrConfigurationList
    {
        /// <summary>
        /// <para>Address Book supported</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool support;
        /// <summary>
        /// <para>Max value</para>
        /// </summary>
        public short maxValue;
        /// <summary>
        /// <para>Available when changed from the User interface</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool userEdit;
    }

    public struct SendConfiguration
    {
    }

    public struct FaxConfiguration
    {
        /// <summary>
        /// A single nested struct, so its layout is exactly that of FaxCommonMode.
        /// </summary>
        public FaxCommonMode faxCommonMode;
    }

    public struct FaxCommonMode
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool faxCapability;

        /// <summary>
        /// Sits between one-byte flags, so its alignment can add padding on either side in the
        /// native layout.
        /// </summary>
        public CommLine commLine;

        [MarshalAs(UnmanagedType.I1)]
        public bool overseas;

        [MarshalAs(UnmanagedType.I1)]
        public bool ecm;

        [MarshalAs(UnmanagedType.I1)]
        public bool v34Modem;
    }

    /// <summary>
    /// List of Abbr object
    /// </summary>
    /// <remarks> <para>ABBR in OpenAPI</para></remarks>
    public struct Abbr
    {
        /// <summary>
        /// <para>Address NO. (NO. in the address list from the web page) </para>
        /// </summary>
        public short abbrNo;

        /// <summary>
        /// <para>To one byte, NULL is added</para>
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 96)]
        public string name;

        /// <summary>
        /// <para>index words</para>
        /// </summary>
        private SearchKey searchKey;

        /// <summary>
        /// <para> true　 : In use (already used from the above serial number)
        /// false ： Not used </para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool wellUse;

        /// <summary>
        /// <para>Public / Personal personal</para>
        /// </summary>
        public AddressKind addressKind;

        /// <summary>
        ///  <para>address data</para>
        ///  <para>when ADDRESS_KIND is kAddressPublic ): _OPEN_API_abbr_SendConfiguration</para>
        ///  <para>When ADDRESS_KIND is kAddressPublic User: _OPEN_API_abbr_FaxConfiguration</para>
        ///  <para>When ADDRESS_KIND is kAddressPublic Unidentified: _OPEN_API_abbr_ReferLicence</para>
        /// </summary>
        public SendConfiguration sendConfiguration;
        /// <summary>
        /// The send, fax and licence blocks are laid out one after another rather than overlaid, so
        /// every Abbr reserves room for all three whatever addressKind holds.
        /// </summary>
        public FaxConfiguration faxConfiguration;
        public ReferLicence referLicence;
    }

    /// <summary>
    /// Only five controller slots are reserved inline, so the count should not exceed 5.
    /// </summary>
    public struct ControllerInfoList
    {
        public short arraySize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.Struct)]
        public ControllerInfo[] controllerInfo;
    }

    /// <summary>
    /// Twenty-one capability flags, each marshalled as one byte, take 21 bytes; as four-byte BOOLs
    /// they would take 84.
    /// </summary>
    public struct Function
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool shift;
        [MarshalAs(UnmanagedType.I1)]
        public bool mailBin;

        [MarshalAs(UnmanagedType.I1)]
        public bool cornerStaple;

        [MarshalAs(UnmanagedType.I1)]
        public bool sideStaple;

        [MarshalAs(UnmanagedType.I1)]
        public bool centerStaple;

        [MarshalAs(UnmanagedType.I1)]
        public bool punch2Point;

        [MarshalAs(UnmanagedType.I1)]
        public bool punch3Point;
        [MarshalAs(UnmanagedType.I1)]
        public bool punch4Point;
        [MarshalAs(UnmanagedType.I1)]
        public bool centerFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool multiCenterFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool zFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool zigzagFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool letterFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool multiLetterFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool doubleParallelFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool magazineFolding;
        [MarshalAs(UnmanagedType.I1)]
        public bool gateFold;
        [MarshalAs(UnmanagedType.I1)]
        public bool saddleStich;
        [MarshalAs(UnmanagedType.I1)]
        public bool perfectBinding;
        [MarshalAs(UnmanagedType.I1)]
        public bool coverInsert;
        [MarshalAs(UnmanagedType.I1)]
        public bool trimming;
    }

    /// <summary>
    /// Six one-byte flags make six bytes in all.
    /// </summary>
    public struct FunctionLimit
    {
        /// <summary>
        /// <value>true: Copy is Enabled </value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool copy;

        /// <summary>
        /// <value>true: Scan is Enabled </value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool scan;
        /// <summary>
        /// <value>true: Print Send is Enabled </value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool printSend;
        /// <summary>
        /// <value>true: Fax is Enabled </value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool fax;
        /// <summary>
        /// <value>true: Box is Enabled </value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool box;
        /// <summary>
        /// <value>true: Print is Enabled </value>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool print;

    }

    public struct Graphic_input
    {
        /// <summary>
        /// A single 2-byte field, so the record is 2 bytes when marshalled.
        /// </summary>
        public short profileID;
    }

    public struct Hdd
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool installed;
        /// <summary>
        /// The one-byte flag is followed by three padding bytes so that capacity starts at offset
        /// 4, giving an 8-byte record.
        /// </summary>
        public uint capacity;
    }

    /// <summary>
    /// Holds 100 Control records inline, and each Control embeds every control-kind struct, so the
    /// list is large: the message buffers alone take 100 × 256 = 25,600 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ControlList
    {
        public short arraySize;
        /// <summary>
        /// The count here is independent of the array, as in the other lists, and has to be kept in
        /// step by whoever fills the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.Struct)]
        public Control[] control;
    }

    /// <summary>
    /// Carries a slot for every control kind side by side rather than a union, so each record has
    /// room for all nine whichever kind it actually is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Control
    {
        /// <summary>
        /// A single byte, unlike the buffered customName that follows.
        /// </summary>
        public byte name;
        /// <summary>
        /// Raw byte buffers rather than strings, so the marshaller does no encoding or terminator
        /// handling and callers must decode the bytes themselves.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] customName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] message;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] id;
        /// <summary>
        /// meaningType, usageType, editType and type arrive as raw bytes, so any value from 0 to
        /// 255 can appear without enum checking.
        /// </summary>
        public byte meaningType;

        public byte usageType;

        public byte editType;
        public Icon icon;
        public byte type;

        public StringControl stringControl;
        public NumericControl numericControl;
        public ToggleControl toggleControl;
        public DateAndTimeControl dateAndTimeControl;
        public TextControl textControl;
        public StaticSelectionControl staticSelectionControl;
        public StaticMultipleSelectionControl staticMultipleSelectionControl;
        public StringSelectionControl stringSelectionControl;
        public SearchStringControl searchStringControl;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Value
    {
        public int number;
        public float real;
        /// <summary>
        /// The buffer length comes from Constants.LOGIN_NAME_MAX, so changing that constant changes
        /// the size of Value and of everything that embeds it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Constants.LOGIN_NAME_MAX)]
        public string column;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Dimension
    {
        /// <summary>
        /// Two 4-byte floats, 8 bytes in all.
        /// </summary>
        public float x;
        public float y;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DateAndTimeControl
    {
        /// <summary>
        /// The two settings are single raw bytes that follow the embedded value.
        /// </summary>
        public DateAndTimeValue value;
        public byte displayType;
        public byte defaultType;
    }
}
