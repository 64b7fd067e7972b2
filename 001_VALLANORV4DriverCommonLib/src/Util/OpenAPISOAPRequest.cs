/*
 * Pairs a request type with its SOAP request text in a read-only value type. Both are set only by
 * the constructor, so a default instance has a null request and the enum's zero value.
 */
namespace VALLANOR.V4DriverCommonLib.Util
{
    public struct OpenAPISOAPRequest
    {
        private OpenAPIRequestType _requestType;
        private string _request;

        public OpenAPIRequestType RequestType
        {
            get
            {
                return _requestType;
            }
        }

        public string Request
        {
            get
            {
                return _request;
            }
        }

        public OpenAPISOAPRequest(OpenAPIRequestType requestType, string request)
        {
            _requestType = requestType;
            _request = request;
        }
    }
}
