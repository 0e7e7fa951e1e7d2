/*
 * Manages discussion groups: listing groups and members, editing a group, leaving a group and
 * removing a member. The list calls return the reply's data as is. GroupEdit throws when the
 * status is not OK. The two removal calls return true on OK and retry once after a pause if the
 * token has expired; otherwise they log and throw ServiceException. Each public overload starts
 * with isRetry false and the retry passes true, so at most two requests are made per call.
 */
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ixvatro.torvenex.domain.service {

    public class DiscussionGroupService : ServiceBase {

        private class DiscussionGroupUrl {
            /// <summary>
            /// Filled with string.Format. Placeholders are in order: status, skip and max for
            /// groups; groupid, skip and max for members.
            /// </summary>
            public static readonly string groups = @"sc/groups?status={0}&skip={1}&max={2}";
            public static readonly string members = @"sc/group/members?groupid={0}&skip={1}&max={2}";
            public static readonly string groupsEdit = @"sc/group";
            public static readonly string removeGroup = @"sc/remove/group?groupid={0}";
            public static readonly string groupMember = @"sc/remove/groupmember?groupid={0}&userid={1}";

        }

        public GroupNewDTO GetGroupList(long skip, long max) {
            int status = 1;
            // Status is always 1 here. For example, skip 0 and max 20 give
            // "sc/groups?status=1&skip=0&max=20".
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(string.Format(DiscussionGroupUrl.groups, status, skip, max));
            BaseDTO<GroupNewDTO> apiResp = this.Execute<BaseDTO<GroupNewDTO>>(request, DomainCache.AppBaseUrl);
            return apiResp.data;
        }

        /// <summary>
        /// 讨论组成员搜索
        /// </summary>
        public GroupUserDTO GetGroupUserList(long groupId, string key, int skip, int max) {
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(string.Format(DiscussionGroupUrl.members, groupId, skip, max));
            BaseDTO<GroupUserDTO> apiResp = this.Execute<BaseDTO<GroupUserDTO>>(request, DomainCache.AppBaseUrl);
            return apiResp.data;
        }

        public GroupDTO GroupEdit(long groupId, string name, string notice, List<long> removeUserIds, List<GroupMemberParam> users) {
            RestSharp.RestRequest request = RequestBuilder.CreatePostRequestGroupEdit(DiscussionGroupUrl.groupsEdit, groupId, name, notice, removeUserIds, users);
            BaseDTO<GroupDTO> apiResp = this.Execute<BaseDTO<GroupDTO>>(request, DomainCache.AppBaseUrl);
            // A non-OK status becomes a plain Exception whose message is the status code, unlike
            // the ServiceException thrown by the removal calls.
            if (!apiResp.statusCode.Equals(DomainConst.OkMark)) {
                throw new Exception(apiResp.statusCode);
            }
            return apiResp.data;
        }


        /// <summary>
        /// 退出讨论组
        /// </summary>
        public bool RemoveGroup(long groupId)
        {
            return RemoveGroup(groupId, false);
        }

        private bool RemoveGroup(long groupId, bool isRetry)
        {
            bool result = false;
            RestSharp.RestRequest request = RequestBuilder.CreateRequest(string.Format(DiscussionGroupUrl.removeGroup, groupId));
            BaseDTO<string> apiResp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);
            // The constant is on the left of ==, so a null statusCode simply fails the comparison
            // instead of throwing.
            if (DomainConst.OkMark == apiResp.statusCode)
            {
                result = true;
            }
            else
            {
                // On an expired token this waits and calls itself again once; a second failure
                // falls through to the error below.
                if (!isRetry && IsReDoByCheckTokenError(apiResp.error, apiResp.statusCode))
                {
                    return RemoveGroup(groupId, true);
                }
                string strError = string.Format(DomainConst.ServiceErrorMsg,
                                                 "FileService.RemoveGroup",
                                                 apiResp.statusCode,
                                                 apiResp.error);

                // The full service message goes only to the log; the thrown ServiceException
                // carries just the status code.
                LogHelper.WriterLog(LogHelper.LogType.Error, "", strError, 3);
                throw new ServiceException(apiResp.statusCode);
            }
            return result;
        }

        /// <summary>
        /// 检查token过期
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        private bool IsReDoByCheckTokenError(string error, string statusCode)
        {
            bool isRedo = false;
            try
            {
                // The marker is searched in OutCode, then statusCode, then error. A null in any
                // operand that gets evaluated throws inside the try, and the empty catch then
                // returns false, so no retry happens.
                if (DomainCache.OutCode.Contains("errorTokenExpired") || statusCode.Contains("errorTokenExpired") || error.Contains("errorTokenExpired"))
                {
                    // Blocks the calling thread for 2000 ms, plus another 2000 ms if SysIsOutClose
                    // is set, giving up to 4 s before the retry. Reading the flag does not raise
                    // the event.
                    Thread.Sleep(2000);
                    if (DomainCache.SysIsOutClose)
                    {
                        Thread.Sleep(2000);
                    }
                    isRedo = true;
                }
            }
            catch (Exception)
            {
            }
            return isRedo;
        }

        /// <summary>
        /// 移除讨论组成员
        /// </summary>
        public bool GroupMember(long groupId, long userId) {
            return GroupMember(groupId, userId, false);
        }

        private bool GroupMember(long groupId, long userId, bool isRetry) {
            bool result = false;
            // Both ids are formatted into the query string, in the order groupid then userid.
            RestSharp.RestRequest request = RequestBuilder.CreateRequest(string.Format(DiscussionGroupUrl.groupMember, groupId, userId));
            BaseDTO<string> apiResp = this.Execute<BaseDTO<string>>(request, DomainCache.AppBaseUrl);
            if (DomainConst.OkMark == apiResp.statusCode)
            {
                result = true;
            }
            else
            {
                // Same single retry on token expiry as RemoveGroup.
                if (!isRetry && IsReDoByCheckTokenError(apiResp.error, apiResp.statusCode))
                {
                    return GroupMember(groupId, userId, true);
                }
                string strError = string.Format(DomainConst.ServiceErrorMsg,
                                                 "FileService.GroupMember",
                                                 apiResp.statusCode,
                                                 apiResp.error);

                LogHelper.WriterLog(LogHelper.LogType.Error, "", strError, 3);
                throw new ServiceException(apiResp.statusCode);
            }
            return result;
        }
    }
}
