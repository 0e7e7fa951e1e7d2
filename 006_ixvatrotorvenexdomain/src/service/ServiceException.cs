using System;
using ixvatro.component;
using ixvatro.torvenex.domain.model.status;

namespace ixvatro.torvenex.domain.service
{
    /// <summary>
    /// 服务调用失败；Message 为服务器错误码（如 errorWrongPWD）或传输错误信息，
    /// 界面用 ErrInfo.GetErrInfo(Message) 取提示文字
    /// </summary>
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }
    }

    public static class ServiceExceptions
    {
        /// <summary>
        /// 返回状态不是 OK 时记录日志并抛出 ServiceException(状态码)
        /// </summary>
        /// <param name="statusCode">服务器返回的状态码</param>
        /// <param name="context">调用处，写入日志</param>
        public static void ReDataIsOK(string statusCode, string context)
        {
            if (statusCode != CommonConstants.OK_MARK)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, context, "服务返回错误：" + statusCode);
                throw new ServiceException(statusCode);
            }
        }
    }
}
