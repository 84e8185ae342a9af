/*
 * Shared HTTP header names used for request checks and signing, plus the byte keys under which
 * serialized payloads are stored in an operation's Parameters map.
 */
namespace Obravel.Protocol.Http.Helpers
{
    public static class Constants
    {
        public const string HeaderContentType = "Content-Type";
        public const string HeaderContentEncoding = "Content-Encoding";
        public const string ContentEncodingGzip = "gzip";
        public const string HeaderAuth = "Authorization";
        public const string HeaderX_APP_ID = "X-APP-ID";
        public const string HeaderX_APP_V = "X-APP-V";
        public const string HeaderX_APP_KEY = "X-APP-KEY";
        public const string HeaderAcceptLanguage = "Accept-Language";
        public const string HeaderX_APP_PLATFORM = "X-APP-PLATFORM";
        public const string HeaderX = "X";
        public const string HeaderWWW_Authenticate = "WWW-Authenticate";
        public const string HeaderX_STATUS = "X_STATUS";
        public const string HeaderX_BODY = "X_BODY";
        public const string HeaderAuthorizationApp = "AuthorizationApp";
        public const string HeaderDate = "x-pva-date";
        public const string HeaderContentSHA256 = "x-pva-content-sha256";
        public const string Algorithm = "PVA4-HMAC-SHA256";
        public const string HeaderHost = "host";

        /// <summary>
        /// CustomHttpOperation stores changed-properties DTO bytes under 0 and response bytes under
        /// 1. The keys must differ, or the second Dictionary.Add throws.
        /// </summary>
        public const byte ChangedPropertiesDTOParamKey = 0;
        public const byte ResponseParamKey = 1;

        /// <summary>
        /// Built once at type initialization and yields "Content-Type;host;x-pva-date", a
        /// semicolon-joined list of the header names, in this order.
        /// </summary>
        public static readonly string SignedHeaders = string.Format("{0};{1};{2}", HeaderContentType, HeaderHost, HeaderDate);
    }
}
