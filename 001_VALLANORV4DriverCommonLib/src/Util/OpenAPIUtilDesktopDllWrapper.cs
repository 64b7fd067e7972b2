/*
 * Reads a printer's OpenAPI configuration through the native OpenApiDllWrapper, as an IOpenAPI
 * implementation. Both public methods call OAPIConfigurationCheck with automatic version detection
 * and return null on any non-zero result or exception. On success they copy the port, version, SSL
 * flag and service name into an OpenAPIConfiguration. The async form only moves the same blocking
 * call onto a thread-pool task, so a change to one method must be repeated in the other.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.XPath;
using System.Net.Sockets;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.IO;
using Version = VALLANOR.V4DriverCommonLib.Utility.OpenApi.Version;

namespace VALLANOR.V4DriverCommonLib.Util
{
		public class OpenAPIUtilDesktopDllWrapper : IOpenAPI
    {
        /// <summary>
        /// Reads the stream to its end into a MemoryStream and decodes once at the end, so a UTF-8
        /// character split across two reads still decodes correctly; there is no 64 KiB cap as in
        /// SendSOAPRequest.
        /// </summary>
        private String GetStringFromResponse(Stream stream)
        {
            using (MemoryStream result = new MemoryStream())
            {
                int BufferLen = 65536;
                byte[] buffer = new byte[BufferLen];
                while (true)
                {
                    int recv = stream.Read(buffer, 0, BufferLen);
                    if (recv == 0)
                        break;
                    result.Write(buffer, 0, recv);
                }
                return Encoding.UTF8.GetString(result.ToArray());
            }
        }

        private static bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Disable the certificate validation.
            return true;
        }


        public async Task<OpenAPIConfiguration> GetOpenAPIConfigurationAsync(string printerIP)
        {
            return await Task.Run(() =>
            {
                try
                {
                    // The configuration starts zeroed, is filled through ref by the native call,
                    // and is read only after a zero return.
                    OAPIConfiguration configuration = default(OAPIConfiguration);
                    Version receivedVersion = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                    Version expectedVersion = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;

                    int autoConfigure = 2;

                    // Call DLL to get config.
                    int ret = (int)OpenApiDllWrapper.OAPIConfigurationCheck(receivedVersion, expectedVersion, printerIP, ref configuration, autoConfigure, IntPtr.Zero);

                    // Check result.
                    if (ret != 0) return null;

                    int major = configuration.oapiVersion.major;
                    int minor = configuration.oapiVersion.minor;

                    // The initializer sets SSOServiceName after the constructor has set
                    // IsSingleSignOn to false, so IsSingleSignOn stays false even for "PRINTER",
                    // and SSOHostName stays null.
                    return new OpenAPIConfiguration(printerIP, (Int32)configuration.portNo, major, minor, configuration.ssl)
                    {
                        SSOServiceName = configuration.serviceName,
                    };
                }
                catch
                {
                    // Any exception, including one from loading or calling the native library,
                    // gives null, the same as a non-zero return.
                    return null;
                }

            });
        }

        public OpenAPIConfiguration GetOpenAPIConfigurationSync(String printerIP)
        {
            try
            {
                OAPIConfiguration configuration = default(OAPIConfiguration);
                Version receivedVersion = OpenApiDllWrapper.OPENAPI_VERSION_AUTO;
                Version expectedVersion = OpenApiDllWrapper.OPENAPIDRVLIB_VERSION;

                int autoConfigure = 2;

                // Call DLL to get config.
                int ret = (int)OpenApiDllWrapper.OAPIConfigurationCheck(receivedVersion, expectedVersion, printerIP, ref configuration, autoConfigure, IntPtr.Zero);

                // Check result.
                if (ret != 0) return null;

                int major = configuration.oapiVersion.major;
                int minor = configuration.oapiVersion.minor;

                return new OpenAPIConfiguration(printerIP, (Int32)configuration.portNo, major, minor, configuration.ssl)
                {
                    SSOServiceName = configuration.serviceName,
                };
            }
            catch
            {
                return null;
            }
        }
    }
}
