/*
 * Retrieves the server's public key by a GET request against the upload base URL and reads it from
 * the data field of the response wrapper. Any failure is logged and returns an empty string, so
 * callers check for empty rather than catch.
 */
using System;
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.domain.service
{
    public class PublicKeyService:ServiceBase
    {
        public string PublicKey()
        {
            try
            {
                var request = RequestBuilder.CreateGetRequest(PublicKeyUrl.GetPublicKey);
                return ExecuteTo40<BaseDTO<PublicKeyDTO>>(request, DomainCache.UploadBaseUrl).data.publicKey;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "VersionService_GetVersion", "连接服务器异常:获取接口版本失败" + ex.Message);
                return string.Empty;
            }
        }

        private class PublicKeyUrl
        {
            /// <summary>
            /// 获取密匙接口
            /// </summary>
            public static readonly string GetPublicKey = "getpublickey";
        }
    }
}
