/*
 * Wraps RestSharp calls to the service so derived services share one way of building a client,
 * attaching headers and handling errors. Each call builds a new RestClient, adds a trailing slash
 * to the base URL with CheckBaseUrl, and adds the cached login token from DomainCache.LogonDTO
 * when one exists, plus fixed headers from ServiceHelp. It then runs the request synchronously.
 * The methods differ in what they return (typed data, raw body or a bool) and in how failures
 * surface. Some throw ServiceException, while token errors found by IsReDoByCheckTokenError set
 * logout flags in DomainCache instead.
 */
using System;
using RestSharp;
using ixvatro.torvenex.domain.model.param;
using ixvatro.component;
using NLog;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace ixvatro.torvenex.domain.service
{
    /// <summary>
    /// Derived services call the protected methods below; between calls the class keeps only the
    /// two timestamp fields used for logging.
    /// </summary>
    public abstract class ServiceBase
    {
        /// <summary>
        /// Used only for the error entry in CommandRequsetReturnBool; the other paths log through
        /// LogHelper.
        /// </summary>
        public readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Module label passed to LogHelper in the error and debug entries.
        /// </summary>
        private static string _ModuleName = "ServiceBase";

        protected ServiceBase()
        {

        }

        /// <summary>
        /// Start and end times of the last FileUploadExecute or CommandRequsetReturnBool call on
        /// this instance; WLog reads them, so each call overwrites what the previous one left.
        /// </summary>
        private DateTime? startDt = null;
        private DateTime? endDt = null;
        /// <summary>
        ///      使用服务请求
        /// </summary>
        /// <param name="request">请求信息</param>
        /// <param name="baseUrl">基本Url</param>
        /// <typeparam name="T">返回实体</typeparam>
        /// <returns>请求响应</returns>
        protected T Execute<T>(RestRequest request, string baseUrl) where T : new()
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            var client = new RestClient();
            // A fresh client per call means the default headers added below belong to this request
            // only.
            client.BaseUrl = CheckBaseUrl(baseUrl);
            client.Timeout = DomainConst.Timeout;
            client.UserAgent = DomainConst.UserAgent;

            // The token and client id headers go out only once a login result is cached, so calls
            // before login carry just the version, language and user-agent headers.
            if (DomainCache.LogonDTO != null)
            {
                client.AddDefaultHeader(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
                client.AddDefaultHeader(ServiceHelp.ClientOCIDKey, DomainCache.LogonDTO.ocid);
            }
            client.AddDefaultHeader(ServiceHelp.ApiVersionKey, ServiceHelp.ApiVersion);
            client.AddDefaultHeader(ServiceHelp.LanguageKey, ServiceHelp.DefaultLanguage);
            client.AddDefaultHeader(ServiceHelp.UserAgent, DomainConst.UserAgent);

            string resource = request.Resource;
            //执行一个新请求
            var response = client.Execute<T>(request);

            string reconnect = resource + "," + response.Content;

            // When RestSharp reports an error it is thrown as ServiceException, except for token
            // errors: those set the DomainCache logout flags and the method falls through to
            // return whatever Data holds.
            if (response.ErrorException != null || !string.IsNullOrEmpty(response.ErrorMessage))
            {
                if (!IsReDoByCheckTokenError(response.ErrorMessage))
                    throw new ServiceException(response.ErrorMessage);
            }
            // Integer division gives whole seconds, so 3999 ms yields 3 and is not logged, while
            // 4000 ms yields 4 and is.
            var tmills = stopWatch.ElapsedMilliseconds / 1000;
            if (tmills > 3)
            {
                LogHelper.WriterLog(LogHelper.LogType.Info, "调用接口：" + request.Resource, "请求耗时(秒)：" + tmills);
            }
            stopWatch.Reset();
            stopWatch.Stop();
            return response.Data;
        }

        /// <summary>
        /// 是否可以重做操作
        /// </summary>
        private bool IsReDoByCheckTokenError(string error)
        {
            bool result = false;
            try
            {
                if (error != null)
                {
                    // Matching is by substring, so any message that contains one of these six
                    // codes counts as a token error.
                    if (error.Contains("errorTokenVerified") || error.Contains("errorTokenInvalid")
                        || error.Contains("errorTokenSubject") || error.Contains("errorTokenExpired")
                        || error.Contains("errorPastLogin") || error.Contains("errorTokenStage"))
                    {
                        // On a match the raw message is stored and SysIsOutClose is raised; the
                        // method sends no new request, and the caller only learns true.
                        DomainCache.OutCode = error;
                        DomainCache.SysIsOutClose = true;
                        result = true;
                    }
                }
            }
            catch (Exception e1)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "Token过期-尝试重新登陆失败：" + e1.Message);
            }
            return result;
        }

        protected T FileUploadExecute<T>(RestRequest request, string baseUrl, int timeout = 1000 * 60) where T : new()
        {
            startDt = DateTime.Now;
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            var client = new RestClient();
            client.BaseUrl = CheckBaseUrl(baseUrl);
            // Uploads use the caller's timeout, 60000 ms (one minute) unless given, instead of
            // DomainConst.Timeout.
            client.Timeout = timeout;
            client.UserAgent = DomainConst.UserAgent;

            // Only the token header is added; unlike Execute, no client id or language header is
            // sent.
            if (DomainCache.LogonDTO != null)
            {
                client.AddDefaultHeader(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
            }

            client.AddDefaultHeader(ServiceHelp.ApiVersionKey, ServiceHelp.ApiVersion);
            client.AddDefaultHeader(ServiceHelp.UserAgent, DomainConst.UserAgent);

            string resource = request.Resource;
            //执行一个新请求
            var response = client.Execute<T>(request);

            string reconnect = resource + "," + response.Content;

            // Every reported error, token errors included, is logged with the response body and
            // exception and then thrown; no token check runs on this path.
            if (response.ErrorException != null || !string.IsNullOrEmpty(response.ErrorMessage))
            {
                string error = "连接服务器错误：详细信息-->" + response.Content + response.ErrorException;
                LogHelper.WriterLog(LogHelper.LogType.Error, "FileUploadExecute", "调用服务出错：" + error);
                throw new ServiceException(response.ErrorMessage);
            }
            var tmills = stopWatch.ElapsedMilliseconds / 1000;
            if (tmills > 3)
            {
                LogHelper.WriterLog(LogHelper.LogType.Info, "调用接口：" + request.Resource, "请求耗时(秒)：" + tmills);
            }
            stopWatch.Reset();
            stopWatch.Stop();
            endDt = DateTime.Now;
            return response.Data;
        }


        /// <summary>
        /// Judges success from the raw body: true when it contains OK, otherwise a ServiceException
        /// or false.
        /// </summary>
        protected bool CommandRequsetReturnBool(RestSharp.RestRequest request, string baseUrl)
        {
            startDt = DateTime.Now;
            var client = new RestClient();
            client.BaseUrl = CheckBaseUrl(baseUrl);
            client.Timeout = DomainConst.Timeout;
            client.UserAgent = DomainConst.UserAgent;
            if (DomainCache.LogonDTO != null)
            {
                client.AddDefaultHeader(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
                client.AddDefaultHeader(ServiceHelp.ClientOCIDKey, DomainCache.LogonDTO.ocid);
            }
            client.AddDefaultHeader(ServiceHelp.ApiVersionKey, ServiceHelp.ApiVersion);
            client.AddDefaultHeader(ServiceHelp.LanguageKey, ServiceHelp.DefaultLanguage);
            client.AddDefaultHeader(ServiceHelp.UserAgent, DomainConst.UserAgent);

            string resource = request.Resource;
            //执行一个新请求
            var response = client.Execute(request);

            string reconnect = resource + "," + response.Content;

            endDt = DateTime.Now;

            // Logging runs before the body is checked, so successes and failures both produce a
            // debug entry.
            WLog(request, baseUrl);

            // A substring test, so a body with OK anywhere in it counts as success.
            if (!string.IsNullOrEmpty(response.Content) && response.Content.Contains("OK"))
                return true;

            // Token codes are looked for in the body here, not in ErrorMessage as Execute does.
            if (!IsReDoByCheckTokenError(response.Content)) // 请求后返回错误判断Token异常信息
            {
                //error log
                if (response.ErrorMessage != null || !string.IsNullOrEmpty(response.ErrorMessage))
                {
                    string errormessage = "连接服务器错误：详细信息-->" + response.Content + response.ErrorException;
                    Log.Error("调用服务出错：" + errormessage);
                    throw new ServiceException(response.ErrorMessage);
                }

                string res = response.Content;
                //转换错误码
                res = GetErrorCode(res);
                throw new ServiceException(res);
            }
            // Reached only after a token error has set the logout flags: a body exactly equal to
            // errorTokenExpired still throws, while any other token body returns false.
            if (response.Content.Equals("errorTokenExpired"))
                throw new ServiceException("errorTokenExpired");
            return false;
        }


        private string GetErrorCode(string errCode)
        {
            try
            {
                // Bodies containing an <html> tag come back unchanged; others are read as JSON
                // into ErrorParam and replaced by its statusCode, and any parse failure is logged
                // and leaves the original text.
                if (!errCode.Contains("<html>"))
                {
                    errCode = JsonHelper.JsonDeserialize<ErrorParam>(errCode).statusCode;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo != null ? DomainCache.UserInfo.userName : "", _ModuleName, "错误类型转换出错:" + ex.Message);
            }
            return errCode;
        }


        protected Uri CheckBaseUrl(string urlString)
        {
            if (urlString.EndsWith("/"))
            {
                return new Uri(urlString);
            }

            return new Uri(urlString + "/");
        }

        /// <summary>
        /// Strips all leading slashes and backslashes, e.g. "/\a/b" becomes "a/b".
        /// </summary>
        protected string CheckResource(string resource)
        {
            return resource.TrimStart(new char[] { '/', '\\' });
        }


        private void WLog(RestRequest request, string baseUrl)
        {
            string jsonParameter = string.Empty;
            // Only the first request-body parameter is logged; with none, the Parameters field
            // stays empty.
            Parameter requestParameter = request.Parameters.Find(p => p.Type == ParameterType.RequestBody);
            if (requestParameter != null)
            {
                jsonParameter = JsonConvert.SerializeObject(requestParameter.Value);
                // Masks the whole password value, escaped characters included, both in a
                // serialized object and in a serialized string that already holds JSON.
                jsonParameter = Regex.Replace(jsonParameter, @"(?<=""password"":"")(?:[^""\\]|\\.)*", "******");
                jsonParameter = Regex.Replace(jsonParameter, @"(?<=\\""password\\"":\\"")(?:[^""\\]|\\\\(?:\\.|[^\\""]))*", "******");
                // Removes escaping backslashes left by serializing a string that already holds
                // JSON, so the log shows the unescaped form.
                jsonParameter = jsonParameter.Replace("\\", "");
            }
            // If writing the entry with the user name fails, the same entry is written again with
            // an empty user name.
            try
            {
                LogHelper.WriterLog(LogHelper.LogType.Debug, DomainCache.UserInfo != null ? DomainCache.UserInfo.userName : "", "{Parameters:" + jsonParameter + ",baseUrl:" + baseUrl + request.Resource + "}", _ModuleName, "服务执行结束...用时(毫秒)：", 5, startDt, endDt);
            }
            catch (Exception)
            {
                LogHelper.WriterLog(LogHelper.LogType.Debug, "", "{Parameters:" + jsonParameter + ",baseUrl:" + baseUrl + request.Resource + "}", _ModuleName, "服务执行结束...用时(毫秒)：", 5, startDt, endDt);
            }
        }



        /// <summary>
        /// Same request setup as FileUploadExecute, but with the default timeout; RestSharp errors
        /// are not thrown here, token errors only set the DomainCache flags, and the caller
        /// receives whatever Data holds.
        /// </summary>
        protected T ExecuteTo40<T>(RestRequest request, string baseUrl) where T : new()
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            var client = new RestClient();
            client.BaseUrl = CheckBaseUrl(baseUrl);
            client.Timeout = DomainConst.Timeout;
            client.UserAgent = DomainConst.UserAgent;

            if (DomainCache.LogonDTO != null)
            {
                client.AddDefaultHeader(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
            }

            client.AddDefaultHeader(ServiceHelp.ApiVersionKey, ServiceHelp.ApiVersion);
            client.AddDefaultHeader(ServiceHelp.UserAgent, DomainConst.UserAgent);

            string resource = request.Resource;
            //执行一个新请求
            var response = client.Execute<T>(request);
            IsReDoByCheckTokenError(response.ErrorMessage);

            var tmills = stopWatch.ElapsedMilliseconds / 1000;
            if (tmills > 3)
            {
                LogHelper.WriterLog(LogHelper.LogType.Info, "调用接口：" + request.Resource, "请求耗时(秒)：" + tmills);
            }
            stopWatch.Reset();
            stopWatch.Stop();
            return response.Data;
        }


        /// <summary>
        /// Like ExecuteTo40 but untyped, returning the raw body text instead of deserialized data.
        /// </summary>
        protected string ExecuteReContent(RestRequest request, string baseUrl)
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            var client = new RestClient();
            client.BaseUrl = CheckBaseUrl(baseUrl);
            client.Timeout = DomainConst.Timeout;
            client.UserAgent = DomainConst.UserAgent;

            if (DomainCache.LogonDTO != null)
            {
                client.AddDefaultHeader(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
            }

            client.AddDefaultHeader(ServiceHelp.ApiVersionKey, ServiceHelp.ApiVersion);
            client.AddDefaultHeader(ServiceHelp.UserAgent, DomainConst.UserAgent);

            string resource = request.Resource;
            //执行一个新请求
            var response = client.Execute(request);
            IsReDoByCheckTokenError(response.ErrorMessage);

            var tmills = stopWatch.ElapsedMilliseconds / 1000;
            if (tmills > 3)
            {
                LogHelper.WriterLog(LogHelper.LogType.Info, "调用接口：" + request.Resource, "请求耗时(秒)：" + tmills);
            }
            stopWatch.Reset();
            stopWatch.Stop();
            return response.Content;
        }

    }
}
