namespace VALLANOR.V4DriverCommonLib.Utility.OpenApi
{
    using VALLANOR.V4DriverCommonLib.Util;
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    #region structure

    /// <summary>
    /// <para>Information of the version.</para>
    /// </summary>
    public struct Version
    {
        /// <summary>
        /// <para>Version number across</para>
        /// </summary>
        public int major;
        /// <summary>
        /// <para>Version number down</para>
        /// </summary>
        public int minor;
        /// <summary>
        /// <para>major and minor</para>
        /// </summary>
        public Version(int major, int minor)
        {
            this.major = major;
            this.minor = minor;
        }
    }

    /// <summary>
    /// <para>Device configuration information</para>
    /// </summary>
    public struct OAPIConfiguration
    {
        /// <summary>
        /// <para>Port No. of the device to be connected</para>
        /// </summary>
        public UInt16 portNo;
        /// <summary>
        /// <para>Encryption (secured connection)
        ///       true: encrypted (secured)
        /// false: not encrypted (not secured)</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ssl;
        /// <summary>
        /// <para>Authentication required
        /// true: Authentication required
        /// false: Authentication not required</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool needPassword;
        /// <summary>
        /// <para>OpenAPI version supported</para>
        /// </summary>
        public Version oapiVersion;
        /// <summary>
        /// <para>Mode</para>
        /// </summary>
        public int mode;
        /// <summary>
        /// <para>Service name</para>
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String serviceName;
        /// <summary>
        /// <para>Host name of the device</para>
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public String hostName;

        public NetworkType networkType;

        /// <summary>
        /// The text ends with hostName, so networkType does not appear in it.
        /// </summary>
        public override string ToString()
        {
            return
            "   portNo: " + portNo.ToString() + "\r\n" +
            "   ssl: " + ssl.ToString() + "\r\n" +
            "   needPassword: " + needPassword.ToString() + "\r\n" +
            "   oapiVersion: " + oapiVersion.ToString() + "\r\n" +
            "   mode: " + mode.ToString() + "\r\n" +
            "   serviceName: " + "\"" + serviceName + "\"" + "\r\n" +
            "   hostName: " + "\"" + hostName + "\"";
        }
    }

    /// <summary>
    /// <para>Authentication capabilities of the device</para>
    /// </summary>
    public struct AuthCapability
    {
        /// <summary>
        /// <para>Authentication capabilities availability</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool entryEnable;
        /// <summary>
        /// <para>Authentication capabilities maximum number of authentication information</para>
        /// </summary>
        public int maxEntry;
        /// <summary>
        /// <para>Maximum amount of authentication information stored</para>
        /// </summary>
        public int maxAuth;
        /// <summary>
        /// <para>Maximum amount of authentication tracking information stored</para>
        /// </summary>
        public int maxTrack;
        /// <summary>
        /// <para>Authentication type</para>
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String authType;
        /// <summary>
        /// <para>Authentication server information list</para>
        /// </summary>
        public AuthenticationServerInfoList_in_AuthCapability authenticationServerInfoList;
        /// <summary>
        /// <para>Counting type</para>
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String trackType;
        /// <summary>
        /// <para>Authentication permission to use the device of public users
        /// true: has authority
        /// false: no authority</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool publicUser;
        /// <summary>
        /// <para>Availability of identifying the Administrator during authentication
        /// true: identify of Administrator available
        /// false: identify of Administrator unavailable</para>
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool boxAdmin;
        /// <summary>
        /// <para>Flag indicating whether the middle server renewal function is available</para>
        /// <para>0: Unavailable 1: Available</para>
        /// </summary>
        public int middleServerRenewalFlag;

        public override string ToString()
        {
            // authType and trackType are called with .ToString(), so this throws when either
            // marshalled string is null.
            return
            "   entryEnable: " + entryEnable.ToString() + "\r\n" +
            "   maxEntry: " + maxEntry.ToString() + "\r\n" +
            "   maxAuth: " + maxAuth.ToString() + "\r\n" +
            "   maxTrack: " + maxTrack.ToString() + "\r\n" +
            "   authType: " + authType.ToString() + "\r\n" +
            "   authenticationServerInfoList: " + authenticationServerInfoList.ToString() + "\r\n" +
            "   trackType: " + trackType.ToString() + "\r\n" +
            "   publicUser: " + publicUser.ToString() + "\r\n" +
            "   boxAdmin: " + boxAdmin.ToString() + "\r\n" +
            "   middleServerRenewalFlag: " + middleServerRenewalFlag.ToString();
        }
    }

    /// <summary>
    /// <para>Operator authentication form information</para>
    /// </summary>
    public class OperatorInfo
    {
        /// <summary>
        /// <para>User type</para>
        /// </summary>
        public UserType userType;
        /// <summary>
        /// <para>User Account</para>
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String userName;
        /// <summary>
        /// <para>Password</para>
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String password;
        /// <summary>
        /// <para>User name for counting</para>
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String trackName;
        /// <summary>
        /// <para>Password for counting</para>
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String trackPassword;
        /// <summary>
        /// <para>Authentication Server Index</para>
        /// </summary>
        public short serverIndex;
        /// <summary>
        /// <para>Direct device (name) for authentication</para>
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String directServerName;
    }

