/*
 * Fetches skin-colour settings and an enterprise logo image from the server, using relative paths
 * kept in a nested class. The skin colour goes through the shared request helpers against the app
 * base URL and unwraps the data field of the response wrapper. The logo is fetched by a raw HTTP
 * GET against the web base URL and decoded into an image. Both methods log any exception and
 * return null instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using System.Drawing;
namespace ixvatro.torvenex.domain.service
{
    public class PubInterfaceService : ServiceBase
    {

        public SkincolorModel GetSkincolor()
        {
            SkincolorModel result = null;
            try
            {
                var request = RequestBuilder.CreateGetRequest(PublicInterfaceUrl.GetSkincolor);
                result = ExecuteTo40<BaseDTO<SkincolorModel>>(request,DomainCache.AppBaseUrl).data;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "PubInterfaceService_GetSkincolor", "获取系统肤色出错:" + ex.Message);
            }
            return result;
        }
        
        public Image GetEntLogo(string type, string thumb)
        {
            Image result = null;
            try
            {
                // The format puts thumb in slot {0} and type in slot {1}, so type "a" with thumb
                // "s" gives "ent/logo/s/a", appended to the web base URL.
                HttpWebRequest request = WebRequest.Create(DomainCache.WebBaseUrl + string.Format(PublicInterfaceUrl.GetEntLogo, thumb, type)) as HttpWebRequest;
                request.Method = "GET";
                request.ProtocolVersion = HttpVersion.Version11;
                // The response is closed before decoding, so its connection is freed even when the
                // bytes are not an image; the image reads the copy. Any failure is logged and yields null.
                var stream = new MemoryStream();
                using (var response = request.GetResponse()) response.GetResponseStream().CopyTo(stream);
                result = Image.FromStream(stream);
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "PubInterfaceService_GetEntLogo", "获取自定义logo出错:" + ex.Message);
            }
            return result;
        
        }

        private class PublicInterfaceUrl
        {
            /// <summary>
            /// 获取肤色信息(返回：SkincolorModel)
            /// </summary>
            public static readonly string GetSkincolor = "pub/skincolor";

            /// <summary>
            /// 获取企业logo
            /// </summary>
            public static readonly string GetEntLogo = "ent/logo/{0}/{1}";
            
        }
    }
}
