/*
 * Reads organization and contact data. Each method builds a request from a relative path and runs
 * it against DomainCache.AppBaseUrl through ServiceBase.Execute. The reply is deserialized into a
 * BaseDTO wrapper, and the method returns the wrapper's data without looking at statusCode.
 * Because AppBaseUrl throws while ServerName is null, DomainCache must be initialized before any
 * call here.
 */
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.component;

namespace ixvatro.torvenex.domain.service
{
    public class DeptService : ServiceBase
    {
        /// <summary>
        /// Paths are relative to AppBaseUrl and are appended to it by the request execution.
        /// </summary>
        private class DeptUrl
        {
            public static readonly string GetOrganization = @"sc/organization";
            public static readonly string GetContacts = @"sc/user/contacts";
            public static readonly string GetUsers = @"sc/fetch/users";
            public static readonly string GetDpts = @"sc/user/depts";
            public static readonly string GetContactsOnline = @"sc/user/status";
            /// <summary>
            /// Ends in "deptid=", so the id is concatenated directly. For example, deptId 42 gives
            /// "sc/organization?deptid=42".
            /// </summary>
            public static readonly string GetDptsByDeptId = @"sc/organization?deptid=";
        }

        /// <summary>
        /// 获得组织机构
        /// </summary>
        public DeptListDto GetOrganizationInfo()
        {
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(DeptUrl.GetOrganization);
            BaseDTO<DeptListDto> apiResp = Execute<BaseDTO<DeptListDto>>(request, DomainCache.AppBaseUrl);
            // Only data is passed on; the reply's status and error fields are dropped here.
            return apiResp.data;
        }

        /// <summary>
        /// 获得组织机构
        /// </summary>
        public DeptListDto GetDptsList()
        {
            // The language code from CultureHelper.ILang is appended as a query parameter to the
            // department path.
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(DeptUrl.GetDpts + "?lang=" + CultureHelper.ILang);
            BaseDTO<DeptListDto> apiResp = Execute<BaseDTO<DeptListDto>>(request, DomainCache.AppBaseUrl);
            return apiResp.data;
        }

        /// <summary>
        /// 获得联系人列表
        /// </summary>
        public List<UserNewDTO> GetContactsList()
        {
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(DeptUrl.GetContacts);
            BaseDTO<List<UserNewDTO>> apiResp = Execute<BaseDTO<List<UserNewDTO>>>(request, DomainCache.AppBaseUrl);
            return apiResp.data;
        }

        /// <summary>
        /// 获得所有下级负责人/机构
        /// </summary>
        public DeptListDto GetOrganizationInfoByDeptId(long deptId)
        {
            
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(DeptUrl.GetDptsByDeptId + deptId);
            BaseDTO<DeptListDto> apiResp = Execute<BaseDTO<DeptListDto>>(request, DomainCache.AppBaseUrl);
            return apiResp.data;
        }

        /// <summary>
        /// 获得用户
        /// </summary>
        public Users GetUsersByDeptId(List<long> deptIds)
        {
            RestSharp.RestRequest request = RequestBuilder.CreatePostGetUsersRequest(DeptUrl.GetUsers, deptIds, "", 999999, 0, true);
            BaseDTO<Users> apiResp = Execute<BaseDTO<Users>>(request, DomainCache.AppBaseUrl);
            return apiResp.data;
        }
    }
}
