// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>接口出错：以 statusCode = Code 的信封应答（客户端认得的错误码）</summary>
    public class ApiError : Exception
    {
        public string Code;
        public ApiError(string code, string error = null) : base(error ?? code) { Code = code; }
    }

    /// <summary>
    /// 路由与信封。三个根：W = /os/，A = /os/java/，U = /。处理函数返回数据（包进 OK 信封）、
    /// IResult（原样，如图片/文本）或抛 ApiError（错误信封）。总是 HTTP 200。
    /// 处理函数在 Store.Sync 锁内执行，POST 之后存盘。
    /// </summary>
    public static class Api
    {
        public const string W = "/os/", A = "/os/java/", U = "/";

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNamingPolicy = null,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
            PropertyNameCaseInsensitive = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static void Get(WebApplication app, string bas, string path, Func<Req, object> h, bool anon = false)
            => Map(app, "GET", bas, path, h, anon);

        public static void Post(WebApplication app, string bas, string path, Func<Req, object> h, bool anon = false)
            => Map(app, "POST", bas, path, h, anon);

        public static void Map(WebApplication app, string method, string bas, string path, Func<Req, object> h, bool anon)
        {
            app.MapMethods(bas + path.Trim().TrimStart('/'), new[] { method }, async (HttpContext ctx) =>
            {
                var r = await Req.Read(ctx);
                object result;
                try
                {
                    lock (Store.Sync)
                    {
                        if (!anon && r.User == null) throw new ApiError("errorTokenInvalid");
                        result = h(r);
                        if (method == "POST") Store.Save();
                    }
                }
                catch (ApiError e)
                {
                    return Fail(e.Code, e.Message);
                }
                return result as IResult ?? Ok(result);
            });
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static IResult Ok(object data) => Envelope("OK", null, data);

        public static IResult Fail(string code, string error = null) => Envelope(code, error ?? code, null);

        public static IResult Envelope(string code, string error, object data)
        {
            string body = JsonSerializer.Serialize(new { statusCode = code, error, responseTimeStamp = Now, data }, Json);
            return Results.Text(body, "application/json; charset=utf-8");
        }
    }

    /// <summary>
    /// 一次请求：BaseParam 信封 {boss, lang, async, data}（无 data 成员时整个正文即 data）、查询串、当前用户。
    /// 取值宽松：缺的成员为 0/false/null，数字可为字符串，名字不分大小写并可给别名。
    /// </summary>
    public class Req
    {
        public HttpContext Ctx;
        public JsonNode Body;
        public JsonNode Data;
        public User User;
        public string Token;

        public static async Task<Req> Read(HttpContext ctx)
        {
            var r = new Req { Ctx = ctx };
            if (!ctx.Request.HasFormContentType)
            {
                string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                try { r.Body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text); } catch (JsonException) { }
            }
            else
            {
                var form = await ctx.Request.ReadFormAsync();
                try { r.Body = JsonNode.Parse(form["param"].ToString() is { Length: > 0 } p ? p : "null"); } catch (JsonException) { }
            }
            r.Data = r.Body is JsonObject o && Get(o, "data") is JsonNode d ? d : r.Body;
            r.Token = ctx.Request.Headers["ut"].ToString();
            if (string.IsNullOrEmpty(r.Token)) r.Token = ctx.Request.Query["ut"].ToString();
            r.User = Auth.UserOf(r.Token);
            return r;
        }

        /// <summary>BaseParam.boss / async / lang</summary>
        public bool Boss => J.Bool(Body, "boss") || J.Bool(Q("boss"));
        public bool Async => J.Bool(Body, "async") || J.Bool(Data, "async");
        public string Lang => J.Str(Body, "lang") ?? Q("lang") ?? "zh";

        /// <summary>查询串参数，名字不分大小写；没有时为 null</summary>
        public string Q(string name)
        {
            foreach (var kv in Ctx.Request.Query)
                if (string.Equals(kv.Key.Trim(), name, StringComparison.OrdinalIgnoreCase)) return kv.Value.ToString().Trim();
            return null;
        }
        public long QLong(string name) => J.Long(Q(name));

        public string Str(params string[] names) => J.Str(Data, names);
        public long Long(params string[] names) => J.Long(Data, names);
        public bool Bool(params string[] names) => J.Bool(Data, names);
        public JsonArray Arr(params string[] names) => J.Node(Data, names) as JsonArray ?? new JsonArray();

        /// <summary>上传的文件（multipart 的 file 部分），没有时为 null</summary>
        public IFormFile File => Ctx.Request.HasFormContentType ? Ctx.Request.Form.Files.FirstOrDefault() : null;

        internal static JsonNode Get(JsonObject o, string name)
        {
            foreach (var kv in o)
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }
    }

    /// <summary>宽松的 JSON 取值</summary>
    public static class J
    {
        public static JsonNode Node(JsonNode n, params string[] names)
        {
            if (n is not JsonObject o) return null;
            foreach (string name in names)
                if (Req.Get(o, name) is JsonNode v) return v;
            return null;
        }

        public static string Str(JsonNode n, params string[] names)
        {
            var v = Node(n, names);
            if (v == null) return null;
            return v is JsonValue jv && jv.TryGetValue(out string s) ? s : v.ToJsonString();
        }

        public static long Long(JsonNode n, params string[] names) => Long(Str(n, names));

        public static bool Bool(JsonNode n, params string[] names) => Bool(Str(n, names));

        public static long Long(string s)
        {
            if (long.TryParse(s, out long l)) return l;
            return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
        }

        public static bool Bool(string s) => s != null && (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1");

        /// <summary>数组成员转成 long 列表（数字或字符串均可）</summary>
        public static List<long> Longs(JsonArray a) => a.Select(x => Long(x is JsonValue v && v.TryGetValue(out string s) ? s : x?.ToJsonString())).ToList();
    }
}
