/*
 * Keeps the client's session state in static fields shared by the whole process: server name,
 * login result, user and enterprise info, disk size, credentials and exit flags. The URL
 * properties join the scheme chosen by IsHttps to a DomainConst template filled with ServerName.
 * ServerName must therefore be set before any service builds a request, because those getters
 * throw ApplicationException while it is null. Setting SysIsOutClose raises pelrafenDomainEvent so
 * subscribers can react to the system closing. The service classes read AppBaseUrl on every call,
 * and the token-retry checks read OutCode and SysIsOutClose.
 */
using System;
using ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.domain
{
    public static class DomainCache
    {
        /// <summary>
        /// 当用户退出办公OS时调用的事件，通知oalocation回到oalocation流程中开始处
        /// </summary>
        public static event PelrafenDomainDelegate.pelrafenDomainHandler pelrafenDomainEvent;
        private static SimpleEntDTO _enterpriseInfo;
        private static UserNewDTO _userInfo;
        private static LogonReaultDTO _logonDto;
        private static DisksiseDTO _diskSizeDTO;
        private static string _serverName;
        private static string _serverHomeURL;
        private static bool _isQucik;
        private static string _pasword;
        private static string _publicKey;
        private static bool _sysIsOutClose = false;
        private static string _outCode;
        private static bool _isHttps = false;
        private static string _enableHTTPS = string.Empty;
        /// <summary>
        /// Message used by every ApplicationException thrown here when a required value has not
        /// been set yet.
        /// </summary>
        private static string NotInitDomainCache = "Domain Cache 没有初始化";
        
        public static bool ActivationBossModel = false;

        public static string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        public static bool IsQuick
        {
            get { return _isQucik; }
            set { _isQucik = value; }
        }
        public static string Password
        {
            get { return _pasword; }
            set { _pasword = value; }
        }
        public static string PublicKey
        {
            get { return _publicKey; }
            set { _publicKey = value; }
        }

        public static SimpleEntDTO EnterpriseInfo
        {
            get
            {
                // Unlike UserInfo, a missing enterprise record is an error, so callers must assign
                // EnterpriseInfo before reading it.
                if (_enterpriseInfo == null)
                {
                    throw new ApplicationException(NotInitDomainCache);
                }
                return _enterpriseInfo;
            }
            set
            {
                _enterpriseInfo = value;
            }
        }

        public static UserNewDTO UserInfo
        {
            get
            {
                // A new empty UserNewDTO is returned on every read while nothing is set, so
                // changes made to that instance are not kept.
                if (_userInfo == null)
                {
                    return new UserNewDTO();
                }
                return _userInfo;
            }
            set
            {
                _userInfo = value;
            }
        }

        public static LogonReaultDTO LogonDTO
        {
            get {
                return _logonDto;
            }
            set {
                _logonDto = value;
            }
        }

        public static DisksiseDTO DiskSizeDTO
        {
            get { return _diskSizeDTO; }
            set { _diskSizeDTO = value; }
        }

        public static string AppBaseUrl
        {
            get
            {
                //动态的返回http或https
                if (ServerName == null)
                {
                    throw new ApplicationException(NotInitDomainCache);
                }
                // For example, with IsHttps true the result is "https", then "://", then
                // ServerName, then "/os/java/".
                return EnableHTTPS + string.Format(DomainConst.AppServiceUrlTemplate, new object[] { ServerName });
            }
        }
        
        public static string FileServiceUrl
        {
            get
            {
                if (ServerName == null)
                {
                    throw new ApplicationException(NotInitDomainCache);
                }
                return EnableHTTPS + string.Format(DomainConst.AppFileSerciceTemplate, new object[] { ServerName });
            }
        }

        public static string WebBaseUrl
        {
            get
            {
                if (ServerName == null)
                {
                    throw new ApplicationException(NotInitDomainCache);
                }
                return EnableHTTPS + string.Format(DomainConst.WebUrlTemplate, new object[] { ServerName });
            }
        }

        public static string UploadBaseUrl
        {
            get
            {
                if (ServerName == null)
                    throw new ApplicationException(NotInitDomainCache);
                return EnableHTTPS + String.Format(DomainConst.UploadUrlTemplate, ServerName);
            }
        }

        public static string VersionCheckUrl
        {
            get
            {
                if (ServerName == null)
                    throw new ApplicationException(NotInitDomainCache);
                return EnableHTTPS + String.Format(DomainConst.VersionCheckUrlTemplate, ServerName);
            }
        }

        
        /// <summary>
        /// 系统是否要关闭
        /// </summary>
        public static bool SysIsOutClose
        {
            get { return _sysIsOutClose; }
            // The event fires on every assignment, even when the value is unchanged or set to
            // false. Handlers run synchronously inside this setter, so an exception from a handler
            // propagates to whoever set the flag.
            set {
                _sysIsOutClose = value;
                //事件调用
                if (pelrafenDomainEvent != null)
                {
                    pelrafenDomainEvent();
                }
            }
        }

        /// <summary>
        /// 退出代码
        /// </summary>
        public static string OutCode
        {
            get { return _outCode; }
            set { _outCode = value; }
        }
        /// <summary>
        /// 是否是https
        /// </summary>
        public static bool IsHttps
        {
            get { return _isHttps; }
            set {
                _isHttps = value;
            }
        }

        /// <summary>
        /// 根据是否是https动态的返回http和https字符
        /// </summary>
        public static string EnableHTTPS
        {

            get
            {
                // DomainConst.EnableHTTPS is the bare "{0}" format, so this yields exactly "https"
                // or "http", without "://".
                if (IsHttps)
                {
                    return string.Format(DomainConst.EnableHTTPS, DomainConst.https);
                }
                else
                {
                    return string.Format(DomainConst.EnableHTTPS, DomainConst.http);
                }
            }
        }

        public static string ServerHomeURL
        {
            get
            {
                // An explicit value wins; otherwise it is built on each read. If ServerName is
                // also null, the concatenation yields only the scheme and "://", and no exception
                // is thrown.
                return _serverHomeURL ?? EnableHTTPS + "://" + ServerName;
            }
            set
            {
                _serverHomeURL = value;
            }
        }
    }
}
