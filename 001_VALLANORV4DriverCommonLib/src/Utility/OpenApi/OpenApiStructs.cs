/*
 * Declares fixed-size sequential layouts that mirror native screen and device-setting records, so
 * that they can be copied to and from unmanaged memory by the marshaler. Text comes in two forms:
 * ByValTStr fields become managed strings through the ANSI code page, while ByValArray byte fields
 * keep the raw bytes, which the caller decodes. Nested structs are embedded inline, so an outer
 * record's size is the sum of its parts plus alignment padding. Field order, SizeConst values and
 * the I1 bool marshaling must match the native side byte for byte, or every later offset shifts.
 */
using System.Runtime.InteropServices;

namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    /// <summary>
    /// Buffer lengths of the raw UI layouts.
    /// </summary>
    public enum Constants : uint
    {
        /// <summary>
        /// Used as the SizeConst of the id fields, so changing it moves the offset of every field
        /// that follows an id.
        /// </summary>
        ID_MAX = 32,
        LIST_STRING_MAX = 256,
        LOGIN_NAME_MAX = 64
    }

    /// <summary>
    /// Middle server (enhanced server) screen: the screen id and its controls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct MiddleServerSetting
    {
        /// <summary>
        /// Sequential layout puts screen first and controlList straight after it, so their order
        /// here is their order in memory.
        /// </summary>
        public MiddleServerScreen screen;
        public ControlList controlList;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct MiddleServerScreen
    {
        /// <summary>
        /// A ByValTStr buffer of 32 ANSI characters keeps room for the terminating zero, so at most
        /// 31 characters survive a write to native memory and longer text is cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Constants.ID_MAX)]
        public string id;
    }

    /// <summary>
    /// One choice of a selection control; the texts are zero-terminated UTF-8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Selection
    {
        /// <summary>
        /// When written to native memory, a ByValArray must hold exactly SizeConst bytes, or the
        /// marshaler throws an ArgumentException; when read, a new array of that length is filled,
        /// and the text ends at the first zero byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Constants.ID_MAX)]
        public byte[] id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;
        public Icon icon;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ListButton
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Constants.ID_MAX)]
        public byte[] id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct LinkButton
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Constants.ID_MAX)]
        public byte[] id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] name;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ToggleControl
    {
        /// <summary>
        /// Two 64-byte names come first, so value sits at offset 128.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] trueButtonName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] falseButtonName;
        /// <summary>
        /// I1 makes the bool a single byte; without it the bool would marshal as a 4-byte BOOL and
        /// the struct size would change. Any nonzero byte reads as true.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool value;
    }

    /// <summary>
    /// Initial value of a date and time control: the year as a number, the rest as text.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DateAndTimeValue
    {
        /// <summary>
        /// The 2-byte year is at offset 0, and the byte arrays need no alignment, so month starts
        /// at 2; with four 4-byte texts and the 8-byte timeZone the record is 2 + 16 + 8 = 26
        /// bytes.
        /// </summary>
        public short year;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] month;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] day;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] hour;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] minute;
        public TimeZoneValue timeZone;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TimeZoneValue
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] hour;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] minute;
    }

    /// <summary>
    /// Header/footer format i of the device; enable texts are "On" or "Off".
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HeaderFooterStamp
    {
        /// <summary>
        /// Eight ANSI characters hold "On" or "Off" with room to spare; headerFooterID follows at
        /// offset 8 with no padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string enable;
        public short headerFooterID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string headerFooterName;
        /// <summary>
        /// Offsets: name at 10, header at 74, footer at 170 and dateTime at 266, each content block
        /// being 96 bytes, so the whole record is 282 bytes.
        /// </summary>
        public HeaderFooterContent header;
        public HeaderFooterContent footer;
        public HeaderFooterDateTime dateTime;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HeaderFooterContent
    {
        /// <summary>
        /// 64 characters of text plus four 8-byte flags make each content block 96 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string stringCharacter;
        public EnableSetting dateTime;
        public EnableSetting serialNumber;
        public EnableSetting jobNumber;
        public EnableSetting userTrackName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct EnableSetting
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string enable;
    }

    /// <summary>
    /// Date and time patterns ("Date1".., "Time1"..) shared by header and footer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HeaderFooterDateTime
    {
        /// <summary>
        /// Each pattern name gets 8 characters, so it may be at most 7 long, which "Date1" and
        /// "Time1" fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string dateType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string timeType;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct TintBlock_in_TintBlockList
    {
        /// <summary>
        /// The 1-byte bool is followed by 3 padding bytes, because the uint needs 4-byte alignment;
        /// downloadFileID is at offset 4, name at 8, and the record is 72 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool entry;
        public uint downloadFileID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;
    }

    /// <summary>
    /// A registered overlay; feedDirection is "Lef" or "Sef", sizeCode a paper name such as "A4".
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct Overlay_in_OverlayList
    {
        /// <summary>
        /// Same head as the tint block: entry at 0, downloadFileID at 4 and name at 8, then strings
        /// of 8, 16, 16 and 16 characters up to offset 128, registeredDate at 128 to 134, padded to
        /// 136.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool entry;
        public uint downloadFileID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string feedDirection;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string overlayColor;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string resolution;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string sizeCode;
        public RegisteredDate registeredDate;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct RegisteredDate
    {
        /// <summary>
        /// Unlike DateAndTimeValue, every part here is a 16-bit number, giving 6 bytes.
        /// </summary>
        public short year;
        public short month;
        public short day;
    }

    /// <summary>
    /// An ICC profile on the device; source "InternalRom" marks the built-in ones, colorSpace is
    /// "RGB" or "CMYK".
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct IccProfile_in_IccProfileList
    {
        /// <summary>
        /// Four ANSI strings of 64, 64, 16 and 8 characters make 152 bytes with no padding;
        /// colorSpace has room for "CMYK" and its terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string filename;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string source;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string colorSpace;
    }

    // Layouts that nothing in the tree reads. They are declared empty so that the structures
    // embedding them compile; no native call fills them.
    public struct OptionInfo { }
    /// <summary>
    /// Marshal.SizeOf reports one byte for each of these empty structs, so a layout embedding one
    /// reserves a single byte for it.
    /// </summary>
    public struct SystemInfo { }
    public struct Security { }
    public struct GammaCorrectionTable { }
    public struct PrinterEncryptionSetting { }
    public struct AuthenticationServerInfo { }
    public struct BoxInfo { }
    public struct CommonMode { }
    public struct TrackMode { }
    public struct PrintInPrinting { }
    public struct UsbPrint { }
    public struct CommLine { }
    public struct ReferLicence { }
    public struct ControllerInfo { }
    public struct Tray { }
    public struct KindOfJob { }
    public struct StartTime { }
    public struct CommunicationTime { }
    public struct TimeStamp { }
    public struct Horizontal { }
    public struct Vertical { }
    public struct Text_output { }
    public struct Photo_output { }
    public struct Graphic_output { }
    public struct Stamp { }
    public struct Numbering { }
    public struct DateStamp { }
    public struct PageStamp { }
    public struct Watermark { }
    public struct TintBlockWatermark { }
    public struct Overlay { }
}
