/*
 * Holds the URL path templates, protocol names and status marks used to build service requests and
 * check their replies.
 */
namespace ixvatro.torvenex.domain
{
    /// <summary>
    /// 常量定义
    /// </summary>
    public static class DomainConst
    {
        /// <summary>
        /// Every template begins with "://" and takes the server name as {0}. DomainCache puts the
        /// scheme in front.
        /// </summary>
        public const string AppServiceUrlTemplate = "://{0}/os/java/";
        public const string WebUrlTemplate = "://{0}/os/";
        public const string UploadUrlTemplate = "://{0}/";
        public const string AppFileSerciceTemplate = "://{0}/os/fm/";
        public const string VersionCheckUrlTemplate = "://{0}/synclient/";

        //http|https协议，判断并返回https或http
        public const string http = "http";
        public const string https = "https";
        public const string EnableHTTPS = "{0}";
        //服务错误消息
        public const string ErrorMark = "error";
        /// <summary>
        /// Services compare a reply's statusCode to this by exact, case-sensitive equality.
        /// </summary>
        public const string OkMark = "OK";
        public const string FailMark = "fail";
        /// <summary>
        /// Arguments in order: calling service name, returned status code, returned error text.
        /// </summary>
        public const string ServiceErrorMsg = "服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}";
        public static readonly string WebService = "WebService";

        public static readonly string Key = "<KEY_PLACEHOLDER>";
        public static readonly string UserAgent = "pelrafen_desktop";
        public static readonly int Timeout = 60000;
    }
}
