/*
 * Key names for SNMP settings, plus nested classes holding option codes for version, security
 * level, authentication method and encryption algorithm. Each nested class pairs its NAME key with
 * codes stored as digit strings. The same digits recur across classes, so a code has meaning only
 * next to its NAME key.
 */
namespace VALLANOR.V4DriverCommonLib.Util.KW
{
    public sealed class QPBEDITOR_SNMP_SETTINGS
    {
        public const string NAME = "SNMPSettings";
        public const string UDP_PORT_SETTING = "PortSetting";
        public const string READ_COMMUNITY_NAME = "CommunityName";
        public const string DISCOVERY_USER_NAME = "DiscoveryName";
        public const string READ_USER_NAME = "UserName";
        public const string CONTEXT_NAME = "ContextName";
        public const string AUTH_PASSWORD = "AuthPass";
        public const string PRIV_PASSWORD = "CryptPass";

        /// <summary>
        /// Codes are strings, so comparisons must use these constants rather than integers; V3 is
        /// the string "1", not the number 1.
        /// </summary>
        public sealed class VERSION
        {
            public const string NAME = "Version";
            public const string V1V2 = "0";
            public const string V3 = "1";
        }

        public sealed class SECURITY_LEVEL
        {
            public const string NAME = "SecLevel";
            public const string NOAUTHNOPRIV = "0";
            public const string AUTH = "1";
            public const string AUTHPRIV = "2";
        }

        public sealed class AUTHENTICATION_METHOD
        {
            public const string NAME = "AuthMethod";
            public const string MD5 = "0";
            public const string SHA1 = "1";
            public const string SHA224 = "2";
            public const string SHA256 = "3";
            public const string SHA384 = "4";
            public const string SHA512 = "5";
        }

        public sealed class ENCRYPTION_ALGORITHM
        {
            public const string NAME = "EncAlgorithm";
            public const string DES = "0";
            public const string AES128 = "1";
        }
    }
}
