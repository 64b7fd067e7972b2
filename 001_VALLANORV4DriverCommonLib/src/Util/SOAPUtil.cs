/*
 * Builds and unpacks the raw SOAP messages used with a printer's OpenAPI service.
 * CreateSOAPRequest makes the versioned XML body, and CreateSoapRequestHeader makes a matching
 * HTTP header. ParseSOAPResponse cuts the envelope out of a full reply, headers included.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;

namespace VALLANOR.V4DriverCommonLib.Util
{
    public static class SOAPUtil
    {
        public static XDocument ParseSOAPResponse(string soapResponse)
        {
            // The envelope is found only by the literal prefix "e:". The text from the first start
            // tag through the end of the first end tag is kept, which drops the HTTP header, and a
            // missing tag gives Substring invalid arguments, so it throws.
            string startTag = "<e:Envelope";
            string endTag = "</e:Envelope>";
            int start = soapResponse.IndexOf(startTag);
            int end = soapResponse.IndexOf(endTag) + endTag.Length;

            XDocument doc = XDocument.Parse(soapResponse.Substring(start, end-start));

            return doc;
        }

        public static string CreateSOAPRequest(int majorVersion, int minorVersion, string requestName, string requestItem, XElement requestParameter, XElement operatorInfo)
        {
            XNamespace soapenv = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace soapenc = "http://schemas.xmlsoap.org/soap/encoding/";
            // Both namespaces carry the version; for example, major 2 and minor 1 give the suffix
            // OpenAPI-2-1.
            XNamespace t = "http://www.printvendor.example/Header/OpenAPI-" + majorVersion.ToString() + "-" + minorVersion.ToString();
            XNamespace s = "http://www.printvendor.example/service/OpenAPI-" + majorVersion.ToString() + "-" + minorVersion.ToString();

            // XElement skips null content, so a null requestParameter or operatorInfo simply
            // leaves that element out.
            XDocument doc = new XDocument(
              new XElement(soapenv + "Envelope",
                new XAttribute(XNamespace.Xmlns + "env", soapenv.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "enc", soapenc.NamespaceName),
                new XElement(soapenv + "Header",
                  new XElement(t + "AppReqHeader",
                    new XAttribute(XNamespace.Xmlns + "mh", t.NamespaceName),
                    new XElement("ApplicationID", 0),
                    new XElement("Version",
                      new XElement("Major", majorVersion),
                      new XElement("Minor", minorVersion)),
                    new XElement("AppManagementID", 1))),
                new XElement(soapenv + "Body",
                  new XElement(s + requestName,
                    new XAttribute(XNamespace.Xmlns + "ms", s.NamespaceName),
                    new XElement("RequestItem", requestItem),
                    requestParameter,
                    operatorInfo))));
            // XDocument.ToString emits no XML declaration.
            return doc.ToString();
        }

        public static string CreateSoapRequestHeader(int majorVersion, int minorVersion, int bodyLength, string ipAddress, int port)
        {
            StringBuilder sb = new StringBuilder();
            // Example: (2, 1, 512, …) gives "POST /OpenAPI-2-1 HTTP/1.1" and "CONTENT-LENGTH:
            // 512". The SOAPACTION always names AppReqLogin, and Connection: Close lets the reader
            // stop when the server closes the socket.
            sb.Append("POST /OpenAPI-{0}-{1} HTTP/1.1\r\n");
            sb.Append("Connection: Close\r\n");
            sb.Append("CONTENT-LENGTH: {2}\r\n");
            sb.Append("CONTENT-TYPE: text/xml; charset=\"utf-8\"\r\n");
            sb.Append("SOAPACTION: \"http://www.printvendor.example/service/OpenAPI-{3}-{4}#AppReqLogin\"\r\n");
            sb.Append("Host: {5}:{6}\r\n");
            sb.Append("Cache-Control: no-cache\r\n\r\n");
            return String.Format(sb.ToString(), majorVersion, minorVersion, bodyLength, majorVersion, minorVersion, ipAddress, port);
        }
    }
}
