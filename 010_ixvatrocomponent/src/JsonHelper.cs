/*
 * Thin wrappers over Json.NET with its default settings, so JSON member names match property names
 * as written, e.g. msgId.
 */
using Newtonsoft.Json;

namespace ixvatro.component
{
    public static class JsonHelper
    {
        public static T JsonDeserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string JsonSerialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
