/*
 * Plain data holders for an outgoing SOAP HTTP request: header values kept as strings plus a body
 * string, with no formatting or sending done here.
 */
namespace VALLANOR.V4DriverCommonLib.Util
{
    public class SoapRequestHeader
    {
        #region プロパティ

        public string Post {get; set;}
        public string Connection { get; set; }
        public string ContentLength { get; set; }
        public string ContentType { get; set; }
        public string SoapAction { get;  set; }
        public string Host { get; set; }
        public string CacheControl { get; set; }

        #endregion

        #region コンストラクタ

        public SoapRequestHeader()
        {
        }

        #endregion
    }

    public class SoapRequest
    {
        private SoapRequestHeader _header;

        /// <summary>
        /// Read-only: the header object is fixed by the constructor, though its own properties stay
        /// settable.
        /// </summary>
        public SoapRequestHeader Header
        {
            get { return _header; }
        }

        public string Content
        {
            get;
            set;
        }

        public SoapRequest(SoapRequestHeader header,string body)
        {
            _header = header;
            Content = body;
        }
    }
}