    /// <summary>Operator authentication form information (Internal)</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class OperatorInfoInternal
    {
        /// <summary>
        /// <para>User type</para>
        /// </summary>
        public UserType userType;
        /// <summary>
        /// <para>User Account</para>
        /// </summary>
        private IntPtr userName;
        /// <summary>
        /// <para>Password</para>
        /// </summary>
        private IntPtr password;
        /// <summary>
        /// <para>User name for counting</para>
        /// </summary>
        private IntPtr trackName;
        /// <summary>
        /// <para>Password for counting</para>
        /// </summary>
        private IntPtr trackPassword;
        /// <summary>
        /// <para>Authentication Server Index</para>
        /// </summary>
        public short serverIndex;
        /// <summary>
        /// <para>Direct device (name) for authentication</para>
        /// </summary>
        IntPtr directServerName;

        /// <summary>
        /// Copies the string into unmanaged memory as UTF-8 bytes followed by a single zero byte,
        /// because the native side reads these fields as C strings. For example, "abc" becomes 4
        /// bytes: 0x61 0x62 0x63 0x00.
        /// </summary>
        private IntPtr ConvertToIntPtr(String input)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(input);
            IntPtr ptr;

            // A zero-length buffer cannot carry the terminator. An empty input therefore still
            // gets a one-byte block holding only the zero, so the pointer is never IntPtr.Zero and
            // Cleanup frees it like the others.
            if (bytes.Length > 0)
            {
                // The extra byte is the terminator. For example, "é" encodes to 2 UTF-8 bytes, so
                // 3 bytes are allocated.
                ptr = Marshal.AllocHGlobal(bytes.Length + 1);
                Marshal.Copy(bytes, 0, ptr, bytes.Length);
                // The terminator goes at offset bytes.Length, which is the last byte of the
                // allocation.
                Marshal.WriteByte(ptr, bytes.Length, 0);
            }
            else
            {
                ptr = Marshal.AllocHGlobal(1);
                Marshal.WriteByte(ptr, 0);
            }

            return ptr;
        }

        /// <summary>
        /// Each string field gets its own unmanaged block here. Nothing releases those blocks
        /// except Cleanup, so every instance built this way must have Cleanup called once it is no
        /// longer passed to native code.
        /// </summary>
        public OperatorInfoInternal(OperatorInfo operatorInfo)
        {
            this.userType = operatorInfo.userType;
            // Encoding.UTF8.GetBytes throws on null, so every string member of operatorInfo must
            // be non-null, including the empty ones.
            this.userName = this.ConvertToIntPtr(operatorInfo.userName);
            this.password = this.ConvertToIntPtr(operatorInfo.password);
            this.trackName = this.ConvertToIntPtr(operatorInfo.trackName);
            this.trackPassword = this.ConvertToIntPtr(operatorInfo.trackPassword);
            this.directServerName = this.ConvertToIntPtr(operatorInfo.directServerName);
            this.serverIndex = operatorInfo.serverIndex;
        }

