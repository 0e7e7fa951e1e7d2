/*
 * Reads disk-space figures from the server. Getdisksise returns the reply data when the status is
 * exactly OK; otherwise it logs a formatted message and throws ApplicationException carrying that
 * message. GetPerDiskUsed takes the raw response body and parses it as a 64-bit integer.
 */
using System;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.component;

namespace ixvatro.torvenex.domain.service
{
    public class DisksiseService : ServiceBase
    {
        private class DisksiseURL
        {
            public static readonly string disksise = @"sc/file/disksise";
            public static readonly string PersonaldiskUsed = @"sc/disk/getPersonalDiskUsedSizeByUserId";
        }

        #region 磁盘空间

        /// <summary>
        /// 获取剩余空间
        /// </summary>
        public DisksiseDTO Getdisksise()
        {
            RestSharp.RestRequest request = RequestBuilder.CreateGetDisksise(DisksiseURL.disksise);
            BaseDTO<DisksiseDTO> apiResp = Execute<BaseDTO<DisksiseDTO>>(request, DomainCache.AppBaseUrl);
            DisksiseDTO dis = null;
            // Exact match with OkMark is required; any other status, including null, goes to the
            // error branch.
            if (DomainConst.OkMark == apiResp.statusCode)
            {
                dis = apiResp.data;
                if (apiResp.statusCode.Contains(DomainConst.ErrorMark))
                {
                    throw new ServiceException(apiResp.statusCode);
                }
            }
            else
            {
                // The message is built from the status code and error text, with ServiceErrorMsg
                // supplying the layout.
                string strError = string.Format(DomainConst.ServiceErrorMsg,
                                                "UserService.Logon",
                                                apiResp.statusCode,
                                                apiResp.error);

                Log.Error(strError);

                throw new ApplicationException(strError);
            }
            return dis;
        }
        #endregion

        /// <summary>
        /// 获取个人已使用空间容量
        /// </summary>
        /// <returns></returns>
        public long GetPerDiskUsed()
        {
            RestSharp.RestRequest request = RequestBuilder.CreateRequest(DisksiseURL.PersonaldiskUsed);
            string str = ExecuteReContent(request, DomainCache.AppBaseUrl);
            // Convert.ToInt64 returns 0 for a null body, throws FormatException for non-numeric
            // text and OverflowException for values outside the long range.
            return Convert.ToInt64(str);
        }
    }
}
