/*
 * Logs in to a printer's OpenAPI SOAP service over raw HTTP, caches the returned authentication
 * key, fetches middle-server control definitions, and logs out. Each request builds an XML body
 * from an XDocument whose text holds string.Format placeholders. It fills those placeholders with
 * version numbers and credentials, prefixes a hand-built HTTP header whose content length is
 * computed from the filled body, and sends the result through OpenAPIUtilDesktop.SendSOAPRequest.
 * Replies are cut to the text between the e:Envelope tags and then parsed. Send and parse failures
 * in the login and settings calls are stored as an error id and description rather than thrown.
 * Every login method shares the one cached key until Logout clears it, and OpenAPIConfig must be
 * set before any request is sent.
 */
namespace VALLANOR.V4DriverCommonLib.Util
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.Text;
    using System.Xml.Linq;
    using System.Xml.XPath;

    /// <summary>
    /// Holds one session's state: the printer and OpenAPI settings used to build requests, the
    /// user's credentials, the controls for an enhanced-server login, the cached key and the last
    /// error. A login method returns an empty string when no key was obtained, and the reason is
    /// then in GetErrorId and GetErrorDescription.
    /// </summary>
    public class AuthenticatorDesktop : IAuthenticator
    {
        #region Constants

        private const string ERR_AUTH_ILLEGAL_ACCOUNT = "AuthIllegalAccount";
        private const string ERR_AUTH_ILLEGAL_PASSWORD = "AuthIllegalPassword";
        private const string ERR_AUTH_NOT_FOUND_TRACK = "AuthNotFoundTrack";
        private const string ERR_AUTH_ILLEGAL_PASSWORD_TRACK = "AuthIllegalPasswordTrack";

        #endregion

        #region Private Members

        private PrinterConfiguration _printerConfig;
        private OpenAPIConfiguration _openAPIConfig;
        private UserCredential _userInfo;

        #endregion

        #region Properties

        /// <summary>
        /// Controls whose values go into the CustomSetting of an enhanced-server login, read only
        /// when the user is not Public. Every constructor sets it to an empty list, and
        /// LoginEnhancedServer replaces it with the caller's list reference.
        /// </summary>
        private List<EnhancedServerControl> ControlList { get; set; }

        /// <summary>
        /// Last error id: the reply's ErrorDetails text, or "Failed" when the reply could not be
        /// parsed or had no ErrorDetails element.
        /// </summary>
        private string _errorId { get; set; }
        public string GetErrorId()
        {
            return _errorId;
        }

        /// <summary>
        /// Last error description: the reply's ErrorDescription text, or the same "Failed" as the
        /// id. Only GetAuthKey sets it, while GetMiddleServerSetting updates the id alone.
        /// </summary>
        private string _errorDescription { get; set; }
        public string GetErrorDescription()
        {
            return _errorDescription;
        }

        /// <summary>
        /// Its AuthenticationMode picks which login request is sent, and its EnableAccountTrack
        /// decides whether track elements are sent. It must be non-null before GetAuthKey runs,
        /// because the default and OpenAPI-only constructors leave it null until Login assigns one.
        /// </summary>
        public PrinterConfiguration PrinterConfig
        {
            get { return _printerConfig; }
            set { _printerConfig = value; }
        }

        /// <summary>
        /// Supplies the printer address, port and SSL flag, plus the major and minor OpenAPI
        /// version written into every request's URL, SOAPACTION, namespaces and Version element.
        /// Every request builder and send dereferences it, so it must be set first.
        /// </summary>
        public OpenAPIConfiguration OpenAPIConfig
        {
            get { return _openAPIConfig; }
            set { _openAPIConfig = value; }
        }

        /// <summary>
        /// Credentials formatted into the MFP login: username, password, track name and password,
        /// server index and user type. A Public user type sends empty UserName and Password
        /// elements instead.
        /// </summary>
        public UserCredential UserInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        #endregion

        #region Construct and Destory

        /// <summary>
        /// Leaves PrinterConfig and OpenAPIConfig null, so OpenAPIConfig must be assigned before
        /// any call, and PrinterConfig before any login other than Login.
        /// </summary>
        public AuthenticatorDesktop()
        {
            this.UserInfo = new UserCredential();
            this.ControlList = new List<EnhancedServerControl>();
        }

        /// <summary>
        /// Leaves UserInfo and PrinterConfig null. Login fills both, whereas the other login
        /// methods need them assigned first.
        /// </summary>
        public AuthenticatorDesktop(OpenAPIConfiguration openAPIConfig)
        {
            this.OpenAPIConfig = openAPIConfig;
            this.ControlList = new List<EnhancedServerControl>();
        }

        /// <summary>
        /// Sets everything a login needs, storing the given references as they are.
        /// </summary>
        public AuthenticatorDesktop(PrinterConfiguration printerConfig, OpenAPIConfiguration openAPIConfig, UserCredential userInfo)
        {
            this.PrinterConfig = printerConfig;
            this.OpenAPIConfig = openAPIConfig;
            this.UserInfo = userInfo;
            this.ControlList = new List<EnhancedServerControl>();
        }

        #endregion

        #region Class Method

        /// <summary>
        /// Cached authentication key, where empty means no session. GetAuthKey returns it unchanged
        /// once set, so settings changed afterwards have no effect until Logout clears it.
        /// </summary>
        private string _authKey = string.Empty;
        /// <summary>
        /// Anonymous login: replaces UserInfo with an empty-credential Public user and
        /// PrinterConfig with one in Disable mode, so GetAuthKey builds the MFP login with empty
        /// UserName and Password elements. Both objects stay replaced after the call. A key cached
        /// by an earlier login is returned without sending any request.
        /// </summary>
        public string Login()
        {
            this.UserInfo = new UserCredential(string.Empty, string.Empty, "0", string.Empty, string.Empty, UserTypeEnum.Public);
            this.PrinterConfig = new PrinterConfiguration(UserAuthenticationMode.Disable, true, false);
            return this.GetAuthKey();
        }

        /// <summary>
        /// Logs in with whatever PrinterConfig and UserInfo are set. The request type still comes
        /// from PrinterConfig.AuthenticationMode, so an ON_Enhanced_Server mode sends the
        /// enhanced-server login here too.
        /// </summary>
        public string LoginMFPExternalServer()
        {
            return this.GetAuthKey();
        }

        /// <summary>
        /// Stores the controls and then logs in. The controls reach the request only when
        /// PrinterConfig.AuthenticationMode is ON_Enhanced_Server and the user is not Public, and
        /// they are ignored when a key is already cached.
        /// </summary>
        public string LoginEnhancedServer(List<EnhancedServerControl> controlList)
        {
            this.ControlList = controlList;
            return this.GetAuthKey();
        }

        /// <summary>
        /// Returns the cached key or performs one login round trip. Request building runs outside
        /// the try block, so a null PrinterConfig, OpenAPIConfig or UserInfo throws to the caller.
        /// Failures in sending, slicing or parsing, or a missing AuthKey element, all end in the
        /// catch, and the method then returns the still-empty key.
        /// </summary>
        private string GetAuthKey()
        {
            if (!string.IsNullOrEmpty(_authKey))
            {
                return _authKey;
            }

            string requestStr = string.Empty;
            // Disable, and any mode other than ON_Enhanced_Server, both send the
            // MFP/external-server login.
            switch (this.PrinterConfig.AuthenticationMode)
            {
                case UserAuthenticationMode.Disable:
                    requestStr = this.CreateMFPExternalServerLoginSoapRequest();
                    break;
                case UserAuthenticationMode.ON_Enhanced_Server:
                    requestStr = this.CreateEnhancedServerLoginSoapRequest();
                    break;
                default:
                    requestStr = this.CreateMFPExternalServerLoginSoapRequest();
                    break;
            }

            // The reply is located by these literal tags, so its envelope must use the e prefix. A
            // reply using another prefix leaves IndexOf at -1, Substring throws, and the error
            // becomes "Failed".
            string headFlag = "<e:Envelope";
            string tailFlag = "</e:Envelope>";

            // Starts as an empty document so that, when the reply cannot be parsed, the error
            // lookups in the catch find no element and fall through to "Failed".
            var xml = new XDocument();

            try
            {
                // The returned text is searched for the envelope tags below, and anything around
                // them is ignored.
                var result = OpenAPIUtilDesktop.SendSOAPRequest(this.OpenAPIConfig.PrinterIP,
                                                 this.OpenAPIConfig.Port,
                                                 this.OpenAPIConfig.IsSSL,
                                                 requestStr);

                // Cuts from the start of the opening tag to the end of the closing tag. Example:
                // an opening tag at 120 and a closing tag at 900 give a tail of 900 + 13 = 913 and
                // a 793-character substring. A missing closing tag gives a tail of -1 + 13 = 12,
                // so the length usually goes negative and Substring throws into the catch.
                int headPosition = result.IndexOf(headFlag);
                int tailPosition = result.IndexOf(tailFlag) + tailFlag.Length;
                xml = XDocument.Parse(result.Substring(headPosition, tailPosition - headPosition));
                // XPath //AuthKey takes the first AuthKey element in no namespace anywhere in the
                // reply. If there is none, .Value throws on null and the error path runs.
                _authKey = xml.XPathSelectElement("//AuthKey").Value;
            }
            catch (Exception)
            {
                // Reads the reply's error elements when the reply parsed. If it never parsed, or
                // either element is missing, the null .Value throws and both fields end up
                // "Failed", even if ErrorDetails alone was found.
                try
                {
                    _errorId = xml.XPathSelectElement("//ErrorDetails").Value;
                    _errorDescription = xml.XPathSelectElement("//ErrorDescription").Value;
                }
                catch (Exception)
                {
                    _errorId = "Failed";
                    _errorDescription = _errorId;
                }
            }

            // Empty on failure; otherwise the new key, which later calls return from the cache.
            return _authKey;
        }

        /// <summary>
        /// Asks the printer for its middle-server settings and turns every Control element in the
        /// reply into control objects through EnhancedServerControlGenerator. It sends no auth key
        /// and leaves the cached key untouched. On any send, slice, parse or generation failure it
        /// returns an empty list and sets only the error id.
        /// </summary>
        public List<EnhancedServerControl> GetMiddleServerSetting()
        {
            var requestStr = this.CreateMiddleServerSettingSoapRequest();
            string headFlag = "<e:Envelope";
            string tailFlag = "</e:Envelope>";
            var xml = new XDocument();
            var controlItems = new List<EnhancedServerControl>();

            try
            {
                var result = OpenAPIUtilDesktop.SendSOAPRequest(this.OpenAPIConfig.PrinterIP,
                                                 this.OpenAPIConfig.Port,
                                                 this.OpenAPIConfig.IsSSL,
                                                 requestStr);
                int headPosition = result.IndexOf(headFlag);
                int tailPosition = result.IndexOf(tailFlag) + tailFlag.Length;
                xml = XDocument.Parse(result.Substring(headPosition, tailPosition - headPosition));
                // XPathSelectElements("//Control") yields every Control element in no namespace.
                // The result replaces the empty default list only if generation succeeds.
                controlItems = EnhancedServerControlGenerator.GenerateEnhancedServerControls(xml.XPathSelectElements("//Control"));
            }
            catch
            {
                try
                {
                    _errorId = xml.XPathSelectElement("//ErrorDetails").Value;
                }
                catch
                {
                    _errorId = "Failed";
                }
            }

            return controlItems;
        }

        /// <summary>
        /// Sends the logout for the cached key and then clears the key, so the next login sends a
        /// new request. The reply is not read. If the send throws, the exception reaches the caller
        /// and the key stays cached. With no cached key, the request carries an empty AuthKey.
        /// </summary>
        public void Logout()
        {
            var requestStr = this.CreateLogoutSoapRequest(_authKey);
            OpenAPIUtilDesktop.SendSOAPRequest(this.OpenAPIConfig.PrinterIP,
                                                 this.OpenAPIConfig.Port,
                                                 this.OpenAPIConfig.IsSSL,
                                                 requestStr);
            _authKey = string.Empty;
        }

        /// <summary>
        /// MFP or External Server POST Request create log in
        /// </summary>
        private string CreateMFPExternalServerLoginSoapRequest()
        {
            // The template holds {6}–{11} placeholders for credentials. For Disable mode or a
            // Public user, the UserName and Password elements are swapped for empty ones before
            // formatting, so arguments 6 and 7 are never inserted. The swap matches the exact text
            // XDocument.ToString writes for those elements, so renaming them or adding attributes
            // in the body builder would stop it matching.
            var builder = new StringBuilder(this.CreateRequestSoapBody(SoapRequestType.MFPLogin));
            if (this.PrinterConfig.AuthenticationMode == UserAuthenticationMode.Disable
                    || this.UserInfo.UserType == UserTypeEnum.Public)
            {
                builder.Replace("<UserName>{6}</UserName>", "<UserName/>");
                builder.Replace("<Password>{7}</Password>", "<Password/>");
            }

            if (!this.PrinterConfig.EnableAccountTrack)
            {
                builder.Replace("<TrackName>{8}</TrackName>", "<TrackName/>");
                builder.Replace("<TrackPassword>{9}</TrackPassword>", "<TrackPassword/>");
            }

            // Arguments 0–5 fill, in pairs, the header namespace version, the Version Major/Minor
            // elements and the service namespace version. Arguments 6–9 are XML-escaped, so
            // characters such as < or & in a password cannot break the document; 10 is the server
            // index and 11 the user type name. Braces inside arguments are copied as they are,
            // since string.Format parses only the template.
            var bodyStr = string.Format(builder.ToString(),
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        SecurityElement.Escape(this.UserInfo.Username), SecurityElement.Escape(this.UserInfo.Password), SecurityElement.Escape(this.UserInfo.AccountTrackName), SecurityElement.Escape(this.UserInfo.AccountTrackPassword), this.UserInfo.ServerIndex, this.UserInfo.UserType.ToString());

            // The header's CONTENT-LENGTH is the UTF-8 byte count of the formatted body.
            return CreateSoapHeader("AppReqLogin", Encoding.UTF8.GetByteCount(bodyStr)) + bodyStr;
        }

        /// <summary>
        /// Enhanced Server POST Request create log in
        /// </summary>
        private string CreateEnhancedServerLoginSoapRequest()
        {
            // The enhanced-server body has no placeholders beyond the version pairs 0–5. Control
            // values were embedded when the body was built, with their braces doubled so this
            // Format call restores them.
            var builder = new StringBuilder(this.CreateRequestSoapBody(SoapRequestType.EnhancedServerLogin));
            string bodyStr = string.Format(builder.ToString(),
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor);

            return CreateSoapHeader("AppReqLogin", Encoding.UTF8.GetByteCount(bodyStr)) + bodyStr;
        }

        /// <summary>
        /// Builds the printer encryption-setting request. Building its body calls GetAuthKey, so if
        /// no key is cached this first performs a login round trip. Below major version 4 the body
        /// carries that key and the older request name; from version 4 it carries the formatted
        /// user type and password instead.
        /// </summary>
        private string CreateEncryptionPassphraseSoapRequest()
        {
            var builder = new StringBuilder(this.CreateRequestSoapBody(SoapRequestType.EncryptionPassphrase));
            string bodyStr = string.Format(builder.ToString(),
                                           this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                           this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                           this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                           SecurityElement.Escape(this.UserInfo.Username), SecurityElement.Escape(this.UserInfo.Password), SecurityElement.Escape(this.UserInfo.AccountTrackName), SecurityElement.Escape(this.UserInfo.AccountTrackPassword), this.UserInfo.ServerIndex, this.UserInfo.UserType.ToString());
            // Must name the same operation that CreateEncryptionPassphraseSoapRequestBody chooses
            // for the body element, because the SOAPACTION header and the body are built
            // separately.
            string requestType = "AppReqGetPrinterEncryptionSettingForDriver";
            if (this.OpenAPIConfig.VersionMajor < 4)
            {
                requestType = "AppReqGetPrinterEncryptionSetting";
            }
            return CreateSoapHeader(requestType, Encoding.UTF8.GetByteCount(bodyStr)) + bodyStr;
        }

        private string CreateMiddleServerSettingSoapRequest()
        {
            var builder = new StringBuilder(this.CreateRequestSoapBody(SoapRequestType.MiddleServerSetting));
            // Argument 6 fills the Language placeholder with "Ja".
            string bodyStr = string.Format(builder.ToString(),
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                           "Ja");

            // Uses the string length as content length, which equals the UTF-8 byte count here
            // because the template, the version numbers and the language text are all ASCII.
            return CreateSoapHeader("AppReqGetMiddleServerSetting", bodyStr.Length) + bodyStr;
        }

        /// <summary>
        /// Socket POST Request create log out
        /// </summary>
        private string CreateLogoutSoapRequest(string authKey)
        {
            var builder = new StringBuilder(this.CreateRequestSoapBody(SoapRequestType.Logout));
            // The key passed by Logout fills placeholder {6}, the AuthKey element.
            var bodyStr = string.Format(builder.ToString(),
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        this.OpenAPIConfig.VersionMajor, this.OpenAPIConfig.VersionMinor,
                                        authKey);

            return CreateSoapHeader("AppReqLogout", bodyStr.Length) + bodyStr;
        }

        /// <summary>
        /// Fills the header template: 0 and 1 give the URL path version, 2 the content length, 3
        /// and 4 the SOAPACTION version, 5 the operation name after #, and 6 and 7 the Host value.
        /// Example: version 4 and 1, length 512 and AppReqLogin give "POST /OpenAPI-4-1 HTTP/1.1",
        /// "CONTENT-LENGTH: 512" and a SOAPACTION ending in OpenAPI-4-1#AppReqLogin.
        /// </summary>
        private string CreateSoapHeader(string requestType, int contentLength)
        {
            var builder = new StringBuilder(this.CreateSoapRequestHeader());

            return string.Format(builder.ToString(),
                                    this.OpenAPIConfig.VersionMajor,
                                    this.OpenAPIConfig.VersionMinor,
                                    contentLength,
                                    this.OpenAPIConfig.VersionMajor,
                                    this.OpenAPIConfig.VersionMinor,
                                    requestType,
                                    this.OpenAPIConfig.PrinterIP,
                                    this.OpenAPIConfig.Port);
        }

        /// <summary>
        /// Raw HTTP/1.1 header lines, each ending in CRLF, with a blank line after the last so the
        /// body can be appended directly. Connection: Close asks the server to close the connection
        /// after replying.
        /// </summary>
        private string CreateSoapRequestHeader()
        {
            var builder = new StringBuilder();
            builder.Append("POST /OpenAPI-{0}-{1} HTTP/1.1\r\n");
            builder.Append("Connection: Close\r\n");
            builder.Append("CONTENT-LENGTH: {2}\r\n");
            builder.Append("CONTENT-TYPE: text/xml; charset=\"utf-8\"\r\n");
            builder.Append("SOAPACTION: \"http://www.printer-vendor.example/service/OpenAPI-{3}-{4}#{5}\"\r\n");
            builder.Append("Host: {6}:{7}\r\n");
            builder.Append("Cache-Control: no-cache\r\n\r\n");

            return builder.ToString();
        }

        /// <summary>
        /// Returns the body template as XML text for a request type. The namespace URIs carry
        /// {0}-{1} and {4}-{5} placeholders that survive serialization inside xmlns attributes.
        /// Every caller must therefore run string.Format with at least six version arguments, and
        /// any literal brace in a body must be doubled. MFPLogin and ExternalServerLogin share one
        /// body, and an unknown type gives an empty string.
        /// </summary>
        private string CreateRequestSoapBody(SoapRequestType requestType)
        {
            XNamespace nsSoapEnvelope = @"http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace nsSoapEncoding = @"http://schemas.xmlsoap.org/soap/encoding/";
            XNamespace nsOpenAPIHeader = @"http://www.printer-vendor.example/Header/OpenAPI-{0}-{1}";
            XNamespace nsOpenAPIService = @"http://www.printer-vendor.example/service/OpenAPI-{4}-{5}";
            switch (requestType)
            {
                case SoapRequestType.MFPLogin:
                case SoapRequestType.ExternalServerLogin:
                    return this.CreateLoginMFPExternalServerSoapRequestBody(nsSoapEnvelope, nsSoapEncoding, nsOpenAPIHeader, nsOpenAPIService);
                case SoapRequestType.EnhancedServerLogin:
                    return this.CreateLoginEnhancedServerSoapRequestBody(nsSoapEnvelope, nsSoapEncoding, nsOpenAPIHeader, nsOpenAPIService);
                case SoapRequestType.EncryptionPassphrase:
                    // GetAuthKey is evaluated for every encryption-passphrase body, even when
                    // version 4 or later does not use the key.
                    return this.CreateEncryptionPassphraseSoapRequestBody(nsSoapEnvelope, nsSoapEncoding, nsOpenAPIHeader, nsOpenAPIService, this.GetAuthKey());
                case SoapRequestType.MiddleServerSetting:
                    return this.CreateMiddleServerSoapRequestBody(nsSoapEnvelope, nsSoapEncoding, nsOpenAPIHeader, nsOpenAPIService);
                case SoapRequestType.Logout:
                    return this.CreateLogoutSoapRequestBody(nsSoapEnvelope, nsSoapEncoding, nsOpenAPIHeader, nsOpenAPIService);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the AppReqLogin envelope with OperatorInfo placeholders in the order UserType,
        /// UserName, Password, TrackName, TrackPassword, ServerIndex, followed by a TimeOut of 10.
        /// The env, enc, mh and ms prefixes come from the xmlns attributes on each namespaced
        /// element. Children created with plain names are in no namespace, which the Element
        /// lookups below rely on.
        /// </summary>
        private string CreateLoginMFPExternalServerSoapRequestBody(XNamespace nsSoapEnvelope, XNamespace nsSoapEncoding, XNamespace nsOpenAPIHeader, XNamespace nsOpenAPIService)
        {
            // Captured inside the constructor expression so OperatorInfo can be edited after the
            // tree is built.
            XElement elementOperatorInfo = null;
            XDocument requestDoc = new XDocument(
                                 new XElement(nsSoapEnvelope + "Envelope",
                                              new XAttribute(XNamespace.Xmlns + "env", nsSoapEnvelope.NamespaceName),
                                              new XAttribute(XNamespace.Xmlns + "enc", nsSoapEncoding.NamespaceName),
                                              new XElement(nsSoapEnvelope + "Header",
                                                           new XElement(nsOpenAPIHeader + "AppReqHeader",
                                                                        new XAttribute(XNamespace.Xmlns + "mh", nsOpenAPIHeader.NamespaceName),
                                                                        new XElement("ApplicationID", 0),
                                                                        new XElement("Version",
                                                                                     new XElement("Major", "{2}"),
                                                                                     new XElement("Minor", "{3}")),
                                                                        new XElement("AppManagementID", 1))),
                                              new XElement(nsSoapEnvelope + "Body",
                                                           new XElement(nsOpenAPIService + "AppReqLogin",
                                                                        new XAttribute(XNamespace.Xmlns + "ms", nsOpenAPIService.NamespaceName),
                                                                        elementOperatorInfo = new XElement("OperatorInfo",
                                                                                     new XElement("UserType", "{11}"),
                                                                                     new XElement("UserName", "{6}"),
                                                                                     new XElement("Password", "{7}"),
                                                                                     new XElement("TrackName", "{8}"),
                                                                                     new XElement("TrackPassword", "{9}"),
                                                                                     new XElement("ServerIndex", "{10}")),
                                                                        new XElement("TimeOut", 10)))));
            // Without account tracking, the TrackName and TrackPassword elements are removed from
            // the tree, so they are absent from the template and their format arguments go unused.
            if (elementOperatorInfo != null && !this.PrinterConfig.EnableAccountTrack)
            {
                var trackNameElement = elementOperatorInfo.Element("TrackName");
                if (trackNameElement != null)
                {
                    trackNameElement.Remove();
                }

                var trackPasswordElement = elementOperatorInfo.Element("TrackPassword");
                if (trackPasswordElement != null)
                {
                    trackPasswordElement.Remove();
                }
            }

            return requestDoc.ToString();
        }

        /// <summary>
        /// Builds the enhanced-server AppReqLogin. A Public user keeps the fixed OperatorInfo
        /// (Public, empty name and password, server index 1) and loses CustomSetting. Any other
        /// user loses OperatorInfo and instead sends a CustomSetting with Id AUTHBYERIE whose
        /// ValueListList lists each control's values.
        /// </summary>
        private string CreateLoginEnhancedServerSoapRequestBody(XNamespace nsSoapEnvelope, XNamespace nsSoapEncoding, XNamespace nsOpenAPIHeader, XNamespace nsOpenAPIService)
        {
            // Holds the AppReqLogin element itself, despite its name; OperatorInfo and
            // CustomSetting are its children.
            XElement elementOperatorInfo = null;
            XElement elementValueListList = null;
            XDocument requestDoc = new XDocument(
                                 new XElement(nsSoapEnvelope + "Envelope",
                                              new XAttribute(XNamespace.Xmlns + "env", nsSoapEnvelope.NamespaceName),
                                              new XAttribute(XNamespace.Xmlns + "enc", nsSoapEncoding.NamespaceName),
                                              new XElement(nsSoapEnvelope + "Header",
                                                           new XElement(nsOpenAPIHeader + "AppReqHeader",
                                                                        new XAttribute(XNamespace.Xmlns + "mh", nsOpenAPIHeader.NamespaceName),
                                                                        new XElement("ApplicationID", 0),
                                                                        new XElement("Version",
                                                                                     new XElement("Major", "{2}"),
                                                                                     new XElement("Minor", "{3}")),
                                                                        new XElement("AppManagementID", 1))),
                                              new XElement(nsSoapEnvelope + "Body",
                                                            elementOperatorInfo = new XElement(nsOpenAPIService + "AppReqLogin",
                                                                        new XAttribute(XNamespace.Xmlns + "ms", nsOpenAPIService.NamespaceName),
                                                                        new XElement("TimeOut", 10),
                                                                        new XElement("Language", "En"),
                                                                        new XElement("OperatorInfo",
                                                                            new XElement("UserType", "Public"),
                                                                            new XElement("UserName", string.Empty),
                                                                            new XElement("Password", string.Empty),
                                                                            new XElement("ServerIndex", 1)),
                                                                        new XElement("CustomSetting",
                                                                            new XElement("Id", "AUTHBYERIE"),
                                                                            elementValueListList = new XElement("ValueListList"))))));
            if (elementOperatorInfo != null)
            {
                if (this.UserInfo.UserType == UserTypeEnum.Public)
                {
                    var customSettingElement = elementOperatorInfo.Element("CustomSetting");
                    if (customSettingElement != null)
                    {
                        customSettingElement.Remove();
                    }
                }
                else
                {
                    var operatorElement = elementOperatorInfo.Element("OperatorInfo");
                    if (operatorElement != null)
                    {
                        operatorElement.Remove();
                    }

                    if (elementValueListList != null)
                    {
                        // The outer ArraySize goes first and equals the number of controls in
                        // ControlList.
                        var arraySizeElement = new XElement("ArraySize", this.ControlList.Count);
                        elementValueListList.AddFirst(arraySizeElement);

                        // Each control becomes a ValueList holding its Id, an ArraySize of 1 and
                        // the value element from the switch, added in that order after the switch.
                        foreach (var controlItem in this.ControlList)
                        {
                            var valueElement = new XElement("ValueList");
                            var idElement = new XElement("Id", controlItem.Id);
                            var arraySize = new XElement("ArraySize", 1);
                            XElement valueListElement = null;
                            // Each case casts with as, so a control's Type must match its class.
                            // Otherwise the null cast throws here, inside request building and
                            // before GetAuthKey's try block.
                            switch (controlItem.Type)
                            {
                                case ControlType.String:
                                    var tempControlItemString = controlItem as EnhancedServerStringControl;
                                    valueListElement = new XElement("Value", tempControlItemString.Value);
                                    break;
                                case ControlType.Numeric:
                                    var tempControlItemNumeric = controlItem as EnhancedServerNumericControl;
                                    valueListElement = new XElement("Value", tempControlItemNumeric.Value);
                                    break;
                                case ControlType.Toggle:
                                    var tempControlItemToggle = controlItem as EnhancedServerToggleControl;
                                    valueListElement = new XElement("Value", tempControlItemToggle.Value);
                                    break;
                                case ControlType.DateTime:
                                    var tempControlItemDatetime = controlItem as EnhancedServerDateTimeControl;
                                    // A date-time value is sent as nested Year, Month, Day, Hour
                                    // and Minute elements, plus a TimeZone with its own Hour and
                                    // Minute.
                                    valueListElement = new XElement("Value",
                                                                    new XElement("Year", tempControlItemDatetime.Year),
                                                                    new XElement("Month", tempControlItemDatetime.Month),
                                                                    new XElement("Day", tempControlItemDatetime.Day),
                                                                    new XElement("Hour", tempControlItemDatetime.Hour),
                                                                    new XElement("Minute", tempControlItemDatetime.Minute),
                                                                    new XElement("TimeZone",
                                                                                 new XElement("Hour", tempControlItemDatetime.TimeZoneHour),
                                                                                 new XElement("Minute", tempControlItemDatetime.TimeZoneMinute)));
                                    break;
                                case ControlType.Text:
                                    var tempControlItemText = controlItem as EnhancedServerTextControl;
                                    valueListElement = new XElement("Value", tempControlItemText.Value);
                                    break;
                                case ControlType.StaticSelection:
                                    var tempControlItemStaticSelection = controlItem as EnhancedServerStaticSelectionControl;
                                    // With no selection, the Value element is sent empty.
                                    if (tempControlItemStaticSelection.Value != null)
                                    {
                                        valueListElement = new XElement("Value", tempControlItemStaticSelection.Value.Id);
                                    }
                                    else
                                    {
                                        valueListElement = new XElement("Value");
                                    }

                                    break;
                                case ControlType.StaticMultipleSelection:
                                    var tempControlItemStaticMultipleSelection = controlItem as EnhancedServerStaticMultipleSelectionControl;
                                    // Multiple selections send a nested ValueList whose ArraySize
                                    // is the number of chosen items, followed by one Value per
                                    // item Id. An empty list gives ArraySize 0 and no Value
                                    // elements.
                                    valueListElement = new XElement("ValueList", new XElement("ArraySize", tempControlItemStaticMultipleSelection.ValueList.Count));
                                    foreach (var valueItem in tempControlItemStaticMultipleSelection.ValueList)
                                    {
                                        valueListElement.Add(new XElement("Value", valueItem.Id));
                                    }

                                    break;
                                case ControlType.StringSelection:
                                    var tempControlItemStringSelection = controlItem as EnhancedServerStringSelectionControl;
                                    valueListElement = new XElement("Value", tempControlItemStringSelection.Value);
                                    break;
                                case ControlType.SearchString:
                                    var tempControlItemSearchString = controlItem as EnhancedServerSearchStringControl;
                                    valueListElement = new XElement("Value", tempControlItemSearchString.Value);
                                    break;
                                default:
                                    // Unknown types are sent only if the object is a string
                                    // control; anything else is skipped by continue, leaving no
                                    // ValueList for it.
                                    var tempControlItemDefault = controlItem as EnhancedServerStringControl;
                                    if (tempControlItemDefault != null)
                                    {
                                        valueListElement = new XElement("Value", tempControlItemDefault.Value);
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    break;
                            }

                            valueElement.AddFirst(idElement);
                            valueElement.Add(arraySize);
                            valueElement.Add(valueListElement);
                            elementValueListList.Add(valueElement);
                        }

                        // Doubles every brace in the control text so the later string.Format call
                        // restores it. Example: a value "a{b}" is stored as "a{{b}}" and comes out
                        // of Format as "a{b}". Without this, a value such as "{0}" would be
                        // replaced by the major version, and an unmatched brace would make Format
                        // throw. ToList collects the nodes before any of them is changed.
                        foreach (var textNode in elementValueListList.DescendantNodes().OfType<XText>().ToList())
                        {
                            textNode.Value = textNode.Value.Replace("{", "{{").Replace("}", "}}");
                        }
                    }
                }
            }

            return requestDoc.ToString();
        }

        /// <summary>
        /// Builds the encryption-setting body. For major version 4 and later, OperatorInfo holds
        /// the {11} user type and {7} password placeholders; below 4 it holds the auth key
        /// directly. The header uses AppManagementID 2 and the body a TimeOut of 10000, unlike the
        /// other requests.
        /// </summary>
        private string CreateEncryptionPassphraseSoapRequestBody(XNamespace nsSoapEnvelope, XNamespace nsSoapEncoding, XNamespace nsOpenAPIHeader, XNamespace nsOpenAPIService, string authKey)
        {
            XElement elementOperatorInfo = new XElement("OperatorInfo",
                                                     new XElement("UserType", "{11}"),
                                                     new XElement("Password", "{7}"));

            if (this.OpenAPIConfig.VersionMajor < 4)
            {
                elementOperatorInfo = new XElement("OperatorInfo",
                                                     new XElement("AuthKey", authKey));
            }
            string requestType = "AppReqGetPrinterEncryptionSettingForDriver";
            if (this.OpenAPIConfig.VersionMajor < 4)
            {
                requestType = "AppReqGetPrinterEncryptionSetting";
            }
            XDocument requestDoc = new XDocument(
                                 new XElement(nsSoapEnvelope + "Envelope",
                                              new XAttribute(XNamespace.Xmlns + "env", nsSoapEnvelope.NamespaceName),
                                              new XAttribute(XNamespace.Xmlns + "enc", nsSoapEncoding.NamespaceName),
                                              new XElement(nsSoapEnvelope + "Header",
                                                           new XElement(nsOpenAPIHeader + "AppReqHeader",
                                                                        new XAttribute(XNamespace.Xmlns + "mh", nsOpenAPIHeader.NamespaceName),
                                                                        new XElement("ApplicationID", 0),
                                                                        new XElement("Version",
                                                                                     new XElement("Major", "{2}"),
                                                                                     new XElement("Minor", "{3}")),
                                                                        new XElement("AppManagementID", 2))),
                                              new XElement(nsSoapEnvelope + "Body",
                                                           new XElement(nsOpenAPIService + requestType,
                                                                        new XAttribute(XNamespace.Xmlns + "ms", nsOpenAPIService.NamespaceName),
                                                                        elementOperatorInfo,
                                                                        new XElement("TimeOut", 10000)))));

            return requestDoc.ToString();
        }

        /// <summary>
        /// Body for AppReqGetMiddleServerSetting: only a Language placeholder {6} and a TimeOut of
        /// 10, with no user or key.
        /// </summary>
        private string CreateMiddleServerSoapRequestBody(XNamespace nsSoapEnvelope, XNamespace nsSoapEncoding, XNamespace nsOpenAPIHeader, XNamespace nsOpenAPIService)
        {
            XDocument requestDoc = new XDocument(
                                 new XElement(nsSoapEnvelope + "Envelope",
                                              new XAttribute(XNamespace.Xmlns + "env", nsSoapEnvelope.NamespaceName),
                                              new XAttribute(XNamespace.Xmlns + "enc", nsSoapEncoding.NamespaceName),
                                              new XElement(nsSoapEnvelope + "Header",
                                                           new XElement(nsOpenAPIHeader + "AppReqHeader",
                                                                        new XAttribute(XNamespace.Xmlns + "mh", nsOpenAPIHeader.NamespaceName),
                                                                        new XElement("ApplicationID", 0),
                                                                        new XElement("Version",
                                                                                     new XElement("Major", "{2}"),
                                                                                     new XElement("Minor", "{3}")),
                                                                        new XElement("AppManagementID", 1))),
                                              new XElement(nsSoapEnvelope + "Body",
                                                           new XElement(nsOpenAPIService + "AppReqGetMiddleServerSetting",
                                                                        new XAttribute(XNamespace.Xmlns + "ms", nsOpenAPIService.NamespaceName),
                                                                        new XElement("Language", "{6}"),
                                                                        new XElement("TimeOut", 10)))));

            return requestDoc.ToString();
        }

        /// <summary>
        /// Logout body, whose OperatorInfo carries only the AuthKey placeholder {6}.
        /// </summary>
        private string CreateLogoutSoapRequestBody(XNamespace nsSoapEnvelope, XNamespace nsSoapEncoding, XNamespace nsOpenAPIHeader, XNamespace nsOpenAPIService)
        {
            XDocument requestDoc = new XDocument(
                                 new XElement(nsSoapEnvelope + "Envelope",
                                              new XAttribute(XNamespace.Xmlns + "env", nsSoapEnvelope.NamespaceName),
                                              new XAttribute(XNamespace.Xmlns + "enc", nsSoapEncoding.NamespaceName),
                                              new XElement(nsSoapEnvelope + "Header",
                                                           new XElement(nsOpenAPIHeader + "AppReqHeader",
                                                                        new XAttribute(XNamespace.Xmlns + "mh", nsOpenAPIHeader.NamespaceName),
                                                                        new XElement("ApplicationID", 0),
                                                                        new XElement("Version",
                                                                                     new XElement("Major", "{2}"),
                                                                                     new XElement("Minor", "{3}")),
                                                                        new XElement("AppManagementID", 1))),
                                               new XElement(nsSoapEnvelope + "Body",
                                                            new XElement(nsOpenAPIService + "AppReqLogout",
                                                                         new XAttribute(XNamespace.Xmlns + "ms", nsOpenAPIService.NamespaceName),
                                                                         new XElement("OperatorInfo",
                                                                                      new XElement("AuthKey", "{6}")))
                                               )));

            return requestDoc.ToString();
        }
        #endregion
    }
}
