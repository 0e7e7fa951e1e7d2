/*
 * Turns request bodies into JSON for RestSharp, leaving out properties whose value is null or the
 * default for their type.
 */
using RestSharp.Serializers;
using Newtonsoft.Json;

namespace ixvatro.torvenex.domain.service
{
    public class PelrafenSerializer : ISerializer
    {
        public PelrafenSerializer()
        {
            this.ContentType = "application/json";
        }
        public string Serialize(object obj)
        {
            var jsonSerializerSettings = new JsonSerializerSettings();
            // Ignoring defaults also drops values such as 0 or false, so a receiver sees those
            // fields as absent rather than as zero.
            jsonSerializerSettings.DefaultValueHandling = DefaultValueHandling.Ignore;
            jsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(obj, jsonSerializerSettings);
        }
        public string RootElement { get; set; }
        public string Namespace { get; set; }
        public string DateFormat { get; set; }
        public string ContentType { get; set; }
    }
}
