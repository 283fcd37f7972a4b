/*
 * Names HTTP status codes as public static int fields, in alphabetical order of name rather than
 * by value. The fields are neither const nor readonly, so any code can reassign them and they
 * cannot serve as switch case labels; compare against them with ==.
 */
namespace JceNetworkStack
{
    public static class HttpStatus
    {
        /// <summary>
        /// The first digit gives the class: 1xx informational, 2xx success, 3xx redirection, 4xx
        /// client error, 5xx server error.
        /// </summary>
        public static int SC_ACCEPTED = 202;

        public static int SC_BAD_GATEWAY = 502;

        public static int SC_BAD_REQUEST = 400;

        public static int SC_CONFLICT = 409;

        public static int SC_CONTINUE = 100;

        public static int SC_CREATED = 201;

        public static int SC_EXPECTATION_FAILED = 417;

        public static int SC_FAILED_DEPENDENCY = 424;

        public static int SC_FORBIDDEN = 403;

        public static int SC_GATEWAY_TIMEOUT = 504;

        public static int SC_GONE = 410;

        public static int SC_HTTP_VERSION_NOT_SUPPORTED = 505;

        public static int SC_INSUFFICIENT_SPACE_ON_RESOURCE = 419;

        public static int SC_INSUFFICIENT_STORAGE = 507;

        public static int SC_INTERNAL_SERVER_ERROR = 500;

        public static int SC_LENGTH_REQUIRED = 411;

        public static int SC_LOCKED = 423;

        public static int SC_METHOD_FAILURE = 420;

        public static int SC_METHOD_NOT_ALLOWED = 405;

        /// <summary>
        /// 301 marks a permanent move; 302 here and 307 in SC_TEMPORARY_REDIRECT both mark
        /// temporary ones, and 303 points the client to another resource.
        /// </summary>
        public static int SC_MOVED_PERMANENTLY = 301;

        public static int SC_MOVED_TEMPORARILY = 302;

        public static int SC_MULTIPLE_CHOICES = 300;

        public static int SC_MULTI_STATUS = 207;

        public static int SC_NON_AUTHORITATIVE_INFORMATION = 203;

        public static int SC_NOT_ACCEPTABLE = 406;

        public static int SC_NOT_FOUND = 404;

        public static int SC_NOT_IMPLEMENTED = 501;

        /// <summary>
        /// 304 answers a conditional request whose cached copy is still valid, so it carries no
        /// body.
        /// </summary>
        public static int SC_NOT_MODIFIED = 304;

        public static int SC_NO_CONTENT = 204;

        /// <summary>
        /// 200 is the plain success status; the other 2xx values also mean success.
        /// </summary>
        public static int SC_OK = 200;

        public static int SC_PARTIAL_CONTENT = 206;

        public static int SC_PAYMENT_REQUIRED = 402;

        public static int SC_PRECONDITION_FAILED = 412;

        public static int SC_PROCESSING = 102;

        public static int SC_PROXY_AUTHENTICATION_REQUIRED = 407;

        public static int SC_REQUESTED_RANGE_NOT_SATISFIABLE = 416;

        public static int SC_REQUEST_TIMEOUT = 408;

        public static int SC_REQUEST_TOO_LONG = 413;

        public static int SC_REQUEST_URI_TOO_LONG = 414;

        public static int SC_RESET_CONTENT = 205;

        public static int SC_SEE_OTHER = 303;

        public static int SC_SERVICE_UNAVAILABLE = 503;

        public static int SC_SWITCHING_PROTOCOLS = 101;

        public static int SC_TEMPORARY_REDIRECT = 307;

        public static int SC_UNAUTHORIZED = 401;

        public static int SC_UNPROCESSABLE_ENTITY = 422;

        public static int SC_UNSUPPORTED_MEDIA_TYPE = 415;

        public static int SC_USE_PROXY = 305;
    }
}
