/*
 * Asks the server for its version text and for an ocid value. GetVersion builds its base URL from
 * DomainCache.EnableHTTPS and the given host, while GetOCID uses DomainCache.UploadBaseUrl through
 * ExecuteTo40. Both log any exception and return an empty string instead of throwing.
 */
using System;
using RestSharp;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.component;
using ixvatro.torvenex.domain.model.param;

namespace ixvatro.torvenex.domain.service
{
    public class VersionService : ServiceBase
    {
        /// <summary>
        /// 获取服务器版本
        /// </summary>
        public string GetVersion(string serviceIp)
        {
            try
            {
                serviceIp = DomainCache.EnableHTTPS + "://" + serviceIp;
                RestRequest req = RequestBuilder.CreateGetRequest(VersionUrl.GetVersion);
                return this.ExecuteReContent(req,  serviceIp);
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "VersionService_GetVersion", "连接服务器异常:获取接口版本失败" + e.Message);

                return string.Empty;
            }
        }
        /// <summary>
        /// GET请求获取ocid
        /// </summary>
        public string GetOCID()
        {
            try
            {
                RestRequest req = RequestBuilder.CreateGetRequest(VersionUrl.GetOCID);
                var resp = this.ExecuteTo40<BaseDTO<OCIDDTO>>(req, DomainCache.UploadBaseUrl);
                // A null reply gives an empty string. A reply whose data is null throws inside the
                // try and also ends, after logging, as an empty string.
                if (resp !=null)
                {
                    return resp.data.ocid;
                }
                return string.Empty;
            }
            catch (Exception e)
            {

                LogHelper.WriterLog(LogHelper.LogType.Error, "VersionService_GetOCID", "获取OCID异常:" + e.Message);
                return string.Empty;
            }
        }

        private class VersionUrl
        {
            /// <summary>
            /// 获取版本
            /// </summary>
            public static readonly string GetVersion = "/version";
            /// <summary>
            /// 获取OCID
            /// GET /java/getocid
            /// </summary>
            public static readonly string GetOCID = "/getocid";
        
        }
    }
}
