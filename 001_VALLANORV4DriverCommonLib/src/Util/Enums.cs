using VALLANOR.V4DriverCommonLib.Utility;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System;
using System.Collections.Generic;

namespace VALLANOR.V4DriverCommonLib.Util
{
    /// <summary>
    /// Driver type
    /// </summary>
    public enum DriverType
    {
        /// <summary>
        /// For known driver. No exact driver found.
        /// </summary>
        DEFAULT = -2,

        /// <summary>
        /// other provider's driver
        /// </summary>
        OTHER_COMPANIES = -1,

        /// <summary>
        /// Driver in KMP V3 driver distribution package
        /// </summary>
        NON_INBOX = 0,

        /// <summary>
        /// KM_PS_INBOX
        /// </summary>
        KM_PS_INBOX = 1,

        /// <summary>
        /// KM_XPS_INBOX
        /// </summary>
        KM_XPS_INBOX = 2,

        /// <summary>
        /// MS PS INBOX
        /// </summary>
        MICROSOFT_PS_INBOX = 11,

        /// <summary>
        /// MS XPS INBOX
        /// </summary>
        MICROSOFT_XPS_INBOX = 12,

        /// <summary>
        /// MS PCL5E INBOX
        /// </summary>
        MICROSOFT_PCL_INBOX = 13,

        /// <summary>
        /// Microsoft XPS Document Writer
        /// </summary>
        MICROSOFT_XPS_DOCUMENT_WRITER_INBOX = 14
    }

    /// <summary>
    /// Soap request xml template
    /// </summary>
    public enum SoapRequestType
    {
        /// <summary>
        /// Login to MFP
        /// </summary>
        MFPLogin = 0,

        /// <summary>
        /// Login to external server
        /// </summary>
        ExternalServerLogin,

        /// <summary>
        /// Login using Enhanced Server
        /// </summary>
        EnhancedServerLogin,

        /// <summary>
        /// Encryption passphrase request
        /// </summary>
        EncryptionPassphrase,

        /// <summary>
        /// Middle server setting request
        /// </summary>
        MiddleServerSetting,

        /// <summary>
        /// Logout
        /// </summary>
        Logout
    }

    /// <summary>
    /// The job filter mode.
    /// </summary>
    public enum JobFilterMode
    {
        /// <summary>Local device</summary>
        LOCAL = 0,
        /// <summary>Client Specific Driver</summary>
        CSR = 1,
        /// <summary>Server Specific Driver</summary>
        SSR = 2,
        /// <summary>Unknown mode</summary>
        UNKNOWN = 3
    };
    /// <summary>
    /// User authentication mode
    /// </summary>
    public enum UserAuthenticationMode
    {
        /// <summary>
        /// User authentication is not enabled
        /// </summary>
        Disable = 0,

        /// <summary>
        /// User authentication is enabled at MFP level for ON_MFP
        /// </summary>
        ON_MFP = 1,

        /// <summary>
        /// User authentication is enabled at External server level for ON_External_Server 
        /// </summary>
        ON_External_Server = 2,

        /// <summary>
        /// User authentication is enabled with MFP and External server combination for ON_MFP_External_Server
        /// </summary>
        ON_MFP_External_Server = 3,

        /// <summary>
        /// User authentication is enabled at Enhanced Server level for ON_Enhanced_Server
        /// </summary>
        ON_Enhanced_Server = 4,

        /// <summary>
        /// User authentication is enabled with MFP and  Enhanced server combination for ON_MFP_Enhanced_Server
        /// </summary>
        ON_MFP_Enhanced_Server = 5
    }

    /// <summary>
    /// Public is 0, so an unset value means the no-authentication user.
    /// </summary>
    public enum UserTypeEnum
    {
        /// <summary>
        /// No authentication user type
        /// </summary>
        Public = 0,
        /// <summary>
        /// Authentication required user type
        /// </summary>
        User,
        /// <summary>
        /// for enhance server
        /// </summary>
        DriverUser
    }