        /// <summary>
        /// This frees the five unmanaged strings. The fields are not reset to IntPtr.Zero
        /// afterwards, so a second call would free the same blocks again.
        /// </summary>
        public void Cleanup()
        {
            if (this.userName != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.userName);
            }
            if (this.password != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.password);
            }
            if (this.trackName != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.trackName);
            }
            if (this.trackPassword != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.trackPassword);
            }
            if (this.directServerName != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.directServerName);
            }
        }
    }

    /// <summary>Custom setting registration</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CustomSetting
    {
        /// <summary>Setting ID</summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String Id;
        /// <summary>List of value lists</summary>
        public ValueListList valueListList;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class SSOForBoxInfo
    {
        /// <summary>
        /// <para>Security context identifier</para>
        /// </summary>
        public UInt32 securityContextId;
        /// <summary>
        /// <para>MIC symbol</para>
        /// </summary>
        MicToken micToken;
    }

    /// <summary>
    /// <para>Device Authentication Status to Acquire the Flag</para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BoxInfoFlag
    {
        public BoxInfoFlagEnum eEnum;
    }

    /// <summary>
    /// <para>Text input device control settings</para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class Text_input
    {
        public Int16 profileID;
    }
    #endregion

    #region Define
    public struct BoxAttribute
    {
        public Category category;
        public OAPIType type;
        public OAPIAttribute attribute;

        /// <summary>
        /// Any attribute value without its own case maps to the same key as kAttributeUnidentified.
        /// </summary>
        public string getAttributeLocalizeKey()
        {
            switch (attribute)
            {
                case OAPIAttribute.kAttributePublic:
                    return "BOX_ATTRIBUTE_PUBLIC";
                case OAPIAttribute.kAttributePrivate:
                    return "BOX_ATTRIBUTE_PRIVATE";
                case OAPIAttribute.kAttributePrivateAndPublic:
                    return "BOX_ATTRIBUTE_PRIVATE_AND_PUBLIC";
                case OAPIAttribute.kAttributeAllAttribute:
                    return "BOX_ATTRIBUTE_ALL_ATTRIBUTES";
                case OAPIAttribute.kAttributeGroup:
                    return "BOX_ATTRIBUTE_GROUP";
                case OAPIAttribute.kAttributeGroupAndPublic:
                    return "BOX_ATTRIBUTE_GROUP_AND_PUBLIC";
                case OAPIAttribute.kAttributeGroupAndPrivate:
                    return "BOX_ATTRIBUTE_GROUP_AND_PRIVATE";
                case OAPIAttribute.kAttributeUnidentified:
                    return "BOX_ATTRIBUTE_UNIDENTIFIED";
                default:
                    return "BOX_ATTRIBUTE_UNIDENTIFIED";
            }
        }

        /// <summary>
        /// This is the reverse of getAttributeLocalizeKey. The comparison is exact and
        /// case-sensitive, and any unknown key gives kAttributeUnidentified.
        /// </summary>
        public OAPIAttribute getAttributeFromLocalizeKey(String LocalizeKey)
        {
            switch (LocalizeKey)
            {
                case "BOX_ATTRIBUTE_PUBLIC":
                    return OAPIAttribute.kAttributePublic;
                case "BOX_ATTRIBUTE_PRIVATE":
                    return OAPIAttribute.kAttributePrivate;
                case "BOX_ATTRIBUTE_PRIVATE_AND_PUBLIC":
                    return OAPIAttribute.kAttributePrivateAndPublic;
                case "BOX_ATTRIBUTE_ALL_ATTRIBUTES":
                    return OAPIAttribute.kAttributeAllAttribute;
                case "BOX_ATTRIBUTE_GROUP":
                    return OAPIAttribute.kAttributeGroup;
                case "BOX_ATTRIBUTE_GROUP_AND_PUBLIC":
                    return OAPIAttribute.kAttributeGroupAndPublic;
                case "BOX_ATTRIBUTE_GROUP_AND_PRIVATE":
                    return OAPIAttribute.kAttributeGroupAndPrivate;
                case "BOX_ATTRIBUTE_UNIDENTIFIED":
                    return OAPIAttribute.kAttributeUnidentified;
                default:
                    return OAPIAttribute.kAttributeUnidentified;
            }
        }
    }
    #endregion

    public static class OpenApiDllWrapperDataExtensionMethods
    {
        /// <summary>
        /// Only three user types are mapped. Any other value throws, and that exception is not
        /// caught here.
        /// </summary>
        public static UserTypeEnum convertUserType(this UserType eUserType)
        {
            switch (eUserType)
            {
                case UserType.kDriverUser: return UserTypeEnum.DriverUser;
                case UserType.kPublic: return UserTypeEnum.Public;
                case UserType.kUser: return UserTypeEnum.User;
                default:
                    throw new Exception("Unknown mapping for UserType" + eUserType.ToString());
            }
        }
        /// <summary>
        /// Convert a UTF8 string to a .Net String
        /// </summary>
        public static string convertToUTF8(this byte[] aInput)
        {
            // iLength ends at the index of the first zero byte, or at aInput.Length when there is
            // none. For example, {0x41,0x42,0x00,0x43} gives length 2 and decodes to "AB".
            int iLength = 0;
            for (; iLength < aInput.Length; ++iLength)
            {
                if (aInput[iLength] == 0)
                {
                    break;
                }
            }

            byte[] aNewInput = new byte[iLength];
            Buffer.BlockCopy(aInput, 0, aNewInput, 0, iLength);

            return Encoding.UTF8.GetString(aNewInput);
        }

        public static byte[] convertToUTF8(this string sInput)
        {
            return System.Text.Encoding.UTF8.GetBytes(sInput);
        }

        /// <summary>
        /// The input is copied into a fresh 256-byte array, so inputs longer than 256 bytes make
        /// Array.Copy throw. Shorter inputs are padded with zeros.
        /// </summary>
        public static IntPtr convertToIntPtr(this byte[] aInput)
        {
            ByteArray objByteArray = new ByteArray();

            objByteArray.aElements = new byte[256];
            Array.Copy(aInput, objByteArray.aElements, aInput.Length);

            // The caller owns the returned HGlobal block and must free it.
            IntPtr bufferPtr = Marshal.AllocHGlobal(Marshal.SizeOf(objByteArray));
            // The fDeleteOld argument is true, so StructureToPtr first releases whatever it thinks
            // the fresh, uninitialised allocation already holds.
            Marshal.StructureToPtr(objByteArray, bufferPtr, true);

            return bufferPtr;
        }
    }
}
