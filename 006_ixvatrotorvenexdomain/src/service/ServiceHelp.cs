/*
 * Holds header names, the API version value and other key names used when building requests.
 * ServiceBase reads the token, client id, language, version and user-agent entries when it sets
 * default headers.
 */
using RestSharp;
using ixvatro.torvenex.domain.model.param;
using ixvatro.component;

namespace ixvatro.torvenex.domain.service
{
    public class ServiceHelp
    {
        /// <summary>
        /// Value of the X-PELRAFEN-API-VER header sent on every call; the server uses it to pick the
        /// API version.
        /// </summary>
        public const string ApiVersion = "pelrafen.v4";
        public static readonly string ParameterSeparator = ":";
        public static readonly string UserTokenKey = "ut";
        public static readonly string ClientOCIDKey = "ocid";
        public static readonly string LanguageKey = "lang";

        /// <summary>
        /// Name of a custom header, not the standard User-Agent; ServiceBase sends
        /// DomainConst.UserAgent both as the client user agent and under this name.
        /// </summary>
        public static readonly string UserAgent = "X-UserAgent";
        /// <summary>
        /// Value of the lang header, sent only by Execute and CommandRequsetReturnBool.
        /// </summary>
        public static readonly string DefaultLanguage = "zh";
        public static readonly string ApiVersionKey = "X-PELRAFEN-API-VER";
        public static readonly string UserNameKey = "ua";
        public static readonly string UserIdKey = "ui";
        public static readonly string EnterpriseId = "ei";
        public static readonly string FileId = "fileid";
        public static readonly string FileType = "type";
        public static readonly string FileVersion = "v";
        public static readonly string LinkId = "linkid";
        public static readonly string FolderId = "folderid";
        public static readonly string FalseText = "false";
        public static readonly string ReceiverId = "ri";

        public static readonly string UploadParam = "param";
        public static readonly string UploadFile = "file";
    }
}