    /// <summary>
    /// Enumeration corresponding to Control type in openAPI
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// String type control
        /// </summary>
        String = 1,
        /// <summary>
        /// Numeric type control
        /// </summary>
        Numeric,
        /// <summary>
        /// Toggle type control
        /// </summary>
        Toggle,
        /// <summary>
        /// DateTime type control
        /// </summary>
        DateTime,
        /// <summary>
        /// Text type control
        /// </summary>
        Text,
        /// <summary>
        /// Static selection type control
        /// </summary>
        StaticSelection,
        /// <summary>
        /// Static multiple selection type control
        /// </summary>
        StaticMultipleSelection,
        /// <summary>
        /// Dynamic selection type control
        /// </summary>
        DynamicSelection,
        /// <summary>
        /// String selection type control
        /// </summary>
        StringSelection,
        /// <summary>
        /// Search string type control
        /// </summary>
        SearchString
    }

    /// <summary>
    /// Enum for usage type in ControlData tag of V4Driver.xml
    /// </summary>
    public enum UsageType
    {
        /// <summary>
        /// Usage type corresponding to panel and host PC setting
        /// </summary>
        All = 1,
        /// <summary>
        /// Usage type corresponding to panel setting
        /// </summary>
        PanelOnly,
        /// <summary>
        /// Usage type corresponding to host pc setting
        /// </summary>
        HostPC
    }

    /// <summary>
    /// Enum for access type in ControlData tag of V4Driver.xml
    /// </summary>
    public enum EditType
    {
        /// <summary>
        /// Show access type
        /// </summary>
        Show = 1,
        /// <summary>
        /// Hide access type
        /// </summary>
        Hide,
        /// <summary>
        /// Mandatory access type
        /// </summary>
        Mandatory,
        /// <summary>
        /// Protect access type
        /// </summary>
        Protect
    }

    /// <summary>
    /// Keyboard type
    /// </summary>
    public enum KeyBoardType
    {
        /// <summary>
        /// Value="1"
        /// </summary>
        Unlimited = 1,

        /// <summary>
        /// Value="2"
        /// </summary>
        ASCII = 2,

        /// <summary>
        /// Value="3"
        /// </summary>
        Alphanumeric = 3
    }

    /// <summary>
    /// Display type
    /// </summary>
    public enum DisplayType
    {
        /// <summary>
        /// kDisplayTypeVisible
        /// </summary>
        Visible = 1,

        /// <summary>
        /// kDisplayTypeAsterisk
        /// </summary>
        Asterisk = 2,
    }

    /// <summary>
    /// Input type
    /// </summary>
    public enum InputType
    {
        /// <summary>
        /// Values="1"
        /// </summary>
        DirectInput = 1,

        /// <summary>
        /// Values="2":
        /// </summary>
        AnotherWindow = 2
    }

    /// <summary>
    /// DateTimeDisplayType
    /// </summary>
    public enum DateTimeDisplayType
    {
        /// <summary>
        /// Actions="1"
        /// </summary>
        DateTime = 1,

        /// <summary>
        /// Actions="2"
        /// </summary>
        Date = 2,

        /// <summary>
        /// Actions="3"
        /// </summary>
        Time = 3,

        /// <summary>
        /// Actions="4"
        /// </summary>
        DateTimeTimeZone = 4
    }

    /// <summary>
    /// DefaultType
    /// </summary>
    public enum DefaultType
    {
        /// <summary>
        /// constant InvalidState - For controls which wont have a default selection, they are not in 'AppDefault' state or 'GivenControl' state.
        /// </summary>
        InvalidState = 1,

        /// <summary>
        /// App Default
        /// </summary>
        AppDefault = 2,
    }

    /// <summary>
    /// List type for general selection list on the RawUI
    /// </summary>
    public enum ListType
    {
        /// <summary>
        /// Large sized list
        /// </summary>
        Large = 1,

        /// <summary>
        /// Middle sized list
        /// </summary>
        Middle = 2,

        /// <summary>
        /// Small sized list
        /// </summary>
        Small = 3,
    }

    /// <summary>
    /// Enum corresponding to ValueDataType in IOpenAPIRequest
    /// </summary>
    public enum ValueDataType
    {
        /// <summary>
        /// ValueDataType String
        /// </summary>
        STRING = 0,

        /// <summary>
        /// ValueDataType Integer
        /// </summary>
        INTEGER = 1
    }

    /// <summary>
    /// Enum corresponding to <see cref="OpenAPIRequestType"/> in IOpenAPIRequest
    /// </summary>
    public enum OpenAPIRequestType
    {
        /// <summary>
        /// AppReqLogin
        /// </summary>
        AppReqLogin = 0,

        /// <summary>
        /// AppReqLogout
        /// </summary>
        AppReqLogout = 1,

        /// <summary>
        /// AppReqGetMiddleServerSetting
        /// </summary>
        AppReqGetMiddleServerSetting = 2,

        /// <summary>
        /// AppReqGetPrinterEncryptionSettingForDriver
        /// </summary>
        AppReqGetPrinterEncryptionSettingForDriver = 3,

        /// <summary>
        /// AppReqGetPrinterEncryptionSetting
        /// </summary>
        AppReqGetPrinterEncryptionSetting = 4,

        /// <summary>
        /// AppReqGetFileInfoForDriver
        /// </summary>
        AppReqGetFileInfoForDriver = 5,

        /// <summary>
        /// AppReqGetFileInfo
        /// </summary>
        AppReqGetFileInfo = 6,

        /// <summary>
        /// Request to get authenticaction capability information
        /// </summary>
        AppReqGetAuthCapability = 7
    }

    /// <summary>
    /// HRESULT falgs
    /// </summary>
    public enum HRESULT : int 
    {
        /// <summary>
        /// Success flag
        /// </summary>
        S_OK = 0,

        /// <summary>
        /// Success flag
        /// </summary>
        S_FALSE = 0x1,

        /// <summary>
        /// Pt_S_OK
        /// </summary>
        S_PT_NO_CONFLICT = 0x00040001,

        /// <summary>
        /// Pt_S_CONFLICT_RESOLVED
        /// </summary>
        S_PT_CONFLICT_RESOLVED = 0x00040002,

        /// <summary>
        /// Error invalid data
        /// </summary>
        E_INVALID_DATA = -2147024883,

        /// <summary>
        /// Error invalid arguments
        /// </summary>
        E_INVALIDARG = -2147024809,

        /// <summary>
        /// Error out of memeory
        /// </summary>
        E_OUTOFMEMORY = -2147024882,

        /// <summary>
        /// Error not found
        /// </summary>
        ERROR_NOT_FOUND = -2147023728
    }
}
