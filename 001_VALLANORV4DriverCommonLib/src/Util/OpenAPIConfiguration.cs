/*
 * Describes how to reach a printer's OpenAPI service and exchanges raw SOAP messages with it.
 * GetOpenAPIConfiguration fetches the printer's description XML over HTTP, reads the SSL flag,
 * port and version through the XPath constants, and returns an OpenAPIConfiguration.
 * SendSOAPRequest then connects to that port, wrapping the connection in TLS when IsSSL is set,
 * writes a request the caller has already built, and returns the reply text. The request string
 * must already hold both the HTTP header and the body, and the read loop depends on the server
 * closing the connection to finish.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Net;
using System.Net.Sockets;
using VALLANOR.V4DriverCommonLib.Utility.OpenApi;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Xml.Linq;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public class OpenAPIConfiguration
    {
        /// <summary>
        /// GetOpenAPIConfiguration fills {0} with the printer address; the path is fixed and the
        /// scheme is plain HTTP.
        /// </summary>
        public const string OPEN_API_QUERY_URL = "http://{0}/OpenAPI/DeviceDescription/";
        /// <summary>
        /// These XPath constants start with //, so each matches its element at any depth of the
        /// description document, and only the first match is read.
        /// </summary>
        public const string OPEN_API_CONFIG_SSL = "//OpenApiConfiguration/Ssl";
        public const string OPEN_API_CONFIG_PORT = "//OpenApiConfiguration/PortNo";
        public const string OPEN_API_CONFIG_VERSION_MAJOR = "//Version/Major";
        public const string OPEN_API_CONFIG_VERSION_MINOR = "//Version/Minor";

        public const string OPEN_API_CONFIG_SINGLE_SIGN_ON_SERVICE_NAME = "//SingleSignOn/SingleSignOnServiceList/Printer";
        public const string OPEN_API_CONFIG_SINGLE_SIGN_ON_HOST_NAME = "//SingleSignOn/HostName";

        public string PrinterIP { get; set; }
        public int Port { get; set; }
        public int VersionMajor { get; set; }
        public int VersionMinor { get; set; }
        public bool IsSSL { get; set; }
        public string SSOServiceName { get; set; }
        public string SSOHostName { get; set; }
        /// <summary>
        /// This is true only when the seven-argument constructor gets the service name "PRINTER";
        /// the other constructors leave it false.
        /// </summary>
        public bool IsSingleSignOn { get; set; }

        public OpenAPIConfiguration()
        {
        }

        public OpenAPIConfiguration(string printerIp, int port)
        {
            this.PrinterIP = printerIp;
            this.Port = port;
        }

        public OpenAPIConfiguration(string printerIp, int port, int major, int minor, bool ssl)
        {
            this.PrinterIP = printerIp;
            this.Port = port;
            this.VersionMajor = major;
            this.VersionMinor = minor;
            this.IsSSL = ssl;
            this.IsSingleSignOn = false;
        }
        public OpenAPIConfiguration(string printerIp, int port, int major, int minor, bool ssl, string sSsoHostName, string sSsoServiceName)
        {
            this.PrinterIP = printerIp;
            this.Port = port;
            this.VersionMajor = major;
            this.VersionMinor = minor;
            this.IsSSL = ssl;
            this.SSOServiceName = sSsoServiceName;
            this.SSOHostName = sSsoHostName;
            // The comparison is exact and case-sensitive: "PRINTER" gives true, while "Printer" or
            // null gives false.
            this.IsSingleSignOn = sSsoServiceName == "PRINTER" ? true : false;
        }
    }

    public static class OpenAPIUtilDesktop
    {
        /// <summary>
        /// Send SOAP request (HTTP header + Request message).
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="isSSL"></param>
        /// <param name="soapQuery"></param>
        /// <returns></returns>
        public static String SendSOAPRequest(string ipAddress, int port, bool isSSL, string soapQuery)
        {
            // The constructor connects at once, so an unreachable address or a closed port throws
            // here, before anything is sent.
            TcpClient client = new TcpClient(ipAddress, port);
            Stream stream = null;
            if (isSSL)
            {
                SslStream ssl = new SslStream(client.GetStream(), false, new RemoteCertificateValidationCallback(CertificateValidationCallback));
                // The printer address is used as the target host name for the TLS handshake.
                ssl.AuthenticateAsClient(ipAddress);
                stream = ssl;
            }
            else
            {
                stream = client.GetStream();
            }

            // The query is sent as UTF-8, so the CONTENT-LENGTH in its header must count UTF-8
            // bytes, not characters.
            byte[] sendBytes = Encoding.UTF8.GetBytes(soapQuery);
            stream.Write(sendBytes, 0, sendBytes.Length);

            // Reads fill one fixed 64 KiB buffer, and the loop ends when Read returns 0 or the
            // buffer is full, so a longer reply is cut at 65536 bytes. Example: reads of 40000 and
            // 10000 bytes followed by 0 leave offset at 50000 and remain at 15536.
            int remain = 65536;
            int offset = 0;
            byte[] recvBuffer = new Byte[65536];
            do
            {
                int recv = stream.Read(recvBuffer, offset, remain);

                if (recv == 0)
                    break;

                offset += recv;
                remain -= recv;
            } while (remain > 0);
            // Only the bytes actually received are decoded; the string still holds the HTTP status
            // line and headers, which SOAPUtil.ParseSOAPResponse strips.
            String recvString = Encoding.UTF8.GetString(recvBuffer, 0, offset);

            recvBuffer = null;

            return recvString;
        }

        private static bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Disable the certificate validation.
            return true;
        }

        /// <summary>
        /// Get OpenAPI Configuration from the printer.
        /// </summary>
        /// <param name="printerIP">Printer IP Address</param>
        /// <returns>OpenAPIConfiguration Object. If fail to get configuration, return null.</returns>
        public static OpenAPIConfiguration GetOpenAPIConfiguration(String printerIP)
        {
            XmlDocument openApiConfiguration = new System.Xml.XmlDocument();
            openApiConfiguration.XmlResolver = null;
            try
            {
                // A malformed address surfaces as UriFormatException and a failed HTTP request as
                // WebException, both handled below.
                openApiConfiguration.Load(String.Format(OpenAPIConfiguration.OPEN_API_QUERY_URL, printerIP));
                // The loaded XML is parsed again as an XDocument so that XPathSelectElement can be
                // used with the constants.
                System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Parse(openApiConfiguration.InnerXml);

                // Only the exact text "true" turns SSL on; "True" or "1" leaves it off.
                bool ssl = doc.XPathSelectElement(OpenAPIConfiguration.OPEN_API_CONFIG_SSL).Value == "true";
                int port;
                // The TryParse results are ignored, so a non-numeric port or version becomes 0.
                int.TryParse(doc.XPathSelectElement(OpenAPIConfiguration.OPEN_API_CONFIG_PORT).Value, out port);
                int major;
                int.TryParse(doc.XPathSelectElement(OpenAPIConfiguration.OPEN_API_CONFIG_VERSION_MAJOR).Value, out major);
                int minor;
                int.TryParse(doc.XPathSelectElement(OpenAPIConfiguration.OPEN_API_CONFIG_VERSION_MINOR).Value, out minor);

                // The five-argument constructor sets IsSingleSignOn to false, and no single
                // sign-on element is read here.
                return new OpenAPIConfiguration(printerIP, port, major, minor, ssl);
            }
            catch (UriFormatException)
            {
                // Only these two exception types become null; other exceptions, such as an XML
                // parse error, reach the caller.
                return null;
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
