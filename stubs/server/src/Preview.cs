// Stand-in for the document server that the client talks to (can't be had)
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Server
{
    /// <summary>文件某个版本的转换结果（convertType "1" 成 pdf、"3" 成 html）；status 3 成功、4 失败</summary>
    public class Conversion { public long fileId, version; public string convertType, content; public int status; }

    /// <summary>预览取文件的一次性钥匙（preview/check 给出，查看页以它取内容）</summary>
    public class PreviewKey { public string key, content, mime; public long time; }

    /// <summary>
    /// 预览：G12 sc/conv/file 转换（pdf 原样；docx/pptx 的文字排成 pdf；xlsx 的表排成 html），F5 的 convStatus 由转换结果算出，
    /// G13 preview/check 给出转换后文件的地址，以及浏览器打开的查看页 W pdfviewer.html、W fileviewer.html。
    /// </summary>
    public static class Preview
    {
        static List<Conversion> Convs => Store.Table<Conversion>("conversions");
        static List<PreviewKey> Keys => Store.Table<PreviewKey>("previewkeys");

        public static void Map(WebApplication app)
        {
            Api.Post(app, Api.A, "sc/conv/file", r =>
            {
                var f = Files.Check(r.User, Files.Find(r.Long("fileId")));
                string type = r.Str("convertType") == "3" ? "3" : "1";
                if (!Convs.Any(c => c.fileId == f.fileId && c.version == f.version && c.convertType == type)) Convs.Add(Convert(f, type));
                return "";
            });
            Files.Decorate += (f, u, o) =>
            {
                var c = Convs.Where(x => x.fileId == f.fileId && x.version == f.version).OrderBy(x => x.status).FirstOrDefault();
                if (c != null) o["convStatus"] = c.status;
            };
            Api.Post(app, Api.U, "preview/check", r =>
            {
                var f = Files.Check(r.User, Files.Find(r.Long("fileId")), r.Long("shareId"));
                string content = f.content, mime = MimeOf(f.name);
                if (r.Str("mode") != "image" && Path.GetExtension(f.name).ToLowerInvariant() != ".pdf")
                {
                    var c = Convs.FirstOrDefault(x => x.fileId == f.fileId && x.version == f.version && x.convertType == "1" && x.status == 3) ?? throw new ApiError("errorProcessing");
                    (content, mime) = (c.content, "application/pdf");
                }
                return new { url = "/preview/data/" + Key(content, mime), md5 = f.md5, size = f.size, name = f.name };
            });
            Api.Get(app, Api.U, "preview/data/{key}", r =>
            {
                var k = Keys.FirstOrDefault(x => x.key == (string)r.Ctx.Request.RouteValues["key"] && x.time > Api.Now - 3600_000);
                return k == null || k.content == null ? Results.NotFound() : Results.File(Path.Combine(Store.FilesDir, k.content), k.mime);
            }, anon: true);
            Api.Get(app, Api.W, "pdfviewer.html", r => Page(Path.GetFileName(r.Q("file") ?? ""), $"<iframe src=\"{WebUtility.HtmlEncode(r.Q("file"))}\" style=\"width:100%;height:95vh;border:0\"></iframe>"), anon: true);
            Api.Get(app, Api.W, "fileviewer.html", FileViewer);
        }

        public static string MimeOf(string name) => Path.GetExtension(name ?? "").ToLowerInvariant() switch
        {
            ".pdf" => "application/pdf", ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", ".gif" => "image/gif", ".bmp" => "image/bmp",
            ".mp3" => "audio/mpeg", ".mp4" => "video/mp4", ".mov" => "video/quicktime", ".avi" => "video/x-msvideo", ".txt" => "text/plain; charset=utf-8",
            ".html" or ".htm" => "text/html; charset=utf-8", _ => "application/octet-stream",
        };

        static string Key(string content, string mime)
        {
            var k = new PreviewKey { key = Guid.NewGuid().ToString("N"), content = content, mime = mime, time = Api.Now };
            Keys.RemoveAll(x => x.time < Api.Now - 3600_000);
            Keys.Add(k);
            Store.Save();
            return k.key;
        }

        static IResult Page(string title, string body) => Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body style=\"margin:0\">{body}</body></html>", "text/html; charset=utf-8");

        /// <summary>fileviewer.html?fi=文件&amp;fp=pic|aud|vid|html&amp;sid=分享&amp;ut=令牌：图片、音视频原样，表格用转换成的 html</summary>
        private static object FileViewer(Req r)
        {
            var f = Files.Check(r.User, Files.Find(r.QLong("fi")), r.QLong("sid"));
            string fp = r.Q("fp");
            string content = f.content, mime = MimeOf(f.name);
            if (fp == "html")
            {
                var c = Convs.FirstOrDefault(x => x.fileId == f.fileId && x.version == f.version && x.convertType == "3" && x.status == 3) ?? throw new ApiError("errorProcessing");
                (content, mime) = (c.content, "text/html; charset=utf-8");
            }
            string src = "/preview/data/" + Key(content, mime);
            return Page(f.name, fp switch
            {
                "pic" => $"<img src=\"{src}\" style=\"max-width:100%\">",
                "aud" => $"<audio controls src=\"{src}\"></audio>",
                "vid" => $"<video controls src=\"{src}\" style=\"max-width:100%\"></video>",
                _ => $"<iframe src=\"{src}\" style=\"width:100%;height:95vh;border:0\"></iframe>",
            });
        }

        #region 转换

        static Conversion Convert(FileItem f, string type)
        {
            var c = new Conversion { fileId = f.fileId, version = f.version, convertType = type, status = 4 };
            string ext = Path.GetExtension(f.name).ToLowerInvariant();
            byte[] src = f.content == null ? new byte[0] : File.ReadAllBytes(Path.Combine(Store.FilesDir, f.content));
            byte[] result = null;
            try
            {
                if (type == "1") result = ext == ".pdf" ? src : Text(src, ext) is List<string> lines ? Pdf(lines) : null;
                else if (ext == ".xlsx") result = Encoding.UTF8.GetBytes(SheetsHtml(src));
                else if (Text(src, ext) is List<string> lines) result = Encoding.UTF8.GetBytes("<pre>" + WebUtility.HtmlEncode(string.Join("\n", lines)) + "</pre>");
            }
            catch (InvalidDataException) { }
            if (result != null)
            {
                c.content = $"{f.fileId}_{f.version}_conv{type}";
                File.WriteAllBytes(Path.Combine(Store.FilesDir, c.content), result);
                c.status = 3;
            }
            return c;
        }

        static string Entry(ZipArchive z, string name) { var e = z.GetEntry(name); if (e == null) return null; using var s = new StreamReader(e.Open()); return s.ReadToEnd(); }

        static string Runs(string xml, string tag) => WebUtility.HtmlDecode(string.Concat(Regex.Matches(xml, $"<{tag}(?: [^>]*)?>([^<]*)</{tag}>").Select(m => m.Groups[1].Value)));

        /// <summary>docx/pptx 的文字（每段一行）；别的格式 null</summary>
        static List<string> Text(byte[] src, string ext)
        {
            if (ext != ".docx" && ext != ".pptx") return null;
            using var z = new ZipArchive(new MemoryStream(src));
            var parts = ext == ".docx" ? new[] { Entry(z, "word/document.xml") }
                : z.Entries.Where(e => Regex.IsMatch(e.FullName, @"^ppt/slides/slide\d+\.xml$")).OrderBy(e => int.Parse(Regex.Match(e.FullName, @"\d+").Value)).Select(e => Entry(z, e.FullName)).ToArray();
            string p = ext == ".docx" ? "w" : "a";
            return parts.Where(x => x != null).SelectMany(x => Regex.Split(x, $"</{p}:p>")).Select(x => Runs(x, p + ":t")).ToList();
        }

        /// <summary>xlsx 各表排成 html 表格</summary>
        static string SheetsHtml(byte[] src)
        {
            using var z = new ZipArchive(new MemoryStream(src));
            var shared = Regex.Matches(Entry(z, "xl/sharedStrings.xml") ?? "", "<si>(.*?)</si>", RegexOptions.Singleline).Select(m => Runs(m.Groups[1].Value, "t")).ToList();
            var sb = new StringBuilder();
            foreach (var e in z.Entries.Where(e => Regex.IsMatch(e.FullName, @"^xl/worksheets/sheet\d+\.xml$")).OrderBy(e => e.FullName))
            {
                sb.Append("<table border=\"1\" cellspacing=\"0\">");
                foreach (Match row in Regex.Matches(Entry(z, e.FullName), "<row[^>]*>(.*?)</row>", RegexOptions.Singleline))
                {
                    sb.Append("<tr>");
                    foreach (Match c in Regex.Matches(row.Groups[1].Value, "<c ([^>]*?)(?:/>|>(.*?)</c>)", RegexOptions.Singleline))
                    {
                        string v = Regex.Match(c.Groups[2].Value, "<v>([^<]*)</v>").Groups[1].Value;
                        string text = c.Groups[1].Value.Contains("t=\"s\"") && int.TryParse(v, out int i) && i < shared.Count ? shared[i]
                            : c.Groups[1].Value.Contains("t=\"inlineStr\"") ? Runs(c.Groups[2].Value, "t") : WebUtility.HtmlDecode(v);
                        sb.Append("<td>").Append(WebUtility.HtmlEncode(text)).Append("</td>");
                    }
                    sb.Append("</tr>");
                }
                sb.Append("</table><br>");
            }
            return sb.ToString();
        }

        /// <summary>文字排成 A4 的 pdf（Helvetica 10 磅，每行至多 90 字、每页 60 行；Latin-1 之外的字写作 ?）</summary>
        static byte[] Pdf(List<string> lines)
        {
            var wrapped = lines.SelectMany(l => l.Length == 0 ? new[] { "" } : Enumerable.Range(0, (l.Length + 89) / 90).Select(i => l.Substring(i * 90, Math.Min(90, l.Length - i * 90)))).ToList();
            var pages = wrapped.Select((l, i) => (l, i)).GroupBy(x => x.i / 60).Select(g => g.Select(x => x.l).ToList()).DefaultIfEmpty(new List<string>()).ToList();
            var objs = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var kids = new List<int>();
            foreach (var page in pages)
            {
                string text = string.Concat(page.Select(l => "(" + new string(l.Select(ch => ch > 255 ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* "));
                string stream = "BT /F1 10 Tf 12 TL 50 800 Td " + text + "ET";
                objs.Add($"<< /Length {Encoding.Latin1.GetByteCount(stream)} >>\nstream\n{stream}\nendstream");
                objs.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objs.Count} 0 R >>");
                kids.Add(objs.Count);
            }
            objs[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>";
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++) { offsets.Add(Encoding.Latin1.GetByteCount(sb.ToString())); sb.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
            int xref = Encoding.Latin1.GetByteCount(sb.ToString());
            sb.Append($"xref\n0 {objs.Count + 1}\n0000000000 65535 f \n");
            foreach (int o in offsets) sb.Append($"{o:D10} 00000 n \n");
            sb.Append($"trailer\n<< /Size {objs.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(sb.ToString());
        }

        #endregion
    }
}
