/*
 * Wraps the user-related server calls: login and logout, user and enterprise info, messages,
 * account binding, captcha and password changes. Each public method builds a RestRequest with
 * RequestBuilder from a path in the nested UserUrl class and sends it through ServiceBase's
 * Execute against one of DomainCache's base URLs. It then turns the BaseDTO status code into a
 * result, a null, a false or an exception, and this handling differs from method to method.
 * CkDynamicpwd, Unbundboss, UpdateUserPwd and ConfirmMsg share IsReDoByCheckTokenError and its
 * per-thread counter to repeat a request once after a token-expired reply. GetCaptcha alone uses
 * HttpWebRequest, and it takes its ocid from VersionService.
 */
using System;
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.dto;
using RestSharp;
using ixvatro.torvenex.domain.model.param;
using ixvatro.component;
using System.Net;
using System.IO;
using System.Drawing;

namespace ixvatro.torvenex.domain.service
{
    public class UserService : ServiceBase
    {
        /// <summary>
        /// 验证用户动态密码
        /// </summary>
        public bool CkDynamicpwd(int password, long userId)
        {
            // The method returns true or throws. Every non-OK reply ends either in the recursive
            // retry's own result or in the ServiceException below, so false is never returned from
            // here.
            bool success = false;
            try
            {
                // Because the password arrives as an int, any leading zeros of the code are
                // already gone by the time it is sent.
                RestRequest req = RequestBuilder.CreateVerifyDynamicpwdRequest(UserUrl.Dynamicpwd, userId, password);
                // Dynamic-password checks go to WebBaseUrl, while Unbundboss below uses
                // AppBaseUrl.
                var resp = this.Execute<BaseDTO<string>>(req, DomainCache.WebBaseUrl);
                if ("OK" == resp.statusCode)
                {
                    success = true;
                }
                else
                {
                    // A token-expired reply makes the method call itself again with the same
                    // arguments, once, after waiting at least two seconds.
                    if (IsReDoByCheckTokenError(resp.error, resp.statusCode))
                    {
                        return this.CkDynamicpwd(password, userId);
                    }
                    string message = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}", "FileService.Unbundboss", resp.statusCode, resp.error);
                    LogHelper.WriterLog(LogHelper.LogType.Error, "", message);
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (Exception e)
            {
                // The ServiceException from the non-OK branch is also caught here and rethrown as
                // a plain Exception that carries only e.Message. Callers therefore can't catch
                // ServiceException from this method, and the original type and stack trace are
                // gone.
                throw new Exception(e.Message);
            }
            return success;
        }
        /// <summary>
        /// 解除boss绑定
        /// </summary>
        public bool Unbundboss()
        {
            bool success = false;
            try
            {
                var req = RequestBuilder.CreateRequest(UserUrl.unbundbossPOST);
                var resp = this.Execute<BaseDTO<string>>(req, DomainCache.AppBaseUrl);
                if ("OK" == resp.statusCode)
                {
                    success = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(resp.error, resp.statusCode))
                    {
                        // This retries the unbind once after a token-expired reply, in the same
                        // way as CkDynamicpwd.
                        return this.Unbundboss();
                    }
                    string message = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}", "FileService.Unbundboss", resp.statusCode, resp.error);
                    LogHelper.WriterLog(LogHelper.LogType.Error, "", message);
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (Exception e)
            {
                // As in CkDynamicpwd, a non-OK reply reaches the caller as a plain Exception, so
                // this method also returns true or throws.
                throw new Exception(e.Message);
            }
            return success;
        }
        /// <summary>
        /// ThreadStatic gives each thread its own counter starting at 0. Because the retry
        /// recursion runs on the caller's thread, the nested call sees the value that the outer
        /// check set.
        /// </summary>
        [ThreadStatic]
        private static int _reDoCount;
        /// <summary>
        /// Returns true when the global logout code, the status code or the error text contains
        /// "errorTokenExpired". Before returning true it blocks the calling thread for 2 s, or for
        /// 4 s when DomainCache.SysIsOutClose is set. The failure of a retry on the same thread
        /// gets false, so each call retries once.
        /// </summary>
        private bool IsReDoByCheckTokenError(string error, string statusCode)
        { 
             bool isagain = false;
             // A non-zero counter means the previous check on this thread granted a retry; this
             // call clears it and declines, so two token-expired replies in a row give one retry
             // instead of endless recursion. Trace: the first failure finds 0, sleeps, sets 1 and
             // returns true. The retried call fails again, finds 1, resets it to 0 and returns
             // false, and the caller then logs and throws.
             if (_reDoCount > 0)
             {
                 _reDoCount = 0;
                 return isagain;
             }
             try
             {
                // OutCode is checked first, so once it holds the marker, every failing reply
                // counts as token-expired whatever its own status. If a null OutCode, statusCode
                // or error gets evaluated, it throws inside the try, the catch below swallows it,
                // and the result is false.
                if (DomainCache.OutCode.Contains("errorTokenExpired") || statusCode.Contains("errorTokenExpired") || error.Contains("errorTokenExpired"))
                {
                    System.Threading.Thread.Sleep(2000);
                    if (DomainCache.SysIsOutClose)
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                    isagain = true;
                    _reDoCount++;
                }
             }
             catch (Exception)
             {
               
             }
             return isagain;
        }
        /// <summary>
        /// 管控模式下修改密码
        /// </summary>
        public bool UpdateUserPwd(string newpwd, string oldpwd,long entID, long userId)
        {
            // Unlike the methods above, a non-OK reply ends as false here, because the
            // ServiceException thrown after logging is caught by the empty handler below.
            bool ok = false;
            // The request is built before the try, so an exception from RequestBuilder reaches the
            // caller unchanged.
            RestRequest req = RequestBuilder.CreateUpDatePwd(UserUrl.changePwd, newpwd, oldpwd, entID, userId);
            try
            {
                var resp = this.Execute<BaseDTO<string>>(req, DomainCache.WebBaseUrl);
                if ("OK" == resp.statusCode)
                {
                    ok = true;
                }
                else
                {
                    if (IsReDoByCheckTokenError(resp.error, resp.statusCode))
                    {
                        return this.UpdateUserPwd(newpwd, oldpwd, entID, userId);
                    }
                    string message = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}", "FileService.UpdateUserPwd", resp.statusCode, resp.error);
                    LogHelper.WriterLog(LogHelper.LogType.Error, "", message);
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (ServiceException e)
            {

            }
            // Only ServiceException is swallowed; any other exception from Execute reaches the
            // caller.
            return ok;
        }

        /// <summary>
        /// 获取消息列表
        /// </summary>
        /// <returns>消息列表</returns>
        public string GetUnreadMsg()
        {
            // There is no status check: resp.data is returned as received even for an error reply,
            // and exceptions from Execute reach the caller. GetChatHistoryMsg and
            // GetChatSessionRecordMsg follow the same pattern.
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.getUnreadMsg);
            var resp = Execute<BaseDTO<string>>(req, DomainCache.AppBaseUrl);
            return resp.data;
        }
        /// <summary>
        /// 获取历史聊天信息
        /// </summary>
        public string GetChatHistoryMsg()
        {
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.getHistoryChatMsg);
            var resp = Execute<BaseDTO<string>>(req, DomainCache.AppBaseUrl);
            return resp.data;
        }
        /// <summary>
        /// 获取聊天记录回话信息
        /// </summary>
        public string GetChatSessionRecordMsg()
        {
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.getChatSessionRecord);
            var resp = Execute<BaseDTO<string>>(req, DomainCache.AppBaseUrl);
            return resp.data;
        }
        /// <summary>
        /// 获取历史系统信息列表
        /// </summary>
        /// <param name="searchKey">要搜索的关键字，如果没有则为null</param>
        /// <returns>消息列表</returns>
        public SysMsgDTO GetSysMsgHistory(int maxResults, int skipResults, string searchKey)
        {

            // Paging and search go into a query string built here, with the values appended as
            // given and no escaping in this method. For example, skipResults 0, maxResults 20 and
            // searchKey null give "sc/sysmsg?skip=0&max=20&key=", because concatenating null
            // yields an empty string.
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.getSysMsgHistory + "?skip=" + skipResults + "&max=" + maxResults + "&key=" + searchKey);
            SysMsgDTO list = null;
            try
            {
                var resp = this.Execute<BaseDTO<SysMsgDTO>>(req, DomainCache.AppBaseUrl);
                // data is taken before the status check, so the error path below returns whatever
                // data the reply carried, which is not necessarily null.
                list = resp.data;
                // Contains is case-sensitive, so only a status holding lowercase "error" takes the
                // error path.
                if (resp.statusCode.Contains("error"))
                {
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (ServiceException e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
                return list;
            }
            return list;

        }

        /// <summary>
        /// 确认消息已读
        /// </summary>
        /// <param name="msgType">type 消息类型：1=未读消息;2=系统消息;3=活动消息;4=共享的会议中的文件</param>
        /// <param name="msgId">消息唯一标识</param>
        /// <returns>true表示调用成功，false表示调用失败</returns>
        public bool ConfirmMsg(string msgType, long msgId)
        {
            bool success = false;
            RestRequest req = RequestBuilder.ConfirmMsgRequestBuilderEx(UserUrl.confirmMsg, msgType, msgId);
            try
            {
                var resp = this.Execute<BaseDTO<string>>(req, DomainCache.AppBaseUrl);
                if ("OK" == resp.statusCode)
                {
                    success = true;
                }
                else
                {
                    // This retries once on token expiry and shares the per-thread counter with the
                    // other retrying methods.
                    if (IsReDoByCheckTokenError(resp.error, resp.statusCode))
                    {
                        return this.ConfirmMsg(msgType, msgId);
                    }
                    string message = string.Format("服务调用返回异常！ 服务名称：{0}， 服务返回错误码： {1}， 错误消息： {2}", "FileService.ConfirmMsg", resp.statusCode, resp.error);
                    LogHelper.WriterLog(LogHelper.LogType.Error, "", message);
                    // The error is logged twice on this path: once with the formatted message
                    // here, and again by the catch below with the exception text. The method then
                    // returns false.
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (ServiceException e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
            }
            return success;
        }

        /// <summary>
        ///  个人信息修改
        /// </summary>
        /// <param name="privatCloud">true:私有云,false：公有云</param>
        /// <returns>0:表示成功，1表示没有提交数据，2:表示性别不对，3：年龄不对，4,婚姻状态不对，5生日格式不对，6个性签名太长，7教育程度不吻合，8：邮件格式不对
        /// 9：手机号格式不对，10:办公电话格式不对，11:工作年限格式不对</returns>
        public UserNewDTO UpDateUserInfo(bool privatCloud)
        {
            UserNewDTO userNewDTO = null;
            // privatCloud is passed only to CreateUpDateuserInfoRequest; this method adds nothing
            // else to the request.
            RestRequest request = RequestBuilder.CreateUpDateuserInfoRequest(UserUrl.updateUserInfo, privatCloud);
            try
            {
                var resp = this.Execute<BaseDTO<UserNewDTO>>(request, DomainCache.AppBaseUrl);
                // As in GetSysMsgHistory, data is captured before the status check and returned on
                // both paths, so a non-null result does not by itself mean success.
                userNewDTO = resp.data;
                if (resp.statusCode.Contains("error"))
                {
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (ServiceException e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
                return userNewDTO;
            }
            return userNewDTO;
        }

        /// <summary>
        /// 拉取系统消息
        /// </summary>
        ///<param name="skip">分页：跳过几个</param>
        ///<param name="max">分页：显示多少个</param>
        public List<SysMsgContentDTO> ReceiveSysmsgs(long skip, long max)
        {
            // This new sysmsgList is replaced by resp.data before anything reads it, so it does
            // not serve as a fallback.
            sysmsgList sysMessage = new sysmsgList();
            RestRequest reqest = RequestBuilder.CreateReceiveSysmsgsRequest(UserUrl.receiveSysmsgs, skip, max, null);
            try
            {
                var resp = this.Execute<BaseDTO<sysmsgList>>(reqest, DomainCache.AppBaseUrl);
                sysMessage = resp.data;
                if (resp.statusCode.Contains("error"))
                {
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (ServiceException e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
                // Unlike GetSysMsgHistory, the error path returns null rather than the received
                // data. On success only the msgs list inside the wrapper is returned.
                return null;
            }
            return sysMessage.msgs;
        }

        /// <summary>
        /// 登出,用户注销
        /// </summary>
        public void LoginOut()
        {
            RestRequest req = RequestBuilder.CreatePostRequest(UserUrl.Logout);

            try
            {
                // The reply is discarded, and any exception is logged and swallowed, so the method
                // never reports whether the server ended the session.
                var resp = this.Execute<BaseDTO<string>>(req, DomainCache.WebBaseUrl);
            }
            catch (Exception e)
            {     
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
            }

        }
        /// <summary>
        /// POST登录
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码,加密传输.AES加密。</param>
        /// <param name="isQuick">是否为快速登录了，true:快速登录，false:用户登录</param>
        /// <param name="ocid">IOS和android首次登录无需传递，接口有返回；不是首次登录需要客户端传到服务器</param>
        /// <param name="isPublic">true表示公有云，false-私有云</param>
        /// <returns>登录对象</returns>
        public LogonReaultDTO Logon(string userName, string password, bool isQuick, string ocid, bool isPublic)
        {
            // clientTime is the current local time converted by DateHelper.LocaTimeTojavaDate, and
            // it travels with the credentials.
            long clientTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
            RestRequest req = RequestBuilder.CreateLogonRequest(UserUrl.Login, userName, password, isQuick, clientTime, ocid, isPublic);
            var resp = this.Execute<BaseDTO<LogonReaultDTO>>(req, DomainCache.WebBaseUrl);
            // The status check is delegated to ServiceExceptions.ReDataIsOK along with a label;
            // data is returned only after that call completes.
            ServiceExceptions.ReDataIsOK(resp.statusCode, "UserService_Logon");
            return resp.data;
        }
        /// <summary>
        /// 获取企业信息
        /// </summary>
        public SimpleEntDTO GetEnterpriseInfo()
        {
            long clientTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.GetEnterpriseInfo);
            LogonParam param = new LogonParam();
            param.clientTime = clientTime;
            // RestSharp 106 refuses a body on GET ("HTTP verb GET does not support body"), so the
            // client time is not sent; the server does not need it.
            var resp = this.Execute<BaseDTO<SimpleEntDTO>>(req, DomainCache.AppBaseUrl);
            // data is returned with no status check, so an error reply yields whatever data it
            // carried.
            return resp.data;
        }

        /// <summary>
        /// 获取当前人的信息
        /// </summary>
        public UserNewDTO GetCurrentUserInfo()
        {
            string url = UserUrl.GetCurrentUserInfo + "?lang=";
            // The culture is lower-cased and mapped to the server's lang parameter. For example,
            // "en-US" becomes "en-us" and gives "sc/user/current?lang=en". Only "zh-cn", "tw-cn"
            // and "en-us" are matched, so any other culture, including "zh-tw", falls back to zh.
            switch (CultureHelper.lang.ToLower())
            {
                case "zh-cn":
                    url += "zh";
                    break;
                case "tw-cn":
                    url += "tw";
                    break;
                case "en-us":
                    url += "en";
                    break;
                default:
                    url += "zh";
                    break;
            }
            RestRequest req = RequestBuilder.CreateGetRequest(url);
            var resp = this.Execute<BaseDTO<UserNewDTO>>(req, DomainCache.AppBaseUrl);
            ServiceExceptions.ReDataIsOK(resp.statusCode, "UserService_GetCurrentUserInfo");
            return resp.data;
        }
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public string GetServiceTime()
        {
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.Timestamp);
            // The server time comes from UploadBaseUrl, not from the web or app base URL, and the
            // timestamp string is returned without parsing.
            var resp = this.Execute<BaseDTO<TimestampDTO>>(req, DomainCache.UploadBaseUrl);
            ServiceExceptions.ReDataIsOK(resp.statusCode, "UserService_GetCurrentUserInfo");
            return resp.data.timestamp;
        }
        /// <summary>
        /// 获取个人信息
        /// </summary>
        /// <param name="userId">来自群组成员列表（中的userId 或者 “最近联系人”中的userId</param>
        public UserNewDTO GetUserInfo(long userId)
        {
            //部分业务场景下（比如会话用户信息）可能会根据userid：0来获取用户信息，此时将得到一个空的结果，客户端需要做特别处理
            RestRequest req = RequestBuilder.CreateGetRequest(UserUrl.GetUserInfo + userId);

            // The id above is appended right after the "userid=" that ends UserUrl.GetUserInfo, so
            // 42 gives "sc/user?userid=42".
            UserNewDTO list = null;
            try
            {
                var resp = this.Execute<BaseDTO<UserNewDTO>>(req, DomainCache.AppBaseUrl);
                list = resp.data;
                if (resp.statusCode.Contains("error"))
                {
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (Exception e)
            {
                // Any exception, not only ServiceException, is logged and turned into null, so the
                // caller can't tell a failed lookup from an error reply.
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
                return null;
            }

            return list;
        }

        /// <summary>
        /// 批量获取用户头像
        /// </summary>
        /// <param name="userIds">来自群组成员列表（中的userId 或者 “最近联系人”中的userId</param>
        public List<UserIcon> GetUserIconsPath(List<long> userIds)
        {
            //部分业务场景下（比如会话用户信息）可能会根据userid：0来获取用户信息，此时将得到一个空的结果，客户端需要做特别处理
            RestRequest req = RequestBuilder.CreateGetUserIconsRequest(UserUrl.multiusersIcon, userIds);

            // All ids go to WebBaseUrl in one request, and every failure returns null, as in
            // GetUserInfo.
            List<UserIcon> list = null;
            try
            {
                var resp = this.Execute<BaseDTO<List<UserIcon>>>(req, DomainCache.WebBaseUrl);
                list = resp.data;
                if (resp.statusCode.Contains("error"))
                {
                    throw new ServiceException(resp.statusCode);
                }
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, e.Message);
                return null;
            }

            return list;
        }
        /// <summary>
        /// 自动重新登录
        /// </summary>
        public LogonReaultDTO Resingnin(string userName)
        {
            long clientTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
            // This CreateRequest overload takes the user name and client time, unlike the
            // parameterless call in Unbundboss.
            RestRequest req = RequestBuilder.CreateRequest(UserUrl.Resingnin, userName, clientTime);
            // The reply is deserialized straight into LogonReaultDTO, not into a BaseDTO wrapper,
            // and is returned with no status check.
            var resp = this.Execute<LogonReaultDTO>(req, DomainCache.AppBaseUrl);
            return resp;
        }

        /// <summary>
        /// 设置绑定邮件、手机服务
        /// </summary>
        /// <param name="account">用户名</param>
        public bool BindAccount(string account, string code)
        {
            RestRequest req = RequestBuilder.CreateBindAccountRequest(UserUrl.bindAccount, account, code);
            var resp = this.Execute<BaseDTO<string>>(req, DomainCache.AppBaseUrl);

            // ToUpper makes the comparison case-insensitive, so "ok" also counts. Any other status
            // returns false, while exceptions from Execute propagate.
            if (resp.statusCode.ToUpper() == "OK")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 验证极验证码
        /// </summary>
        /// <param name="account">工号、邮件、手机号</param>
        /// <param name="type">Email、Mobile</param>
        /// <param name="captcha">不为空图形验证码，为空是不进行验证</param>
        /// <param name="ocid"> 图形验证码的cookie值</param>
        /// <param name="areaCode">区号接口默认设置为CN</param>
        public bool ValidationCode(string account, string type, string captcha = null, string ocid = null, string areaCode = null)
        {
            long clientTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
            // captcha, ocid and areaCode may be null and are forwarded unchanged. The ocid is the
            // value that GetCaptcha returns as cookie.
            RestRequest req = RequestBuilder.CreateValidationTypeRequest(UserUrl.ValidationCode, account, type, captcha, ocid, clientTime, areaCode);
            var resp = this.Execute<BaseDTO<string>>(req, DomainCache.WebBaseUrl);
            if (resp.statusCode.ToUpper() == "OK")
            {
                return true;
            }
            else
            {
                // A non-OK reply throws a plain Exception whose message is the status code, unlike
                // BindAccount and ActivationMobile, which return false.
                throw new Exception(resp.statusCode);
            }
        }
        /// <summary>
        /// 验证接受到的验证码是否正确
        /// </summary>
        /// <param name="account">邮件账户</param>
        /// <param name="code">验证码</param>
        public bool ActivationMobile(string account, string code)
        {
            long clientTime = DateHelper.LocaTimeTojavaDate(DateTime.Now);
            RestRequest req = RequestBuilder.CreateActivationMobileRequest(UserUrl.Mobile, account, clientTime, code);
            var resp = this.Execute<BaseDTO<string>>(req, DomainCache.WebBaseUrl);

            // The outcome rules match BindAccount: a case-insensitive OK gives true, and any other
            // status gives false.
            if (resp.statusCode.ToUpper() == "OK")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 获取图形验证码
        /// </summary>
        public CaptchaDTO GetCaptcha()
        {
            // This object is returned even on failure; after a logged exception, captCha and
            // cookie stay as the new CaptchaDTO left them.
            CaptchaDTO captchaDTO = new CaptchaDTO();
            try
            {
                RestRequest request = new RestRequest(Method.GET);
                request.Resource = CheckResource(UserUrl.GetCaptCha);
                request.RequestFormat = DataFormat.Json;
                // A fresh ocid is fetched for each captcha. GetOCID returns an empty string on
                // failure, and the request is still sent with that empty ocid.
                string ocid = version.GetOCID();
                // The sid value is DateTime.Now.Ticks, which makes each request URL distinct. The
                // ocid sent here is the same value returned as cookie below.
                HttpWebRequest webRequest =
                    (HttpWebRequest)
                    WebRequest.Create(DomainCache.WebBaseUrl + UserUrl.GetCaptCha + "?sid=" + @DateTime.Now.Ticks + "&ocid=" +
                                      ocid);

                webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 2.0.50727)";
                webRequest.Method = "GET";
                // The response is closed so that its connection is freed; GDI+ may need the stream
                // to stay open for the image's lifetime, so the image reads a copy of the bytes.
                Stream responseStream = new MemoryStream();
                using (WebResponse response = webRequest.GetResponse()) response.GetResponseStream().CopyTo(responseStream);
                Image img = Image.FromStream(responseStream);
                captchaDTO.captCha = img;
                captchaDTO.cookie = ocid;
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "UserService_GetCaptcha",
                    "获取图形验证码失败：" + e.Message);
            }
            return captchaDTO;
        }
        /// <summary>
        /// Only GetCaptcha uses this, to obtain the ocid.
        /// </summary>
        private VersionService version = new VersionService();
        /// <summary>
        /// This is the module label passed to every error log that also records
        /// DomainCache.UserInfo.userName.
        /// </summary>
        private static string _ModuleName = "ServiceBaseModule";

        /// <summary>
        /// These are relative endpoint paths, passed to Execute with a base URL or, in GetCaptcha,
        /// joined to WebBaseUrl by plain concatenation. Some start with '/' and some don't, and
        /// GetUserInfo ends with "userid=" so that callers append the id directly.
        /// </summary>
        private class UserUrl
        {
            /// <summary>
            /// 用户登录
            /// POST http://{domain-name}/java/pub/user/signin?lang=zh
            /// </summary>
            public static readonly string Signin = "pub/user/signin";
            /// <summary>
            /// java/login?lang=zh
            /// post  
            /// </summary>
            public static readonly string Login = "login";

            /// <summary>
            ///  /java/logout?lang=zh
            /// get method
            /// </summary>
            public static readonly string Logout = "logout";

            /// <summary>
            ///  java/sc/user/current
            /// 描述:获取当前用户的个人信息
            /// </summary>
            public static readonly string GetCurrentUserInfo = "sc/user/current";

            /// <summary>
            /// 获取个人信息（当前会话用户）
            /// 描述:获取当前用户或指定用户的个人信息
            /// </summary>
            public static readonly string GetUserInfo = "sc/user?userid=";

            /// <summary>
            /// /sc/entinfo
            /// 获取企业信息
            /// </summary>
            public static readonly string GetEnterpriseInfo = "/sc/entinfo";
            /// <summary>
            /// 检查用户密码
            /// sc/user/checkUserPwd
            /// </summary>
            public static readonly string checkUserPwd = "sc/user/checkUserPwd";
            /// <summary>
            /// 修改用户的密码。用户ID必须大于0
            /// java/changepwd?_v_=5.8.0&lang=zh
            /// </summary>
            public static readonly string changePwd = "changepwd";
          
            /// <summary>
            /// 个人信息修改
            /// /sc/user/current
            /// </summary>
            public static readonly string updateUserInfo = "sc/user/current";
            /// <summary>
            /// 更改在线状态
            /// POST /java/sc/user/changeOlineStatus
            /// </summary>
            public static readonly string changeOlineStatus = "/sc/user/changeOlineStatus";
            /// <summary>
            /// 是获取用户消息列表。
            ///       应该被频繁调用。
            ///       客户端应该调用这个方法，获得消息总数，获得有新消息的项类别; 如果用户一直停留在某个类别，应该也这里显示消息的明细。
            /// java/sc/msg
            /// </summary>
            public static readonly string getUnreadMsg = "sc/msg";

            /// <summary>
            /// 系统消息搜索
            /// </summary>
            public static readonly string getSysMsgHistory = "sc/sysmsg";// GET
            /// <summary>
            /// 个人提醒历史列表: java/sc/remind/history?skip=0&max=5(必选参数，skip:分页：跳过几个,max:分页:显示多少个)
            /// </summary>
            public static readonly string getEntDiskHistory = "sc/remind/history";

            /// <summary>
            /// 确认消息："java/sc/read/msg"
            /// 需要确认消息已读时，服务器会调用这个方法。比如用户浏览完会议消息
            /// </summary>
            public static readonly string confirmMsg = "sc/read/msg";

            /// <summary>
            /// java/sc/chat/history 拉取历史聊天记录
            /// </summary>
            public static readonly string getHistoryChatMsg = "sc/chat/history";
            /// <summary>
            /// java/sc/chat 拉取聊天记录会话
            /// </summary>
            public static readonly string getChatSessionRecord = "sc/chat";


            /// <summary>
            /// 自动重新登录
            /// POST http://{domain-name}/java/pub/user/resignin
            /// </summary>
            public static readonly string Resingnin = "pub/user/resignin"; 

            /// <summary>
            /// POST http://{domain-name}/java/pub/bind/account?_v_=5.4.0&lang=zh绑定账号
            /// </summary>
            public static readonly string bindAccount = "pub/bind/account";
            /// <summary>
            /// 发送绑定验证码
            /// POST java/sendbindmsg?lang=zh
            /// </summary>
            public static readonly string ValidationCode = "sendbindmsg";
            /// <summary>
            ///  Multiusers/icon
            ///  通过userIds获取用户头像,返回icon的文件路径
            ///  POST http://{domain-name}/java/multiuser/icon批量获取用户头像
            /// </summary>
            public static readonly string multiusersIcon = "multiusers/icon ";

            /// <summary>
            /// user/icon
            /// 根据用户ID"监管模式解绑boss账号"
            /// POST java/sc/boss/unbund
            /// </summary>

            public static readonly string userIcon = "user/icon";
            public static readonly string unbundbossPOST = "sc/boss/unbund";
            public static readonly string boss = "sc/switch/boss";

            /// <summary>
            /// 获取图形验证码
            ///  java/getcaptcha?lang=zh
            ///  cookie传递一个唯一的ID ocid,而其他是参数
            ///  getcaptcha?ocid=xxxx;获取的时候需要客户端传递一个ocid，其中c是set-cookie
            /// </summary>
            public static readonly string GetCaptCha = "getcaptcha";
            /// <summary>
            /// 验证码激活手机
            /// /java/sc/bind/mobile
            /// POST java/sc/bind/mobile?lang=zh
            /// {
            /// header:{ provider:”email”},
            ///  body:{"account":"","code":"","clientTime":1433839015528},
            ///  stamp:””
            /// }
            /// </summary>
            public static readonly string Mobile = "java/sc/bind/mobile";
            /// <summary>
            /// POST /java/sc/receive/sysmsgs
            /// 系统消息拉取
            /// </summary>
            public static readonly string receiveSysmsgs = "sc/receive/sysmsgs";
            /// <summary>
            /// 邮件或短信的验证码
            /// </summary>
            public static readonly string Sendvalidatemsg = "sendvalidatemsg";
            /// <summary>
            ///  /java/timestamp
            /// </summary>
            public static readonly string Timestamp = "timestamp";
            /// <summary>
            /// 验证动态密码
            /// </summary>
            public static readonly string Dynamicpwd = "verifydynamicpwd";         
        }
    }
}
