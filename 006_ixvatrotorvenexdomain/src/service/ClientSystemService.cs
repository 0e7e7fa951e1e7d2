/*
 * Fetches from a given server the file suffixes that may not be uploaded. GetService trims the
 * address, adds a plain http scheme, and turns a blank address or any failure into an empty
 * string.
 */
namespace ixvatro.torvenex.domain.service
{
    public class ClientSystemService : ServiceBase
    {
        private class FileUrl
        {
            public static readonly string GetFileList = "unsupporttype";
        }

        /// <summary>
        /// 获取不支持上传文件类型（后缀）
        /// </summary>
        /// <returns></returns>
        public string GetUnsupportType(string serviceUrl)
        {
            RestSharp.RestRequest request = RequestBuilder.CreateGetRequest(FileUrl.GetFileList);
            //返回 {"statusCode":"OK","data":".asp,.sys,.vxd,.386"}
            string ss = ExecuteReContent(request, serviceUrl);
            string[] jsonArray = ss.Split(':');
            // Relies on no colon appearing before the data value.
            string outStr = jsonArray[2].Substring(1, jsonArray[2].Length - 3);
            return outStr;
        }

        /// <summary>
        /// 获取指定服务器不支持上传的文件类型，失败时返回空字符串
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public string GetService(string ip)
        {
            ip = ip.Trim();
            if (ip == string.Empty)
            {
                return string.Empty;
            }
            try
            {
                // Any exception, whether from the request, the split or the index, gives the same
                // empty result as a blank address.
                return GetUnsupportType("http://"+ip + "/");
            }
            catch(System.Exception)
            {
                return string.Empty;
            }
        }
    }
}
